using System;
using System.Collections.Generic;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Events;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.SessionSummary;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD
{
    /// <summary>
    /// One therapy session: its times, its event log and its statistics.
    /// </summary>
    public class TherapySession
    {
        #region Properties

        public int SessionID { get; set; }

        public DateTime SessionStartTime { get; set; }

        public TimeSpan Duration { get; set; }

        public TherapyModes TherapyMode { get; set; }

        /// <summary>
        /// The device's code for why the session stopped.
        /// </summary>
        public int StopCondition { get; set; }

        /// <summary>
        /// The events in time order.
        /// </summary>
        public List<DeviceEvent> EventLog { get; set; } = new List<DeviceEvent>();

        public List<StatisticData> SessionStatistics { get; set; } = new List<StatisticData>();

        public bool HasStatisticData
        {
            get { return SessionStatistics.Count > 0; }
        }

        public bool HasTherapyDeviceSummary
        {
            get { return SessionStatistics.Exists(statistic => statistic is TherapyDeviceSummary); }
        }

        public bool HasPressureHistogram
        {
            get { return PressureHistogram != null; }
        }

        /// <summary>
        /// The first pressure histogram in the statistics, or null.
        /// </summary>
        public Statistics.Histogram.PressureHistogram PressureHistogram
        {
            get { return SessionStatistics.Find(statistic => statistic is Statistics.Histogram.PressureHistogram) as Statistics.Histogram.PressureHistogram; }
        }

        #endregion

        #region Public Methods

        public void AddStatistics(StatisticData statistic)
        {
            SessionStatistics.Add(statistic);
        }

        public void ClearStatistics()
        {
            SessionStatistics.Clear();
        }

        /// <summary>
        /// Appends the event. An event earlier than the last logged one is moved up to that
        /// event's time, so the log stays in time order.
        /// </summary>
        public void AddEvent(DeviceEvent deviceEvent)
        {
            if (EventLog.Count > 0 && deviceEvent.EventRelativeTime < EventLog[EventLog.Count - 1].EventRelativeTime)
            {
                deviceEvent.EventRelativeTime = EventLog[EventLog.Count - 1].EventRelativeTime;
            }
            EventLog.Add(deviceEvent);
        }

        /// <summary>
        /// Puts the event before the first logged event that is later than it, leaving every time
        /// as it is.
        /// </summary>
        public void AddWithoutAdjustingRelativeTime(DeviceEvent deviceEvent)
        {
            int laterEventIndex = EventLog.FindIndex(loggedEvent => loggedEvent.EventRelativeTime > deviceEvent.EventRelativeTime);
            EventLog.Insert(laterEventIndex < 0 ? EventLog.Count : laterEventIndex, deviceEvent);
        }

        #endregion
    }
}
