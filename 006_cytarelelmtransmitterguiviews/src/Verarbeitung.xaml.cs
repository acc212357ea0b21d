using System.Windows.Controls;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for Verarbeitung.xaml
  /// </summary>
  public partial class Verarbeitung : UserControl
  {
    /// <summary>
    /// Constructor of this UserControl. Empty.
    /// </summary>
    public Verarbeitung()
    {
      // Bindings rely on the DataContext inherited from the hosting view.
      InitializeComponent();
    }
  }
}
