using System.Collections.Generic;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.PTD;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.UDF
{
    /// <summary>
    /// A parsed UDF download: its sessions, the packets that failed to parse and the device's
    /// diagnostics.
    /// </summary>
    public class UDFDownload
    {
        #region Properties

        public TherapySessions Sessions { get; set; }

        public List<UDFPacket> InvalidPackets { get; set; } = new List<UDFPacket>();

        /// <summary>
        /// Null when the device sent none.
        /// </summary>
        public List<DeviceDiagnostic> DeviceDiagnostics { get; set; }

        public DeviceDataSource DataSource { get; set; }

        #endregion
    }
}
