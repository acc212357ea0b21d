using System.Windows.Controls;

using cytarel.elm.transmitter.gui.views.viewmodels;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for BvgLohnMeldung.xaml
  /// </summary>
  public partial class BvgLohnMeldung : UserControl
  {
    /// <summary>
    /// Constructor of this UserControl.
    /// </summary>
    public BvgLohnMeldung()
    {
      this.InitializeComponent();
      // InitializeComponent runs first so the XAML is loaded before the resolved ViewModel becomes
      // the DataContext.
      this.DataContext = common.Resolver.Resolve(this);
    }
  }
}
