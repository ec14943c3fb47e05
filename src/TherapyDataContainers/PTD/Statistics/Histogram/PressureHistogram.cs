/*
 * Holds a session's histogram as an ordered list of bins, each a HistogramCountersAtPressure,
 * along with the time the histogram starts. As a SessionStatisticData it can sit wherever a
 * session's statistics are kept. Like its bins, it supports collection initializers and foreach
 * through Add and GetEnumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.Histogram
{
    /// <summary>
    /// A session's counters, binned by pressure.
    /// </summary>
    public class PressureHistogram : SessionStatisticData, IEnumerable<HistogramCountersAtPressure>
    {
        private readonly List<HistogramCountersAtPressure> countersAtPressures = new List<HistogramCountersAtPressure>();

        #region Constructor(s)

        public PressureHistogram(DateTime histogramStartTime)
        {
            HistogramStartTime = histogramStartTime;
        }

        #endregion

        #region Properties

        public DateTime HistogramStartTime { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Appends in call order. It does not sort by pressure or check whether a bin with the same
        /// pressure and type already exists.
        /// </summary>
        public void Add(HistogramCountersAtPressure countersAtPressure)
        {
            countersAtPressures.Add(countersAtPressure);
        }

        public IEnumerator<HistogramCountersAtPressure> GetEnumerator()
        {
            return countersAtPressures.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
