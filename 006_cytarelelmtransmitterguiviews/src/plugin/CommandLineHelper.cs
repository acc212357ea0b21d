/*
 * Pulls the value of one named switch out of a command-line argument array.
 */
using System;

namespace cytarel.elm.transmitter.gui.views.plugin
{
    public static class CommandLineHelper
    {
        /// <summary>
        /// Reads a switch written as /name:value or -name=value (case-insensitive); null when absent.
        /// </summary>
        public static string GetSwitch(string[] args, string name)
        {
            foreach (var arg in args ?? new string[0])
            {
                // The length test needs a prefix, the name and a separator, so "/log:" passes and
                // yields an empty string.
                if (arg.Length < name.Length + 2 || (arg[0] != '/' && arg[0] != '-')) continue;
                if (string.Compare(arg, 1, name, 0, name.Length, StringComparison.OrdinalIgnoreCase) != 0) continue;
                // Index name.Length + 1 is just past the name, e.g. the '=' in "-log=x".
                var sep = arg[name.Length + 1];
                if (sep == ':' || sep == '=') return arg.Substring(name.Length + 2);
            }
            return null;
        }
    }
}
