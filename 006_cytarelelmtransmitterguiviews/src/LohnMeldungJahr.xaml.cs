using System.Windows.Controls;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for LohnMeldungJahr.xaml
  /// </summary>
  public partial class LohnMeldungJahr : UserControl
  {
    /// <summary>
    /// Constructor of this UserControl. Empty.
    /// </summary>
    public LohnMeldungJahr()
    {
      // Bindings rely on the DataContext inherited from the hosting view.
      InitializeComponent();
    }
  }
}
