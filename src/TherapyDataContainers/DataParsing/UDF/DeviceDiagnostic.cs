namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.UDF
{
    /// <summary>
    /// What a device diagnostic concerns.
    /// </summary>
    public enum DeviceDiagnosticCategory
    {
        Data,
        Hardware
    }

    /// <summary>
    /// A diagnostic the device sent with its download.
    /// </summary>
    public class DeviceDiagnostic
    {
        #region Properties

        public DeviceDiagnosticCategory Category { get; set; }

        public int Code { get; set; }

        #endregion
    }
}
