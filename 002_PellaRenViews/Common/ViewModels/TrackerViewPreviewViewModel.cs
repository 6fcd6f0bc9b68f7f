/*
 * Holds the state of three views, each built on a camera pair preview: the tracker view, the main
 * window's verification and the calibration verification. Sphere measurement and calibration
 * verification are cancelled through commands that can run only while their in-progress flag is
 * set. The calibration's back command also stops the cameras and the hardware button listener.
 */
using System;
using System.Collections.ObjectModel;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using VALMEVIO.CV;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The trackers (cones) of the tracker view and the preview they are measured on.
    /// </summary>
    public class TrackerViewPreviewViewModel : BindableBase
    {
        private bool isPerfOperation;
        private bool isMeasuringSphere;
        private Cone selectedTracker;

        public TrackerViewPreviewViewModel(CameraPairPreviewViewModel preview)
        {
            Preview = preview;
            // The command cancels with a message to the operator, and it can run only while a
            // measurement is in progress.
            CancelSphereMeasurementCommand = new RelayCommand(() => CancelSphereMeasurement(false), () => IsMeasuringSphere);
        }

        public CameraPairPreviewViewModel Preview { get; }

        public ObservableCollection<Cone> Trackers { get; } = new ObservableCollection<Cone>();

        public Cone SelectedTracker
        {
            get { return selectedTracker; }
            set { SetValue(ref selectedTracker, value); }
        }

        public bool IsPerfOperation
        {
            get { return isPerfOperation; }
            set { SetValue(ref isPerfOperation, value); }
        }

        public bool IsMeasuringSphere
        {
            get { return isMeasuringSphere; }
            set { SetValue(ref isMeasuringSphere, value); }
        }

        public RelayCommand CancelSphereMeasurementCommand { get; }

        /// <summary>Ends a sphere measurement; unless silent, the operator is told.</summary>
        public void CancelSphereMeasurement(bool silent)
        {
            // Returning when no measurement is running keeps a repeated cancel from showing the
            // message again.
            if (!IsMeasuringSphere)
                return;
            IsMeasuringSphere = false;
            IsPerfOperation = false;
            if (!silent)
                MainViewModel.ShowMessage("Sphere Measurement", "The sphere measurement was cancelled.");
        }

        public void StopCapturing()
        {
            Preview.StopCapturing();
        }

        /// <summary>A property of the selected tracker was edited in the grid.</summary>
        public void OnSelTrackerPropChanged(object sender, EventArgs e)
        {
            // The tracker reference itself is unchanged, so SetValue would raise nothing. This
            // raises the notice directly so bindings read the edited values again.
            OnPropertyChanged(nameof(SelectedTracker));
        }
    }

    /// <summary>The verification run of the main window's preview.</summary>
    public class VerifyViewModel : BindableBase
    {
        public VerifyViewModel(CameraPairPreviewViewModel preview)
        {
            Preview = preview;
        }

        public CameraPairPreviewViewModel Preview { get; }

        public void TurnOffFreezeRoi()
        {
            // Freeze belongs to the preview, which MainViewModel shares with the tracker view.
            Preview.Freeze = false;
        }
    }

    /// <summary>The verification of a pair's calibration, started from the calibration view.</summary>
    public class VerifyCalibrationViewModel : CreateCalibrationViewModel
    {
        private bool verificationInProgress;

        public VerifyCalibrationViewModel(CameraPairPreviewViewModel preview) : base(preview)
        {
            // Cancelling only clears the flag; the cameras and the button listener keep running.
            CancelVerificationCommand = new RelayCommand(() => VerificationInProgress = false, () => VerificationInProgress);
            BackButtonCommand = new RelayCommand(() =>
            {
                // The flag is cleared before StopCapturing, which stops both cameras and then
                // stops listening to the button.
                VerificationInProgress = false;
                StopCapturing();
            });
        }

        public bool VerificationInProgress
        {
            get { return verificationInProgress; }
            set { SetValue(ref verificationInProgress, value); }
        }

        public RelayCommand CancelVerificationCommand { get; }

        public RelayCommand BackButtonCommand { get; }
    }
}
