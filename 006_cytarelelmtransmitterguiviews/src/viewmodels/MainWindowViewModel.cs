/*
 * Starts the main window. The parameterless constructor sets the UI language from the "lang"
 * switch, loads the plugin from the process arguments and shows the plugin's short name in the
 * title. The constructor taking arguments skips the language step and uses the plain title.
 * Loading stores the plugin in the static PluginFactory.Plugin that the other view models read.
 * Each of the four view commands can execute only while that load produced a plugin. StartAction
 * maps an action name to one of these commands and runs it if it can execute.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.plugin;

namespace cytarel.elm.transmitter.gui.views.viewmodels
{
    public class MainWindowViewModel : NotifyPropertyChanged
    {
        public MainWindowViewModel()
        {
            // Runs before any resource text is read, so texts looked up afterwards follow the
            // chosen UI culture.
            SetThreadLanguage();
            MessageBoxExt.SetTitle(cytarel.elm.transmitter.gui.views.Properties.Resources.Title);
            Cantons.SetAlleText(cytarel.elm.transmitter.gui.views.Properties.Resources.Alle);
            LoadPlugin(Environment.GetCommandLineArgs());

            LohnmeldungCommand = new RelayCommand(_ => ShowView<Lohnmeldung>(1000, 600), o => IsPluginConnected);
            BvgMeldungCommand = new RelayCommand(_ => ShowView<BvgLohnMeldung>(1000, 600), o => IsPluginConnected);
            BvgVorabgleichCommand = new RelayCommand(_ => ShowView<BvgVorabgleichMeldung>(1000, 600), o => IsPluginConnected);
            EinsellungenCommand = new RelayCommand(_ => ShowView<Einstellungen>(410, 280), o => IsPluginConnected);

            // Read after LoadPlugin; when no plugin was created, the title shows the not-connected
            // text instead of a short name.
            var shorName = PluginFactory.Plugin?.DataProvider?.ShortName ?? Properties.Resources.NichtVerbunden;
            Title = cytarel.elm.transmitter.gui.views.Properties.Resources.Title + " (" + shorName + ")";
            IsBvgAktiv = PluginFactory.Plugin?.DataProvider?.IsBvgAktiv ?? false;
        }

        public MainWindowViewModel(string[] args)
        {
            MessageBoxExt.SetTitle(cytarel.elm.transmitter.gui.views.Properties.Resources.Title);
            Cantons.SetAlleText(cytarel.elm.transmitter.gui.views.Properties.Resources.Alle);
            LoadPlugin(args);

            LohnmeldungCommand = new RelayCommand(_ => ShowView<Lohnmeldung>(1000, 600), o => IsPluginConnected);
            BvgMeldungCommand = new RelayCommand(_ => ShowView<BvgLohnMeldung>(1000, 600), o => IsPluginConnected);
            BvgVorabgleichCommand = new RelayCommand(_ => ShowView<BvgVorabgleichMeldung>(1000, 600), o => IsPluginConnected);
            EinsellungenCommand = new RelayCommand(_ => ShowView<Einstellungen>(410, 280), o => IsPluginConnected);

            Title = cytarel.elm.transmitter.gui.views.Properties.Resources.Title;
            IsBvgAktiv = PluginFactory.Plugin?.DataProvider?.IsBvgAktiv ?? false;
        }

        private void LoadPlugin(string[] args)
        {
            // Null or empty args fall back to the process command line.
            if (args == null || args.Length == 0)
            {
                args = Environment.GetCommandLineArgs();
            }
            string s = "";
            foreach (var item in args)
            {
                // Quoting affects only the trace line: {"a", "b c"} is traced as a "b c" with a
                // trailing space, while the unchanged array goes to PluginFactory.Create.
                if (item.Contains(" "))
                {
                    s += "\"" + item + "\" ";
                }
                else
                {
                    s += item + " ";
                }
            }
            Trace.WriteLine(s);
            PluginFactory.Plugin = PluginFactory.Create(args);
            IsPluginConnected = PluginFactory.Plugin != null;
        }

        public string Title { get; private set; }

        public bool IsBvgAktiv { get; private set; }

        public bool IsPluginConnected { get; set; } = false;

        public ICommand LohnmeldungCommand { get; private set; }

        public ICommand BvgMeldungCommand { get; private set; }

        public ICommand BvgVorabgleichCommand { get; private set; }

        public ICommand EinsellungenCommand { get; private set; }

        public virtual bool? ShowDialog<T>(double width, double height) where T : class
        {
            return cytarel.elm.transmitter.gui.views.common.Controls.ShowDialog<T>(width, height, null);
        }

        public virtual void ShowView<T>(double width, double height) where T : class
        {
            cytarel.elm.transmitter.gui.views.common.Controls.ShowView<T>(width, height, null);
        }

        private void SetThreadLanguage()
        {
            string langCode = GetLanguageCode();
            // GetLanguageCode always returns a culture name, so this branch always runs.
            if (!string.IsNullOrEmpty(langCode))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(langCode);
                try
                {
                    // Any exception is swallowed, for example the one WPF raises when
                    // FrameworkElement's language metadata was already overridden in this process;
                    // the earlier default then stays.
                    FrameworkElement.LanguageProperty.OverrideMetadata(
                      typeof(FrameworkElement),
                      new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.IetfLanguageTag)));
                }
                catch { }
            }
        }

        private string GetLanguageCode()
        {
            // Only these three switch values pick another culture; a missing or unknown value
            // gives "de-ch".
            var lang = CommandLineHelper.GetSwitch(Environment.GetCommandLineArgs(), "lang");
            switch (lang)
            {
                case "2064":
                    return "it-ch";
                case "4108":
                    return "fr-ch";
                case "2057":
                    return "en-gb";
            }
            return "de-ch";
        }

        public void StartAction(string cmd)
        {
            var command = GetActionCommand(cmd);
            // An unknown action name gives null and does nothing. A known command whose CanExecute
            // is false, as when no plugin is loaded, is skipped silently.
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private ICommand GetActionCommand(string cmd)
        {
            // Names must match exactly, including case.
            switch (cmd)
            {
                case "Lohnmeldungen":
                    return LohnmeldungCommand;
                case "BVGVorabgleich":
                    return BvgVorabgleichCommand;
                case "BVGLohnmeldung":
                    return BvgMeldungCommand;
                case "VerbKonfig":
                    return EinsellungenCommand;
                default:
                    return null;
            }
        }
    }
}
