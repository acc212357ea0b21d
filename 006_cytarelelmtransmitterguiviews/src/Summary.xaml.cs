using System.Windows.Controls;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for Summary.xaml
  /// </summary>
  public partial class Summary : UserControl
  {
    /// <summary>
    /// Constructor of this UserControl. Empty.
    /// </summary>
    public Summary()
    {
      // Bindings rely on the DataContext inherited from the hosting view.
      InitializeComponent();
    }
  }
}
