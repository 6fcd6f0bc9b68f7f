using System.Collections.Generic;
using System.Threading.Tasks;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels.WheelSetup
{
    /// <summary>The wheel probe designer: its preview and the state of a wheel calibration.</summary>
    public class WheelTGSetupContainerViewModel : BindableBase
    {
        private bool isPerfOperation;
        private bool isCalibratingWheel;

        public WheelTGSetupContainerViewModel(CameraPairPreviewViewModel preview)
        {
            Preview = preview;
            CancelWheelCalibrationCommand = new RelayCommand(() =>
            {
                IsPerfOperation = false;
                IsCalibratingWheel = false;
            }, () => IsCalibratingWheel);
        }

        public CameraPairPreviewViewModel Preview { get; }

        public bool IsPerfOperation
        {
            get { return isPerfOperation; }
            set { SetValue(ref isPerfOperation, value); }
        }

        public bool IsCalibratingWheel
        {
            get { return isCalibratingWheel; }
            set { SetValue(ref isCalibratingWheel, value); }
        }

        public RelayCommand CancelWheelCalibrationCommand { get; }

        public void StopCapturing()
        {
            Preview.StopCapturing();
        }
    }

    /// <summary>
    /// Shows the shims that correct a tracker group's imbalance and waits for the operator to
    /// accept or reject them.
    /// </summary>
    public class WheelAlignmentDialogViewModel : BindableBase
    {
        private readonly TaskCompletionSource<bool> decision = new TaskCompletionSource<bool>();

        public WheelAlignmentDialogViewModel(TrackerGroupDefinitionViewModel definition, TrackerGroup trackerGroup, LocDefinition locDefinition)
        {
            Definition = definition;
            TrackerGroup = trackerGroup;
            LocDefinition = locDefinition;
            AcceptCommand = new RelayCommand(() => decision.TrySetResult(true));
            RejectCommand = new RelayCommand(() => decision.TrySetResult(false));
        }

        public TrackerGroupDefinitionViewModel Definition { get; }
        public TrackerGroup TrackerGroup { get; }
        public LocDefinition LocDefinition { get; }

        /// <summary>The shims to fit, from the last verify run.</summary>
        public List<double> Correction => Definition.WheelAlignmentResult.Shims;

        public bool Accepted { get; private set; }

        public RelayCommand AcceptCommand { get; }
        public RelayCommand RejectCommand { get; }

        /// <summary>Whether the operator has accepted or rejected the correction.</summary>
        public bool Decided => decision.Task.IsCompleted;

        /// <summary>
        /// Waits for the operator's decision. Nothing here measures the wheel once the shims are
        /// fitted, so the temporary result is left as it is.
        /// </summary>
        public async Task CorrectImbalance()
        {
            Accepted = await decision.Task;
        }
    }
}
