/*
 * Abstract base for validators of SmartCardBase data. It fixes the type argument of IValidator<T>
 * and supplies the message texts that derived validators attach to results. It defines no keys and
 * no logic. The messages are grouped by card block in the order they appear on the card: CIB,
 * UIDB, CPB, CDCB and CDB, followed by profile and trend session messages. Some fields have two
 * numbered variants with different allowed ranges, and the session messages contain a {0}
 * placeholder.
 */
using System;
using Zentevik.Obtedex.TherapyDataContainers;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard;

using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Zentevik.Obtedex.TherapyParsing.Validation
{
    /// <summary>
    /// Base class for Smart Card Data Validators
    /// </summary>
    public abstract class ISmartCardValidator : IValidator<SmartCardBase>
    {
        #region Public Constants

        // brand
        public const string INVALID_RI_BRAND_MSG = "Invalid RI Brand.  Must be equal to 'RI'.";

        // card type
        public const string INVALID_CARD_TYPE_MSG = "Invalid Card Type.  Must be equal to 0.";

        // card version
        public const string INVALID_CARD_VERSION_MSG = "Invalid Card Version.  Must be equal to 0.";

        // cib checksum
        public const string INVALID_CIB_CHECKSUM_MSG = "Invalid Card Identification Block checksum.  Computed checksum does not match recorded checksum.";

        // uidb
        public const string INVALID_UIDB_MSG = "Invalid user identification block.  User identification block could not be parsed.";

        // uidb version
        public const string INVALID_UIDB_VERSION_MSG = "Invalid User Identification Block Version.  Must be equal to 2.";

        // uidb checkum 
        public const string INVALID_UIDB_CHECKSUM_MSG = "Invalid User Identification Block checksum.  Computed checksum does not match recorded checksum.";

        // cpd version
        public const string INVALID_CPB_VERSION_MSG = "Invalid Card Prescription Block Version.  Must be equal to 0.";

        // cpb type
        public const string INVALID_CPB_TYPE_MSG = "Invalid CPB Prescription Type.";

        // cpb format code
        public const string INVALID_CPB_FORMAT_CODE_MSG = "Invalid CPB Format Code.";

        // cpb erase permission
        public const string INVALID_CPB_ERASE_PERMISSION_MSG = "Invalid CPB Erase Permission.";

        // cpb ready for use
        public const string INVALID_CPB_READY_FOR_USE_MSG = "Invalid CPB Ready For Use.";

        // cpb checksum
        public const string INVALID_CPB_CHECKSUM_MSG = "Invalid Card Prescription Block checksum.  Computed checksum does not match recorded checksumm.";

        // cpb ramp shape
        public const string INVALID_CPB_RAMP_SHAPE1_MSG = "Invalid Ramp Shape in CPB data.  Must be 0 or 1.";
        /// <summary>
        /// Same field as RAMP_SHAPE1 with a wider range, 0 to 2 instead of 0 or 1. Which variant
        /// applies is decided by the derived validator.
        /// </summary>
        public const string INVALID_CPB_RAMP_SHAPE2_MSG = "Invalid Ramp Shape in CPB data.  Must be between 0 and 2.";

        // cpb ramp time
        public const string INVALID_CPB_RAMP_TIME1_MSG = "Invalid Ramp Time in CPB data.  Must be between 5 and 45.";
        /// <summary>
        /// Differs from RAMP_TIME1 only in the lower bound; this variant accepts 0.
        /// </summary>
        public const string INVALID_CPB_RAMP_TIME2_MSG = "Invalid Ramp Time in CPB data.  Must be between 0 and 45.";

        // cpb auto on
        public const string INVALID_CPB_AUTO_ON_MSG = "Invalid Auto On in CPB data.  Must be 0 or 1.";

        // cpb auto off
        public const string INVALID_CPB_AUTO_OFF_MSG = "Invalid Auto Off in CPB data.  Must be 0 or 1.";

        // cpb comfort lock
        public const string INVALID_CPB_COMFORT_LOCK_MSG = "Invalid Comfort Lock in CPB data.  Must be between 0 and 3.";

        // cpb comfort setting
        public const string INVALID_CPB_COMFORT_SETTING_MSG = "Invalid Comfort Setting in CPB data.  Must be between 0 and 3.";

        // cpb mask reminder
        public const string INVALID_CPB_MASK_REMINDER_MSG = "Invalid Mask Reminder Period in CPB data.  Must be between 0 and 4, or 0xFF.";

        // cpb ramp ahi enable
        public const string INVALID_CPB_RAMP_AHI_ENABLE_MSG = "Invalid AHI and System Leak Display Enable in CPB data.  Must be 0 or 1.";

        // cpb comfort type
        public const string INVALID_CPB_COMFOFT_TYPE_MSG = "Invalid Comfort Type in CPB data.  Must be between 0 and 2.";

        // cpb breath rate
        public const string INVALID_CPB_BREATH_RATE1_MSG = "Invalid Timed Breath Rate in CPB data.  Must be greater than 0.";
        /// <summary>
        /// A stricter variant of BREATH_RATE1: it requires at least 4 instead of any value above 0.
        /// </summary>
        public const string INVALID_CPB_BREATH_RATE2_MSG = "Invalid Timed Breath Rate in CPB data.  Must be greater than or equal to 4.";

        // cpb breath setting
        public const string INVALID_CPB_BACKUP_BREATH_SETTING_MSG = "Invalid Backup Breath Setting in CPB data.  Must be between 0 and 2.";

        // cdcb version
        public const string INVALID_CDCB_VERSION_MSG = "Invalid Card Data Control Block Version.  Must be equal to 0.";

        // cdcb version checksum
        public const string INVALID_CDCB_VERSION_CHECKSUM_MSG = "Invalid CDCB checksum of version numbers.  Computed checksum does not match recorded checksum.";

        // cdcb control block checksum
        public const string INVALID_CDCB_CONTROL_BLOCK_CHECKSUM_MSG = "Invalid CDCB control block checksum.  Computed checksum does not match recorded checksum.";

        // cdcb flag
        public const string INVALID_CDCB_VALIDITY_FLAG_MSG = "Bad CDCB control block validity flag.  Must be 1.";

        // cdb
        public const string INVALID_CDB_MSG = "Card data block could not be parsed.";

        // cdb is empty
        public const string EMPTY_CDB_MSG = "Card data block is empty.";

        // cdb version
        public const string INVALID_CDB_VERSION_MSG = "Invalid CDB version.";

        // cdb version not supported
        public const string UNSUPPORTED_CDB_VERSION_MSG = "This CDB version is not supported in Encore.";


        // profile session
        public const string INVALID_PROFILE_SESSION_LIST_NULL = "Profile session list is null";
        /// <summary>
        /// Composite format string; {0} must be filled through string.Format, or the braces will
        /// appear literally in the message.
        /// </summary>
        public const string INVALID_PROFILE_SESSION_CHECKSUM_MSG = "Profile session {0} has an invalid checksum.";
        /// <summary>
        /// Also formatted with {0}; it names the session found to duplicate another one.
        /// </summary>
        public const string INVALID_PROFILE_SESSION_DUPLICATE_MSG = "Profile session {0} is a duplicate of another session.";

        // trend sessions
        public const string INVALID_TREND_SESSION_LIST_NULL = "Trend session list is null";
        /// <summary>
        /// Trend counterpart of the profile checksum message, with the same single {0} placeholder.
        /// </summary>
        public const string INVALID_TREND_SESSION_CHECKSUM_MSG = "Trend session {0} has an invalid checksum.";
        /// <summary>
        /// Trend counterpart of the profile duplicate message.
        /// </summary>
        public const string INVALID_TREND_SESSION_DUPLICATE_MSG = "Trend session {0} is a duplicate of another session.";

        // profile / trend 
        public const string ORPHANED_PROFILE_SESSION_MSG = "Profile session {0} does not have a matching Trend session";

        /// <summary>
        /// Unlike the session checksum messages, these two event messages carry no placeholder and
        /// name no session.
        /// </summary>
        public const string UNEXPECTED_EVENT_IN_PROFILE_SESSION_MSG = "Unexpected event in profile session.";
        /// <summary>
        /// Plain text like the line above; it identifies neither a session nor an event.
        /// </summary>
        public const string INVALID_EVENT_GRAMMAR_IN_PROFILE_SESSION_MSG = "Invalid event grammar in profile session.";

        #endregion
    }
}
