/*
 * Abstract base for ComplianceVIC90RawData validators. It binds IValidator<T> to that type and
 * defines the result keys and messages that derived validators use without qualification. It holds
 * no logic. Keys are built from KEY_PREFIX, and the cross-field messages have no keys of their
 * own. They are paired with the per-field range keys, so range and consistency failures for one
 * field share a key. Only the two ordering rules have dedicated keys.
 */
using System;
using Zentevik.Obtedex.TherapyDataContainers;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Zentevik.Obtedex.TherapyParsing.Validation
{
    /// <summary>
    /// Base class for Compliance VR Validators
    /// </summary>
    public abstract class IComplianceVIC90RawDataValidator : IValidator<ComplianceVIC90RawData>
    {
        /// <summary>
        /// Because these are const, each prefixed key is concatenated at compile time into its
        /// final string.
        /// </summary>
        public const string KEY_PREFIX = "ComplianceVIC90RawVR_";
        public const string DAY_CODE_INVALID_KEY = KEY_PREFIX + "DayCodeInvalid";
        public const string DAY_CODE_INVALID_MESSAGE = "The provided VIC 90 code is corrupt. The day code present in VIC 90 is out of range.";
        public const string COMP_VIC90_NULL_KEY = KEY_PREFIX + "ComplianceVIC90Null";
        public const string COMP_VIC90_NULL_MESSAGE = "The compliance VIC 90 container passed in for validation is null.";
        public const string COMP_VIC90_AVG_THERAPY_HOURS_KEY = KEY_PREFIX + "AverageTherapyHoursInvalid";
        public const string COMP_VIC90_AVG_THERAPY_HRS_MESSAGE = "Average therapy hours are out of range. The average therapy hours must be within range of 0 to 24.";

        /// <summary>
        /// The key text includes the '-' and '&gt;' characters verbatim.
        /// </summary>
        public const string NINETYDAYS_DAY_GT_FOUR_INVALID_KEY = KEY_PREFIX + "90-DayDays>4Invalid";
        /// <summary>
        /// The stated range 0 to 91 matches the check, in which 91 is allowed as the sentinel.
        /// </summary>
        public const string NINETYDAYS_DAY_GT_FOUR_INVALID_MESSAGE = "The provided VIC 90 code is corrupt. The 90-Day Days > 4 present in VIC 90 is out of range. The value must be within range of 0 to 91";

        public const string BEST_30DAY_INDEX_INVALID_KEY = KEY_PREFIX + "Best30DayIndexInvalid";
        /// <summary>
        /// Both bounds in the text, 30 and 91, are inclusive in the check.
        /// </summary>
        public const string BEST_30DAY_INDEX_INVALID_MESSAGE = "Best 30-Day Index is out of range. It must be within range of 30 to 91";

        public const string BEST_30DAY_DAYS_GT_FOUR_INVALID_KEY = KEY_PREFIX + "Best30-DayDays>4Invalid";
        public const string BEST_30DAY_DAYS_GT_FOUR_INVALID_MESSAGE = "Best 30-Day Days > 4 is out of range. It must be within range of 0 to 31";

        public const string NINETYDAYS_DAY_GT_ZERO_INVALID_KEY = KEY_PREFIX + "90-DayDays>0Invalid";
        public const string NINETYDAYS_DAY_GT_ZERO_INVALID_MESSAGE = "The provided VIC 90 code is corrupt. The 90-Day Days > 0 present in VIC 90 is out of range. The value must be within range of 0 to 90";

        /// <summary>
        /// Used when 90-Day Days &gt; 4 is 91; emitted under BEST_30DAY_INDEX_INVALID_KEY.
        /// </summary>
        public const string BEST_30DAY_INDEX_INVALID_IT_SHOULD_BE_91_MESSAGE = "Best 30-Day Index is invalid. 90-Day Days > 4 was detected to be 91 so Best 30-Day Index must be 91.";
        public const string BEST_30DAY_DAYS_GT_FOUR_INVALID_IT_SHOULD_BE_31_MESSAGE = "Best 30-Day Days > 4 is invalid. 90-Day Days > 4 was detected to be 91 so Best 30-Day Days > 4 must be 31.";

        /// <summary>
        /// One of two keys reserved for ordering rules rather than single-field ranges.
        /// </summary>
        public const string NINETY_DAY_GT_ZERO_CANNOT_BE_LT_NINETYDAYDAYS_GT_4_KEY = KEY_PREFIX + "NinetyDayDaysGreaterThanZeroLessThanNinetyDayDaysGreaterThanFour";
        public const string NINETY_DAY_GT_ZERO_CANNOT_BE_LT_NINETYDAYDAYS_GT_4_MESSAGE = "90-Day Days > 0 cannot be less than 90-Day Days > 4.";

        /// <summary>
        /// Paired with the message below; the check emits the Best 30-Day Days &gt; 4 value as its
        /// target.
        /// </summary>
        public const string NINETY_DAY_GT_4_CANNOT_BE_LT_BEST_30DAY_DAYS_GT_4_KEY = KEY_PREFIX + "NinetyDayDaysGreaterThanFourLessThanBestThirtyDayDaysGreaterThanFour";
        public const string NINETY_DAY_GT_4_CANNOT_BE_LT_BEST_30DAY_DAYS_GT_4_MESSAGE = "90-Day Days > 4 cannot be less than Best 30-Day Days > 4.";

        /// <summary>
        /// These two messages cover the case where the Best 30-Day Index is 91, and they reuse the
        /// field range keys.
        /// </summary>
        public const string BEST_30DAY_DAYS_GT_FOUR_INVALID_IT_SHOULD_BE_31_AS_BEST30DAYINDEX_IS_91_MESSAGE = "Best 30-Day Days > 4 is invalid. Best 30-Day Index was detected to be 91 so Best 30-Day Days > 4 must be 31.";
        public const string NINETY_DAY_GT_4_INVALID_IT_SHOULD_BE_91_AS_BEST30DAYINDEX_IS_91_MESSAGE = "90-Day Days > 4 is invalid. Best 30-Day Index was detected to be 91 so 90-Day Days > 4 must be 91.";

        /// <summary>
        /// Triggered by the 31 sentinel in Best 30-Day Days &gt; 4; the message names 90-Day Days
        /// &gt; 4 as the field that must change.
        /// </summary>
        public const string NINETY_DAY_GT_4_INVALID_IT_SHOULD_BE_91_AS_BEST30DAYS_DAY_GT_4_IS_31_MESSAGE = "90-Day Days > 4 is invalid. Best 30-Day Days > 4 was detected to be 31 so 90-Day Days > 4 must be 91.";
        /// <summary>
        /// Counterpart of the line above for the index field, which must then be 91.
        /// </summary>
        public const string BEST30DAY_INDEX_INVALID_IT_SHOULD_BE_91_AS_BEST30DAYS_DAY_GT_4_IS_31_MESSAGE = "Best 30-Day Index is invalid. Best 30-Day Days > 4 was detected to be 31 so Best 30-Day Index must be 91.";
    }
}
