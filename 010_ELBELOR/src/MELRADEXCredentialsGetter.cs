/*
 * Supplies login credentials from one of two sources: a per-user registry key or the frmlogin
 * dialog. IsAutoLoginEnabled and CanUseAutoLogin only read that key. GetCredentials reads it for
 * the AutoLogin source; for the LoginDialog source it shows the dialog and, when persistence is
 * allowed, rewrites the key's three values from the check box. What one dialog session stores is
 * what a later AutoLogin read returns.
 */
using System.Windows.Forms;
using Microsoft.Win32;

namespace ELBELOR
{
    /// <summary>
    /// Gets credentials from the login dialog or from the auto-login entry that the dialog's
    /// check box stores for the Windows user (user name and password hash only).
    /// </summary>
    public class MELRADEXCredentialsGetter
    {
        /// <summary>
        /// Full path including the hive, as Registry.GetValue and SetValue expect; SetValue creates
        /// the key when it does not exist yet.
        /// </summary>
        private const string AutoLoginKey = "HKEY_CURRENT_USER\\Software\\ELBELOR\\AutoLogin";

        public bool IsAutoLoginEnabled()
        {
            // GetValue returns null when the key is missing and the "0" default when only the
            // value is missing; the ?? covers the first case, and only the text "1" counts as
            // enabled.
            return (Registry.GetValue(AutoLoginKey, "Enabled", "0") ?? "0").ToString() == "1";
        }

        public bool CanUseAutoLogin()
        {
            // A value of a non-string registry type fails the as-cast and counts as missing;
            // Enabled is not consulted here.
            return !string.IsNullOrEmpty(Registry.GetValue(AutoLoginKey, "UserName", null) as string)
                && !string.IsNullOrEmpty(Registry.GetValue(AutoLoginKey, "PasswordHash", null) as string);
        }

        public ISPICredentials GetCredentials(MELRADEXCredentialsSource source, bool allowCredentialsPersistence)
        {
            var credentials = new MELRADEXCredentials();
            switch (source)
            {
                case MELRADEXCredentialsSource.AutoLogin:
                    credentials.UserName = Registry.GetValue(AutoLoginKey, "UserName", null) as string;
                    credentials.PasswordHash = Registry.GetValue(AutoLoginKey, "PasswordHash", null) as string;
                    break;
                case MELRADEXCredentialsSource.LoginDialog:
                    using (var dialog = new frmlogin())
                    {
                        // With persistence off the box is hidden and its state is never read
                        // below.
                        dialog.chkAutoLogin.Visible = allowCredentialsPersistence;
                        if (dialog.ShowDialog() != DialogResult.OK)
                        {
                            // Leaves the switch with the fresh credentials object on which nothing
                            // was set.
                            break;
                        }
                        credentials.UserName = dialog.txtname.Text;
                        credentials.SetPasswordPlainText(dialog.txtpwd.Text);
                        if (allowCredentialsPersistence)
                        {
                            bool store = dialog.chkAutoLogin.Checked;
                            // An unchecked box writes "0" and empty strings, so an earlier stored
                            // login is cleared and CanUseAutoLogin turns false.
                            Registry.SetValue(AutoLoginKey, "Enabled", store ? "1" : "0");
                            Registry.SetValue(AutoLoginKey, "UserName", store ? credentials.UserName : string.Empty);
                            Registry.SetValue(AutoLoginKey, "PasswordHash", store ? credentials.PasswordHash : string.Empty);
                        }
                    }
                    break;
            }
            return credentials;
        }
    }
}
