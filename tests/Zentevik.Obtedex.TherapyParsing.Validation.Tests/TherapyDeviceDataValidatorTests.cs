/*
 * Tests for TherapyDeviceDataValidator. Each test builds a PatientTherapyDeviceData from sessions
 * at fixed offsets from Start, runs Validate and checks two things: the keys or messages of the
 * results, and which sessions are still left in data.Sessions. The validator removes rejected
 * sessions from that same collection. One test also redirects Console.Error to capture the single
 * warning written when overlapping sessions are discarded.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Xunit;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.Histogram;

namespace Zentevik.Obtedex.TherapyParsing.Validation.Tests
{
    public class TherapyDeviceDataValidatorTests
    {
        /// <summary>
        /// Fixed reference time, so every overlap and gap below is exact; only the late-session
        /// case depends on the clock.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 1, 10, 22, 0, 0);

        private static TherapySession Session(int id, DateTime start, double hours)
        {
            return new TherapySession { SessionID = id, SessionStartTime = start, Duration = TimeSpan.FromHours(hours) };
        }

        private static PatientTherapyDeviceData Data(DeviceDataSource source, params TherapySession[] sessions)
        {
            // Every fixture has the serial number SN42, which the logged warning is expected to
            // include.
            PatientTherapyDeviceData data = new PatientTherapyDeviceData { DataSource = source, SerialNumber = "SN42", Sessions = new TherapySessions(InteractionType.Download) };
            foreach (TherapySession session in sessions)
            {
                data.Sessions.Add(session);
            }
            return data;
        }

        private static PressureHistogram Histogram(params double[] cpapPressures)
        {
            // One CPAP bin per listed pressure, so repeating a pressure yields duplicate counters.
            PressureHistogram histogram = new PressureHistogram(Start);
            foreach (double pressure in cpapPressures)
            {
                histogram.Add(new HistogramCountersAtPressure(pressure, HistogramPressureType.CPAP));
            }
            return histogram;
        }

        private static string[] Keys(ValidationResults results)
        {
            // Keys in result order, so assertions also check the order in which problems are
            // reported.
            return results.Select(r => r.Key).ToArray();
        }

        [Fact]
        public void OverlappingSessionsAreReportedDroppedAndLoggedOnce()
        {
            // Session 1 runs 22:00–24:00 and session 2 runs 23:00–01:00, overlapping by one hour;
            // session 3 is a day later and must survive.
            PatientTherapyDeviceData data = Data(DeviceDataSource.EmAirExchange, Session(1, Start, 2), Session(2, Start.AddHours(1), 2), Session(3, Start.AddDays(1), 1));
            StringWriter log = new StringWriter();
            TextWriter standardError = Console.Error;
            // Captures standard error; the finally block restores it even when Validate throws, so
            // other tests write to the real stream.
            Console.SetError(log);
            ValidationResults results;
            try
            {
                results = new TherapyDeviceDataValidator().Validate(data);
            }
            finally
            {
                Console.SetError(standardError);
            }

            Assert.Equal(new[] { "Overlapping therapy session: " + Start, "Overlapping therapy session: " + Start.AddHours(1) }, results.Select(r => r.Message));
            Assert.All(results, r => Assert.Equal("OverlappingSessions", r.Key));
            Assert.Equal(new[] { 3 }, data.Sessions.Select(s => s.SessionID));
            string warning = log.ToString();
            // Splitting on "WARN " and skipping the leading piece counts occurrences, so two
            // discarded sessions must produce exactly one warning.
            Assert.Single(warning.Split("WARN ").Skip(1));
            Assert.StartsWith("WARN TherapyDeviceDataValidator", warning);
            Assert.Contains("2 sessions discarded", warning);
            Assert.Contains("Serial Number: SN42", warning);
        }

        [Fact]
        public void SourceCategoryDecidesWhetherSessionsAreChecked()
        {
            // A negative duration would be rejected for a checked source. Here the only result is
            // NoUDF, and the same Sessions object keeps its session.
            PatientTherapyDeviceData unknown = Data(DeviceDataSource.Unknown, Session(1, Start, -1));
            TherapySessions sessions = unknown.Sessions;
            Assert.Equal(new[] { "NoUDF" }, Keys(new TherapyDeviceDataValidator().Validate(unknown)));
            Assert.Same(sessions, unknown.Sessions);
            Assert.Equal(1, sessions.Count);

            // ComplianceCode sources skip session checks entirely: no results and nothing removed.
            PatientTherapyDeviceData other = Data(DeviceDataSource.ComplianceCode, Session(1, Start, -1));
            Assert.Empty(new TherapyDeviceDataValidator().Validate(other));
            Assert.Equal(1, other.Sessions.Count);
        }

        [Fact]
        public void SessionsWithoutPositiveDurationAreDropped()
        {
            // Durations of −1 h, 0 h and 1 h; only the positive one is kept, and the two keys
            // follow session order.
            PatientTherapyDeviceData data = Data(DeviceDataSource.SmartCard, Session(1, Start, -1), Session(2, Start.AddDays(1), 0), Session(3, Start.AddDays(2), 1));

            ValidationResults results = new TherapyDeviceDataValidator().Validate(data);

            Assert.Equal(new[] { "NegativeSessionDuration", "ZeroSecondDurationSession" }, Keys(results));
            Assert.Equal("Session 2 has zero second duration.", results.Last().Message);
            Assert.Equal(new[] { 3 }, data.Sessions.Select(s => s.SessionID));
        }

        [Fact]
        public void SessionsMustLieBetween2002AndTenDaysFromNow()
        {
            // Starts before 2002 and ends at 01:00 on 1 January 2002, so a session is rejected on
            // its start even when its end is in range.
            PatientTherapyDeviceData early = Data(DeviceDataSource.SmartCard, Session(1, new DateTime(2001, 12, 31, 23, 0, 0), 2));
            // Starts nine days ahead, inside the window, but ends eleven days ahead (9 days + 48
            // h), so more than the start time is checked.
            PatientTherapyDeviceData late = Data(DeviceDataSource.SmartCard, Session(1, DateTime.UtcNow.AddDays(9), 48));

            Assert.Equal(new[] { "InvalidTherapySession" }, Keys(new TherapyDeviceDataValidator().Validate(early)));
            Assert.Equal(new[] { "InvalidTherapySession" }, Keys(new TherapyDeviceDataValidator().Validate(late)));
            Assert.Equal(0, early.Sessions.Count + late.Sessions.Count);
        }

        [Fact]
        public void SessionHoldsOneHistogramWithoutDuplicateCounters()
        {
            TherapySession twoHistograms = Session(1, Start, 1);
            // A second histogram on one session is reported as InvalidHistogram.
            twoHistograms.AddStatistics(Histogram(8));
            twoHistograms.AddStatistics(Histogram(9));
            TherapySession duplicateCounters = Session(2, Start.AddDays(1), 1);
            // Pressure 8 appears twice as CPAP, giving DuplicateCountersAtPressure.
            duplicateCounters.AddStatistics(Histogram(8, 10, 8));
            TherapySession clean = Session(3, Start.AddDays(2), 1);
            PressureHistogram cleanHistogram = Histogram(8, 10);
            // An EPAP bin at the same pressure as a CPAP bin is not a duplicate; pressure type is
            // part of the identity.
            cleanHistogram.Add(new HistogramCountersAtPressure(8, HistogramPressureType.EPAP));
            clean.AddStatistics(cleanHistogram);
            PatientTherapyDeviceData data = Data(DeviceDataSource.SmartCard, twoHistograms, duplicateCounters, clean);

            Assert.Equal(new[] { "InvalidHistogram", "DuplicateCountersAtPressure" }, Keys(new TherapyDeviceDataValidator().Validate(data)));
            Assert.Equal(new[] { 3 }, data.Sessions.Select(s => s.SessionID));
        }

        [Fact]
        public void SessionOverlappingBothNeighboursIsReportedOnce()
        {
            // Sessions 22:00–24:00, 23:00–01:00 and 00:30–02:30. Session 2 overlaps both
            // neighbours yet yields one result, so there are three results in total and no
            // sessions remain.
            PatientTherapyDeviceData data = Data(DeviceDataSource.SmartCard, Session(1, Start, 2), Session(2, Start.AddHours(1), 2), Session(3, Start.AddHours(2.5), 2));

            ValidationResults results = new TherapyDeviceDataValidator().Validate(data);

            Assert.Equal(new[] { Start, Start.AddHours(1), Start.AddHours(2.5) }, results.Select(r => ((TherapySession)r.Target).SessionStartTime));
            Assert.Equal(0, data.Sessions.Count);

            TherapySession corrected = Session(2, Start.AddHours(3), 2);
            PatientTherapyDeviceData sameStart = Data(DeviceDataSource.SmartCard, Session(1, Start, 1), corrected, Session(3, Start.AddDays(1), 1));
            // The start is changed only after the session is added, so the validator must read
            // start times at validation time; two equal starts still count as an overlap.
            corrected.SessionStartTime = Start;
            Assert.Equal(new[] { "OverlappingSessions", "OverlappingSessions" }, Keys(new TherapyDeviceDataValidator().Validate(sameStart)));
            Assert.Equal(new[] { 3 }, sameStart.Sessions.Select(s => s.SessionID));
        }
    }
}
