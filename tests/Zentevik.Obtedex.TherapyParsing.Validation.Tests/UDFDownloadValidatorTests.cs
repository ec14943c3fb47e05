/*
 * Tests for UDFDownloadValidator. The validator reports invalid packets and a firmware/protocol
 * misalignment warning, drops sessions with non-positive duration, and repairs session boundaries.
 * Repairs cover inserting a missing BlowerOn, stretching a session when the next one starts with
 * NotDetectingMask, shifting or dropping small overlaps, and merging reconnects and close
 * EmAirExchange sessions. Merging rebuilds the summary and the pressure histogram. Helpers build
 * sessions from events placed at minute offsets from each session's start. Assertions inspect both
 * the result messages and the download's Sessions, which the validator edits in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Xunit;
using Zentevik.Obtedex.TherapyDataContainers;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.UDF;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.UDF.UDFv1;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Events;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.Histogram;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.SessionSummary;

namespace Zentevik.Obtedex.TherapyParsing.Validation.Tests
{
    public class UDFDownloadValidatorTests
    {
        /// <summary>
        /// Fixed reference time; all gaps and overlaps in the tests are offsets from it.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 2, 1, 22, 0, 0);

        private static StateChangeEvent State(StateChangeEventType type, double minutes)
        {
            // The offset is relative to the session's own start, not to Start.
            return new StateChangeEvent(type, TimeSpan.FromMinutes(minutes));
        }

        private static TherapySession Session(DateTime start, double minutes, params DeviceEvent[] events)
        {
            // Every session defaults to CPAP mode; the mode-change test overrides this to block a
            // merge.
            TherapySession session = new TherapySession { SessionStartTime = start, Duration = TimeSpan.FromMinutes(minutes), TherapyMode = TherapyModes.CPAP };
            foreach (DeviceEvent deviceEvent in events)
            {
                session.AddEvent(deviceEvent);
            }
            return session;
        }

        /// <summary>
        /// A session that starts with BlowerOn and ends with the given state change.
        /// </summary>
        private static TherapySession Session(DateTime start, double minutes, StateChangeEventType end)
        {
            // The end event sits at the session's last minute, matching its duration.
            return Session(start, minutes, State(StateChangeEventType.BlowerOn, 0), State(end, minutes));
        }

        /// <summary>
        /// A session that starts with MaskDetected, a reconnect.
        /// </summary>
        private static TherapySession Reconnect(DateTime start, double minutes)
        {
            return Session(start, minutes, State(StateChangeEventType.MaskDetected, 0), State(StateChangeEventType.BlowerOff, minutes));
        }

        private static PressureHistogram Histogram(int timeAtPressure, int apneas)
        {
            // Single CPAP bin at pressure 8. The time counter is added before the apnea counter,
            // which fixes the "8:50,3" ordering expected after a merge.
            HistogramCountersAtPressure bin = new HistogramCountersAtPressure(8, HistogramPressureType.CPAP);
            bin.Add(new HistogramCounterStatistic(HistogramCounterType.TimeAtPressure, timeAtPressure));
            bin.Add(new HistogramCounterStatistic(HistogramCounterType.ApneaCount, apneas));
            PressureHistogram histogram = new PressureHistogram(Start);
            histogram.Add(bin);
            return histogram;
        }

        private static UDFv1Download Download(DeviceDataSource source, params TherapySession[] sessions)
        {
            // DataSource selects source-specific handling, such as the one-hour gap merge for
            // EmAirExchange.
            UDFv1Download download = new UDFv1Download { DataSource = source, Sessions = new TherapySessions(InteractionType.Download) };
            foreach (TherapySession session in sessions)
            {
                download.Sessions.Add(session);
            }
            return download;
        }

        private static string[] Messages(ValidationResults results)
        {
            return results.Select(r => r.Message).ToArray();
        }

        [Fact]
        public void ReconnectedSessionIsMergedWithRebuiltSummaryAndHistogram()
        {
            // The first session runs 0–60 min and ends with NotDetectingMask, the condition a
            // following reconnect needs before it can merge.
            TherapySession first = Session(Start, 60, State(StateChangeEventType.BlowerOn, 0), new PressureChangeEvent(PressureChangeEventType.CPAP, 8, TimeSpan.FromMinutes(10)),
                new TherapyEvent(TherapyEventType.Apnea, 2, TimeSpan.FromMinutes(20)), new TimeAtEvent(EventTimeAtTypes.LargeLeak, TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(30)),
                new SettingsChangeEvent(SettingsChangeEventType.Flex, 2, TimeSpan.FromMinutes(40)), State(StateChangeEventType.NotDetectingMask, 60));
            first.AddStatistics(new TherapyDeviceSummary());
            first.AddStatistics(Histogram(30, 2));
            // The second session starts 65 minutes later with MaskDetected at 0, marking it as a
            // reconnect. Its events shift by 65, giving 65, 75, 80, 85, 95, 105 and 125 in the
            // merged log.
            TherapySession second = Session(Start.AddMinutes(65), 60, State(StateChangeEventType.MaskDetected, 0), new PressureChangeEvent(PressureChangeEventType.CPAP, 10, TimeSpan.FromMinutes(10)),
                new PressureChangeEvent(PressureChangeEventType.CPAP, 6, TimeSpan.FromMinutes(15)), new TherapyEvent(TherapyEventType.Apnea, 3, TimeSpan.FromMinutes(20)),
                new TimeAtEvent(EventTimeAtTypes.LargeLeak, TimeSpan.FromMinutes(4), TimeSpan.FromMinutes(30)), new SettingsChangeEvent(SettingsChangeEventType.Flex, 3, TimeSpan.FromMinutes(40)),
                State(StateChangeEventType.BlowerOff, 60));
            // The merged session is expected to take its stop condition from the later session.
            second.StopCondition = 7;
            second.AddStatistics(new TherapyDeviceSummary());
            second.AddStatistics(Histogram(20, 1));
            // Extra bins make the first histogram 8(30,2), 6(5), 10(5) and the second 8(20,1),
            // 10(apnea 4), 12(7). Matching bins sum per counter and new bins are appended: 8:50,3
            // / 6:5 / 10:5,4 / 12:7.
            first.PressureHistogram.Add(new HistogramCountersAtPressure(6, HistogramPressureType.CPAP) { new HistogramCounterStatistic(HistogramCounterType.TimeAtPressure, 5) });
            first.PressureHistogram.Add(new HistogramCountersAtPressure(10, HistogramPressureType.CPAP) { new HistogramCounterStatistic(HistogramCounterType.TimeAtPressure, 5) });
            second.PressureHistogram.Add(new HistogramCountersAtPressure(10, HistogramPressureType.CPAP) { new HistogramCounterStatistic(HistogramCounterType.ApneaCount, 4) });
            second.PressureHistogram.Add(new HistogramCountersAtPressure(12, HistogramPressureType.CPAP) { new HistogramCounterStatistic(HistogramCounterType.TimeAtPressure, 7) });
            UDFv1Download download = Download(DeviceDataSource.SmartCard, first, second);

            ValidationResults results = new UDFDownloadValidator().Validate(download);

            // Exactly one result is reported, naming both start times.
            Assert.Equal(new[] { "Sessions merged due to reconnect in second session: " + Start + " and " + Start.AddMinutes(65) }, Messages(results));
            TherapySession merged = Assert.Single(download.Sessions);
            // 125 = 65-minute start offset + 60-minute second duration, so the 5-minute gap is
            // included.
            Assert.Equal(TimeSpan.FromMinutes(125), merged.Duration);
            Assert.Equal(7, merged.StopCondition);
            Assert.Equal(new double[] { 0, 10, 20, 30, 40, 60, 65, 75, 80, 85, 95, 105, 125 }, merged.EventLog.Select(e => e.EventRelativeTime.TotalMinutes));
            TherapyDeviceSummary summary = Assert.Single(merged.SessionStatistics.OfType<TherapyDeviceSummary>());
            // Apneas 2+3 and large leak 5+4 minutes are summed. CPAP extremes 10 and 6 come from
            // the second session's pressure events. Flex 3 is the later setting.
            Assert.Equal(5, summary.ApneaCount);
            Assert.Equal(TimeSpan.FromMinutes(9), summary.TimeOfLargeLeak);
            Assert.Equal(10, summary.MaxTitratedCpap);
            Assert.Equal(6, summary.MinTitratedCpap);
            Assert.Equal(3u, summary.FlexSetting);
            // Connect time 120 = 60 + 60, counting both durations but not the 5-minute gap.
            Assert.Equal(TimeSpan.FromMinutes(120), summary.ConnectTime);
            Assert.Equal(new[] { "8:50,3", "6:5", "10:5,4", "12:7" }, merged.PressureHistogram.Select(b => b.Pressure + ":" + string.Join(",", b.Select(c => c.StatValue))));
        }

        [Fact]
        public void SummaryKeepsLargestLeakCountsRampsAndIgnoresSecondConnectStart()
        {
            // RampActive at 0 and a flow event of 30 at minute 20. The second session starts
            // exactly when this one ends, with zero gap.
            TherapySession first = Session(Start, 60, State(StateChangeEventType.BlowerOn, 0), State(StateChangeEventType.RampActive, 0), State(StateChangeEventType.MaxPressureMet, 10),
                new FlowEvent(30, TimeSpan.FromMinutes(20)), State(StateChangeEventType.NotDetectingMask, 60));
            first.AddStatistics(new TherapyDeviceSummary());
            TherapySession second = Session(Start.AddMinutes(60), 30, State(StateChangeEventType.MaskDetected, 0), State(StateChangeEventType.RampActive, 1),
                new FlowEvent(20, TimeSpan.FromMinutes(20)), State(StateChangeEventType.BlowerOff, 30));
            second.AddStatistics(new TherapyDeviceSummary());

            new UDFDownloadValidator().Validate(Download(DeviceDataSource.SmartCard, first, second));

            // The merge keeps the first session object, so its rebuilt summary is read from there.
            TherapyDeviceSummary summary = Assert.Single(first.SessionStatistics.OfType<TherapyDeviceSummary>());
            // Leak is the larger of 30 and 20 rather than a sum; ramps 1+1 give 2; connect time is
            // 60 + 30.
            Assert.Equal(30, summary.MaxLeak);
            Assert.Equal(2, summary.RampActivations);
            Assert.Equal(TimeSpan.FromMinutes(90), summary.ConnectTime);
            // Neither session had a histogram, and merging does not create one.
            Assert.False(first.HasPressureHistogram);
        }

        [Fact]
        public void OtherDownloadGivesPacketErrorsAndMisalignmentWarning()
        {
            // A plain UDFDownload, not the v1 type, carrying diagnostics in two categories.
            UDFDownload download = new UDFDownload
            {
                DeviceDiagnostics = new List<DeviceDiagnostic>
                {
                    new DeviceDiagnostic { Category = DeviceDiagnosticCategory.Data, Code = 2 },
                    new DeviceDiagnostic { Category = DeviceDiagnosticCategory.Hardware, Code = 1 },
                    new DeviceDiagnostic { Category = DeviceDiagnosticCategory.Data, Code = 1 }
                }
            };
            foreach (string error in new[] { "bad checksum", "bad length" })
            {
                UDFPacket packet = new UDFPacket();
                // Each invalid packet carries its own error; the validator is expected to pass
                // these through in packet order.
                packet.Errors.AddResult(new ValidationResult(error, packet, "Packet", "Error", null));
                download.InvalidPackets.Add(packet);
            }

            ValidationResult[] results = new UDFDownloadValidator().Validate(download).ToArray();

            // Packet errors come first, then a single misalignment result.
            Assert.Equal(new[] { "bad checksum", "bad length", "Device firmware and protocol version are misaligned" }, results.Select(r => r.Message));
            Assert.Equal("FirmwareAndProtocolMisaligned", results[2].Key);
            Assert.Equal("Warning", results[2].Tag);
            // A null download yields an empty result set rather than an exception.
            Assert.Empty(new UDFDownloadValidator().Validate(null));
        }

        [Fact]
        public void VersionOneCountsOnlyItsOwnPacketsAndDropsEmptySessions()
        {
            // Durations 0, −5 and 30 minutes, two hours apart, so the EmAirExchange gap merge does
            // not apply and only the 30-minute session survives.
            UDFv1Download download = Download(DeviceDataSource.EmAirExchange, Session(Start, 0, StateChangeEventType.BlowerOff), Session(Start.AddHours(2), -5, StateChangeEventType.BlowerOff),
                Session(Start.AddHours(4), 30, StateChangeEventType.BlowerOff));
            // Only the v1 packet's error is reported; the generic UDFPacket in a v1 download is
            // ignored.
            UDFv1Packet v1Packet = new UDFv1Packet();
            v1Packet.Errors.AddResult(new ValidationResult("v1 error", v1Packet, "Packet", "Error", null));
            UDFPacket otherPacket = new UDFPacket();
            otherPacket.Errors.AddResult(new ValidationResult("other error", otherPacket, "Packet", "Error", null));
            download.InvalidPackets.Add(v1Packet);
            download.InvalidPackets.Add(otherPacket);

            ValidationResults results = new UDFDownloadValidator().Validate(download);

            Assert.Equal(new[] { "v1 error", "Session duration is less than or equal to zero", "Session duration is less than or equal to zero" }, Messages(results));
            Assert.Equal(new[] { Start.AddHours(4) }, download.Sessions.Select(s => s.SessionStartTime));
        }

        [Fact]
        public void ReconnectOverlapIsShiftedWithinTwoMinutesAndDroppedBeyond()
        {
            // Overlap of 1.5 minutes, within the two-minute limit: shifted to start at 60 and then
            // merged, giving 60 + 30 = 90 minutes.
            UDFv1Download shifted = Download(DeviceDataSource.SmartCard, Session(Start, 60, StateChangeEventType.NotDetectingMask), Reconnect(Start.AddMinutes(58.5), 30));
            // Overlap of 3 minutes exceeds the limit, so the reconnect is dropped and the first
            // session stays at 60 minutes.
            UDFv1Download dropped = Download(DeviceDataSource.SmartCard, Session(Start, 60, StateChangeEventType.NotDetectingMask), Reconnect(Start.AddMinutes(57), 30));

            string[] shiftedMessages = Messages(new UDFDownloadValidator().Validate(shifted));
            string[] droppedMessages = Messages(new UDFDownloadValidator().Validate(dropped));

            Assert.StartsWith("Time gap between sessions cannot be negative.  Session shifted to eliminate overlap.", shiftedMessages[0]);
            Assert.StartsWith("Sessions merged due to reconnect in second session", shiftedMessages[1]);
            Assert.Equal(TimeSpan.FromMinutes(90), Assert.Single(shifted.Sessions).Duration);
            Assert.StartsWith("Time gap between sessions cannot be negative.  Session dropped.", Assert.Single(droppedMessages));
            Assert.Equal(TimeSpan.FromMinutes(60), Assert.Single(dropped.Sessions).Duration);
        }

        [Fact]
        public void ReconnectMergesOnlyAfterNotDetectingMaskAndWithTheSameMode()
        {
            // The first session ends with BlowerOff instead of NotDetectingMask, so the reconnect
            // cannot merge and is removed, leaving one session.
            UDFv1Download noMaskEnd = Download(DeviceDataSource.SmartCard, Session(Start, 60, StateChangeEventType.BlowerOff), Reconnect(Start.AddMinutes(70), 30));
            TherapySession otherMode = Reconnect(Start.AddMinutes(70), 30);
            // A mode differing from the previous session blocks the merge silently: no results and
            // both sessions kept.
            otherMode.TherapyMode = TherapyModes.AutoCPAP;
            UDFv1Download modeChange = Download(DeviceDataSource.SmartCard, Session(Start, 60, StateChangeEventType.NotDetectingMask), otherMode);

            Assert.Equal(new[] { "Unable to merge therapy sessions" }, Messages(new UDFDownloadValidator().Validate(noMaskEnd)));
            Assert.Equal(1, noMaskEnd.Sessions.Count);
            Assert.Empty(new UDFDownloadValidator().Validate(modeChange));
            Assert.Equal(2, modeChange.Sessions.Count);
        }

        [Fact]
        public void FirstReconnectGetsBlowerOnAtZero()
        {
            // A MaskDetected at 0.1 minutes in the first session gets a BlowerOn inserted at index
            // 0, at relative time zero.
            TherapySession session = Session(Start, 30, State(StateChangeEventType.MaskDetected, 0.1), State(StateChangeEventType.BlowerOff, 30));
            UDFv1Download download = Download(DeviceDataSource.SmartCard, session);

            Assert.Equal(new[] { "Missing blower on event record in session" }, Messages(new UDFDownloadValidator().Validate(download)));
            Assert.Equal(new[] { StateChangeEventType.BlowerOn, StateChangeEventType.MaskDetected, StateChangeEventType.BlowerOff },
                session.EventLog.Cast<StateChangeEvent>().Select(e => e.Type));
            Assert.Equal(TimeSpan.Zero, session.EventLog[0].EventRelativeTime);

            // The zero-length first session is dropped before reconnect handling. The reconnect
            // becomes first, so it gets a BlowerOn (three events) instead of being merged.
            UDFv1Download afterEmpty = Download(DeviceDataSource.SmartCard, Session(Start, 0, StateChangeEventType.BlowerOff), Reconnect(Start.AddHours(1), 30));
            Assert.Equal(new[] { "Session duration is less than or equal to zero", "Missing blower on event record in session" }, Messages(new UDFDownloadValidator().Validate(afterEmpty)));
            Assert.Equal(3, Assert.Single(afterEmpty.Sessions).EventLog.Count);
        }

        [Fact]
        public void SessionStartingWithNotDetectingMaskStretchesThePreviousOne()
        {
            TherapySession first = Session(Start, 30, StateChangeEventType.NotDetectingMask);
            // This second session holds only a NotDetectingMask at 0. The first session is
            // stretched to the second's start (30 → 60 minutes), its last event moves to 60, and
            // the second session is removed, with no results.
            UDFv1Download download = Download(DeviceDataSource.SmartCard, first, Session(Start.AddMinutes(60), 30, State(StateChangeEventType.NotDetectingMask, 0)));

            Assert.Empty(new UDFDownloadValidator().Validate(download));
            Assert.Same(first, Assert.Single(download.Sessions));
            Assert.Equal(TimeSpan.FromMinutes(60), first.Duration);
            Assert.Equal(TimeSpan.FromMinutes(60), first.EventLog.Last().EventRelativeTime);

            // With no earlier session to stretch, the session is reported as unmergeable and
            // removed.
            UDFv1Download nothingBefore = Download(DeviceDataSource.SmartCard, Session(Start, 30, State(StateChangeEventType.NotDetectingMask, 0)));
            Assert.Equal(new[] { "Unable to merge therapy sessions" }, Messages(new UDFDownloadValidator().Validate(nothingBefore)));
            Assert.Equal(0, nothingBefore.Sessions.Count);
        }

        [Theory]
        [InlineData(3599, 1)]
        [InlineData(3600, 2)]
        public void EmAirExchangeSessionsLessThanAnHourApartAreMerged(int gapSeconds, int sessionCount)
        {
            // The first session ends at minute 60 and the second starts gapSeconds later. A gap of
            // 3599 s merges them; 3600 s, a full hour, does not.
            UDFv1Download download = Download(DeviceDataSource.EmAirExchange, Session(Start, 60, StateChangeEventType.BlowerOff),
                Session(Start.AddMinutes(60).AddSeconds(gapSeconds), 30, StateChangeEventType.BlowerOff));

            ValidationResults results = new UDFDownloadValidator().Validate(download);

            Assert.Equal(sessionCount, download.Sessions.Count);
            // One merge message is expected when the sessions merge and none otherwise.
            Assert.Equal(2 - sessionCount, results.Count(r => r.Message.StartsWith("Sessions merged due to time gap less than an hour")));
        }
    }
}
