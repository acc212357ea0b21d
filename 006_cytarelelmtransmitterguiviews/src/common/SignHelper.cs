/*
 * Turns a key event into a single character string by polling the live keyboard state rather than
 * reading the key the event carries. GetInputSign checks a fixed series of keys through IsKeyDown
 * and overwrites its result on every match, so the last matching check wins. The Shift block and
 * then the Ctrl+Alt block run after the plain mappings and replace them where they match. The
 * result is null when no listed key is held.
 */
using System.Threading;
using System.Windows.Input;

namespace cytarel.elm.transmitter.gui.views.common
{
    /// <summary>
    /// Hilfsklasse zum lesen von Eingaben
    /// </summary>
    internal class SignHelper
    {
        /// <summary>
        /// Überprüft, ob der Key gedrückt wurde
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns>Wurde der Key gedrückt?</returns>
        public static bool IsKeyDown(Key key)
        {
            // GetKeyStates returns flags that can combine Down with Toggled, so masking with Down
            // reports a held key whether or not its toggle state is set, for example Caps Lock.
            if ((Keyboard.GetKeyStates(key ) & KeyStates.Down) == KeyStates.Down)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gibt das entsprechende Zeichen eines KeyEvents zurück
        /// </summary>
        /// <param name="e">Events</param>
        /// <returns>Das entsprechende Zeichen</returns>
        public static string GetInputSign(KeyEventArgs e)
        {
            // Key.None returns null before any keyboard polling happens.
            if (e.Key == Key.None)
            {
                return null;
            }

            // sign stays null unless a listed key is held; each later match overwrites it, so
            // holding A and B together gives "B".
            string sign = null;
            // Letters always map to upper case; Shift is not consulted for them.
            if (IsKeyDown(Key.A)) { sign = "A"; }
            if (IsKeyDown(Key.B)) { sign = "B"; }
            if (IsKeyDown(Key.C)) { sign = "C"; }
            if (IsKeyDown(Key.D)) { sign = "D"; }
            if (IsKeyDown(Key.E)) { sign = "E"; }
            if (IsKeyDown(Key.F)) { sign = "F"; }
            if (IsKeyDown(Key.G)) { sign = "G"; }
            if (IsKeyDown(Key.H)) { sign = "H"; }
            if (IsKeyDown(Key.I)) { sign = "I"; }
            if (IsKeyDown(Key.J)) { sign = "J"; }
            if (IsKeyDown(Key.K)) { sign = "K"; }
            if (IsKeyDown(Key.L)) { sign = "L"; }
            if (IsKeyDown(Key.M)) { sign = "M"; }
            if (IsKeyDown(Key.N)) { sign = "N"; }
            if (IsKeyDown(Key.O)) { sign = "O"; }
            if (IsKeyDown(Key.P)) { sign = "P"; }
            if (IsKeyDown(Key.Q)) { sign = "Q"; }
            if (IsKeyDown(Key.R)) { sign = "R"; }
            if (IsKeyDown(Key.S)) { sign = "S"; }
            if (IsKeyDown(Key.T)) { sign = "T"; }
            if (IsKeyDown(Key.U)) { sign = "U"; }
            if (IsKeyDown(Key.V)) { sign = "V"; }
            if (IsKeyDown(Key.W)) { sign = "W"; }
            if (IsKeyDown(Key.X)) { sign = "X"; }
            if (IsKeyDown(Key.Y)) { sign = "Y"; }
            if (IsKeyDown(Key.Z)) { sign = "Z"; }
            if (IsKeyDown(Key.Multiply)) { sign = "*"; }
            if (IsKeyDown(Key.Space)) { sign = " "; }
            // The number row and the numeric keypad yield the same digit here; only number-row
            // keys are remapped in the modifier blocks below.
            if (IsKeyDown(Key.NumPad0) || IsKeyDown(Key.D0)) { sign = "0"; }
            if (IsKeyDown(Key.NumPad1) || IsKeyDown(Key.D1)) { sign = "1"; }
            if (IsKeyDown(Key.NumPad2) || IsKeyDown(Key.D2)) { sign = "2"; }
            if (IsKeyDown(Key.NumPad3) || IsKeyDown(Key.D3)) { sign = "3"; }
            if (IsKeyDown(Key.NumPad4) || IsKeyDown(Key.D4)) { sign = "4"; }
            if (IsKeyDown(Key.NumPad5) || IsKeyDown(Key.D5)) { sign = "5"; }
            if (IsKeyDown(Key.NumPad6) || IsKeyDown(Key.D6)) { sign = "6"; }
            if (IsKeyDown(Key.NumPad7) || IsKeyDown(Key.D7)) { sign = "7"; }
            if (IsKeyDown(Key.NumPad8) || IsKeyDown(Key.D8)) { sign = "8"; }
            if (IsKeyDown(Key.NumPad9) || IsKeyDown(Key.D9)) { sign = "9"; }
            if (IsKeyDown(Key.Subtract)) { sign = "-"; }
            if (IsKeyDown(Key.Add)) { sign = "+"; }
            // Key.Divide yields a forward slash.
            if (IsKeyDown(Key.Divide)) { sign = "/"; }
            if (IsKeyDown(Key.Oem1)) { sign = "ü"; }
            if (IsKeyDown(Key.Oem3)) { sign = "¨"; }
            if (IsKeyDown(Key.Oem7)) { sign = "ö"; }
            if (IsKeyDown(Key.Oem5)) { sign = "ä"; }
            if (IsKeyDown(Key.Oem8)) { sign = "$"; }
            if (IsKeyDown(Key.OemComma)) { sign = ","; }
            if (IsKeyDown(Key.OemPeriod)) { sign = "."; }
            if (IsKeyDown(Key.OemMinus)) { sign = "-"; }
            if (IsKeyDown(Key.Oem2)) { sign = "§"; }
            if (IsKeyDown(Key.Oem102)) { sign = "<"; }
            // The separator comes from the current thread's culture, so the same key gives "."
            // under en-US and "," under de-DE.
            if (IsKeyDown(Key.Decimal)) { sign = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator; }

            // Keyboard.Modifiers is read at call time, not from the event, so the result depends
            // on what is held when this runs.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                if (IsKeyDown(Key.Oem4)) { sign = "?"; }
                if (IsKeyDown(Key.Oem6)) { sign = "`"; }
                if (IsKeyDown(Key.Oem1)) { sign = "è"; }
                if (IsKeyDown(Key.Oem3)) { sign = "!"; }
                if (IsKeyDown(Key.Oem7)) { sign = "é"; }
                if (IsKeyDown(Key.Oem5)) { sign = "à"; }
                if (IsKeyDown(Key.Oem8)) { sign = "£"; }
                if (IsKeyDown(Key.OemComma)) { sign = ";"; }
                if (IsKeyDown(Key.OemPeriod)) { sign = ":"; }
                if (IsKeyDown(Key.OemMinus)) { sign = "_"; }
                if (IsKeyDown(Key.Oem2)) { sign = "°"; }
                if (IsKeyDown(Key.Oem102)) { sign = ">"; }

                // Only number-row keys are remapped, so Shift+D1 replaces "1" with "+", while
                // Shift+NumPad1 alone still gives "1".
                if (IsKeyDown(Key.D0)) { sign = "="; }
                if (IsKeyDown(Key.D1)) { sign = "+"; }
                if (IsKeyDown(Key.D2)) { sign = "\""; }
                if (IsKeyDown(Key.D3)) { sign = "*"; }
                if (IsKeyDown(Key.D4)) { sign = "ç"; }
                if (IsKeyDown(Key.D5)) { sign = "%"; }
                if (IsKeyDown(Key.D6)) { sign = "&"; }
                if (IsKeyDown(Key.D7)) { sign = "/"; }
                if (IsKeyDown(Key.D8)) { sign = "("; }
                if (IsKeyDown(Key.D9)) { sign = ")"; }
            }

            // Both Ctrl and Alt must be held; on Windows, AltGr is reported as Ctrl+Alt, so this
            // block covers AltGr combinations. Shift is not excluded, so with Shift+Ctrl+Alt this
            // block overrides the Shift mapping for any key listed in both.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
            {
                if (IsKeyDown(Key.Oem4)) { sign = "´"; }
                if (IsKeyDown(Key.Oem6)) { sign = ""; }
                if (IsKeyDown(Key.Oem1)) { sign = "["; }
                if (IsKeyDown(Key.Oem3)) { sign = "]"; }
                if (IsKeyDown(Key.Oem7)) { sign = ""; }
                if (IsKeyDown(Key.Oem5)) { sign = "{"; }
                if (IsKeyDown(Key.Oem8)) { sign = "}"; }
                if (IsKeyDown(Key.Oem2)) { sign = ""; }
                if (IsKeyDown(Key.Oem102)) { sign = "\\"; }
                if (IsKeyDown(Key.D0)) { sign = ""; }
                if (IsKeyDown(Key.D1)) { sign = "¦"; }
                if (IsKeyDown(Key.D2)) { sign = "@"; }
                if (IsKeyDown(Key.D3)) { sign = "#"; }
                if (IsKeyDown(Key.D4)) { sign = "°"; }
                if (IsKeyDown(Key.D5)) { sign = "§"; }
                if (IsKeyDown(Key.D6)) { sign = "¬"; }
                if (IsKeyDown(Key.D7)) { sign = "|"; }
                if (IsKeyDown(Key.D8)) { sign = "¢"; }
                if (IsKeyDown(Key.D9)) { sign = ""; }
            }

            // The value is whatever the last matching check assigned, or null if nothing matched.
            return sign;
        }
    }
}
