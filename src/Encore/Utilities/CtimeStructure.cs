namespace Encore.Utilities
{
    /// <summary>
    /// A C <c>struct tm</c> time stamp as a smart card records it.
    /// </summary>
    public class CtimeStructure
    {
        #region Properties

        /// <summary>Seconds after the minute (0 to 59).</summary>
        public int Seconds { get; set; }

        /// <summary>Minutes after the hour (0 to 59).</summary>
        public int Minutes { get; set; }

        /// <summary>Hours since midnight (0 to 23).</summary>
        public int Hours { get; set; }

        /// <summary>Day of the month (1 to 31).</summary>
        public int DayOfMonth { get; set; }

        /// <summary>Months since January (0 to 11).</summary>
        public int Month { get; set; }

        /// <summary>Years since 1900.</summary>
        public int YearsSince1900 { get; set; }

        #endregion
    }
}
