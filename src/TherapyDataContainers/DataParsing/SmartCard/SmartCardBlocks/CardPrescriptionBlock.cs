namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
    /// <summary>
    /// The card prescription block.
    /// </summary>
    public class CardPrescriptionBlock
    {
        #region Properties

        public int CPBVersion { get; set; }

        #endregion
    }
}
