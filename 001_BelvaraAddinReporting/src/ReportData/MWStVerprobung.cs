/*
 * Builds the VAT cross-check lines in CollectData, and Records stays empty until that runs.
 * CollectData loads all tax rates by ID and reads the filtered bookings. It makes one detail line
 * per booking with the computed tax and the difference, and optionally keeps only the lines that
 * differ. It then writes the groups and the three closing totals into Records.
 * InterpretProcessDataCode later serves the fields of Current from the base class; repositioning
 * by a child report and re-sorting throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belvara.Addin.Reporting.ReportData.Aggregate;
using Belvara.Business.Domain;
using Belvara.Components.Filter;
using Belvara.Components.Reporting;
using Belvara.DAL.DbAccess;

namespace Belvara.Addin.Reporting.ReportData
{
    /// <summary>
    /// The VAT cross-check: for every booking with a tax rate the tax computed from its net amount is set against
    /// the tax booked, grouped (by tax code, personal account or account, as sorted), with a total per group,
    /// totals of sales tax and input tax and a report total. Without details only the group and total lines print.
    /// </summary>
    internal class MWStVerprobung : ReportDataBase<MWStVerprobungAggregat>
    {
        /// <summary>
        /// When set, only lines whose booked and computed tax differ are kept, and every total
        /// covers only those lines.
        /// </summary>
        private readonly bool istPlausibilisierung;
        /// <summary>
        /// 1 groups by personal account, 2 by booked account, and any other value by tax code.
        /// </summary>
        private readonly int sortierArt;
        private readonly bool detailliert;
        private readonly bool mitSteuerOhne;
        /// <summary>
        /// Chooses the flat rate factor instead of the normal one.
        /// </summary>
        private readonly bool nachPauschalSteuersatz;

        public MWStVerprobung(ProcessDataCodeInterpreter.ProcessDataTable processDataTable, bool istPlausibilisierung, int sortierArt, bool detailliert, bool mitSteuerOhne, bool nachPauschalSteuersatz)
            : base(processDataTable)
        {
            this.istPlausibilisierung = istPlausibilisierung;
            this.sortierArt = sortierArt;
            this.detailliert = detailliert;
            this.mitSteuerOhne = mitSteuerOhne;
            this.nachPauschalSteuersatz = nachPauschalSteuersatz;
            Records = new List<MWStVerprobungAggregat>();
        }

        /// <summary>Reads the bookings of the filter and builds the lines; false when there are none.</summary>
        public bool CollectData(DbAccess dbAccess, IFilter filter)
        {
            // Keyed by SteuersatzID; ToDictionary throws ArgumentException if two rates share an
            // ID.
            var steuersaetze = DalObjectFactory.CreateSteuersatzFinder(dbAccess).FindAll(false).ToDictionary(s => s.SteuersatzID);
            // A null filter becomes an empty Filter. Tax bookings are left out, and unless
            // mitSteuerOhne is set, so are bookings without a tax code.
            var buchungen = DalObjectFactory.CreateBuchungFinder(dbAccess).FindAll(filter ?? new Filter())
                .Where(b => b.BuchungsTyp != BuchungsTyp.Steuerbuchung && (mitSteuerOhne || !string.IsNullOrEmpty(b.SteuersatzID)))
                .ToList();
            var zeilen = new List<MWStVerprobungAggregat>();
            foreach (var buchung in buchungen)
            {
                Steuersatz steuersatz;
                // A code not found among the rates leaves steuersatz null, which gives rate 0,
                // computed tax 0 and a difference equal to the booked tax.
                steuersaetze.TryGetValue(buchung.SteuersatzID, out steuersatz);
                var satz = steuersatz == null ? 0m : nachPauschalSteuersatz ? steuersatz.PauschalSteuersatzFaktor : steuersatz.SteuersatzFaktor;
                // Net 123.45 at factor 0.077 gives 9.50565, rounded to 9.51; with 9.50 booked the
                // difference is -0.01, and SteuerSatz is stored as 7.7. AwayFromZero rounds 0.125
                // to 0.13, where the default would give 0.12.
                var errechnet = Math.Round(buchung.NettoBetragLeitwaehrung * satz, 2, MidpointRounding.AwayFromZero);
                // KontoTyp comes from the rate's tax account; without a rate or account it is
                // Passiven, so the line counts toward the sales-tax total.
                zeilen.Add(new MWStVerprobungAggregat
                {
                    RecordId = buchung.RecordId,
                    SteuerKuerzel = buchung.SteuersatzID,
                    SteuerSatz = satz * 100,
                    BuchungKonto = buchung.KontoID,
                    BuchungGegenkonto = buchung.GegenKontoID,
                    BuchungsDatum = buchung.BuchungsDatum,
                    BelegNummer = buchung.BelegNummer,
                    PkKey = buchung.PkID,
                    OPId = buchung.OpID,
                    BuchungsText = buchung.BuchungsText,
                    KontoTyp = steuersatz != null && steuersatz.SteuerKonto != null ? steuersatz.SteuerKonto.KontoTyp : KontoTyp.Passiven,
                    BetragNetto = buchung.NettoBetragLeitwaehrung,
                    BetragSteuerGebucht = buchung.SteuerBetragLeitwaehrung,
                    BetragSteuerErrechnet = errechnet,
                    BetragDifferenz = buchung.SteuerBetragLeitwaehrung - errechnet,
                    PrintLine = MWStVerprobungAggregat.ActualPrintLine.Detail,
                });
            }
            // Filtering happens before grouping, so a group with no differing line does not appear
            // at all.
            if (istPlausibilisierung)
            {
                zeilen = zeilen.Where(z => z.BetragDifferenz != 0).ToList();
            }

            var records = new List<MWStVerprobungAggregat>();
            // Groups are ordered by key with ordinal comparison; Gruppe pads personal-account keys
            // to ten digits, so 42 ("0000000042") sorts before 100 ("0000000100").
            foreach (var gruppe in zeilen.GroupBy(Gruppe).OrderBy(g => g.Key, StringComparer.Ordinal))
            {
                if (detailliert)
                {
                    // Detail lines print only when detailliert is set, ordered by voucher number
                    // and placed ahead of their group total.
                    records.AddRange(gruppe.OrderBy(z => z.BelegNummer));
                }
                // The group line carries the tax code of the group's first line in read order,
                // even when grouping is by personal account or account.
                records.Add(Total(gruppe, MWStVerprobungAggregat.ActualPrintLine.Group, gruppe.First().SteuerKuerzel));
            }
            // Every line is either Aktiven or not, so the sales-tax and input-tax totals add up to
            // the report total.
            records.Add(Total(zeilen.Where(z => z.KontoTyp != KontoTyp.Aktiven), MWStVerprobungAggregat.ActualPrintLine.UmsatzSteuerTot, string.Empty));
            records.Add(Total(zeilen.Where(z => z.KontoTyp == KontoTyp.Aktiven), MWStVerprobungAggregat.ActualPrintLine.VorsteuerTot, string.Empty));
            records.Add(Total(zeilen, MWStVerprobungAggregat.ActualPrintLine.ReportTot, string.Empty));
            Records = records;
            // With no lines the method returns false, yet Records still holds the three total
            // lines, all with 0 amounts.
            return zeilen.Count > 0;
        }

        private string Gruppe(MWStVerprobungAggregat zeile)
        {
            return sortierArt == 1 ? zeile.PkKey.ToString("D10") : sortierArt == 2 ? zeile.BuchungKonto : zeile.SteuerKuerzel;
        }

        /// <summary>
        /// The input is listed once because it is enumerated for each sum; SteuerSatz is the first
        /// line's rate, or 0 for an empty input.
        /// </summary>
        private static MWStVerprobungAggregat Total(IEnumerable<MWStVerprobungAggregat> zeilen, MWStVerprobungAggregat.ActualPrintLine printLine, string steuerKuerzel)
        {
            var liste = zeilen.ToList();
            return new MWStVerprobungAggregat
            {
                SteuerKuerzel = steuerKuerzel,
                SteuerSatz = liste.Select(z => z.SteuerSatz).FirstOrDefault(),
                BetragNetto = liste.Sum(z => z.BetragNetto),
                BetragSteuerGebucht = liste.Sum(z => z.BetragSteuerGebucht),
                BetragSteuerErrechnet = liste.Sum(z => z.BetragSteuerErrechnet),
                BetragDifferenz = liste.Sum(z => z.BetragDifferenz),
                PrintLine = printLine,
            };
        }

        public override bool SetPositionByChild(IReportData reportData)
        {
            throw new NotSupportedException();
        }

        public override void SetSortingBy(string sortField)
        {
            throw new NotSupportedException();
        }

        /// <summary>The values of the current line; the data store answers the line conditions and the header.</summary>
        private enum ProcessDataCode
        {
            KontoNummer = 250,
            Buchungsdatum = 251,
            Belegnummer = 252,
            Gegenkonto = 258,
            BuchungsText = 259,
            BetragNetto = 283,
            SteuerGebucht = 284,
            SteuersatzID = 286,
            PKID = 300,
            SteuerSatz = 161,
            SteuerErrechnet = 162,
            Differenz = 163,
        }

        public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            // Also reported unknown while Current is null, so no field is read from a missing
            // line.
            if (!Enum.IsDefined(typeof(ProcessDataCode), code) || Current == null)
            {
                return ProcessDataResult.UnknownProcessDataCode;
            }
            var wert = new Helper.CallbackValue();
            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.KontoNummer: wert.ValueString = Current.BuchungKonto; break;
                // The date goes through SetFormatedValue instead of being sent as a raw string.
                case ProcessDataCode.Buchungsdatum: wert.SetFormatedValue(Current.BuchungsDatum); break;
                case ProcessDataCode.Belegnummer: wert.ValueString = Current.BelegNummer.ToString(); break;
                case ProcessDataCode.Gegenkonto: wert.ValueString = Current.BuchungGegenkonto; break;
                case ProcessDataCode.BuchungsText: wert.ValueString = Current.BuchungsText; break;
                case ProcessDataCode.SteuersatzID: wert.ValueString = Current.SteuerKuerzel; break;
                case ProcessDataCode.PKID: wert.ValueString = Current.PkKey.ToString(); break;
                case ProcessDataCode.BetragNetto: wert.ValueZahl = Current.BetragNetto; break;
                case ProcessDataCode.SteuerGebucht: wert.ValueZahl = Current.BetragSteuerGebucht; break;
                case ProcessDataCode.SteuerSatz: wert.ValueZahl = Current.SteuerSatz; break;
                case ProcessDataCode.SteuerErrechnet: wert.ValueZahl = Current.BetragSteuerErrechnet; break;
                case ProcessDataCode.Differenz: wert.ValueZahl = Current.BetragDifferenz; break;
            }
            // Sent through the base class's callback, once per known code.
            Helper.Reporting.SendValueBack(DataStoreCallback, wert);
            return ProcessDataResult.Successful;
        }
    }
}
