using System.ComponentModel;

namespace Zentevik.Obtedex.TherapyDataContainers.Exception
{
    /// <summary>
    /// The kinds of error found in device data, used as validation result keys.
    /// </summary>
    public enum UDFParserErrorType
    {
        NoUDF,
        UnknownError,
        OverlappingSessions,
        NegativeSessionDuration,
        InvalidTherapySession,
        InvalidHistogram,
        DuplicateCountersAtPressure,
        ZeroSecondDurationSession,
        [Description("Device firmware and protocol version are misaligned")]
        FirmwareAndProtocolMisaligned
    }
}
