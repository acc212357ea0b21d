/*
 * Runs the personal-account rebuild on fresh mandates and compares the stored debtor and creditor
 * rows, an address and the standard bank connections with expected values. A controller is created
 * per run. PersonenkontenNeuAufbauen returns a count and collects messages in Fehler, and
 * ReportError raises messages while the run goes on. A second run on the repaired data must find
 * nothing. A mandate with a duplicated short name and an unreadable address must report both
 * findings.
 */
using Belvara.Business.BuecherNeuAufbauen;
using System.Data;
using System.Linq;
using Xunit;

namespace BelvaraData.Tests
{
    /// <summary>J12: rebuilding the personal accounts through the ledger rebuild controller.</summary>
    public class BuecherNeuAufbauenTests
    {
        [Fact]
        public void Rebuild_RecountsTotals_RepairsNamesAddressesContactsAndStandardBankConnections_ThenFindsNothingMore()
        {
            var mandant = Mandant.Neu("J12");
            var controller = new BuecherNeuAufbauenController(mandant);
            Assert.Equal(4, controller.PersonenkontenNeuAufbauen());
            Assert.Equal(new[] { "Personenkonto 1002: die fehlende Standard-Bankverbindung wurde erstellt.", "Personenkonto 1003: die fehlende Standard-Bankverbindung wurde erstellt." }, controller.Fehler);

            // Each row becomes its column values joined by bars. Empty or null columns show as
            // nothing between two bars, as for the two debtors without a contact.
            var debitoren = Mandant.Lesen(mandant, "select m_PkKey, m_Bezeichnung2, m_AnzOp, m_NSoll, m_Soll, m_Umsatz, m_Vortrag, m_Kontaktperson, m_TelKontakt from PersonenkontoDebitor order by m_PkKey")
                .Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToList();
            Assert.Equal(new[]
            {
                "1001|Muster AG|2|2|1405.35|1405.35|0.00|Hans Muster|044 123 45 67",
                "1002|Beispiel GmbH|1|1|540.50|540.50|0.00||",
                "1003|Kunde Drei|1|1|205.20|205.20|0.00||",
            }, debitoren);
            var kreditor = Mandant.Lesen(mandant, "select m_AnzOp, m_NHaben, m_Haben, m_Umsatz from PersonenkontoKreditor").Rows[0];
            Assert.Equal("1|1|540.50|540.50", string.Join("|", kreditor.ItemArray));
            Assert.Equal("Beispiel GmbH|Seeweg 2|6003|Luzern", string.Join("|", Mandant.Lesen(mandant, "select m_Firma, m_Strasse, m_PLZ, m_Ort from Adresse where m_AdrId = 'A1002'").Rows[0].ItemArray));
            // After the run every debtor has a STANDARD bank connection, including 1002 and 1003,
            // whose connections the run created.
            Assert.Equal(new[] { "1001", "1002", "1003" }, Mandant.Lesen(mandant, "select pkID from BankverbindungDebi where bankverbindungID = 'STANDARD' order by pkID").Rows.Cast<DataRow>().Select(r => r[0].ToString()));

            // A new controller on the same mandate shows that the repairs were stored: it returns
            // 0 and reports no message.
            var zweiterLauf = new BuecherNeuAufbauenController(mandant);
            Assert.Equal(0, zweiterLauf.PersonenkontenNeuAufbauen());
            Assert.Empty(zweiterLauf.Fehler);
        }

        [Fact]
        public void Rebuild_ReportsDuplicateShortNames_AndAnAddressThatCannotBeRead()
        {
            var mandant = Mandant.Neu("J12Fehler");
            // 1003 gets the short name of 1001 and no address id, and 1002 is pointed at address
            // A9, which cannot be read.
            Mandant.Schreiben(mandant, "update PersonenkontoDebitor set m_AdrId = '', m_SortId2 = 'MUSTER' where m_PkKey = 1003");
            Mandant.Schreiben(mandant, "update PersonenkontoDebitor set m_AdrId = 'A9', m_SortId2 = 'NIEMAND' where m_PkKey = 1002");
            var controller = new BuecherNeuAufbauenController(mandant);
            string gemeldet = null;
            // Keeps only the first reported message, so the assertion below checks which finding
            // is raised first.
            controller.ReportError += (sender, e) => gemeldet = gemeldet ?? e.ErrorMessage;
            controller.PersonenkontenNeuAufbauen();

            Assert.Equal("Personenkonto 1001: der Kurzname 'MUSTER' ist mehrfach vergeben.", gemeldet);
            Assert.Contains("Personenkonto 1003: der Kurzname 'MUSTER' ist mehrfach vergeben.", controller.Fehler);
            Assert.Contains("Die Adresse des Personenkontos 1002 kann nicht gelesen werden.", controller.Fehler);
            // The rebuild leaves the empty address id of 1003 as it is.
            Assert.Equal(string.Empty, (string)Mandant.Lesen(mandant, "select m_AdrId from PersonenkontoDebitor where m_PkKey = 1003").Rows[0][0]);
        }
    }
}
