/*
 * Holds the six values of a Compliance VIC 90 record as plain settable properties with no checks
 * of their own; the example program fills them and the record validator reads them.
 */
namespace Zentevik.Obtedex.TherapyDataContainers
{
    /// <summary>
    /// The fields of a Compliance VIC 90 record.
    /// </summary>
    public class ComplianceVIC90RawData
    {
        #region Properties

        public int DayCode { get; set; }

        public int NinetyDayDaysGreaterThanFour { get; set; }

        public int BestThirtyDayIndex { get; set; }

        public int BestThirtyDayDaysGreaterThanFour { get; set; }

        public int NinetyDayDaysGreaterThanZero { get; set; }

        public double AverageTherapyHours { get; set; }

        #endregion
    }
}
