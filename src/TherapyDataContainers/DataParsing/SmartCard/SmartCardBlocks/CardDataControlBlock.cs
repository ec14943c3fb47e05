namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
    /// <summary>
    /// The card data control block.
    /// </summary>
    public class CardDataControlBlock
    {
        #region Properties

        public int CDCBVersion { get; set; }

        #endregion
    }
}
