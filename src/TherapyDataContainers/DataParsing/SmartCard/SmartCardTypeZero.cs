/*
 * Gathers the five blocks of a type-zero card on top of the brand and card type every card holds.
 * Each block is typed as its base class, so readers must check which versioned subclass it holds
 * before reading checksums or other fields.
 */
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard
{
    /// <summary>
    /// A type-zero smart card and its blocks.
    /// </summary>
    public class SmartCardTypeZero : SmartCardBase
    {
        #region Properties

        public CardInformationBlock CIB { get; set; }

        public UserIDBlock UIDB { get; set; }

        public CardPrescriptionBlock CPB { get; set; }

        public CardDataControlBlock CDCB { get; set; }

        public CardDataBlock CDB { get; set; }

        #endregion
    }
}
