using System;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD.Events
{
    /// <summary>
    /// A flow reading.
    /// </summary>
    public class FlowEvent : DeviceEvent
    {
        #region Constructor(s)

        public FlowEvent(double udfLeakRangeMax, TimeSpan eventRelativeTime)
            : base(DeviceEventCategory.FlowEvent, eventRelativeTime)
        {
            UDFLeakRangeMax = udfLeakRangeMax;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The largest leak in the reading's range.
        /// </summary>
        public double UDFLeakRangeMax { get; set; }

        #endregion
    }
}
