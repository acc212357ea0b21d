using System.Windows;

// Themes/Generic.xaml holds the templates of the Spinner and CalendarExt controls.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
