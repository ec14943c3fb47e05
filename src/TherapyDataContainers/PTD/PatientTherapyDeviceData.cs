/*
 * Carries one device's identifiers and its list of sessions as plain settable properties that
 * perform no checks.
 */
using Zentevik.Obtedex.TherapyDataContainers.Base;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD
{
    /// <summary>
    /// A patient's therapy device data: the device's identifiers and its sessions.
    /// </summary>
    public class PatientTherapyDeviceData
    {
        #region Properties

        public DeviceDataSource DataSource { get; set; }

        /// <summary>
        /// Kept apart from DataSource, so the two may hold different DeviceDataSource values for
        /// the same data.
        /// </summary>
        public DeviceDataSource TransportSource { get; set; }

        public TherapySessions Sessions { get; set; }

        public string SerialNumber { get; set; }

        public string ModelNumber { get; set; }

        public string DeviceFirmwareVersion { get; set; }

        public string ModemEncoreID { get; set; }

        public long DownloadInteractionID { get; set; }

        #endregion
    }
}
