/*
 * Builds the cash-account part of a liquidity plan: one detail section per internal bank, plus a
 * summary section, each with one column per StichDatumSpalte value. Banks and their ledger
 * accounts come either from the database or from the caller through the second constructor.
 * CollectGeldkontenDetailAbschnitte fills every bank's columns in enum order. The first column's
 * opening balance comes from ledger postings, and each later column starts from the previous
 * column's closing balance. Debtor, creditor, payment-run and standing-order amounts are matched
 * to a bank by its ID. CollectGeldkontenUebersichtsAbschnitt then sums the detail columns into the
 * summary, so it must run after the detail pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Base;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.DebiKrediDetail;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Zahlungslauf;
using Belvara.Business;
using Belvara.Business.Domain;
using Belvara.Business.KontoBuchungen;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;
using Konto = Belvara.Business.Domain.Konto;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.GeldKonten
{
    /// <summary>
    /// Detail sections and banks are paired by position: DetailGeldkontenAbschnitte[i] belongs to
    /// InterneBanken[i], so both lists must keep the same order and length.
    /// </summary>
    public class GeldKontenDataContainer : DataContainerBase
    {
        /// <summary>
        /// Loads, through DbAccess, the banks not excluded from the liquidity plan and their ledger
        /// accounts; the fiscal-year start comes from EinstellungenGJ.
        /// </summary>
        public GeldKontenDataContainer(DbAccess dbAccess, ReportOptions reportOptions) : base(dbAccess, reportOptions)
        {
            GJVonDatum = EinstellungenGJ.Geschaeftsjahr.VonDatum;

            InterneBanken = GetIntBankenFromDB();
            InterneBankFibuKontos = GetIntBankFibuKontenFromDB(InterneBanken);

            UebersichtGeldkontenAbschnitt = new GeldKontenAbschnitt();
            DetailGeldkontenAbschnitte = new List<GeldKontenAbschnitt>();
            // Adds one empty section per bank, in bank order, so index i in the collect methods
            // addresses the matching bank.
            foreach (var unused in InterneBanken)
            {
                DetailGeldkontenAbschnitte.Add(new GeldKontenAbschnitt());
            }
        }

        /// <summary>
        /// Builds the container from data the caller already holds, with an empty currency
        /// dictionary and no database lookup in the constructor. The bank and account lists are
        /// kept as given, so every bank's FibuKontoID must appear in interneBankFibuKontos for
        /// CalcAnfangbestandStichdatumFromDB to find it.
        /// </summary>
        public GeldKontenDataContainer(string leitwaehrung, DateTime GJVonDatum, 
            List<InterneBank> interneBanken, List<Konto> interneBankFibuKontos) : base(new Dictionary<string, Waehrung>())
        {
            LeitWaehrungsCode = leitwaehrung;
            this.GJVonDatum = GJVonDatum;
            InterneBanken = interneBanken;
            InterneBankFibuKontos = interneBankFibuKontos;

            UebersichtGeldkontenAbschnitt = new GeldKontenAbschnitt();
            DetailGeldkontenAbschnitte = new List<GeldKontenAbschnitt>();
            foreach (var unused in InterneBanken)
            {
                DetailGeldkontenAbschnitte.Add(new GeldKontenAbschnitt());
            }
        }


        /// <summary>
        /// Holds totals only after CollectGeldkontenUebersichtsAbschnitt has run.
        /// </summary>
        public GeldKontenAbschnitt UebersichtGeldkontenAbschnitt { get; set; }
        public List<GeldKontenAbschnitt> DetailGeldkontenAbschnitte { get; set; }

        public DateTime GJVonDatum { get; set; }
        public List<InterneBank> InterneBanken { get; set; }
        public List<Konto> InterneBankFibuKontos { get; set; }


        /// <summary>
        /// Walks the columns in the enum's ascending value order; later columns depend on this,
        /// because each one starts from the closing balance of the column before.
        /// </summary>
        public void CollectGeldkontenDetailAbschnitte(List<DebiKrediDetailZeile> debitorenDetailZeilen, List<DebiKrediDetailZeile> kreditorenDetailZeilen, List<DebiKrediDetailZeile> offenePostenZeilenVorerfassteKredi,
            List<DauerauftragZeile> hauptBuchDauerauftragZeilen, List<DauerauftragZeile> dauerauftragZeilenDebi, List<DauerauftragZeile> dauerauftragZeilenKredi, 
            List<ZahlungslaufZeile> zahlungslaufZeilenDebi, List<ZahlungslaufZeile> zahlungslaufZeilenKredi)
        {
            foreach (StichDatumSpalte stichDatumSpalte in Enum.GetValues(typeof (StichDatumSpalte)))
            {
                CollectGeldkontenDetailAbschnitteProSpalte(
                    debitorenDetailZeilen, kreditorenDetailZeilen, offenePostenZeilenVorerfassteKredi,
                    hauptBuchDauerauftragZeilen, dauerauftragZeilenDebi, dauerauftragZeilenKredi, 
                    zahlungslaufZeilenDebi, zahlungslaufZeilenKredi,
                    stichDatumSpalte);
            }
        }

        /// <summary>
        /// Fills column targetStichDatumSpalte in every bank's detail section; Spalten is indexed
        /// by the enum's integer value.
        /// </summary>
        private void CollectGeldkontenDetailAbschnitteProSpalte(List<DebiKrediDetailZeile> debitorenDetailZeilen, List<DebiKrediDetailZeile> kreditorenDetailZeilen, List<DebiKrediDetailZeile> offenePostenZeilenVorerfassteKredi,
            List<DauerauftragZeile> dauerauftragZeilenHauptbuch, List<DauerauftragZeile> dauerauftragZeilenDebi, List<DauerauftragZeile> dauerauftragZeilenKredi,
            List<ZahlungslaufZeile> zahlungslaufZeilenDebi, List<ZahlungslaufZeile> zahlungslaufZeilenKredi, StichDatumSpalte targetStichDatumSpalte)
        {
            int targetStichDatumSpalteIndex = (int) targetStichDatumSpalte;

            DateTime vonDatum;
            DateTime bisDatum;
            DateTime vonDatumOffenePostenRechnungsDatum;
            DateTime vonDatumOffenePostenValutaDatum;
            // Gets the period bounds for this column. The debtor call below uses the invoice-date
            // start and the creditor call the value-date start, both with the same bisDatum.
            GetDatumProStichdatum(targetStichDatumSpalte, out vonDatum, out bisDatum, out vonDatumOffenePostenRechnungsDatum, out vonDatumOffenePostenValutaDatum);

            int i = 0;
            foreach (var interneBank in InterneBanken)
            {
                // Selects the main-ledger standing orders paid from this bank; the section's list
                // is replaced on every column pass.
                List<DauerauftragZeile> dauerauftragZeilenForInterneBank = dauerauftragZeilenHauptbuch.Where(dauerauftrag => dauerauftrag.VonInterneBank == interneBank.InterneBankID).ToList();
                DetailGeldkontenAbschnitte[i].DauerauftragZeilen = dauerauftragZeilenForInterneBank;

                decimal anfangBestand = 0.0m;
                // Only the first column reads the ledger. X1 to X4 read index - 1, which assumes
                // the preceding enum value is the preceding column and was filled earlier in the
                // loop.
                switch (targetStichDatumSpalte)
                {
                    case StichDatumSpalte.stichDatum:
                        anfangBestand = CalcAnfangbestandStichdatumFromDB(interneBank.FibuKontoID, vonDatum, bisDatum);
                        break;

                    case StichDatumSpalte.stichDatumX1:
                    case StichDatumSpalte.stichDatumX2:
                    case StichDatumSpalte.stichDatumX3:
                    case StichDatumSpalte.stichDatumX4:
                        anfangBestand = DetailGeldkontenAbschnitte[i].Spalten[targetStichDatumSpalteIndex - 1].Schlussbestand;
                        break;
                }

                DetailGeldkontenAbschnitte[i].Spalten[targetStichDatumSpalteIndex].AnfangsBestand = anfangBestand;

                // Passes null for the pre-recorded creditor items, so those items are counted only
                // in the creditor call below.
                decimal liqZuflussDebi = CalcLiqZuAbflussDebiKrediFromDB(interneBank, debitorenDetailZeilen, null, 
                    dauerauftragZeilenDebi, zahlungslaufZeilenDebi, vonDatumOffenePostenRechnungsDatum, bisDatum, targetStichDatumSpalte, BuchArt.Debitoren);
                DetailGeldkontenAbschnitte[i].Spalten[targetStichDatumSpalteIndex].LiqZuflussDebi = liqZuflussDebi;
                decimal liqAbflussKredi = CalcLiqZuAbflussDebiKrediFromDB(interneBank, kreditorenDetailZeilen, offenePostenZeilenVorerfassteKredi,
                    dauerauftragZeilenKredi, zahlungslaufZeilenKredi, vonDatumOffenePostenValutaDatum, bisDatum, targetStichDatumSpalte, BuchArt.Kreditoren);
                DetailGeldkontenAbschnitte[i].Spalten[targetStichDatumSpalteIndex].LiqAbflussKredi = liqAbflussKredi;

                // Example: opening balance 1000, plus inflow 300, minus outflow 200, gives 1100;
                // standing orders totalling -50 in a later column bring it to 1050.
                decimal schlussSaldo = 0.0m;
                schlussSaldo += DetailGeldkontenAbschnitte[i].Spalten[targetStichDatumSpalteIndex].AnfangsBestand;
                schlussSaldo += DetailGeldkontenAbschnitte[i].Spalten[targetStichDatumSpalteIndex].LiqZuflussDebi;
                schlussSaldo -= DetailGeldkontenAbschnitte[i].Spalten[targetStichDatumSpalteIndex].LiqAbflussKredi;
                // Standing-order amounts enter only columns X1 to X4; the first column leaves them
                // out.
                if (targetStichDatumSpalte != StichDatumSpalte.stichDatum)
                {
                    foreach (var dauerauftrag in DetailGeldkontenAbschnitte[i].DauerauftragZeilen)
                    {
                        decimal betragStichdatum = GetBetragForStichdatum(dauerauftrag, targetStichDatumSpalte);
                        schlussSaldo += betragStichdatum;
                    }
                }
                DetailGeldkontenAbschnitte[i].Spalten[targetStichDatumSpalteIndex].Schlussbestand = schlussSaldo;

                // For the first column, the first standing order's BetragStichdatum is set to
                // zero. The closing balance is already fixed at this point, so this column's sum
                // is not affected.
                if (targetStichDatumSpalte == StichDatumSpalte.stichDatum)
                {
                    DauerauftragZeile firstDauerauftrag = DetailGeldkontenAbschnitte[i].DauerauftragZeilen.FirstOrDefault();
                    if (firstDauerauftrag != null)
                    {
                        firstDauerauftrag.BetragStichdatum = 0.0m;
                    }
                }

                DetailGeldkontenAbschnitte[i].Spalten[targetStichDatumSpalteIndex].Kreditlimite = interneBank.Kreditlimite;

                // Total liquidity is the closing balance plus the credit limit, e.g. 1050 + 500 =
                // 1550.
                decimal gesamtLiquiditaet = 0.0m;
                gesamtLiquiditaet += DetailGeldkontenAbschnitte[i].Spalten[targetStichDatumSpalteIndex].Schlussbestand;
                gesamtLiquiditaet += DetailGeldkontenAbschnitte[i].Spalten[targetStichDatumSpalteIndex].Kreditlimite;
                DetailGeldkontenAbschnitte[i].Spalten[targetStichDatumSpalteIndex].GesamtLiquiditaet = gesamtLiquiditaet;

                i++;
            }
        }

        /// <summary>
        /// Adds every bank's column into the summary column with the same index. It adds onto
        /// existing values, so a second call would count all banks twice.
        /// </summary>
        public void CollectGeldkontenUebersichtsAbschnitt()
        {
            foreach (StichDatumSpalte stichDatumSpalte in Enum.GetValues(typeof(StichDatumSpalte)))
            {
                int i = 0;
                foreach (var unused in InterneBanken)
                {
                    // DetailGeldkontenAbschnitte[i] is paired with the i-th bank by position,
                    // matching the order used when the sections were filled.
                    UebersichtGeldkontenAbschnitt.Spalten[(int) stichDatumSpalte].AddiereSpaltenValues(DetailGeldkontenAbschnitte[i].Spalten[(int) stichDatumSpalte]);
                    i++;
                }
            }
        }

        #region GeldKonten helpers

        private List<InterneBank> GetIntBankenFromDB()
        {
            IInterneBankFinder intBankFinder = DalObjectFactory.CreateInterneBankFinder(DbAccess);
            // Only banks not flagged to be left out of the liquidity plan are returned.
            List<InterneBank> intBanken = intBankFinder.FindInterneBankOhneLiqPlanUnterdrueckung();
            return intBanken;
        }

        /// <summary>
        /// Returns one account per bank, in bank order, each looked up by the bank's FibuKontoID.
        /// </summary>
        private List<Konto> GetIntBankFibuKontenFromDB(List<InterneBank> intBanken)
        {
            var intBankFibuKonten = new List<Konto>();

            IKontoFinder kontoFinder = DalObjectFactory.CreateKontoFinder(DbAccess);
            foreach (InterneBank intBank in intBanken)
            {
                Konto intBankFibuKonto = kontoFinder.FindByKontoID(intBank.FibuKontoID);
                intBankFibuKonten.Add(intBankFibuKonto);
            }
            return intBankFibuKonten;
        }

        /// <summary>
        /// Opening balance is the carried-forward balance in the lead currency, minus Haben totals,
        /// plus Soll totals between the two dates, both converted to UTC. Example: 10000 - 3000 +
        /// 4500 = 11500.
        /// </summary>
        private decimal CalcAnfangbestandStichdatumFromDB(string fibuKontoID, DateTime beginGJ, DateTime stichDatum)
        {
            decimal sumSaldo = 0.0m;

            // Looks the account up in the list loaded at construction, not in the database.
            var fibuKonto = InterneBankFibuKontos.Where(x => x.KontoID == fibuKontoID).FirstOrDefault();

            decimal sum1 = sumSaldo + fibuKonto.SaldoVortragLeitwaehrung;

            var finder = DalObjectFactory.CreateKontoBuchungenFinder(DbAccess);

            var arg = new KontoBuchungenEinstellungen();
            arg.DatumVonUTC = beginGJ.ToUniversalTime();
            arg.DatumBisUTC = stichDatum.ToUniversalTime();
            // KontoVon and KontoBis are equal, so the totals cover this single account.
            arg.KontoVon = fibuKonto.KontoID;
            arg.KontoBis = fibuKonto.KontoID;

            decimal totalAmountByHaben = finder.GetTotalAmount(arg, AuswahlSollHaben.Haben, false);
            decimal totalAmountBySoll = finder.GetTotalAmount(arg, AuswahlSollHaben.Soll, false);
            return sum1 - totalAmountByHaben + totalAmountBySoll;
        }

        /// <summary>
        /// Sums one bank's amounts for one column from four sources, each matched by GeldKonto
        /// against InterneBankID. The sources are nested open-item rows, pre-recorded creditor
        /// items (creditors only, when the list is given), nested payment-run rows and standing
        /// orders. Every amount is taken through GetBetragForStichdatum for the given column.
        /// </summary>
        private decimal CalcLiqZuAbflussDebiKrediFromDB(InterneBank interneBank, List<DebiKrediDetailZeile> debiKrediDetailZeilen, List<DebiKrediDetailZeile> offenePostenZeilenVorerfassteKredi,
            List<DauerauftragZeile> debiKrediDauerauftragZeilen, List<ZahlungslaufZeile> zahlungslaufZeilen, DateTime vonDatum, DateTime bisDatum,
            StichDatumSpalte stichDatum, BuchArt buchArt)
        {
            decimal sum = 0.0m;
            foreach (DebiKrediDetailZeile debiKrediDetailZeile in debiKrediDetailZeilen)
            {
                // Only the nested OffenePostenDetailZeilen are matched and added; the outer rows
                // themselves are not.
                foreach (DebiKrediDetailZeile debiKrediOffenePostenDetailZeile in debiKrediDetailZeile.OffenePostenDetailZeilen)
                {
                    if (debiKrediOffenePostenDetailZeile.GeldKonto == interneBank.InterneBankID)
                    {
                        sum += GetBetragForStichdatum(debiKrediOffenePostenDetailZeile, stichDatum);
                    }
                }
            }

            if (buchArt == BuchArt.Kreditoren && offenePostenZeilenVorerfassteKredi != null)
            {
                foreach (DebiKrediDetailZeile debiKrediDetailZeile in offenePostenZeilenVorerfassteKredi)
                {
                    foreach (DebiKrediDetailZeile debiKrediOffenePostenDetailZeile in debiKrediDetailZeile.OffenePostenDetailZeilen)
                    {
                        if (debiKrediOffenePostenDetailZeile.GeldKonto == interneBank.InterneBankID)
                        {
                            sum += GetBetragForStichdatum(debiKrediOffenePostenDetailZeile, stichDatum);
                        }
                    }
                }
            }

            foreach (ZahlungslaufZeile zahlungslaufZeile in zahlungslaufZeilen)
            {
                // As with open items, only the nested ZahlungslaufZeilen carry a GeldKonto that is
                // compared here.
                foreach (ZahlungslaufZeile zahlungslaufOffenePostenDetailZeile in zahlungslaufZeile.ZahlungslaufZeilen)
                {
                    if (zahlungslaufOffenePostenDetailZeile.GeldKonto == interneBank.InterneBankID)
                    {
                        sum += GetBetragForStichdatum(zahlungslaufOffenePostenDetailZeile, stichDatum);
                    }
                }
            }

            // Debtor or creditor standing orders are matched on GeldKonto, whereas the main-ledger
            // ones in the detail pass are matched on VonInterneBank.
            foreach (DauerauftragZeile dauerauftrag in debiKrediDauerauftragZeilen.Where(dauerauftrag => dauerauftrag.GeldKonto == interneBank.InterneBankID).ToList())
            {
                sum += GetBetragForStichdatum(dauerauftrag, stichDatum);
            }
            return sum;
        }

        #endregion

    }
}
