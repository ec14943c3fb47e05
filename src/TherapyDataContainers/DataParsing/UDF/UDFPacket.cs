using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.UDF
{
    /// <summary>
    /// A packet of a UDF download, with the errors found when it was parsed.
    /// </summary>
    public class UDFPacket
    {
        #region Properties

        public ValidationResults Errors { get; set; } = new ValidationResults();

        #endregion
    }
}
