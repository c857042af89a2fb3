/*
 * Shows the view model passed in; a close request only hides the window, so the owning dialog can
 * show the same instance again.
 */
using System.Windows;
using System.ComponentModel;
using GarveTo.UI.ViewModels;

namespace GarveTo.UI
{
    /// <summary>
    /// Interaction logic for ViewGraphElementData.xaml
    /// </summary>
    public partial class ViewGraphElementData : Window
    {
        public ViewGraphElementData(ViewGraphDataViewModel viewModel)
        {
            this.DataContext = viewModel;
            this.InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Only hide/close, dont destroy
            this.Visibility = Visibility.Hidden;
            // Because every close is cancelled, the owner's Close call also only hides this
            // window.
            e.Cancel = true;
        }
    }
}
