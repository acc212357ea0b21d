/*
 * Code-behind for a dialog body that resolves its view model, seeds it with the dialog type, and
 * after loading caps the hosting parent's height to the screen.
 */
using cytarel.elm.data;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.viewmodels;
using System.Windows;
using System.Windows.Controls;

namespace cytarel.elm.transmitter.gui.views
{
  /// <summary>
  /// Interaction logic for DialogMessage.xaml
  /// </summary>
  public partial class DialogMessage : UserControl
  {
    /// <summary>
    /// Constructor of this UserControl.
    /// </summary>
    public DialogMessage(DialogType dialog)
    {
      this.InitializeComponent();
      this.DataContext = Resolver.Resolve(this);
      // The dialog type reaches the data only when the resolver returns a DialogMessageViewModel.
      if (this.DataContext is DialogMessageViewModel vm) vm.Data.Init(dialog);
      // Resizing waits for Loaded because the ActualHeight values it reads are zero before layout.
      this.Loaded += (o, args) => { if (this.Parent is FrameworkElement fe) this.ResizeDialog(fe); };
    }

    private void ResizeDialog(FrameworkElement fe)
    {
      // The cap is 90% of the primary screen height; for example, 1080 px gives 972 px.
      double maxheight = SystemParameters.PrimaryScreenHeight * 0.9;
      if (this.IsReducedSize())
      {
        // The offset is the parent's height beyond this control, plus 4 px of slack.
        double offset = (fe.ActualHeight - this.ActualHeight) + 4;
        // Without a questionnaire its scroll area is subtracted, so the parent shrinks to
        // fit the remaining grid.
        double newHeight = (this.Grid.ActualHeight + offset) - this.FragebogenScrollViewer.ActualHeight;
        if (newHeight > maxheight) newHeight = maxheight;
        // The parent is only shrunk here, never enlarged.
        if (fe.ActualHeight > newHeight) fe.Height = newHeight;
      }
      else
      {
        if (fe.ActualHeight > maxheight)
        {
          fe.Height = maxheight;
          // A window host is also moved to 10 px from the top.
          if (fe is Window wnd) wnd.Top = 10;
        }
      }
    }

    private bool IsReducedSize()
    {
      // Reduced size applies when the view model has no questionnaire or the data context is of
      // another type.
      return !(this.DataContext is DialogMessageViewModel vm && vm.HasFragebogen);
    }
  }
}
