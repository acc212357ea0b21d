using System;
using System.Security.Cryptography;
using System.Text;

namespace ELBELOR
{
    /// <summary>
    /// User name and password hash; the plain password is never kept.
    /// </summary>
    public class MELRADEXCredentials : ISPICredentials
    {
        public bool IsEmpty
        {
            get { return UserName == null && PasswordHash == null; }
        }

        public string UserName { get; set; }

        public string PasswordHash { get; set; }

        public void SetPasswordPlainText(string password)
        {
            PasswordHash = ComputeHash(password);
        }

        /// <summary>
        /// SHA-256 of the UTF-16 password, as Base64.
        /// </summary>
        public static string ComputeHash(string password)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.Unicode.GetBytes(password ?? string.Empty)));
            }
        }

        /// <summary>
        /// Auto-login without stored credentials still goes on as a login attempt, which then
        /// fails for the empty user name.
        /// </summary>
        public static void MakeCredentialsNonEmpty(MELRADEXCredentials credentials)
        {
            credentials.UserName = credentials.UserName ?? string.Empty;
            credentials.PasswordHash = credentials.PasswordHash ?? string.Empty;
        }
    }
}
