/*
 * Attached properties that turn a TextBox into an integer-only input. Setting IsInteger to true
 * hooks three handlers: one filters each typed piece of text, one reparses the whole text after
 * every change and clears it when it is not an integer, and one swallows the Space key; setting it
 * back to false unhooks them. IsNegativeIntegersAllowed is read inside the handlers at each event,
 * so it can change at any time without re-hooking, and while it is true a single minus sign is let
 * through.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Belvara.Components.UI.Extension
{
    public static class TextBoxExtension
    {
        /// <summary>
        /// These names feed the registrations below; static initializers run in textual order, so
        /// they must stay declared above the DependencyProperty fields or registration would
        /// receive null.
        /// </summary>
        private static string NegativeIntegerSign = "-";

        private static string IsIntegerPropertyName = "IsInteger";

        private static string IsNegativeIntegerAllowedName = "IsNegativeIntegersAllowed";

        /// Register a property that can be attached to a DependencyObject
        public static readonly DependencyProperty IsIntegerProperty = DependencyProperty.RegisterAttached
            (
                IsIntegerPropertyName,
                typeof(bool),
                typeof(TextBoxExtension),
                new UIPropertyMetadata(false, OnIsIntegerChanged)
            );

        public static readonly DependencyProperty IsNegativeIntegersAllowedProperty = DependencyProperty.RegisterAttached
            (
                IsNegativeIntegerAllowedName,
                typeof(bool),
                typeof(TextBoxExtension),
                new FrameworkPropertyMetadata
                (           
                    false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
                )
            );

        // Gets the value for the specified object 
        public static bool GetIsInteger(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(IsIntegerProperty);
        }

        // Set valies only for the specified object 
        public static void SetIsInteger(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(IsIntegerProperty, value);
        }

        // Gets the value for the specified object 
        public static bool GetIsNegativeIntegerAllowed(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(IsNegativeIntegersAllowedProperty);
        }

        // Set valies only for the specified object 
        public static void SetIsNegativeIntegerAllowed(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(IsNegativeIntegersAllowedProperty, value);
        }

        /// <summary>
        /// WPF calls this only when the value actually changes, so setting true twice does not hook
        /// the handlers twice. The cast throws if the property is set on anything other than a
        /// TextBox.
        /// </summary>
        private static void OnIsIntegerChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            TextBox textBox = (TextBox)dependencyObject;

            string eventName = eventArgs.Property.Name;

            // The name check always holds because this callback is registered only for IsInteger;
            // the new value decides between hooking and unhooking.
            if (eventName == IsIntegerPropertyName && (bool)eventArgs.NewValue)
            {
                textBox.PreviewTextInput += AcceptOnlyIntegers;
                textBox.TextChanged += OnTextChanged;
                textBox.PreviewKeyDown += ReviewKeyDown;

                return;
            }
            
            // Unregister
            textBox.PreviewTextInput -= AcceptOnlyIntegers;
            textBox.TextChanged -= OnTextChanged;
            textBox.PreviewKeyDown -= ReviewKeyDown;
        }

        private static void OnTextChanged(object sender, TextChangedEventArgs eventArgs)
        {
            TextBox textBox = (TextBox)sender;

            bool isNegativeIntegerAllowed = (bool)textBox.GetValue(IsNegativeIntegersAllowedProperty);

            if (isNegativeIntegerAllowed)
            {
                // Passing the whole text means only a text that is exactly '-' counts as the sign;
                // it contains '-', so the helper returns false, and either way the lone sign is
                // kept while typing goes on.
                var acceptResult = AcceptNegativeIntegerSign(textBox, textBox.Text);

                if (acceptResult.HasValue)
                {
                    if (acceptResult.GetValueOrDefault())
                    {
                        return;
                    }
                    else
                    {
                        eventArgs.Handled = true;
                        return;
                    }
                }
            }

            int integerValueOfCurrentCharacter;
            // TryParse fails on empty text, letters, a second sign or values beyond Int32 range
            // such as 2147483648, and the whole text is then cleared.
            bool isIntegerType = int.TryParse(textBox.Text, out integerValueOfCurrentCharacter);
            if (!isIntegerType)
            {
                textBox.Text = string.Empty;
                eventArgs.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Accepts integers and prohibits all other
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private static void AcceptOnlyIntegers(object sender, TextCompositionEventArgs eventArgs)
        {
            TextBox textBox = (TextBox)sender;

            bool isNegativeIntegerAllowed = (bool)textBox.GetValue(IsNegativeIntegersAllowedProperty);

            // The text being typed, normally one character, checked before it reaches the TextBox.
            string currentCharacter = eventArgs.Text;

            if (isNegativeIntegerAllowed)
            {
                // A '-' is accepted only while the box holds no sign yet.
                var acceptResult = AcceptNegativeIntegerSign(textBox, currentCharacter);

                if (acceptResult.HasValue)
                {
                    if (acceptResult.GetValueOrDefault())
                    {
                        return;
                    }
                    else
                    {
                        eventArgs.Handled = true;
                        return;
                    }
                }
            }

            if (string.IsNullOrEmpty(eventArgs.Text)) return;

            int integerValueOfCurrentCharacter;
            bool isIntegerType = int.TryParse(eventArgs.Text, out integerValueOfCurrentCharacter);
            if (!isIntegerType)
            {
                eventArgs.Handled = true;
                return;
            }

            if (isNegativeIntegerAllowed) return;

            // Reached only when negatives are not allowed; a composed piece such as '-3' parses to
            // -3 and is rejected.
            if (!isNegativeIntegerAllowed && integerValueOfCurrentCharacter < 0)
            {
                eventArgs.Handled = true;
                return;
            }
        }

        private static void ReviewKeyDown(object sender, KeyEventArgs eventArgs)
        {
            // Space key presses are swallowed at key-down, before they can be inserted.
            if (eventArgs.Key == Key.Space)
            {
                eventArgs.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Three-way answer: true accepts a '-' because none is present yet, false rejects a second
        /// one, and null means the text is not a lone sign, so the caller goes on to the integer
        /// checks.
        /// </summary>
        private static bool? AcceptNegativeIntegerSign(TextBox textBox, string currentCharacter)
        {
            if (currentCharacter == NegativeIntegerSign)
            {
                if (textBox.Text.Contains(NegativeIntegerSign))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return null;
        }
    }
}
