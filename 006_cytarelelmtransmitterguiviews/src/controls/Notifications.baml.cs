/*
 * Declares a user control whose layout comes from its XAML, with bindable IsGroupBox and Title
 * properties stored as WPF dependency properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace cytarel.elm.transmitter.gui.views.controls;

/// <summary>
/// Interaction logic for Notifications.xaml
/// </summary>
public partial class Notifications : UserControl
{
    /// <summary>
    /// Defaults to true when not set.
    /// </summary>
    public static readonly DependencyProperty IsGroupBoxProperty =
        DependencyProperty.Register("IsGroupBox", typeof(bool), typeof(Notifications), new FrameworkPropertyMetadata(true));

    /// <summary>
    /// Defaults to an empty string rather than null.
    /// </summary>
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register("Title", typeof(string), typeof(Notifications), new FrameworkPropertyMetadata(string.Empty));

    public Notifications()
    {
        InitializeComponent();
    }

    public bool IsGroupBox
    {
        get => (bool)GetValue(IsGroupBoxProperty);
        set => SetValue(IsGroupBoxProperty, value);
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }
}
