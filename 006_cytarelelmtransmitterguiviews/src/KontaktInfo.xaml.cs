/*
 * Code-behind for a window that resolves its view model and initializes it for the given
 * business-unit id.
 */
using System.Windows;
using System.Windows.Controls;

using cytarel.elm.transmitter.gui.views.controls;
using cytarel.elm.transmitter.gui.views.viewmodels;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for KontaktInfo.xaml
  /// </summary>
  public partial class KontaktInfo : WindowExt
  {
    public KontaktInfo(string bereichId)
    {
      InitializeComponent();
      this.DataContext = common.Resolver.Resolve(this);
      // The caller reads this view model's Data after ShowDialog returns true, so initialization
      // here is what the dialog starts from.
      if (this.DataContext is KontaktInfoViewModel vm) vm.InitData(bereichId);
    }
  }
}
