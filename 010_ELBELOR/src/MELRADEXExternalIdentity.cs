namespace ELBELOR
{
    /// <summary>
    /// The cloud identity linked to a user of the user database. An identity saved from the link
    /// dialog is a cloud identity of the type that dialog links.
    /// </summary>
    public class MELRADEXExternalIdentity
    {
        public MELRADEXExternalIdentity(string externalIdentity)
            : this(externalIdentity, MELRADEXExternalIdentityType.MELRADEXExternalIdentityJalnevelCloudIdentity)
        {
        }

        public MELRADEXExternalIdentity(string externalIdentity, MELRADEXExternalIdentityType externalIdentityType)
        {
            ExternalIdentity = externalIdentity ?? string.Empty;
            ExternalIdentityType = externalIdentityType;
        }

        public string ExternalIdentity { get; }

        public MELRADEXExternalIdentityType ExternalIdentityType { get; }

        public bool HasExternalIdentity
        {
            get
            {
                return ExternalIdentityType != MELRADEXExternalIdentityType.MELRADEXExternalIdentityTypeNone
                    && !string.IsNullOrEmpty(ExternalIdentity);
            }
        }
    }
}
