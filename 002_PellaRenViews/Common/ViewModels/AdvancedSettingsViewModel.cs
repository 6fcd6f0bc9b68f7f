/*
 * Assembles the advanced settings window from the camera pairs given: lens setup across all
 * cameras, calibration by selected pair, the tracker and wheel previews, and the image scale
 * settings. Each view model is built once in the constructor. The tracker and wheel views each get
 * their own preview of the first pair. Calibration capture and verification start and stop both
 * the cameras and the hardware button listener, so each start needs a matching stop.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;
using PellaRen.Common.ViewModels.WheelSetup;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The view models of the views in the advanced settings window.
    /// </summary>
    public class AdvancedSettingsViewModel : BindableBase
    {
        public AdvancedSettingsViewModel(ObservableCollection<CameraPair> cameraPairs, AppSettingsViewModel appSettings)
        {
            CameraSetupViewModel = new CameraSetupViewModel(cameraPairs);
            CameraCalibrationViewModel = new CameraCalibrationViewModel(cameraPairs);
            // First throws when the collection is empty, so at least one pair is needed. The
            // tracker and wheel previews are separate objects over the same pair, so each has its
            // own ROI overlays.
            TrackerViewPreviewViewModel = new TrackerViewPreviewViewModel(new CameraPairPreviewViewModel(cameraPairs.First()));
            WheelTGSetupContainerViewModel = new WheelTGSetupContainerViewModel(new CameraPairPreviewViewModel(cameraPairs.First()));
            AppSettingsViewModel = appSettings;
        }

        public CameraSetupViewModel CameraSetupViewModel { get; }

        public CameraCalibrationViewModel CameraCalibrationViewModel { get; }

        public TrackerViewPreviewViewModel TrackerViewPreviewViewModel { get; }

        public WheelTGSetupContainerViewModel WheelTGSetupContainerViewModel { get; }

        public AppSettingsViewModel AppSettingsViewModel { get; }
    }

    /// <summary>The cameras of every pair, with their lens factors.</summary>
    public class CameraSetupViewModel : BindableBase
    {
        public CameraSetupViewModel(IEnumerable<CameraPair> cameraPairs)
        {
            // The cameras are copied once, A then B for each pair, so pairs added later are not
            // listed. The lens factors are computed right away so the view starts with them.
            Cameras = new ObservableCollection<Camera>(cameraPairs.SelectMany(pair => new[] { pair.CameraA, pair.CameraB }));
            UpdateCameraLensFactor();
        }

        public ObservableCollection<Camera> Cameras { get; }

        /// <summary>Each camera's lens factor is its focal length in pixels.</summary>
        public void UpdateCameraLensFactor()
        {
            // Example: a focal length of 8 mm and a pixel size of 5.3 µm give 8 * 1000 / 5.3 ≈
            // 1509.4 pixels. The factor 1000 turns millimetres into micrometres so the units
            // match.
            foreach (Camera camera in Cameras)
                camera.LensFactor = camera.FocalLength * 1000 / camera.PixelSize;
        }
    }

    /// <summary>A camera pair as listed in the calibration view.</summary>
    public class CameraPairViewModel
    {
        public CameraPairViewModel(CameraPair pair)
        {
            Pair = pair;
        }

        public CameraPair Pair { get; }

        public string Name => Pair.Name;
    }

    public class CameraCalibrationViewModel : BindableBase
    {
        private CameraPairViewModel selectedCameraPair;

        public CameraCalibrationViewModel(IEnumerable<CameraPair> cameraPairs)
        {
            CameraPairs = new ObservableCollection<CameraPairViewModel>(cameraPairs.Select(pair => new CameraPairViewModel(pair)));
            // This is the first pair, or null when there are none. It is set on the field
            // directly, so no change notice is raised during construction.
            selectedCameraPair = CameraPairs.FirstOrDefault();
        }

        public ObservableCollection<CameraPairViewModel> CameraPairs { get; }

        public CameraPairViewModel SelectedCameraPair
        {
            get { return selectedCameraPair; }
            set { SetValue(ref selectedCameraPair, value); }
        }

        /// <summary>Forgets the projection matrices of the selected pair; its grid settings stay.</summary>
        public void ClearSelectedCameraCalibration()
        {
            // A pair must be selected first. Each new matrix is 3 x 4 and all zeros.
            SelectedCameraPair.Pair.Calibration.ProjectionA = new double[3, 4];
            SelectedCameraPair.Pair.Calibration.ProjectionB = new double[3, 4];
        }
    }

    /// <summary>The capture of a new calibration, started from the calibration view.</summary>
    public class CreateCalibrationViewModel : BindableBase
    {
        public CreateCalibrationViewModel(CameraPairPreviewViewModel preview)
        {
            Preview = preview;
        }

        public CameraPairPreviewViewModel Preview { get; }

        /// <summary>Starts both cameras and listens to the hardware button.</summary>
        public void StartCapturing()
        {
            // The cameras start before the button is listened to. StopCapturing undoes both steps
            // in the same order.
            Preview.StartCapturing();
            Models.App.HardwareInterface.ListenHardwareTrigger();
        }

        public void StopCapturing()
        {
            Preview.StopCapturing();
            Models.App.HardwareInterface.EndListenHardwareTrigger();
        }
    }

    /// <summary>The scale of the blobs and dots the image processing looks for, kept in the program's settings file.</summary>
    public class AppSettingsViewModel : BindableBase
    {
        /// <summary>
        /// Stored values are read only by LoadScaleSettings, so both scales are 0 until it is
        /// called.
        /// </summary>
        private readonly CalvoMex.Data.Settings settings = new CalvoMex.Data.Settings(new List<string>());
        private double blobScale;
        private double dotScale;

        public double BlobScale
        {
            get { return blobScale; }
            set { SetValue(ref blobScale, value); }
        }

        public double DotScale
        {
            get { return dotScale; }
            set { SetValue(ref dotScale, value); }
        }

        public Enums.TrackerGroupAlignmentRadioButton TrackerGroupAlignmentConvention { get; set; }

        public void SaveScaleSettings()
        {
            settings.SetSetting("BlobScale", BlobScale);
            settings.SetSetting("DotScale", DotScale);
        }

        public void LoadScaleSettings()
        {
            // Missing values default to 1.0. Setting them through the properties notifies bindings
            // when a value changes.
            BlobScale = settings.GetSetting("BlobScale", 1.0);
            DotScale = settings.GetSetting("DotScale", 1.0);
        }
    }
}
