/*
 * Code-behind that resolves its view model and hands it the optional interop model; without an
 * argument the view model's Data is set to null.
 */
using System.Windows.Controls;

using cytarel.elm.transmitter.gui.views.models;
using cytarel.elm.transmitter.gui.views.viewmodels;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for InteropResult.xaml
  /// </summary>
  public partial class InteropResult : UserControl
  {
    public InteropResult(InteropModel data = null)
    {
      this.InitializeComponent();
      this.DataContext = common.Resolver.Resolve(this);
      if (this.DataContext is InteropViewModel vm) vm.Data = data;
    }
  }
}
