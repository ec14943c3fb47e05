using System;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD.Events
{
    /// <summary>
    /// The kind of a device event: one member per event class.
    /// </summary>
    public enum DeviceEventCategory
    {
        StateChangeEvent,
        FlowEvent,
        TherapyEvent,
        TimeAtEvent,
        PressureChangeEvent,
        SettingsChangeEvent
    }

    /// <summary>
    /// An event in a session's log, timed from the session's start.
    /// </summary>
    public abstract class DeviceEvent
    {
        #region Constructor(s)

        protected DeviceEvent(DeviceEventCategory eventType, TimeSpan eventRelativeTime)
        {
            EventType = eventType;
            EventRelativeTime = eventRelativeTime;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The time of the event from the start of its session.
        /// </summary>
        public TimeSpan EventRelativeTime { get; set; }

        public DeviceEventCategory EventType { get; }

        #endregion
    }
}
