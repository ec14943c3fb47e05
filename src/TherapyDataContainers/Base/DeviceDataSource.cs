namespace Zentevik.Obtedex.TherapyDataContainers.Base
{
    /// <summary>
    /// Where a device's data came from.
    /// </summary>
    public enum DeviceDataSource
    {
        Unknown,
        SmartCard,
        EmAirExchange,
        /// <summary>A compliance code typed in, which carries no sessions.</summary>
        ComplianceCode
    }
}
