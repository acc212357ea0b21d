/*
 * Holds one callback value that is either a string or a decimal, with Type recording which
 * property setter ran last. Setting one value leaves the other backing field untouched, so only
 * Type tells which one counts. Every SetFormatedValue overload ends in the ValueString setter, so
 * each of them turns Type into Type_String. Reporting.SendValueBack reads Type to decide which
 * value to forward.
 */
using System;
using System.Globalization;

namespace Belvara.Addin.Reporting.Helper
{
    public class CallbackValue
    {
        #region Public Methods

        
        public enum DataType
        {
            Type_String,
            Type_Zahl
        }

        /// <summary>
        /// Type is a public field, so it can be changed without going through a setter, and
        /// SendValueBack uses it as it stands.
        /// </summary>
        public DataType Type;

        private string _ValueString;

        private Decimal _ValueZahl;
        
        #endregion

        #region Constructors

        public CallbackValue()
        {
            Init();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// A new instance starts as a string value holding an empty string, with the decimal at
        /// zero.
        /// </summary>
        private void Init()
        {
            Type = DataType.Type_String;
            _ValueString = string.Empty;
            _ValueZahl = 0;
        }

        #endregion

        #region Properties

        public string ValueString
        {
            get => _ValueString;
            set
            {
                Type = DataType.Type_String;
                _ValueString = value;
            }
        }

        public Decimal ValueZahl
        {
            get => _ValueZahl;
            set
            {
                Type = DataType.Type_Zahl;
                _ValueZahl = value;
            }
        }
        #endregion

        #region PublicMethods

        public void SetFormatedValue(Decimal value, Int32 anzNachkommaStellen)
        {
            const string NachkommaStellen = "00000000000000000000";
            // For 2 places the format becomes "{0:0.00}", so 3.14159 turns into "3.14" with the
            // current culture's decimal separator. Substring throws for counts below 0 or above
            // 20.
            var          formatString     = "{0:0." + NachkommaStellen.Substring(0, anzNachkommaStellen) + "}";
            ValueString = string.Format(formatString, value);
        }

        public void SetFormatedValue(Decimal value, string formatString)
        {
            // The caller's composite format string is applied with the current culture, for
            // example "{0:N2}".
            ValueString = string.Format(formatString, value);
        }

        public void SetFormatedValue(DateTime value)
        {
            // The date follows the current culture's short date pattern. A value with an
            // unspecified Kind is shown as is, without conversion to local time.
            var cultureInfo = CultureInfo.CurrentCulture;
            var dpLocale    = cultureInfo.DateTimeFormat.ShortDatePattern;
            ValueString = (value.Kind == DateTimeKind.Unspecified ? value : value.ToLocalTime()).ToString(dpLocale);
        }

        #endregion
    }
}
