namespace Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics
{
    /// <summary>
    /// A statistic that covers one therapy session.
    /// </summary>
    public abstract class SessionStatisticData : StatisticData
    {
    }
}
