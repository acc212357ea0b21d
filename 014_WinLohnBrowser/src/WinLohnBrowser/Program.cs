/*
 * Starts the Windows Forms application. Command-line options and a registry value overwrite public
 * static defaults, which serve as process-wide configuration. The native engine is then
 * initialized, and one of two forms is run depending on ReadElmSettings. ReadSettings therefore
 * has to finish before any form is created.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace WinLohnBrowser
{
    internal static partial class Program
    {
        /// <summary>
        /// Defaults that stay in effect unless overridden. ReadSettings replaces m_Konto,
        /// m_MandantDir, m_CommonDir and m_Language from the arguments and m_FilterKeys from the
        /// registry.
        /// </summary>
        public static string m_MandantDir = "C:\\Test\\SageDemo16";
        public static string m_CommonDir = "C:\\Mandanten\\Common";
        public static string m_Language = "D";
        public static string m_ListenDir = "C:\\Test\\SageDemo16\\LISTEN";
        public static string m_OutputDir = "C:\\Test\\SageDemo16\\ISO20022";
        /// <summary>
        /// Stays ";" when the settings key is absent; otherwise it becomes ";" followed by the
        /// stored filter value.
        /// </summary>
        public static string m_FilterKeys = ";";
        public static int m_Konto = 1;
        public static string m_SoftwareName = "Cytarel ONE 50 Lohn/";

        public const int OPT_LISTDIR = 2;
        public const int OPT_OUTDIR = 3;
        public const int OPT_SALZAL = 6;
        public const int OPT_SPESEN = 7;

        [DllImport("CTreeISAM")]
        public static extern void WL_InitEngine();

        [STAThread]
        private static void Main(string[] args)
        {
            // Runs before ReadElmSettings, so that call sees the directories and language already
            // taken from the arguments.
            ReadSettings(args);
            bool elm = ReadElmSettings(args);

            // Called after the settings are read and before any form exists.
            WL_InitEngine();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // A true result from ReadElmSettings starts the Erstellen form; false starts ISO20022.
            Application.Run(elm ? (Form)new Erstellen() : new ISO20022());
        }

        /// <summary>
        /// Reads the command-line options and the person filter of the settings key.
        /// </summary>
        internal static void ReadSettings(string[] args)
        {
            // Each option takes the next argument as its value and advances i by two, and any
            // unknown argument advances i by one. For example, "-M D:\X -K 2" reads -M at i=0 and
            // -K at i=2, then stops at i=4. An option given last with no value keeps its default,
            // and the loop ends because i passes the array length.
            int i = 0;
            while (i < args.Length)
            {
                if (args[i] == "-K")
                {
                    if (i + 1 < args.Length)
                        m_Konto = Convert.ToInt16(args[i + 1]);
                    i += 2;
                }
                else if (args[i] == "-M")
                {
                    if (i + 1 < args.Length)
                        m_MandantDir = args[i + 1];
                    i += 2;
                }
                else if (args[i] == "-C")
                {
                    if (i + 1 < args.Length)
                        m_CommonDir = args[i + 1];
                    i += 2;
                }
                else if (args[i] == "-L")
                {
                    if (i + 1 < args.Length)
                        m_Language = args[i + 1];
                    i += 2;
                }
                else if (args[i] == "-X")
                {
                    // Assigns the same text as the default and skips the following argument
                    // without reading it.
                    m_SoftwareName = "Cytarel ONE 50 Lohn/";
                    i += 2;
                }
                else
                {
                    i++;
                }
            }

            string regPath = "Software\\BELVARA Software\\Lohnbuchhaltung\\Settings";
            // Language "F" selects a differently named key; every other language uses the first
            // path.
            if (m_Language == "F")
                regPath = "Software\\BELVARA Software\\GestionDesSalaires\\Settings";

            // OpenSubKey returns null when the key is missing, and m_FilterKeys keeps its ";"
            // default. If the key exists but the value does not, the null string concatenates to
            // just ";".
            RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regPath);
            if (key != null)
                m_FilterKeys = ";" + (string)key.GetValue("PSortFilterPersKeys");
        }
    }
}
