/*
 * Tests the VIC90 compliance raw data validator by building records from six field values and
 * comparing the keys and messages it returns, in order. A record that passes is the baseline. The
 * tests then cover the bounds of each field, the rule that three fields must carry their
 * "unavailable" markers (91, 91 and 31) together, the ordering of the day counts and a null
 * record.
 */
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Xunit;
using Zentevik.Obtedex.TherapyDataContainers;
using V = Zentevik.Obtedex.TherapyParsing.Validation.IComplianceVIC90RawDataValidator;

namespace Zentevik.Obtedex.TherapyParsing.Validation.Tests
{
    public class ComplianceVIC90RawDataValidatorTests
    {
        /// <summary>
        /// Takes the six values in the record's field order and validates with a fresh validator,
        /// so no state carries between calls.
        /// </summary>
        private static ValidationResults Validate(int dayCode, int ninetyDayGtFour, int bestThirtyDayIndex, int bestThirtyDayGtFour, int ninetyDayGtZero, double averageHours)
        {
            return new ComplianceVIC90RawDataValidator().Validate(new ComplianceVIC90RawData
            {
                DayCode = dayCode,
                NinetyDayDaysGreaterThanFour = ninetyDayGtFour,
                BestThirtyDayIndex = bestThirtyDayIndex,
                BestThirtyDayDaysGreaterThanFour = bestThirtyDayGtFour,
                NinetyDayDaysGreaterThanZero = ninetyDayGtZero,
                AverageTherapyHours = averageHours
            });
        }

        /// <summary>
        /// Pairs each key with its message in result order, so Assert.Equal checks both the content
        /// and the order of the findings.
        /// </summary>
        private static (string, string)[] KeysAndMessages(ValidationResults results)
        {
            return results.Select(r => (r.Key, r.Message)).ToArray();
        }

        [Fact]
        public void ValidRecordIsValidAndFaultyRecordGivesEachFault()
        {
            // Every field is within its bounds, and the day counts are ordered: 70 days above zero
            // ≥ 45 days above four ≥ 20 best thirty-day days above four.
            ComplianceVIC90RawData record = new ComplianceVIC90RawData { DayCode = 10, NinetyDayDaysGreaterThanFour = 45, BestThirtyDayIndex = 60, BestThirtyDayDaysGreaterThanFour = 20, NinetyDayDaysGreaterThanZero = 70, AverageTherapyHours = 5.5 };
            Assert.True(new ComplianceVIC90RawDataValidator().IsValid(record));

            // Traced: day code 64 is past 63, 25 hours is past 24, 10 days above zero is below 12
            // days above four, and 12 is below 20. Index 60 is in range. The four findings come in
            // this order: field checks first, then the two ordering checks.
            Assert.Equal(new[]
            {
                (V.DAY_CODE_INVALID_KEY, V.DAY_CODE_INVALID_MESSAGE),
                (V.COMP_VIC90_AVG_THERAPY_HOURS_KEY, V.COMP_VIC90_AVG_THERAPY_HRS_MESSAGE),
                (V.NINETY_DAY_GT_ZERO_CANNOT_BE_LT_NINETYDAYDAYS_GT_4_KEY, V.NINETY_DAY_GT_ZERO_CANNOT_BE_LT_NINETYDAYDAYS_GT_4_MESSAGE),
                (V.NINETY_DAY_GT_4_CANNOT_BE_LT_BEST_30DAY_DAYS_GT_4_KEY, V.NINETY_DAY_GT_4_CANNOT_BE_LT_BEST_30DAY_DAYS_GT_4_MESSAGE)
            }, KeysAndMessages(Validate(64, 12, 60, 20, 10, 25)));
        }

        /// <summary>
        /// Each failing row moves one field just past a bound. The rows give day code 0..63, index
        /// 30..91, best thirty-day days above four 0..31, days above zero 0..90 and hours 0..24.
        /// The last two rows sit on those bounds and pass.
        /// </summary>
        [Theory]
        [InlineData(-1, 45, 60, 20, 70, 5.5, V.DAY_CODE_INVALID_KEY)]
        [InlineData(64, 45, 60, 20, 70, 5.5, V.DAY_CODE_INVALID_KEY)]
        [InlineData(10, -1, 60, 20, 70, 5.5, V.NINETYDAYS_DAY_GT_FOUR_INVALID_KEY)]
        [InlineData(10, 92, 60, 20, 70, 5.5, V.NINETYDAYS_DAY_GT_FOUR_INVALID_KEY)]
        [InlineData(10, 45, 29, 20, 70, 5.5, V.BEST_30DAY_INDEX_INVALID_KEY)]
        [InlineData(10, 45, 92, 20, 70, 5.5, V.BEST_30DAY_INDEX_INVALID_KEY)]
        [InlineData(10, 45, 60, -1, 70, 5.5, V.BEST_30DAY_DAYS_GT_FOUR_INVALID_KEY)]
        [InlineData(10, 45, 60, 32, 70, 5.5, V.BEST_30DAY_DAYS_GT_FOUR_INVALID_KEY)]
        [InlineData(10, 45, 60, 20, -1, 5.5, V.NINETYDAYS_DAY_GT_ZERO_INVALID_KEY)]
        [InlineData(10, 45, 60, 20, 91, 5.5, V.NINETYDAYS_DAY_GT_ZERO_INVALID_KEY)]
        [InlineData(10, 45, 60, 20, 70, -0.1, V.COMP_VIC90_AVG_THERAPY_HOURS_KEY)]
        [InlineData(10, 45, 60, 20, 70, 24.1, V.COMP_VIC90_AVG_THERAPY_HOURS_KEY)]
        [InlineData(0, 0, 30, 0, 0, 0, null)]
        [InlineData(63, 90, 90, 30, 90, 24, null)]
        public void EachFieldIsCheckedAgainstItsBounds(int dayCode, int ninetyDayGtFour, int bestThirtyDayIndex, int bestThirtyDayGtFour, int ninetyDayGtZero, double averageHours, string expectedKey)
        {
            ValidationResults results = Validate(dayCode, ninetyDayGtFour, bestThirtyDayIndex, bestThirtyDayGtFour, ninetyDayGtZero, averageHours);

            if (expectedKey == null)
            {
                Assert.Empty(results);
            }
            else
            {
                // Only results with the expected key are counted, so findings under other keys
                // don't fail a row.
                Assert.Single(results, r => r.Key == expectedKey);
            }
        }

        [Fact]
        public void UnavailableMarkersMustComeTogether()
        {
            // All three markers together form a valid record. Days above zero (70) isn't compared
            // with the 91 marker.
            Assert.True(Validate(10, 91, 91, 31, 70, 5.5).IsValid);

            // With only the days-above-four marker at 91, the other two fields are each reported
            // with a message naming the marker value they should hold.
            Assert.Equal(new[]
            {
                (V.BEST_30DAY_INDEX_INVALID_KEY, V.BEST_30DAY_INDEX_INVALID_IT_SHOULD_BE_91_MESSAGE),
                (V.BEST_30DAY_DAYS_GT_FOUR_INVALID_KEY, V.BEST_30DAY_DAYS_GT_FOUR_INVALID_IT_SHOULD_BE_31_MESSAGE)
            }, KeysAndMessages(Validate(10, 91, 60, 20, 70, 5.5)));

            // With only the index at 91, the message names the index as the reason for both the
            // days-above-four finding and the best thirty-day finding.
            Assert.Equal(new[]
            {
                (V.NINETYDAYS_DAY_GT_FOUR_INVALID_KEY, V.NINETY_DAY_GT_4_INVALID_IT_SHOULD_BE_91_AS_BEST30DAYINDEX_IS_91_MESSAGE),
                (V.BEST_30DAY_DAYS_GT_FOUR_INVALID_KEY, V.BEST_30DAY_DAYS_GT_FOUR_INVALID_IT_SHOULD_BE_31_AS_BEST30DAYINDEX_IS_91_MESSAGE)
            }, KeysAndMessages(Validate(10, 45, 91, 20, 70, 5.5)));

            // With only best thirty-day days above four at 31, the days-above-four field and the
            // index are reported.
            Assert.Equal(new[]
            {
                (V.NINETYDAYS_DAY_GT_FOUR_INVALID_KEY, V.NINETY_DAY_GT_4_INVALID_IT_SHOULD_BE_91_AS_BEST30DAYS_DAY_GT_4_IS_31_MESSAGE),
                (V.BEST_30DAY_INDEX_INVALID_KEY, V.BEST30DAY_INDEX_INVALID_IT_SHOULD_BE_91_AS_BEST30DAYS_DAY_GT_4_IS_31_MESSAGE)
            }, KeysAndMessages(Validate(10, 45, 60, 31, 70, 5.5)));

            // Index 91 and Best 30-Day Days > 4 of 31 both report the missing 90-Day marker.
            Assert.Equal(new[]
            {
                (V.NINETYDAYS_DAY_GT_FOUR_INVALID_KEY, V.NINETY_DAY_GT_4_INVALID_IT_SHOULD_BE_91_AS_BEST30DAYINDEX_IS_91_MESSAGE),
                (V.NINETYDAYS_DAY_GT_FOUR_INVALID_KEY, V.NINETY_DAY_GT_4_INVALID_IT_SHOULD_BE_91_AS_BEST30DAYS_DAY_GT_4_IS_31_MESSAGE)
            }, KeysAndMessages(Validate(10, 45, 91, 31, 70, 5.5)));
        }

        [Fact]
        public void DayCountsMustBeConsistentUnlessDataIsUnavailable()
        {
            // 44 days above zero against 45 days above four gives just the ordering finding.
            Assert.Equal(new[] { V.NINETY_DAY_GT_ZERO_CANNOT_BE_LT_NINETYDAYDAYS_GT_4_KEY }, Validate(10, 45, 60, 20, 44, 5.5).Select(r => r.Key));
            Assert.Equal(new[] { V.NINETY_DAY_GT_4_CANNOT_BE_LT_BEST_30DAY_DAYS_GT_4_KEY }, Validate(10, 19, 60, 20, 70, 5.5).Select(r => r.Key));
            // Equal counts pass, so the check is a strict less-than.
            Assert.True(Validate(10, 45, 60, 20, 45, 5.5).IsValid);
            // With the markers present, days above zero (10) sits below 91 and isn't flagged, so
            // the ordering checks are skipped.
            Assert.True(Validate(10, 91, 91, 31, 10, 5.5).IsValid);
        }

        [Fact]
        public void NullRecordGivesOneResult()
        {
            // A null record gives exactly one result, under the null key, and IsValid agrees with
            // Validate.
            ValidationResult result = Assert.Single(new ComplianceVIC90RawDataValidator().Validate(null));
            Assert.Equal(V.COMP_VIC90_NULL_KEY, result.Key);
            Assert.False(new ComplianceVIC90RawDataValidator().IsValid(null));
        }
    }
}
