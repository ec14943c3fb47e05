using Zentevik.Obtedex.TherapyDataContainers.PTD;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.VentilatorCDB
{
    /// <summary>
    /// A version 1 ventilator card data block: profile and long-term trend
    /// sessions, and those the parser rejected.
    /// </summary>
    public class VentilatorCDBv1 : CardDataBlock
    {
        #region Properties

        public TherapySessions ProfileSessions { get; set; }

        public TherapySessions LongTermTrendSessions { get; set; }

        public RawSessions InvalidProfileSessions { get; set; }

        public RawSessions InvalidTrendSessions { get; set; }

        #endregion
    }
}
