/*
 * Pairs a kind of prescription setting with its value, the form in which a version 0 prescription
 * block lists its device settings.
 */
namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
    /// <summary>
    /// The device settings a prescription holds.
    /// </summary>
    public enum DeviceSettingType
    {
        DEVICE_SETTING_CPAP_AUTOOFF,
        DEVICE_SETTING_CPAP_AUTOON,
        DEVICE_SETTING_VSYNC_BREATH_RATE,
        DEVICE_SETTING_COMMON_RISE_WAVE,
        DEVICE_SETTING_COMMON_RISE_TIME,
        DEVICE_SETTING_COMFORT_LOCK,
        DEVICE_SETTING_CLINICALMODE,
        DEVICE_SETTING_MASKALARM,
        DEVICE_SETTING_RAMP_BY_AHI,
        DEVICE_SETTING_COMFORT_TYPE,
        DEVICE_SETTING_BACKUPBREATHSETTING,
        DEVICE_SETTING_CIRCUIT_TYPE
    }

    /// <summary>
    /// One device setting of a prescription.
    /// </summary>
    public class DeviceSetting
    {
        #region Properties

        public DeviceSettingType Type { get; set; }

        /// <summary>
        /// Typed as object, so different settings can hold values of different types; readers must
        /// check or cast the runtime type before using it.
        /// </summary>
        public object Value { get; set; }

        #endregion
    }
}
