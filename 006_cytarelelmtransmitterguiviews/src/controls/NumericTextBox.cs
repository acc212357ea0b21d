/*
 * Edits one decimal number in a WPF text box and keeps the text in a fixed numeric format while
 * the user types in place. OnPreviewKeyDown catches keystrokes and turns them into edits of Text:
 * overwriting a digit, appending before the decimal separator, or removing digits. ValidateInput
 * then parses Text back and assigns Value. The Value setter is the hub: it fits the number to the
 * format, syncs the SelectedValue and SelectedNullableValue dependency properties, rewrites Text
 * and, when the result differs from the request, pushes it to the binding sources. Caret positions
 * are saved and restored as a distance from the right end, because reformatting can change the
 * text length on the left. Copy, paste and cut go through class command bindings registered in the
 * static constructor.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.controls
{
    /// <summary>
    /// Content written between the element's XAML tags is assigned to SelectedValue.
    /// </summary>
    [ContentProperty("SelectedValue")]
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Lets the Loaded handler do its work once, since WPF can raise Loaded more than once for
        /// the same element.
        /// </summary>
        private bool _isLoaded;

        /// <summary>
        /// When true and the bound value is null, the box shows an empty string instead of the
        /// formatted zero, and clearing the whole text sets the nullable value back to null.
        /// </summary>
        public bool DisplayEmptyStringWhenNull { get; set; }

        /// <summary>
        /// Two-way bindable decimal view of Value; a change from the binding source is fed into the
        /// Value setter, which reformats the text.
        /// </summary>
        public decimal SelectedValue
        {
            get { return (decimal) GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register("SelectedValue", typeof (decimal), typeof (NumericTextBox),
                                        new FrameworkPropertyMetadata(new decimal(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedValuePropertyChanged,
                                            CoerceSelectedValue));

        private static void OnSelectedValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericTextBox = d as NumericTextBox;
            if (numericTextBox != null)
                numericTextBox.OnSelectedValueChanged((decimal)e.NewValue);
        }

        /// <summary>
        /// When the change started inside the Value setter, the _isSettingValue guard makes this
        /// assignment return at once, so the two properties do not update each other in a loop.
        /// </summary>
        private void OnSelectedValueChanged(decimal newValue)
        {
            Value = newValue;
        }

        private static object CoerceSelectedValue(DependencyObject d, object value)
        {
            return value ?? 0.0;
        }

        /// <summary>
        /// Nullable counterpart of SelectedValue. Null is kept as Value 0 plus the
        /// BindedValueIsNull flag, so the same editing code serves both properties.
        /// </summary>
        public decimal? SelectedNullableValue
        {
            get { return (decimal?)GetValue(SelectedNullableValueProperty); }
            set { SetValue(SelectedNullableValueProperty, value); }
        }
        public static readonly DependencyProperty SelectedNullableValueProperty =
            DependencyProperty.Register("SelectedNullableValue", typeof(decimal?), typeof(NumericTextBox),
                                        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedNullableValuePropertyChanged));

        private static void OnSelectedNullableValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericTextBox = d as NumericTextBox;
            if (numericTextBox != null)
                numericTextBox.OnSelectedNullableValueChanged((decimal?)e.NewValue);
        }

        /// <summary>
        /// The flag must be set before Value is assigned, because the Value setter reads it to
        /// decide whether zero stands for null.
        /// </summary>
        private void OnSelectedNullableValueChanged(decimal? newValue)
        {
            if (!newValue.HasValue)
            {
                BindedValueIsNull = true;
                Value = 0;
            }
            else
            {
                BindedValueIsNull = false;
                Value = newValue.Value;
            }
        }

        public Thickness ContentPadding
        {
            get { return (Thickness)GetValue(ContentPaddingProperty); }
            set { SetValue(ContentPaddingProperty, value); }
        }


        public static readonly DependencyProperty ContentPaddingProperty =
            DependencyProperty.Register("ContentPadding", typeof(Thickness), typeof(NumericTextBox), new UIPropertyMetadata(new Thickness()));


        /// <summary>
        /// When false, keyboard focus and every key press are marked handled, so the editing
        /// branches in OnPreviewKeyDown skip them.
        /// </summary>
        public bool IsTextEnabled
        {
            get { return (bool) GetValue(IsTextEnabledProperty); }
            set { SetValue(IsTextEnabledProperty, value); }
        }

        public static readonly DependencyProperty IsTextEnabledProperty =
            DependencyProperty.Register("IsTextEnabled", typeof (bool), typeof (NumericTextBox),
                                        new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// When true, Return moves focus to the next control instead of being passed on, in both
        /// the editable and the read-only state.
        /// </summary>
        public bool LoseFocusOnPressEnter
        {
            get { return (bool) GetValue(LoseFocusOnPressEnterProperty); }
            set { SetValue(LoseFocusOnPressEnterProperty, value); }
        }

        public static readonly DependencyProperty LoseFocusOnPressEnterProperty =
            DependencyProperty.Register("LoseFocusOnPressEnter", typeof (bool), typeof (NumericTextBox), new UIPropertyMetadata(true));

        /// <summary>
        /// When true, focusing by keyboard or by the first mouse click selects the whole text, so
        /// typing replaces it.
        /// </summary>
        public bool SelectAllOnFocus
        {
            get { return (bool)GetValue(SelectAllOnFocusProperty); }
            set { SetValue(SelectAllOnFocusProperty, value); }
        }

        public static readonly DependencyProperty SelectAllOnFocusProperty =
            DependencyProperty.Register("SelectAllOnFocus", typeof(bool), typeof(NumericTextBox), new UIPropertyMetadata(true));


        /// <summary>
        /// Picks a preset format string; a change is turned into a Format change, which recomputes
        /// the integer length limit and reformats the text.
        /// </summary>
        public NumericFormatType FormatType
        {
            get { return (NumericFormatType) GetValue(FormatTypeProperty); }
            set { SetValue(FormatTypeProperty, value); }
        }

        public static readonly DependencyProperty FormatTypeProperty =
            DependencyProperty.Register("FormatType", typeof(NumericFormatType), typeof(NumericTextBox),
                                        new FrameworkPropertyMetadata(NumericFormatType.None, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFormatTypePropertyChanged));

        private static void OnFormatTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericTextBox = d as NumericTextBox;
            if (numericTextBox != null)
                numericTextBox.OnFormatTypeChanged((NumericFormatType)e.NewValue);
        }

        private void OnFormatTypeChanged(NumericFormatType newValue)
        {
            Format = GetFormatFromType(newValue);
        }

        /// <summary>
        /// The ',' and '.' in these strings are .NET custom format placeholders, replaced by the
        /// current culture's separators. With DecimalSeparated in an en-US culture, 1234.5 becomes
        /// "1,234.50". The count of characters before '.' (commas removed) becomes the limit on
        /// integer digits.
        /// </summary>
        private static string GetFormatFromType(NumericFormatType newValue)
        {
            switch (newValue)
            {
                case NumericFormatType.Decimal:
                    return "#######0.00";
                case NumericFormatType.DecimalSeparated:
                    return "##,###,###,###,##0.00";
                case NumericFormatType.MiddleDecimal:
                    return "############0.0000";
                case NumericFormatType.LongDecimal:
                    return "######0.000000";
                case NumericFormatType.LongDecimalSeparated:
                    return "#,###,##0.000000";
                case NumericFormatType.MiddleLongDecimalSeparated:
                    return "###,###,###,##0.0000";
                case NumericFormatType.LongInteger:
                    return "##############0";
                case NumericFormatType.Integer:
                    return "#########0";
                case NumericFormatType.ShortInteger:
                    return "###000";
                case NumericFormatType.VeryShortInteger:
                    return "##00";
                case NumericFormatType.IntegerSeparated:
                    return "##,###,##0";
                case NumericFormatType.KryptoWaehrung:
                    return "##,###,###,##0.000000000000000000";
                // Unlisted types, including None, fall back to the DecimalSeparated format.
                default:
                    return GetFormatFromType(NumericFormatType.DecimalSeparated);
            }
        }

        /// <summary>
        /// True while the bound nullable value is null. The box then holds Value 0, and the Value
        /// setter writes null to SelectedNullableValue instead of 0.
        /// </summary>
        private bool BindedValueIsNull { get; set; }
        /// <summary>
        /// Set when the typed text starts with the negative sign, so a zero value still shows the
        /// sign and the user can go on typing digits of a negative number.
        /// </summary>
        private bool ShowNegativeValue { get; set; }

        /// <summary>
        /// Hides TextBox.Text for callers that use a NumericTextBox reference, so outside code sets
        /// the number through Value; the base property is still reachable through a TextBox
        /// reference.
        /// </summary>
        protected new string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        private decimal _value;
        /// <summary>
        /// Reentrancy guard: writing SelectedValue or SelectedNullableValue below calls back into
        /// this setter through their change callbacks, and the guard turns those nested calls into
        /// no-ops.
        /// </summary>
        private bool _isSettingValue;
        /// <summary>
        /// Central update path used by bindings, key handling and ValidateInput. In order it fits
        /// the value to the format, applies the sign rule, syncs both bound properties, rewrites
        /// Text and, if the stored number differs from the requested one, pushes it to the binding
        /// sources.
        /// </summary>
        public decimal Value
        {
            get { return _value; }
            set
            {
                if (_isSettingValue)
                {
                    return;
                }

                _isSettingValue = true;

                // CoerceValue drops integer digits beyond the format's width, so the stored number
                // always fits the text the box can show.
                _value = CoerceValue(value);

                // With negatives disallowed, a negative input is stored as its absolute value
                // rather than rejected, for example -5 becomes 5.
                if (!AllowNegativeValues && _value < 0.0M)
                    _value = _value * -1;

                if (_value > 0.0M)
                    BindedValueIsNull = false;

                // Zero while the null flag is set stands for "no value", so only the nullable
                // property is written and SelectedValue keeps its previous number.
                if ((_value == 0.0M) && BindedValueIsNull)
                {
                    SelectedNullableValue = null;
                }
                else
                {
                    // SelectedValue is compared at a tenth of the format's last decimal place, for
                    // example 0.001 for two decimals. Both properties are written only when
                    // Numbers.IsNear does not treat the two as equal at that precision.
                    if (!Numbers.IsNear(_value, SelectedValue, GetFormatPrecision(true)))
                    {
                        SelectedValue = _value;
                        SelectedNullableValue = _value;
                    }
                    // Covers leaving the null state with a number equal to SelectedValue. For
                    // example, after null the user types 0: SelectedValue is already 0, so the
                    // branch above is skipped, and the nullable property still has to become 0.
                    if (SelectedNullableValue == null)
                        SelectedNullableValue = _value;
                }

                var textStr = _value.ToString(Format);

                // A negative zero cannot be produced by decimal formatting, so the sign is added
                // to the text by hand while ShowNegativeValue is set. Any non-zero value clears
                // that flag.
                if (_value == 0.0M)
                {
                    if (ShowNegativeValue)
                    {
                        if (!textStr.StartsWith(NegativeSign))
                            textStr = NegativeSign + textStr;
                    }
                }
                else
                    ShowNegativeValue = false;

                // The empty display is used only when both the option and the null flag are set;
                // otherwise the formatted number is shown.
                Text = DisplayEmptyStringWhenNull && BindedValueIsNull ? string.Empty : textStr;

                // Compares the requested value, before coercion, with SelectedValue. For example,
                // if a source sets -5 while negatives are disallowed, SelectedValue becomes 5
                // above, -5 and 5 differ, and UpdateSource sends the corrected 5 back to any bound
                // source.
                if (!Numbers.IsNear(value, SelectedValue, GetFormatPrecision()))
                {
                    var valueExpression = BindingOperations.GetBindingExpressionBase(this, SelectedValueProperty);
                    if (valueExpression != null)
                        valueExpression.UpdateSource();

                    valueExpression = BindingOperations.GetBindingExpressionBase(this, SelectedNullableValueProperty);
                    if (valueExpression != null)
                        valueExpression.UpdateSource();
                }

                _isSettingValue = false;
            }
        }

        /// <summary>
        /// Plain property without a change callback, so changing it only affects later assignments
        /// to Value; the constructor sets it to true.
        /// </summary>
        public bool AllowNegativeValues { get; set; }

        /// <summary>
        /// .NET custom numeric format used to render Value. An empty string means no coercion and
        /// the default decimal ToString output.
        /// </summary>
        public string Format
        {
            get { return (string) GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register("Format", typeof (string), typeof (NumericTextBox),
                                        new FrameworkPropertyMetadata(String.Empty, OnFormatPropertyChanged));

        private static void OnFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericTextBox = d as NumericTextBox;
            if (numericTextBox != null)
                numericTextBox.OnFormatChanged(e.NewValue as string);
        }

        /// <summary>
        /// Derives the integer-digit limit from the format. With "##,###,##0" the commas are
        /// removed, giving "########", and there is no '.', so the limit is 8. With "#######0.00"
        /// the '.' sits at index 8, so the limit is also 8. Empty formats are ignored and leave the
        /// previous limit.
        /// </summary>
        private void OnFormatChanged(string newformat)
        {
            try
            {
                if (string.IsNullOrEmpty(newformat))
                    return;

                newformat = newformat.Trim();

                string formatWithoutNumberGroub = newformat.Replace(",", String.Empty);

                _maximalLength = formatWithoutNumberGroub.Length;

                int posDecimalSeparator = formatWithoutNumberGroub.IndexOf(".", StringComparison.Ordinal);
                if (posDecimalSeparator != -1)
                {
                    _maximalLength = posDecimalSeparator;
                }

                // Re-runs the Value setter on the current number so Text is redrawn in the new
                // format.
                Value = _value;
            }
            catch (Exception ex)
            {
                Trace.TraceError("OnFormatChanged threw " + ex.Message);
            }
        }

        /// <summary>
        /// Set once in the constructor from the current thread culture; only the first character of
        /// each separator string is kept.
        /// </summary>
        protected char NumberDecimalSeparator { get; set; }
        protected char NumberGroupSeparator { get; set; }
        protected string NegativeSign { get; set; }

        private bool _isContextMenuInitialized = false;
        /// <summary>
        /// Adds Cut, Copy and Paste items to the existing context menu once. A missing menu leaves
        /// the flag unset, so a later call can still add them.
        /// </summary>
        protected void InitContextMenu()
        {
            var numericTextBoxContextMenu = ContextMenu;
            if (_isContextMenuInitialized || numericTextBoxContextMenu == null)
                return;
            _isContextMenuInitialized = true;
            numericTextBoxContextMenu.Items.Add(new MenuItem { Command = ApplicationCommands.Cut, Header = global::cytarel.elm.transmitter.gui.views.Properties.Resources.Ausschneiden });
            numericTextBoxContextMenu.Items.Add(new MenuItem { Command = ApplicationCommands.Copy, Header = global::cytarel.elm.transmitter.gui.views.Properties.Resources.Kopieren });
            numericTextBoxContextMenu.Items.Add(new MenuItem { Command = ApplicationCommands.Paste, Header = global::cytarel.elm.transmitter.gui.views.Properties.Resources.Einfuegen });
        }

        /// <summary>
        /// Converts the edited Text back into Value. Group separators are stripped, an empty text
        /// maps to the null state when DisplayEmptyStringWhenNull is set, and parsing uses the
        /// current culture.
        /// </summary>
        private void ValidateInput()
        {
            var inputString = Text;

            string noNumberGroup;

            noNumberGroup = inputString.Replace(NumberGroupSeparator.ToString(), "");

            if (string.IsNullOrEmpty(noNumberGroup) && DisplayEmptyStringWhenNull)
            {
                BindedValueIsNull = true;
                Value = 0.0M;
                return;
            }

            BindedValueIsNull = false;

            // A leading "0" lets partial text such as ".5" parse as 0.5 and turns an empty text
            // into "0".
            if (!noNumberGroup.StartsWith(NegativeSign))
            {
                noNumberGroup = "0" + noNumberGroup;
            }

            // Remembers that the user typed a sign, so a text such as "-0.00" stays
            // negative-looking after the Value setter reformats it.
            if (noNumberGroup.StartsWith(NegativeSign))
                ShowNegativeValue = true;

            decimal outputValue;
            // Text that does not parse leaves the box holding zero.
            if (!decimal.TryParse(noNumberGroup, out outputValue))
            {
                if (noNumberGroup.Contains("-"))
                    Value *= -1;
                Value = 0.0M;
                return;
            }

            Value = outputValue;
        }

        /// <summary>
        /// Formats the value without group separators and, if the digits are longer than the
        /// format, keeps only the rightmost characters, so the highest integer digits are lost and
        /// the sign is kept. The format's rounding also applies to the decimals.
        /// </summary>
        private decimal CoerceValue(decimal value)
        {
            if (string.IsNullOrEmpty(Format))
                return value;

            var tmp = Format.Replace(",", "");

            var valueStr = value.ToString(tmp);

            var signLength = valueStr.StartsWith(NegativeSign) ? NegativeSign.Length : 0;
            // Example: with "#######0.00" (11 characters), -123456789.5 formats as "-123456789.50"
            // (13 characters). 13 is more than 11 + 1, so the result is "-" plus the last 11
            // characters, "-23456789.50".
            if (valueStr.Length > tmp.Length + signLength)
            {
                valueStr = valueStr.Substring(0, signLength) + valueStr.Substring(valueStr.Length - tmp.Length);
            }

            decimal correctedValue;
            // The parsed string replaces the input only when Numbers.IsNear does not treat it as
            // equal to the input at a tenth of the last decimal place; otherwise the input is
            // returned unchanged.
            if (decimal.TryParse(valueStr, out correctedValue))
                if (!Numbers.IsNear(value, correctedValue, GetFormatPrecision(true)))
                    value = correctedValue;

            return value;
        }

        /// <summary>
        /// Builds the size of one unit in the format's last decimal place as a string and parses
        /// it. With two decimals the loop gives ".01", or ".00" when addExtra is set, and addExtra
        /// then appends "1", giving ".001". So the result is 0.01, or 0.001 with addExtra.
        /// </summary>
        private decimal GetFormatPrecision(bool addExtra = false)
        {
            if (string.IsNullOrEmpty(Format))
                return 0.1M;

            // A format with no decimal part uses 0.1, which is below one unit of an integer
            // format.
            if (!Format.Contains("."))
                return 0.1M;

            var pos = Format.Substring(Format.IndexOf('.')).Replace(".", "");
            var res = ".";
            while (pos.Length > 0)
            {
                if (pos.Length == 1)
                {
                    if (addExtra)
                        res += "0";
                    else
                        res += "1";
                }
                else
                    res += "0";
                pos = pos.Remove(0, 1);
            }
            // With addExtra the result is one more place to the right, ten times finer than a unit
            // of the last digit.
            if (res.Length > 0 & addExtra)
                res += "1";

            decimal resDecimal;
            // The parse uses the invariant culture, since the string is built with ".".
            decimal.TryParse(res, NumberStyles.Number, CultureInfo.InvariantCulture, out resDecimal);
            return resDecimal;
        }

        /// <summary>
        /// Typed characters that are not digits are marked handled so the base TextBox does not
        /// insert them. The decimal separator is handled but also moves the caret into the decimal
        /// part.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (e.Text.Length > 0)
            {
                if (!char.IsNumber(e.Text[0]))
                {
                    e.Handled = true;
                }

                // Checked after the digit test, so typing the separator character jumps the caret
                // past the existing separator instead of inserting a second one.
                if (e.Text[0] == NumberDecimalSeparator)
                {
                    HandleDecimalKeyDown();
                    e.Handled = true;
                }
            }

            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// A focus gained by clicking puts the caret at the start; any other focus selects all of
        /// the text.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                SelectionLength = 0;
                SelectionStart = 0;
            }
            else
                SelectAll();
            e.Handled = true;

            base.OnGotFocus(e);
        }

        /// <summary>
        /// Keeps the caret from landing inside or before the negative sign of a negative value, so
        /// typed digits cannot overwrite the sign.
        /// </summary>
        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            if ((SelectionStart < NegativeSign.Length) && (Value < 0.0M))
                SelectionStart = NegativeSign.Length;

            base.OnSelectionChanged(e);
        }

        /// <summary>
        /// A disabled box stops here. With SelectAllOnFocus off, the caret is left where the base
        /// class put it.
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (!IsTextEnabled)
            {
                e.Handled = true;
                return;
            }
            if (!SelectAllOnFocus)
                return;

            // MouseButtonState has only Pressed and Released, so this condition reduces to "the
            // event is not yet handled".
            if ((((Mouse.LeftButton == MouseButtonState.Released) && 
                  (!e.Handled))) ||
                ((Mouse.LeftButton == MouseButtonState.Pressed) && 
                (!e.Handled)))
            {
                SelectAll();
                e.Handled = true;
            }
        }

        /// <summary>
        /// The first click into an unfocused box only gives it focus and is swallowed, so the click
        /// does not replace the select-all from OnGotKeyboardFocus with a caret.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (!IsKeyboardFocusWithin && SelectAllOnFocus)
            {
                Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Routes editing keys to the Handle* methods, which rewrite Text and Value directly, and
        /// marks them handled so the base TextBox does not also edit the text. Keys left unhandled
        /// reach the base class at the end.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Handled is set but the method goes on, so the read-only branch and the base call can
            // still run; the focused editing branch is skipped because it requires Handled to be
            // false.
            if (!IsTextEnabled)
            {
                e.Handled = true;
            }

            // A read-only box takes no editing keys; only Return is turned into a focus move.
            if (IsReadOnly)
            {
                if (e.Key == Key.Return && LoseFocusOnPressEnter)
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    e.Handled = true;
                }
                else
                    base.OnPreviewKeyDown(e);
                return;
            }

            // Editing keys are acted on only when this box itself has focus and no earlier step
            // handled the key.
            if (IsFocused && (!e.Handled))
            {
                if (e.Key == Key.Delete)
                {
                    // Ctrl+Delete is not taken here, so the base TextBox handles it.
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
                    {
                        HandleDeleteKey();
                        e.Handled = true;
                    }
                }
                else if (e.Key == Key.Add)
                {
                    HandleAddKey();
                    e.Handled = true;
                }
                else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                {
                    HandleSubtractKey();
                    e.Handled = true;
                }
                else if (e.Key == Key.Decimal)
                {
                    HandleDecimalKeyDown();
                    e.Handled = true;
                }
                else if (e.Key == Key.Back)
                {
                    HandleBackKey();
                    e.Handled = true;
                }
                else if (e.Key == Key.Space)
                {
                    // Space is swallowed so it cannot reach the text.
                    e.Handled = true;
                }
                else if (
                    (e.Key >= Key.D0 && e.Key <= Key.D9)
                    || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                {
                    int val = 0;

                    if (e.Key == Key.D0 || e.Key == Key.NumPad0)
                        val = 0;
                    if (e.Key == Key.D1 || e.Key == Key.NumPad1)
                        val = 1;
                    if (e.Key == Key.D2 || e.Key == Key.NumPad2)
                        val = 2;
                    if (e.Key == Key.D3 || e.Key == Key.NumPad3)
                        val = 3;
                    if (e.Key == Key.D4 || e.Key == Key.NumPad4)
                        val = 4;
                    if (e.Key == Key.D5 || e.Key == Key.NumPad5)
                        val = 5;
                    if (e.Key == Key.D6 || e.Key == Key.NumPad6)
                        val = 6;
                    if (e.Key == Key.D7 || e.Key == Key.NumPad7)
                        val = 7;
                    if (e.Key == Key.D8 || e.Key == Key.NumPad8)
                        val = 8;
                    if (e.Key == Key.D9 || e.Key == Key.NumPad9)
                        val = 9;

                    // 48 is the character code of '0', so val + 48 gives the digit character '0'
                    // to '9'.
                    HandleNumericKeyDown((char) (val + 48), e);
                    BindedValueIsNull = false;
                    e.Handled = true;
                }

                // Runs only for keys not handled above, and moves focus to the next element as
                // with Tab.
                if (e.Key == Key.Return && !e.Handled && LoseFocusOnPressEnter)
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    e.Handled = true;
                }
            }

            if (!e.Handled)
            {
                // Ctrl combinations with the left Ctrl key leave the method without calling the
                // base handler.
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && Keyboard.IsKeyDown(Key.LeftCtrl))
                    return;
                else if ((SignHelper.GetInputSign(e) != null))
                {
                    // For a key that SignHelper reports as a sign, a caret sitting before a
                    // non-digit character, such as the negative sign or a separator, steps over it
                    // instead of passing the key on.
                    if ((SelectionStart < Text.Length) && (char.IsNumber(Text[SelectionStart]) == false))
                    {
                        SelectionStart++;
                        SelectionLength = 0;
                        e.Handled = true;
                    }
                }
            }

            base.OnPreviewKeyDown(e);
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            base.OnContextMenuOpening(e);
            InitContextMenu();
        }

        /// <summary>
        /// Moves the caret just past the decimal separator. If the whole text was selected, the
        /// value is first reset to zero, so typing starts over in the decimal part. Text without a
        /// separator leaves the caret where it is.
        /// </summary>
        private void HandleDecimalKeyDown()
        {
            //Selection auf gesamten Inhalt gesetzt
            if (SelectionLength == Text.Length)
            {
                Value = 0.0M;

                SelectionLength = 0;
            }

            //bis zum Dezimalpunkt die Eingabe gehen
            for (int i = 0; i < Text.Length; i++)
            {
                if (Text[i] == NumberDecimalSeparator)
                {
                    SelectionStart = i + 1;
                    break;
                }
            }
        }

        /// <summary>
        /// Without a selection, the character left of the caret is removed; with a selection, only
        /// the selected range. At the very start with no selection, nothing happens.
        /// </summary>
        private void HandleBackKey()
        {
            if (SelectionStart == 0 && SelectionLength == 0)
                return;

            if (SelectionLength == 0)
                RemoveEntry(SelectionStart - 1, SelectionStart + SelectionLength);
            else
                RemoveEntry(SelectionStart, SelectionStart + SelectionLength);
        }

        /// <summary>
        /// Makes a negative value positive. The caret is kept at the same distance from the right
        /// end because removing the sign shortens the text on the left.
        /// </summary>
        private void HandleAddKey()
        {
            int prevSelectionStartFromRight = SelectionStartFromRight;

            if (Value < 0.0M)
                Value *= -1;

            SelectionStartFromRight = prevSelectionStartFromRight;
        }

        /// <summary>
        /// Flips the sign when negatives are allowed. For zero, only the displayed sign can change,
        /// so ShowNegativeValue is toggled to add or remove the leading negative sign.
        /// </summary>
        private void HandleSubtractKey()
        {
            if (!AllowNegativeValues)
                return;

            int prevSelectionStartFromRight = SelectionStartFromRight;
            
            if (Value == 0.0M)
                ShowNegativeValue = !ShowNegativeValue;

            Value *= -1;

            SelectionStartFromRight = prevSelectionStartFromRight;
        }

        /// <summary>
        /// With DisplayEmptyStringWhenNull set, deleting the whole text returns the box to the null
        /// state instead of zero.
        /// </summary>
        private void HandleDeleteKey()
        {
            if (DisplayEmptyStringWhenNull && (Text != null) && (SelectionLength == Text.Length))
            {
                Text = String.Empty;
                ValidateInput();
                return;
            }

            // With no selection one character right of the caret is removed; otherwise only the
            // selection.
            if (SelectionLength == 0)
                RemoveEntry(SelectionStart, SelectionStart + SelectionLength + 1);
            else
                RemoveEntry(SelectionStart, SelectionStart + SelectionLength);
        }

        /// <summary>
        /// Counts the digits in the given prefix and places the caret after that many digits of the
        /// current text, so group separators added or removed by reformatting do not shift it.
        /// </summary>
        private void SetSelectionStartToNumber(string number)
        {
            int pos = 0;
            foreach (char ch in number)
            {
                if (char.IsNumber(ch))
                    pos++;
            }

            SetSelectionStartToNumber(pos);
        }

        /// <summary>
        /// Example: Text "1,234.00" with position 2 puts the caret at index 3, after the digit "2".
        /// A position of 0 or one beyond the digit count leaves SelectionStart unchanged.
        /// </summary>
        private void SetSelectionStartToNumber(int position)
        {
            var pos = 0;
            for (var i = 0; i < Text.Length; i++)
            {
                if (char.IsNumber(Text[i]))
                    pos++;
                if (pos == position)
                {
                    SelectionStart = i + 1;
                    break;
                }
            }
        }

        /// <summary>
        /// Writes one typed digit into Text in place, then lets ValidateInput reparse and reformat
        /// it. There are four cases: replacing a selection, overwriting an integer digit, appending
        /// at the end of the integer part (calculator-style growth), and overwriting a decimal
        /// digit. A caret at the very end of the text does nothing.
        /// </summary>
        private void HandleNumericKeyDown(char chValue, KeyEventArgs e)
        {
            var valuesHelp = Text.Split(NumberDecimalSeparator);

            // With a selection, the selected digits are cleared first and the caret is later
            // placed by counting digits rather than by index.
            if (SelectionLength != 0)
            {
                string text;
                bool foundDecimalSeparator;

                RemoveEntry(SelectionStart, SelectionStart + SelectionLength, out text, out foundDecimalSeparator);

                var posBeforeNull = text.Substring(0, SelectionStart);

                var newSelStat = true;

                var splitText = text.Split(NumberDecimalSeparator);
                // If the caret still lies in the integer part of the cleared text, the digit is
                // inserted there; otherwise the decimal digits were zeroed and the typed key is
                // replayed below against the new caret.
                if (splitText[0].Length >= SelectionStart)
                {
                    var restBeforeEntry = text.Substring(0, SelectionStart);
                    var restAfterEntry = text.Substring(SelectionStart);

                    text = restBeforeEntry + chValue + restAfterEntry;
                    newSelStat = false;
                }

                Text = text;
                ValidateInput();
                if (!newSelStat)
                {
                    //entries of the old value moves one char after deleting the values between start and fin
                    posBeforeNull = posBeforeNull + "0";
                }
                SetSelectionStartToNumber(posBeforeNull);
                SelectionLength = 0;

                // Replays the same key through OnPreviewKeyDown, so the cleared decimal position
                // is overwritten by the normal no-selection path.
                if (newSelStat)
                    OnPreviewKeyDown(e);
                return;
            }

            // The caret is inside the integer part: the digit at the caret is overwritten, so the
            // number of integer digits stays the same.
            if (SelectionStart < valuesHelp[0].Length)
            {
                var text = valuesHelp[0].ToCharArray();

                // A group separator under the caret is skipped, so the next digit is replaced. In
                // "1,234", a caret at index 1 overwrites the "2".
                if (text[SelectionStart] == NumberGroupSeparator)
                    SelectionStart++;

                text[SelectionStart] = chValue;

                var textStr = "";
                foreach (var c in text)
                {
                    textStr += c;
                }

                var oldSelectionStartFromRight = SelectionStartFromRight;

                if (valuesHelp.Length > 1)
                {
                    Text = textStr + NumberDecimalSeparator + valuesHelp[1];
                }
                else
                {
                    Text = textStr;
                }

                ValidateInput();
                // The caret moves one position to the right, measured from the right end so that
                // regrouping does not shift it.
                SelectionStartFromRight = oldSelectionStartFromRight - 1;
            }
            else if (SelectionStart == valuesHelp[0].Length)
            {
                // The caret is right before the separator, or at the end of an integer-only text.
                // The digit is appended to the integer part unless the integer part already has
                // _maximalLength digits. With "12.00" and the caret at index 2, typing 3 gives
                // "123.00" with the caret still before the separator.
                if (Value.ToString("#").Length >= _maximalLength)
                    return;

                var oldSelectionStartFromRight = SelectionStartFromRight;
                // An empty text means the box was showing the null state. The new digit is the
                // only one, so the caret goes right after it.
                bool selectedValueWasNull = DisplayEmptyStringWhenNull && String.IsNullOrEmpty(Text);
                if (valuesHelp.Length > 1)
                {
                    Text = valuesHelp[0] + chValue + NumberDecimalSeparator + valuesHelp[1];
                }
                else
                {
                    Text = valuesHelp[0] + chValue;
                }

                ValidateInput();
                if (selectedValueWasNull)
                    SelectionStart = 1;
                else
                    SelectionStartFromRight = oldSelectionStartFromRight;
            }
            else if (SelectionStart != Text.Length)
            {
                // The caret is inside the decimal part: the decimal digit at the caret is
                // overwritten and the caret moves one to the right.
                var oldSelectionStartFromRight = SelectionStartFromRight;
                var position = SelectionStart - valuesHelp[0].Length - 1;
                var text = valuesHelp[1].ToCharArray();
                text[position] = chValue;

                var textStr = "";
                foreach (var c in text)
                {
                    textStr += c;
                }

                Text = valuesHelp[0] + NumberDecimalSeparator + textStr;
                ValidateInput();
                SelectionStartFromRight = oldSelectionStartFromRight - 1;
            }
        }

        /// <summary>
        /// Clears the digits at indices from start up to but not including ende, and returns the
        /// new text without assigning it. Integer digits are dropped; decimal digits become '0' so
        /// the number of decimal places stays fixed; separators and the sign are kept.
        /// foundDecimalSeparator is true when the separator lies before ende.
        /// </summary>
        private void RemoveEntry(int start, int ende, out string text, out bool foundDecimalSeparator)
        {
            var ctext = Text.ToCharArray();
            foundDecimalSeparator = false;
            for (var i = 0; i < ctext.Length; i++)
            {
                if (i >= ende)
                    break;

                if (ctext[i] == NumberDecimalSeparator)
                    foundDecimalSeparator = true;

                if ((i >= start) && char.IsNumber(ctext[i]))
                {
                    if (foundDecimalSeparator)
                        ctext[i] = '0';
                    else
                        ctext[i] = (char) 0;
                }
            }

            text = "";
            foreach (var c in ctext)
            {
                if (c != 0)
                    text += c;
            }
        }

        /// <summary>
        /// Same digit removal as the overload above, but it assigns Text, reparses it and restores
        /// the caret.
        /// </summary>
        private void RemoveEntry(int start, int ende)
        {
            var ctext = Text.ToCharArray();
            var foundDecimalSeparator = false;
            for (var i = 0; i < ctext.Length; i++)
            {
                if (i >= ende)
                    break;

                if (ctext[i] == NumberDecimalSeparator)
                    foundDecimalSeparator = true;

                // Example: in "12.34", clearing index 4 gives "12.30", while clearing index 1
                // gives "1.34".
                if ((i >= start) && char.IsNumber(ctext[i]))
                {
                    if (foundDecimalSeparator)
                        ctext[i] = '0';
                    else
                        ctext[i] = (char) 0;
                }
            }

            var text = "";
            foreach (var c in ctext)
            {
                if (c != 0)
                    text += c;
            }

            // The caret is restored by distance from the right end. When the separator lay in the
            // range, one is added, so a backspace in the decimal part moves the caret left.
            // "12.34" with the caret at the end becomes "12.30" with the caret before the last
            // "0".
            var selectionStartFromRight = SelectionStartFromRight;
            Text = text;

            ValidateInput();

            //check if text with number group is correct. only when decimalseparator found, the next int value is stripped
            if (foundDecimalSeparator)
                SelectionStartFromRight = selectionStartFromRight + 1;
            else
                SelectionStartFromRight = selectionStartFromRight;
        }

        /// <summary>
        /// The caret position counted from the right end of Text. The setter takes the absolute
        /// value, clamps at the start, and steps past a group separator so the caret sits before a
        /// digit.
        /// </summary>
        public int SelectionStartFromRight
        {
            get { return Text.Length - SelectionStart; }
            set {
                var selStart = Text.Length - Math.Abs(value);  
                if (selStart < 0) selStart = 0;
                // Example: in "1,234.00" (length 8), setting 7 gives index 1, which is the group
                // separator, so the caret goes to index 2.
                if ((Text.Length > selStart) && (Text[selStart] == NumberGroupSeparator))
                    selStart++;
                SelectionStart = selStart;
            }
        }

        #region Command-Stuff

        /// <summary>
        /// Class-level handler registered in the static constructor; it forwards to the instance
        /// that raised the command.
        /// </summary>
        protected static void OnPasteCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var textBox = sender as NumericTextBox;
            if (textBox != null)
                textBox.OnPasteCommandIntern(sender, e);
        }

        /// <summary>
        /// Pastes only text that parses as a decimal in the current culture. The number is
        /// reformatted, group separators are removed, and the text is cut to _maximalLength
        /// characters, or one more for the sign, when the integer part is too long. Other clipboard
        /// text is ignored unless it is empty and the null display is enabled.
        /// </summary>
        protected void OnPasteCommandIntern(object sender, ExecutedRoutedEventArgs e)
        {
            if (Clipboard.ContainsText())
            {
                var clipboardText = Clipboard.GetText();
                decimal test;
                if (decimal.TryParse(clipboardText, out test))
                {
                    clipboardText = test.ToString(Format);

                    clipboardText = clipboardText.Replace(NumberGroupSeparator.ToString(), "");

                    // Example: with "#######0.00" (limit 8), pasting 123456789 gives
                    // "123456789.00". Its integer part has 9 characters, so the first 8 are kept,
                    // "12345678", and the decimals are dropped too.
                    int maxLength = clipboardText.Split(NumberDecimalSeparator)[0].Length;

                    if (test >= 0)
                    {
                        if (maxLength > _maximalLength)
                        {
                            clipboardText = clipboardText.Substring(0, _maximalLength);
                        }
                    }
                    else
                    {
                        if (maxLength > _maximalLength + 1)
                        {
                            clipboardText = clipboardText.Substring(0, _maximalLength + 1);
                        }
                    }

                    Text = clipboardText;
                    ValidateInput();
                }
                else if (String.IsNullOrEmpty(clipboardText) && DisplayEmptyStringWhenNull)
                {
                    // Pasting an empty clipboard text clears the box into the null state.
                    Text = string.Empty;
                    ValidateInput();
                }
            }
        }

        protected static void OnCanExecutePaste(object sender, CanExecuteRoutedEventArgs e)
        {
            var textBox = sender as NumericTextBox;
            if (textBox != null)
                textBox.OnCanExecutePasteIntern(sender, e);
        }

        /// <summary>
        /// Answers only while this box itself has focus; otherwise the query is left unhandled for
        /// other command targets.
        /// </summary>
        protected void OnCanExecutePasteIntern(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!IsFocused)
                return;

            e.CanExecute = !IsReadOnly;
            e.Handled = true;
        }

        protected static void OnCopyCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var textBox = sender as NumericTextBox;
            if (textBox != null)
                textBox.OnCopyCommandIntern(sender, e);
        }

        /// <summary>
        /// Copies the selection without group separators. An empty selection copies the whole text.
        /// </summary>
        protected void OnCopyCommandIntern(object sender, ExecutedRoutedEventArgs e)
        {
            Clipboard.Clear();
            int selStart = SelectionStart;
            int selLen = SelectionLength;

            // Widens the selection by the sign length, so a selection of everything after the sign
            // still counts as the whole text, sign included. OnSelectionChanged keeps the caret
            // after the sign.
            if (Text.StartsWith(NegativeSign))
            {
                selStart -= NegativeSign.Length;
                selLen += NegativeSign.Length;
            }
            string clipboard;
            if ((selStart == 0) && (selLen == Text.Length))
                clipboard = Text;
            else
                clipboard = SelectedText;

            if (clipboard.Length == 0)
                clipboard = Text;

            clipboard = clipboard.Replace(NumberGroupSeparator.ToString(), "");

            Clipboard.SetText(clipboard);
        }

        protected static void OnCanExecuteCopy(object sender, CanExecuteRoutedEventArgs e)
        {
            var textBox = sender as NumericTextBox;
            if (textBox != null)
                textBox.OnCanExecuteCopyIntern(sender, e);
        }

        protected void OnCanExecuteCopyIntern(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!IsFocused)
                return;

            e.CanExecute = true;
            e.Handled = true;
        }

        protected static void OnCutCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var textBox = sender as NumericTextBox;
            if (textBox != null)
                textBox.OnCutCommandIntern(sender, e);
        }

        protected void OnCutCommandIntern(object sender, ExecutedRoutedEventArgs e)
        {
            // Cut copies the selection to the clipboard, then deletes it.
            OnCopyCommandIntern(sender, e);
            HandleDeleteKey();
        }

        protected static void OnCanExecuteCut(object sender, CanExecuteRoutedEventArgs e)
        {
            var textBox = sender as NumericTextBox;
            if (textBox != null)
                textBox.OnCanExecuteCutIntern(sender, e);
        }

        /// <summary>
        /// Cut is offered only with a non-empty selection in an editable box; it copies first, then
        /// clears the digits as Delete does.
        /// </summary>
        protected void OnCanExecuteCutIntern(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!IsFocused)
                return;

            e.CanExecute = ((SelectionLength > 0) && !IsReadOnly);
            e.Handled = true;
        }

        #endregion

        /// <summary>
        /// Returns the binding path bound to SelectedValue or SelectedNullableValue, selected by
        /// property name, or null for other names or when there is no binding.
        /// </summary>
        public string GetFocusBindingName(string dependencyPropertyName)
        {
            if (string.IsNullOrEmpty(dependencyPropertyName))
                return null;

            BindingExpression bindingExpression = null;
            switch (dependencyPropertyName)
            {
                case "SelectedValue":
                    bindingExpression = GetBindingExpression(SelectedValueProperty);
                    break;
                case "SelectedNullableValue":
                    bindingExpression = GetBindingExpression(SelectedNullableValueProperty);
                    break;
            }

            return bindingExpression != null ? bindingExpression.ParentBinding.Path.Path.ToString() : null;
        }

        /// <summary>
        /// Maximum number of integer digits, set by OnFormatChanged; it stays -1 until a non-empty
        /// Format is applied.
        /// </summary>
        private int _maximalLength = -1;

        /// <summary>
        /// Registers Copy, Paste and Cut once for all instances, so these commands go through the
        /// number-aware handlers instead of the base TextBox behaviour.
        /// </summary>
        static NumericTextBox()
        {
            CommandManager.RegisterClassCommandBinding(typeof(NumericTextBox), new CommandBinding(ApplicationCommands.Copy, OnCopyCommand, OnCanExecuteCopy));
            CommandManager.RegisterClassCommandBinding(typeof(NumericTextBox), new CommandBinding(ApplicationCommands.Paste, OnPasteCommand, OnCanExecutePaste));
            CommandManager.RegisterClassCommandBinding(typeof(NumericTextBox), new CommandBinding(ApplicationCommands.Cut, OnCutCommand, OnCanExecuteCut));
        }

        /// <summary>
        /// Sets culture separators and defaults. The order matters: Value is set while Format is
        /// still empty, and then setting Format triggers OnFormatChanged, which sets the digit
        /// limit and reformats the zero.
        /// </summary>
        public NumericTextBox()
        {
            ShowNegativeValue = false;
            BindedValueIsNull = false;

            HorizontalContentAlignment = HorizontalAlignment.Right;

            // Only the first character of the culture's separators is kept, and the whole negative
            // sign string.
            NumberDecimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
            NumberGroupSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator[0];
            NegativeSign = Thread.CurrentThread.CurrentCulture.NumberFormat.NegativeSign;

            Loaded += NumericTextBoxExtLoaded;

            Value = 0.0M;
            Format = GetFormatFromType(NumericFormatType.DecimalSeparated);
            AllowNegativeValues = true;

            // Drag-and-drop copying out of the box is cancelled, and AllowDrop blocks dropping
            // text in, so the text changes only through the handled keys and commands.
            DataObject.AddCopyingHandler(this, (sender, e) =>
            {
                if (e.IsDragDrop)
                {
                    e.CancelCommand();
                }
            });
            AllowDrop = false;
        }

        /// <summary>
        /// Makes sure a ContextMenu exists, so ContextMenuOpening fires and InitContextMenu can add
        /// its items. An existing menu that already has items is kept.
        /// </summary>
        private void NumericTextBoxExtLoaded(object sender, RoutedEventArgs e)
        {
            if (_isLoaded)
                return;

            if (ContextMenu == null || ContextMenu.Items.Count == 0)
                ContextMenu = new ContextMenu();

            _isLoaded = true;
        }
    }
}
