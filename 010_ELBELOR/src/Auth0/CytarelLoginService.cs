/*
 * Signs a user in to the cloud identity service through a LoginService built for the chosen
 * environment. It then copies the signed-in user's id, name, e-mail, raw access token and expiry
 * time into plain string properties. Login must succeed before those properties hold values, and
 * Logout clears them all to empty strings.
 */
using System;
using System.Security.AccessControl;
using System.Threading.Tasks;
using System.Windows;
using Cytarel.Center.Entities.Enums;
using Cytarel.Center.Services.Enums;
using Cytarel.Core.CytarelID;
using Cytarel.Core.CytarelID.Extensions;
using Cytarel.Core.CytarelID.Logger;
using Cytarel.Core.CytarelID.Models;
using Microsoft.Identity.Client;
using ELBELOR.Auth0;

namespace ELBELOR.Auth0
{
    public class CytarelLoginService
    {
        public string Username { get; set; }
        public string UserId { get; set; }
        public string UserEmail { get; set; }
        public string AccessToken { get; set; }
        public string ExpiredOn { get; set; }
        
        private readonly ILogger outputLogger;
        private readonly MELRADEXAuth0EnvironmentType melradexAuth0EnvironmentType;
        private readonly LoginService loginService;

        /// <summary>
        /// Test and QS resolve to the same cloud endpoints, because ToCloudEnvironment maps both to
        /// QS. The client id and redirect URI are the ones for ProductType.Suiteify.
        /// </summary>
        public CytarelLoginService(ILogger outputLogger, MELRADEXAuth0EnvironmentType melradexAuth0EnvironmentType)
        {
            this.melradexAuth0EnvironmentType = melradexAuth0EnvironmentType;
            this.outputLogger = outputLogger;
            var cloudEnvironment = melradexAuth0EnvironmentType.ToCloudEnvironment();
            var loginConfiguration = new LoginConfiguration
            {
                Instance = cloudEnvironment.GetCytarelIDInstance(),
                Domain = cloudEnvironment.GetCytarelIDDomain(),
                ClientId = cloudEnvironment.GetCytarelIDDesktopClientId(ProductType.Suiteify),
                Scope = cloudEnvironment.GetCytarelIDScope(),
                RedirectUri = cloudEnvironment.GetCytarelIDRedirectUri(ProductType.Suiteify)
            };

            // The login service writes its messages to the same logger passed in here, at
            // Microsoft.Identity.Client LogLevel.Error.
            this.loginService = new LoginService(loginConfiguration, this.outputLogger, Microsoft.Identity.Client.LogLevel.Error, false);
        }

        public async Task<bool> Login(Window parentWindow)
        {
            bool loggedin = await loginService.Login(parentWindow);
            if (loggedin)
            {
                this.UserId = loginService.UserId;
                this.Username = loginService.UserName;
                this.UserEmail = loginService.UserEmail;
                // If loginService.AccessToken is null, the null-conditional chain stops there, so
                // AccessToken and ExpiredOn become null instead of throwing.
                this.AccessToken = loginService.AccessToken?.RawToken.FromSecureString();
                // Expiry is shown in local time as day.month.year with 24-hour
                // hours:minutes:seconds.
                this.ExpiredOn = loginService.AccessToken?.ExpiresOn.DateTime.ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss");
                return true;
            }
            else
            {
                return false;
            }
        }

        public async Task Logout()
        {
            await loginService.Logout();
            this.UserId = string.Empty;
            this.Username = string.Empty;
            this.UserEmail = string.Empty;
            this.AccessToken = string.Empty;
            this.ExpiredOn = string.Empty;
        }
    }
}
