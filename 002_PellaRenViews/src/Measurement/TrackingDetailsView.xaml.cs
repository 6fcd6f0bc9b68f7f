using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Editors;
using GalaSoft.MvvmLight.Command;
using System.Windows.Threading;

namespace PellaRen.Views.Measurement
{
    public partial class TrackingDetailsView : UserControl
    {
        /// <summary>
        /// Loads the markup from TrackingDetailsView.xaml; this code-behind holds no logic of its
        /// own.
        /// </summary>
        public TrackingDetailsView()
        {
            this.InitializeComponent();
        }
    }
}
