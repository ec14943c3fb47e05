namespace Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.Histogram
{
    /// <summary>
    /// What a histogram counter counts.
    /// </summary>
    public enum HistogramCounterType
    {
        TimeAtPressure,
        ApneaCount
    }

    /// <summary>
    /// One counter of a histogram bin.
    /// </summary>
    public class HistogramCounterStatistic
    {
        #region Constructor(s)

        public HistogramCounterStatistic(HistogramCounterType counterType, int statValue)
        {
            CounterType = counterType;
            StatValue = statValue;
        }

        #endregion

        #region Properties

        public HistogramCounterType CounterType { get; set; }

        public int StatValue { get; set; }

        /// <summary>
        /// Names the class and the counter type, so two counters match only when they count the
        /// same thing.
        /// </summary>
        public string FullType
        {
            get { return GetType().FullName + "." + CounterType; }
        }

        #endregion
    }
}
