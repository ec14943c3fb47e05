using Encore.Utilities;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks
{
    /// <summary>
    /// Why the card parser rejected a session, if it did.
    /// </summary>
    public enum SessionErrorStatus
    {
        Valid,
        SessionCorrupted_ChecksumMismatch,
        SessionCorrupted_Duplicate
    }

    /// <summary>
    /// A session as the card records it, before it is decoded.
    /// </summary>
    public class RawSession
    {
        #region Properties

        public SessionErrorStatus ErrorStatus { get; set; }

        public CtimeStructure TimeStamp { get; set; }

        #endregion
    }
}
