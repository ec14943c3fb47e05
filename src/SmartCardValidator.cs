/*
 * Checks a parsed smart card's data structures and collects every finding in a ValidationResults
 * collection instead of stopping at the first problem. Validate runs the general checks for any
 * card. For a type-zero card it then walks the blocks in a fixed order (CIB, UIDB, CPB, CDCB,
 * CDB), and each helper builds its own results for the caller to merge with AddAllResults. Errors
 * usually carry a download-failure reason string, while the warnings carry none. The session
 * checks on the data block also change the card's data: they remove profile sessions that have no
 * trend session starting within SESSION_START_MATCH_WINDOW_IN_SECONDS, and that removal happens
 * before the event-order check for VentilatorCDBv3.
 */
using Zentevik.Obtedex.TherapyDataContainers.Exception;
using Zentevik.Obtedex.TherapyDataContainers;
using System;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using System.Collections.Generic;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.UDF;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing;
using Encore.Utilities;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.SimpleComplianceCDB;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Events;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.AdvancedCompliance;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.VentilatorCDB;

namespace Zentevik.Obtedex.TherapyParsing.Validation
{
    ///<summary>
    ///<para>This class is the default implementation of the ISmartCardValidator interface and provides
    ///validation of various smartcard data structures.</para>
    ///</summary>
    ///
    ///@7QR_URS_ID@
    public class SmartCardValidator : ISmartCardValidator
    {
        //Five seconds is a pretty liberal window, but observation of early Jade samples show that most
        //profiles and trends within a single described session are usually within two seconds of each other.
        private const int SESSION_START_MATCH_WINDOW_IN_SECONDS = 5;

        ///<summary>
        ///<para>This method validates the contents of data structures created from the given smart
        ///card.</para>
        ///</summary>
        ///
        ///<returns>
        ///<para>Returns a ValidationResults instance containing the results, if any, of the validation.
        ///These results include description of the problematic data, data objects that led to the problem,
        ///and for errors, an indication of the recommended recovery action.</para>
        ///</returns>
        ///@7QR_URS_ID@
        public override ValidationResults Validate(SmartCardBase sc)
        {
            // Each helper's results are merged into this one collection. It comes back empty when
            // sc is null or when every check passes.
            ValidationResults validationResults = new ValidationResults();

            //If a null is passed in, return validation success.  The inner methods below will check for null
            //as well, and there's no reason to duplicate all those checks here.

            if (sc is not null)
            {
                //Validate the parts generic to all smartcards
                validationResults.AddAllResults(ValidateSmartCardGeneral(sc));

                //Validate data for a Rev 0 smartcard
                if (sc is SmartCardTypeZero scTypeZero)
                {
                    // Type-specific checks are added only for SmartCardTypeZero. Any other
                    // SmartCardBase subclass gets the general brand and card-type checks alone.
                    validationResults.AddAllResults(ValidateSmartCardTypeZero(scTypeZero));
                }
            }

            return validationResults;
        }

        //The following are called for all smartcards, regardless of type.
        ///@7QR_URS_ID@
        private static ValidationResults ValidateSmartCardGeneral(SmartCardBase sc)
        {
            // The two checks are independent, so a card with a wrong brand and a non-zero card
            // type yields two separate errors.
            ValidationResults smartCardValidationResults = new ValidationResults();

            //Make sure that the RI brand matches that used by Zentevik.
            if (sc.RIBrand != 21065)
            {
                // A brand mismatch is tagged SMARTCARD_UNEXPECTED_DATA, while the card-type error
                // below uses SMARTCARD_NOT_SUPPORTED_IN_CURRENT_CONFIG. Callers can read that
                // reason string to tell the two cases apart.
                smartCardValidationResults.AddResult(new ValidationResult(INVALID_RI_BRAND_MSG, sc, InvalidSmartcardFormatException.SmartCardDownloadFailureReasons.SMARTCARD_UNEXPECTED_DATA.ToString(), ParserValidationResultSeverity.ERROR.ToString(), null));
            }

            //Make sure that a non-zero card type (meaning unlocked) was not specified.
            if (sc.CardType != 0)
            {
                smartCardValidationResults.AddResult(new ValidationResult(INVALID_CARD_TYPE_MSG, sc, InvalidSmartcardFormatException.SmartCardDownloadFailureReasons.SMARTCARD_NOT_SUPPORTED_IN_CURRENT_CONFIG.ToString(), ParserValidationResultSeverity.ERROR.ToString(), null));
            }

            return smartCardValidationResults;
        }

        //The following are only called for Rev 0 smartcards
        ///@7QR_URS_ID@
        private static ValidationResults ValidateSmartCardTypeZero(SmartCardTypeZero sc)
        {
            // The five block checks run in this order and append their results in the same order.
            // None of them stops the ones after it, so a bad CIB still lets the CDB be checked.
            // ValidateUIDB and ValidateCDB report a null block themselves, but the CIB, CPB and
            // CDCB helpers read their block's properties directly, so those three blocks must be
            // present.
            ValidationResults typeZeroValidationResults = new ValidationResults();

            typeZeroValidationResults.AddAllResults(ValidateCIB(sc.CIB));
            typeZeroValidationResults.AddAllResults(ValidateUIDB(sc.UIDB));
            typeZeroValidationResults.AddAllResults(ValidateCPB(sc.CPB));
            typeZeroValidationResults.AddAllResults(ValidateCDCB(sc.CDCB));
            // ValidateCDB goes last, and its session matching can remove profile sessions from the
            // card's data block. This call therefore changes the card as well as reporting on it.
            typeZeroValidationResults.AddAllResults(ValidateCDB(sc.CDB));

            return typeZeroValidationResults;
        }

        ///@7QR_URS_ID@
        private static ValidationResults ValidateCIB(CardInformationBlock cib)
        {
            ValidationResults cibValidationResults = new ValidationResults();

            // The version is tested first, and a non-zero version ends the CIB checks, so the
            // checksum is compared only for version 0 blocks of the V0 type. For example,
            // CardVersion 1 yields exactly one error and its checksum is never looked at.
            if (cib.CardVersion != 0)
            {
                cibValidationResults.AddResult(new ValidationResult(INVALID_CARD_VERSION_MSG, cib, InvalidSmartcardFormatException.SmartCardDownloadFailureReasons.SMARTCARD_NOT_SUPPORTED_IN_CURRENT_CONFIG.ToString(), ParserValidationResultSeverity.ERROR.ToString(), null));
            }
            //Only revision 0 blocks are actually specifying checksums.
            else if (cib is CardInformationBlockV0 cibV0)
            {
                // The computed and recorded checksums must be equal. A mismatch is an error with
                // the SMARTCARD_NOT_SUPPORTED_IN_CURRENT_CONFIG reason, the same reason as a bad
                // version.
                if (cibV0.ComputedChecksum != cibV0.RecordedChecksum)
                {
                    cibValidationResults.AddResult(new ValidationResult(INVALID_CIB_CHECKSUM_MSG, cib, InvalidSmartcardFormatException.SmartCardDownloadFailureReasons.SMARTCARD_NOT_SUPPORTED_IN_CURRENT_CONFIG.ToString(), ParserValidationResultSeverity.ERROR.ToString(), null));
                }
            }

            return cibValidationResults;
        }

        ///@7QR_URS_ID@
        private static ValidationResults ValidateUIDB(UserIDBlock uidb)
        {
            ValidationResults uidbValidationResults = new ValidationResults();

            // A missing user ID block is an error of its own, and its target object is null
            // because there is no block to point to.
            if (uidb is null)
            {
                uidbValidationResults.AddResult(new ValidationResult(INVALID_UIDB_MSG, null, InvalidSmartcardFormatException.SmartCardDownloadFailureReasons.SMARTCARD_NOT_SUPPORTED_IN_CURRENT_CONFIG.ToString(), ParserValidationResultSeverity.ERROR.ToString(), null));
            }
            else if (uidb.UIDBVersion != 2)
            {
                // This block must be version 2, while the CIB, CPB and CDCB expect version 0. Any
                // other version skips the checksum check, and the checksum is compared only when
                // the object is a UserIDBlockV2.
                uidbValidationResults.AddResult(new ValidationResult(INVALID_UIDB_VERSION_MSG, uidb, InvalidSmartcardFormatException.SmartCardDownloadFailureReasons.SMARTCARD_NOT_SUPPORTED_IN_CURRENT_CONFIG.ToString(), ParserValidationResultSeverity.ERROR.ToString(), null));
            }
            else if (uidb is UserIDBlockV2 uidbV2)
            {
                if (uidbV2.ComputedChecksum != uidbV2.RecordedChecksum)
                {
                    uidbValidationResults.AddResult(new ValidationResult(INVALID_UIDB_CHECKSUM_MSG, uidb, InvalidSmartcardFormatException.SmartCardDownloadFailureReasons.SMARTCARD_NOT_SUPPORTED_IN_CURRENT_CONFIG.ToString(), ParserValidationResultSeverity.ERROR.ToString(), null));
                }
            }

            return uidbValidationResults;
        }

        ///@7QR_URS_ID@
        private static ValidationResults ValidateCPB(CardPrescriptionBlock cpb)
        {
            // Every CPB finding is a warning with a null failure reason. A faulty prescription
            // block is therefore reported at lower severity than faults in the card, CIB, UIDB or
            // control block.
            ValidationResults cpbValidationResults = new ValidationResults();

            // A non-zero CPB version skips every other prescription check, including the walk over
            // the settings in ValidateCPBData.
            if (cpb.CPBVersion != 0)
            {
                cpbValidationResults.AddResult(new ValidationResult(INVALID_CPB_VERSION_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
            }
            //Only revision 0 blocks are actually specifying checksums.
            else if (cpb is CardPrescriptionBlockV0 cpbV0)
            {
                // A checksum mismatch adds a warning but does not stop the field checks below. One
                // block with a bad checksum and bad fields can therefore produce several warnings.
                if (cpbV0.ComputedChecksum != cpbV0.RecordedChecksum)
                {
                    cpbValidationResults.AddResult(new ValidationResult(INVALID_CPB_CHECKSUM_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                }

                //Check that we recognize the "PrescrType" value.  If not, the contents of the CPB
                //are unknown, and checking is impossible.  If we do recognize the type, the contents
                //must be validated as acceptable.
                if (cpbV0.PrescrType != 255)
                {
                    // This is reached only when PrescrType is not 255. Types 0 through 23 pass;
                    // for example, 24 adds INVALID_CPB_TYPE_MSG, but the flag checks and the
                    // per-setting checks still run for that block.
                    if (cpbV0.PrescrType > 23)
                    {
                        cpbValidationResults.AddResult(new ValidationResult(INVALID_CPB_TYPE_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                    }

                    // FormatCode, ErasePermission and ReadyForUse each accept only 0 or 1. Each
                    // field that is out of range adds its own warning, so a value of 2 in all
                    // three fields adds three warnings.
                    if (cpbV0.FormatCode != 0 &&
                        cpbV0.FormatCode != 1)
                    {
                        cpbValidationResults.AddResult(new ValidationResult(INVALID_CPB_FORMAT_CODE_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                    }

                    if (cpbV0.ErasePermission != 0 &&
                        cpbV0.ErasePermission != 1)
                    {
                        cpbValidationResults.AddResult(new ValidationResult(INVALID_CPB_ERASE_PERMISSION_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                    }

                    if (cpbV0.ReadyForUse != 0 &&
                        cpbV0.ReadyForUse != 1)
                    {
                        cpbValidationResults.AddResult(new ValidationResult(INVALID_CPB_READY_FOR_USE_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                    }

                    //Handle verifying the legal CPB data for each prescription type.
                    cpbValidationResults.AddAllResults(ValidateCPBData(cpbV0));
                }
            }

            return cpbValidationResults;
        }

        ///@7QR_URS_ID@
        private static ValidationResults ValidateCPBData(CardPrescriptionBlockV0 cpb)
        {
            ValidationResults cpbDataValidationResults = new ValidationResults();
            // Each setting is judged by its DeviceSettingType, and a type with no case below is
            // skipped without any result. Values go through Convert.ToUInt32, which throws for
            // input it cannot convert, such as a negative number or a non-numeric string. Nothing
            // in this class catches that exception.
            foreach (DeviceSetting setting in cpb.PrescriptionSettings)
            {
                switch (setting.Type)
                {
                    //Validate that the range is in bounds for fields limited to ON/OFF.
                    case DeviceSettingType.DEVICE_SETTING_CPAP_AUTOOFF:
                        // Auto-off and auto-on are on/off flags: 0 and 1 pass, and any other
                        // value, such as 2, adds the warning for that flag.
                        if (Convert.ToUInt32(setting.Value) != 0
                            &&
                            Convert.ToUInt32(setting.Value) != 1)
                        {
                            cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_AUTO_OFF_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                        }
                        break;
                    case DeviceSettingType.DEVICE_SETTING_CPAP_AUTOON:
                        if (Convert.ToUInt32(setting.Value) != 0
                            &&
                            Convert.ToUInt32(setting.Value) != 1)
                        {
                            cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_AUTO_ON_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                        }
                        break;

                    //Validate the Vsync breath rate when in spont/timed mode.
                    case DeviceSettingType.DEVICE_SETTING_VSYNC_BREATH_RATE:
                        // The breath-rate limit depends on the prescription type. For type 22 the
                        // minimum is 4, so 3 warns and 4 passes. For every other type only 0
                        // warns, and 1 or more passes.
                        if (cpb.PrescrType == 22)
                        {
                            if (Convert.ToUInt32(setting.Value) < 4)
                            {
                                cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_BREATH_RATE2_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                            }
                        }
                        else
                        {
                            if (Convert.ToUInt32(setting.Value) == 0)
                            {
                                cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_BREATH_RATE1_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                            }
                        }
                        break;

                    case DeviceSettingType.DEVICE_SETTING_COMMON_RISE_WAVE:
                        // The rise-wave value is converted once and reused by both branches of the
                        // inner switch.
                        uint rampWave = Convert.ToUInt32(setting.Value);
                        switch (cpb.PrescrType)
                        {
                            case 0:
                            case 6:
                                // Types 0 and 6 allow rise-wave values 0 and 1, while every other
                                // type also allows 2. Each branch has its own message: a value of
                                // 2 warns with RAMP_SHAPE1 under type 6 but passes under type 3,
                                // and a value of 3 warns with RAMP_SHAPE2 under type 3.
                                if (rampWave != 0
                                    &&
                                    rampWave != 1)
                                {
                                    cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_RAMP_SHAPE1_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                                }
                                break;
                            default:
                                if ((rampWave != 0)
                                    &&
                                    (rampWave != 1)
                                    &&
                                    (rampWave != 2))
                                {
                                    cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_RAMP_SHAPE2_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                                }
                                break;
                        }
                        break;

                    //Ramp time, when timed, must fall within protocol defined limits.
                    case DeviceSettingType.DEVICE_SETTING_COMMON_RISE_TIME:
                        uint rampTime = Convert.ToUInt32(setting.Value);
                        // Rise-time limits are grouped by prescription type. Types 0, 2, 3, 4, 6
                        // and 22 need 5 to 45 inclusive, so 4 and 46 warn while 5 and 45 pass.
                        // Types 12 to 15 enforce only the upper bound of 45, so 0 passes. Any
                        // other type has no case here and accepts any rise time.
                        switch (cpb.PrescrType)
                        {
                            case 0:
                            case 2:
                            case 3:
                            case 4:
                            case 6:
                            case 22:
                                if (rampTime < 5 ||
                                    rampTime > 45)
                                {
                                    cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_RAMP_TIME1_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                                }
                                break;
                            case 12:
                            case 13:
                            case 14:
                            case 15:
                                if (rampTime > 45)
                                {
                                    cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_RAMP_TIME2_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                                }
                                break;
                        }
                        break;

                    case DeviceSettingType.DEVICE_SETTING_COMFORT_LOCK:
                        // Comfort lock accepts 0 through 3, and 4 or more adds a warning.
                        if (Convert.ToUInt32(setting.Value) > 3)
                        {
                            cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_COMFORT_LOCK_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                        }
                        break;

                    case DeviceSettingType.DEVICE_SETTING_CLINICALMODE:
                        // Clinical mode accepts 0 through 3. A larger value adds a warning that
                        // uses the comfort-setting message rather than one named for clinical
                        // mode.
                        if (Convert.ToUInt32(setting.Value) < 0 // worry about negative values here even though change to unsigned 8 bit was probably insufficient
                            ||
                            Convert.ToUInt32(setting.Value) > 3)
                        {
                            cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_COMFORT_SETTING_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                        }
                        break;

                    case DeviceSettingType.DEVICE_SETTING_MASKALARM:
                        uint reminder = Convert.ToUInt32(setting.Value);
                        // The mask reminder accepts 0 through 4 and also 255. For example, 4 and
                        // 255 pass, while 5 and 254 warn.
                        if (reminder > 4 && reminder != 255)
                        {
                            cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_MASK_REMINDER_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                        }
                        break;

                    //Validate that the range is in bounds for fields limited to 0 or 1.
                    case DeviceSettingType.DEVICE_SETTING_RAMP_BY_AHI:
                        // Ramp-by-AHI is another 0-or-1 flag with its own warning message.
                        if (Convert.ToUInt32(setting.Value) != 0
                            &&
                            Convert.ToUInt32(setting.Value) != 1)
                        {
                            cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_RAMP_AHI_ENABLE_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                        }
                        break;

                    case DeviceSettingType.DEVICE_SETTING_COMFORT_TYPE:
                        // Comfort type accepts 0 through 2, and 3 or more adds a warning.
                        if (Convert.ToUInt32(setting.Value) > 2)
                        {
                            cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_COMFOFT_TYPE_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                        }
                        break;

                    case DeviceSettingType.DEVICE_SETTING_BACKUPBREATHSETTING:
                        // The backup breath setting uses the same 0-through-2 range as comfort
                        // type, with its own message.
                        if (Convert.ToUInt32(setting.Value) > 2)
                        {
                            cpbDataValidationResults.AddResult(new ValidationResult(INVALID_CPB_BACKUP_BREATH_SETTING_MSG, cpb, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                        }
                        break;

                    //Explicitly ignore this device setting type (i.e. take no validation action): No known customer usage
                    case DeviceSettingType.DEVICE_SETTING_CIRCUIT_TYPE:
                        // Circuit type has an empty case on purpose, which has the same effect as
                        // the unlisted types: no result is added.
                        break;
                }
            }

            return cpbDataValidationResults;
        }

        ///@7QR_URS_ID@
        private static ValidationResults ValidateCDCB(CardDataControlBlock cdcb)
        {
            // Control-block findings are errors, but unlike the card, CIB and UIDB errors they
            // carry a null failure reason.
            ValidationResults cdcbValidationResults = new ValidationResults();

            // A non-zero version skips the two checksum checks and the valid-flag check.
            if (cdcb.CDCBVersion != 0)
            {
                cdcbValidationResults.AddResult(new ValidationResult(INVALID_CDCB_VERSION_MSG, cdcb, null, ParserValidationResultSeverity.ERROR.ToString(), null));
            }
            //Only revision 0 blocks are actually specifying checksums.
            else if (cdcb is CardDataControlBlockV0 cdcbV0)
            {
                // The version checksum, the control-block checksum and the valid flag are checked
                // independently, so one V0 block can yield up to three errors.
                if (cdcbV0.ComputedVersionChecksum != cdcbV0.RecordedVersionChecksum)
                {
                    cdcbValidationResults.AddResult(new ValidationResult(INVALID_CDCB_VERSION_CHECKSUM_MSG, cdcb, null, ParserValidationResultSeverity.ERROR.ToString(), null));
                }

                if (cdcbV0.ComputedControlBlockChecksum != cdcbV0.RecordedControlBlockChecksum)
                {
                    cdcbValidationResults.AddResult(new ValidationResult(INVALID_CDCB_CONTROL_BLOCK_CHECKSUM_MSG, cdcb, null, ParserValidationResultSeverity.ERROR.ToString(), null));
                }

                // ValidFlag must be exactly 1, so both 0 and any value above 1 are errors.
                if (cdcbV0.ValidFlag != 1)
                {
                    cdcbValidationResults.AddResult(new ValidationResult(INVALID_CDCB_VALIDITY_FLAG_MSG, cdcb, null, ParserValidationResultSeverity.ERROR.ToString(), null));
                }
            }

            return cdcbValidationResults;
        }

        ///@7QR_URS_ID@
        private static ValidationResults ValidateCDB(CardDataBlock cdb)
        {
            ValidationResults cdbValidationResults = new ValidationResults();

            // A missing data block is an error with a null target. Otherwise all data-block checks
            // are handed to ValidateSessionData.
            if (cdb is null)
            {
                cdbValidationResults.AddResult(new ValidationResult(INVALID_CDB_MSG, null, InvalidSmartcardFormatException.SmartCardDownloadFailureReasons.SMARTCARD_NOT_SUPPORTED_IN_CURRENT_CONFIG.ToString(), ParserValidationResultSeverity.ERROR.ToString(), null));
            }
            else
            {
                cdbValidationResults.AddAllResults(ValidateSessionData(cdb));
            }

            return cdbValidationResults;
        }

        ///@7QR_URS_ID@
        private static ValidationResults ValidateSessionData(CardDataBlock cdb)
        {
            ValidationResults sessionDataValidationResults = new ValidationResults();

            // The version check runs for every data block type before the type-specific branches.
            // An unsupported or empty version adds its error but does not stop the session checks
            // that follow.
            sessionDataValidationResults.AddAllResults(ValidateSupportedCDBVersions(cdb));
            //Handle revision-specific checks
            if (cdb is SimpleComplianceEventCDB scCDB)
            {
                // This block type has no separate profile list here. Its InvalidSessions are
                // passed in the trend position, so they are reported with the trend-session
                // messages, and a null Sessions list is a separate error.
                sessionDataValidationResults.AddAllResults(ReportRejectedSessions(null, scCDB.InvalidSessions));
                if (scCDB.Sessions is null)
                {
                    sessionDataValidationResults.AddResult(new ValidationResult(INVALID_TREND_SESSION_LIST_NULL, cdb, null, ParserValidationResultSeverity.ERROR.ToString(), null));
                }
            }
            else if (cdb is SleepDeviceCDB storageCDB)
            {
                // For the sleep-device block and each ventilator version, matching runs first and
                // removes orphaned profile sessions, and then rejected sessions are reported. The
                // type tests run in order, and a block matching none of them gets only the version
                // check.
                sessionDataValidationResults.AddAllResults(ValidateMatchingProfileAndTrendSessions(storageCDB.ProfileSessions, storageCDB.LongTermTrendSessions));
                sessionDataValidationResults.AddAllResults(ReportRejectedSessions(storageCDB.InvalidProfileSessions, storageCDB.InvalidTrendSessions));
            }
            else if (cdb is VentilatorCDBv1 ventilatorCDBv1)
            {
                // Ventilator version 1 gets the same matching and rejected-session steps as the
                // sleep-device block.
                sessionDataValidationResults.AddAllResults(ValidateMatchingProfileAndTrendSessions(ventilatorCDBv1.ProfileSessions, ventilatorCDBv1.LongTermTrendSessions));
                sessionDataValidationResults.AddAllResults(ReportRejectedSessions(ventilatorCDBv1.InvalidProfileSessions, ventilatorCDBv1.InvalidTrendSessions));
            }
            else if (cdb is VentilatorCDBv2 ventilatorCDBv2)
            {
                // Ventilator version 2 is handled the same way, with no event-order check.
                sessionDataValidationResults.AddAllResults(ValidateMatchingProfileAndTrendSessions(ventilatorCDBv2.ProfileSessions, ventilatorCDBv2.LongTermTrendSessions));
                sessionDataValidationResults.AddAllResults(ReportRejectedSessions(ventilatorCDBv2.InvalidProfileSessions, ventilatorCDBv2.InvalidTrendSessions));
            }
            else if (cdb is VentilatorCDBv3 ventilatorCDBv3)
            {
                sessionDataValidationResults.AddAllResults(ValidateMatchingProfileAndTrendSessions(ventilatorCDBv3.ProfileSessions, ventilatorCDBv3.LongTermTrendSessions));
                sessionDataValidationResults.AddAllResults(ReportRejectedSessions(ventilatorCDBv3.InvalidProfileSessions, ventilatorCDBv3.InvalidTrendSessions));
                // Event-order checking runs only for VentilatorCDBv3. It runs after unmatched
                // profile sessions have been removed above, so orphaned sessions are never
                // checked. A null profile list has already been reported above.
                if (ventilatorCDBv3.ProfileSessions is not null)
                {
                    sessionDataValidationResults.AddAllResults(ValidateProfileSessionGrammar(ventilatorCDBv3.ProfileSessions));
                }
            }

            return sessionDataValidationResults;
        }

        /// <summary>
        /// Checks, session by session, that state-change events follow an allowed order. Each
        /// violation adds a warning whose target is the session, so one session can collect several
        /// warnings.
        /// </summary>
        private static ValidationResults ValidateProfileSessionGrammar(TherapySessions therapySessions)
        {
            ValidationResults sessionDataValidationResults = new ValidationResults();

            foreach (TherapySession session in therapySessions)
            {
                // Only StateChangeEvent entries are kept, in log order. Other event types are left
                // out, so they neither break nor count toward the sequence.
                List<StateChangeEvent> stateChangeEvents = new List<StateChangeEvent>();
                foreach (DeviceEvent deviceEvent in session.EventLog)
                {
                    if (deviceEvent is StateChangeEvent)
                    {
                        stateChangeEvents.Add(deviceEvent as StateChangeEvent);
                    }
                }

                // The previous event resets for each session, so the first state-change event in
                // every session is judged as having no predecessor.
                StateChangeEvent previousStateChangeEvent = null;
                foreach (StateChangeEvent currentStateChangeEvent in stateChangeEvents)
                {
                    // The allowed predecessors are: TriggerState_In after nothing or after
                    // TriggerState_Off; CyclingState_Out after CyclingState_In or TriggerState_In;
                    // CyclingState_In after TriggerState_In or CyclingState_Out; TriggerState_Off
                    // after TriggerState_In, CyclingState_In or CyclingState_Out. Only
                    // TriggerState_In may open a session. For example, In, CycIn, CycOut, Off, In
                    // passes, while In, Off, Off warns at the second Off.
                    switch (currentStateChangeEvent.Type)
                    {
                        case StateChangeEventType.StateChangeEventType_TriggerState_In:
                            if (previousStateChangeEvent != null &&
                                previousStateChangeEvent.Type != StateChangeEventType.StateChangeEventType_TriggerState_Off)
                            {
                                sessionDataValidationResults.AddResult(new ValidationResult(INVALID_EVENT_GRAMMAR_IN_PROFILE_SESSION_MSG, session, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                            }
                            break;
                        case StateChangeEventType.StateChangeEventType_CyclingState_Out:
                            if (previousStateChangeEvent == null ||
                                !(previousStateChangeEvent.Type == StateChangeEventType.StateChangeEventType_CyclingState_In ||
                                  previousStateChangeEvent.Type == StateChangeEventType.StateChangeEventType_TriggerState_In))
                            {
                                sessionDataValidationResults.AddResult(new ValidationResult(INVALID_EVENT_GRAMMAR_IN_PROFILE_SESSION_MSG, session, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                            }
                            break;
                        case StateChangeEventType.StateChangeEventType_CyclingState_In:
                            if (previousStateChangeEvent == null ||
                                !(previousStateChangeEvent.Type == StateChangeEventType.StateChangeEventType_TriggerState_In ||
                                  previousStateChangeEvent.Type == StateChangeEventType.StateChangeEventType_CyclingState_Out))
                            {
                                sessionDataValidationResults.AddResult(new ValidationResult(INVALID_EVENT_GRAMMAR_IN_PROFILE_SESSION_MSG, session, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                            }
                            break;
                        case StateChangeEventType.StateChangeEventType_TriggerState_Off:
                            if (previousStateChangeEvent == null ||
                                !(previousStateChangeEvent.Type == StateChangeEventType.StateChangeEventType_TriggerState_In ||
                                  previousStateChangeEvent.Type == StateChangeEventType.StateChangeEventType_CyclingState_In ||
                                  previousStateChangeEvent.Type == StateChangeEventType.StateChangeEventType_CyclingState_Out))
                            {
                                sessionDataValidationResults.AddResult(new ValidationResult(INVALID_EVENT_GRAMMAR_IN_PROFILE_SESSION_MSG, session, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                            }
                            break;
                        default:
                            // Any other state-change type gets the unexpected-event warning
                            // instead of the grammar warning.
                            sessionDataValidationResults.AddResult(new ValidationResult(UNEXPECTED_EVENT_IN_PROFILE_SESSION_MSG, session, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                            break;
                    }
                    // The previous event is updated even after a warning, so the next event is
                    // judged against the event actually seen, not the last valid one. For example,
                    // in In, unknown, CycIn the CycIn also warns because its predecessor is the
                    // unknown event.
                    previousStateChangeEvent = currentStateChangeEvent;
                }
            }

            return sessionDataValidationResults;
        }

        ///@7QR_URS_ID@
        private static ValidationResults ValidateSupportedCDBVersions(CardDataBlock cdb)
        {
            ValidationResults cdbVersionValidationResults = new ValidationResults();

            // The supported versions are listed as empty cases: 1 to 4, 6 to 10 and 12 to 14.
            // Versions 5 and 11 get the unsupported message, 255 gets the empty-card message, and
            // any other value, such as 0 or 15, gets INVALID_CDB_VERSION_MSG. All three results
            // are errors.
            switch (cdb.Version)
            {
                // The CDB Version 5 is Sierra specific CDB and it's content is not compatible with Jade ventilator 
                // Version 11 is the Jade version - not supported
                case 5:
                case 11:
                    // Versions 5 and 11 share the SMARTCARD_VERSION_NOT_SUPPORTED reason with the
                    // default case but have their own message text.
                    cdbVersionValidationResults.AddResult(new ValidationResult(UNSUPPORTED_CDB_VERSION_MSG, cdb, InvalidSmartcardFormatException.SmartCardDownloadFailureReasons.SMARTCARD_VERSION_NOT_SUPPORTED.ToString(), ParserValidationResultSeverity.ERROR.ToString(), null));
                    break;
                case 255:
                    // Version 255 is reported with the SMARTCARD_NOT_FOUND reason, so a caller can
                    // tell an empty data block from one with an unsupported version.
                    cdbVersionValidationResults.AddResult(new ValidationResult(EMPTY_CDB_MSG, cdb, InvalidSmartcardFormatException.SmartCardDownloadFailureReasons.SMARTCARD_NOT_FOUND.ToString(), ParserValidationResultSeverity.ERROR.ToString(), null));
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 6:
                    break;
                case 7:
                    break;
                case 8:
                    break;
                case 9:
                    break;
                case 10:
                    break;
                case 12:
                    break;
                case 13:
                    break;
                case 14:
                    break;
                default:
                    /// Note: The unsupported card message needs to be here before INVALID_CDB_VERSION_MSG 
                    // so the smartcard handler has the opportunity to show unsupported and descriptive error. 
                    cdbVersionValidationResults.AddResult(new ValidationResult(INVALID_CDB_VERSION_MSG, cdb, InvalidSmartcardFormatException.SmartCardDownloadFailureReasons.SMARTCARD_VERSION_NOT_SUPPORTED.ToString(), ParserValidationResultSeverity.ERROR.ToString(), null));
                    break;
            }
            return cdbVersionValidationResults;
        }

        ///@7QR_URS_ID@
        private static ValidationResults ReportRejectedSessions(RawSessions invalidProfileSessions, RawSessions invalidTrendSessions)
        {
            // Either list may be null and is then skipped. Only sessions whose status is checksum
            // mismatch or duplicate are reported, and a session in these lists with any other
            // status adds nothing.
            ValidationResults rejectedSessionResults = new ValidationResults();
            if (invalidProfileSessions is not null)
            {
                foreach (RawSession session in invalidProfileSessions)
                {
                    if (session.ErrorStatus == SessionErrorStatus.SessionCorrupted_ChecksumMismatch)
                    {
                        // The message is formatted with the session's timestamp converted to a
                        // DateTime, so the warning can name which session was rejected.
                        string message = String.Format(INVALID_PROFILE_SESSION_CHECKSUM_MSG, Conversions.CtimeStructureToDateTime(session.TimeStamp));
                        rejectedSessionResults.AddResult(new ValidationResult(message, session, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                    }
                    else if (session.ErrorStatus == SessionErrorStatus.SessionCorrupted_Duplicate)
                    {
                        string message = String.Format(INVALID_PROFILE_SESSION_DUPLICATE_MSG, Conversions.CtimeStructureToDateTime(session.TimeStamp));
                        rejectedSessionResults.AddResult(new ValidationResult(message, session, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                    }
                }
            }
            // Rejected trend sessions are handled like the profile list above but use the
            // trend-session messages.
            if (invalidTrendSessions is not null)
            {
                foreach (RawSession session in invalidTrendSessions)
                {
                    if (session.ErrorStatus == SessionErrorStatus.SessionCorrupted_ChecksumMismatch)
                    {
                        string message = String.Format(INVALID_TREND_SESSION_CHECKSUM_MSG, Conversions.CtimeStructureToDateTime(session.TimeStamp));
                        rejectedSessionResults.AddResult(new ValidationResult(message, session, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                    }
                    else if (session.ErrorStatus == SessionErrorStatus.SessionCorrupted_Duplicate)
                    {
                        string message = String.Format(INVALID_TREND_SESSION_DUPLICATE_MSG, Conversions.CtimeStructureToDateTime(session.TimeStamp));
                        rejectedSessionResults.AddResult(new ValidationResult(message, session, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                    }
                }
            }
            return rejectedSessionResults;
        }

        //Locate profile sessions not overlapping with any trend session, and remove those profile sessions as being
        //likely corrupted.
        ///@7QR_URS_ID@
        private static ValidationResults ValidateMatchingProfileAndTrendSessions(TherapySessions profileSessions, TherapySessions trendSessions)
        {
            ValidationResults sessionValidationResults = new ValidationResults();
            // This stays null unless both lists exist, and a null value skips the removal loop at
            // the end.
            TherapySessions unmatchedProfileSessions = null;

            if (profileSessions is not null && trendSessions is not null)
            {
                // The orphan list is built with the profile list's InteractionType and holds the
                // sessions to remove once the scan ends.
                unmatchedProfileSessions = new TherapySessions(profileSessions.InteractionType);

                foreach (TherapySession profileSession in profileSessions)
                {
                    bool foundMatch = false;

                    // Each profile session is compared with the trend sessions until one starts
                    // inside the window, so the work grows with the number of profile sessions
                    // times the number of trend sessions.
                    foreach (TherapySession trendSession in trendSessions)
                    {
                        TimeSpan sessionStartDifference = (profileSession.SessionStartTime) - (trendSession.SessionStartTime);

                        // Math.Abs makes the window two-sided, so a profile may start before or
                        // after its trend session. A profile at 10:00:03 matches a trend at
                        // 10:00:00 (3 s), and 5.0 s still matches because the test is inclusive. A
                        // profile at 10:00:06 with only that trend is 6 s away and becomes an
                        // orphan, and because TotalSeconds is fractional, 5.4 s is also an orphan.
                        if (Math.Abs(sessionStartDifference.TotalSeconds) <= SESSION_START_MATCH_WINDOW_IN_SECONDS)
                        {
                            foundMatch = true;
                            break;
                        }
                    }

                    //If we haven't found a matching session, remember this session as orphaned.
                    if (!foundMatch)
                    {
                        // Orphans are only collected here, and their removal from profileSessions
                        // waits until the loop over that list has ended.
                        unmatchedProfileSessions.Add(profileSession);
                    }
                }
            }
            else
            {
                // If either list is null, no matching or removal happens, and each missing list
                // adds its own error.
                if (profileSessions is null)
                {
                    sessionValidationResults.AddResult(new ValidationResult(INVALID_PROFILE_SESSION_LIST_NULL, profileSessions, null, ParserValidationResultSeverity.ERROR.ToString(), null));
                }

                if (trendSessions is null)
                {
                    sessionValidationResults.AddResult(new ValidationResult(INVALID_TREND_SESSION_LIST_NULL, profileSessions, null, ParserValidationResultSeverity.ERROR.ToString(), null));
                }
            }


            //Post messages regarding the orphaned sessions found.
            if (unmatchedProfileSessions is not null)
            {
                foreach (TherapySession session in unmatchedProfileSessions)
                {
                    // Each orphan is removed from profileSessions.Sessions by its start time,
                    // which changes the caller's data. Each one also gets a warning showing that
                    // start time.
                    profileSessions.Sessions.Remove(session.SessionStartTime);
                    sessionValidationResults.AddResult(new ValidationResult(String.Format(ORPHANED_PROFILE_SESSION_MSG, session.SessionStartTime),
                        session, null, ParserValidationResultSeverity.WARNING.ToString(), null));
                }
            }

            // The caller sees the removed sessions only through these warnings, because the orphan
            // list itself is not returned.
            return sessionValidationResults;
        }
    }
}
