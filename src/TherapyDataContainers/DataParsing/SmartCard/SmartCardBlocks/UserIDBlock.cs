namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
    /// <summary>
    /// The user identification block.
    /// </summary>
    public class UserIDBlock
    {
        #region Properties

        public int UIDBVersion { get; set; }

        #endregion
    }
}
