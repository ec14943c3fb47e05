namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks
{
    /// <summary>
    /// The card data block, which holds the recorded sessions.
    /// </summary>
    public class CardDataBlock
    {
        #region Properties

        public int Version { get; set; }

        #endregion
    }
}
