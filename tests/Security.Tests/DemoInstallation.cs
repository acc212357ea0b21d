/*
 * Builds a throwaway installation in a unique temp folder. It copies the demo licence files, loads
 * the demo security config, sets its LicenceSource to the copied folder and saves it under the
 * Data\Config path. It then sets the process's ProgramData variable to the folder, and Dispose
 * deletes the whole folder.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>
    /// Installs the shipped demo (010_ELBELOR/Demo) into a fresh ProgramData folder, as a setup
    /// does: the configuration under Sage\Data\Config, pointing at a copy of the licence folder.
    /// </summary>
    internal sealed class DemoInstallation : IDisposable
    {
        public DemoInstallation()
        {
            string demo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Demo");
            Folder = Path.Combine(Path.GetTempPath(), "elbelor-" + Guid.NewGuid().ToString("N"));
            LicenceFolder = Path.Combine(Folder, "Licence");
            string configFolder = Path.Combine(Folder, "Sage", "Data", "Config");
            Directory.CreateDirectory(LicenceFolder);
            Directory.CreateDirectory(configFolder);
            foreach (string file in Directory.GetFiles(Path.Combine(demo, "Licence")))
            {
                File.Copy(file, Path.Combine(LicenceFolder, Path.GetFileName(file)));
            }
            var config = new XmlDocument();
            // LicenceSource must be rewritten to the copy, because the shipped config points
            // elsewhere.
            config.Load(Path.Combine(demo, "Config", "MELRADEXSecurity.config"));
            config.SelectSingleNode("/MELRADEXSecurity/LicenceSource").InnerText = LicenceFolder;
            ConfigPath = Path.Combine(configFolder, "MELRADEXSecurity.config");
            config.Save(ConfigPath);
            // ProgramData is process-wide, which is why the assembly turns off parallel test runs.
            Environment.SetEnvironmentVariable("ProgramData", Folder);
        }

        public string Folder { get; }

        public string LicenceFolder { get; }

        public string ConfigPath { get; }

        /// <summary>
        /// Reloads the saved file on each read and returns the RSAKeyValue element's outer XML,
        /// tags included.
        /// </summary>
        public string RsaKey
        {
            get
            {
                var config = new XmlDocument();
                config.Load(ConfigPath);
                return config.SelectSingleNode("/MELRADEXSecurity/RSAKeyValue").OuterXml;
            }
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
