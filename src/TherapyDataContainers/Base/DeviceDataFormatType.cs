namespace Zentevik.Obtedex.TherapyDataContainers.Base
{
    /// <summary>
    /// Sorts data sources by the format of the data they deliver.
    /// </summary>
    public static class DeviceDataFormatType
    {
        #region Public Methods

        /// <summary>
        /// Returns the category of the given source.
        /// </summary>
        public static SourceCategories SourceCategoryType(DeviceDataSource source)
        {
            switch (source)
            {
                case DeviceDataSource.SmartCard:
                    return SourceCategories.SmartCard;
                case DeviceDataSource.EmAirExchange:
                    return SourceCategories.Wireless;
                case DeviceDataSource.ComplianceCode:
                    return SourceCategories.Other;
                default:
                    return SourceCategories.Unknown;
            }
        }

        #endregion
    }
}
