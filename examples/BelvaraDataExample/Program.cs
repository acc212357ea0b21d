/*
 * Creates the demo mandate, loads its configuration and posts four bank statement positions as
 * debtor payments in one transaction. Afterwards it reopens the database on a new connection to
 * print the stored vouchers and the open-item balances of three debtor keys. It then prints the
 * VAT computed per tax rate. The transaction is disposed before the database is read again, so the
 * reads come after the posting.
 */
using Belvara.Business.Domain;
using Belvara.Business.Steuer;
using Belvara.Business.Transaction.Kontoabgleich;
using Belvara.Components.Configuration;
using Belvara.Components.Filter;
using Belvara.DAL.DbAccess;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BelvaraDataExample
{
    /// <summary>
    /// Does the accounting host's part on the demo mandate: creates it (Demo AG, 2025 and 2026),
    /// opens the 2026 mandate, posts the demo bank statement's debtor payments and prints the
    /// results, the vouchers as stored and the VAT per tax rate.
    /// usage: BelvaraDataExample [mandateRoot] [dataSource]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Invariant culture makes the 0.00 and yyyy-MM-dd formats below print the same on
            // every machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Without arguments the mandate goes to a BelvaraDemo folder in the temp path and uses
            // the demo's standard data source.
            string root = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "BelvaraDemo");
            string dataSource = args.Length > 1 ? args[1] : Belvara.DemoMandant.DemoMandant.StandardDataSource;
            // Create returns the mandate folder that the configuration is then loaded from.
            string ordner = Belvara.DemoMandant.DemoMandant.Create(root, dataSource);
            var mandant = ConfigurationFactoryRegistry.ConfigurationFactory.TryCreateMandateConfiguration(ordner);
            Console.WriteLine("Mandant {0}, Geschaeftsjahr {1}, Datenbank {2} auf {3}", mandant.MandantName, mandant.MandateFiscalYear, mandant.DatabaseName, mandant.DataSource);

            // The position detail IDs of the statement to post.
            var ids = new List<string> { "D1", "D2", "D3", "D4" };
            using (var transaktion = new KontoauszugVerbuchenTransactionDebi(mandant, ids, OpRestschuldVerbuchen.BeiVollstaendigemAusgleichErfassen))
            {
                transaktion.Execute();
                Console.WriteLine();
                Console.WriteLine("Kontoauszug KA-2026-03 verbucht:");
                // Sorted by ID so the printout order doesn't depend on the order the transaction
                // stored its results in.
                foreach (var resultat in transaktion.VerbuchenResultate.OrderBy(r => r.PositionDetailID))
                {
                    // The voucher is read only when the position was posted.
                    Console.WriteLine("  {0}: {1}{2}", resultat.PositionDetailID, resultat.Verbucht ? "verbucht, Beleg " + resultat.Beleg.BelegNummer : "nicht verbucht",
                        resultat.ErrorMessage.Length > 0 ? " - " + resultat.ErrorMessage : string.Empty);
                }
                Console.WriteLine("Protokoll:");
                foreach (var item in transaktion.TransactionContext.ProtocolComposer.Items)
                {
                    Console.WriteLine("  " + item);
                }
            }

            using (var dbAccess = DbAccessFactory.CreateDbAccess(mandant))
            {
                Console.WriteLine();
                Console.WriteLine("Belege aus der Datenbank:");
                // An empty filter reads every booking; only voucher numbers above 8 are printed.
                foreach (var buchung in DalObjectFactory.CreateBuchungFinder(dbAccess).FindAll(new Filter()).Where(b => b.BelegNummer > 8))
                {
                    // Dates are stored in UTC and shown as local dates; negative widths left-align
                    // the text columns.
                    Console.WriteLine("  Beleg {0,2}/{1} {2:yyyy-MM-dd} {3,-5} {4,-5} {5,9:0.00} Steuer {6,6:0.00} {7,-4} {8}{9}", buchung.BelegNummer, buchung.Position,
                        buchung.BuchungsDatumZeitUTC.ToLocalTime(), buchung.KontoID, buchung.SollHaben, buchung.NettoBetragLeitwaehrung, buchung.SteuerBetragLeitwaehrung,
                        buchung.SteuersatzID, buchung.BuchungsText, buchung.IstOPBuchung ? " (OP " + buchung.OpID + ")" : string.Empty);
                }
                Console.WriteLine("Offene Posten:");
                var opFinder = DalObjectFactory.CreateOffenerPostenFinder(dbAccess, Belvara.Components.NebenbuecherTyp.Debitoren);
                // Open items are listed per debtor key, here the keys 1001 to 1003.
                foreach (var pkID in new[] { 1001, 1002, 1003 })
                {
                    foreach (var op in opFinder.FindByPkID(pkID))
                    {
                        Console.WriteLine("  {0} Saldo {1:0.00}", op.OpID, op.BruttoSaldoLeitwaehrung);
                    }
                }
            }

            Console.WriteLine();
            Console.WriteLine("MWST pro Steuersatz (verbucht / berechnet):");
            // The result is a dictionary whose values are sorted by tax rate ID; each line sets
            // the booked tax beside the computed one.
            foreach (var resultat in new MwstRechner(mandant, new Filter()).BerechneMehrwertsteuer().Values.OrderBy(r => r.SteuersatzID))
            {
                Console.WriteLine("  {0,-5} Netto {1,9:0.00}  Steuer {2,7:0.00} / {3,7:0.00}", resultat.SteuersatzID, resultat.NettoBetragLeitwaehrung,
                    resultat.SteuerBetragLeitwaehrung, resultat.SteuerBetragLeitwaehrungBerechnet);
            }
            return 0;
        }
    }
}
