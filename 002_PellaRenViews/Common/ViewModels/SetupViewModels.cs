/*
 * Backs the hardware, camera reference and verification columns of the session. The hardware and
 * camera reference columns hold the session's tracker group collection and the camera and tracker
 * lists passed in, so changes made elsewhere show here at once. The verification tab builds one
 * column for each tracker group present when it is built. Each column wraps a new definition with
 * zero coordinates, which can be filled from its offsets.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;
using VALMEVIO.CV;

namespace PellaRen.Common.ViewModels
{
    /// <summary>The hardware of the session: trackers and their groups, cameras and their pairs.</summary>
    public class HardwareColumnViewModel : BindableBase
    {
        private bool tgListViewEnabled;
        private bool cpListViewEnabled;
        /// <summary>
        /// An index of -1 means no item is selected in a WPF list, so both lists start with nothing
        /// selected.
        /// </summary>
        private int tgListSelIndex = -1;
        private int cpListSelIndex = -1;

        public HardwareColumnViewModel(ObservableCollection<CameraPair> cameraPairs, ObservableCollection<Camera> cameras, ObservableCollection<Cone> trackers, Session session)
        {
            // The collections are kept by reference, not copied.
            CameraPairs = cameraPairs;
            Cameras = cameras;
            Trackers = trackers;
            TrackerGroups = session.ActiveAcquisition.TrackerGroupCollection;
        }

        public ObservableCollection<Cone> Trackers { get; }
        public ObservableCollection<TrackerGroup> TrackerGroups { get; }
        public ObservableCollection<Camera> Cameras { get; }
        public ObservableCollection<CameraPair> CameraPairs { get; }

        public bool TGListViewEnabled
        {
            get { return tgListViewEnabled; }
            set { SetValue(ref tgListViewEnabled, value); }
        }

        public int TGListSelIndex
        {
            get { return tgListSelIndex; }
            set { SetValue(ref tgListSelIndex, value); }
        }

        public bool CPListViewEnabled
        {
            get { return cpListViewEnabled; }
            set { SetValue(ref cpListViewEnabled, value); }
        }

        public int CPListSelIndex
        {
            get { return cpListSelIndex; }
            set { SetValue(ref cpListSelIndex, value); }
        }
    }

    /// <summary>
    /// The tracker group a camera references. Picking another group tells the operator, unless
    /// the dialog is suppressed.
    /// </summary>
    public class CameraReferenceColumnViewModel : BindableBase
    {
        private TrackerGroup selectedTrackerGroup;

        public CameraReferenceColumnViewModel(Session session)
        {
            // The selected group starts as null and is not checked against this collection.
            TrackerGroups = session.ActiveAcquisition.TrackerGroupCollection;
        }

        public ObservableCollection<TrackerGroup> TrackerGroups { get; }

        /// <summary>
        /// This defaults to true, so the message is shown only after something turns it off.
        /// </summary>
        public bool SupressTGChangeDialog { get; set; } = true;

        public TrackerGroup SelectedTrackerGroup
        {
            get { return selectedTrackerGroup; }
            set
            {
                // The message appears only when the group actually changed. Selecting null gives a
                // text that ends in "references .".
                if (SetValue(ref selectedTrackerGroup, value) && !SupressTGChangeDialog)
                    MainViewModel.ShowMessage("Tracker Group Changed", "The camera now references " + value?.Name + ".");
            }
        }
    }

    public class TGVerifyContainerViewModel : BindableBase
    {
        public TGVerifyContainerViewModel(Session session)
        {
            TGCoordinatesTab = new TGCoordinatesTabViewModel(new TrackerGroupVerifyViewModel(session));
        }

        public TGCoordinatesTabViewModel TGCoordinatesTab { get; }
    }

    public class TGCoordinatesTabViewModel
    {
        public TGCoordinatesTabViewModel(TrackerGroupVerifyViewModel contentVM)
        {
            ContentVM = contentVM;
        }

        public TrackerGroupVerifyViewModel ContentVM { get; }
    }

    /// <summary>One column a tracker group of the session, with its definition.</summary>
    public class TrackerGroupVerifyViewModel : BindableBase
    {
        private bool verifyInProgress;

        public TrackerGroupVerifyViewModel(Session session)
        {
            // The columns are copied now, so groups added to the session later get no column. Each
            // definition starts at zero, with DefCoordComputedFromOffsets false.
            TGVerifyColumns = new ObservableCollection<TGVerifyColumnViewModel>(session.ActiveAcquisition.TrackerGroupCollection.Select(tg =>
                new TGVerifyColumnViewModel(new TrackerGroupDefinitionViewModel(new TrackerGroupDefinition { TrackerGroupId = tg.Id }))));
        }

        public ObservableCollection<TGVerifyColumnViewModel> TGVerifyColumns { get; }

        /// <summary>
        /// VerifyInProgress is only stored and notified here; nothing in this class reads it.
        /// </summary>
        public bool VerifyInProgress
        {
            get { return verifyInProgress; }
            set { SetValue(ref verifyInProgress, value); }
        }
    }

    public class TGVerifyColumnViewModel : BindableBase
    {
        private bool isSelected;

        /// <summary>
        /// IsSelected is the column's own state and changes nothing in the definition it wraps.
        /// </summary>
        public TGVerifyColumnViewModel(TrackerGroupDefinitionViewModel trackerGroupDefinition)
        {
            TrackerGroupDefinition = trackerGroupDefinition;
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { SetValue(ref isSelected, value); }
        }

        public TrackerGroupDefinitionViewModel TrackerGroupDefinition { get; }
    }

    public class TrackerGroupDefinitionViewModel : BindableBase
    {
        /// <summary>
        /// The definition is held by reference, so ComputeDefCoordFromOffs changes the same object
        /// the column shows.
        /// </summary>
        public TrackerGroupDefinitionViewModel(TrackerGroupDefinition trackerGroupDefinition)
        {
            TrackerGroupDefinition = trackerGroupDefinition;
        }

        public TrackerGroupDefinition TrackerGroupDefinition { get; }

        /// <summary>The shims found by the last verify run.</summary>
        public WheelAlignmentResult WheelAlignmentResult { get; set; }

        /// <summary>The result of a correction not yet accepted.</summary>
        public WheelAlignmentResult WheelAlignmentResultsTemp { get; set; }

        /// <summary>The definition coordinates become the offsets from the location's origin.</summary>
        public void ComputeDefCoordFromOffs()
        {
            // Example: offsets (10, -5, 0) become the definition (10, -5, 0). Each definition
            // setter notifies only when its value changes. The flag is set last, so anything
            // reacting to it already sees the new coordinates.
            TrackerGroupDefinition.DefinitionX = TrackerGroupDefinition.OffsetX;
            TrackerGroupDefinition.DefinitionY = TrackerGroupDefinition.OffsetY;
            TrackerGroupDefinition.DefinitionZ = TrackerGroupDefinition.OffsetZ;
            TrackerGroupDefinition.DefCoordComputedFromOffsets = true;
        }
    }
}
