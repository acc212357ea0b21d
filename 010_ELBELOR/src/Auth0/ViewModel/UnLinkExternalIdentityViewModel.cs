using System.Runtime.CompilerServices;

namespace ELBELOR.Auth0.ViewModel
{
    /// <summary>
    /// UnLink external identity viewmodel.
    /// </summary>
    public class UnLinkExternalIdentityViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the linked identity shown in the dialog; it becomes empty after a successful
        /// delete.
        /// </summary>
        private string externalIdentity;
        private readonly ISPISecurity melradexSecurity;
        private readonly MELRADEXExternalIdentityType melradexExternalIdentityType;

        /// <summary>
        /// Event for raising property changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises property change event.
        /// </summary>
        /// <param name="name">The name of property which should raise the changed.</param>
        private void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Gets or sets the user name of current Sage 50 user.
        /// </summary>
        public string Sage50UserName { get; set; }

        /// <summary>
        /// Gets or sets the external identity.
        /// </summary>
        public string ExternalIdentity
        {
            get
            {
                return this.externalIdentity;
            }
            set
            {
                this.externalIdentity = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the value indicating if external identity was deleted.
        /// </summary>
        public bool ExternalIdentityDeleted { get; set; }

        /// <summary>
        /// UnLinkExternalIdentityViewModel constructor
        /// </summary>
        public UnLinkExternalIdentityViewModel(string sage50UserName, MELRADEXExternalIdentity melradexExternalId, ISPISecurity melradexSecurity)
        {
            this.Sage50UserName = sage50UserName;
            // melradexExternalId must not be null, or reading its members throws
            // NullReferenceException.
            this.ExternalIdentity = melradexExternalId.ExternalIdentity;
            this.melradexExternalIdentityType = melradexExternalId.ExternalIdentityType;
            this.melradexSecurity = melradexSecurity;
        }

        public bool DeleteExteralIdentity()
        {
            bool successfullyDeleted = false;
            // When no identity is shown, nothing is deleted and the method returns false.
            if (!string.IsNullOrWhiteSpace(this.ExternalIdentity))
            {
                // The call takes no argument, so melradexSecurity decides which link is removed, not
                // the value of ExternalIdentity.
                successfullyDeleted = this.melradexSecurity.MELRADEXDeleteExternalIdentity();
            }

            // Set on every call, so a later failure overwrites an earlier success.
            this.ExternalIdentityDeleted = successfullyDeleted;
            if (successfullyDeleted)
            {
                // Clearing the property raises PropertyChanged, so the Cloud-ID box empties and
                // the view then disables the button.
                this.ExternalIdentity = string.Empty;
            }

            return successfullyDeleted;
        }
    }
}
