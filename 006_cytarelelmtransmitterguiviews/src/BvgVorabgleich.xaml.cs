/*
 * Code-behind for a user control that only loads its XAML layout and sets no data context of its
 * own.
 */
using System.Windows.Controls;
using viewmodels = cytarel.elm.transmitter.gui.views.viewmodels;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for BvgVorabgleich.xaml
  /// </summary>
  public partial class BvgVorabgleich : UserControl
  {
    public BvgVorabgleich()
    {
      InitializeComponent();
    }
  }
}
