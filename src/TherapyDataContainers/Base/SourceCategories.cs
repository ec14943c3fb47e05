namespace Zentevik.Obtedex.TherapyDataContainers.Base
{
    /// <summary>
    /// The category a data source falls into. Unknown and Other carry no sessions to check.
    /// </summary>
    public enum SourceCategories
    {
        Unknown,
        SmartCard,
        Wireless,
        Other
    }
}
