// Stand-in for the hardware trigger button, a device that can't be had here. Nothing presses it:
// the views stand in for it with Enter and Space.
using System;

namespace PellaRen.Devices
{
    public class TriggerButton
    {
        public event EventHandler Pressed;

        public void Press() => Pressed?.Invoke(this, EventArgs.Empty);
    }
}
