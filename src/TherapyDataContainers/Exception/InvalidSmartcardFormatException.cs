namespace Zentevik.Obtedex.TherapyDataContainers.Exception
{
    /// <summary>
    /// A smart card whose data cannot be used.
    /// </summary>
    public class InvalidSmartcardFormatException : System.Exception
    {
        /// <summary>
        /// Why a smart card download failed, used as validation result keys.
        /// </summary>
        public enum SmartCardDownloadFailureReasons
        {
            SMARTCARD_UNEXPECTED_DATA,
            SMARTCARD_NOT_SUPPORTED_IN_CURRENT_CONFIG,
            SMARTCARD_VERSION_NOT_SUPPORTED,
            SMARTCARD_NOT_FOUND
        }
    }
}
