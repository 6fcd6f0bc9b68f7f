/*
 * Holds the live view of one camera pair: it starts and stops both devices together and draws each
 * camera's region of interest on that camera's own overlay, which is the size of the full sensor
 * frame. Applying or clearing a region writes it to the camera's settings, then redraws that
 * camera's overlay and updates the enabled state of its buttons.
 */
using System.Drawing;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalvoMex.MVVM;
using PellaRen.Common.Models;
using Color = System.Windows.Media.Color;

namespace PellaRen.Common.ViewModels
{
    /// <summary>What a CameraPairView is shown as; the ROI can be drawn for None and CameraVerify.</summary>
    public enum CameraPairViewType
    {
        None,
        CameraVerify
    }

    /// <summary>
    /// The live preview of a camera pair and the regions of interest drawn on it.
    /// </summary>
    public class CameraPairPreviewViewModel : BindableBase
    {
        /// <summary>
        /// The sensor frame sets the overlay size and is also the region a cleared camera gets
        /// back.
        /// </summary>
        private static readonly Rectangle FullFrame = Devices.CameraDevice.Sensor;

        private bool freeze;
        private bool roiAApplyButtonEnabled;
        private bool roiAClearButtonEnabled;
        private bool roiBApplyButtonEnabled;
        private bool roiBClearButtonEnabled;

        public CameraPairPreviewViewModel(CameraPair cameraPair)
        {
            CameraPair = cameraPair;
            // A new overlay starts with every pixel zero, which in Pbgra32 is fully transparent,
            // so only what is drawn on it shows over the preview.
            RoiOverlayA = new WriteableBitmap(FullFrame.Width, FullFrame.Height, 96, 96, PixelFormats.Pbgra32, null);
            RoiOverlayB = new WriteableBitmap(FullFrame.Width, FullFrame.Height, 96, 96, PixelFormats.Pbgra32, null);
        }

        public CameraPair CameraPair { get; }

        public WriteableBitmap RoiOverlayA { get; }

        public WriteableBitmap RoiOverlayB { get; }

        public bool Freeze
        {
            get { return freeze; }
            set { SetValue(ref freeze, value); }
        }

        public bool RoiAApplyButtonEnabled
        {
            get { return roiAApplyButtonEnabled; }
            set { SetValue(ref roiAApplyButtonEnabled, value); }
        }

        public bool RoiAClearButtonEnabled
        {
            get { return roiAClearButtonEnabled; }
            set { SetValue(ref roiAClearButtonEnabled, value); }
        }

        public bool RoiBApplyButtonEnabled
        {
            get { return roiBApplyButtonEnabled; }
            set { SetValue(ref roiBApplyButtonEnabled, value); }
        }

        public bool RoiBClearButtonEnabled
        {
            get { return roiBClearButtonEnabled; }
            set { SetValue(ref roiBClearButtonEnabled, value); }
        }

        public void StartCapturing()
        {
            CameraPair.CameraA.Device.StartCapture();
            CameraPair.CameraB.Device.StartCapture();
        }

        public void StopCapturing()
        {
            CameraPair.CameraA.Device.StopCapture();
            CameraPair.CameraB.Device.StopCapture();
        }

        /// <summary>Gives camera "A" or "B" the region and marks it on that camera's overlay with a 6-pixel frame.</summary>
        public void ApplyROI(string camera, Rectangle roi, Color color)
        {
            (camera == "A" ? CameraPair.CameraA : CameraPair.CameraB).CameraSettings.Roi = roi;
            // Any camera name other than "A" is treated as camera B.
            WriteableBitmap overlay = camera == "A" ? RoiOverlayA : RoiOverlayB;
            // Clearing first removes the frame of the previous region.
            overlay.Clear();
            // The coloured fill reaches 6 pixels past each edge, and the transparent fill is drawn
            // over the region itself. Example: a roi at (100, 50) sized 200 x 100 gives an outer
            // fill from (94, 44) to (306, 156) and an inner fill from (100, 50) to (300, 150).
            overlay.FillRectangle(roi.Left - 6, roi.Top - 6, roi.Right + 6, roi.Bottom + 6, color);
            overlay.FillRectangle(roi.Left, roi.Top, roi.Right, roi.Bottom, Color.FromArgb(0, 0, 0, 0));
            if (camera == "A")
                RoiAApplyButtonEnabled = false;
            else
                RoiBApplyButtonEnabled = false;
        }

        /// <summary>Clears the overlay of camera "A" or "B" and gives the camera its full frame back.</summary>
        public void ClearROI(string camera)
        {
            (camera == "A" ? RoiOverlayA : RoiOverlayB).Clear();
            (camera == "A" ? CameraPair.CameraA : CameraPair.CameraB).CameraSettings.Roi = FullFrame;
            // Both of this camera's buttons are turned off once its overlay and region are reset.
            if (camera == "A")
            {
                RoiAClearButtonEnabled = false;
                RoiAApplyButtonEnabled = false;
            }
            else
            {
                RoiBClearButtonEnabled = false;
                RoiBApplyButtonEnabled = false;
            }
        }
    }
}
