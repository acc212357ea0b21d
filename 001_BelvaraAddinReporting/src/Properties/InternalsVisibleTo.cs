// The tests reach the add-in's internal report classes (chart-of-accounts comparison calculators).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Reporting.Tests")]
