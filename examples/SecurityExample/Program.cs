using System;
using System.IO;
using System.Xml;
using Torrovel.Privolia.Foundation.Service;

namespace SecurityExample
{
    /// <summary>
    /// Does a product program's part at its start: takes the security service, queries the
    /// licence, prints the answer and stops when the licence is not valid.
    /// </summary>
    internal static class Program
    {
        private static int Main()
        {
            InstallDemoConfiguration();

            ISPISecurityService security = ServiceFactoryRegistry.ServiceFactory.CreateMELRADEXSecurityService();
            try
            {
                security.QueryLicenses();
                Console.WriteLine("Lizenz: {0}, gültig: {1}", security.LicenseType, security.IsLicenseValid);
                if (!security.IsLicenseValid)
                {
                    Console.WriteLine("Keine gültige Lizenz. Das Programm wird beendet.");
                    return 1;
                }
                return 0;
            }
            finally
            {
                ((IDisposable)security).Dispose();
            }
        }

        /// <summary>
        /// The setup's part: the demo configuration goes to %ProgramData%\Sage\Data\Config and
        /// points at the demo user database beside this program. Without ProgramData set, the
        /// folder ProgramData beside this program is used.
        /// </summary>
        private static void InstallDemoConfiguration()
        {
            string baseFolder = AppDomain.CurrentDomain.BaseDirectory;
            string programData = Environment.GetEnvironmentVariable("ProgramData");
            if (string.IsNullOrEmpty(programData))
            {
                programData = Path.Combine(baseFolder, "ProgramData");
                Environment.SetEnvironmentVariable("ProgramData", programData);
            }
            string configFolder = Path.Combine(programData, "Sage", "Data", "Config");
            string configPath = Path.Combine(configFolder, "MELRADEXSecurity.config");
            if (File.Exists(configPath))
            {
                return;
            }
            Directory.CreateDirectory(configFolder);
            var config = new XmlDocument();
            config.Load(Path.Combine(baseFolder, "Demo", "Config", "MELRADEXSecurity.config"));
            config.SelectSingleNode("/MELRADEXSecurity/LicenceSource").InnerText = Path.Combine(baseFolder, "Demo", "Licence");
            config.Save(configPath);
        }
    }
}
