/*
 * Abstract base for PatientTherapyDeviceData validators. It fixes the type argument of
 * IValidator<T> and provides message texts only, with no keys and no checks. Derived validators
 * attach these texts to results for unknown sources, bad session durations and histograms,
 * therapy-mode conflicts, overlapping sessions and out-of-range timestamps.
 */
using Microsoft.Practices.EnterpriseLibrary.Validation;

using Zentevik.Obtedex.TherapyDataContainers;
using Zentevik.Obtedex.TherapyDataContainers.PTD;

namespace Zentevik.Obtedex.TherapyParsing.Validation
{
    /// <summary>
    /// Base class for PTD Validators that validates PatientTherapyDeviceData
    /// </summary>
    public abstract class ITherapyDeviceDataValidator : IValidator<PatientTherapyDeviceData>
    {
        #region Public Constants

        public const string UNKNOWN_DEVICE_DATA_SOURCE_MSG = "Unknown Device Data Source";
        public const string UNKNOWN_SOURCE_CATEGORY_MSG = "Unknown source category";
        public const string NEGATIVE_SESSION_DURATION_MSG = "Session duration is negative";
        public const string INVALID_SESSION_HISTOGRAM_MSG = "Invalid Session Histogram";
        public const string UNKNOWN_VALIDATION_ERROR_MSG = "Unexpected validation error";
        /// <summary>
        /// A more specific form of INVALID_SESSION_HISTOGRAM_MSG: it begins with the same text and
        /// adds the duplicate-counter cause.
        /// </summary>
        public const string DUPLICATE_COUNTERS_AT_PRESSURE_MSG = "Invalid Session Histogram - Duplicate Counters at Pressure";

        public const string INVALID_DEVICE_THERAPY_MODE_MSG = "Invalid Device Therapy Mode";
        public const string UNEXPECTED_STATISTIC_IN_SUMMARY_MSG = "Unexpected statistic in summary";

        public const string MISMATCHED_SESSION_AND_STATISTICS_MODE_MSG = "Session therapy mode does not match statistics device mode";
    	public const string INVALID_DEVICE_EVENT_FOR_THERAPY_MODE_MSG = "Invalid device event for therapy mode";
        public const string OVERLAPPING_THERAPY_SESSIONS_MSG = "Overlapping therapy session";
        /// <summary>
        /// One message covers both directions, past and future, so the text does not tell which
        /// bound was exceeded.
        /// </summary>
        public const string INVALID_SESSION_TIMESTAMP_MSG = "Invalid session timestamp: too far in the past or future";

        #endregion
    }
}
