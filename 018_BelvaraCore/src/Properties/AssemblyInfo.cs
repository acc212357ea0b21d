using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Belvara.Tests")]
[assembly: InternalsVisibleTo("BelvaraData.Tests")]
