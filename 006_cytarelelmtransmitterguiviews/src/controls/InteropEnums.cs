/*
 * Declares two format selectors: date and time layouts named by their pattern letters, and numeric
 * layouts whose trailing comments show the digit and separator shape.
 */
namespace cytarel.elm.transmitter.gui.views.controls
{
    public enum DateTimeFormat
    {
        /// <summary>
        /// ddMMyy has the value zero, so an unset DateTimeFormat field defaults to it.
        /// </summary>
        ddMMyy,
        ddMMyyHHmmSS,
        ddMMyyyy,
        ddMMyyyyHHmmSS,
        MMMMyyyy,
        yyyy
    };

    public enum NumericFormatType
    {
        /// <summary>
        /// None has the value zero, so an unset NumericFormatType field means no format.
        /// </summary>
        None,
        Decimal,            //0.00
        DecimalSeparated,   //0,00
        LongDecimal,        //00000.00
        MiddleDecimal,      //0000.00
        LongDecimalSeparated,   //0'000.00
        MiddleLongDecimalSeparated, //00'000.00
        LongInteger,        //00000
        Integer,            //0000
        ShortInteger,       //00
        IntegerSeparated,   //0'000
        KryptoWaehrung,     //0,00000000
        VeryShortInteger,   //0
    };
}
