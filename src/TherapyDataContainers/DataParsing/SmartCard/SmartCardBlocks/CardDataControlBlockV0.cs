namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
    /// <summary>
    /// A version 0 card data control block, which carries checksums and a validity flag.
    /// </summary>
    public class CardDataControlBlockV0 : CardDataControlBlock
    {
        #region Properties

        public int ComputedVersionChecksum { get; set; }

        public int RecordedVersionChecksum { get; set; }

        public int ComputedControlBlockChecksum { get; set; }

        public int RecordedControlBlockChecksum { get; set; }

        public int ValidFlag { get; set; }

        #endregion
    }
}
