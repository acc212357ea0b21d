/*
 * Code-behind for the window that signs a user in to the cloud identity and saves the link, all
 * through the LinkExternalIdentityViewModel set as DataContext. Each button handler calls the view
 * model and then sets which buttons are enabled: only Login at first and after logout, and Logout
 * and Save after a successful login. The Close button logs out before closing the window.
 */
using System.Windows;
using System.Windows.Input;
using ELBELOR.Auth0.ViewModel;

namespace ELBELOR.Auth0.View
{
    /// <summary>
    /// Interaction logic for LinkExternalIdentity.xaml
    /// </summary>
    public partial class LinkExternalIdentity : Window
    {
        public LinkExternalIdentity(LinkExternalIdentityViewModel viewModel)
        {
            InitializeComponent();

            this.DataContext = viewModel;

            this.btnLogin.IsEnabled = true;
            this.btnLogout.IsEnabled = false;
            this.btnSave.IsEnabled = false;

            // Outside Production the cloud environment is appended to the window title, so a Test
            // setting shows " (QS)" after the title.
            if (viewModel.MELRADEXAuth0EnvironmentType != MELRADEXAuth0EnvironmentType.Production)
            {
                var environment = viewModel.MELRADEXAuth0EnvironmentType.ToCloudEnvironment();
                this.Title = Title + $" ({environment.ToString()})";
            }
        }

        private async void CmdLogin_Click(object sender, RoutedEventArgs e)
        {
            // Every handler casts DataContext back to the view model, so each relies on the
            // constructor having set it.
            var viewModel = this.DataContext as LinkExternalIdentityViewModel;
            var loggedIn = await viewModel.Login(this);
            if (loggedIn)
            {
                this.btnLogin.IsEnabled = false;
                this.btnLogout.IsEnabled = true;
                this.btnSave.IsEnabled = true;
            }
            else
            {
                this.btnLogin.IsEnabled = true;
                this.btnLogout.IsEnabled = false;
                this.btnSave.IsEnabled = false;
            }
        }

        private async void CmdLogout_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as LinkExternalIdentityViewModel;
            var loggedOut = await viewModel.Logout();
            if (loggedOut)
            {
                this.btnLogin.IsEnabled = true;
                this.btnLogout.IsEnabled = false;
                this.btnSave.IsEnabled = false;
            }
            else
            {
                this.btnLogin.IsEnabled = false;
                this.btnLogout.IsEnabled = true;
                this.btnSave.IsEnabled = true;
            }
        }

        /// <summary>
        /// Handle when click button save.
        /// </summary>
        private void CmdSave_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as LinkExternalIdentityViewModel;
            // The returned result is ignored here; the view model writes success or failure to its
            // log.
            viewModel.SaveExteralIdentity();
        }

        /// <summary>
        /// Handle when click button close.
        /// </summary>
        private async void CmdClose_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as LinkExternalIdentityViewModel;
            // The window closes only if logout reports success.
            var loggedOut = await viewModel.Logout();
            if (loggedOut)
            {
                this.Close();
            }
        }

        private void txbCloudID_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.I && Keyboard.IsKeyDown(Key.LeftShift) && Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftAlt))
            {
                var viewModel = this.DataContext as LinkExternalIdentityViewModel;
                viewModel.IsCloudIdReadonly = !viewModel.IsCloudIdReadonly;
                e.Handled = true;
            }
        }
    }
}
