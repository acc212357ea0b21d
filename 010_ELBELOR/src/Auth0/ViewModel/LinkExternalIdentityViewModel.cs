/*
 * Backs the link-identity window: it signs the user in through a CytarelLoginService, mirrors the
 * signed-in user's id, name and e-mail into notifying properties, and saves the user id as an
 * external identity through ISPISecurity. One OutputLogger is shared with the login service, so
 * its messages and this class's localized status lines end up in the same MessageOutput. Login
 * must run before SaveExteralIdentity can succeed, because saving needs a non-blank UserId, and
 * Logout clears these values again.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ELBELOR.Auth0;
using ELBELOR.Properties;

namespace ELBELOR.Auth0.ViewModel
{
    /// <summary>
    /// Link external identity viewmodel.
    /// </summary>
    public class LinkExternalIdentityViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Created only in the constructor, and only for the one supported identity type, so it is
        /// never null once construction succeeds.
        /// </summary>
        private CytarelLoginService cytarelLoginService;
        private OutputLogger outputLogger;
        /// <summary>
        /// Set to true on every logger change and never set back to false anywhere in this class.
        /// </summary>
        private bool isLogsChangedPropertyInViewModel = false;
        private string username;
        private string userId;
        private string userEmail;
        /// <summary>
        /// Starts true, so the cloud id box is read-only until the key shortcut in the view toggles
        /// it.
        /// </summary>
        private bool _isCloudIdReadonly = true;

        /// <summary>
        /// Used only by SaveExteralIdentity to store the link.
        /// </summary>
        private readonly ISPISecurity melradexSecurity;
        private readonly MELRADEXAuth0EnvironmentType melradexAuth0EnvironmentType;
        private readonly MELRADEXExternalIdentityType melradexExternalIdentityType;

        /// <summary>
        /// Event for raising property changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When property changed, raise this event.
        /// </summary>
        /// <param name="sender">The event initiator object.</param>
        /// <param name="e">The PropertyChangedEventArgs.</param>
        private void OutputLogger_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any change of the logger, such as each appended message, sets the flag and so raises
            // its PropertyChanged.
            this.IsLogsChangedPropertyInViewModel = true;
        }

       /// <summary>
        /// Raises property change event.
        /// </summary>
        /// <param name="name">The name of property which should raise the changed.</param>
        private void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Gets the melradex auth0 environment type
        /// </summary>
        public MELRADEXAuth0EnvironmentType MELRADEXAuth0EnvironmentType
        {
            get
            {
                return this.melradexAuth0EnvironmentType;
            }
        }

        /// <summary>
        /// Gets the melradex external identity type
        /// </summary>
        public MELRADEXExternalIdentityType MELRADEXExternalIdentityType
        {
            get
            {
                return this.melradexExternalIdentityType;
            }
        }

        /// <summary>
        /// Gets or sets the username of current user.
        /// </summary>
        public string Username
        {
            get
            {
                return this.username;
            }
            set
            {
                this.username = value;
                // The setters raise PropertyChanged with the caller's property name filled in by
                // CallerMemberName.
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the user id of current user.
        /// </summary>
        public string UserId
        {
            get
            {
                return this.userId;
            }
            set
            {
                this.userId = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the user email of current user.
        /// </summary>
        public string UserEmail
        {
            get
            {
                return this.userEmail;
            }
            set
            {
                this.userEmail = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the user name of current Sage 50 user.
        /// </summary>
        public string Sage50UserName { get; set; }

        /// <summary>
        /// Gets or sets the value indicating if external identity was saved.
        /// </summary>
        public bool ExternalIdentitySaved { get; set; }

        /// <summary>
        /// Gets or sets the output logger.
        /// </summary>
        public OutputLogger OutputLogger
        {
            get
            {
                return this.outputLogger;
            }
            set
            {
                this.outputLogger = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// True if output logger changed property
        /// </summary>
        public bool IsLogsChangedPropertyInViewModel
        {
            get
            {
                return this.isLogsChangedPropertyInViewModel;
            }
            set
            {
                this.isLogsChangedPropertyInViewModel = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets if CloudId is readonly
        /// </summary>
        public bool IsCloudIdReadonly
        {
            get
            {
                return _isCloudIdReadonly;
            }
            set
            {
                _isCloudIdReadonly = value;
                RaisePropertyChanged();
                // CloudIdColor is computed from this value and has no setter, so its change must
                // be announced here by name.
                RaisePropertyChanged(nameof(CloudIdColor));
            }
        }

        /// <summary>
        /// Gets CloudId Control Color
        /// </summary>
        public SolidColorBrush CloudIdColor
        {
            get
            {
                // Read-only shows the normal window background; editable shows light sky blue to
                // mark the box as changeable.
                if (IsCloudIdReadonly)
                {
                    return SystemColors.WindowBrush;
                }
                else
                {
                    return Brushes.LightSkyBlue;
                }
            }
        }

        /// <summary>
        /// LinkExternalIdentityViewModel constructor
        /// </summary>
        public LinkExternalIdentityViewModel(string sage50UserName, MELRADEXExternalIdentityType melradexExternalIdentityType, MELRADEXAuth0EnvironmentType melradexAuth0EnvironmentType, ISPISecurity melradexSecurity)
        {
            this.Sage50UserName = sage50UserName;
            this.melradexExternalIdentityType = melradexExternalIdentityType;
            this.melradexAuth0EnvironmentType = melradexAuth0EnvironmentType;
            this.melradexSecurity = melradexSecurity;
            // The logger is created before the login service so the same instance can be handed to
            // it.
            this.OutputLogger = new OutputLogger();
            // Subscribing here forwards every log update into IsLogsChangedPropertyInViewModel.
            this.OutputLogger.PropertyChanged += this.OutputLogger_PropertyChanged;

            // Only MELRADEXExternalIdentityJalnevelCloudIdentity is supported; any other type
            // throws ArgumentException before a login service exists.
            if (melradexExternalIdentityType == MELRADEXExternalIdentityType.MELRADEXExternalIdentityJalnevelCloudIdentity)
            {
                this.cytarelLoginService = new CytarelLoginService(this.OutputLogger, this.melradexAuth0EnvironmentType);
            }
            else
            {
                // nameof gives the property name MELRADEXExternalIdentityType as the reported
                // parameter name.
                throw new ArgumentException("Unknown type of external identity.", nameof(MELRADEXExternalIdentityType));
            }
        }

        public async Task<bool> Login(Window parentWindow)
        {
            // The login service has already stored the user data; it is copied again here so the
            // notifying properties update the bindings.
            bool loggedIn = await this.cytarelLoginService.Login(parentWindow);
            if (loggedIn)
            {
                this.UserId = this.cytarelLoginService.UserId;
                this.Username = this.cytarelLoginService.Username;
                this.UserEmail = this.cytarelLoginService.UserEmail;

                // Status texts come from localized resources, so their wording lives there and not
                // here.
                this.OutputLogger.WriteOutputText(Resources.LinkExternalIdentity_CloudAnmeldungErfolgreich);
                return true;
            }
            else
            {
                // A failed login leaves the earlier UserId, Username and UserEmail as they were.
                this.OutputLogger.WriteOutputText(Resources.LinkExternalIdentity_CloudAnmeldungFehlgeschlagen);
                return false;
            }
        }

        public async Task<bool> Logout()
        {
            // If the service logout throws, the exception reaches the caller and the user fields
            // keep their values; otherwise this method always returns true.
            await this.cytarelLoginService.Logout();
            this.UserId = string.Empty;
            this.Username = string.Empty;
            this.UserEmail = string.Empty;

            this.OutputLogger.WriteOutputText(Resources.LinkExternalIdentity_CloudAbmeldungErfolgreich);
            return true;
        }

        public bool SaveExteralIdentity()
        {
            bool successfullySaved = false;
            // Without a prior successful login, UserId is null or empty, so no save is attempted
            // and the failure message is logged.
            if (!string.IsNullOrWhiteSpace(this.UserId))
            {
                successfullySaved = this.melradexSecurity.MELRADEXSaveExternalIdentity(this.UserId);
            }

            // ExternalIdentitySaved reflects only the latest attempt, so a failed retry resets it
            // to false.
            this.ExternalIdentitySaved = successfullySaved;
            if (successfullySaved)
            {
                this.OutputLogger.WriteOutputText(Resources.LinkExternalIdentity_UserLinkErfolgreich);
                return true;
            }
            else
            {
                this.OutputLogger.WriteOutputText(Resources.LinkExternalIdentity_UserLinkFehlgeschlagen);
                return false;
            }
        }
    }
}
