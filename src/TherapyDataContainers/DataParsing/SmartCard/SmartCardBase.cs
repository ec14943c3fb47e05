namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard
{
    /// <summary>
    /// What every smart card holds.
    /// </summary>
    public class SmartCardBase
    {
        #region Properties

        /// <summary>
        /// The brand mark, the two characters 'RI' read as one number.
        /// </summary>
        public int RIBrand { get; set; }

        /// <summary>
        /// 0 for a locked card.
        /// </summary>
        public int CardType { get; set; }

        #endregion
    }
}
