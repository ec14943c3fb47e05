namespace Zentevik.Obtedex.TherapyDataContainers
{
    /// <summary>
    /// The therapy mode of a session.
    /// </summary>
    public enum TherapyModes
    {
        CPAP,
        AutoCPAP
    }
}
