/*
 * Exercises the user security service on a demo installation. It covers loading the user database,
 * login, rights from per-user rights files, the user list and product names from GetInfo,
 * auto-login from registry values, and external identities. xUnit creates the class once per test,
 * so each test gets its own DemoInstallation, and Dispose releases it afterwards. Each
 * LoadUserDatabase call reads the files anew, which is how tests see what an earlier object saved.
 */
using System;
using System.IO;
using System.Xml;
using ELBELOR;
using Microsoft.Win32;
using Torrovel.Privolia.Foundation.Service;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Behind the licence check: the user database as 007 loads it, login, rights and the
    /// external identities of the demo users.
    /// </summary>
    public class UserSecurityTests : IDisposable
    {
        /// <summary>
        /// Right identifiers as the rights checks take them; the demo user is expected to hold the
        /// first and third, not the second.
        /// </summary>
        private const string StartRight = "{AF90352A-9BA3-42AD-8A45-96EA6BAF7D01}";
        private const string ManageUsersRight = "{8D4A1F90-2E6C-4B7D-9F03-6C1E2A5B8D33}";
        private const string FreeComponent = "{6F1E2B1A-0C55-4A8E-9D43-5A1C3B0E7F01}";

        private readonly DemoInstallation demo = new DemoInstallation();

        public void Dispose()
        {
            demo.Dispose();
        }

        /// <summary>
        /// Creates a fresh service through the factory registry, loads the user database and
        /// returns the service's security object.
        /// </summary>
        private static ISPISecurity LoadUserDatabase()
        {
            ISPISecurityService service = ServiceFactoryRegistry.ServiceFactory.CreateMELRADEXSecurityService();
            service.LoadUserdatabase();
            return service.MELRADEXSecurityObject;
        }

        [Fact]
        public void ADemoUserLogsInAndHasOnlyTheGrantedRights()
        {
            ISPISecurity security = LoadUserDatabase();

            // The login returns the user's id as a string, empty on refusal; "2" is also the name
            // of Demo's rights file, 2.Lic. The lower-case "demo" still maps to the user Demo.
            Assert.Equal("2", security.MELRADEXLogin("", "demo", "demo", MELRADEXApplication.Rewe, false));
            Assert.Equal("Demo", security.MELRADEXAuthorizationUserName);
            Assert.True(security.MELRADEXHasRights(StartRight));
            Assert.False(security.MELRADEXHasRights(ManageUsersRight));
            Assert.True(security.MELRADEXHasRights(FreeComponent));
            // After a successful login, GetInfo(-1, -1, -1) gives "Demo@demo"; after a refused one
            // it gives "".
            Assert.Equal("Demo@demo", security.MELRADEXGetInfo(-1, -1, -1));
        }

        /// <summary>
        /// The three cases are a wrong password, a disabled user and a name not in the database.
        /// </summary>
        [Theory]
        [InlineData("Demo", "falsch")]
        [InlineData("Alt", "alt")]
        [InlineData("Niemand", "x")]
        public void WrongPasswordDisabledOrUnknownUserIsRefused(string user, string password)
        {
            ISPISecurity security = LoadUserDatabase();

            Assert.Equal("", security.MELRADEXLogin("", user, password, MELRADEXApplication.Rewe, false));
            Assert.Equal("", security.MELRADEXGetInfo(-1, -1, -1));
        }

        [Fact]
        public void AGroupMemberGetsTheRightsOfTheGroup()
        {
            ISPISecurity security = LoadUserDatabase();

            // Revisor, id 3, is expected to get the start right from its group while the other
            // right stays denied.
            Assert.Equal("3", security.MELRADEXLogin("", "Revisor", "revisor", MELRADEXApplication.Rewe, false));
            Assert.True(security.MELRADEXHasRights(StartRight));
            Assert.False(security.MELRADEXHasRights("{3C2E8F44-7B1D-4E0A-A2C9-0D6B5E9F1A22}"));
        }

        [Fact]
        public void AUserWithoutARightsFileHasNoRights()
        {
            // Deleting Demo's rights file before loading: the login still succeeds but carries no
            // rights.
            File.Delete(Path.Combine(demo.LicenceFolder, "2.Lic"));
            ISPISecurity security = LoadUserDatabase();

            Assert.Equal("2", security.MELRADEXLogin("", "Demo", "demo", MELRADEXApplication.Rewe, false));
            Assert.False(security.MELRADEXHasRights(StartRight));
        }

        [Fact]
        public void ALaterLoginDoesNotKeepTheRightsOfTheUserBefore()
        {
            ISPISecurity security = LoadUserDatabase();
            // Admin holds the right to manage users; switching to Demo on the same object must
            // drop it, so rights are worked out anew at each login.
            security.MELRADEXLogin("", "Admin", "admin", MELRADEXApplication.Rewe, false);
            Assert.True(security.MELRADEXHasRights(ManageUsersRight));

            security.MELRADEXLogin("", "Demo", "demo", MELRADEXApplication.Rewe, false);

            Assert.False(security.MELRADEXHasRights(ManageUsersRight));
        }

        [Fact]
        public void AutoLoginSignsInWithTheStoredCredentialsOnly()
        {
            ISPISecurity security = LoadUserDatabase();
            // CreateSubKey opens the key if it exists; the finally block deletes the whole
            // Software\ELBELOR subtree so no stored login reaches later tests.
            using (RegistryKey autoLogin = Registry.CurrentUser.CreateSubKey("Software\\ELBELOR\\AutoLogin"))
            {
                try
                {
                    autoLogin.SetValue("Enabled", "1");
                    autoLogin.SetValue("UserName", "demo");
                    // With the hash of the right password, GetInfo(-2, 0, -1) signs in, answers
                    // "@demo/demo", and the start right then holds.
                    autoLogin.SetValue("PasswordHash", MELRADEXCredentials.ComputeHash("demo"));
                    Assert.Equal("@demo/demo", security.MELRADEXGetInfo(-2, 0, -1));
                    Assert.True(security.MELRADEXHasRights(StartRight));

                    // With the hash of a wrong password the answer changes to "~demo/", without
                    // the password part.
                    autoLogin.SetValue("PasswordHash", MELRADEXCredentials.ComputeHash("falsch"));
                    Assert.Equal("~demo/", security.MELRADEXGetInfo(-2, 0, -1));
                }
                finally
                {
                    Registry.CurrentUser.DeleteSubKeyTree("Software\\ELBELOR");
                }
            }
        }

        [Fact]
        public void GetInfoListsTheEnabledUsersAndNamesProducts()
        {
            ISPISecurity security = LoadUserDatabase();

            // Alt is missing from the tab-separated list, matching its refused login.
            Assert.Equal("Admin\tDemo\tRevisor", security.MELRADEXGetInfo(-3, 0, 0));
            // 1000: the users whose own rights file holds the start right of the accounting application.
            Assert.Equal("Admin\tDemo\tRevisor", security.MELRADEXGetInfo(-3, 1000, 0));
            // A product number such as 5 gives a name; an unknown number such as 4711 gives an
            // empty string.
            Assert.Equal("Fibu Standard", security.MELRADEXGetInfo(3, 5, 0));
            Assert.Equal("", security.MELRADEXGetInfo(3, 4711, 0));
            // A user without a rights file holds no right, as in MELRADEXHasRights.
            File.Delete(Path.Combine(demo.LicenceFolder, "3.Lic"));
            // Revisor drops out even though its group grants it the start right at login.
            Assert.Equal("Admin\tDemo", security.MELRADEXGetInfo(-3, 1000, 0));

            foreach (string id in new[] { "1", "2", "3" })
            {
                // Writes an empty rights element into all three users' files, so nobody holds the
                // start right and the list comes back empty.
                File.WriteAllText(Path.Combine(demo.LicenceFolder, id + ".Lic"), "<rgts />");
            }
            Assert.Equal("", security.MELRADEXGetInfo(-3, 1000, 0));
        }

        [Fact]
        public void ExternalIdentitiesAreFoundSavedAndDeleted()
        {
            ISPISecurity security = LoadUserDatabase();
            // The demo data links Demo to "demo-cloud-id", and the lookup works in both
            // directions.
            Assert.True(security.MELRADEXGetExternalIdentityForUserName("Demo", out string identity, out MELRADEXExternalIdentityType type));
            Assert.Equal("demo-cloud-id", identity);
            Assert.Equal(MELRADEXExternalIdentityType.MELRADEXExternalIdentityJalnevelCloudIdentity, type);
            Assert.True(security.MELRADEXGetUserNameForExternalIdentity("demo-cloud-id", out string userName));
            Assert.Equal("Demo", userName);
            Assert.False(security.MELRADEXIsUserNameLinkedWithExternalIdentity("Admin"));

            // Saving needs a logged-in user, as ExternalIdentityChangesNeedALogin shows; the
            // identity saved is Admin's.
            security.MELRADEXLogin("", "Admin", "admin", MELRADEXApplication.Rewe, false);
            // Before the save, only Demo's identity is listed.
            security.MELRADEXGetAllUserExternalIdentities(out string all);
            Assert.Equal("demo-cloud-id", all);
            Assert.True(security.MELRADEXSaveExternalIdentity("admin-cloud-id"));

            // A fresh load reads the database again and must find the new link.
            ISPISecurity reloaded = LoadUserDatabase();
            Assert.True(reloaded.MELRADEXIsUserNameLinkedWithExternalIdentity("Admin"));
            Assert.True(reloaded.MELRADEXGetUserNameForExternalIdentity("admin-cloud-id", out userName));
            Assert.Equal("Admin", userName);

            // Deleting works on the first object, still logged in as Admin; a further fresh load
            // no longer finds the link.
            Assert.True(security.MELRADEXDeleteExternalIdentity());
            Assert.False(LoadUserDatabase().MELRADEXIsUserNameLinkedWithExternalIdentity("Admin"));
        }

        [Fact]
        public void ListingTheExternalIdentitiesKeepsTheRightsOfAFirmUser()
        {
            // Opens the user database file directly, with the installation's RSA key and the
            // rights.xml in the test output folder.
            var database = new MELRADEXUserDatabase(demo.RsaKey, File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rights.xml")));
            database.LoadUserDatabase(Path.Combine(demo.LicenceFolder, "Users.Lic"));
            var user = (XmlElement)database.GetUserNode("Demo");
            // Marks Demo as a firm user with firm MAND1, whose rights reference is %USER%.Lic, and
            // adds a matching firms element two levels above the user node.
            user.SetAttribute("firmRight", "yes");
            user.InnerXml += "<firms><firm name='MAND1' enabled='yes'><rgts Ref='%USER%.Lic' /></firm></firms>";
            ((XmlElement)user.ParentNode.ParentNode).InnerXml += "<firmsElements><firmsElement enabled='yes' status='free' Application='2000' id='MAND1'>MAND1</firmsElement></firmsElements>";
            // Saving back before LoadUserDatabase lets the service read the changed database.
            database.SaveUserDatabase(Path.Combine(demo.LicenceFolder, "Users.Lic"));
            ISPISecurity security = LoadUserDatabase();
            // A login for firm MAND1 under the Auftrag application gives Demo the start right but
            // not the right to manage users.
            Assert.Equal("2", security.MELRADEXLogin("MAND1", "Demo", "demo", MELRADEXApplication.Auftrag, false));
            Assert.True(security.MELRADEXHasRights(StartRight));
            Assert.False(security.MELRADEXHasRights(ManageUsersRight));

            // Listing the identities must leave the logged-in user's rights as they were.
            security.MELRADEXGetAllUserExternalIdentities(out string all);

            Assert.Equal("demo-cloud-id", all);
            Assert.True(security.MELRADEXHasRights(StartRight));
            Assert.False(security.MELRADEXHasRights(ManageUsersRight));
        }

        [Fact]
        public void ExternalIdentityChangesNeedALogin()
        {
            ISPISecurity security = LoadUserDatabase();

            // Without a login, both changes throw InvalidOperationException instead of returning a
            // result.
            Assert.Throws<InvalidOperationException>(() => security.MELRADEXSaveExternalIdentity("x"));
            Assert.Throws<InvalidOperationException>(() => security.MELRADEXDeleteExternalIdentity());
        }
    }
}
