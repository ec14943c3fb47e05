namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
    /// <summary>
    /// A version 2 user identification block, which carries a checksum.
    /// </summary>
    public class UserIDBlockV2 : UserIDBlock
    {
        #region Properties

        public int ComputedChecksum { get; set; }

        public int RecordedChecksum { get; set; }

        #endregion
    }
}
