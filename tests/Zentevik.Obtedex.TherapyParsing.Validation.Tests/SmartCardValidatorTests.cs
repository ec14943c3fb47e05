/*
 * Tests SmartCardValidator by starting from a card that passes every check, changing one part and
 * comparing the returned messages in order. The areas covered are the brand and card type, each
 * block's version and checksums, and the prescription header and settings under each prescription
 * type. The rest are the data block version, rejected sessions and missing session lists, the
 * pairing of profile sessions with trend sessions, and the state-change grammar of ventilator v3
 * profiles. Validate changes the card: profile sessions without a matching trend session are
 * removed from it.
 */
using System;
using System.Linq;
using Encore.Utilities;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Xunit;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.AdvancedCompliance;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.SimpleComplianceCDB;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.VentilatorCDB;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Events;
using V = Zentevik.Obtedex.TherapyParsing.Validation.ISmartCardValidator;

namespace Zentevik.Obtedex.TherapyParsing.Validation.Tests
{
    public class SmartCardValidatorTests
    {
        /// <summary>
        /// This is the shared start time. In the valid card the trend session begins one second
        /// after the profile session.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 3, 4, 22, 0, 0);

        /// <summary>
        /// Sessions are keyed by start time in a SortedList, so two sessions with the same start
        /// would make Add throw.
        /// </summary>
        private static TherapySessions Sessions(params TherapySession[] sessions)
        {
            TherapySessions therapySessions = new TherapySessions(InteractionType.Download);
            foreach (TherapySession session in sessions)
            {
                therapySessions.Add(session);
            }
            return therapySessions;
        }

        /// <summary>
        /// Each session lasts one hour. The Nth state change gets a relative time of N minutes, so
        /// the times rise and AddEvent never moves one.
        /// </summary>
        private static TherapySession Session(DateTime start, params StateChangeEventType[] stateChanges)
        {
            TherapySession session = new TherapySession { SessionStartTime = start, Duration = TimeSpan.FromHours(1) };
            foreach (StateChangeEventType stateChange in stateChanges)
            {
                session.AddEvent(new StateChangeEvent(stateChange, TimeSpan.FromMinutes(session.EventLog.Count)));
            }
            return session;
        }

        /// <summary>
        /// Each computed checksum equals its recorded one, the UIDB is version 2, and the valid and
        /// ready flags are 1. The two settings are accepted under the default prescription type 0.
        /// The trend session lies within five seconds of the profile session, so nothing is pruned.
        /// The tests show 21065 as the brand that passes and 21066 as one that fails.
        /// </summary>
        private static SmartCardTypeZero ValidCard()
        {
            CardPrescriptionBlockV0 cpb = new CardPrescriptionBlockV0 { ComputedChecksum = 7, RecordedChecksum = 7, ReadyForUse = 1 };
            cpb.PrescriptionSettings.Add(new DeviceSetting { Type = DeviceSettingType.DEVICE_SETTING_CPAP_AUTOON, Value = 1 });
            cpb.PrescriptionSettings.Add(new DeviceSetting { Type = DeviceSettingType.DEVICE_SETTING_COMMON_RISE_TIME, Value = 15 });
            return new SmartCardTypeZero
            {
                RIBrand = 21065,
                CIB = new CardInformationBlockV0 { ComputedChecksum = 3, RecordedChecksum = 3 },
                UIDB = new UserIDBlockV2 { UIDBVersion = 2, ComputedChecksum = 5, RecordedChecksum = 5 },
                CPB = cpb,
                CDCB = new CardDataControlBlockV0 { ComputedVersionChecksum = 1, RecordedVersionChecksum = 1, ComputedControlBlockChecksum = 2, RecordedControlBlockChecksum = 2, ValidFlag = 1 },
                CDB = new SleepDeviceCDB
                {
                    Version = 1,
                    ProfileSessions = Sessions(Session(Start)),
                    LongTermTrendSessions = Sessions(Session(Start.AddSeconds(1))),
                    InvalidProfileSessions = new RawSessions(),
                    InvalidTrendSessions = new RawSessions()
                }
            };
        }

        /// <summary>
        /// Only the message text is kept, in the validator's order.
        /// </summary>
        private static string[] Messages(SmartCardBase card)
        {
            return new SmartCardValidator().Validate(card).Select(r => r.Message).ToArray();
        }

        /// <summary>
        /// Each call builds a fresh card, so one change never leaks into the next assertion.
        /// </summary>
        private static void AssertMessages(Action<SmartCardTypeZero> change, params string[] expected)
        {
            SmartCardTypeZero card = ValidCard();
            change(card);
            Assert.Equal(expected, Messages(card));
        }

        [Fact]
        public void CorrectCardIsValidAndFaultyCardIsReportedAndPruned()
        {
            Assert.Empty(Messages(ValidCard()));

            SmartCardTypeZero card = ValidCard();
            // Three faults are set: a wrong brand, comfort lock 4, and a profile session three
            // hours later that has no trend session within five seconds.
            card.RIBrand = 0;
            ((CardPrescriptionBlockV0)card.CPB).PrescriptionSettings.Add(new DeviceSetting { Type = DeviceSettingType.DEVICE_SETTING_COMFORT_LOCK, Value = 4 });
            SleepDeviceCDB cdb = (SleepDeviceCDB)card.CDB;
            cdb.ProfileSessions.Add(Session(Start.AddHours(3)));

            // The orphan's message includes its start time, formatted into the message template.
            Assert.Equal(new[] { V.INVALID_RI_BRAND_MSG, V.INVALID_CPB_COMFORT_LOCK_MSG, String.Format(V.ORPHANED_PROFILE_SESSION_MSG, Start.AddHours(3)) }, Messages(card));
            // Validate has removed the orphaned session, leaving only the paired one.
            Assert.Equal(new[] { Start }, cdb.ProfileSessions.Select(s => s.SessionStartTime));
        }

        [Fact]
        public void BrandAndCardTypeAreCheckedOnEveryCard()
        {
            // A null card gives no results rather than an error result.
            Assert.Empty(new SmartCardValidator().Validate(null));
            // A bare base card with the passing brand and the default card type 0 yields nothing,
            // so the block checks aren't applied to it.
            Assert.Empty(Messages(new SmartCardBase { RIBrand = 21065 }));

            ValidationResult[] results = new SmartCardValidator().Validate(new SmartCardBase { RIBrand = 21066, CardType = 1 }).ToArray();
            Assert.Equal(new[] { V.INVALID_RI_BRAND_MSG, V.INVALID_CARD_TYPE_MSG }, results.Select(r => r.Message));
            // The brand and card type findings each carry their own key.
            Assert.Equal(new[] { "SMARTCARD_UNEXPECTED_DATA", "SMARTCARD_NOT_SUPPORTED_IN_CURRENT_CONFIG" }, results.Select(r => r.Key));
            // Smart card results are tagged with the upper-case severity.
            Assert.All(results, r => Assert.Equal("ERROR", r.Tag));
        }

        [Fact]
        public void BlockVersionsAndChecksumsAreChecked()
        {
            // The version is 1 and the checksums also differ (1 against 0), yet only the version
            // is reported, so the checksum is checked only when the version is accepted.
            AssertMessages(c => c.CIB = new CardInformationBlockV0 { CardVersion = 1, ComputedChecksum = 1 }, V.INVALID_CARD_VERSION_MSG);
            AssertMessages(c => c.CIB = new CardInformationBlockV0 { ComputedChecksum = 1 }, V.INVALID_CIB_CHECKSUM_MSG);
            // A missing UIDB has its own message, and the other blocks still pass.
            AssertMessages(c => c.UIDB = null, V.INVALID_UIDB_MSG);
            AssertMessages(c => c.UIDB = new UserIDBlockV2 { UIDBVersion = 1, ComputedChecksum = 1 }, V.INVALID_UIDB_VERSION_MSG);
            AssertMessages(c => c.UIDB = new UserIDBlockV2 { UIDBVersion = 2, ComputedChecksum = 1 }, V.INVALID_UIDB_CHECKSUM_MSG);
            // A wrong version also hides prescription type 99 and the checksum mismatch.
            AssertMessages(c => c.CPB = new CardPrescriptionBlockV0 { CPBVersion = 1, ComputedChecksum = 1, PrescrType = 99 }, V.INVALID_CPB_VERSION_MSG);
            // Type 255 skips the header checks, so only the checksum mismatch is reported.
            AssertMessages(c => c.CPB = new CardPrescriptionBlockV0 { ComputedChecksum = 1, PrescrType = 255 }, V.INVALID_CPB_CHECKSUM_MSG);
            AssertMessages(c => c.CDCB = new CardDataControlBlockV0 { CDCBVersion = 1, ComputedVersionChecksum = 1 }, V.INVALID_CDCB_VERSION_MSG);
            // Both checksum pairs differ and the valid flag stays 0, giving three messages in
            // block field order.
            AssertMessages(c => c.CDCB = new CardDataControlBlockV0 { ComputedVersionChecksum = 1, ComputedControlBlockChecksum = 1 },
                V.INVALID_CDCB_VERSION_CHECKSUM_MSG, V.INVALID_CDCB_CONTROL_BLOCK_CHECKSUM_MSG, V.INVALID_CDCB_VALIDITY_FLAG_MSG);
        }

        [Fact]
        public void PrescriptionHeaderIsCheckedUnlessTypeIsUnknown()
        {
            // Under type 255 every out-of-range header field passes unreported.
            AssertMessages(c => c.CPB = new CardPrescriptionBlockV0 { PrescrType = 255, FormatCode = 9, ErasePermission = 9, ReadyForUse = 9 });
            // Under type 24 the same fields are checked, and each value of 2 is rejected.
            AssertMessages(c => c.CPB = new CardPrescriptionBlockV0 { PrescrType = 24, FormatCode = 2, ErasePermission = 2, ReadyForUse = 2 },
                V.INVALID_CPB_TYPE_MSG, V.INVALID_CPB_FORMAT_CODE_MSG, V.INVALID_CPB_ERASE_PERMISSION_MSG, V.INVALID_CPB_READY_FOR_USE_MSG);
        }

        /// <summary>
        /// The accepted range of a setting depends on the prescription type. Breath rate 0 fails
        /// under type 0 but 1 passes, while under type 22, 3 fails and 4 passes. Rise time 46 gives
        /// RAMP_TIME1 under type 4 and RAMP_TIME2 under type 15, but 99 passes under type 1. Mask
        /// alarm 255 passes, and circuit type 99 draws no message.
        /// </summary>
        [Theory]
        [InlineData(0, DeviceSettingType.DEVICE_SETTING_CPAP_AUTOOFF, 2, V.INVALID_CPB_AUTO_OFF_MSG)]
        [InlineData(0, DeviceSettingType.DEVICE_SETTING_CPAP_AUTOON, 2, V.INVALID_CPB_AUTO_ON_MSG)]
        [InlineData(0, DeviceSettingType.DEVICE_SETTING_VSYNC_BREATH_RATE, 0, V.INVALID_CPB_BREATH_RATE1_MSG)]
        [InlineData(0, DeviceSettingType.DEVICE_SETTING_VSYNC_BREATH_RATE, 1, null)]
        [InlineData(22, DeviceSettingType.DEVICE_SETTING_VSYNC_BREATH_RATE, 3, V.INVALID_CPB_BREATH_RATE2_MSG)]
        [InlineData(22, DeviceSettingType.DEVICE_SETTING_VSYNC_BREATH_RATE, 4, null)]
        [InlineData(0, DeviceSettingType.DEVICE_SETTING_COMMON_RISE_WAVE, 2, V.INVALID_CPB_RAMP_SHAPE1_MSG)]
        [InlineData(6, DeviceSettingType.DEVICE_SETTING_COMMON_RISE_WAVE, 2, V.INVALID_CPB_RAMP_SHAPE1_MSG)]
        [InlineData(2, DeviceSettingType.DEVICE_SETTING_COMMON_RISE_WAVE, 2, null)]
        [InlineData(2, DeviceSettingType.DEVICE_SETTING_COMMON_RISE_WAVE, 3, V.INVALID_CPB_RAMP_SHAPE2_MSG)]
        [InlineData(22, DeviceSettingType.DEVICE_SETTING_COMMON_RISE_TIME, 4, V.INVALID_CPB_RAMP_TIME1_MSG)]
        [InlineData(4, DeviceSettingType.DEVICE_SETTING_COMMON_RISE_TIME, 46, V.INVALID_CPB_RAMP_TIME1_MSG)]
        [InlineData(12, DeviceSettingType.DEVICE_SETTING_COMMON_RISE_TIME, 0, null)]
        [InlineData(15, DeviceSettingType.DEVICE_SETTING_COMMON_RISE_TIME, 46, V.INVALID_CPB_RAMP_TIME2_MSG)]
        [InlineData(1, DeviceSettingType.DEVICE_SETTING_COMMON_RISE_TIME, 99, null)]
        [InlineData(0, DeviceSettingType.DEVICE_SETTING_COMFORT_LOCK, 4, V.INVALID_CPB_COMFORT_LOCK_MSG)]
        [InlineData(0, DeviceSettingType.DEVICE_SETTING_CLINICALMODE, 4, V.INVALID_CPB_COMFORT_SETTING_MSG)]
        [InlineData(0, DeviceSettingType.DEVICE_SETTING_MASKALARM, 5, V.INVALID_CPB_MASK_REMINDER_MSG)]
        [InlineData(0, DeviceSettingType.DEVICE_SETTING_MASKALARM, 255, null)]
        [InlineData(0, DeviceSettingType.DEVICE_SETTING_RAMP_BY_AHI, 2, V.INVALID_CPB_RAMP_AHI_ENABLE_MSG)]
        [InlineData(0, DeviceSettingType.DEVICE_SETTING_COMFORT_TYPE, 3, V.INVALID_CPB_COMFOFT_TYPE_MSG)]
        [InlineData(0, DeviceSettingType.DEVICE_SETTING_BACKUPBREATHSETTING, 3, V.INVALID_CPB_BACKUP_BREATH_SETTING_MSG)]
        [InlineData(0, DeviceSettingType.DEVICE_SETTING_CIRCUIT_TYPE, 99, null)]
        public void PrescriptionSettingsAreCheckedPerPrescriptionType(int prescriptionType, DeviceSettingType settingType, int value, string expected)
        {
            AssertMessages(c =>
            {
                CardPrescriptionBlockV0 cpb = (CardPrescriptionBlockV0)c.CPB;
                // The card's existing auto-on and rise time settings stay in place and must still
                // pass under the row's type, since each row expects at most one message.
                cpb.PrescrType = prescriptionType;
                cpb.PrescriptionSettings.Add(new DeviceSetting { Type = settingType, Value = value });
            }, expected == null ? new string[0] : new[] { expected });
        }

        /// <summary>
        /// Versions 5 and 11 are unsupported, 255 means an empty block, 15 is invalid and 14
        /// passes.
        /// </summary>
        [Theory]
        [InlineData(5, V.UNSUPPORTED_CDB_VERSION_MSG)]
        [InlineData(11, V.UNSUPPORTED_CDB_VERSION_MSG)]
        [InlineData(255, V.EMPTY_CDB_MSG)]
        [InlineData(15, V.INVALID_CDB_VERSION_MSG)]
        [InlineData(14, null)]
        public void CardDataBlockVersionIsChecked(int version, string expected)
        {
            AssertMessages(c => c.CDB.Version = version, expected == null ? new string[0] : new[] { expected });
        }

        [Fact]
        public void RejectedAndMissingSessionListsAreReported()
        {
            // As stamp shows, the year is counted from 1900 and the month from zero when the
            // timestamp is formatted into messages.
            RawSession Rejected(SessionErrorStatus status)
            {
                return new RawSession { ErrorStatus = status, TimeStamp = new CtimeStructure { YearsSince1900 = 126, Month = 2, DayOfMonth = 4, Hours = 5, Minutes = 6, Seconds = 7 } };
            }
            DateTime stamp = new DateTime(2026, 3, 4, 5, 6, 7);

            // Without a data block only its own message appears, with no session-list messages.
            AssertMessages(c => c.CDB = null, V.INVALID_CDB_MSG);
            AssertMessages(c =>
            {
                SleepDeviceCDB cdb = (SleepDeviceCDB)c.CDB;
                cdb.InvalidProfileSessions.Add(Rejected(SessionErrorStatus.SessionCorrupted_ChecksumMismatch));
                // A session in the invalid list whose status is Valid gives no message, so only
                // the two corrupted ones are reported.
                cdb.InvalidProfileSessions.Add(Rejected(SessionErrorStatus.Valid));
                cdb.InvalidTrendSessions.Add(Rejected(SessionErrorStatus.SessionCorrupted_Duplicate));
            }, String.Format(V.INVALID_PROFILE_SESSION_CHECKSUM_MSG, stamp), String.Format(V.INVALID_TREND_SESSION_DUPLICATE_MSG, stamp));
            AssertMessages(c => ((SleepDeviceCDB)c.CDB).ProfileSessions = null, V.INVALID_PROFILE_SESSION_LIST_NULL);
            // This v3 block never sets ProfileSessions, so it counts as a null profile list.
            AssertMessages(c => c.CDB = new VentilatorCDBv3 { Version = 1, LongTermTrendSessions = Sessions() }, V.INVALID_PROFILE_SESSION_LIST_NULL);
            AssertMessages(c => ((SleepDeviceCDB)c.CDB).LongTermTrendSessions = null, V.INVALID_TREND_SESSION_LIST_NULL);
            // A simple compliance block's rejected sessions are reported with the trend checksum
            // message. Its unset trend list is also reported as null.
            AssertMessages(c => c.CDB = new SimpleComplianceEventCDB { Version = 1, InvalidSessions = new RawSessions { Rejected(SessionErrorStatus.SessionCorrupted_ChecksumMismatch) } },
                String.Format(V.INVALID_TREND_SESSION_CHECKSUM_MSG, stamp), V.INVALID_TREND_SESSION_LIST_NULL);
        }

        [Theory]
        [InlineData(-5, true)]
        [InlineData(5, true)]
        [InlineData(-6, false)]
        [InlineData(6, false)]
        public void ProfileSessionNeedsTrendSessionWithinFiveSeconds(int trendOffsetSeconds, bool kept)
        {
            SmartCardTypeZero card = ValidCard();
            // Profile and trend sessions pair when their start times differ by at most five
            // seconds either way. Otherwise the profile session gives one message and is removed.
            card.CDB = new VentilatorCDBv1 { Version = 1, ProfileSessions = Sessions(Session(Start)), LongTermTrendSessions = Sessions(Session(Start.AddSeconds(trendOffsetSeconds))) };

            Assert.Equal(kept ? 0 : 1, Messages(card).Length);
            Assert.Equal(kept ? 1 : 0, ((VentilatorCDBv1)card.CDB).ProfileSessions.Count);
        }

        [Fact]
        public void VentilatorV3ProfileStateChangesFollowTheGrammar()
        {
            // The v3 profile session carries the given state changes, and a trend session at the
            // same start keeps it paired.
            void AssertGrammar(string[] expected, params StateChangeEventType[] stateChanges)
            {
                AssertMessages(c => c.CDB = new VentilatorCDBv3 { Version = 1, ProfileSessions = Sessions(Session(Start, stateChanges)), LongTermTrendSessions = Sessions(Session(Start)) }, expected);
            }

            // Trigger In opens a breath and Trigger Off closes it. Cycling In and Out may
            // alternate inside, Cycling Out may come first, and a new Trigger In may follow an
            // Off.
            AssertGrammar(new string[0], StateChangeEventType.StateChangeEventType_TriggerState_In, StateChangeEventType.StateChangeEventType_CyclingState_In,
                StateChangeEventType.StateChangeEventType_CyclingState_Out, StateChangeEventType.StateChangeEventType_CyclingState_In,
                StateChangeEventType.StateChangeEventType_TriggerState_Off, StateChangeEventType.StateChangeEventType_TriggerState_In,
                StateChangeEventType.StateChangeEventType_CyclingState_Out, StateChangeEventType.StateChangeEventType_TriggerState_Off);
            // Cycling In before any Trigger In breaks the grammar.
            AssertGrammar(new[] { V.INVALID_EVENT_GRAMMAR_IN_PROFILE_SESSION_MSG }, StateChangeEventType.StateChangeEventType_CyclingState_In);
            // A second Trigger In without an Off between breaks it too.
            AssertGrammar(new[] { V.INVALID_EVENT_GRAMMAR_IN_PROFILE_SESSION_MSG }, StateChangeEventType.StateChangeEventType_TriggerState_In, StateChangeEventType.StateChangeEventType_TriggerState_In);
            // A mask event inside the breath is reported as unexpected, and the grammar message
            // still follows even though the breath closes.
            AssertGrammar(new[] { V.UNEXPECTED_EVENT_IN_PROFILE_SESSION_MSG, V.INVALID_EVENT_GRAMMAR_IN_PROFILE_SESSION_MSG },
                StateChangeEventType.StateChangeEventType_TriggerState_In, StateChangeEventType.MaskDetected, StateChangeEventType.StateChangeEventType_TriggerState_Off);
        }
    }
}
