using System.Collections.Generic;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
    /// <summary>
    /// A version 0 card prescription block: its checksum, its prescription type and flags, and
    /// the prescription's device settings.
    /// </summary>
    public class CardPrescriptionBlockV0 : CardPrescriptionBlock
    {
        #region Properties

        public int ComputedChecksum { get; set; }

        public int RecordedChecksum { get; set; }

        /// <summary>
        /// The prescription type; 255 when the block's contents are unknown.
        /// </summary>
        public int PrescrType { get; set; }

        public int FormatCode { get; set; }

        public int ErasePermission { get; set; }

        public int ReadyForUse { get; set; }

        public List<DeviceSetting> PrescriptionSettings { get; set; } = new List<DeviceSetting>();

        #endregion
    }
}
