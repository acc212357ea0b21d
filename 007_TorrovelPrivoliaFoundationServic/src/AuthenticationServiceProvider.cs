namespace Torrovel.Privolia.Foundation.Service
{
    /// <summary>
    /// Keeps the security service it was built with; the parameterless form has none.
    /// </summary>
    internal class AuthenticationServiceProvider : IAuthenticationService
    {
        public AuthenticationServiceProvider()
        {
        }

        public AuthenticationServiceProvider(ISPISecurityService melradexSecurityService)
        {
            this.melradexSecurityService = melradexSecurityService;
        }

        private readonly ISPISecurityService melradexSecurityService;
    }
}
