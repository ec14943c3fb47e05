/*
 * Records how many times a kind of respiratory event occurred at a time within a session. The
 * constructor fixes the base category as a therapy event.
 */
using System;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD.Events
{
    /// <summary>
    /// The kinds of therapy event.
    /// </summary>
    public enum TherapyEventType
    {
        NRAH,
        Apnea,
        SevereSnore,
        Hypopnea,
        FlowLimited,
        PeriodicBreathing,
        UserDefined,
        VarBreathing
    }

    /// <summary>
    /// Occurrences of a respiratory event.
    /// </summary>
    public class TherapyEvent : DeviceEvent
    {
        #region Constructor(s)

        public TherapyEvent(TherapyEventType type, int therapyEventOccurances, TimeSpan eventRelativeTime)
            : base(DeviceEventCategory.TherapyEvent, eventRelativeTime)
        {
            Type = type;
            TherapyEventOccurances = therapyEventOccurances;
        }

        #endregion

        #region Properties

        public TherapyEventType Type { get; set; }

        /// <summary>
        /// A count rather than a duration, so one event object can stand for several occurrences at
        /// the same relative time.
        /// </summary>
        public int TherapyEventOccurances { get; set; }

        #endregion
    }
}
