/*
 * Holds the figures summarised from one session: the therapy mode, event counts, timed totals,
 * titrated extremes, and the device settings in force. Setters are internal, so only code in this
 * assembly can write them; code in other assemblies can only read. Setting values are nullable
 * unsigned integers or doubles, and the other figures are plain ints and TimeSpans.
 */
using System;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.SessionSummary
{
    /// <summary>
    /// A session's summary, built from its event log by a summary builder. Values the log never
    /// set are null.
    /// </summary>
    public class TherapyDeviceSummary : SessionStatisticData
    {
        #region Properties

        public TherapyModes TherapyMode { get; internal set; }

        /// <summary>
        /// The counts are plain ints that start at 0, so a count of 0 cannot be told apart from one
        /// that was never set.
        /// </summary>
        public int NRAHCount { get; internal set; }

        public int ApneaCount { get; internal set; }

        public int SevereSnoreCount { get; internal set; }

        public int HypopneaCount { get; internal set; }

        public int FlowLimitationCount { get; internal set; }

        public int RampActivations { get; internal set; }

        /// <summary>
        /// The TimeSpan totals start at TimeSpan.Zero, so a zero here may mean either no such time
        /// or nothing recorded.
        /// </summary>
        public TimeSpan TimeOfLargeLeak { get; internal set; }

        public TimeSpan TimeInApnea { get; internal set; }

        public TimeSpan TimeOfVarBreathing { get; internal set; }

        /// <summary>
        /// Nullable doubles: the titrated and setting values below are like this one, so null stays
        /// distinct from a recorded 0.
        /// </summary>
        public double? MaxLeak { get; internal set; }

        public double? MaxTitratedCpap { get; internal set; }

        public double? MinTitratedCpap { get; internal set; }

        public double? MaxTitratedEpap { get; internal set; }

        public double? MaxTitratedIpap { get; internal set; }

        public uint? FlexSetting { get; internal set; }

        public uint? HumidifierSetting { get; internal set; }

        public double? CpapSetting { get; internal set; }

        public double? EpapSetting { get; internal set; }

        public double? IpapSetting { get; internal set; }

        public double? MaxCpapSetting { get; internal set; }

        public double? MaxIpapSetting { get; internal set; }

        public double? MinCpapSetting { get; internal set; }

        public double? MinEpapSetting { get; internal set; }

        /// <summary>
        /// The time the mask was connected, summed over the connected periods.
        /// </summary>
        public TimeSpan ConnectTime { get; internal set; }

        #endregion
    }
}
