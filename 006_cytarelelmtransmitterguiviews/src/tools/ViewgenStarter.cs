/*
 * Chooses a Viewgen report plugin for an institution type and runs Viewgen.exe, which must sit
 * beside the running executable, to turn an input file into a PDF of the same name in the same
 * folder. Instance creates one shared starter on first use behind the IViewgenStarter interface.
 * GenerateReport blocks until the tool exits and then returns the computed PDF path.
 */
using System;
using System.Diagnostics;
using System.IO;

using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.tools;

namespace cytarel.elm.transmitter.gui.views.tools {
    public class ViewgenStarter : IViewgenStarter {
        /// <summary>
        /// Protected, so a derived type can assign a different IViewgenStarter before Instance is
        /// first read.
        /// </summary>
        protected static IViewgenStarter _instance;
        public static IViewgenStarter Instance {
            get {
                if (_instance == null) {
                    _instance = new ViewgenStarter();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Null becomes an empty string, and a value with a space is wrapped in double quotes so it
        /// stays a single argument. For example, C:\My Files\a.xml becomes "C:\My Files\a.xml",
        /// while C:\data\a.xml passes through unchanged.
        /// </summary>
        static string EscapeParameter(string path) {
            path = path ?? "";
            if (path.Contains(" ")) {
                path = "\"" + path + "\"";
            }
            return path;
        }

        /// <summary>
        /// FAK and FAK_ZG share FakReport. UVG maps to UvgReport, UVGZ to UvgzReport. Any unlisted
        /// type falls back to AhvProofOfInsuranceReport.
        /// </summary>
        public static ViewgenPluginName GetPluginName(ElmDetail.InstitutionType institutionType) {
            if (institutionType == ElmDetail.InstitutionType.AHV) {
                return ViewgenPluginName.AhvReport;
            }
            if (institutionType == ElmDetail.InstitutionType.FAK) {
                return ViewgenPluginName.FakReport;
            }
            if (institutionType == ElmDetail.InstitutionType.KTG) {
                return ViewgenPluginName.KtgReport;
            }
            if (institutionType == ElmDetail.InstitutionType.QST) {
                return ViewgenPluginName.QstReport;
            }
            if (institutionType == ElmDetail.InstitutionType.Statistik) {
                return ViewgenPluginName.StatisticReport;
            }
            if (institutionType == ElmDetail.InstitutionType.TAX_ACCOUNTING) {
                return ViewgenPluginName.TaxAccountingReport;
            }
            if (institutionType == ElmDetail.InstitutionType.UVG) {
                return ViewgenPluginName.UvgReport;
            }
            if (institutionType == ElmDetail.InstitutionType.UVGZ) {
                return ViewgenPluginName.UvgzReport;
            }
            if (institutionType == ElmDetail.InstitutionType.FAK_ZG) {
                return ViewgenPluginName.FakReport;
            }
            if (institutionType == ElmDetail.InstitutionType.TXB) {
                return ViewgenPluginName.TxbReport;
            }
            return ViewgenPluginName.AhvProofOfInsuranceReport;
        }

        #region IViewgenStarter Members 

        public string GenerateReport(string path, ViewgenPluginName pluginName) {
            // Uses the directory of the running executable, not the process's current directory,
            // so Viewgen.exe is found no matter where the application was started from.
            var currentDirectory = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);

            var resultFile = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path)) + ".pdf";

            // The enum value is formatted by its member name, so -p receives text such as
            // FakReport.
            string argument = string.Format(" -p {0} -x {1} -f {2}", pluginName, EscapeParameter(path), EscapeParameter(resultFile));

            // The window is hidden unless IsIntern is true, and WaitForExit holds the calling
            // thread until Viewgen finishes.
            Process.Start(new ProcessStartInfo(Path.Combine(currentDirectory, "Viewgen.exe"), argument) { UseShellExecute = false, CreateNoWindow = !Tools.IsIntern, WorkingDirectory = currentDirectory }).WaitForExit();

            return resultFile;
        }

        #endregion 

    }
}
