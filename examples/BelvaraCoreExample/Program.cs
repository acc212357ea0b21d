/*
 * Runs a few pure business-logic calls of the core library on objects built inline and prints each
 * result to the console. It prints three tax amounts, a tax booking text, the method and file
 * reference of a VAT return, and the check of two posting methods. No database is touched: every
 * input is constructed here. Pruefe turns a failed check into a printed line rather than an
 * escaping exception.
 */
using Belvara.Business.Domain;
using Belvara.Business.Steuer;
using Belvara.Components.Business;
using Belvara.Components.DatumZeit;
using Belvara.Components.Exception;
using Belvara.DAL.Utility;
using System;
using System.Linq;

namespace BelvaraCoreExample
{
    /// <summary>
    /// Calls the Belvara core's pure business logic as the accounting program does: the tax of
    /// a booking, its tax booking text, the VAT return header, and the check of a posting method.
    /// </summary>
    internal static class Program
    {
        private static int Main()
        {
            // One tax rate object serves every call below; it carries both the normal factor 0.081
            // and the flat factor 0.062 that the third line's label refers to.
            var steuersatz = new Steuersatz { SteuersatzID = "V81", SteuersatzFaktor = 0.081m, PauschalSteuersatzFaktor = 0.062m };
            var format = new ZahlenFormat();

            // 1081 is 1000 plus 8.1 % of 1000, so the tax contained in this gross amount is 81.
            Console.WriteLine("Tax on 1'081.00 gross at 8.1 %:       " + format.FormatBetrag(SteuerRechner.SteuerBetragAusBruttoBetragMitRunden(1081m, steuersatz, false)));
            // 33 × 0.081 = 2.673, which falls between the 0.05 steps 2.65 and 2.70; this is the
            // only call here passing true.
            Console.WriteLine("Tax on 33.00 net, rounded to 0.05:     " + format.FormatBetrag(SteuerRechner.SteuerBetragAusNettoBetragMitRunden(33m, steuersatz, true)));
            // 1062 is 1000 plus 6.2 % of 1000, so at the flat factor the tax part is 62; the extra
            // BesteuerungsArt argument sets this call apart from the first.
            Console.WriteLine("Tax on 1'062.00 gross at flat 6.2 %:   " + format.FormatBetrag(SteuerRechner.SteuerBetragAusBruttoBetragMitRunden(1062m, steuersatz, false, BesteuerungsArt.Pauschalbesteuert)));

            var buchung = new Buchung { BuchungsText = "Rechnung 4711", NettoBetragLeitwaehrung = 1000m };
            // The text can span several lines, so CR LF pairs are replaced to keep it on one
            // console line.
            Console.WriteLine("Tax booking text:                      " + SteuerBuchungTextFormatter.SteuerBuchungsTextErstellen(steuersatz, buchung, format).Replace("\r\n", " | "));

            // The fiscal year bounds are built as local midnight and then converted to UTC,
            // matching the UTC in the property names.
            var einstellungen = new Einstellungen
            {
                MandantName = "Demo AG",
                UID = new UnternehmensIdentifikationsNummer("CHE-123.456.789"),
                GeschaeftsjahrVonDatumUTC = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Local).ToUniversalTime(),
                GeschaeftsjahrBisDatumUTC = new DateTime(2024, 12, 31, 0, 0, 0, DateTimeKind.Local).ToUniversalTime(),
            };
            // The return is dated 15 July for the second quarter, 1 April to 30 June 2024.
            var abrechnung = new MwstAbrechnung(einstellungen, new DateTime(2024, 7, 15), new DateRange(new DateTime(2024, 4, 1), new DateTime(2024, 6, 30)));
            Console.WriteLine("VAT return:                            " + abrechnung.AbrechnungMethode + ", file reference " + abrechnung.Aktenzeichen);

            // Three rules in two priorities: a fixed 500 and a share of base 2 both at priority 1,
            // and a Rest rule at priority 2.
            Pruefe(new Buchungsmethode("MIETE", BuchungsmethodeVerwaltungsTyp.Intern, "Miete auf Abteilungen", new VerteilMethode[]
            {
                new VerteilMethodeIntern { KontoID = "6000", Prioritaet = 1, BuchungsmethodeVerteilmethodeTyp = BuchungsmethodeVerteilmethodeTyp.FixbetragLeitwaehrung, Basiswert = 500m },
                new VerteilMethodeIntern { KontoID = "6010", Prioritaet = 2, BuchungsmethodeVerteilmethodeTyp = BuchungsmethodeVerteilmethodeTyp.Rest },
                new VerteilMethodeIntern { KontoID = "6020", Prioritaet = 1, BuchungsmethodeVerteilmethodeTyp = BuchungsmethodeVerteilmethodeTyp.Anteil, Basiswert = 2m },
            }));
            // A single share rule whose base value is zero; Pruefe prints whichever way the check
            // decides.
            Pruefe(new Buchungsmethode("ANTEIL0", BuchungsmethodeVerwaltungsTyp.Intern, "Anteil ohne Basis", new VerteilMethode[]
            {
                new VerteilMethodeIntern { KontoID = "6000", Prioritaet = 1, BuchungsmethodeVerteilmethodeTyp = BuchungsmethodeVerteilmethodeTyp.Anteil, Basiswert = 0m },
            }));
            // The exit code is 0 whatever Pruefe printed.
            return 0;
        }

        private static void Pruefe(Buchungsmethode methode)
        {
            try
            {
                methode.ThrowIfDataIsInvalid();
                // Each group's rules are joined with commas and the groups with slashes, so the
                // output shows which rules landed together. The cast assumes every rule is a
                // VerteilMethodeIntern, as all rules built in Main are.
                var reihenfolge = methode.VerteilMethodenSortiert.Select(gruppe => string.Join(", ", gruppe.Cast<VerteilMethodeIntern>().Select(regel => regel.KontoID + " " + regel.BuchungsmethodeVerteilmethodeTyp)));
                Console.WriteLine("Posting method " + methode.BuchungsmethodeID + " is valid; order: " + string.Join(" / ", reihenfolge));
            }
            catch (InvalidDataException exception)
            {
                Console.WriteLine("Posting method " + methode.BuchungsmethodeID + " is invalid: " + exception.Message);
            }
        }
    }
}
