/*
 * Provides a content control whose up and down buttons come from its control template. When the
 * template is applied, the two named parts are looked up and their Click events are wired to raise
 * the control's SpinnUp and SpinnDown routed events, so consumers handle those instead of the
 * buttons. Two boolean dependency properties, both true by default, hold an enabled flag for each
 * direction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace cytarel.elm.transmitter.gui.views.controls
{
    [TemplatePart(Name = PartSpinnerUpButton, Type = typeof(ButtonBase))]
    [TemplatePart(Name = PartSpinnerDownButton, Type = typeof(ButtonBase))]
    public class Spinner : ContentControl
    {
        /// <summary>
        /// Registers the routed events and dependency properties once per type, before any instance
        /// exists. It also sets the default style key to Spinner, so WPF looks up the Spinner-keyed
        /// theme style that supplies the template.
        /// </summary>
        static Spinner()
        {
            // Direct routing invokes only handlers attached to the Spinner itself; the event does
            // not bubble to parent elements.
            SpinnUpEvent = EventManager.RegisterRoutedEvent("SpinnUp", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Spinner));
            SpinnDownEvent = EventManager.RegisterRoutedEvent("SpinnDown", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Spinner));
            IsSpinnUpEnabledProperty = DependencyProperty.Register("IsSpinnUpEnabled", typeof(bool), typeof(Spinner), new UIPropertyMetadata(true));
            IsSpinnDownEnabledProperty = DependencyProperty.Register("IsSpinnDownEnabled", typeof(bool), typeof(Spinner), new UIPropertyMetadata(true));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(Spinner), new FrameworkPropertyMetadata(typeof(Spinner)));
        }

        public static readonly RoutedEvent SpinnUpEvent;

        public static readonly RoutedEvent SpinnDownEvent;

        public static readonly DependencyProperty IsSpinnUpEnabledProperty;

        public static readonly DependencyProperty IsSpinnDownEnabledProperty;

        /// <summary>
        /// Wraps the routed event as a CLR event so handlers can be attached with += or in XAML;
        /// the routed event system stores them, not a delegate field.
        /// </summary>
        public event RoutedEventHandler SpinnUp
        {
            add { AddHandler(SpinnUpEvent, value); }
            remove { RemoveHandler(SpinnUpEvent, value); }
        }

        protected void RaiseSpinUpEvent() // Create a method to raise the event
        {
            var newEventArgs = new RoutedEventArgs(SpinnUpEvent, this);
            RaiseEvent(newEventArgs);
        }

        public event RoutedEventHandler SpinnDown
        {
            add { AddHandler(SpinnDownEvent, value); }
            remove { RemoveHandler(SpinnDownEvent, value); }
        }

        protected void RaiseSpinDownEvent() // Create a method to raise the event
        {
            var newEventArgs = new RoutedEventArgs(SpinnDownEvent, this);
            RaiseEvent(newEventArgs);
        }

        public bool IsSpinnUpEnabled
        {
            get { return (bool)GetValue(IsSpinnUpEnabledProperty); }
            set { SetValue(IsSpinnUpEnabledProperty, value); }
        }

        public bool IsSpinnDownEnabled
        {
            get { return (bool)GetValue(IsSpinnDownEnabledProperty); }
            set { SetValue(IsSpinnDownEnabledProperty, value); }
        }

        /// <summary>
        /// Runs each time a template is applied. A template lacking either part yields null through
        /// the as cast, and that direction then raises no event.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            SpinnerUpButton = GetTemplateChild(PartSpinnerUpButton) as ButtonBase;
            SpinnerDownButton = GetTemplateChild(PartSpinnerDownButton) as ButtonBase;
        }
 
        private void SpinnerDownButtonClick(Object sender, RoutedEventArgs e)
        {
            RaiseSpinDownEvent();
        }

        private void SpinnerUpButtonClick(Object sender, RoutedEventArgs e)
        {
            RaiseSpinUpEvent();
        }

        protected ButtonBase SpinnerUpButton
        {
            get
            {
                return _spinnerUpButton;
            }
            set
            {
                // Detaching from the previous button before attaching to the new one keeps a
                // re-applied template from leaving the old button wired, so each click raises the
                // event once.
                if (_spinnerUpButton != null)
                {
                    _spinnerUpButton.Click -= SpinnerUpButtonClick;
                }

                _spinnerUpButton = value;
                if (_spinnerUpButton != null)
                {
                    _spinnerUpButton.Click += SpinnerUpButtonClick;
                }
            }
        }

        protected ButtonBase SpinnerDownButton
        {
            get
            {
                return _spinnerDownButton;
            }
            set
            {
                if (_spinnerDownButton != null)
                {
                    _spinnerDownButton.Click -= SpinnerDownButtonClick;
                }

                _spinnerDownButton = value;
                if (_spinnerDownButton != null)
                {
                    _spinnerDownButton.Click += SpinnerDownButtonClick;
                }
            }
        }

        /// <summary>
        /// These names must match the x:Name of the buttons in the control template; the
        /// TemplatePart attributes above advertise them to template authors.
        /// </summary>
        private const string PartSpinnerUpButton = "PART_SpinnerUpButton";
        private const string PartSpinnerDownButton = "PART_SpinnerDownButton";

        private ButtonBase _spinnerUpButton;
        private ButtonBase _spinnerDownButton;
    }
}
