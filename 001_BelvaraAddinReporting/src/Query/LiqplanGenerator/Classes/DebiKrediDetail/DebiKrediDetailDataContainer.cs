/*
 * Builds the debtor and creditor detail sections of the liquidity plan. The constructor loads open
 * items from the database and shifts their due dates, either by debtor credit days or by a
 * configured extension. It then loads the personal accounts those items reference. After
 * construction, the two Collect...Abschnitte methods must be called to fill each section. They
 * store the standing-order and payment-run rows passed in, group the open items per account into
 * cut-off-date columns, and sum every part into a total inflow/outflow row. Pre-entered creditor
 * items are loaded and added only when the report options do not exclude them.
 */
using System;
using System.Collections.Generic;
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.DAL.DbAccess;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Base;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Zahlungslauf;
using System.Linq;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.DebiKrediDetail
{
    /// <summary>
    /// Holds the raw open items and accounts loaded at construction and the two detail sections,
    /// which stay mostly unfilled until the matching Collect method runs.
    /// </summary>
    public class DebiKrediDetailDataContainer : DataContainerBase
    {
        /// <summary>
        /// Created up front so the Collect methods can assign into the section without a null
        /// check.
        /// </summary>
        public DebiKrediDetailAbschnitt DebitorenDetailAbschnitt { get; set; } =
            new DebiKrediDetailAbschnitt();

        public DebiKrediDetailAbschnitt KreditorenDetailAbschnitt { get; set; } = 
            new DebiKrediDetailAbschnitt();

        public enum DetailStufe
        {
            NurTotal = 1,
            MitTitel = 2,
            MitPKsUndDauerauftraege = 3,
            MitOPs = 4
        }

        public DebiKrediDetailDataContainer(DbAccess dbAccess, ReportOptions reportOptions) : base(dbAccess, reportOptions)
        {
            // Each loader returns items whose due dates are already shifted, so every later
            // bucketing into cut-off columns sees the adjusted dates.
            OffenePostenDebi = GetOffenePostenDebitoren(ReportOptions);
            OffenePostenKredi = GetOffenePostenKreditoren(ReportOptions);

            // When pre-entered items are excluded, OffenePostenKrediVorerfasste and
            // PersonenkontenKrediVorerfasst stay unset; CollectKrediDetailiertAbschnitte checks
            // the same option before reading them.
            if (!ReportOptions.VorerfasssteOPsAusschliessen)
            {
                OffenePostenKrediVorerfasste = GetVorerfassteOffenePostenKreditoren(ReportOptions);
            }

            // Must run after the item lists are loaded, since the accounts are fetched by the
            // PkIDs found in those items.
            PersonenkontenDebi = GetPersonenKontenPerOffenePosten(OffenePostenDebi, DbTableType.PersonenkontoDebitor);
            PersonenkontenKredi = GetPersonenKontenPerOffenePosten(OffenePostenKredi, DbTableType.PersonenkontoKreditor);

            if (!ReportOptions.VorerfasssteOPsAusschliessen)
            {
                PersonenkontenKrediVorerfasst = GetPersonenKontenPerOffenePosten(OffenePostenKrediVorerfasste, DbTableType.PersonenkontoKreditor);
            }
        }

        /// <summary>
        /// Filled by the constructor; the date shifts applied there change these item objects in
        /// place.
        /// </summary>
        public List<OffenerPosten> OffenePostenDebi { get; set; }
        public List<OffenerPosten> OffenePostenKredi { get; set; }
        public List<OffenerPosten> OffenePostenKrediVorerfasste { get; set; }

        public List<Personenkonto> PersonenkontenDebi { get; set; }
        public List<Personenkonto> PersonenkontenKredi { get; set; }
        public List<Personenkonto> PersonenkontenKrediVorerfasst { get; set; }

        /// <summary>
        /// Diese Methode sammelt alle Teil-Abschnitte fuer die Debitoren Detail Seite
        /// und speichert diese in die Public Properties vom Datacontainer
        /// </summary>
        public void CollectDebiDetailiertAbschnitte(
            List<DauerauftragZeile> dauerauftragZeilenDebi,
            List<ZahlungslaufZeile> zahlungslaufZeilen)
        {
            // Each part's total is computed right after its rows are stored, because the total is
            // built from those rows.
            DebitorenDetailAbschnitt.DauerauftragZeilen = dauerauftragZeilenDebi;
            DebitorenDetailAbschnitt.TotalBetragDauerauftragForStichdatenZeile =
                DauerauftragContainer.CollectDauerauftragTotalBetragZeile(DebitorenDetailAbschnitt.DauerauftragZeilen);

            DebitorenDetailAbschnitt.ZahlungslaufZeilen = zahlungslaufZeilen;
            DebitorenDetailAbschnitt.TotalBetragZahlungslaufZeilenForStichdatenZeile =
                ZahlungslaufDataContainer.CollectZahlungslaufZeileTotalBetragZeile(zahlungslaufZeilen);

            // Groups the debtor items into one summary row per account, with the individual items
            // nested beneath it.
            DebitorenDetailAbschnitt.OffenePostenZeilen =
                CollectDebiKrediDetailiertZeilen(OffenePostenDebi, PersonenkontenDebi);
            DebitorenDetailAbschnitt.TotalBetragOffenePostenForStichdatenZeile =
                CollectDebiKrediTotalBetragZeile(DebitorenDetailAbschnitt.OffenePostenZeilen);

            // Must come last because it reads all three totals; the debtor side has no pre-entered
            // part, so the three-argument overload is used.
            DebitorenDetailAbschnitt.TotalBetragLiqZuAbFlussForStichdatenZeile =
                CollectTotalLiqZuAbFluss(DebitorenDetailAbschnitt.TotalBetragDauerauftragForStichdatenZeile,
                    DebitorenDetailAbschnitt.TotalBetragZahlungslaufZeilenForStichdatenZeile,
                    DebitorenDetailAbschnitt.TotalBetragOffenePostenForStichdatenZeile);
        }

        /// <summary>
        /// Diese Methode sammelt alle Teil-Abschnitte fuer die Kreditoren Detail Seite
        /// und speichert diese in die Public Properties vom Datacontainer
        /// </summary>
        public void CollectKrediDetailiertAbschnitte(
            List<DauerauftragZeile> dauerauftragZeilenKredi,
            List<ZahlungslaufZeile> zahlungslaufZeilen)
        {
            // Same order as the debtor side; the creditor section additionally gets a pre-entered
            // part.
            KreditorenDetailAbschnitt.DauerauftragZeilen = dauerauftragZeilenKredi;
            KreditorenDetailAbschnitt.TotalBetragDauerauftragForStichdatenZeile =
                DauerauftragContainer.CollectDauerauftragTotalBetragZeile(KreditorenDetailAbschnitt.DauerauftragZeilen);

            KreditorenDetailAbschnitt.ZahlungslaufZeilen = zahlungslaufZeilen;
            KreditorenDetailAbschnitt.TotalBetragZahlungslaufZeilenForStichdatenZeile =
                ZahlungslaufDataContainer.CollectZahlungslaufZeileTotalBetragZeile(zahlungslaufZeilen);

            KreditorenDetailAbschnitt.OffenePostenZeilen =
                CollectDebiKrediDetailiertZeilen(OffenePostenKredi, PersonenkontenKredi);
            KreditorenDetailAbschnitt.TotalBetragOffenePostenForStichdatenZeile =
                CollectDebiKrediTotalBetragZeile(KreditorenDetailAbschnitt.OffenePostenZeilen);

            // Guarded by the same option as the constructor, because the pre-entered lists are
            // only loaded when the option is off.
            if (!ReportOptions.VorerfasssteOPsAusschliessen)
            {
                // Passing true makes the rows use the gross amount instead of the gross balance
                // and blanks their due date text.
                KreditorenDetailAbschnitt.OffenePostenZeilenVorerfasste =
                    CollectDebiKrediDetailiertZeilen(OffenePostenKrediVorerfasste, PersonenkontenKrediVorerfasst, true);
                KreditorenDetailAbschnitt.TotalBetragOffenePostenZeilenVorerfasste =
                    CollectDebiKrediTotalBetragZeile(KreditorenDetailAbschnitt.OffenePostenZeilenVorerfasste);
            }

            // The four-argument overload adds the pre-entered total and skips it when it is null.
            KreditorenDetailAbschnitt.TotalBetragLiqZuAbFlussForStichdatenZeile =
                CollectTotalLiqZuAbFluss(KreditorenDetailAbschnitt.TotalBetragDauerauftragForStichdatenZeile,
                    KreditorenDetailAbschnitt.TotalBetragZahlungslaufZeilenForStichdatenZeile,
                    KreditorenDetailAbschnitt.TotalBetragOffenePostenForStichdatenZeile,
                    KreditorenDetailAbschnitt.TotalBetragOffenePostenZeilenVorerfasste);
        }

        /// <summary>
        /// Diese Methode summiert alle OP/Kto Positionen um auf der Seite als
        /// Totalbetrag angezeigt zu werden
        /// </summary>
        public static DebiKrediDetailZeile CollectDebiKrediTotalBetragZeile(List<DebiKrediDetailZeile> offenePostenZeilen)
        {
            // Adds up the five cut-off columns of every row, and all other fields of the result
            // stay as on a new row. An empty list gives a row with default amounts, while a null
            // list throws in the foreach. Example: rows 100|0|0|0|0 and 20|30|0|0|0 give
            // 120|30|0|0|0.
            DebiKrediDetailZeile totalBetragZeile = new DebiKrediDetailZeile();

            foreach (DebiKrediDetailZeile tmpZeile in offenePostenZeilen)
            {
                totalBetragZeile.BetragStichdatum += tmpZeile.BetragStichdatum;
                totalBetragZeile.BetragStichdatumX1 += tmpZeile.BetragStichdatumX1;
                totalBetragZeile.BetragStichdatumX2 += tmpZeile.BetragStichdatumX2;
                totalBetragZeile.BetragStichdatumX3 += tmpZeile.BetragStichdatumX3;
                totalBetragZeile.BetragStichdatumX4 += tmpZeile.BetragStichdatumX4;
            }

            return totalBetragZeile;
        }

        /// <summary>
        /// Diese Methode holt alle noch offenen Offenen Posten fuer die Debitoren
        /// </summary>
        private List<OffenerPosten> GetOffenePostenDebitoren(ReportOptions reportOptions)
        {
            // Passes the last cut-off date and the dunning-level options to the finder, which
            // decides which items are returned.
            var offenePostenDebi =
                DalObjectFactory.CreateOffenerPostenFinder(DbAccess, DbTableType.OffenerPostenDebitor)
                    .FindByFaelligkeitsDate(ReportOptions.StichdatumX4Tg, ReportOptions.MahnStufeBeachten, ReportOptions.MahnStufe);

            // With the credit option on, each item's due date is moved by its debtor's credit
            // days, so the item can land in a later column. Example: due 10 March with 15 days
            // becomes 25 March. One account lookup runs per item, and it is repeated for items
            // that share an account.
            if (reportOptions.DebitorenBonitaetBeachten)
            {
                for (var i = 0; i < offenePostenDebi.Count; i++)
                {
                    var debiBonitaet = GetPersonenKontenDebiBonitaetInTagen(offenePostenDebi[i].PkID);
                    // Zero leaves the date unchanged; a negative value would move it earlier,
                    // since AddDays accepts negatives.
                    if (debiBonitaet != 0)
                    {
                        offenePostenDebi[i].FaelligDatum = offenePostenDebi[i].FaelligDatum.AddDays(debiBonitaet);
                    }
                }
            }

            return offenePostenDebi;
        }

        /// <summary>
        /// Diese Methode holt alle noch offenen Offenen Posten fuer die Kreditoren
        /// </summary>
        private List<OffenerPosten> GetOffenePostenKreditoren(ReportOptions reportOptions)
        {
            var offenePostenKredi =
                DalObjectFactory.CreateOffenerPostenFinder(DbAccess, DbTableType.OffenerPostenKreditor)
                    .FindByFaelligkeitsDate(ReportOptions.StichdatumX4Tg, ReportOptions.MahnStufeBeachten, ReportOptions.MahnStufe);

            // Creditor items are not shifted by credit days but by the general extension, if that
            // is enabled.
            offenePostenKredi = OffenerPostenStrecken(offenePostenKredi, ReportOptions.OPErstrecken,
                ReportOptions.OPErstreckenInTagen);

            return offenePostenKredi;
        }

        /// <summary>
        /// Diese Methode holt alle vorerfassten Offenen Posten fuer die Kreditoren
        /// </summary>
        private List<OffenerPosten> GetVorerfassteOffenePostenKreditoren(ReportOptions reportOptions)
        {
            var offenePostenKreditVorerfasst =
                DalObjectFactory.CreateOffenerPostenFinder(DbAccess, DbTableType.OffenerPostenKreditor)
                    .FindAlleVorerfasstenOPs();

            // Pre-entered items receive the same extension as booked creditor items.
            offenePostenKreditVorerfasst = OffenerPostenStrecken(offenePostenKreditVorerfasst, ReportOptions.OPErstrecken,
                ReportOptions.OPErstreckenInTagen);

            return offenePostenKreditVorerfasst;
        }

        /// <summary>
        /// Diese Methode hollt die Personenkonten anhand der ueber gegebenen
        /// Offenen Posten PkIds
        /// </summary>
        private List<Personenkonto> GetPersonenKontenPerOffenePosten(List<OffenerPosten> offenePosten, DbTableType dbTableType)
        {
            // Collects each PkID once in first-seen order, so the finder gets a list without
            // duplicates; an empty item list yields an empty id list.
            List<int> personenkontenPkIds = new List<int>();
            foreach (var op in offenePosten)
            {
                if (!personenkontenPkIds.Contains(op.PkID))
                {
                    personenkontenPkIds.Add(op.PkID);
                }
            }
            return DalObjectFactory.CreatePersonenkontoFinder(DbAccess, dbTableType).FindByPkIDList(personenkontenPkIds);
        }

        /// <summary>
        /// Diese Methode holt die Bonitaet der uebergebenen Debitoren PK ID und
        /// gibt diese als int Tage zurueck
        /// </summary>
        private int GetPersonenKontenDebiBonitaetInTagen(int pkKey)
        {
            // A new finder is created for every call, and this method runs once per debtor item
            // when credit days are honoured.
            return DalObjectFactory.CreatePersonenkontoFinder(DbAccess, DbTableType.PersonenkontoDebitor).CalcBonitaetByPkKey(pkKey);
        }

        /// <summary>
        /// Diese Methode verarbeitet die Offenen Posten und Personenkonten und
        /// sortiert diese in eine Collection von DebiKrediDetailZeile aufgrund der Stichdaten
        /// </summary>
        private List<DebiKrediDetailZeile> CollectDebiKrediDetailiertZeilen(List<OffenerPosten> offenePosten,
            List<Personenkonto> personenkonten, bool istVorerfassterOP = false)
        {
            // The five cut-off dates come from the base class. The chain below places an item in
            // the first date its due date does not exceed, so the columns are distinct only if the
            // dates ascend.
            GetAlleStichdaten(out var stichDatumUm,
                out var stichDatumUmX1,
                out var stichDatumUmX2,
                out var stichDatumUmX3,
                out var stichDatumUmX4);

            List<DebiKrediDetailZeile> resultCollection = new List<DebiKrediDetailZeile>();
            foreach (OffenerPosten offenerPosten in offenePosten)
            {
                var currDetailZeile = new DebiKrediDetailZeile();

                // Every item gets its own detail row, labelled with its id and booking text.
                currDetailZeile.Bezeichnung = $"- {offenerPosten.OpID} {offenerPosten.BuchungsText}";
                currDetailZeile.FaelligkeitsDatum = offenerPosten.FaelligDatum.ToShortDateString();
                currDetailZeile.GeldKonto = offenerPosten.BankNr;
                // The currency comes from the item's bank; if that bank is not in the map,
                // Waehrung stays unset.
                if (WaehrungProInternenBank.TryGetValue(offenerPosten.BankNr, out var wahrungInfo))
                {
                    currDetailZeile.Waehrung = wahrungInfo.Kuerzel;
                }

                // Pre-entered items are bucketed by their gross amount, booked items by their
                // gross balance, both in lead currency. An item due after the last cut-off date
                // matches no branch, so its row keeps default amounts but is still listed.
                if (istVorerfassterOP)
                {
                    if (offenerPosten.FaelligDatum <= stichDatumUm)
                    {
                        currDetailZeile.BetragStichdatum = offenerPosten.BruttoBetragLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichDatumUmX1)
                    {
                        currDetailZeile.BetragStichdatumX1 = offenerPosten.BruttoBetragLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichDatumUmX2)
                    {
                        currDetailZeile.BetragStichdatumX2 = offenerPosten.BruttoBetragLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichDatumUmX3)
                    {
                        currDetailZeile.BetragStichdatumX3 = offenerPosten.BruttoBetragLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichDatumUmX4)
                    {
                        currDetailZeile.BetragStichdatumX4 = offenerPosten.BruttoBetragLeitwaehrung;
                    }

                    // Pre-entered rows show no due date; this overwrites the value set above.
                    currDetailZeile.FaelligkeitsDatum = string.Empty;
                }
                else
                {
                    if (offenerPosten.FaelligDatum <= stichDatumUm)
                    {
                        currDetailZeile.BetragStichdatum = offenerPosten.BruttoSaldoLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichDatumUmX1)
                    {
                        currDetailZeile.BetragStichdatumX1 = offenerPosten.BruttoSaldoLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichDatumUmX2)
                    {
                        currDetailZeile.BetragStichdatumX2 = offenerPosten.BruttoSaldoLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichDatumUmX3)
                    {
                        currDetailZeile.BetragStichdatumX3 = offenerPosten.BruttoSaldoLeitwaehrung;
                    }
                    else if (offenerPosten.FaelligDatum <= stichDatumUmX4)
                    {
                        currDetailZeile.BetragStichdatumX4 = offenerPosten.BruttoSaldoLeitwaehrung;
                    }
                }

                // The first item of a PkID creates a summary row, and later items add their
                // amounts to it and are nested under it. Example: two items of account 7, with 100
                // in the first column and 50 in the second, give one summary row 100|50|0|0|0 with
                // two nested rows. Summary rows keep the order in which accounts first appear.
                if (resultCollection.Any(pk => pk.PKID == offenerPosten.PkID))
                {
                    var indexOfPk = resultCollection.FindIndex(pk => pk.PKID == offenerPosten.PkID);

                    resultCollection[indexOfPk].AddBetragForStichdaten(
                        currDetailZeile.BetragStichdatum,
                        currDetailZeile.BetragStichdatumX1,
                        currDetailZeile.BetragStichdatumX2,
                        currDetailZeile.BetragStichdatumX3,
                        currDetailZeile.BetragStichdatumX4);
                    resultCollection[indexOfPk].OffenePostenDetailZeilen.Add(currDetailZeile);
                }
                else
                {
                    var currSammelDetailZeile = new DebiKrediDetailZeile();
                    currSammelDetailZeile.PKID = offenerPosten.PkID;
                    // The summary row takes the currency of the account's first item, even if
                    // later items use a different bank.
                    currSammelDetailZeile.Waehrung = currDetailZeile.Waehrung;

                    // If no loaded account matches the PkID, the summary row gets no label.
                    if (personenkonten.Any(pk => pk.PkID == offenerPosten.PkID))
                    {
                        var zugehoerigesPersonenkonto = personenkonten.FindIndex(pk => pk.PkID == offenerPosten.PkID);
                        currSammelDetailZeile.Bezeichnung =
                            $"{personenkonten[zugehoerigesPersonenkonto].PkID} {personenkonten[zugehoerigesPersonenkonto].Bezeichnung}";
                    }

                    currSammelDetailZeile.AddBetragForStichdaten(
                        currDetailZeile.BetragStichdatum,
                        currDetailZeile.BetragStichdatumX1,
                        currDetailZeile.BetragStichdatumX2,
                        currDetailZeile.BetragStichdatumX3,
                        currDetailZeile.BetragStichdatumX4);
                    currSammelDetailZeile.OffenePostenDetailZeilen.Add(currDetailZeile);

                    resultCollection.Add(currSammelDetailZeile);
                }
            }

            return resultCollection;
        }

        /// <summary>
        /// Diese Methode kalkuliert den Liquiditaetszu-/abfluss
        /// </summary>
        private DebiKrediDetailZeile CollectTotalLiqZuAbFluss(DauerauftragZeile totalBetragDauerauftragForStichdatenZeile, ZahlungslaufZeile totalBetragZahlungslaufZeilenForStichdatenZeile,
            DebiKrediDetailZeile totalBetragOffenePostenForStichdatenZeile)
        {
            // Passes null for the pre-entered part, which the full overload skips.
            return CollectTotalLiqZuAbFluss(totalBetragDauerauftragForStichdatenZeile,
                totalBetragZahlungslaufZeilenForStichdatenZeile, totalBetragOffenePostenForStichdatenZeile, null);
        }

        /// <summary>
        /// Diese Methode kalkuliert den Liquiditaetszu-/abfluss
        /// </summary>
        private DebiKrediDetailZeile CollectTotalLiqZuAbFluss(DauerauftragZeile totalBetragDauerauftragForStichdatenZeile, ZahlungslaufZeile totalBetragZahlungslaufZeilenForStichdatenZeile, 
            DebiKrediDetailZeile totalBetragOffenePostenForStichdatenZeile, 
            DebiKrediDetailZeile totalBetragOffenePostenZeilenVorerfasste)
        {
            // Starts from the standing-order total by assignment, then adds the other parts and
            // skips any that are null. Example: 200 from standing orders, -50 from payment runs
            // and 300 from open items give 450 in that column. Signs come only from the input
            // rows.
            DebiKrediDetailZeile totalLiqZuAbFluss = new DebiKrediDetailZeile();

            // If the standing-order total is null, the sums start from the amounts of a new row.
            if (totalBetragDauerauftragForStichdatenZeile != null)
            {
                totalLiqZuAbFluss.BetragStichdatum = totalBetragDauerauftragForStichdatenZeile.BetragStichdatum;
                totalLiqZuAbFluss.BetragStichdatumX1 = totalBetragDauerauftragForStichdatenZeile.BetragStichdatumX1;
                totalLiqZuAbFluss.BetragStichdatumX2 = totalBetragDauerauftragForStichdatenZeile.BetragStichdatumX2;
                totalLiqZuAbFluss.BetragStichdatumX3 = totalBetragDauerauftragForStichdatenZeile.BetragStichdatumX3;
                totalLiqZuAbFluss.BetragStichdatumX4 = totalBetragDauerauftragForStichdatenZeile.BetragStichdatumX4;
            }

            if (totalBetragZahlungslaufZeilenForStichdatenZeile != null)
            {
                totalLiqZuAbFluss.BetragStichdatum += totalBetragZahlungslaufZeilenForStichdatenZeile.BetragStichdatum;
                totalLiqZuAbFluss.BetragStichdatumX1 += totalBetragZahlungslaufZeilenForStichdatenZeile.BetragStichdatumX1;
                totalLiqZuAbFluss.BetragStichdatumX2 += totalBetragZahlungslaufZeilenForStichdatenZeile.BetragStichdatumX2;
                totalLiqZuAbFluss.BetragStichdatumX3 += totalBetragZahlungslaufZeilenForStichdatenZeile.BetragStichdatumX3;
                totalLiqZuAbFluss.BetragStichdatumX4 += totalBetragZahlungslaufZeilenForStichdatenZeile.BetragStichdatumX4;
            }

            if (totalBetragOffenePostenForStichdatenZeile != null)
            {
                totalLiqZuAbFluss.BetragStichdatum += totalBetragOffenePostenForStichdatenZeile.BetragStichdatum;
                totalLiqZuAbFluss.BetragStichdatumX1 += totalBetragOffenePostenForStichdatenZeile.BetragStichdatumX1;
                totalLiqZuAbFluss.BetragStichdatumX2 += totalBetragOffenePostenForStichdatenZeile.BetragStichdatumX2;
                totalLiqZuAbFluss.BetragStichdatumX3 += totalBetragOffenePostenForStichdatenZeile.BetragStichdatumX3;
                totalLiqZuAbFluss.BetragStichdatumX4 += totalBetragOffenePostenForStichdatenZeile.BetragStichdatumX4;
            }

            if (totalBetragOffenePostenZeilenVorerfasste != null)
            {
                totalLiqZuAbFluss.BetragStichdatum += totalBetragOffenePostenZeilenVorerfasste.BetragStichdatum;
                totalLiqZuAbFluss.BetragStichdatumX1 += totalBetragOffenePostenZeilenVorerfasste.BetragStichdatumX1;
                totalLiqZuAbFluss.BetragStichdatumX2 += totalBetragOffenePostenZeilenVorerfasste.BetragStichdatumX2;
                totalLiqZuAbFluss.BetragStichdatumX3 += totalBetragOffenePostenZeilenVorerfasste.BetragStichdatumX3;
                totalLiqZuAbFluss.BetragStichdatumX4 += totalBetragOffenePostenZeilenVorerfasste.BetragStichdatumX4;
            }

            return totalLiqZuAbFluss;
        }

        /// <summary>
        /// Diese Methode erstreckt alle Offenen Posten einer Collection wenn
        /// opStrecken true ist, andernfalls gibt die unveraenderte Collection als Antwort
        /// </summary>
        private List<OffenerPosten> OffenerPostenStrecken(List<OffenerPosten> offenePosten, bool opStrecken, int opErstreckenInTagen)
        {
            // Shifts every item's due date in place by ReportOptions.OPErstreckenInTagen. It
            // returns the same list object, so the caller's list already holds the change.
            if (opStrecken)
            {
                for (int i = 0; i < offenePosten.Count; i++)
                {
                    offenePosten[i].FaelligDatum = offenePosten[i].FaelligDatum.AddDays(ReportOptions.OPErstreckenInTagen);
                }
            }

            return offenePosten;
        }
    }
}
