/*
 * Validates a decoded UDFv1 download and rebuilds its list of therapy sessions in place. The entry
 * point first gathers the errors stored on invalid UDFv1 packets. It then walks the sessions in
 * order and compares each with the last session it has kept. A session is merged into that kept
 * one when it starts with a mask reconnect after a session that ended with a lost mask, or when it
 * is EmAirExchange data following closely. Overlaps of up to two minutes are shifted away, while
 * zero-length sessions and larger overlaps are dropped. A merge rebases the later session's
 * events, rebuilds the summary from the joined event log and sums both pressure histograms.
 */
using System;
using System.Collections.Generic;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.UDF.UDFv1;
using Zentevik.Obtedex.TherapyParsing.UDF.Decoders.UDFv1;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Events;
using Zentevik.Obtedex.TherapyDataContainers;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.Histogram;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.SessionSummary;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.UDF;

namespace Zentevik.Obtedex.TherapyParsing.Validation
{
    /// <summary>
    /// Has only static members; ValidateUDFv1Download is the one public method, and the others
    /// support its session repair.
    /// </summary>
    internal class UDFv1DownloadValidator
    {
        /// <summary>
        /// Largest gap, in seconds, across which EmAirExchange sessions are merged; 3599 lets a gap
        /// of 59 minutes 59 seconds merge, while a gap of exactly one hour leaves the sessions
        /// separate.
        /// </summary>
        private const int MaxTimeBetweenSessionsSeconds = 3599;

        /// <summary>
        /// Returns an empty result set for a null download. Invalid packets that are not
        /// UDFv1Packet instances add nothing; the others add their stored errors, and the session
        /// results follow.
        /// </summary>
        public static ValidationResults ValidateUDFv1Download(UDFv1Download udfDownload)
        {
            ValidationResults results = new ValidationResults();

            if (udfDownload != null)
            {
                UDFv1Packet udfv1Packet;
                foreach (UDFPacket invalidPacket in udfDownload.InvalidPackets)
                {
                    udfv1Packet = invalidPacket as UDFv1Packet;
                    if (udfv1Packet != null)
                    {
                        results.AddAllResults(udfv1Packet.Errors);
                    }
                }
                // ValidateSessions replaces udfDownload.Sessions, so validating also changes the
                // download object the caller passed in.
                results.AddAllResults(ValidateSessions(udfDownload));
            }

            return results;

        }

        /// <summary>
        /// Builds a new TherapySessions collection with the same interaction type. For each session
        /// in order, it decides whether to keep it, merge it into the last kept session, use it to
        /// stretch that session, or drop it. Every result added here has Info severity.
        /// </summary>
        private static Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults ValidateSessions(UDFv1Download udfDownload)
        {
            Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults results = new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults();

            //the UDF api was coded with the assumption that there would only be one therapysession per udf download.  During latter versions of the upload simulator
            //we found there can be serveral sessions per download.  For maintainability I would rather put in extra code to create a secondary TherapySessions
            //collection rather than try and adjust the API in the last days of the project.
            TherapySessions newSessions= new TherapySessions(udfDownload.Sessions.InteractionType);
            // Each decision looks back only at the last session kept so far, so the order of
            // udfDownload.Sessions determines which sessions can merge.
            for (int i = 0; i < udfDownload.Sessions.Count; i++)
            {
                TherapySession sess = udfDownload.Sessions[i];
                // Sessions with zero or negative duration are never kept; the only trace they
                // leave is the result added at the end of this loop body.
                if (sess.Duration > TimeSpan.Zero)
                {
                    // The first logged event picks the branch: a MaskDetected state change, a
                    // NotDetectingMask state change, an EmAirExchange session after a kept one, or
                    // anything else, which is kept unchanged.
                    DeviceEvent firstEvent = sess.EventLog[0];
                    TimeSpan newSessionOffset = TimeSpan.Zero;
                    // Captured before any change to the session, so the NotDetectingMask branch
                    // measures from the start time as decoded.
                    DateTime originalSessionStartTime = sess.SessionStartTime;
                    
                    // If a session starts with MaskDetected, it is a reconnect. Once a session has
                    // been kept, it may be merged into the last kept one.
                    if (firstEvent.EventType == DeviceEventCategory.StateChangeEvent && ((StateChangeEvent)firstEvent).Type == StateChangeEventType.MaskDetected)
                    {
                        // A reconnect with nothing kept before it has nothing to merge into, so it
                        // is kept as the first session instead.
                        if (newSessions.Count > 0)
                        {

                            //Check for connect status
                            TherapySession prevSess = newSessions[newSessions.Count - 1];
                            // The as cast yields null when the previous session's last event is
                            // not a state change, which sends control to the failed-merge result.
                            StateChangeEvent scEvent = prevSess.EventLog[prevSess.EventLog.Count - 1] as StateChangeEvent;
                            if (scEvent != null && scEvent.Type == StateChangeEventType.NotDetectingMask)
                            {
                                // The previous session's closing NotDetectingMask becomes
                                // BlowerOff before the gap is checked, so this edit stays even if
                                // this session is dropped below. Both types report a connect end
                                // to the summary builder.
                                scEvent.Type = StateChangeEventType.BlowerOff;

                                // Gap from the end of the previous session to this start. Example:
                                // the previous session starts 22:00 and lasts 60 minutes, so it
                                // ends 23:00; a session starting 22:59 gives -1 minute, and one
                                // starting 23:05 gives +5 minutes.
                                newSessionOffset = (sess.SessionStartTime - (prevSess.SessionStartTime + prevSess.Duration));

                                // Overlaps of up to two minutes are tolerated: a start at 22:58
                                // (offset -2 minutes) passes, while 22:57 (-3 minutes) goes to the
                                // drop branch.
                                if (newSessionOffset  >= TimeSpan.FromMinutes(-2) )
                                {
                                    //if we are dealing with a session that starts inside the previous session adjust it.
                                    if (newSessionOffset < TimeSpan.Zero)
                                    {
                                        results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult("Time gap between sessions cannot be negative.  Session shifted to eliminate overlap.: " + prevSess.SessionStartTime + " and " + sess.SessionStartTime, sess, string.Empty, ParserValidationResultSeverity.Info.ToString(), null));
                                        // Subtracting the negative offset moves the start later,
                                        // to exactly the previous end (22:59 becomes 23:00), which
                                        // also meets the merge's no-overlap test.
                                        sess.SessionStartTime = sess.SessionStartTime - newSessionOffset;
                                        newSessionOffset = TimeSpan.Zero;
                                    }

                                    //Assumes sessions are contigious and only sorted by date merges nothing in between... may have to run through sorted list first to detect nested easier
                                    TherapySession mergedTherapySession = MergeTherapySessions(sess, prevSess);
                                    // A null result leaves the previous session untouched, and
                                    // this session is then kept on its own.
                                    if (mergedTherapySession != null)
                                    {
                                        results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult("Sessions merged due to reconnect in second session: " + prevSess.SessionStartTime + " and " + sess.SessionStartTime, sess, string.Empty, ParserValidationResultSeverity.Info.ToString(), null));
                                        sess = mergedTherapySession;
                                        // The previous session's entry is removed by its start
                                        // time, so the merged session added below takes its place
                                        // instead of sitting beside it.
                                        newSessions.Sessions.Remove(prevSess.SessionStartTime);
                                    }
                                    // Reached with either the merged session or, when the merge
                                    // returned null, this session by itself.
                                    newSessions.Add(sess);
                                }
                                else
                                {
                                    // Nothing is added, so this session and its events are lost,
                                    // while the previous session keeps its BlowerOff edit.
                                    results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult("Time gap between sessions cannot be negative.  Session dropped.: " + sess.SessionStartTime, sess, string.Empty, Zentevik.Obtedex.TherapyDataContainers.ParserValidationResultSeverity.Info.ToString(), null));
                                }
                            }
                            else
                            {
                                // The reconnect session is discarded here too, since it is never
                                // added to newSessions.
                                results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult("Unable to merge therapy sessions", sess, string.Empty, Zentevik.Obtedex.TherapyDataContainers.ParserValidationResultSeverity.Info.ToString(), null));
                            }
                        }
                        else //first session
                        {
                            //Add a blower on event at time zero for resync situations
                            sess.AddWithoutAdjustingRelativeTime(new StateChangeEvent(StateChangeEventType.BlowerOn, TimeSpan.Zero));
                            results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult("Missing blower on event record in session", sess, string.Empty, Zentevik.Obtedex.TherapyDataContainers.ParserValidationResultSeverity.Info.ToString(), null));
                            // Kept even though it began with a reconnect, so later reconnect
                            // sessions can merge into it.
                            newSessions.Add(sess);
                        }
                    }
                    else if (firstEvent.EventType == DeviceEventCategory.StateChangeEvent && ((StateChangeEvent)firstEvent).Type == StateChangeEventType.NotDetectingMask)
                    {
                        //Edit last event in previous session; with no kept session there is none to merge into.
                        TherapySession prevSess = newSessions.Count > 0 ? newSessions[newSessions.Count - 1] : null;
                        // With no kept session, the null-conditional access leaves scEvent null,
                        // and the else branch reports the failure.
                        StateChangeEvent scEvent = prevSess?.EventLog[prevSess.EventLog.Count - 1] as StateChangeEvent;


                        // In both outcomes this session is not added to newSessions; the only
                        // trace it leaves is the previous session's new duration.
                        if (scEvent != null && scEvent.Type == StateChangeEventType.NotDetectingMask)
                        {
                            // Stretches the previous session to reach this session's start.
                            // Example: the previous session starts 22:00 and this one 23:30, so
                            // the previous duration and the time of its closing NotDetectingMask
                            // both become 90 minutes.
                            TimeSpan newSessionDuration = originalSessionStartTime - prevSess.SessionStartTime;
                            scEvent.EventRelativeTime = newSessionDuration;
                            prevSess.Duration = newSessionDuration;

                        }
                        else
                        {
                            results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult("Unable to merge therapy sessions", sess, string.Empty, Zentevik.Obtedex.TherapyDataContainers.ParserValidationResultSeverity.Info.ToString(), null));
                        }
                    }
                    else if (udfDownload.DataSource == Zentevik.Obtedex.TherapyDataContainers.Base.DeviceDataSource.EmAirExchange && newSessions.Count > 0)
                    {
                        //check for the case where the reconnect events are not there.
                        TherapySession prevSess = newSessions[newSessions.Count - 1];
                        // Same gap as in the reconnect branch. This branch runs only for
                        // EmAirExchange data whose first event is neither a MaskDetected nor a
                        // NotDetectingMask state change.
                        newSessionOffset = (sess.SessionStartTime - (prevSess.SessionStartTime + prevSess.Duration));
                        if (newSessionOffset >= TimeSpan.FromMinutes(-2))
                        {
                            //if we are dealing with a session that starts inside the previous session adjust it.
                            if (newSessionOffset < TimeSpan.Zero)
                            {
                                results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult("Time gap between sessions cannot be negative.  Session shifted to eliminate overlap.: " + prevSess.SessionStartTime + " and " + sess.SessionStartTime, sess, string.Empty, ParserValidationResultSeverity.Info.ToString(), null));
                                sess.SessionStartTime = sess.SessionStartTime - newSessionOffset;
                                newSessionOffset = TimeSpan.Zero;
                            }

                            //Assumes sessions are contigious and only sorted by date merges nothing in between... may have to run through sorted list first to detect nested easier
                            if (newSessionOffset.TotalSeconds <= MaxTimeBetweenSessionsSeconds)
                            {
                                TherapySession mergedTherapySession = MergeTherapySessions(sess, prevSess);
                                if (mergedTherapySession != null)
                                {
                                    results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult("Sessions merged due to time gap less than an hour: " + prevSess.SessionStartTime + " and " + sess.SessionStartTime, sess, string.Empty, ParserValidationResultSeverity.Info.ToString(), null));
                                    sess = mergedTherapySession;
                                    newSessions.Sessions.Remove(prevSess.SessionStartTime);
                                }
                            }

                            // Added when merged, when the gap is an hour or more, and when the
                            // merge returned null.
                            newSessions.Add(sess);
                        }
                        else
                        {
                            // An overlap beyond two minutes drops the session, as in the reconnect
                            // branch.
                            results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult("Time gap between sessions cannot be negative.  Session dropped.: " + sess.SessionStartTime, sess, string.Empty, Zentevik.Obtedex.TherapyDataContainers.ParserValidationResultSeverity.Info.ToString(), null));
                        }
                    }
                    else
                    {
                        // Kept as decoded: sessions with any other first event, data from other
                        // sources, and the first EmAirExchange session.
                        newSessions.Add(sess);
                    }
                }
                else if(sess.Duration <= TimeSpan.Zero)
                {
                    results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult("Session duration is less than or equal to zero", sess, string.Empty, Zentevik.Obtedex.TherapyDataContainers.ParserValidationResultSeverity.Info.ToString(), null));
                }
            }
            //the Udf objet has the sessions hooked up, need to do this for the api to work...
            udfDownload.Sessions = newSessions;
            // At this point udfDownload.Sessions refers to the rebuilt collection, not the one
            // that was iterated.
            return results;
        }

        /// <summary>
        /// Assumes sessions are contigious and only sorted by date.  Merges nothing in between... may have to run through sorted list first to detect nested easier
        /// </summary>
        /// <param name="sess1"></param>
        /// <param name="sess2"></param>
        /// <returns></returns>
        private static TherapySession MergeTherapySessions(TherapySession sess1, TherapySession sess2)
        {
            // Returns the earlier-starting session changed to contain both, or null when the
            // therapy modes differ or the earlier session ends after the later one starts. Nothing
            // is changed in the null case.
            TherapySession dest;
            TherapySession source;
            TherapySession mergedSession = null;

            // When the start times tie, sess1 becomes the destination.
            if (sess1.SessionStartTime <= sess2.SessionStartTime)
            {
                dest = sess1;
                source = sess2;
            }
            else
            {
                dest = sess2;
                source = sess1;
            }
            //ModeChange for ABI-3285
            if (dest.TherapyMode == source.TherapyMode &&
                dest.SessionStartTime + dest.Duration <= source.SessionStartTime)
            {
                // No copy is made: the earlier session object itself becomes the result, so anyone
                // holding that object sees the merged data.
                mergedSession = dest;

                TimeSpan newSessionOffset = source.SessionStartTime - (dest.SessionStartTime + dest.Duration);

                foreach (var evt in source.EventLog)
                {
                    // The offset plus dest.Duration equals the later start minus the earlier
                    // start, which rebases each event onto the earlier session. Example: dest
                    // starts 22:00 and lasts 60 minutes, and source starts 23:10, so events shift
                    // by 70 minutes and one at 5 minutes moves to 75. The source's event objects
                    // are changed in place.
                    evt.EventRelativeTime += (newSessionOffset + dest.Duration);
                    mergedSession.AddEvent(evt);
                }

                
                // Continuing the example with a 30-minute source: 60 + 10 + 30 = 100 minutes, so
                // the gap counts as part of the merged session.
                mergedSession.Duration += (newSessionOffset + source.Duration);
                // The merged session takes the stop condition of the later session.
                mergedSession.StopCondition = source.StopCondition;

                TherapyDeviceSummary rebuiltSummary = null;
                PressureHistogram pHistogram = null;
                // The summary and the histogram are each rebuilt only when both sessions have one;
                // otherwise the merged session is left without it after the clear below.
                if (dest.HasTherapyDeviceSummary && source.HasTherapyDeviceSummary)
                {
                    // Derived from the combined event log, not by adding the two stored summaries.
                    rebuiltSummary = GenerateCompleteSummary(mergedSession);
                }
                if (dest.HasPressureHistogram && source.HasPressureHistogram)
                {
                    // Must run before ClearStatistics, because dest is the merged session and its
                    // histogram is read here.
                    pHistogram = MergeSessionHistograms(dest.PressureHistogram, source.PressureHistogram);
                }

                // Removes the statistics carried over from dest, so only the rebuilt ones remain.
                mergedSession.ClearStatistics();
                if (rebuiltSummary != null)
                {
                    mergedSession.AddStatistics(rebuiltSummary);
                }
                if (pHistogram != null)
                {
                    mergedSession.AddStatistics(pHistogram);
                }
            }

            return mergedSession;
        }

        /// <summary>
        /// The result takes hist1's start time. Example: a bin at pressure 10 with counters A=5 and
        /// B=2, plus a matching bin with A=3 and C=4, gives one bin with A=8, B=2 and C=4.
        /// </summary>
        private static PressureHistogram MergeSessionHistograms(PressureHistogram hist1, PressureHistogram hist2)
        {
            // Bins with the same pressure type and pressure in both histograms are merged, and
            // counters with the same FullType are summed. Bins or counters found in just one
            // histogram are carried over as they are.
            PressureHistogram mergedHist = new PressureHistogram(hist1.HistogramStartTime);
            if (hist1 != null && hist2 != null)
            {
                HistogramCountersAtPressure mergedPressureBin;
                // Starts as a copy of hist2's bins; each bin matched below is removed, and the
                // bins still left are appended at the end.
                List<HistogramCountersAtPressure> unmatchedBins2 = new List<HistogramCountersAtPressure>(hist2);
                foreach (HistogramCountersAtPressure tempCount1 in hist1)
                {
                    mergedPressureBin = null;
                    foreach (HistogramCountersAtPressure tempCount2 in hist2)
                    {
                        // Only the first hist2 bin with the same pressure type and pressure is
                        // merged, because of the break at the end of this block.
                        if (tempCount1.HistogramPressureType == tempCount2.HistogramPressureType && tempCount1.Pressure == tempCount2.Pressure)
                        {
                            unmatchedBins2.Remove(tempCount2);
                            mergedPressureBin = new HistogramCountersAtPressure(tempCount1.Pressure, tempCount1.HistogramPressureType);
                            List<HistogramCounterStatistic> unmatchedCounters2 = new List<HistogramCounterStatistic>(tempCount2);
                            foreach (HistogramCounterStatistic count1 in tempCount1)
                            {
                                int statValue = count1.StatValue;
                                foreach (HistogramCounterStatistic count2 in tempCount2)
                                {
                                    if (count1.FullType.Equals(count2.FullType))
                                    {
                                        statValue += count2.StatValue;
                                        unmatchedCounters2.Remove(count2);
                                        break;
                                    }
                                }
                                // The merged counter takes count1's CounterType and the summed
                                // value; a hist1 counter with no match keeps its own value.
                                mergedPressureBin.Add(new HistogramCounterStatistic(count1.CounterType, statValue));
                            }
                            unmatchedCounters2.ForEach(mergedPressureBin.Add);
                            mergedHist.Add(mergedPressureBin);
                            break;
                        }
                    }
                    if (mergedPressureBin == null)
                    {
                        // With no matching hist2 bin, the hist1 bin object is added as it is.
                        mergedHist.Add(tempCount1);
                    }
                }
                unmatchedBins2.ForEach(mergedHist.Add);
            }
            else
            {
                // MergeTherapySessions calls this only after both sessions report a pressure
                // histogram.
                throw new Exception("Unable to merge histograms");
            }

            return mergedHist;
        }
        /// <summary>
        /// Generate Total Summary, that is really not used until after event records were decoded.
        /// </summary>
        /// <param name="session">The session</param>
        /// <returns>The total summary object that was updated.</returns>
        private static TherapyDeviceSummary GenerateCompleteSummary(TherapySession session)
        {
            // A fresh builder is set to the session's therapy mode and fed every event in log
            // order. Each event goes to the first type test it matches, and events of other types
            // are ignored.
            XpapFamilyFC0andFC1SummaryBuilder summaryBuilder = new XpapFamilyFC0andFC1SummaryBuilder();
            summaryBuilder.SetModeInitialize(session.TherapyMode);

            FlowEvent flowEvent;

            foreach (DeviceEvent dEvent in session.EventLog)
            {
                if (dEvent is FlowEvent)
                {
                    flowEvent = dEvent as FlowEvent;
                    // Each flow event offers its UDFLeakRangeMax value for the maximum leak.
                    summaryBuilder.ConsiderForMaxLeak(flowEvent.UDFLeakRangeMax);
                }
                else if (dEvent is TherapyEvent)
                {
                    ParseTherapyEventSummary(summaryBuilder, (TherapyEvent) dEvent);
                }
                else if (dEvent is TimeAtEvent)
                {
                    ParseTimeAtEventSummary(summaryBuilder, (TimeAtEvent)dEvent);
                }
                else if (dEvent is PressureChangeEvent)
                {
                    ParsePressureChangeEventSummary(summaryBuilder, (PressureChangeEvent)dEvent);
                }
                else if (dEvent is SettingsChangeEvent)
                {
                    ParseSettingsChangeEventSummary(summaryBuilder, (SettingsChangeEvent)dEvent);
                }
                else if (dEvent is StateChangeEvent)
                {
                    ParseStateChangeEventSummary(summaryBuilder, (StateChangeEvent)dEvent);
                }
            }
            // CompleteSummary produces the TherapyDeviceSummary that MergeTherapySessions attaches
            // to the merged session.
            return summaryBuilder.CompleteSummary();
        }

        /// <summary>
        /// Adds each event's occurrence count to the matching counter; only NRAH, Apnea,
        /// SevereSnore, Hypopnea and FlowLimited are counted.
        /// </summary>
        private static void ParseTherapyEventSummary(XpapFamilyFC0andFC1SummaryBuilder summaryBuilder, TherapyEvent te)
        {
            switch (te.Type)
            {
                case TherapyEventType.NRAH:
                    summaryBuilder.IncrementNRAHCounter(te.TherapyEventOccurances);
                    break;
                case TherapyEventType.Apnea:
                    summaryBuilder.IncrementApneaCounter(te.TherapyEventOccurances);
                    break;
                case TherapyEventType.SevereSnore:
                    summaryBuilder.IncrementSevereSnoreCounter(te.TherapyEventOccurances);
                    break;
                case TherapyEventType.Hypopnea:
                    summaryBuilder.IncrementHypopneaCounter(te.TherapyEventOccurances);
                    break;
                case TherapyEventType.FlowLimited:
                    summaryBuilder.IncrementFlowLimitationCounter(te.TherapyEventOccurances);
                    break;
                case TherapyEventType.PeriodicBreathing:
                case TherapyEventType.UserDefined:
                case TherapyEventType.VarBreathing:
                default:
                    //we dont do anything with FC0 & FC1 for these events
                    break;
            }
        }

        /// <summary>
        /// Adds the TimeAt duration for large leak, apnea, and variable breathing or CSR; other
        /// types are skipped.
        /// </summary>
        private static void ParseTimeAtEventSummary(XpapFamilyFC0andFC1SummaryBuilder summaryBuilder, TimeAtEvent tae)
        {
            switch (tae.Type)
            {
                case EventTimeAtTypes.LargeLeak:
                    summaryBuilder.IncrementTimeOfLargeLeak(tae.TimeAt);
                    break;
                case EventTimeAtTypes.Apnea:
                    summaryBuilder.IncrementTimeInApnea(tae.TimeAt);
                    break;
                case EventTimeAtTypes.VariableBreathingOrCSR:
                    summaryBuilder.IncrementTimeOfVarBreathing(tae.TimeAt);
                    break;
                default:
                    //we dont do anything with FC0 & FC1 for these events
                    break;
            }
        }

        /// <summary>
        /// A CPAP pressure goes to both the max and the min titrated CPAP setters, while EPAP and
        /// IPAP pressures go to the max setters only; Adaptive and other types are skipped.
        /// </summary>
        private static void ParsePressureChangeEventSummary(XpapFamilyFC0andFC1SummaryBuilder summaryBuilder, PressureChangeEvent pce)
        {
            switch (pce.Type)
            {
                case PressureChangeEventType.CPAP:
                    summaryBuilder.SetMaxTitratedCpap(pce.Pressure);
                    summaryBuilder.SetMinTitratedCpap(pce.Pressure);
                    break;
                case PressureChangeEventType.EPAP:
                    //MAX only.
                    summaryBuilder.SetMaxTitratedEpap(pce.Pressure);
                    break;
                case PressureChangeEventType.IPAP:
                    summaryBuilder.SetMaxTitratedIpap(pce.Pressure);
                    break;
                case PressureChangeEventType.Adaptive:
                //Not Used:
                default:
                    break;
            }
        }

        /// <summary>
        /// Flex and humidifier settings are cast to uint before being passed on; pressure settings
        /// are passed unchanged, and unlisted types are skipped.
        /// </summary>
        private static void ParseSettingsChangeEventSummary(XpapFamilyFC0andFC1SummaryBuilder summaryBuilder, SettingsChangeEvent sce)
        {
            switch (sce.Type)
            {
                case SettingsChangeEventType.Flex:
                    summaryBuilder.SetFlexSetting((uint)sce.Setting);
                    break;
                case SettingsChangeEventType.HumidifierStatus:
                    summaryBuilder.SetHumidifierSetting((uint)sce.Setting);
                    break;
                case SettingsChangeEventType.Pressure:
                    summaryBuilder.SetCpapSetting(sce.Setting);
                    break;
                case SettingsChangeEventType.MaxEPAPPressure:
                    summaryBuilder.SetEpapSetting(sce.Setting);
                    break;
                case SettingsChangeEventType.MinIPAPPressure:
                    summaryBuilder.SetIpapSetting(sce.Setting);
                    break;
                case SettingsChangeEventType.MaxCPAPPressure:
                    summaryBuilder.SetMaxCpapSetting(sce.Setting);
                    break;
                case SettingsChangeEventType.MaxIPAPPressure:
                    summaryBuilder.SetMaxIpapSetting(sce.Setting);
                    break;
                case SettingsChangeEventType.MinCPAPPressure:
                    summaryBuilder.SetMinCpapSetting(sce.Setting);
                    break;
                case SettingsChangeEventType.MinEPAPPressure:
                    summaryBuilder.SetMinEpapSetting(sce.Setting);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// BlowerOn, MaskDetected and MaxPressureMet report a connect start at the event's relative
        /// time, and NotDetectingMask and BlowerOff report a connect end. So the BlowerOff rewrite
        /// in ValidateSessions does not change how the event counts here. Each RampActive event
        /// adds one ramp activation.
        /// </summary>
        private static void ParseStateChangeEventSummary(XpapFamilyFC0andFC1SummaryBuilder summaryBuilder, StateChangeEvent sce)
        {
            switch (sce.Type)
            {
                case StateChangeEventType.BlowerOn:
                case StateChangeEventType.MaskDetected:
                case StateChangeEventType.MaxPressureMet:
                    summaryBuilder.SetConnectStart(sce.EventRelativeTime);
                    break;
                case StateChangeEventType.NotDetectingMask:
                case StateChangeEventType.BlowerOff:
                    summaryBuilder.SetConnectEnd(sce.EventRelativeTime);
                    break;
                case StateChangeEventType.RampActive:
                    summaryBuilder.IncrementRampActivation(1);
                    break;
                case StateChangeEventType.ExpiratoryRelief:
                case StateChangeEventType.RampCanceled:
                default:
                    break;
            }
        }
    }
}
