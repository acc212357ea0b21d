using System.Windows.Controls;

using cytarel.elm.transmitter.gui.views.viewmodels;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for BvgLohn.xaml
  /// </summary>
  public partial class BvgLohn : UserControl
  {
    public BvgLohn()
    {
      // No DataContext is set here, so bindings in the XAML see whatever DataContext the hosting
      // element passes down.
      InitializeComponent();
    }
  }
}
