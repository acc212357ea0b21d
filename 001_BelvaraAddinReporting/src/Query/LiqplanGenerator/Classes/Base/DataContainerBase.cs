/*
 * Holds the database access, fiscal-year settings and report options that a report run needs, and
 * turns them into five consecutive date windows, one for each StichDatumSpalte column. The main
 * constructor loads the settings and builds a bank-to-currency map once. GetDatumProStichdatum
 * reads EinstellungenGJ and ReportOptions, so it works only on an instance built by that
 * constructor. GetAlleStichdaten calls GetDatumProStichdatum for every column.
 * GetBetragForStichdatum and CollectTotalBetragZeile read or sum the matching five amount fields
 * of ZeileBase rows.
 */
using Belvara.Business.Domain;
using Belvara.DAL.DbAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Base
{
    public class DataContainerBase
    {
        /// <summary>
        /// Selects one of the five date columns; the values 0 to 4 run from the first window
        /// (fiscal-year start to Stichdatum) to the last (the day after StichdatumX3Tg to
        /// StichdatumX4Tg).
        /// </summary>
        public enum StichDatumSpalte
        {
            stichDatum = 0,
            stichDatumX1 = 1,
            stichDatumX2 = 2,
            stichDatumX3 = 3,
            stichDatumX4 = 4,
        }

        public enum Periode
        {
            Monatlich = 0,
            Quartal = 1,
            HalbJaehrlich = 2,
            Jaehrlich = 3,
            InTagen = 4,
        }

        public enum BuchArt
        {
            Hauptbuch = 0,
            Debitoren = 1,
            Kreditoren = 2,
            KontoKonto = 3,
        }

        /// <summary>
        /// Maps each InterneBankID to its currency. The main constructor fills it through
        /// GetWaehrungProInternenBank, and the second constructor takes it as given; passing null
        /// there replaces the empty default with null.
        /// </summary>
        public Dictionary<string, Waehrung> WaehrungProInternenBank { get; private set; } = new Dictionary<string, Waehrung>();

        public DataContainerBase(DbAccess dbAccess, ReportOptions reportOptions)
        {
            // The DbAccess property must be set before GetWaehrungProInternenBank runs at the end,
            // because that method queries through the property and not through the parameter.
            DbAccess = dbAccess;
            EinstellungenGJ = DalObjectFactory.CreateEinstellungFinder(dbAccess).FindAll();
            ReportOptions = reportOptions;
            // Copied once from the fiscal-year settings. The public setter can change it later
            // without affecting the currency map, which reads its own setting.
            LeitWaehrungsCode = EinstellungenGJ.LeitwaehrungKuerzel;
            WaehrungProInternenBank = GetWaehrungProInternenBank();
        }

        /// <summary>
        /// Wraps a ready currency map only; DbAccess, EinstellungenGJ and ReportOptions stay null,
        /// so the date methods cannot be used on such an instance.
        /// </summary>
        public DataContainerBase(Dictionary<string, Waehrung> waehrungProInternenBank)
        {
            WaehrungProInternenBank = waehrungProInternenBank;
        }

        public DbAccess DbAccess { get; private set; }
        public Einstellungen EinstellungenGJ { get; private set; }
        public ReportOptions ReportOptions { get; private set; }
        public string LeitWaehrungsCode { get; set; }

        /// <summary>
        /// Returns the window for one column. stichDatum runs from the fiscal-year start to
        /// Stichdatum, and each X column starts one day after the previous column's end and ends at
        /// its own StichdatumXnTg. For example, if Stichdatum is day D and StichdatumX1Tg is day E,
        /// stichDatumX1 yields D+1 to E. The two extra outputs are MinValue for stichDatum and
        /// equal vonDatum for the X columns.
        /// </summary>
        public void GetDatumProStichdatum(StichDatumSpalte stichDatumSpalte, out DateTime vonDatum, out DateTime bisDatum,
            out DateTime vonDatumLiqZuflussDebi, out DateTime vonDatumLiqAbflussKredi)
        {
            // The widest possible range is the default, and it stays the result for any value
            // outside the five enum members.
            vonDatum = DateTime.MinValue;
            bisDatum = DateTime.MaxValue;
            vonDatumLiqZuflussDebi = DateTime.MinValue;
            vonDatumLiqAbflussKredi = DateTime.MinValue;

            switch (stichDatumSpalte)
            {
                case StichDatumSpalte.stichDatum:
                    vonDatum = EinstellungenGJ.Geschaeftsjahr.VonDatum;
                    // Report dates are converted to local time before use, and the AddDays(1)
                    // steps below keep the time of day of the converted value.
                    bisDatum = ReportOptions.Stichdatum.ToLocalTime();
                    vonDatumLiqZuflussDebi = DateTime.MinValue;
                    vonDatumLiqAbflussKredi = DateTime.MinValue;
                    break;
                case StichDatumSpalte.stichDatumX1:
                    vonDatum = ReportOptions.Stichdatum.ToLocalTime().AddDays(1);
                    bisDatum = ReportOptions.StichdatumX1Tg.ToLocalTime();
                    vonDatumLiqZuflussDebi = vonDatum;
                    vonDatumLiqAbflussKredi = vonDatum;
                    break;
                case StichDatumSpalte.stichDatumX2:
                    vonDatum = ReportOptions.StichdatumX1Tg.ToLocalTime().AddDays(1);
                    bisDatum = ReportOptions.StichdatumX2Tg.ToLocalTime();
                    vonDatumLiqZuflussDebi = vonDatum;
                    vonDatumLiqAbflussKredi = vonDatum;
                    break;
                case StichDatumSpalte.stichDatumX3:
                    vonDatum = ReportOptions.StichdatumX2Tg.ToLocalTime().AddDays(1);
                    bisDatum = ReportOptions.StichdatumX3Tg.ToLocalTime();
                    vonDatumLiqZuflussDebi = vonDatum;
                    vonDatumLiqAbflussKredi = vonDatum;
                    break;
                case StichDatumSpalte.stichDatumX4:
                    vonDatum = ReportOptions.StichdatumX3Tg.ToLocalTime().AddDays(1);
                    bisDatum = ReportOptions.StichdatumX4Tg.ToLocalTime();
                    vonDatumLiqZuflussDebi = vonDatum;
                    vonDatumLiqAbflussKredi = vonDatum;
                    break;
            }
        }

        /// <summary>
        /// Fills the start and end of all five windows with one GetDatumProStichdatum call per
        /// column. Each call overwrites the two extra dates of the previous call, and the last pair
        /// is dropped. Always returns true.
        /// </summary>
        public bool GetAlleStichdaten(out DateTime vonDatumStichdatum, out DateTime vonDatumStichdatumX1, out DateTime vonDatumStichdatumX2,
            out DateTime vonDatumStichdatumX3, out DateTime vonDatumStichdatumX4,
            out DateTime bisDatumStichdatum, out DateTime bisDatumStichdatumX1, out DateTime bisDatumStichdatumX2, out DateTime bisDatumStichdatumX3,
            out DateTime bisDatumStichdatumX4)
        {
            vonDatumStichdatum = new DateTime();
            vonDatumStichdatumX1 = new DateTime();
            vonDatumStichdatumX2 = new DateTime();
            vonDatumStichdatumX3 = new DateTime();
            vonDatumStichdatumX4 = new DateTime();
            bisDatumStichdatum = new DateTime();
            bisDatumStichdatumX1 = new DateTime();
            bisDatumStichdatumX2 = new DateTime();
            bisDatumStichdatumX3 = new DateTime();
            bisDatumStichdatumX4 = new DateTime();
            DateTime vonDatumLiqZuflussDebi = new DateTime();
            DateTime vonDatumLiqAbflussKredi = new DateTime();
            GetDatumProStichdatum(StichDatumSpalte.stichDatum, out vonDatumStichdatum, out bisDatumStichdatum, out vonDatumLiqZuflussDebi, out vonDatumLiqAbflussKredi);
            GetDatumProStichdatum(StichDatumSpalte.stichDatumX1, out vonDatumStichdatumX1, out bisDatumStichdatumX1, out vonDatumLiqZuflussDebi, out vonDatumLiqAbflussKredi);
            GetDatumProStichdatum(StichDatumSpalte.stichDatumX2, out vonDatumStichdatumX2, out bisDatumStichdatumX2, out vonDatumLiqZuflussDebi, out vonDatumLiqAbflussKredi);
            GetDatumProStichdatum(StichDatumSpalte.stichDatumX3, out vonDatumStichdatumX3, out bisDatumStichdatumX3, out vonDatumLiqZuflussDebi, out vonDatumLiqAbflussKredi);
            GetDatumProStichdatum(StichDatumSpalte.stichDatumX4, out vonDatumStichdatumX4, out bisDatumStichdatumX4, out vonDatumLiqZuflussDebi, out vonDatumLiqAbflussKredi);

            return true;
        }

        /// <summary>
        /// Returns only the five end dates, taken from the full overload, and drops the start
        /// dates; always returns true.
        /// </summary>
        public bool GetAlleStichdaten(out DateTime bisDatumStichdatum, out DateTime bisDatumStichdatumX1, out DateTime bisDatumStichdatumX2,
            out DateTime bisDatumStichdatumX3, out DateTime bisDatumStichdatumX4)
        {
            bisDatumStichdatum = new DateTime();
            bisDatumStichdatumX1 = new DateTime();
            bisDatumStichdatumX2 = new DateTime();
            bisDatumStichdatumX3 = new DateTime();
            bisDatumStichdatumX4 = new DateTime();
            DateTime vonDatumStichdatum = new DateTime();
            DateTime vonDatumStichdatumX1 = new DateTime();
            DateTime vonDatumStichdatumX2 = new DateTime();
            DateTime vonDatumStichdatumX3 = new DateTime();
            DateTime vonDatumStichdatumX4 = new DateTime();
            GetAlleStichdaten(
                out vonDatumStichdatum, out vonDatumStichdatumX1, out vonDatumStichdatumX2, out vonDatumStichdatumX3, out vonDatumStichdatumX4,
                out bisDatumStichdatum, out bisDatumStichdatumX1, out bisDatumStichdatumX2, out bisDatumStichdatumX3, out bisDatumStichdatumX4
            );

            return true;
        }

        /// <summary>
        /// Picks the amount field of a row that belongs to the given column; an unknown column
        /// value falls back to BetragStichdatum.
        /// </summary>
        public decimal GetBetragForStichdatum(ZeileBase zeile, StichDatumSpalte stichDatumSpalte)
        {
            switch (stichDatumSpalte)
            {
                case StichDatumSpalte.stichDatum:
                    return zeile.BetragStichdatum;
                case StichDatumSpalte.stichDatumX1:
                    return zeile.BetragStichdatumX1;
                case StichDatumSpalte.stichDatumX2:
                    return zeile.BetragStichdatumX2;
                case StichDatumSpalte.stichDatumX3:
                    return zeile.BetragStichdatumX3;
                case StichDatumSpalte.stichDatumX4:
                    return zeile.BetragStichdatumX4;
                default:
                    return zeile.BetragStichdatum;
            }
        }

        /// <summary>
        /// Adds every row into a new ZeileBase, column by column. An empty list yields a row with
        /// all five amounts at zero, and the text fields of the result stay empty strings. Any
        /// ZeileBase rows are accepted, whatever the parameter name suggests.
        /// </summary>
        public ZeileBase CollectTotalBetragZeile(List<ZeileBase> dauerauftragZeilen)
        {
            ZeileBase totalBetragZeile = new ZeileBase();
            foreach (ZeileBase zeile in dauerauftragZeilen)
            {
                totalBetragZeile.BetragStichdatum += zeile.BetragStichdatum;
                totalBetragZeile.BetragStichdatumX1 += zeile.BetragStichdatumX1;
                totalBetragZeile.BetragStichdatumX2 += zeile.BetragStichdatumX2;
                totalBetragZeile.BetragStichdatumX3 += zeile.BetragStichdatumX3;
                totalBetragZeile.BetragStichdatumX4 += zeile.BetragStichdatumX4;
            }
            return totalBetragZeile;
        }

        /// <summary>
        /// Loads every internal bank and looks up its ledger account. A found foreign-currency
        /// account maps the bank to that account's currency. A found account that is not
        /// foreign-currency adds no entry. A missing account maps the bank to the currency named by
        /// the Liq Leitwaehrungskuerzel setting. Dictionary.Add throws if two banks share an
        /// InterneBankID.
        /// </summary>
        private Dictionary<string, Waehrung> GetWaehrungProInternenBank()
        {
            List<InterneBank> internenBanken = DalObjectFactory.CreateInterneBankFinder(DbAccess).FindAll();
            Dictionary<string, Waehrung> retDictionary = new Dictionary<string, Waehrung>();
            foreach (InterneBank interneBank in internenBanken)
            {
                string fibuKontoId = interneBank.FibuKontoID;
                // One account lookup is made per bank, so the number of queries grows with the
                // number of internal banks.
                Konto foundKonto = DalObjectFactory.CreateKontoFinder(DbAccess).FindByKontoID(fibuKontoId);

                if (foundKonto != null)
                {
                    if (foundKonto.IstFremdwaehrungsKonto)
                    {
                        string kuerzelIsoNormiert = foundKonto.FremdwaehrungKuerzel;
                        Waehrung waehrung = DalObjectFactory.CreateWaehrungFinder(DbAccess).FindByWaehrungID(kuerzelIsoNormiert);
                        retDictionary.Add(interneBank.InterneBankID, waehrung);
                    }
                }
                else
                {
                    // This setting is read again for each bank without an account; it is not taken
                    // from LeitWaehrungsCode.
                    Einstellung einstellung = DalObjectFactory.CreateEinstellungFinder(DbAccess)
                        .FindBySectionAndKey(EinstellungSection.Liq, EinstellungKey.Leitwaehrungskuerzel).FirstOrDefault();
                    Waehrung waehrung = DalObjectFactory.CreateWaehrungFinder(DbAccess).FindByWaehrungID(einstellung.Wert);
                    retDictionary.Add(interneBank.InterneBankID, waehrung);
                }
            }

            return retDictionary;
        }
    }
}
