using System.Windows.Controls;

using cytarel.elm.transmitter.gui.views.viewmodels;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for BvgVorabgleichMeldung.xaml
  /// </summary>
  public partial class BvgVorabgleichMeldung : UserControl
  {
    /// <summary>
    /// Constructor of this UserControl.
    /// </summary>
    public BvgVorabgleichMeldung()
    {
      this.InitializeComponent();
      // The ViewModel is resolved for this view and assigned after InitializeComponent so bindings
      // attach to the built tree.
      this.DataContext = common.Resolver.Resolve(this);
    }
  }
}
