/*
 * Code-behind for the window that removes the stored external identity link through
 * UnLinkExternalIdentityViewModel. Save stays usable only while there is a link to remove.
 */
using System.Windows;
using ELBELOR.Auth0.ViewModel;

namespace ELBELOR.Auth0.View
{
    /// <summary>
    /// Interaction logic for UnLinkExternalIdentity.xaml
    /// </summary>
    public partial class UnLinkExternalIdentity : Window
    {
        public UnLinkExternalIdentity(UnLinkExternalIdentityViewModel viewModel)
        {
            InitializeComponent();

            this.DataContext = viewModel;

            // Save is enabled only when a non-blank external identity is present.
            this.btnSave.IsEnabled = !string.IsNullOrWhiteSpace(viewModel.ExternalIdentity);
        }

        /// <summary>
        /// Handle when click button save.
        /// </summary>
        private void CmdSave_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as UnLinkExternalIdentityViewModel;
            viewModel.DeleteExteralIdentity();
            // A successful delete empties ExternalIdentity, so re-checking here disables Save;
            // after a failed delete it stays enabled.
            this.btnSave.IsEnabled = !string.IsNullOrWhiteSpace(viewModel.ExternalIdentity);
        }

        /// <summary>
        /// Handle when click button close.
        /// </summary>
        private void CmdClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
