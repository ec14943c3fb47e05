/*
 * Checks a parsed patient therapy device record and strips out sessions that fail data-integrity
 * checks. Validate picks a path from the source category of the record's data source. Unknown
 * sources yield one error, the Other category passes through untouched, and every other category
 * goes to ValidateSessionData. That method walks the sessions in order, compares each with the one
 * before it, checks duration, time range and pressure histograms, and then replaces the record's
 * session list with the sessions that passed. When sessions were dropped, it logs a warning built
 * by GetDiagnosticsInfo and MakeValidationResultsString, and every finding is returned as an
 * Error-severity ValidationResult.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Validation;

using PatientTherapyDeviceData = Zentevik.Obtedex.TherapyDataContainers.PTD.PatientTherapyDeviceData;
using DataContainerException = Zentevik.Obtedex.TherapyDataContainers.Exception;
using TherapySession = Zentevik.Obtedex.TherapyDataContainers.PTD.TherapySession;
using TherapySessions = Zentevik.Obtedex.TherapyDataContainers.PTD.TherapySessions;
using TherapyDataContainersExceptions = Zentevik.Obtedex.TherapyDataContainers.Exception;
using Statistics = Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics;
using System.Collections;
using Histogram = Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.Histogram;
using DataSource = Zentevik.Obtedex.TherapyDataContainers.Base.DeviceDataSource;
using System.Diagnostics.CodeAnalysis;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Logger = Encore.Logger.Log;
using ValidationResultSeverity = Zentevik.Obtedex.TherapyDataContainers.ParserValidationResultSeverity;

namespace Zentevik.Obtedex.TherapyParsing.Validation
{
    /// <summary>
    /// Validation here changes its argument: for session-bearing sources the record's Sessions
    /// collection is swapped for a filtered one, so readers of the sessions should run validation
    /// first.
    /// </summary>
    public class TherapyDeviceDataValidator : ITherapyDeviceDataValidator
    {
        #region Delegates

        /// <summary>
        /// Delegate required to get device supported events list instance
        /// from IUdfDownloadParser concrete class to be passed on to the
        /// therapy session validator.
        /// </summary>
        /// <param name="mode">Therapy mode of the device.</param>
        /// <param name="variant">Mode variant of the device.</param>
        public delegate List<Zentevik.Obtedex.TherapyDataContainers.PTD.Events.DeviceEvent> GetSupportedEventsMethod(
            Zentevik.Obtedex.TherapyDataContainers.TherapyModes mode, Zentevik.Obtedex.TherapyDataContainers.TherapyModeVariantFlags variant, Zentevik.Obtedex.TherapyDataContainers.Base.DeviceDataSource source);

        /// <summary>
        /// Supported blobs delegate required to the session validator.
        /// </summary>
        /// <param name="mode">Therapy mode of the device.</param>
        /// <param name="variant">Mode variant of the device.</param>
        public delegate List<Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.StatisticData> GetSupportedSummaryStatisticsMethod(
            Zentevik.Obtedex.TherapyDataContainers.TherapyModes mode, DataSource source, Zentevik.Obtedex.TherapyDataContainers.TherapyModeVariantFlags variant);
        #endregion

        #region IDeviceDataValidator interface implementation

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Cyclomatic complexity is justified because it only because it has excessive logging statements.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override ValidationResults Validate(Zentevik.Obtedex.TherapyDataContainers.PTD.PatientTherapyDeviceData obj)
        {
            
            // Starts empty, so the Other category returns a result set with no entries, which
            // ValidationResults reports as valid.
            ValidationResults validationResults = new ValidationResults();

            // Evaluated outside the try, so a null record or a failure in the category lookup
            // reaches the caller as an exception instead of becoming a result.
            SourceCategories sourceCategory = DeviceDataFormatType.SourceCategoryType(obj.DataSource);

            try
            {
            switch (sourceCategory)
            {
                case SourceCategories.Unknown:

                    // Unknown sources are rejected with a NoUDF error, and no session is inspected
                    // or removed.
                    validationResults.AddResult(new ValidationResult(UNKNOWN_DEVICE_DATA_SOURCE_MSG, obj,
                           DataContainerException.UDFParserErrorType.NoUDF.ToString(), ValidationResultSeverity.Error.ToString(), null));
                    break;

                case SourceCategories.Other:

                    // No session validation for this category.
                    break;

                default:

                    // Replaces the local result set rather than merging into it; the empty set
                    // built above is dropped.
                    validationResults = ValidateSessionData(sourceCategory, obj, obj.DataSource);

                    break;
            }
            }
            catch (Exception e)
            {
                // An exception escaping ValidateSessionData becomes one UnknownError result
                // carrying its message. Results gathered inside that call are lost, because the
                // assignment in the default case never completed.
                validationResults.AddResult(new ValidationResult(e.Message, obj,
                       DataContainerException.UDFParserErrorType.UnknownError.ToString(), ValidationResultSeverity.Error.ToString(), null));
            }

            return validationResults;
        }

        #endregion

        #region Private methods
        
        /// <summary>
        /// Validates therapy session list.
        /// </summary>        
        /// <param name="sourceCategory">source category of therapy device data. </param>
        /// <param name="tdd"> PatientTherapyDeviceData object that represents contaeiner for therapy sessions.</param>
        /// <param name="source">Source of therapy device data.</param>
        /// <returns>List of validation results</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Warning is justified because the cyclomatic complexity is caused by the calls to logging statements.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static ValidationResults ValidateSessionData(SourceCategories sourceCategory, PatientTherapyDeviceData tdd, DeviceDataSource source)
        {
            // Overall results for every session; most arrive by merging each session's own set,
            // but overlap errors against an earlier session and zero-duration errors are added
            // here directly.
            ValidationResults validationResults = new ValidationResults();

            // A null session collection is left as it is and yields no results.
            if (tdd.Sessions != null)
            {
                // Validate.
                // Perform only data-integrity checks.
                TherapySessions newSessions = new TherapySessions(tdd.Sessions.InteractionType);

                // Perform multi-session verifications.
                Dictionary<DateTime, TherapySession> addedSessions = new Dictionary<DateTime, TherapySession>();
                // Only neighbours in enumeration order are compared: each session is tested
                // against the one just before it, not against all earlier sessions.
                TherapySession previousSession = null;
                foreach (TherapySession currentSession in tdd.Sessions)
                {
                    // Holds this session's own errors; its IsValid gates the statistics checks and
                    // decides below whether the session is kept.
                    ValidationResults sessionResult = new ValidationResults();
                    try
                    {
                        // Verify there isn't overlap between this session and the previous session.
                        if (previousSession != null && DoSessionsOverlap(previousSession, currentSession))
                        {
                            sessionResult.AddResult(new ValidationResult("Overlapping therapy session: " + currentSession.SessionStartTime, currentSession,
                                DataContainerException.UDFParserErrorType.OverlappingSessions.ToString(), ValidationResultSeverity.Error.ToString(), null));

                            // The previous session is in the dictionary only if it passed its own
                            // checks. Removing it here drops it as well, and its overlap error
                            // goes straight into the overall results because its own set was
                            // already merged. Example: A 10:00–11:00 kept, then B 10:30–11:30
                            // overlaps, so both are flagged and neither survives.
                            if (addedSessions.ContainsKey(previousSession.SessionStartTime))
                            {
                                addedSessions.Remove(previousSession.SessionStartTime);
                                validationResults.AddResult(new ValidationResult("Overlapping therapy session: " + previousSession.SessionStartTime, previousSession,
                                    DataContainerException.UDFParserErrorType.OverlappingSessions.ToString(), ValidationResultSeverity.Error.ToString(), null));
                            }
                        }
                        // Set before the remaining checks, so a session that fails them still
                        // serves as the neighbour for the next overlap test.
                        previousSession = currentSession;

                        // Verify the session has a positive duration.
                        if (currentSession.Duration < TimeSpan.Zero)
                        {
                            // A negative duration fails here; such sessions are never kept and
                            // also skip the statistics checks, which need a positive duration.
                            sessionResult.AddResult(new ValidationResult(NEGATIVE_SESSION_DURATION_MSG, currentSession,
                                DataContainerException.UDFParserErrorType.NegativeSessionDuration.ToString(), ValidationResultSeverity.Error.ToString(), null));
                        }

                        // Verify the session take place within a reasonable timeframe.
                        DateTime lowerBound = new DateTime(2002, 1, 1);
                        // Recomputed for each session from the current UTC clock, allowing times
                        // up to ten days in the future.
                        DateTime upperBound = DateTime.UtcNow + TimeSpan.FromDays(10);
                        DateTime sessionStart = currentSession.SessionStartTime;
                        // The stop time is start plus duration, so a session that starts in range
                        // but runs past either bound still fails.
                        DateTime sessionStop = currentSession.SessionStartTime + currentSession.Duration;
                        if (sessionStart < lowerBound || sessionStart > upperBound ||
                            sessionStop < lowerBound || sessionStop > upperBound)
                        {
                            sessionResult.AddResult(new ValidationResult(INVALID_SESSION_TIMESTAMP_MSG, currentSession,
                                DataContainerException.UDFParserErrorType.InvalidTherapySession.ToString(), ValidationResultSeverity.Error.ToString(), null));
                        }

                        // Verify the SessionStatistics
                        if (currentSession.Duration > TimeSpan.Zero && sessionResult.IsValid && currentSession.HasStatisticData)
                        {
                            // Reached only for a session with positive duration, no earlier error
                            // and statistic data; the loop ends at the first error found.
                            IEnumerator summaryEnumerator = currentSession.SessionStatistics.GetEnumerator();
                            int histogramCount = 0;
                            while (summaryEnumerator.MoveNext() && sessionResult.IsValid)
                            {
                                // An item that is not a SessionStatisticData makes the as-cast
                                // yield null; GetType then throws, and the catch below records an
                                // unexpected error for the session.
                                Statistics.SessionStatisticData currentSummaryStatistic = summaryEnumerator.Current as Statistics.SessionStatisticData;

                                // An exact type match, so subclasses of PressureHistogram are
                                // neither counted nor checked for duplicates.
                                if (currentSummaryStatistic.GetType() == typeof(Histogram.PressureHistogram))
                                {
                                    histogramCount++;
                                    // A session may carry at most one pressure histogram; finding
                                    // a second one records an error and ends the scan.
                                    if (histogramCount > 1)
                                    {
                                        sessionResult.AddResult(new ValidationResult(INVALID_SESSION_HISTOGRAM_MSG, currentSession,
                                            DataContainerException.UDFParserErrorType.InvalidHistogram.ToString(), ValidationResultSeverity.Error.ToString(), null));
                                        break;
                                    }

                                    Histogram.PressureHistogram ph = currentSummaryStatistic as Histogram.PressureHistogram;

                                    // Verify there are no duplicate histogram counters.
                                    IEnumerator<Histogram.HistogramCountersAtPressure> hccapEnum1 = ph.GetEnumerator();
                                    while (hccapEnum1.MoveNext() && sessionResult.IsValid)
                                    {
                                        Histogram.HistogramCountersAtPressure countersAtPressure1 = hccapEnum1.Current;

                                        foreach (Histogram.HistogramCountersAtPressure countersAtPressure2 in ph)
                                        {
                                            // Each counter is compared with every counter in the
                                            // same histogram, skipping itself by reference. Two
                                            // entries with equal Pressure and
                                            // HistogramPressureType count as duplicates.
                                            if (!object.ReferenceEquals(countersAtPressure1, countersAtPressure2) &&
                                                countersAtPressure1.Pressure == countersAtPressure2.Pressure &&
                                                countersAtPressure1.HistogramPressureType == countersAtPressure2.HistogramPressureType)
                                            {
                                                sessionResult.AddResult(new ValidationResult(DUPLICATE_COUNTERS_AT_PRESSURE_MSG, currentSession,
                                                    DataContainerException.UDFParserErrorType.DuplicateCountersAtPressure.ToString(), ValidationResultSeverity.Error.ToString(), null));
                                                // Leaves the inner pass; the outer loop then stops
                                                // as well because sessionResult is no longer valid.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception while checking this session becomes an UnknownError on it,
                        // which also keeps the session out of the kept set below.
                        sessionResult.AddResult(new ValidationResult("Unexpected validation error: " + e.Message, currentSession,
                            DataContainerException.UDFParserErrorType.UnknownError.ToString(), ValidationResultSeverity.Error.ToString(), null));
                    }

                    // Positive duration with no errors keeps the session. A zero-duration session
                    // with no other errors gets its own error and is dropped. Every other case is
                    // dropped with the errors already in sessionResult.
                    if (currentSession.Duration > TimeSpan.Zero && sessionResult.IsValid)
                    {
                        // The key is the start time. A session that starts with the previous one
                        // overlaps it, so neither is kept and Add does not meet that key twice.
                        addedSessions.Add(currentSession.SessionStartTime, currentSession);
                    }
                    else if (currentSession.Duration == TimeSpan.Zero && sessionResult.IsValid)
                    {
                        // Recorded in the overall results directly, not in sessionResult, so the
                        // merge below does not see it.
                        validationResults.AddResult(new ValidationResult("Session " + currentSession.SessionID + " has zero second duration.", currentSession,
                            DataContainerException.UDFParserErrorType.ZeroSecondDurationSession.ToString(), ValidationResultSeverity.Error.ToString(), null));
                    }

                    // Add the session parsing validation error to the attribute validation errors.
                    validationResults.AddAllResults(sessionResult);
                }

                // Add the valid sessions to the session list.
                foreach (TherapySession currentSession in addedSessions.Values)
                {
                    // The kept sessions are added in the dictionary's enumeration order.
                    newSessions.Add(currentSession);
                }

                // Report the discarded sessions and reset the session collection.
                if (tdd.Sessions.Count != newSessions.Count)
                {
                    StringBuilder discardedSessionError = new StringBuilder();

                    discardedSessionError.Append(String.Format("TherapyDeviceDataValidator:ValidateSessionData() - Invalid sessions encountered during data download validation for  \r\n{0} sessions discarded.",
                        (tdd.Sessions.Count - newSessions.Count)));
                    discardedSessionError.AppendLine();

                    // Log diagnostic info for the SCC.
                    discardedSessionError.Append(TherapyDeviceDataValidator.GetDiagnosticsInfo(tdd));

                    // Report unique validation results to the SCC.
                    discardedSessionError.Append(MakeValidationResultsString(validationResults));

                    // Logged at warning level under this class's type; the validation results
                    // themselves are still returned unchanged.
                    Logger.LogWarn(discardedSessionError.ToString(), typeof(TherapyDeviceDataValidator));
                }
                // Runs even when nothing was dropped, so the record always ends up holding the new
                // collection built with the original InteractionType.
                tdd.Sessions = newSessions;
            }
            return validationResults;
        }

        /// <summary>
        /// Checks if there is overlapping sessions in the list.
        /// </summary>
        /// <param name="previousSession">Previous session.</param>
        /// <param name="currentSession">Current session.</param>
        /// <returns>True if there is overlap; False otherwise.</returns>
        private static bool DoSessionsOverlap(TherapySession previousSession, TherapySession currentSession)
        {
            // Null on either side counts as no overlap.
            bool hasOverlap = false;
            if (previousSession != null && currentSession != null)
            {
                // End times are start plus duration for both sessions.
                DateTime previousEnd = previousSession.SessionStartTime + previousSession.Duration;
                DateTime currentEnd = currentSession.SessionStartTime + currentSession.Duration;

                DateTime previousStart = previousSession.SessionStartTime;
                DateTime currentStart = currentSession.SessionStartTime;

                // The end bounds are strict. Sessions that only touch end to start, such as one
                // ending at 10:00 and the next starting at 10:00, do not overlap. A session that
                // starts with the previous one overlaps it when the previous one has a length.
                if(currentStart >= previousStart && currentStart < previousEnd)
                {
                    hasOverlap = true;
                }            
                else if( currentEnd > previousStart && currentEnd < previousEnd)
                {
                    // Covers a current session that begins before the previous one and ends inside
                    // it. Example: previous 10:00–11:00, current 09:30–10:30, which ends at 10:30.
                    hasOverlap = true;
                }
            }
            return hasOverlap;
        }
        #endregion

        #region Log diagnostic functions
        /// <summary>
        /// Retrieves the diagnostic information for the PTD.
        /// </summary>
        /// <param name="ptd">PatientTherapyDeviceData object.</param>
        /// <returns>diagnostic information string.</returns>
        private static String GetDiagnosticsInfo(PatientTherapyDeviceData ptd)
        {
            // Each field is appended only when present: non-empty strings, a positive interaction
            // ID, and a transport source other than Unknown. With none present the result is an
            // empty string. Every segment starts with a space, so the fields run together on one
            // line.
            StringBuilder diagnosticsInfo = new StringBuilder();

            if( !String.IsNullOrEmpty(ptd.SerialNumber) )
            {
                diagnosticsInfo.Append(" Serial Number: ");
                diagnosticsInfo.Append(ptd.SerialNumber);
            }

            if (!String.IsNullOrEmpty(ptd.ModelNumber))
            {
                diagnosticsInfo.Append(" Model Number: ");
                diagnosticsInfo.Append(ptd.ModelNumber);
            }

            if (!String.IsNullOrEmpty(ptd.DeviceFirmwareVersion))
            {
                diagnosticsInfo.Append(" Device Firmware Version: ");
                diagnosticsInfo.Append(ptd.DeviceFirmwareVersion);
            }

            if (!String.IsNullOrEmpty(ptd.ModemEncoreID))
            {
                diagnosticsInfo.Append(" Modem Serial Number: ");
                diagnosticsInfo.Append(ptd.ModemEncoreID);
            }

            if (ptd.DownloadInteractionID > 0)
            {
                diagnosticsInfo.Append(" Download Interaction ID: ");
                diagnosticsInfo.Append(ptd.DownloadInteractionID);
            }

            // TransportSource, not DataSource, is the value shown under the Data Source label.
            if (ptd.TransportSource != DeviceDataSource.Unknown)
            {
                diagnosticsInfo.Append(" Data Source: ");
                diagnosticsInfo.Append(ptd.TransportSource);
            }
            
            return diagnosticsInfo.ToString();
        }

        /// <summary>
        /// Makes a string sequence of the validation results. 
        /// </summary>
        /// <param name="validationResults">List of validation results.</param>
        /// <returns>string representing all of the validation results.</returns>
        private static String MakeValidationResultsString(ValidationResults validationResults)
        {
            StringBuilder results = new StringBuilder();

            // A null or empty result set produces a single fixed line instead of a list.
            if (validationResults == null || validationResults.Count == 0)
            {
                results.Append("\r\nThere aren't any validation results.");
            }
            else
            {
                results.AppendLine("\r\nValidation Results: ");
                // Messages already written are tracked so each distinct message appears once, in
                // first-seen order. Example: messages X, Y, X produce the lines X then Y. Results
                // that share a message but differ in target or tag collapse into one line.
                List<String> logEntries = new List<string>();
                foreach (ValidationResult validationResult in validationResults)
                {
                    if (!logEntries.Contains(validationResult.Message))
                    {
                        results.AppendLine(validationResult.Message);
                        logEntries.Add(validationResult.Message);
                    }
                }
            }
            return results.ToString();
        }
        #endregion
    }
}
