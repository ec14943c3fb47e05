/*
 * Checks one ComplianceVIC90RawData object against fixed field ranges and cross-field consistency
 * rules, and collects every failure in a single ValidationResults instead of stopping at the
 * first. A null object yields one result and skips all other checks. The keys and messages are
 * constants inherited from IComplianceVIC90RawDataValidator. Validate overrides the abstract
 * method of IValidator<T>, so the inherited IsValid runs these same checks. Checks run in a fixed
 * order: per-field ranges, then three sentinel blocks, then two ordering checks that run only when
 * 90-Day Days > 4 lies in 0–90.
 */
using System;
using Zentevik.Obtedex.TherapyDataContainers;
using Microsoft.Practices.EnterpriseLibrary.Validation;


namespace Zentevik.Obtedex.TherapyParsing.Validation
{
    /// <summary>
    /// Validates a new ComplianceVIC90RawData object
    /// </summary>
    public class ComplianceVIC90RawDataValidator : IComplianceVIC90RawDataValidator
    {
        /// <summary>
        /// The class holds no fields, so the result of Validate depends only on its argument.
        /// </summary>
        public ComplianceVIC90RawDataValidator()
        {
        }

        #region Public Methods

        /// <summary>
        /// Every check runs on its own, so one bad value can add several results. Example:
        /// NinetyDayDaysGreaterThanFour 91, BestThirtyDayIndex 45, BestThirtyDayDaysGreaterThanFour
        /// 10 pass all range checks. The 91 block then adds two results, the other sentinel blocks
        /// are skipped, and the ordering checks are skipped because 91 is outside 0–90.
        /// </summary>
        public override ValidationResults Validate(ComplianceVIC90RawData obj)
        {
            // Starts empty; if it is returned with no entries, IsValid on it is true.
            ValidationResults valResults = new ValidationResults();

            // object could be null
            if (obj == null)
            {
                // The field checks sit in the else branch because reading any property of a null
                // object would throw.
                valResults.AddResult(new ValidationResult(COMP_VIC90_NULL_MESSAGE, obj, COMP_VIC90_NULL_KEY, COMP_VIC90_NULL_KEY, null));
            }
            else
            {

                // day code (range 0 - 63)
                if (obj.DayCode < 0 || obj.DayCode > 63)
                {
                    // The target here is the offending field value, not the whole object. The same
                    // key fills both the key and tag arguments, and no validator instance is
                    // attached.
                    valResults.AddResult(new ValidationResult(DAY_CODE_INVALID_MESSAGE, obj.DayCode, DAY_CODE_INVALID_KEY, DAY_CODE_INVALID_KEY, null));
                }

                // (range 0 - 91)
                if (obj.NinetyDayDaysGreaterThanFour < 0 || obj.NinetyDayDaysGreaterThanFour > 91)
                {
                    // The upper bound of 91 admits the "unavailable" sentinel handled below. The
                    // otherwise similar 90-Day Days > 0 check caps at 90.
                    valResults.AddResult(new ValidationResult(NINETYDAYS_DAY_GT_FOUR_INVALID_MESSAGE, obj.NinetyDayDaysGreaterThanFour, NINETYDAYS_DAY_GT_FOUR_INVALID_KEY, NINETYDAYS_DAY_GT_FOUR_INVALID_KEY, null));
                }

                // (range 30 - 91)
                if (obj.BestThirtyDayIndex < 30 || obj.BestThirtyDayIndex > 91)
                {
                    // The lower bound is 30, not 0. The upper bound 91 is again the sentinel
                    // value.
                    valResults.AddResult(new ValidationResult(BEST_30DAY_INDEX_INVALID_MESSAGE, obj.BestThirtyDayIndex, BEST_30DAY_INDEX_INVALID_KEY, BEST_30DAY_INDEX_INVALID_KEY, null));
                }

                // (range 0 - 31)
                if (obj.BestThirtyDayDaysGreaterThanFour < 0 || obj.BestThirtyDayDaysGreaterThanFour > 31)
                {
                    // The upper bound 31 is the sentinel value for this field.
                    valResults.AddResult(new ValidationResult(BEST_30DAY_DAYS_GT_FOUR_INVALID_MESSAGE, obj.BestThirtyDayDaysGreaterThanFour, BEST_30DAY_DAYS_GT_FOUR_INVALID_KEY, BEST_30DAY_DAYS_GT_FOUR_INVALID_KEY, null));
                }

                // (range 0 - 90)
                if (obj.NinetyDayDaysGreaterThanZero < 0 || obj.NinetyDayDaysGreaterThanZero > 90)
                {
                    valResults.AddResult(new ValidationResult(NINETYDAYS_DAY_GT_ZERO_INVALID_MESSAGE, obj.NinetyDayDaysGreaterThanZero, NINETYDAYS_DAY_GT_ZERO_INVALID_KEY, NINETYDAYS_DAY_GT_ZERO_INVALID_KEY, null));
                }

                // average therapy hours cannot be negative nor greater than 24 hours
                if (obj.AverageTherapyHours < 0 || obj.AverageTherapyHours > 24)
                {
                    // Both bounds are inclusive, so exactly 0 or exactly 24 passes.
                    valResults.AddResult(new ValidationResult(COMP_VIC90_AVG_THERAPY_HRS_MESSAGE, obj.AverageTherapyHours, COMP_VIC90_AVG_THERAPY_HOURS_KEY, COMP_VIC90_AVG_THERAPY_HOURS_KEY, null));
                }              

                // A value of 91 requires the other two fields to hold their sentinels. An
                // out-of-range partner, such as BestThirtyDayIndex 95, is reported twice under the
                // same key: once by the range check and once here, with a different message.
                if (obj.NinetyDayDaysGreaterThanFour == 91)
                { // 90-Day Days > 4 of 91 means therapy data is unavailable
                    // Checked even when BestThirtyDayIndex already failed its range check.
                    if (obj.BestThirtyDayIndex != 91)
                    {
                        valResults.AddResult(new ValidationResult(BEST_30DAY_INDEX_INVALID_IT_SHOULD_BE_91_MESSAGE, obj.BestThirtyDayIndex, BEST_30DAY_INDEX_INVALID_KEY, BEST_30DAY_INDEX_INVALID_KEY, null));
                    }

                    // Requires the Best 30-Day Days > 4 sentinel of 31 to accompany 91.
                    if (obj.BestThirtyDayDaysGreaterThanFour != 31)
                    {
                        valResults.AddResult(new ValidationResult(BEST_30DAY_DAYS_GT_FOUR_INVALID_IT_SHOULD_BE_31_MESSAGE, obj.BestThirtyDayDaysGreaterThanFour, BEST_30DAY_DAYS_GT_FOUR_INVALID_KEY, BEST_30DAY_DAYS_GT_FOUR_INVALID_KEY, null));
                    }
                }

                // Mirrors the block above from the index side. With 91/91/20, both blocks report
                // the 20 under BEST_30DAY_DAYS_GT_FOUR_INVALID_KEY, which gives two entries with
                // different messages. When all three sentinels are present, no block adds
                // anything.
                if (obj.BestThirtyDayIndex == 91)
                {// Best 30-Day Index of 91 means therapy data is unavailable
                    // Requires 91 in 90-Day Days > 4 whenever the index is 91.
                    if (obj.NinetyDayDaysGreaterThanFour != 91)
                    {
                        valResults.AddResult(new ValidationResult(NINETY_DAY_GT_4_INVALID_IT_SHOULD_BE_91_AS_BEST30DAYINDEX_IS_91_MESSAGE, obj.NinetyDayDaysGreaterThanFour, NINETYDAYS_DAY_GT_FOUR_INVALID_KEY, NINETYDAYS_DAY_GT_FOUR_INVALID_KEY, null));
                    }

                    if (obj.BestThirtyDayDaysGreaterThanFour != 31)
                    {
                        valResults.AddResult(new ValidationResult(BEST_30DAY_DAYS_GT_FOUR_INVALID_IT_SHOULD_BE_31_AS_BEST30DAYINDEX_IS_91_MESSAGE, obj.BestThirtyDayDaysGreaterThanFour, BEST_30DAY_DAYS_GT_FOUR_INVALID_KEY, BEST_30DAY_DAYS_GT_FOUR_INVALID_KEY, null));
                    }
                }

                // Third leg of the sentinel rule: 31 here demands 91 in both other fields.
                if (obj.BestThirtyDayDaysGreaterThanFour == 31)
                {   // Best 30-Day Days > 4 of 31 means therapy data is unavailable
                    if (obj.NinetyDayDaysGreaterThanFour != 91)
                    {
                        valResults.AddResult(new ValidationResult(NINETY_DAY_GT_4_INVALID_IT_SHOULD_BE_91_AS_BEST30DAYS_DAY_GT_4_IS_31_MESSAGE, obj.NinetyDayDaysGreaterThanFour, NINETYDAYS_DAY_GT_FOUR_INVALID_KEY, NINETYDAYS_DAY_GT_FOUR_INVALID_KEY, null));
                    }

                    // Reuses the index key, so consumers grouping by key see this together with
                    // the index's range failure.
                    if (obj.BestThirtyDayIndex != 91)
                    {
                        valResults.AddResult(new ValidationResult(BEST30DAY_INDEX_INVALID_IT_SHOULD_BE_91_AS_BEST30DAYS_DAY_GT_4_IS_31_MESSAGE, obj.BestThirtyDayIndex, BEST_30DAY_INDEX_INVALID_KEY, BEST_30DAY_INDEX_INVALID_KEY, null));
                    }
                }

                // validation done only if 90-Day Days > 4 has a valid value (0 - 90)
                if (obj.NinetyDayDaysGreaterThanFour >= 0 && obj.NinetyDayDaysGreaterThanFour <= 90)
                {
                    // Reached only when the 90-Day Days > 4 count is not negative and not the
                    // sentinel 91. Days above zero must be at least days above four; for example,
                    // a value of 10 against 12 adds a result.
                    if (obj.NinetyDayDaysGreaterThanZero < obj.NinetyDayDaysGreaterThanFour)
                    {
                        valResults.AddResult(new ValidationResult(NINETY_DAY_GT_ZERO_CANNOT_BE_LT_NINETYDAYDAYS_GT_4_MESSAGE, obj.NinetyDayDaysGreaterThanFour, NINETY_DAY_GT_ZERO_CANNOT_BE_LT_NINETYDAYDAYS_GT_4_KEY, NINETY_DAY_GT_ZERO_CANNOT_BE_LT_NINETYDAYDAYS_GT_4_KEY, null));
                    }

                    // The best 30-day count cannot exceed the 90-day count; for example, 90-day 5
                    // with best 8 adds a result. A best-30 sentinel of 31 with any 90-day value
                    // below 31 is reported here as well as by the sentinel block.
                    if (obj.NinetyDayDaysGreaterThanFour < obj.BestThirtyDayDaysGreaterThanFour)
                    {
                        valResults.AddResult(new ValidationResult(NINETY_DAY_GT_4_CANNOT_BE_LT_BEST_30DAY_DAYS_GT_4_MESSAGE, obj.BestThirtyDayDaysGreaterThanFour, NINETY_DAY_GT_4_CANNOT_BE_LT_BEST_30DAY_DAYS_GT_4_KEY, NINETY_DAY_GT_4_CANNOT_BE_LT_BEST_30DAY_DAYS_GT_4_KEY, null));
                    }
                }
            }
            // The whole collection is returned; callers decide validity from its IsValid or its
            // entries.
            return valResults;
        }
        #endregion
    }
}
