using System.Windows.Controls;

using cytarel.elm.transmitter.gui.views.viewmodels;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for Lohnmeldung.xaml
  /// </summary>
  public partial class Lohnmeldung : UserControl
  {
    /// <summary>
    /// Constructor of this UserControl.
    /// </summary>
    public Lohnmeldung()
    {
      this.InitializeComponent();
      // The DataContext is the ViewModel resolved for this view, set once the XAML has loaded.
      this.DataContext = common.Resolver.Resolve(this);
    }
  }
}
