using System.Linq;
using System.Windows;
using cytarel.elm.transmitter.gui.views.viewmodels;

namespace cytarel.elm.transmitter
{
    /// <summary>
    /// The transmitter program: shows the main window and opens the view named on the command line
    /// (Lohnmeldungen, BVGVorabgleich, BVGLohnmeldung or VerbKonfig), e.g.
    /// cytarel.elm.transmitter.exe Lohnmeldungen /lang:4108
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var model = new MainWindowViewModel();
            MainWindow = new MainWindow { DataContext = model };
            MainWindow.Show();
            var action = e.Args.FirstOrDefault(o => !o.StartsWith("/") && !o.StartsWith("-"));
            if (action != null)
                model.StartAction(action);
        }
    }
}
