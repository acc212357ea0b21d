using System.Windows.Controls;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for LohnMeldungMonat.xaml
  /// </summary>
  public partial class LohnMeldungMonat : UserControl
  {
    /// <summary>
    /// Constructor of this UserControl. Empty.
    /// </summary>
    public LohnMeldungMonat()
    {
      // Bindings rely on the DataContext inherited from the hosting view.
      InitializeComponent();
    }
  }
}
