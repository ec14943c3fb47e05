/*
 * Records that a device setting took a new value at a time within a session. The constructor fixes
 * the base category as a settings change, and Type says which setting changed.
 */
using System;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD.Events
{
    /// <summary>
    /// The device settings whose changes are logged.
    /// </summary>
    public enum SettingsChangeEventType
    {
        Flex,
        HumidifierStatus,
        Pressure,
        MaxEPAPPressure,
        MinIPAPPressure,
        MaxCPAPPressure,
        MaxIPAPPressure,
        MinCPAPPressure,
        MinEPAPPressure
    }

    /// <summary>
    /// A change of a device setting.
    /// </summary>
    public class SettingsChangeEvent : DeviceEvent
    {
        #region Constructor(s)

        public SettingsChangeEvent(SettingsChangeEventType type, double setting, TimeSpan eventRelativeTime)
            : base(DeviceEventCategory.SettingsChangeEvent, eventRelativeTime)
        {
            Type = type;
            Setting = setting;
        }

        #endregion

        #region Properties

        public SettingsChangeEventType Type { get; set; }

        /// <summary>
        /// One double serves every kind in SettingsChangeEventType, including non-pressure ones
        /// such as Flex and HumidifierStatus, so what the number means depends on Type.
        /// </summary>
        public double Setting { get; set; }

        #endregion
    }
}
