/*
 * Offers a lazily cached flag read from the IsIntern application setting, and a helper that starts
 * an existing file or directory path. The helper returns silently when the path does not exist and
 * shows any exception in a message box. ViewgenStarter reads IsIntern to decide whether the
 * external tool's window is shown.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Windows;

using cytarel.elm.data.common;

using cytarel.elm.transmitter.gui.views.Properties;
using cytarel.elm.transmitter.gui.views.tools;

namespace cytarel.elm.transmitter.gui.views.tools {
    public class Tools {
        /// <summary>
        /// Stays null until IsIntern is first read, then holds the parsed setting for the rest of
        /// the process, so later edits to the configuration are not seen.
        /// </summary>
        static bool? _isIntern;
        public static bool IsIntern {
            get {
                if (!_isIntern.HasValue) {
                    var val = GetIsIntern();
                    _isIntern = val;
                }
                return _isIntern.Value;
            }
        }

        private static bool GetIsIntern()  {
            var result = false;
            // TryParse leaves result false when the key is missing or the text is not a boolean,
            // such as "yes"; "true" in any letter case gives true.
            bool.TryParse(ConfigurationManager.AppSettings["IsIntern"], out result);
            return result;
        }

        public static void OpenPath(string path, bool isDirectory) {
            try {
                if (isDirectory) {
                    if (!Directory.Exists(path)) {
                        return;
                    }
                } else {
                    if (!File.Exists(path)) {
                        return;
                    }
                }
                // Reached only after the matching existence check passed; the path itself is
                // handed to Process.Start as the target.
                Process.Start(path);
            } catch (Exception ex) {
                MessageBoxExt.Show(ex);
            }
        }
    }
}
