namespace Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics
{
    /// <summary>
    /// A statistic recorded by the device.
    /// </summary>
    public abstract class StatisticData
    {
    }
}
