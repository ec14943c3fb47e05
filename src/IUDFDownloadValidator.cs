/*
 * Abstract base for UDFDownload validators. It fixes the type argument of IValidator<T> and holds
 * message texts only.
 */
using Zentevik.Obtedex.TherapyDataContainers;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.UDF;

using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Zentevik.Obtedex.TherapyParsing.Validation
{
    /// <summary>
    /// Base class for UDF Validators
    /// </summary>
    public abstract class IUDFDownloadValidator : IValidator<UDFDownload>
    {
        #region Public Constants

        public const string UNABLE_TO_MERGE_SESSIONS_MSG = "Unable to merge therapy sessions";
        public const string MISSING_BLOWER_ON_RECORD_MSG = "Missing blower on event record in session";
        /// <summary>
        /// This message and the next share a cause but state different outcomes, session shifted or
        /// session dropped. Several messages here, including the merge notices below, report
        /// corrective actions rather than plain failures.
        /// </summary>
        public const string TIME_GAP_BETWEEN_SESSIONS_NEGATIVE_SESSION_SHIFTED_MSG = "Time gap between sessions cannot be negative.  Session shifted to eliminate overlap.";
        public const string TIME_GAP_BETWEEN_SESSIONS_NEGATIVE_SESSION_DROPPED_MSG = "Time gap between sessions cannot be negative.  Session dropped.";
        public const string SESSION_DURATION_LESS_THAN_OR_EQUAL_ZERO_MSG = "Session duration is less than or equal to zero";
        public const string SESSIONS_MERGED_PATIENT_RECONNECT_MSG = "Sessions merged due to reconnect in second session";
        public const string SESSIONS_MERGED_TIME_GAP_LESS_THAN_HOUR_MSG = "Sessions merged due to time gap less than an hour";

        #endregion
    }
}
