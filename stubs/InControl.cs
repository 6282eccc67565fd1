// Stand-in for InControl, the gamepad library, which no registry serves: the controls that src/
// reads, and the gamepad's own part, Press, with which the host presses a control.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public enum InputControlType { DPadUp, DPadLeft, DPadRight, LeftBumper, RightBumper, RightTrigger, Action1, Action2, Action3, Action4 }

    public class InputControl
    {
        private int _pressedFrame = -1;

        /// <summary>True during the one frame after the press.</summary>
        public bool WasPressed => _pressedFrame == Time.frameCount;

        /// <summary>The gamepad's part: the press shows in the next frame.</summary>
        public void Press() => _pressedFrame = Time.frameCount + 1;
    }

    public class InputDevice
    {
        private readonly Dictionary<InputControlType, InputControl> _controls = new Dictionary<InputControlType, InputControl>();

        public InputControl GetControl(InputControlType controlType)
        {
            if (!_controls.TryGetValue(controlType, out InputControl control))
                _controls[controlType] = control = new InputControl();
            return control;
        }

        public InputControl Action1 => GetControl(InputControlType.Action1);
        public InputControl Action2 => GetControl(InputControlType.Action2);
        public InputControl Action3 => GetControl(InputControlType.Action3);
        public InputControl Action4 => GetControl(InputControlType.Action4);
        public InputControl LeftBumper => GetControl(InputControlType.LeftBumper);
        public InputControl RightBumper => GetControl(InputControlType.RightBumper);
        public InputControl RightTrigger => GetControl(InputControlType.RightTrigger);
        public InputControl DPadLeft => GetControl(InputControlType.DPadLeft);
        public InputControl DPadRight => GetControl(InputControlType.DPadRight);
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice { get; } = new InputDevice();
    }
}
