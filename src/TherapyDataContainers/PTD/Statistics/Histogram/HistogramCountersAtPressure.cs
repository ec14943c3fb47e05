/*
 * Represents one bin of a pressure histogram: a pressure, its pressure type, and a list of
 * counters. Callers fill the list through Add and read it by enumeration. Because the class has
 * both Add and IEnumerable, it works with collection initializers and foreach. Counters come back
 * in the order they were added.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.Histogram
{
    /// <summary>
    /// The pressure a histogram bin counts.
    /// </summary>
    public enum HistogramPressureType
    {
        CPAP,
        EPAP,
        IPAP
    }

    /// <summary>
    /// One histogram bin: the counters at one pressure of one pressure type.
    /// </summary>
    public class HistogramCountersAtPressure : IEnumerable<HistogramCounterStatistic>
    {
        /// <summary>
        /// Readonly, so the list itself is never replaced. Add does not reject duplicates, which
        /// means one counter type can appear twice in a bin.
        /// </summary>
        private readonly List<HistogramCounterStatistic> counters = new List<HistogramCounterStatistic>();

        #region Constructor(s)

        public HistogramCountersAtPressure(double pressure, HistogramPressureType type)
        {
            Pressure = pressure;
            HistogramPressureType = type;
        }

        #endregion

        #region Properties

        public double Pressure { get; set; }

        public HistogramPressureType HistogramPressureType { get; set; }

        #endregion

        #region Public Methods

        public void Add(HistogramCounterStatistic counter)
        {
            counters.Add(counter);
        }

        public IEnumerator<HistogramCounterStatistic> GetEnumerator()
        {
            return counters.GetEnumerator();
        }

        /// <summary>
        /// Delegates to the generic enumerator, so both forms walk the same list.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
