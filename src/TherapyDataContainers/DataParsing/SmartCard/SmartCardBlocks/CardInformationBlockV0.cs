namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
    /// <summary>
    /// A version 0 card information block, which carries a checksum.
    /// </summary>
    public class CardInformationBlockV0 : CardInformationBlock
    {
        #region Properties

        public int ComputedChecksum { get; set; }

        public int RecordedChecksum { get; set; }

        #endregion
    }
}
