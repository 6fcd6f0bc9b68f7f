/*
 * At App_OnStartup, creates the one Session the program uses, builds a MainViewModel on it as
 * MainViewModel.Current, and shows a MainWindow bound to that model.
 */
using System.Windows;
using PellaRen.Common.Models;
using PellaRen.Common.ViewModels;

namespace PellaRen.Views
{
    public partial class App : Application
    {
        /// <summary>The session the program works in.</summary>
        public static Session ActiveSession { get; set; }

        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            ActiveSession = new Session("Session");
            MainViewModel.Current = new MainViewModel(ActiveSession);
            MainWindow = new MainWindow(MainViewModel.Current);
            MainWindow.Show();
        }
    }
}
