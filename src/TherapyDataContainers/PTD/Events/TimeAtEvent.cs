/*
 * Records how long a session spent in one condition as an event. The enum names the condition, and
 * the constructor hands the base class the fixed TimeAtEvent category and its offset from the
 * session start.
 */
using System;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD.Events
{
    /// <summary>
    /// The conditions whose time is recorded.
    /// </summary>
    public enum EventTimeAtTypes
    {
        LargeLeak,
        Apnea,
        VariableBreathingOrCSR
    }

    /// <summary>
    /// Time spent in a condition.
    /// </summary>
    public class TimeAtEvent : DeviceEvent
    {
        #region Constructor(s)

        public TimeAtEvent(EventTimeAtTypes type, TimeSpan timeAt, TimeSpan eventRelativeTime)
            : base(DeviceEventCategory.TimeAtEvent, eventRelativeTime)
        {
            Type = type;
            TimeAt = timeAt;
        }

        #endregion

        #region Properties

        public EventTimeAtTypes Type { get; set; }

        /// <summary>
        /// A length of time, apart from EventRelativeTime; TherapySession.AddEvent may move that
        /// offset forward but leaves this as it is.
        /// </summary>
        public TimeSpan TimeAt { get; set; }

        #endregion
    }
}
