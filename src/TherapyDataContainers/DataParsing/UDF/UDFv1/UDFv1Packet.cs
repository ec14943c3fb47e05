namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.UDF.UDFv1
{
    /// <summary>
    /// A packet of a UDF version 1 download.
    /// </summary>
    public class UDFv1Packet : UDFPacket
    {
    }
}
