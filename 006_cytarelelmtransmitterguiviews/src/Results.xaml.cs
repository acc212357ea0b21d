/*
 * Code-behind that resolves its view model and seeds it with an ELM item and its detail via
 * InitModel; other view model types receive nothing.
 */
using System.Windows.Controls;

using cytarel.elm.transmitter.gui.views.viewmodels;
using cytarel.elm.data.data;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for Results.xaml
  /// </summary>
  public partial class Results : UserControl
  {
    public Results(ElmItem item, ElmDetail detail)
    {
      this.InitializeComponent();
      this.DataContext = common.Resolver.Resolve(this);
      if (this.DataContext is ResultsViewModel vm) vm.InitModel(item, detail);
    }
  }
}
