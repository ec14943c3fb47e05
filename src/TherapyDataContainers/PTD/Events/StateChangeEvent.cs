/*
 * Records a change of the device's state at a time within a session. The constructor fixes the
 * base category as a state change, and Type holds which change it was.
 */
using System;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD.Events
{
    /// <summary>
    /// The kinds of device state change.
    /// </summary>
    public enum StateChangeEventType
    {
        MaskDetected,
        NotDetectingMask,
        BlowerOn,
        BlowerOff,
        MaxPressureMet,
        RampActive,
        ExpiratoryRelief,
        RampCanceled,
        StateChangeEventType_TriggerState_In,
        StateChangeEventType_TriggerState_Off,
        StateChangeEventType_CyclingState_In,
        StateChangeEventType_CyclingState_Out
    }

    /// <summary>
    /// A change of the device's state.
    /// </summary>
    public class StateChangeEvent : DeviceEvent
    {
        #region Constructor(s)

        public StateChangeEvent(StateChangeEventType type, TimeSpan eventRelativeTime)
            : base(DeviceEventCategory.StateChangeEvent, eventRelativeTime)
        {
            Type = type;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Settable after construction, unlike EventType on the base class, so assigning a new
        /// value here never changes the event's category.
        /// </summary>
        public StateChangeEventType Type { get; set; }

        #endregion
    }
}
