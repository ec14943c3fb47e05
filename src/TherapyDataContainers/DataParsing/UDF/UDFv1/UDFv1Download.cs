namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.UDF.UDFv1
{
    /// <summary>
    /// A download in UDF version 1.
    /// </summary>
    public class UDFv1Download : UDFDownload
    {
    }
}
