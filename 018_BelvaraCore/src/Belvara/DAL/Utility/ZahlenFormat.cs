/*
 * Formats amounts and percentages in Swiss style through one fixed NumberFormatInfo: a point as
 * decimal separator, an apostrophe as group separator, and two decimals.
 */
using System.Globalization;

namespace Belvara.DAL.Utility
{
    /// <summary>Swiss number formats of amounts (1'234.50) and percentages (8.10).</summary>
    public partial class ZahlenFormat
    {
        public ZahlenFormat()
        {
            NumberFormatInfo = new NumberFormatInfo { NumberDecimalSeparator = ".", NumberGroupSeparator = "'", NumberDecimalDigits = 2 };
        }

        public NumberFormatInfo NumberFormatInfo { get; private set; }

        public string FormatBetrag(decimal betrag)
        {
            // N2 groups thousands, so 1234.5 gives "1'234.50".
            return betrag.ToString("N2", NumberFormatInfo);
        }

        public string FormatProzent(decimal prozent)
        {
            // This pattern has no grouping, so 1234.5 gives "1234.50".
            return prozent.ToString("0.00", NumberFormatInfo);
        }
    }
}
