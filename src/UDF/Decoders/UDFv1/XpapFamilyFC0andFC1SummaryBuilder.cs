using System;
using Zentevik.Obtedex.TherapyDataContainers;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.SessionSummary;

namespace Zentevik.Obtedex.TherapyParsing.UDF.Decoders.UDFv1
{
    /// <summary>
    /// Builds the therapy device summary of an xPAP family session (format codes 0 and 1) from
    /// the values of its event log, fed in one at a time.
    /// </summary>
    public class XpapFamilyFC0andFC1SummaryBuilder
    {
        private TherapyDeviceSummary summary;

        /// <summary>
        /// The start of the connected period that is open, if one is.
        /// </summary>
        private TimeSpan? connectStart;

        #region Public Methods

        /// <summary>
        /// Starts a new summary for the mode, every counter at zero and every value unset.
        /// </summary>
        public void SetModeInitialize(TherapyModes mode)
        {
            summary = new TherapyDeviceSummary { TherapyMode = mode };
            connectStart = null;
        }

        /// <summary>
        /// Keeps the largest leak seen.
        /// </summary>
        public void ConsiderForMaxLeak(double leak)
        {
            summary.MaxLeak = Math.Max(summary.MaxLeak ?? leak, leak);
        }

        public void IncrementNRAHCounter(int count)
        {
            summary.NRAHCount += count;
        }

        public void IncrementApneaCounter(int count)
        {
            summary.ApneaCount += count;
        }

        public void IncrementSevereSnoreCounter(int count)
        {
            summary.SevereSnoreCount += count;
        }

        public void IncrementHypopneaCounter(int count)
        {
            summary.HypopneaCount += count;
        }

        public void IncrementFlowLimitationCounter(int count)
        {
            summary.FlowLimitationCount += count;
        }

        public void IncrementRampActivation(int count)
        {
            summary.RampActivations += count;
        }

        public void IncrementTimeOfLargeLeak(TimeSpan time)
        {
            summary.TimeOfLargeLeak += time;
        }

        public void IncrementTimeInApnea(TimeSpan time)
        {
            summary.TimeInApnea += time;
        }

        public void IncrementTimeOfVarBreathing(TimeSpan time)
        {
            summary.TimeOfVarBreathing += time;
        }

        /// <summary>
        /// Keeps the largest titrated CPAP pressure.
        /// </summary>
        public void SetMaxTitratedCpap(double pressure)
        {
            summary.MaxTitratedCpap = Math.Max(summary.MaxTitratedCpap ?? pressure, pressure);
        }

        /// <summary>
        /// Keeps the smallest titrated CPAP pressure.
        /// </summary>
        public void SetMinTitratedCpap(double pressure)
        {
            summary.MinTitratedCpap = Math.Min(summary.MinTitratedCpap ?? pressure, pressure);
        }

        public void SetMaxTitratedEpap(double pressure)
        {
            summary.MaxTitratedEpap = Math.Max(summary.MaxTitratedEpap ?? pressure, pressure);
        }

        public void SetMaxTitratedIpap(double pressure)
        {
            summary.MaxTitratedIpap = Math.Max(summary.MaxTitratedIpap ?? pressure, pressure);
        }

        // For the settings, the latest value stands.

        public void SetFlexSetting(uint setting)
        {
            summary.FlexSetting = setting;
        }

        public void SetHumidifierSetting(uint setting)
        {
            summary.HumidifierSetting = setting;
        }

        public void SetCpapSetting(double setting)
        {
            summary.CpapSetting = setting;
        }

        public void SetEpapSetting(double setting)
        {
            summary.EpapSetting = setting;
        }

        public void SetIpapSetting(double setting)
        {
            summary.IpapSetting = setting;
        }

        public void SetMaxCpapSetting(double setting)
        {
            summary.MaxCpapSetting = setting;
        }

        public void SetMaxIpapSetting(double setting)
        {
            summary.MaxIpapSetting = setting;
        }

        public void SetMinCpapSetting(double setting)
        {
            summary.MinCpapSetting = setting;
        }

        public void SetMinEpapSetting(double setting)
        {
            summary.MinEpapSetting = setting;
        }

        /// <summary>
        /// Opens a connected period, unless one is open.
        /// </summary>
        public void SetConnectStart(TimeSpan time)
        {
            connectStart ??= time;
        }

        /// <summary>
        /// Closes the open connected period, if any, and adds its length to the connect time.
        /// </summary>
        public void SetConnectEnd(TimeSpan time)
        {
            if (connectStart.HasValue)
            {
                summary.ConnectTime += time - connectStart.Value;
                connectStart = null;
            }
        }

        /// <summary>
        /// Returns the summary built.
        /// </summary>
        public TherapyDeviceSummary CompleteSummary()
        {
            return summary;
        }

        #endregion
    }
}
