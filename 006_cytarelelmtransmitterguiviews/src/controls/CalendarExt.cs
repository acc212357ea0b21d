/*
 * Extends the WPF calendar with a templated today button that selects and shows the current date,
 * and flags whether each left-button release came from a button. Mouse capture held by the
 * calendar or a calendar item is released after each such release.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace cytarel.elm.transmitter.gui.views.controls;

[TemplatePart(Name = "PART_TodayButton", Type = typeof(Button))]
public class CalendarExt : Calendar
{
    private ButtonBase _todayButton;

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        // A template lacking this part gives null, so the setter only detaches the previous
        // button.
        TodayButton = GetTemplateChild("PART_TodayButton") as Button;
    }

    protected ButtonBase TodayButton
    {
        get => _todayButton;
        set
        {
            if (_todayButton != null)
                _todayButton.Click -= TodayButton_Click;

            _todayButton = value;

            if (_todayButton != null)
                _todayButton.Click += TodayButton_Click;
        }
    }

    private void TodayButton_Click(object sender, RoutedEventArgs e)
    {
        // A blacked-out today makes the click do nothing.
        if (BlackoutDates.Contains(DateTime.Today))
            return;

        SelectedDate = DateTime.Today;
        DisplayDate = SelectedDate ?? DateTime.Now;
        DisplayMode = CalendarMode.Month;
        Keyboard.Focus(this);
    }

    protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
    {
        if (e.OriginalSource is Button)
            NavigationClicked = true;
        else
            NavigationClicked = false;

        base.OnPreviewMouseLeftButtonUp(e);

        // Freeing capture here keeps the calendar from holding on to the mouse after the release.
        if (Mouse.Captured is Calendar || Mouse.Captured is CalendarItem)
            Mouse.Capture(null);
    }

    public bool NavigationClicked { get; set; }
}
