using Belvara.Addin.Reporting.Query.UmsatzlistenGenerator.Classes;

namespace Belvara.Addin.Reporting.Query.UmsatzlistenGenerator
{
    /// <summary>
    /// Der Umsatzlistenbericht zeigt die Entwicklung bzw. Veränderung eines
    /// Kontos über einen Zeitraum hinweg.
    /// Der Bericht wird je Konto und innerhalb der PK-Periode erstellt und kann
    /// in der Fibu, im Kreditoren- und im Debitorenbereich ausgeführt werden.
    /// Ist ein Konto als Mischkonto gekennzeichnet werden alle zugeordneten PK
    /// als Teilperioden der Periode zugeordnet.
    /// </summary>
    class UmsatzlistenReport : UmsatzlistenBase
    {
        /// <summary>
        /// Report name passed to the base class.
        /// </summary>
        public static string reportName = "Belvara.Addin.Reporting.Umsatzlisten";

        public UmsatzlistenReport() : base(reportName) { }
    }
}
