using System;
using System.Collections.Generic;
using System.IO;

namespace WinLohnBrowser
{
    /// <summary>
    /// Options of the salary declaration (ELM) start: -E opens the declaration dialog instead of
    /// the payment export; -P k1;k2 selects persons by key, -PV/-PB and -NV/-NB limit personnel
    /// number and name, -D with -MV/-MB limits the salary certificate to months, -DEBUG file writes
    /// the AHV checks to a file.
    /// </summary>
    internal static partial class Program
    {
        public static List<int> m_PersFilterKeys = null;
        public static string m_PersNrVon = null;
        public static string m_PersNrBis = null;
        public static string m_PersNameVon = null;
        public static string m_PersNameBis = null;
        public static int m_PersMonatVon = 1;
        public static int m_PersMonatBis = 12;
        public static bool m_DirrektDruck = false;
        public static bool m_DebugELM = false;
        public static int m_DebugELMCounter = 0;
        public static StreamWriter m_StreamWriter = null;

        /// <summary>
        /// Reads the ELM options; true when -E asks for the declaration dialog.
        /// </summary>
        internal static bool ReadElmSettings(string[] args)
        {
            bool elm = false;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "-E": elm = true; break;
                    case "-D": m_DirrektDruck = true; break;
                    case "-P":
                        m_PersFilterKeys = new List<int>();
                        foreach (string key in (value ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                            m_PersFilterKeys.Add(Convert.ToInt32(key));
                        i++;
                        break;
                    case "-PV": m_PersNrVon = value; i++; break;
                    case "-PB": m_PersNrBis = value; i++; break;
                    case "-NV": m_PersNameVon = value; i++; break;
                    case "-NB": m_PersNameBis = value; i++; break;
                    case "-MV": m_PersMonatVon = Convert.ToInt32(value); i++; break;
                    case "-MB": m_PersMonatBis = Convert.ToInt32(value); i++; break;
                    case "-DEBUG":
                        m_DebugELM = true;
                        m_StreamWriter = new StreamWriter(value, true) { AutoFlush = true };
                        i++;
                        break;
                }
            }
            return elm;
        }
    }
}
