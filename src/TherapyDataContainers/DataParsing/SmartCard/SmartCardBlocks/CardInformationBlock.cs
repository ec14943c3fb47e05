namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
    /// <summary>
    /// The card information block.
    /// </summary>
    public class CardInformationBlock
    {
        #region Properties

        public int CardVersion { get; set; }

        #endregion
    }
}
