using cytarel.elm.transmitter.gui.views.viewmodels;
using System.Windows.Controls;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for Einstellungen.xaml
  /// </summary>
  public partial class Einstellungen : UserControl
  {

    /// <summary>
    /// Constructor of this UserControl.
    /// </summary>
    public Einstellungen()
    {
      InitializeComponent();
      // The DataContext is resolved after InitializeComponent so the XAML tree exists when
      // bindings attach.
      this.DataContext = common.Resolver.Resolve(this);
    }

  }
}
