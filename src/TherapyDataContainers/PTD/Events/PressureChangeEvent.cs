/*
 * Records a change in one delivered pressure as a session event. The enum names which pressure
 * changed, and the constructor hands the base class the fixed PressureChangeEvent category and the
 * time from the session start.
 */
using System;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD.Events
{
    /// <summary>
    /// The pressures that change during therapy.
    /// </summary>
    public enum PressureChangeEventType
    {
        CPAP,
        EPAP,
        IPAP,
        Adaptive
    }

    /// <summary>
    /// A change of a delivered pressure.
    /// </summary>
    public class PressureChangeEvent : DeviceEvent
    {
        #region Constructor(s)

        /// <summary>
        /// Type and Pressure can be set later, but the base category stays PressureChangeEvent.
        /// </summary>
        public PressureChangeEvent(PressureChangeEventType type, double pressure, TimeSpan eventRelativeTime)
            : base(DeviceEventCategory.PressureChangeEvent, eventRelativeTime)
        {
            Type = type;
            Pressure = pressure;
        }

        #endregion

        #region Properties

        public PressureChangeEventType Type { get; set; }

        public double Pressure { get; set; }

        #endregion
    }
}
