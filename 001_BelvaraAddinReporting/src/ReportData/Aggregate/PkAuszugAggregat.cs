using System;
using System.Collections.Generic;
using System.Linq;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using Belvara.Components;

namespace Belvara.Addin.Reporting.ReportData.Aggregate
{
    public class PkAuszugAggregat
    {
        public PkAuszugAggregat()
        {
            LastElement = false;
            HasChildren = false;
            VortragLW_OR_FW = 0;
        }

        public string Id { get; set; }
        public bool FirstData { get; set; }
        public bool LastData { get; set; }
        public bool HasChildren { get; set; }

        public DateTime buchungdate { get; set; }
        public int BelegNummer { get; set; }

        public int Position { get; set; }
        public bool IstFremdwaehrung { get; set; }
        public string OpId { get; set; }
        public string BuchungsTextZeile1 { get; set; }
        public string BuchungsTextZeile2 { get; set; }

        //Stammdaten
        public int PkID { get; set; }
        public string PkBezeichnung { get; set; }
        public string Kurzname { get; set; }
        public string Ort { get; set; }
        public string Konto { get; set; }
        public string GKonto { get; set; }

        //Umsätze
        public bool IstHabenBuchung { get; set; }
        public decimal Soll { get; set; }
        public decimal Haben { get; set; }
        public decimal SollFW { get; set; }
        public decimal HabenFW { get; set; }

        /// <summary>
        /// Chooses foreign or home currency amounts from IstFremdwaehrung; the other
        /// *AccordingFWStatus properties use the same rule.
        /// </summary>
        public decimal SollAccordingFWStatus => IstFremdwaehrung ? SollFW : Soll;

        public decimal HabenAccordingFWStatus => IstFremdwaehrung ? HabenFW : Haben;

        // Hinweis: die LW Beträge der Nebenbücher die über das Felde LeitwaehrungBuchungssatzAlsFW
        //          in die DCCURF eingefügt weden enthalten im Feld DBORTO den negativen LW Betrag des
        //          Hauptbuchbuchungssatzes.
        //          In den Standardberichten wird deshalb zur Summenbildung das Feld DCBTOT verwendet,
        //          für das die DB-Trigger den Wert abhängig von der Währung setzen.
        //          Um die Effekte der negativen Beträge zu neutralisieren wird der Betrag:
        //              - negiert wenn das Buchungskennzeichen auf Soll ist
        //              - eins zu eins in die Aufsummierung eingeht wenn das Buchungskennzeichen auf Haben ist
        //          Damit ist die Darstellung und die Summierung der Umsätze für Nebenbuchbuchungen im
        //          Gegensatz zum Hauptbuch vertauscht.
        //          Die von den DB-Triggern angelegten Beträge können nicht mehr verändert werden - daher
        //          erfolgt die Korrektur in Business Referenzen.
        //          Bei der neuen Parametrisierung kann zu jedem Summierungsfeld ein
        //          Betragskorrektur-Faktor anegegeben werden (siehe Klassen DebiKrediGeneratorDataProvider.cs,
        //          DebiKrediGeneratorDataProvider20140121.cs, SSPOSATZERWEITERN.cs und Struktur.sp)
        public decimal BetragLW => IstHabenBuchung ? Haben : Soll;

        public NebenbuecherTyp? NebenbuecherType { get; set; }

        /// <summary>
        /// Home currency amount for foreign currency rows only; 0 when the row is in home currency.
        /// </summary>
        public decimal BetragLWAcordingBookType
        {
            get
            {
                if (!IstFremdwaehrung)
                    return 0;

                if (NebenbuecherType == NebenbuecherTyp.Sachkonto)
                {
                    // For Sachkonto the sign is the reverse of the other ledger types: a Soll
                    // amount of 100 gives -100 here, a Haben amount of 100 gives 100.
                    return IstHabenBuchung ? BetragLW : BetragLW * (-1); //Negation muss Rückgängig gemacht werden
                }
                else
                {
                    // For other ledger types, including a null NebenbuecherType, a Haben amount of
                    // 100 gives -100 and a Soll amount of 100 gives 100.
                    return IstHabenBuchung ? BetragLW * (-1) : BetragLW; //Negation muss Rückgängig gemacht werden
                }
            }
        }

        public decimal BetragLWSummiert { get; set; }

        //Summen bezogen auf PK
        public decimal SollTotalPK { get; set; }
        public decimal HabenTotalPK { get; set; }
        public decimal SollFWTotalPK { get; set; }
        public decimal HabenFWTotalPK { get; set; }
        public decimal SollTotalPKAccordingFWStatus => IstFremdwaehrung ? SollFWTotalPK : SollTotalPK;

        public decimal HabenTotalPKAccordingFWStatus => IstFremdwaehrung ? HabenFWTotalPK : HabenTotalPK;

        public decimal FWKurs { get; set; }
        public decimal Saldo { get; set; }
        public decimal SaldoFW { get; set; }
        public decimal SaldoAccordingFWStatus => IstFremdwaehrung ? SaldoFW : Saldo;

        //Zugehörige Währung
        public string CurId { get; set; }

        // Kontenstandsvortrag
        public decimal Vortrag { get; set; }
        public decimal VortragFW { get; set; }

        // Kontenstandsvortrag
        public decimal VortragLW_OR_FW { get; set; }

        public bool LastElement { get; set; }
        public List<PkAuszugAggregat> List { get; set; }

        /// <summary>
        /// Applies the three report filters in order, each to the list left by the one before;
        /// every filter builds a new list, which is why the list is passed by ref and the caller's
        /// variable is replaced.
        /// </summary>
        public static void ReportOptionsFilter(ref List<PkAuszugAggregat> pKAuszug, ReportOptions reportOptions)
        {
            //Einmalkunden ausblenden
            if (reportOptions.OhneEinmalkundenOderInaktive == true)
                pKAuszug = pKAuszug.Where(x => x.HasChildren == true).ToList();

            //Leere PK unterdrücken?
            if (reportOptions.PK_Filter_Leere_Unterdruecken == true)
            {
                int[] PKLeere = GetPkOhneLeere(pKAuszug);
                // Keeps rows whose PkID has a non-zero total; a PK is dropped only when every sum,
                // in home and foreign currency, is zero.
                pKAuszug = pKAuszug.Where(x => PKLeere.Contains(x.PkID)).ToList();
            }

            //Nullsalden unterdrücken?
            if (reportOptions.PK_Filter_MitNullsaldo_Unterdruecken == true)
            {
                // Runs on the list already reduced by the filters above, so the last-data rows it
                // looks at are only those that survived them.
                int[] PKNullSaldo = GetPkMitNullsaldo(pKAuszug);
                pKAuszug = pKAuszug.Where(x => PKNullSaldo.Contains(x.PkID)).ToList();
            }
        }

        /// <summary>
        /// Returns the PkIDs to keep, despite the variable names: a PK is listed when any of its
        /// summed Soll, Haben or Saldo totals is non-zero.
        /// </summary>
        private static int[] GetPkOhneLeere(List<PkAuszugAggregat> pKAuszug)
        {
            var summenListe = pKAuszug.GroupBy(item => item.PkID).Select(group => new
            {
                PK = group.Key,
                TotalSoll = group.ToList().Sum(x => x.SollTotalPK),
                TotalHaben = group.ToList().Sum(x => x.HabenTotalPK),
                TotalSaldo = group.ToList().Sum(x => x.Saldo),
                TotalSollFw = group.ToList().Sum(x => x.SollFWTotalPK),
                TotalHabenFw = group.ToList().Sum(x => x.HabenFWTotalPK),
                TotalSaldoFw = group.ToList().Sum(x => x.SaldoFW)
            }).ToList();

            // Home currency: a PK with SollTotalPK 0, HabenTotalPK 0 and Saldo 0 over all its rows
            // is missing here.
            var pkAusblenden = summenListe.Where(x => x.TotalSoll != 0 || x.TotalHaben != 0 || x.TotalSaldo != 0)
                .Select(x => x.PK).ToArray();

            var pkFWAusblenden = summenListe.Where(x => x.TotalSollFw != 0 || x.TotalHabenFw != 0 || x.TotalSaldoFw != 0)
                .Select(x => x.PK).ToArray();

            // Union of home and foreign currency hits, with duplicates removed, so a PK with
            // activity in only one currency is still kept.
            pkAusblenden = pkAusblenden.Union(pkFWAusblenden).ToArray();
            return pkAusblenden;
        }

        /// <summary>
        /// Only rows with LastData set go into the sums, so each PK's saldo comes from its closing
        /// row(s); a PK without such a row never appears and is filtered out.
        /// </summary>
        private static int[] GetPkMitNullsaldo(List<PkAuszugAggregat> pKAuszug)
        {
            // The kept PKs are those with a non-zero home currency saldo; TotalSaldoFw is computed
            // but not checked.
            return pKAuszug.Where(x => x.LastData == true)
                        .GroupBy(item => item.PkID)
                        .Select(@group => new
                        {
                            PK = @group.Key,
                            TotalSaldo = @group.ToList().Sum(x => x.Saldo),
                            TotalSaldoFw = @group.ToList().Sum(x => x.SaldoFW)
                        })
                        .ToList()
                        .Where(x => x.TotalSaldo != 0)
                        .Select(x => x.PK)
                        .ToArray();
        }
    }
}
