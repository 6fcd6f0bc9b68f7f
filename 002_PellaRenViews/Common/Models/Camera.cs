using System.Drawing;
using CalvoMex.MVVM;
using PellaRen.Devices;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// One camera module of a pair, driving its device.
    /// </summary>
    public class Camera : BindableBase
    {
        private double lensFactor;

        public Camera(string name, CameraDevice device)
        {
            Name = name;
            Device = device;
            CameraSettings = new CameraSettings(device);
        }

        public string Name { get; set; }

        public CameraDevice Device { get; }

        public CameraSettings CameraSettings { get; }

        /// <summary>Focal length of the lens, in millimetres.</summary>
        public double FocalLength { get; set; } = 8;

        /// <summary>Size of a sensor pixel, in micrometres.</summary>
        public double PixelSize { get; set; } = 5.3;

        /// <summary>The focal length in pixels.</summary>
        public double LensFactor
        {
            get { return lensFactor; }
            set { SetValue(ref lensFactor, value); }
        }
    }

    /// <summary>
    /// The settings a camera is given; each is written to the device and read back from it.
    /// </summary>
    public class CameraSettings
    {
        private readonly CameraDevice device;

        public CameraSettings(CameraDevice device)
        {
            this.device = device;
        }

        /// <summary>The region of interest; the full frame is 1248 x 1082.</summary>
        public Rectangle Roi
        {
            get { return device.Roi; }
            set { device.Roi = value; }
        }
    }
}
