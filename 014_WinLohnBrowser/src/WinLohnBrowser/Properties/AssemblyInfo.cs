using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("WinLohnBrowser.Tests")]
[assembly: InternalsVisibleTo("CTreeDemoClient")]
