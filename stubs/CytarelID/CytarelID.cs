// Stand-in for the Cytarel cloud sign-in library (Cytarel.Core.CytarelID and its enums): a sign-in
// service is not rebuilt. Only the members ELBELOR calls; Login answers "not signed in" because no
// identity provider is reachable from here, so the link dialog stays in its signed-out state.
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using Cytarel.Center.Entities.Enums;
using Cytarel.Center.Services.Enums;
using Cytarel.Core.CytarelID.Logger;
using Cytarel.Core.CytarelID.Models;

namespace Cytarel.Center.Services.Enums
{
    public enum CloudEnvironment
    {
        QS,
        Production,
    }
}

namespace Cytarel.Center.Entities.Enums
{
    public enum ProductType
    {
        Suiteify,
    }
}

namespace Cytarel.Core.CytarelID.Logger
{
    public interface ILogger
    {
        void WriteOutputText(string text);
    }
}

namespace Cytarel.Core.CytarelID.Models
{
    public class LoginConfiguration
    {
        public string Instance { get; set; }
        public string Domain { get; set; }
        public string ClientId { get; set; }
        public string Scope { get; set; }
        public string RedirectUri { get; set; }
    }

    public class AccessToken
    {
        public SecureString RawToken { get; set; }
        public DateTimeOffset ExpiresOn { get; set; }
    }
}

namespace Cytarel.Core.CytarelID.Extensions
{
    /// <summary>
    /// The sign-in settings of an environment; no provider is configured in the stand-in.
    /// </summary>
    public static class CytarelIDExtensions
    {
        public static string GetCytarelIDInstance(this CloudEnvironment environment) => string.Empty;
        public static string GetCytarelIDDomain(this CloudEnvironment environment) => string.Empty;
        public static string GetCytarelIDScope(this CloudEnvironment environment) => string.Empty;
        public static string GetCytarelIDDesktopClientId(this CloudEnvironment environment, ProductType productType) => string.Empty;
        public static string GetCytarelIDRedirectUri(this CloudEnvironment environment, ProductType productType) => string.Empty;

        public static string FromSecureString(this SecureString value)
        {
            IntPtr ptr = Marshal.SecureStringToGlobalAllocUnicode(value);
            try
            {
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}

namespace Cytarel.Core.CytarelID
{
    public class LoginService
    {
        private readonly LoginConfiguration configuration;
        private readonly ILogger logger;

        public LoginService(LoginConfiguration configuration, ILogger logger, Microsoft.Identity.Client.LogLevel logLevel, bool enablePiiLogging)
        {
            this.configuration = configuration;
            this.logger = logger;
        }

        public string UserId { get; private set; }
        public string UserName { get; private set; }
        public string UserEmail { get; private set; }
        public AccessToken AccessToken { get; private set; }

        public Task<bool> Login(Window parentWindow)
        {
            logger?.WriteOutputText("Cloud sign-in service not available.");
            return Task.FromResult(false);
        }

        public Task Logout()
        {
            UserId = UserName = UserEmail = null;
            AccessToken = null;
            return Task.CompletedTask;
        }
    }
}
