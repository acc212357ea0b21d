/*
 * Tests that load a user database from the licence folder of a fresh demo installation, change it
 * through its XML document, save it and load it again to check what the file kept. Load always
 * builds a new database object from rights.xml in the test output folder and the installation's
 * RsaKey. A reload therefore reads only what SaveUserDatabase wrote, never the state held in
 * memory.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using ELBELOR;
using Xunit;

namespace Security.Tests
{
    public class UserDatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets its own
        /// installation, which Dispose disposes after that test.
        /// </summary>
        private readonly DemoInstallation demo = new DemoInstallation();

        public void Dispose()
        {
            demo.Dispose();
        }

        private MELRADEXUserDatabase Load()
        {
            byte[] rightsTree = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rights.xml"));
            var database = new MELRADEXUserDatabase(demo.RsaKey, rightsTree);
            // The file name must match the one the tests save to, or a reload would not see their
            // changes.
            database.LoadUserDatabase(Path.Combine(demo.LicenceFolder, "Users.Lic"));
            return database;
        }

        [Fact]
        public void TheUserDatabaseRoundTripsThroughItsEncryptedFile()
        {
            string file = Path.Combine(demo.LicenceFolder, "Users.Lic");
            MELRADEXUserDatabase database = Load();
            Assert.NotNull(database.XmlDocument.SelectSingleNode("/Licences/Licence/rgts"));
            ((XmlElement)database.GetUserNode("Demo")).SetAttribute("enabled", "no");

            // Saving must leave a copy with the ".backup" suffix next to the file.
            database.SaveUserDatabase(file);

            Assert.True(File.Exists(file + ".backup"));
            // Reading the bytes as UTF-16 must not show a user name, so the saved content is not
            // plain Unicode XML.
            Assert.DoesNotContain("Revisor", Encoding.Unicode.GetString(File.ReadAllBytes(file)));
            MELRADEXUserDatabase reloaded = Load();
            // With enabled="no", Demo counts as absent after the reload, and only the other two
            // users are listed, in this order.
            Assert.False(reloaded.DoesUserExist("Demo"));
            Assert.Equal(new[] { "Admin", "Revisor" }, reloaded.GetAllUserNames());
            // Loading merges the rights tree without adding a second rgts node, even when the
            // saved file already has one.
            Assert.Single(reloaded.XmlDocument.SelectNodes("/Licences/Licence/rgts"));
        }

        [Fact]
        public void AnOldDatabaseIsUpgradedWithEmptyExternalIdentities()
        {
            string file = Path.Combine(demo.LicenceFolder, "Users.Lic");
            MELRADEXUserDatabase database = Load();
            // Dropping the version attribute and every externalIdentity node makes the saved file
            // look older; loading it must set version "1" and give Demo an identity of type
            // "none".
            database.XmlDocument.DocumentElement.RemoveAttribute("version");
            foreach (XmlNode node in database.XmlDocument.SelectNodes("//externalIdentity"))
            {
                node.ParentNode.RemoveChild(node);
            }
            database.SaveUserDatabase(file);

            MELRADEXUserDatabase upgraded = Load();

            Assert.Equal("1", upgraded.XmlDocument.DocumentElement.GetAttribute("version"));
            Assert.Equal("none", ((XmlElement)upgraded.GetExternalIdentityNode("Demo")).GetAttribute("type"));
        }

        [Fact]
        public void ANewerDatabaseVersionIsRejected()
        {
            string file = Path.Combine(demo.LicenceFolder, "Users.Lic");
            MELRADEXUserDatabase database = Load();
            database.XmlDocument.DocumentElement.SetAttribute("version", "2");
            database.SaveUserDatabase(file);

            // Version "2" is saved without complaint, but loading it throws ArgumentException.
            Assert.Throws<ArgumentException>(() => Load());
        }

        [Fact]
        public void AnExtensionFileAddsRightsToTheTree()
        {
            // An extension file beside Users.Lic holding one rgt element is enough for Load to
            // hang that right somewhere below the rgt with id "0".
            File.WriteAllText(Path.Combine(demo.LicenceFolder, "UsersExt.Lic"), "<rgt id=\"{11111111-2222-3333-4444-555555555555}\" />");

            MELRADEXUserDatabase database = Load();

            Assert.NotNull(database.XmlDocument.SelectSingleNode("/Licences/Licence/rgts/rgt[@id='0']//rgt[@id='{11111111-2222-3333-4444-555555555555}']"));
        }
    }
}
