using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Transmitter.Tests")]
