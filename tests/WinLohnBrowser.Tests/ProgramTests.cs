/*
 * Checks how Program.ReadSettings reads command-line flags and the person filter stored in the
 * user registry, and how ISO20022.IsSelected uses that filter; the finally block removes the
 * registry key and resets the static fields.
 */
using Microsoft.Win32;
using Xunit;

namespace WinLohnBrowser.Tests
{
    [Collection("WinLohnBrowser")]
    public class ProgramTests
    {
        [Fact]
        public void ReadSettings_TakesFlagValuesSkipsUnknownArgumentsAndKeepsDefaultForTrailingFlag()
        {
            Program.m_Konto = 1;
            // "stray" and the unknown "-X" with its value are skipped, "-K 3" sets the account,
            // and the trailing "-K" has no value, so 3 is kept.
            Program.ReadSettings(new[] { "stray", "-M", "/daten/mandant", "-C", "/daten/common", "-L", "D", "-X", "ignored", "-K", "3", "-K" });
            Assert.Equal("/daten/mandant", Program.m_MandantDir);
            Assert.Equal("/daten/common", Program.m_CommonDir);
            Assert.Equal(3, Program.m_Konto);
            Assert.Equal("Cytarel ONE 50 Lohn/", Program.m_SoftwareName);
        }

        [Fact]
        public void ReadSettings_ReadsPersonFilterFromTheLanguagesSettingsKey()
        {
            // With "-L F" the settings are read from this French-language key.
            const string fr = "Software\\BELVARA Software\\GestionDesSalaires\\Settings";
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(fr))
                key.SetValue("PSortFilterPersKeys", "1;3");
            try
            {
                Program.ReadSettings(new[] { "-L", "F" });
                // The stored "1;3" gets a leading ";", and IsSelected then accepts 3 but not 2.
                Assert.Equal(";1;3", Program.m_FilterKeys);
                Assert.True(ISO20022.IsSelected(3));
                Assert.False(ISO20022.IsSelected(2));

                // A filter of only ";" selects everyone.
                Program.m_FilterKeys = ";";
                Assert.True(ISO20022.IsSelected(2));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree("Software\\BELVARA Software\\GestionDesSalaires");
                Program.m_Language = "D";
                Program.m_FilterKeys = ";";
            }
        }
    }
}
