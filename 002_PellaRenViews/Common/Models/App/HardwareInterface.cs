using System;
using PellaRen.Devices;

namespace PellaRen.Common.Models.App
{
    /// <summary>
    /// The hardware trigger button. While listening, a press of the button sets IsButtonPressed;
    /// the views set it too for Enter and Space.
    /// </summary>
    public static class HardwareInterface
    {
        private static readonly TriggerButton Trigger = new TriggerButton();

        public static bool IsButtonPressed { get; set; }

        public static void ListenHardwareTrigger()
        {
            Trigger.Pressed -= OnTriggerPressed;
            Trigger.Pressed += OnTriggerPressed;
        }

        public static void EndListenHardwareTrigger()
        {
            Trigger.Pressed -= OnTriggerPressed;
        }

        private static void OnTriggerPressed(object sender, EventArgs e)
        {
            IsButtonPressed = true;
        }
    }
}
