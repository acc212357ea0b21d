namespace ELBELOR.Properties
{
    /// <summary>
    /// Texts of the component (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("ELBELOR.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string ExternalIdentityLinkFailed_AlreadyLinked => ResourceManager.GetString("ExternalIdentityLinkFailed_AlreadyLinked", Culture);
        internal static string ExternalIdentityLinkFailed_Title => ResourceManager.GetString("ExternalIdentityLinkFailed_Title", Culture);
        internal static string LinkExternalIdentity_CloudAnmeldungErfolgreich => ResourceManager.GetString("LinkExternalIdentity_CloudAnmeldungErfolgreich", Culture);
        internal static string LinkExternalIdentity_CloudAnmeldungFehlgeschlagen => ResourceManager.GetString("LinkExternalIdentity_CloudAnmeldungFehlgeschlagen", Culture);
        internal static string LinkExternalIdentity_CloudAbmeldungErfolgreich => ResourceManager.GetString("LinkExternalIdentity_CloudAbmeldungErfolgreich", Culture);
        internal static string LinkExternalIdentity_UserLinkErfolgreich => ResourceManager.GetString("LinkExternalIdentity_UserLinkErfolgreich", Culture);
        internal static string LinkExternalIdentity_UserLinkFehlgeschlagen => ResourceManager.GetString("LinkExternalIdentity_UserLinkFehlgeschlagen", Culture);
    }
}
