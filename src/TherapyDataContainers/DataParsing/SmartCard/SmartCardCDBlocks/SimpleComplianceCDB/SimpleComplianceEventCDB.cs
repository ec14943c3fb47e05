using Zentevik.Obtedex.TherapyDataContainers.PTD;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.SimpleComplianceCDB
{
    /// <summary>
    /// A card data block of simple compliance events: one session list and the sessions the
    /// parser rejected.
    /// </summary>
    public class SimpleComplianceEventCDB : CardDataBlock
    {
        #region Properties

        public TherapySessions Sessions { get; set; }

        public RawSessions InvalidSessions { get; set; }

        #endregion
    }
}
