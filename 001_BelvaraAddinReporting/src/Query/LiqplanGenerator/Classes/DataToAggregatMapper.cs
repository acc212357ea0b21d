/*
 * Turns the finished liquidity-plan data containers into a flat, ordered list of LiqPlanAggregat
 * rows, which the report prints top to bottom. Each row carries a label, the lead currency code, a
 * PrintStufe that picks its layout (title without amount, title with amount, plain line or group
 * total), a BetragAnzeigeStatus that picks how its amounts are shown, and one amount per column
 * (Stichdatum and X1 to X4). The two money-account generators read the overview columns and the
 * per-bank columns of a GeldKontenDataContainer. The debtor/creditor generator picks one half of a
 * DebiKrediDetailDataContainer and filters its rows by comparing a DetailStufe against fixed
 * thresholds. Three private helpers map standing-order, open-item and payment-run lines, and the
 * per-bank path and the debtor/creditor path share the standing-order mapper, so standing orders
 * look alike in both sections. No state is kept between calls: every call builds a fresh list
 * whose order is the print order.
 */
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.DebiKrediDetail;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.GeldKonten;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Zahlungslauf;
using Belvara.Addin.Reporting.ReportData.Aggregate;
using Belvara.Business.Domain;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes
{
    /// <summary>
    /// Mapt die einzelnen DataContainer zurück in LiqPlanAggregate, die im Report verwendet werden
    /// </summary>
    public static class DataToAggregatMapper
    {
        #region Fields

        /// <summary>
        /// Index Stichdatum
        /// </summary>
        private const int stichDatumSpalte = 0;

        /// <summary>
        /// Index StichdatumAddX1
        /// </summary>
        private const int stichDatum_X1_Spalte = 1;

        /// <summary>
        /// Index StichdatumAddX2
        /// </summary>
        private const int stichDatum_X2_Spalte = 2;

        /// <summary>
        /// Index StichdatumAddX3
        /// </summary>
        private const int stichDatum_X3_Spalte = 3;

        /// <summary>
        /// Index StichdatumAddX4
        /// </summary>
        private const int stichDatum_X4_Spalte = 4;

        #endregion


        #region GenUebersichtGeldkontenAbschnitt

        /// <summary>
        /// Generiert aus dem GeldKontenDataContainer die Übersicht Geldkonten
        /// (Übersicht Liquiditätsplan aggregiert)
        /// </summary>
        public static List<LiqPlanAggregat> GenUebersichtGeldkontenAbschnitt(GeldKontenDataContainer dataContainer)
        {
            // Seven rows in fixed print order: section title, opening balance, debtor inflow,
            // creditor outflow, closing balance, credit limit and total liquidity. Each amount row
            // reads the same property from five entries of UebersichtGeldkontenAbschnitt.Spalten
            // through the constants 0 to 4, which stand for Stichdatum and X1 to X4. Spalten must
            // hold at least five entries or the indexer throws, and any further entries are
            // ignored.
            List<LiqPlanAggregat> uebersichtAbschnitt = new List<LiqPlanAggregat>
                {
                    new LiqPlanAggregat
                        {
                            // The title row sets no amounts; titelOhneBetrag together with
                            // showEmpty lets the report print the label with blank amount columns.
                            Bezeichnung = Properties.Resources.LiqPlanReport_UebersichtTitel,
                            CurrencyCode = dataContainer.LeitWaehrungsCode,
                            PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelOhneBetrag,
                            BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.showEmpty
                        },
                    new LiqPlanAggregat
                        {
                            Bezeichnung = Properties.Resources.LiqPlanReport_UebersichtAnfangsbestandTitel,
                            CurrencyCode = dataContainer.LeitWaehrungsCode,
                            PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelMitBetrag,
                            BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.simpleShow,
                            Betrag_StichDatum = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatumSpalte].AnfangsBestand,
                            Betrag_StichDatum_X1 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X1_Spalte].AnfangsBestand,
                            Betrag_StichDatum_X2 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X2_Spalte].AnfangsBestand,
                            Betrag_StichDatum_X3 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X3_Spalte].AnfangsBestand,
                            Betrag_StichDatum_X4 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X4_Spalte].AnfangsBestand,
                        },
                    new LiqPlanAggregat
                        {
                            Bezeichnung = Properties.Resources.LiqPlanReport_UebersichtLiquiditaetszuflussDebitorenTitel,
                            CurrencyCode = dataContainer.LeitWaehrungsCode,
                            PrintStufe = LiqPlanAggregat.PrintStufeTypen.zeileMitBetrag,
                            BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.checkByNull,
                            Betrag_StichDatum = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatumSpalte].LiqZuflussDebi,
                            Betrag_StichDatum_X1 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X1_Spalte].LiqZuflussDebi,
                            Betrag_StichDatum_X2 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X2_Spalte].LiqZuflussDebi,
                            Betrag_StichDatum_X3 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X3_Spalte].LiqZuflussDebi,
                            Betrag_StichDatum_X4 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X4_Spalte].LiqZuflussDebi,
                        },
                    new LiqPlanAggregat
                        {
                            Bezeichnung = Properties.Resources.LiqPlanReport_UebersichtLiquiditaetszuflussKreditorenTitel,
                            CurrencyCode = dataContainer.LeitWaehrungsCode,
                            PrintStufe = LiqPlanAggregat.PrintStufeTypen.zeileMitBetrag,
                            BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.checkByNull,
                            Betrag_StichDatum = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatumSpalte].LiqAbflussKredi,
                            Betrag_StichDatum_X1 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X1_Spalte].LiqAbflussKredi,
                            Betrag_StichDatum_X2 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X2_Spalte].LiqAbflussKredi,
                            Betrag_StichDatum_X3 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X3_Spalte].LiqAbflussKredi,
                            Betrag_StichDatum_X4 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X4_Spalte].LiqAbflussKredi,
                        },
                    new LiqPlanAggregat
                        {
                            Bezeichnung = Properties.Resources.LiqPlanReport_SchlussbestandTitel,
                            CurrencyCode = dataContainer.LeitWaehrungsCode,
                            PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelMitBetrag,
                            BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.simpleShow,
                            Betrag_StichDatum = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatumSpalte].Schlussbestand,
                            Betrag_StichDatum_X1 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X1_Spalte].Schlussbestand,
                            Betrag_StichDatum_X2 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X2_Spalte].Schlussbestand,
                            Betrag_StichDatum_X3 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X3_Spalte].Schlussbestand,
                            Betrag_StichDatum_X4 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X4_Spalte].Schlussbestand,
                        },
                    new LiqPlanAggregat
                        {
                            Bezeichnung = Properties.Resources.LiqPlanReport_KreditlimiteTitel,
                            CurrencyCode = dataContainer.LeitWaehrungsCode,
                            PrintStufe = LiqPlanAggregat.PrintStufeTypen.zeileMitBetrag,
                            BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.checkByNull,
                            Betrag_StichDatum = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatumSpalte].Kreditlimite,
                            Betrag_StichDatum_X1 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X1_Spalte].Kreditlimite,
                            Betrag_StichDatum_X2 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X2_Spalte].Kreditlimite,
                            Betrag_StichDatum_X3 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X3_Spalte].Kreditlimite,
                            Betrag_StichDatum_X4 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X4_Spalte].Kreditlimite,
                        },
                    new LiqPlanAggregat
                        {
                            Bezeichnung = Properties.Resources.LiqPlanReport_GesamtliquiditaetTitel,
                            CurrencyCode = dataContainer.LeitWaehrungsCode,
                            PrintStufe = LiqPlanAggregat.PrintStufeTypen.gruppenTotal,
                            BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.simpleShow,
                            Betrag_StichDatum = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatumSpalte].GesamtLiquiditaet,
                            Betrag_StichDatum_X1 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X1_Spalte].GesamtLiquiditaet,
                            Betrag_StichDatum_X2 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X2_Spalte].GesamtLiquiditaet,
                            Betrag_StichDatum_X3 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X3_Spalte].GesamtLiquiditaet,
                            Betrag_StichDatum_X4 = dataContainer.UebersichtGeldkontenAbschnitt.Spalten[stichDatum_X4_Spalte].GesamtLiquiditaet,
                        },
                };
            // The list is returned unfiltered, so a zero or null amount still gets its row. The
            // checkByNull status on the plain lines leaves it to the report to decide how such
            // values appear, while simpleShow rows always show their amounts.
            return uebersichtAbschnitt;
        }

        #endregion

        #region GenDetailGeldkontenAbschnitte

        /// <summary>
        /// Generiert aus dem GeldKontenDataContainer die pro Geldkonto bestehenden Detail-Abschnitte
        /// (Übersicht Liquiditätsplan detail)
        /// </summary>
        public static List<LiqPlanAggregat> GenDetailGeldkontenAbschnitte(GeldKontenDataContainer dataContainer)
        {
            // One leading detail title row, followed by one block of rows per internal bank,
            // appended in the order of InterneBanken.
            List<LiqPlanAggregat> detailGeldkontenAbschnitt = new List<LiqPlanAggregat>();
            // This title row appears even when there are no banks, so the result is never empty.
            detailGeldkontenAbschnitt.Add(new LiqPlanAggregat
                {
                    Bezeichnung = Properties.Resources.LiqPlanReport_DetailTitel,
                    CurrencyCode = dataContainer.LeitWaehrungsCode,
                    PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelOhneBetrag,
                    BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.showEmpty
                });

            // A positional counter that ties the foreach over InterneBanken to
            // DetailGeldkontenAbschnitte: bank n is paired with detail section n. Both lists must
            // therefore be in the same order, and DetailGeldkontenAbschnitte needs at least as
            // many entries as InterneBanken.
            int currentInterneBank = 0;
            // Example: two banks, the first with three standing-order lines and the second with
            // none, give 1 + (7 + 3) + (7 + 0) = 18 rows, because each bank adds seven fixed rows
            // plus one row per standing order.
            foreach (InterneBank interneBank in dataContainer.InterneBanken)
            {
                // Gets the display name of the bank's ledger account by matching KontoID to
                // FibuKontoID. If several accounts match, the first one wins. BezeichnungZeile1 is
                // read directly from the FirstOrDefault result, so a matching account is expected
                // for every internal bank.
                var bankBezeichnung = dataContainer.InterneBankFibuKontos.Where(x => x.KontoID == interneBank.FibuKontoID).FirstOrDefault().BezeichnungZeile1;

                // The bank header label has the form "ID, name (ledger account)"; for bank 3 named
                // Hauptkonto on account 1020 it prints "3, Hauptkonto (1020)". It is a title
                // without amounts that opens the bank's block.
                detailGeldkontenAbschnitt.Add(new LiqPlanAggregat
                    {
                        Bezeichnung = interneBank.InterneBankID + ", " + bankBezeichnung + " (" + interneBank.FibuKontoID + ")",
                        CurrencyCode = dataContainer.LeitWaehrungsCode,
                        PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelOhneBetrag,
                        BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.showEmpty
                    });

                // The opening balance of this bank alone, taken from the bank's own Spalten and
                // not from the overview section. The same rule of at least five column entries
                // applies here.
                detailGeldkontenAbschnitt.Add(new LiqPlanAggregat
                    {
                        Bezeichnung = Properties.Resources.LiqPlanReport_UebersichtAnfangsbestandTitel,
                        CurrencyCode = dataContainer.LeitWaehrungsCode,
                        PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelMitBetrag,
                        BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.simpleShow,
                        Betrag_StichDatum = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatumSpalte].AnfangsBestand,
                        Betrag_StichDatum_X1 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X1_Spalte].AnfangsBestand,
                        Betrag_StichDatum_X2 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X2_Spalte].AnfangsBestand,
                        Betrag_StichDatum_X3 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X3_Spalte].AnfangsBestand,
                        Betrag_StichDatum_X4 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X4_Spalte].AnfangsBestand,
                    });

                // Debtor inflow for this bank, shown as a plain amount line subject to the null
                // check.
                detailGeldkontenAbschnitt.Add(new LiqPlanAggregat
                    {
                        Bezeichnung = Properties.Resources.LiqPlanReport_UebersichtLiquiditaetszuflussDebitorenTitel,
                        CurrencyCode = dataContainer.LeitWaehrungsCode,
                        PrintStufe = LiqPlanAggregat.PrintStufeTypen.zeileMitBetrag,
                        BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.checkByNull,
                        Betrag_StichDatum = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatumSpalte].LiqZuflussDebi,
                        Betrag_StichDatum_X1 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X1_Spalte].LiqZuflussDebi,
                        Betrag_StichDatum_X2 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X2_Spalte].LiqZuflussDebi,
                        Betrag_StichDatum_X3 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X3_Spalte].LiqZuflussDebi,
                        Betrag_StichDatum_X4 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X4_Spalte].LiqZuflussDebi,
                    });

                // Creditor outflow for this bank; the amounts come from LiqAbflussKredi of each
                // column.
                detailGeldkontenAbschnitt.Add(new LiqPlanAggregat
                    {
                        Bezeichnung = Properties.Resources.LiqPlanReport_UebersichtLiquiditaetszuflussKreditorenTitel,
                        CurrencyCode = dataContainer.LeitWaehrungsCode,
                        PrintStufe = LiqPlanAggregat.PrintStufeTypen.zeileMitBetrag,
                        BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.checkByNull,
                        Betrag_StichDatum = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatumSpalte].LiqAbflussKredi,
                        Betrag_StichDatum_X1 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X1_Spalte].LiqAbflussKredi,
                        Betrag_StichDatum_X2 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X2_Spalte].LiqAbflussKredi,
                        Betrag_StichDatum_X3 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X3_Spalte].LiqAbflussKredi,
                        Betrag_StichDatum_X4 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X4_Spalte].LiqAbflussKredi,
                    });

                // This bank's standing orders sit between the flow lines and the closing balance,
                // one row per DauerauftragZeile in the container's order. An empty list adds no
                // rows, and the block then goes straight to the closing balance.
                foreach (DauerauftragZeile dauerauftragZeile in dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].DauerauftragZeilen)
                {
                    // Uses the shared mapper, so these rows carry due date and money account
                    // exactly like the standing orders in the debtor/creditor section.
                    LiqPlanAggregat liqPlanAggregat = MapDauerauftragZeile(dauerauftragZeile, dataContainer.LeitWaehrungsCode);
                    // Appended one at a time to keep the container order within the bank's block.
                    detailGeldkontenAbschnitt.Add(liqPlanAggregat);
                }

                // Closing balance row for this bank, with the same layout as in the overview.
                detailGeldkontenAbschnitt.Add(new LiqPlanAggregat
                    {
                        Bezeichnung = Properties.Resources.LiqPlanReport_SchlussbestandTitel,
                        CurrencyCode = dataContainer.LeitWaehrungsCode,
                        PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelMitBetrag,
                        BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.simpleShow,
                        Betrag_StichDatum = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatumSpalte].Schlussbestand,
                        Betrag_StichDatum_X1 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X1_Spalte].Schlussbestand,
                        Betrag_StichDatum_X2 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X2_Spalte].Schlussbestand,
                        Betrag_StichDatum_X3 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X3_Spalte].Schlussbestand,
                        Betrag_StichDatum_X4 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X4_Spalte].Schlussbestand,
                    });

                // Credit limit row for this bank.
                detailGeldkontenAbschnitt.Add(new LiqPlanAggregat
                    {
                        Bezeichnung = Properties.Resources.LiqPlanReport_KreditlimiteTitel,
                        CurrencyCode = dataContainer.LeitWaehrungsCode,
                        PrintStufe = LiqPlanAggregat.PrintStufeTypen.zeileMitBetrag,
                        BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.checkByNull,
                        Betrag_StichDatum = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatumSpalte].Kreditlimite,
                        Betrag_StichDatum_X1 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X1_Spalte].Kreditlimite,
                        Betrag_StichDatum_X2 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X2_Spalte].Kreditlimite,
                        Betrag_StichDatum_X3 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X3_Spalte].Kreditlimite,
                        Betrag_StichDatum_X4 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X4_Spalte].Kreditlimite,
                    });

                // The per-bank closing total uses the LiquiditaetTitel label, while the overview
                // uses GesamtliquiditaetTitel. Both read GesamtLiquiditaet and print as
                // gruppenTotal.
                detailGeldkontenAbschnitt.Add(new LiqPlanAggregat
                    {
                        Bezeichnung = Properties.Resources.LiqPlanReport_LiquiditaetTitel,
                        CurrencyCode = dataContainer.LeitWaehrungsCode,
                        PrintStufe = LiqPlanAggregat.PrintStufeTypen.gruppenTotal,
                        BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.simpleShow,
                        Betrag_StichDatum = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatumSpalte].GesamtLiquiditaet,
                        Betrag_StichDatum_X1 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X1_Spalte].GesamtLiquiditaet,
                        Betrag_StichDatum_X2 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X2_Spalte].GesamtLiquiditaet,
                        Betrag_StichDatum_X3 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X3_Spalte].GesamtLiquiditaet,
                        Betrag_StichDatum_X4 = dataContainer.DetailGeldkontenAbschnitte[currentInterneBank].Spalten[stichDatum_X4_Spalte].GesamtLiquiditaet,
                    });

                // The counter advances only at the end of the block, so every read above uses the
                // same index. Moving the increment earlier would fill this bank's rows with the
                // next bank's data, and the last bank would read past the end of the list.
                currentInterneBank++;
            }

            // Returns the title row plus every bank block; with no internal banks it holds only
            // the title row.
            return detailGeldkontenAbschnitt;
        }

        #endregion

        #region GenDetailDebiKrediAbschnitt

        /// <summary>
        /// Generiert aus dem DebiKrediDetailDataContainer die Debitoren- oder Kreditorendetailabschnitte
        /// </summary>
        public static List<LiqPlanAggregat> GenDetailDebiKrediAbschnitt(DebiKrediDetailDataContainer debiKrediDetailDataContainer, DebiKrediDetailDataContainer.DetailStufe detailStufe, bool isKredi, bool vorerfasssteOPsAusschliessen)
        {
            // Rows are appended in print order. Each optional row or block is gated by comparing
            // detailStufe with a DetailStufe value, so the row count depends on the level and on
            // the isKredi and vorerfasssteOPsAusschliessen flags.
            List<LiqPlanAggregat> detailAbschnitt = new List<LiqPlanAggregat>();

            DebiKrediDetailAbschnitt detailAbschnittDataContainer = new DebiKrediDetailAbschnitt();
            #region Bezeichnungen definieren, je nachdem, ob Debitoren- oder Kreditorenzeile
            // These six labels differ between the debtor and creditor side. They start empty, and
            // each of the two branches below assigns all six.
            string topTitel = string.Empty;
            string offeneOPTitel = string.Empty;
            string totalLiqTitel = string.Empty;
            string offeneLaeufeTitel = string.Empty;
            string offeneLaeufeTitelTotal = string.Empty;
            string dauerauftragTitelTotal = string.Empty;

            // isKredi selects both the data half (KreditorenDetailAbschnitt or
            // DebitorenDetailAbschnitt) and the matching label set; every later block reads only
            // from that half.
            if (isKredi) //Tabelle für Kreditoren anzeigen
            {
                // From here on, every amount and line list comes from the creditor half.
                detailAbschnittDataContainer = debiKrediDetailDataContainer.KreditorenDetailAbschnitt;

                // The section heading is upper-cased with the current culture, so its casing
                // follows the culture rules of the running thread.
                topTitel = Properties.Resources.LiqPlanReport_DetailKreditorenTitel.ToUpper();

                // Creditor-specific labels for the open-item subtotal, the final total, the
                // payment-run heading and the payment-run and standing-order subtotals.
                offeneOPTitel = Properties.Resources.LiqPlanReport_DebiKrediDetail_OffenePostenKreditoren;
                totalLiqTitel = Properties.Resources.LiqPlanReport_DetailKreditorenLiquiditaetTitel;
                offeneLaeufeTitel = Properties.Resources.LiqPlanReport_DebiKrediDetail_OffeneLaeufeKredi;
                offeneLaeufeTitelTotal = Properties.Resources.LiqPlanReport_DebiKrediDetail_OffeneLaeufeKrediTotal;
                dauerauftragTitelTotal = Properties.Resources.LiqPlanReport_DebiKrediDetail_DauerauftragKrediTotal;
            }
            else //Tabelle für Debitoren anzeigen
            {
                // The debtor branch mirrors the creditor branch field for field, so both sides
                // produce the same row structure apart from the pre-entered items block.
                detailAbschnittDataContainer = debiKrediDetailDataContainer.DebitorenDetailAbschnitt;

                // Upper-cased with the current culture, as on the creditor side.
                topTitel = Properties.Resources.LiqPlanReport_DetailDebitorenTitel.ToUpper();

                offeneOPTitel = Properties.Resources.LiqPlanReport_DebiKrediDetail_OffenePostenDebitoren;
                totalLiqTitel = Properties.Resources.LiqPlanReport_DetailDebitorenLiquiditaetTitel;
                offeneLaeufeTitel = Properties.Resources.LiqPlanReport_DebiKrediDetail_OffeneLaeufeDebi;
                offeneLaeufeTitelTotal = Properties.Resources.LiqPlanReport_DebiKrediDetail_OffeneLaeufeDebiTotal;
                dauerauftragTitelTotal = Properties.Resources.LiqPlanReport_DebiKrediDetail_DauerauftragDebiTotal;
            }
            #endregion

            // The top heading and the final total are gated on NurTotal. Every sub-heading and
            // subtotal uses MitTitel, and the line rows use MitPKsUndDauerauftraege or MitOPs
            // inside the helpers, so each kind of row is switched on by its own threshold.
            if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.NurTotal)
            {
                // Section heading without amounts; its text is the upper-cased topTitel chosen
                // above.
                detailAbschnitt.Add(new LiqPlanAggregat
                {
                    Bezeichnung = topTitel,
                    CurrencyCode = debiKrediDetailDataContainer.LeitWaehrungsCode,
                    PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelOhneBetrag,
                    BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.showEmpty
                });
            }

            // Heading of the open-items block; the label is shared by both sides.
            if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.MitTitel)
            {
                // Title only, with blank amount columns.
                detailAbschnitt.Add(new LiqPlanAggregat
                {
                    Bezeichnung = Properties.Resources.LiqPlanReport_DebiKrediDetail_OffenePosten,
                    CurrencyCode = debiKrediDetailDataContainer.LeitWaehrungsCode,
                    PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelOhneBetrag,
                    BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.showEmpty
                });
            }

            // Open-item rows. The helper decides by level whether group lines, item lines, both or
            // neither are added, so at a level below both of its thresholds this adds nothing.
            List<LiqPlanAggregat> offenePosten = GenDebiKrediDetailZeile(detailAbschnittDataContainer.OffenePostenZeilen, detailStufe, debiKrediDetailDataContainer.LeitWaehrungsCode);
            // AddRange keeps the helper's order, so each group's items stay directly under the
            // group.
            detailAbschnitt.AddRange(offenePosten);

            // Open-items subtotal for the five columns, taken from the precomputed
            // TotalBetragOffenePostenForStichdatenZeile. X3 is assigned before X2, which has no
            // effect because each initializer entry sets a separate property.
            if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.MitTitel)
            {
                // Side-specific label, shown as a title with amounts.
                detailAbschnitt.Add(new LiqPlanAggregat
                {
                    Bezeichnung = offeneOPTitel,
                    CurrencyCode = debiKrediDetailDataContainer.LeitWaehrungsCode,
                    PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelMitBetrag,
                    BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.simpleShow,
                    Betrag_StichDatum = detailAbschnittDataContainer.TotalBetragOffenePostenForStichdatenZeile.BetragStichdatum,
                    Betrag_StichDatum_X1 = detailAbschnittDataContainer.TotalBetragOffenePostenForStichdatenZeile.BetragStichdatumX1,
                    Betrag_StichDatum_X3 = detailAbschnittDataContainer.TotalBetragOffenePostenForStichdatenZeile.BetragStichdatumX3,
                    Betrag_StichDatum_X2 = detailAbschnittDataContainer.TotalBetragOffenePostenForStichdatenZeile.BetragStichdatumX2,
                    Betrag_StichDatum_X4 = detailAbschnittDataContainer.TotalBetragOffenePostenForStichdatenZeile.BetragStichdatumX4
                });
            }

            // Heading of the open payment-runs block.
            if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.MitTitel)
            {
                // Title only; its label comes from the side chosen above.
                detailAbschnitt.Add(new LiqPlanAggregat
                {
                    Bezeichnung = offeneLaeufeTitel,
                    CurrencyCode = debiKrediDetailDataContainer.LeitWaehrungsCode,
                    PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelOhneBetrag,
                    BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.showEmpty,
                });
            }

            // Payment-run rows, filtered by level in the same way as the open items.
            List<LiqPlanAggregat> offeneLaeufe = GenZahlungslaeufeZeile(detailAbschnittDataContainer.ZahlungslaufZeilen, detailStufe, debiKrediDetailDataContainer.LeitWaehrungsCode);
            // Appended below the heading in the order the helper returns.
            detailAbschnitt.AddRange(offeneLaeufe);

            // Payment-runs subtotal, read from TotalBetragZahlungslaufZeilenForStichdatenZeile and
            // not summed from the rows above.
            if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.MitTitel)
            {
                // Title with amounts, using the side-specific total label.
                detailAbschnitt.Add(new LiqPlanAggregat
                {
                    Bezeichnung = offeneLaeufeTitelTotal,
                    CurrencyCode = debiKrediDetailDataContainer.LeitWaehrungsCode,
                    PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelMitBetrag,
                    BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.simpleShow,
                    Betrag_StichDatum = detailAbschnittDataContainer.TotalBetragZahlungslaufZeilenForStichdatenZeile.BetragStichdatum,
                    Betrag_StichDatum_X1 = detailAbschnittDataContainer.TotalBetragZahlungslaufZeilenForStichdatenZeile.BetragStichdatumX1,
                    Betrag_StichDatum_X3 = detailAbschnittDataContainer.TotalBetragZahlungslaufZeilenForStichdatenZeile.BetragStichdatumX3,
                    Betrag_StichDatum_X2 = detailAbschnittDataContainer.TotalBetragZahlungslaufZeilenForStichdatenZeile.BetragStichdatumX2,
                    Betrag_StichDatum_X4 = detailAbschnittDataContainer.TotalBetragZahlungslaufZeilenForStichdatenZeile.BetragStichdatumX4
                });
            }

            // Heading of the standing-orders block. The heading checks MitTitel while the rows
            // below check MitPKsUndDauerauftraege, so each is decided by its own comparison.
            if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.MitTitel)
            {
                // The label is shared by both sides.
                detailAbschnitt.Add(new LiqPlanAggregat
                {
                    Bezeichnung = Properties.Resources.LiqPlanReport_DebiKrediDetail_Dauerauftraege,
                    CurrencyCode = debiKrediDetailDataContainer.LeitWaehrungsCode,
                    PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelOhneBetrag,
                    BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.showEmpty,
                });
            }

            // Standing-order rows for the chosen side, one per DauerauftragZeile in container
            // order.
            if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.MitPKsUndDauerauftraege)
            {
                // An empty list adds no rows, and the subtotal still follows when its own check
                // passes.
                foreach (DauerauftragZeile dauerauftragZeile in detailAbschnittDataContainer.DauerauftragZeilen)
                {
                    // The same mapper as in the per-bank section, so due date and money account
                    // appear here as well.
                    LiqPlanAggregat liqPlanAggregat = MapDauerauftragZeile(dauerauftragZeile, debiKrediDetailDataContainer.LeitWaehrungsCode);
                    detailAbschnitt.Add(liqPlanAggregat);
                }
            }

            // Standing-orders subtotal, read from TotalBetragDauerauftragForStichdatenZeile.
            if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.MitTitel)
            {
                // Title with amounts, using the side-specific label chosen above.
                detailAbschnitt.Add(new LiqPlanAggregat
                {
                    Bezeichnung = dauerauftragTitelTotal,
                    CurrencyCode = debiKrediDetailDataContainer.LeitWaehrungsCode,
                    PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelMitBetrag,
                    BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.simpleShow,
                    Betrag_StichDatum = detailAbschnittDataContainer.TotalBetragDauerauftragForStichdatenZeile.BetragStichdatum,
                    Betrag_StichDatum_X1 = detailAbschnittDataContainer.TotalBetragDauerauftragForStichdatenZeile.BetragStichdatumX1,
                    Betrag_StichDatum_X3 = detailAbschnittDataContainer.TotalBetragDauerauftragForStichdatenZeile.BetragStichdatumX3,
                    Betrag_StichDatum_X2 = detailAbschnittDataContainer.TotalBetragDauerauftragForStichdatenZeile.BetragStichdatumX2,
                    Betrag_StichDatum_X4 = detailAbschnittDataContainer.TotalBetragDauerauftragForStichdatenZeile.BetragStichdatumX4
                });
            }

            // Pre-entered open items appear only on the creditor side, and only when the caller
            // does not exclude them; on the debtor side the flag has no effect.
            if (isKredi && !vorerfasssteOPsAusschliessen) //Nur für Kreditoren anzeigen
            {
                // Heading for pre-entered open items, under the same MitTitel gate as the other
                // headings.
                if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.MitTitel)
                {
                    // Title only, with blank amount columns.
                    detailAbschnitt.Add(new LiqPlanAggregat
                        {
                            Bezeichnung = Properties.Resources.LiqPlanReport_DebiKrediDetail_VorerfassteOPTitel, 
                            CurrencyCode = debiKrediDetailDataContainer.LeitWaehrungsCode,
                            PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelOhneBetrag, 
                            BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.showEmpty,
                        });
                }

                // Reuses the offenePosten variable. The earlier list's elements were already added
                // to detailAbschnitt, so reassigning the variable removes nothing from the result.
                offenePosten = GenDebiKrediDetailZeile(detailAbschnittDataContainer.OffenePostenZeilenVorerfasste, detailStufe, debiKrediDetailDataContainer.LeitWaehrungsCode);
                // Pre-entered item rows follow their heading in helper order.
                detailAbschnitt.AddRange(offenePosten);

                // Subtotal of the pre-entered items, read from
                // TotalBetragOffenePostenZeilenVorerfasste.
                if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.MitTitel)
                {
                    // Title with amounts; the label is shared, since this block exists only for
                    // creditors.
                    detailAbschnitt.Add(new LiqPlanAggregat
                        {
                            Bezeichnung = Properties.Resources.LiqPlanReport_DebiKrediDetail_VorerfassteOPTotalTitel, 
                            CurrencyCode = debiKrediDetailDataContainer.LeitWaehrungsCode,
                            PrintStufe = LiqPlanAggregat.PrintStufeTypen.titelMitBetrag, 
                            BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.simpleShow,
                            Betrag_StichDatum = detailAbschnittDataContainer.TotalBetragOffenePostenZeilenVorerfasste.BetragStichdatum, 
                            Betrag_StichDatum_X1 = detailAbschnittDataContainer.TotalBetragOffenePostenZeilenVorerfasste.BetragStichdatumX1, 
                            Betrag_StichDatum_X3 = detailAbschnittDataContainer.TotalBetragOffenePostenZeilenVorerfasste.BetragStichdatumX3,
                            Betrag_StichDatum_X2 = detailAbschnittDataContainer.TotalBetragOffenePostenZeilenVorerfasste.BetragStichdatumX2, 
                            Betrag_StichDatum_X4 = detailAbschnittDataContainer.TotalBetragOffenePostenZeilenVorerfasste.BetragStichdatumX4
                        });
                }
            }

            // Closing total of the whole section, taken from
            // TotalBetragLiqZuAbFlussForStichdatenZeile. It is precomputed and not summed from the
            // rows above, so hiding rows at a lower level does not change it.
            if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.NurTotal)
            {
                // Printed as gruppenTotal with the side-specific total label.
                detailAbschnitt.Add(new LiqPlanAggregat
                {
                    Bezeichnung = totalLiqTitel,
                    CurrencyCode = debiKrediDetailDataContainer.LeitWaehrungsCode,
                    PrintStufe = LiqPlanAggregat.PrintStufeTypen.gruppenTotal,
                    BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.simpleShow,
                    Betrag_StichDatum = detailAbschnittDataContainer.TotalBetragLiqZuAbFlussForStichdatenZeile.BetragStichdatum,
                    Betrag_StichDatum_X1 = detailAbschnittDataContainer.TotalBetragLiqZuAbFlussForStichdatenZeile.BetragStichdatumX1,
                    Betrag_StichDatum_X3 = detailAbschnittDataContainer.TotalBetragLiqZuAbFlussForStichdatenZeile.BetragStichdatumX3,
                    Betrag_StichDatum_X2 = detailAbschnittDataContainer.TotalBetragLiqZuAbFlussForStichdatenZeile.BetragStichdatumX2,
                    Betrag_StichDatum_X4 = detailAbschnittDataContainer.TotalBetragLiqZuAbFlussForStichdatenZeile.BetragStichdatumX4
                });
            }

            // Example: the debtor side at a level that passes every check, with two open-item
            // groups of three items each, no payment runs and one standing order, gives 8 fixed
            // rows (top heading, three sub-headings, three subtotals and the total) plus 2 + 6 + 1
            // line rows, 17 in all. The creditor side with pre-entered items included adds one
            // heading and one subtotal.
            return detailAbschnitt;
        }

        #region Helper
        /// <summary>
        /// Mappt eine DauerauftragZeile auf eine LiqPlanAggregat
        /// </summary>
        private static LiqPlanAggregat MapDauerauftragZeile(DauerauftragZeile dauerauftragZeile, string leitwaehrung)
        {
            // Besides the five amounts, a standing-order row carries GeldKonto and Faelligkeit.
            // The label is copied unchanged from the line, and the currency is the passed lead
            // currency code, not a value stored on the line.
            return new LiqPlanAggregat
                {
                    Bezeichnung = dauerauftragZeile.Bezeichnung,
                    CurrencyCode = leitwaehrung,
                    PrintStufe = LiqPlanAggregat.PrintStufeTypen.zeileMitBetrag,
                    BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.checkByNull,
                    GeldKonto = dauerauftragZeile.GeldKonto,
                    Faelligkeit = dauerauftragZeile.FaelligkeitsDatum,
                    Betrag_StichDatum = dauerauftragZeile.BetragStichdatum,
                    Betrag_StichDatum_X1 = dauerauftragZeile.BetragStichdatumX1,
                    Betrag_StichDatum_X2 = dauerauftragZeile.BetragStichdatumX2,
                    Betrag_StichDatum_X3 = dauerauftragZeile.BetragStichdatumX3,
                    Betrag_StichDatum_X4 = dauerauftragZeile.BetragStichdatumX4,
                };
        }

        /// <summary>
        /// Mappt eine Debi/Kredi-Zeile auf eine LiqPlanAggregat
        /// </summary>
        private static List<LiqPlanAggregat> GenDebiKrediDetailZeile(List<DebiKrediDetailZeile> debiKrediDetailZeilen, DebiKrediDetailDataContainer.DetailStufe detailStufe, string leitWaehrungsCode)
        {
            // Flattens two levels: each group line may produce its own row, followed directly by
            // rows for its OffenePostenDetailZeilen.
            List<LiqPlanAggregat> liqPlanAggregate = new List<LiqPlanAggregat>();

            // The order is group, its items, then the next group; an empty input list gives an
            // empty result.
            foreach (DebiKrediDetailZeile debiKrediDetailZeile in debiKrediDetailZeilen)
            {
                // The group row maps only the label and the amounts; it gets no due date and no
                // money account.
                if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.MitPKsUndDauerauftraege)
                {
                    // Shown as a plain line, with the null check deciding how its amounts appear.
                    liqPlanAggregate.Add(new LiqPlanAggregat
                        {
                            Bezeichnung = debiKrediDetailZeile.Bezeichnung,
                            CurrencyCode = leitWaehrungsCode,
                            PrintStufe = LiqPlanAggregat.PrintStufeTypen.zeileMitBetrag,
                            BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.checkByNull,
                            Betrag_StichDatum = debiKrediDetailZeile.BetragStichdatum,
                            Betrag_StichDatum_X1 = debiKrediDetailZeile.BetragStichdatumX1,
                            Betrag_StichDatum_X2 = debiKrediDetailZeile.BetragStichdatumX2,
                            Betrag_StichDatum_X3 = debiKrediDetailZeile.BetragStichdatumX3,
                            Betrag_StichDatum_X4 = debiKrediDetailZeile.BetragStichdatumX4,
                        });
                }

                // Item rows are checked independently of the group row, so at a level that passes
                // only one of the two thresholds the output holds only group rows or only item
                // rows.
                if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.MitOPs)
                {
                    // Only one level below the group is read; the OffenePostenDetailZeilen of the
                    // item lines themselves are not visited.
                    foreach (DebiKrediDetailZeile detailZeile in debiKrediDetailZeile.OffenePostenDetailZeilen)
                    {
                        // Item rows add Faelligkeit and GeldKonto, which the group row leaves
                        // unset.
                        liqPlanAggregate.Add(new LiqPlanAggregat
                            {
                                Bezeichnung = detailZeile.Bezeichnung,
                                CurrencyCode = leitWaehrungsCode,
                                PrintStufe = LiqPlanAggregat.PrintStufeTypen.zeileMitBetrag,
                                BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.checkByNull,
                                Faelligkeit = detailZeile.FaelligkeitsDatum,
                                GeldKonto = detailZeile.GeldKonto,
                                Betrag_StichDatum = detailZeile.BetragStichdatum,
                                Betrag_StichDatum_X1 = detailZeile.BetragStichdatumX1,
                                Betrag_StichDatum_X2 = detailZeile.BetragStichdatumX2,
                                Betrag_StichDatum_X3 = detailZeile.BetragStichdatumX3,
                                Betrag_StichDatum_X4 = detailZeile.BetragStichdatumX4,
                            });
                    }
                }
            }

            // Example: two groups with three items and one item, at a level that passes both
            // checks, give six rows: group 1, its three items, group 2, its one item.
            return liqPlanAggregate;
        }

        /// <summary>
        /// Mappt eine Zahlungslauf-Zeile auf eine LiqPlanAggregat
        /// </summary>
        private static List<LiqPlanAggregat> GenZahlungslaeufeZeile(List<ZahlungslaufZeile> zahlungslaufZeilen, DebiKrediDetailDataContainer.DetailStufe detailStufe, string leitWaehrungsCode)
        {
            // The same two-level flattening as the open-item helper, except that the children come
            // from each payment run's own ZahlungslaufZeilen list of the same type.
            List<LiqPlanAggregat> liqPlanAggregate = new List<LiqPlanAggregat>();

            // The output order is run, its lines, then the next run; an empty input list gives an
            // empty result.
            foreach (ZahlungslaufZeile zahlungslaufZeile in zahlungslaufZeilen)
            {
                // Run-level row with label and amounts only, without due date or money account.
                if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.MitPKsUndDauerauftraege)
                {
                    // Shown as a plain line, with the null check deciding how its amounts appear.
                    liqPlanAggregate.Add(new LiqPlanAggregat
                        {
                            Bezeichnung = zahlungslaufZeile.Bezeichnung,
                            CurrencyCode = leitWaehrungsCode,
                            PrintStufe = LiqPlanAggregat.PrintStufeTypen.zeileMitBetrag,
                            BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.checkByNull,
                            Betrag_StichDatum = zahlungslaufZeile.BetragStichdatum,
                            Betrag_StichDatum_X1 = zahlungslaufZeile.BetragStichdatumX1,
                            Betrag_StichDatum_X2 = zahlungslaufZeile.BetragStichdatumX2,
                            Betrag_StichDatum_X3 = zahlungslaufZeile.BetragStichdatumX3,
                            Betrag_StichDatum_X4 = zahlungslaufZeile.BetragStichdatumX4,
                        });
                }

                // Child lines are gated separately from the run row, as in the open-item helper.
                if (detailStufe >= DebiKrediDetailDataContainer.DetailStufe.MitOPs)
                {
                    // Children are read one level deep; their own ZahlungslaufZeilen are not
                    // visited.
                    foreach (ZahlungslaufZeile detailZeile in zahlungslaufZeile.ZahlungslaufZeilen)
                    {
                        // Child lines carry due date and money account in addition to the five
                        // amounts.
                        liqPlanAggregate.Add(new LiqPlanAggregat
                            {
                                Bezeichnung = detailZeile.Bezeichnung,
                                CurrencyCode = leitWaehrungsCode,
                                PrintStufe = LiqPlanAggregat.PrintStufeTypen.zeileMitBetrag,
                                BetragAnzeigeStatus = LiqPlanAggregat.BetragAnzeigeStatusTypen.checkByNull,
                                Faelligkeit = detailZeile.FaelligkeitsDatum,
                                GeldKonto = detailZeile.GeldKonto,
                                Betrag_StichDatum = detailZeile.BetragStichdatum,
                                Betrag_StichDatum_X1 = detailZeile.BetragStichdatumX1,
                                Betrag_StichDatum_X2 = detailZeile.BetragStichdatumX2,
                                Betrag_StichDatum_X3 = detailZeile.BetragStichdatumX3,
                                Betrag_StichDatum_X4 = detailZeile.BetragStichdatumX4,
                            });
                    }
                }
            }

            // Empty input, or a level below both thresholds, gives an empty list, which the caller
            // adds with AddRange without any special handling.
            return liqPlanAggregate;
        }
        #endregion
        #endregion
    }
}
