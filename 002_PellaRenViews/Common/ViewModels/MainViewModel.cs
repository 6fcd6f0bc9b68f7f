/*
 * Builds the program's view models around one camera pair and the session, and tracks which view
 * is shown by name with a back stack. The order of construction matters: the advanced settings
 * view model must exist before the verify and hardware view models, because they reuse its tracker
 * preview, camera list and tracker list. Views are switched through ChangeViewCommand and undone
 * with ChangeToPrevView.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The program's main view model: the view shown (by name: Session, TargetConfig,
    /// Referencing, Measurement, or Advanced for the advanced settings window) and the view
    /// models of the views.
    /// </summary>
    public class MainViewModel : BindableBase
    {
        private readonly Stack<string> previousViews = new Stack<string>();
        private string currentView = "Session";

        public MainViewModel(Session session)
        {
            CameraPairs.Add(new CameraPair("Pair 1"));
            App = new AppSettingsViewModel();
            AdvancedSettingsViewModel = new AdvancedSettingsViewModel(CameraPairs, App);
            // VerifyViewModel gets the same preview instance as the tracker view, so turning off
            // Freeze from one affects both.
            VerifyViewModel = new VerifyViewModel(AdvancedSettingsViewModel.TrackerViewPreviewViewModel.Preview);
            TGVerifyContainerViewModel = new TGVerifyContainerViewModel(session);
            HardwareColumnViewModel = new HardwareColumnViewModel(CameraPairs, AdvancedSettingsViewModel.CameraSetupViewModel.Cameras,
                AdvancedSettingsViewModel.TrackerViewPreviewViewModel.Trackers, session);
            CameraReferenceColumnViewModel = new CameraReferenceColumnViewModel(session);
            ChangeViewCommand = new RelayCommand<string>(ChangeView);
        }

        public static MainViewModel Current { get; set; }

        public ObservableCollection<CameraPair> CameraPairs { get; } = new ObservableCollection<CameraPair>();

        public AppSettingsViewModel App { get; }

        public AdvancedSettingsViewModel AdvancedSettingsViewModel { get; }

        public VerifyViewModel VerifyViewModel { get; }

        public TGVerifyContainerViewModel TGVerifyContainerViewModel { get; }

        public HardwareColumnViewModel HardwareColumnViewModel { get; }

        public CameraReferenceColumnViewModel CameraReferenceColumnViewModel { get; }

        public RelayCommand<string> ChangeViewCommand { get; }

        public string CurrentView
        {
            get { return currentView; }
            private set { SetValue(ref currentView, value); }
        }

        public static void ShowMessage(string title, string text)
        {
            // MessageBox.Show takes the text first and the caption second.
            MessageBox.Show(text, title);
        }

        private void ChangeView(string viewName)
        {
            // Choosing the view already shown is ignored and pushes nothing. Example: going from
            // Session to Measurement to Advanced leaves Measurement on top of Session, so going
            // back returns to Measurement.
            if (viewName == CurrentView)
                return;
            previousViews.Push(CurrentView);
            CurrentView = viewName;
        }

        /// <summary>Goes back to the view shown before the current one, if any.</summary>
        public void ChangeToPrevView()
        {
            // Going back pushes nothing, so there is no forward history. With an empty stack the
            // view stays as it is.
            if (previousViews.Count > 0)
                CurrentView = previousViews.Pop();
        }
    }
}
