/*
 * Loads debtor and creditor payment-run data at construction and turns it into grouped liquidity
 * rows. The constructor fetches all run entries for each side, then the runs and open items those
 * entries point to. CollectZahlungsLaeufeKrediZeilen and CollectZahlungsLaeufeDebiZeilen pass that
 * state into CollectZahlungsLaeufeZeilen, which builds one parent row per run number with one
 * child row per open item and puts each item's amount into the first due-date bucket it fits.
 * CollectZahlungslaufZeileTotalBetragZeile then reduces a list of rows to a single total row.
 */
using Belvara.Addin.Reporting.Properties;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Base;
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Zahlungslauf
{
    public class ZahlungslaufDataContainer : DataContainerBase
    {
        public List<ZahlungslaufZeile> ZahlungslaufKrediZeilen { get; set; } = new List<ZahlungslaufZeile>();
        public List<ZahlungslaufZeile> ZahlungslaufDebiZeilen { get; set; } = new List<ZahlungslaufZeile>();

        public ZahlungslaufDataContainer(DbAccess dbAccess, ReportOptions reportOptions) : base(dbAccess, reportOptions)
        {
            // Entries must be loaded first, because the run lookup and the open-item lookup for
            // each side both take the entry list as input.
            this.ZahlungsLaufEintraegeDebi = GetZahlungslauefe(DbTableType.ZahlungslaufEintragDebi);
            this.ZahlunglaeufeDebi = GetZahlungslaeufe(this.ZahlungsLaufEintraegeDebi, NebenbuecherTyp.Debitoren);
            this.ZahlungsLaufEintraegeKredi = GetZahlungslauefe(DbTableType.ZahlungslaufEintragKredi);
            this.ZahlunglaeufeKredi = GetZahlungslaeufe(this.ZahlungsLaufEintraegeKredi, NebenbuecherTyp.Kreditoren);
            this.OffenerPostenDebi = GetOPsByZahlungslaeufe(this.ZahlungsLaufEintraegeDebi, DbTableType.OffenerPostenDebitor);
            this.OffenerPostenKredi = GetOPsByZahlungslaeufe(this.ZahlungsLaufEintraegeKredi, DbTableType.OffenerPostenKreditor);
        }

        public List<ZahlungslaufEintrag> ZahlungsLaufEintraegeDebi { get; set; }
        public List<ZahlungslaufEintrag> ZahlungsLaufEintraegeKredi { get; set; }
        private List<Business.Domain.Zahlungslauf> ZahlunglaeufeDebi { get; set; }
        private List<Business.Domain.Zahlungslauf> ZahlunglaeufeKredi { get; set; }
        public List<OffenerPosten> OffenerPostenDebi { get; set; }
        public List<OffenerPosten> OffenerPostenKredi { get; set; }


        public void CollectZahlungsLaeufeKrediZeilen()
        {
            // Creditor runs pass isKredi true, so the runs are cast to ZahlungslaufKredi. The
            // result replaces the previous list instead of being appended to it.
            this.ZahlungslaufKrediZeilen = CollectZahlungsLaeufeZeilen(this.OffenerPostenKredi, this.ZahlunglaeufeKredi, true);
        }

        public void CollectZahlungsLaeufeDebiZeilen()
        {
            this.ZahlungslaufDebiZeilen = CollectZahlungsLaeufeZeilen(this.OffenerPostenDebi, this.ZahlunglaeufeDebi, false);
        }

        /// <summary>
        /// Adds up the five amount fields of the rows passed in, not those of their nested
        /// ZahlungslaufZeilen, so passing parent rows totals at parent level. An empty list returns
        /// a new row with default amounts.
        /// </summary>
        public static ZahlungslaufZeile CollectZahlungslaufZeileTotalBetragZeile(List<ZahlungslaufZeile> zahlungslaufZeilen)
        {
            ZahlungslaufZeile totalBetrag = new ZahlungslaufZeile();
            foreach (var zahlungslaufZeile in zahlungslaufZeilen)
            {
                totalBetrag.BetragStichdatum += zahlungslaufZeile.BetragStichdatum;
                totalBetrag.BetragStichdatumX1 += zahlungslaufZeile.BetragStichdatumX1;
                totalBetrag.BetragStichdatumX2 += zahlungslaufZeile.BetragStichdatumX2;
                totalBetrag.BetragStichdatumX3 += zahlungslaufZeile.BetragStichdatumX3;
                totalBetrag.BetragStichdatumX4 += zahlungslaufZeile.BetragStichdatumX4;
            }

            return totalBetrag;
        }

        /// <summary>
        /// Builds the distinct run numbers in first-seen order, so entries with run numbers 5, 7, 5
        /// give [5, 7], and fetches those runs through the finder for the given ledger type.
        /// </summary>
        private List<Business.Domain.Zahlungslauf> GetZahlungslaeufe(List<ZahlungslaufEintrag> zahlungsLaeufEintraege, NebenbuecherTyp nebenbuecherTyp)
        {
            IZahlungslaufFinder zahlungslaufFinder = DalObjectFactory.CreateZahlungslaufFinder(this.DbAccess, nebenbuecherTyp);
            List<int> zahlungslaufNumbers = new List<int>();
            foreach (ZahlungslaufEintrag zahlungsLaufEintrag in zahlungsLaeufEintraege)
            {
                if (!zahlungslaufNumbers.Contains(zahlungsLaufEintrag.ZahlungslaufNummer)) {
                    zahlungslaufNumbers.Add(zahlungsLaufEintrag.ZahlungslaufNummer);
                }
            }
            return zahlungslaufFinder.FindByZahlungslaufNummern(zahlungslaufNumbers);
        }

        private List<ZahlungslaufEintrag> GetZahlungslauefe(DbTableType zahlungslaufEintragTableType) {
            IZahlungslaufEintragFinder zahlungslaufEintragFinderDebi = DalObjectFactory.CreateZahlungslaufEintragFinder(this.DbAccess, zahlungslaufEintragTableType);
            return zahlungslaufEintragFinderDebi.FindAllZahlungslauf();
        }

        /// <summary>
        /// Collects the OpId of every entry, keeping duplicates, and fetches the open items for
        /// that list from the given open-item table.
        /// </summary>
        private List<OffenerPosten> GetOPsByZahlungslaeufe(List<ZahlungslaufEintrag> zahlungsLaeufe, DbTableType dbTableType) {
            IOffenerPostenFinder offenerPostenDebiFinder = DalObjectFactory.CreateOffenerPostenFinder(this.DbAccess, dbTableType);
            List<string> opIds = new List<string>();
            foreach (ZahlungslaufEintrag zahlunsglauf in zahlungsLaeufe)
            {
                opIds.Add(zahlunsglauf.OpId);
            }
            return offenerPostenDebiFinder.FindByOpIDList(opIds);
        }

        /// <summary>
        /// Builds a two-level list: one parent row per ZahlungslaufNummer, in the order the open
        /// items first mention it, each holding one child row per open item. istVorerfassterOP
        /// switches the amount source from BruttoSaldoLeitwaehrung to BruttoBetragLeitwaehrung and
        /// blanks the due-date text.
        /// </summary>
        public List<ZahlungslaufZeile> CollectZahlungsLaeufeZeilen(List<OffenerPosten> offenePosten, List<Business.Domain.Zahlungslauf> zahlungslaeufe, bool isKredi, bool istVorerfassterOP = false)
        {
            // The five cutoffs are tested in the order stichdatum, X1, X2, X3, X4, so they are
            // expected to ascend. An item is placed by the first cutoff its due date does not
            // exceed.
            GetAlleStichdaten(out System.DateTime stichdatum, out System.DateTime stichdatumX1, out System.DateTime stichdatumX2, out System.DateTime stichdatumX3, out System.DateTime stichdatumX4);

            List<ZahlungslaufZeile> zahlungslaeufeZeilen = new List<ZahlungslaufZeile>();
            foreach (OffenerPosten offenerPosten in offenePosten)
            {
                // Precondition: a run with the item's ZahlungslaufNummer must be in
                // zahlungslaeufe, because its value date and description text are read below.
                var zahlungslauf = zahlungslaeufe.FirstOrDefault(lauf => lauf.ZahlungslaufNummer == offenerPosten.ZahlungslaufNummer);
                ZahlungslaufKredi zahlungslaufKredi = new ZahlungslaufKredi();
                ZahlungslaufDebi zahlungslaufDebi = new ZahlungslaufDebi();
                // isKredi must match the run type in the list; otherwise the explicit cast throws
                // InvalidCastException.
                if (isKredi)
                {
                    zahlungslaufKredi = (ZahlungslaufKredi)zahlungslauf;
                }
                else
                {
                    zahlungslaufDebi = (ZahlungslaufDebi)zahlungslauf;
                }

                ZahlungslaufZeile zahlungslaufZeile = new ZahlungslaufZeile();
                zahlungslaufZeile.Bezeichnung = "- " + offenerPosten.OpID + " " + offenerPosten.BuchungsText;
                zahlungslaufZeile.GeldKonto = offenerPosten.BankNr;
                if (isKredi)
                {
                    // The due-date column shows the run's value date; the item's own FaelligDatum
                    // is used only to choose the amount bucket.
                    zahlungslaufZeile.FaelligkeitsDatum = zahlungslaufKredi.ValutaDatumZeitUTC.ToShortDateString();
                }
                else
                {
                    zahlungslaufZeile.FaelligkeitsDatum = zahlungslaufDebi.ValutaDatumZeitUTC.ToShortDateString();
                }


                // Currency is set only when the item's bank number is found in
                // WaehrungProInternenBank; otherwise Waehrung keeps its default.
                if (WaehrungProInternenBank.TryGetValue(offenerPosten.BankNr, out Business.Domain.Waehrung waehrung))
                {
                    zahlungslaufZeile.Waehrung = waehrung.Kuerzel;
                }
                if (istVorerfassterOP)
                {
                    // Worked case: with stichdatum on the 10th and stichdatumX1 on the 20th, an
                    // item due on the 15th fails the first test and passes the second, so only
                    // BetragStichdatumX1 gets its amount. An item due after stichdatumX4 gets no
                    // amount but is still added as a child row.
                    if (offenerPosten.FaelligDatum <= stichdatum)
                    {
                        zahlungslaufZeile.BetragStichdatum = offenerPosten.BruttoBetragLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichdatumX1)
                    {
                        zahlungslaufZeile.BetragStichdatumX1 = offenerPosten.BruttoBetragLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichdatumX2)
                    {
                        zahlungslaufZeile.BetragStichdatumX2 = offenerPosten.BruttoBetragLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichdatumX3)
                    {
                        zahlungslaufZeile.BetragStichdatumX3 = offenerPosten.BruttoBetragLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichdatumX4)
                    {
                        zahlungslaufZeile.BetragStichdatumX4 = offenerPosten.BruttoBetragLeitwaehrung;
                    }
                    // For pre-entered items, this blanks the due-date text that was set from the
                    // run's value date above.
                    zahlungslaufZeile.FaelligkeitsDatum = string.Empty;
                }
                else
                {
                    if (offenerPosten.FaelligDatum <= stichdatum)
                    {
                        zahlungslaufZeile.BetragStichdatum = offenerPosten.BruttoSaldoLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichdatumX1)
                    {
                        zahlungslaufZeile.BetragStichdatumX1 = offenerPosten.BruttoSaldoLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichdatumX2)
                    {
                        zahlungslaufZeile.BetragStichdatumX2 = offenerPosten.BruttoSaldoLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichdatumX3)
                    {
                        zahlungslaufZeile.BetragStichdatumX3 = offenerPosten.BruttoSaldoLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichdatumX4)
                    {
                        zahlungslaufZeile.BetragStichdatumX4 = offenerPosten.BruttoSaldoLeitwaehrung;
                    }
                }

                // Only parent rows are held in this list and they are matched on LaufNummer, so
                // each run number appears in it once.
                if (zahlungslaeufeZeilen.Any(lauf => lauf.LaufNummer == offenerPosten.ZahlungslaufNummer))
                {
                    int index = zahlungslaeufeZeilen.FindIndex(lauf => lauf.LaufNummer == offenerPosten.ZahlungslaufNummer);
                    // The parent receives the child's five bucket amounts through
                    // AddBetragForStichdaten before the child row is attached to it.
                    zahlungslaeufeZeilen[index].AddBetragForStichdaten(zahlungslaufZeile.BetragStichdatum, zahlungslaufZeile.BetragStichdatumX1, zahlungslaufZeile.BetragStichdatumX2,
                        zahlungslaufZeile.BetragStichdatumX3, zahlungslaufZeile.BetragStichdatumX4);
                    zahlungslaeufeZeilen[index].ZahlungslaufZeilen.Add(zahlungslaufZeile);
                }
                else
                {
                    ZahlungslaufZeile zahlungslaufPrallentZeile = new ZahlungslaufZeile();
                    zahlungslaufPrallentZeile.LaufNummer = offenerPosten.ZahlungslaufNummer;
                    // A new parent takes its currency from the first item of the run that creates
                    // it; later items of the same run do not change it.
                    zahlungslaufPrallentZeile.Waehrung = zahlungslaufZeile.Waehrung;
                    // The label is the resource text, then the run number, then run-specific
                    // information in parentheses: the creditor text for creditor runs or
                    // ZahlungslaufInfo for debtor runs.
                    zahlungslaufPrallentZeile.Bezeichnung = string.Format(Resources.LiqPlanReport_Zahlungslauf_LaufNr + " " + offenerPosten.ZahlungslaufNummer + " ");
                    if (isKredi)
                    {
                        zahlungslaufPrallentZeile.Bezeichnung += "(" + zahlungslaufKredi.AvisAndZahlungslaufVerguetungTypText + ")";
                    }
                    else
                    {
                        zahlungslaufPrallentZeile.Bezeichnung += "(" + zahlungslaufDebi.ZahlungslaufInfo + ")";
                    }

                    zahlungslaufPrallentZeile.AddBetragForStichdaten(zahlungslaufZeile.BetragStichdatum, zahlungslaufZeile.BetragStichdatumX1, zahlungslaufZeile.BetragStichdatumX2,
                        zahlungslaufZeile.BetragStichdatumX3, zahlungslaufZeile.BetragStichdatumX4);
                    zahlungslaufPrallentZeile.ZahlungslaufZeilen.Add(zahlungslaufZeile);
                    zahlungslaeufeZeilen.Add(zahlungslaufPrallentZeile);
                }
            }

            return zahlungslaeufeZeilen;
        }
    }
}
