using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Belvara.Tests")]
