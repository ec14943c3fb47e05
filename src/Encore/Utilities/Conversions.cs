using System;

namespace Encore.Utilities
{
    /// <summary>
    /// Conversions between the device's data representations and .NET types.
    /// </summary>
    public static class Conversions
    {
        #region Public Methods

        /// <summary>
        /// Converts a C <c>struct tm</c> time stamp to a DateTime. The month counts from 0 and the
        /// year from 1900, as in C.
        /// </summary>
        public static DateTime CtimeStructureToDateTime(CtimeStructure timeStamp)
        {
            return new DateTime(timeStamp.YearsSince1900 + 1900, timeStamp.Month + 1, timeStamp.DayOfMonth,
                timeStamp.Hours, timeStamp.Minutes, timeStamp.Seconds);
        }

        #endregion
    }
}
