// Stand-in for a camera module of the stereo head, a device that can't be had here. It keeps the
// region of interest it is given, within its 1248 x 1082 sensor, and captures no frames.
using System.Drawing;

namespace PellaRen.Devices
{
    public class CameraDevice
    {
        public static readonly Rectangle Sensor = new Rectangle(0, 0, 1248, 1082);

        private Rectangle roi = Sensor;

        /// <summary>The region the camera reads out; a region is cut to the sensor.</summary>
        public Rectangle Roi
        {
            get { return roi; }
            set { roi = Rectangle.Intersect(value, Sensor); }
        }

        public void StartCapture()
        {
        }

        public void StopCapture()
        {
        }
    }
}
