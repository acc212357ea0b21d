/*
 * Gathers the open items of one payment run for a filtered set of personal accounts, turns each
 * into a record with contact, address, value date and amounts, and works out per-account and
 * running totals keyed by account id. A report engine then sends numeric field codes to
 * InterpretProcessDataCode. Codes this class knows are answered from the current record or from
 * the totals, with values sent back through the data store callback. Any other code is passed on
 * to DataStore. CollectData has to run before the totals codes are asked for, because those codes
 * look up totalen by the current record's account id.
 */
using Belvara.Addin.Reporting.Helper;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using Belvara.Addin.Reporting.ReportData.Aggregate;
using Belvara.Business.Domain;
using Belvara.Business.ExternalAddress;
using Belvara.Components;
using Belvara.Components.Reporting;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Belvara.Addin.Reporting.ReportData
{
    /// <summary>
    /// One instance holds the collected records plus a Totale per account id; the current record,
    /// set by the base class's enumeration, decides what every field code prints.
    /// </summary>
    public class Avis : ReportDataBase<AvisAggregat>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Starts with an empty record list and an enumerator over it; CollectData supplies the
        /// real data later.
        /// </summary>
        public Avis(ReportOptions reportOptions)
            : base(ProcessDataCodeInterpreter.ProcessDataTable.Avis)
        {
            records = new List<AvisAggregat>();
            recordEnumerator = records.GetEnumerator();
            this.reportOptions = reportOptions;

            logger = DravaLio.DravaLio.GetLogger(GetType());
        }

        #endregion


        #region Properties

        /// <summary>
        /// The setter swaps in a whole new dictionary; CollectData then clears and refills whatever
        /// dictionary is set at that time.
        /// </summary>
        public Dictionary<int, Totale> Totalen
        {
            get { return totalen; }
            set { totalen = value; }
        }
        #endregion

        #region Methods

        #region IReportData Members

        /// <summary>
        /// Codes that are defined in the local ProcessDataCode enum are handled here; every other
        /// integer goes to the data store, so a code added to the enum stops reaching DataStore.
        /// </summary>
        public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            return !Enum.IsDefined(typeof(ProcessDataCode), code)
                       ? DataStore.InterpretProcessDataCode(code, parameter)
                       : InterpretDataCode((ProcessDataCode)code, parameter);
        }

        /// <summary>
        /// Always reports success and never changes the position, whatever child is given.
        /// </summary>
        public override bool SetPositionByChild(IReportData reportData)
        {
            return true;
        }

        /// <summary>
        /// Sorting requests are ignored, so records stay in the order CollectData produced them.
        /// </summary>
        public override void SetSortingBy(string sortField)
        {
        }
        #endregion



        #region Common functions

        /// <summary>
        /// Line-control codes return Successful or the values -1 or -5 with nothing printed; field
        /// codes print through Print and fall through to the final Successful. A field code with a
        /// parameter it does not list prints nothing and still succeeds.
        /// </summary>
        private ProcessDataResult InterpretDataCode(ProcessDataCode code, string parameter)
        {
            logger.Debug($"Interpretiere {code}({(int) code}) {parameter}");
            var result = ProcessDataResult.Successful;

            var callbackValue = new CallbackValue();

            // With no current record, every local code returns -1, before any totals lookup can
            // run.
            if (Current == null)
            {
                return (ProcessDataResult) (-1);
            }

            switch (code)
            {
                case ProcessDataCode.NeueSeite:
                    return (ProcessDataResult) (-5);
                case ProcessDataCode.ZeileBearbeiteSprachCode:
                {
                    // An empty or null parameter means no language filter, so the line is
                    // processed.
                    if (string.IsNullOrEmpty(parameter))
                    {
                        return ProcessDataResult.Successful;
                    }

                    var sprachCode = Current.SprachCode;

                    // Records with no language code, including those whose account had no address,
                    // are treated as language "D".
                    if (string.IsNullOrEmpty(sprachCode))
                    {
                        sprachCode = "D";
                    }

                    // Example: with parameter "F" and an empty record language, "D" is compared
                    // with "F" and the result is -1; with parameter "*" any language passes.
                    return sprachCode == parameter || parameter == "*"
                               ? ProcessDataResult.Successful
                               : (ProcessDataResult) (-1);
                }
                // These four codes rely on the neighbour checks below, which only give correct
                // answers when records of one account sit next to each other.
                case ProcessDataCode.ZeileBearbeiteErsteOPZumPK:
                    return IstErsteOffenerPostenZumPersonenKonto()
                               ? ProcessDataResult.Successful
                               : (ProcessDataResult) (-1);
                case ProcessDataCode.ZeileBearbeiteNicntLetzteOPZumPK:
                    return !IstLetzteOffenerPostenZumPersonenKonto() ? ProcessDataResult.Successful : (ProcessDataResult) (-1);

                case ProcessDataCode.ZeileBearbeiteLetzteOPZumPK:
                    return !IstLetzteOffenerPostenZumPersonenKonto() ? (ProcessDataResult) (-1) : ProcessDataResult.Successful;
                // Succeeds for every record except the last one in Records.
                case ProcessDataCode.ZeileBearbeiteNichtLetzte:
                    return !IstLetzte() ? ProcessDataResult.Successful : (ProcessDataResult) (-1);
                // This code always gives -1, whatever the record.
                case ProcessDataCode.ZeileBearbeiteNichtSeite1:
                    return (ProcessDataResult) (-1);
                // The sums in Totale already include discount, because CollectData adds ZuZahlen
                // plus SKonto, so these are gross figures; the even-numbered Pk fields are per
                // account and the others are running totals.
                case ProcessDataCode.BerechneteTotaleMitSkonto:
                {
                    // Throws if CollectData did not create a Totale for the current account id.
                    var t = totalen[Current.PkID];

                    switch (parameter)
                    {
                        case null:
                        case "0":
                            Print(t.SumRechPk);
                            break;

                        case "1":
                            Print(t.SumGutPk);
                            break;

                        case "2":
                            Print(t.SumRechPk + t.SumGutPk);
                            break;

                        case "3":
                            Print(t.SumRech);
                            break;

                        case "4":
                            Print(t.SumGut);
                            break;

                        case "5":
                            Print(t.SumRech + t.SumGut);
                            break;

                        case "6":
                            Print(t.SumSkontoPk);
                            break;

                        case "7":
                            Print(t.SumSkonto);
                            break;
                    }
                }
                    break;
                // Amounts of the current open item only: "0" is the payable amount, "1" the
                // discount and "2" their sum.
                case ProcessDataCode.Betrage:
                    switch (parameter)
                    {
                        case null:
                        case "0":
                            Print(Current.ZuZahlen);
                            break;

                        case "1":
                            Print(Current.SKonto);
                            break;

                        case "2":
                            Print(Current.ZuZahlen + Current.SKonto);
                            break;
                    }
                    break;
                case ProcessDataCode.Wahrung:
                {
                    var t = totalen[Current.PkID];

                    Print(t.Wahrung);
                }
                    break;
                // Same figures as the discount variant, but with the discount taken off the
                // invoice sums.
                case ProcessDataCode.BerechneteTotaleOhneSkonto:
                {
                    var t = totalen[Current.PkID];

                    switch (parameter)
                    {
                        case null:
                        case "0":
                            // Example: one invoice with ZuZahlen 98 and SKonto 2 gives SumRechPk
                            // 100 and SumSkontoPk 2, so this prints 98, while the discount variant
                            // prints 100.
                            Print(t.SumRechPk - t.SumSkontoPk);
                            break;

                        case "1":
                            Print(t.SumGutPk);
                            break;

                        case "2":
                            Print(t.SumRechPk - t.SumSkontoPk + t.SumGutPk);
                            break;

                        case "3":
                            Print(t.SumRech - t.SumSkonto);
                            break;

                        case "4":
                            Print(t.SumGut);
                            break;

                        case "5":
                            Print(t.SumRech - t.SumSkonto + t.SumGut);
                            break;
                    }
                }
                    break;
                case ProcessDataCode.KontaktpersonInfoAusPK:
                    switch (parameter)
                    {
                        case null:
                        case "0":
                            Print(Current.KontaktPerson);
                            break;

                        case "1":
                            Print(Current.KontaktTelefon);
                            break;

                        case "2":
                            Print(Current.KundenNummer);
                            break;
                    }
                    break;
                case ProcessDataCode.OPSchlussel:
                    Print(Current.OffenerPostenNummer);
                    break;
                case ProcessDataCode.OPText:
                    Print(Current.Text);
                    break;
                case ProcessDataCode.Datum:
                    Print(Current.Datum);
                    break;
                // Only parameter "7" prints the salutation; any other parameter prints nothing.
                case ProcessDataCode.VolleBriefanrede:
                    if (parameter == "7")
                        Print(Current.VolleBriefanrede);
                    break;
                // Parameters "1" to "5" choose one of the address lines built by GetAddressLines;
                // any other parameter prints nothing.
                case ProcessDataCode.PostAdresse:
                switch (parameter)
                {
                    case "1":
                        Print(Current.Adresse1Zeile);
                        break;
                    case "2":
                        Print(Current.Adresse2Zeilen);
                        break;
                    case "3":
                        Print(Current.Adresse3Zeilen);
                        break;
                    case "4":
                        Print(Current.Adresse4Zeilen);
                        break;
                    case "5":
                        Print(Current.Adresse5Zeilen);
                        break;
                    default:
                        break;
                }
                break;
            }

            logger.Debug($"Result code: {result}({(int) result}), Value: " +  ((callbackValue.Type == CallbackValue.DataType.Type_String) ? callbackValue.ValueString: callbackValue.ValueZahl.ToString()));
            return result;
        }

        /// <summary>
        /// Packs the number into a CallbackValue and hands it to the report through the data
        /// store's callback.
        /// </summary>
        private void Print(decimal value)
        {
            var backValue = new CallbackValue
            {
                ValueZahl = value
            };

            Helper.Reporting.SendValueBack(DataStore.DbReportDataStoreCallback, backValue);
        }

        /// <summary>
        /// String counterpart of the numeric Print, using the same callback.
        /// </summary>
        private void Print(string value)
        {
            var backValue = new CallbackValue
            {
                ValueString = value
            };

            Helper.Reporting.SendValueBack(DataStore.DbReportDataStoreCallback, backValue);
        }

        /// <summary>
        /// Loads settings, payment run, open items, personal accounts, accounts and addresses,
        /// builds Records from them and then rebuilds totalen. Every exception is logged and
        /// rethrown to the caller.
        /// </summary>
        public void CollectData(DbAccess dbAccess)
        {
            try
            {   
                logger.Info("Sammle Daten fuer Avis");
                var einstellungenFinder = DalObjectFactory.CreateEinstellungFinder(dbAccess);
                var kontoFinder = DalObjectFactory.CreateKontoFinder(dbAccess);
                var zahlungslaufFinder = DalObjectFactory.CreateZahlungslaufFinder(dbAccess, NebenbuecherTyp.Kreditoren);
                var personenkontoFinder = DalObjectFactory.CreatePersonenkontoFinder(dbAccess, DbTableType.PersonenkontoDebitor);
                var offenerPostenFinder = DalObjectFactory.CreateOffenerPostenFinder(dbAccess, DbTableType.OffenerPostenDebitor);

                var settings = einstellungenFinder.FindAll();
                var externeAdresseFinder = DalObjectFactory.CreateExterneAdresseFinder(dbAccess, settings);

                var buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess);

                // Null when no payment run matches the number, so the currency choice below then
                // falls back to the leading currency.
                var waehrungCode = zahlungslaufFinder.FindByZahlungslaufNummer(reportOptions.Zahlungslauf, true)
                    ?.WaehrungKuerzel;

                logger.Info("Sammle offene Posten");
                var offenePostenListe =
                    offenerPostenFinder.FindByZahlungslaufAndQRR(reportOptions.Zahlungslauf, reportOptions.NoQRR);

                logger.Info($"{offenePostenListe.Count()} offene Posten gefunden");

                // The account filter options decide which accounts are loaded; open items of
                // accounts not returned here are dropped further down.
                var pKonten = personenkontoFinder.FindOrderedByPkNr(
                    (PersonenkontoFilterType) reportOptions.Pkfilter, reportOptions.PKIDVon,
                    reportOptions.PKIDBis, reportOptions.OhneEinmalkundenOderInaktive, false, false,
                    reportOptions.PkCodeFilter);

                // Each account id is fetched once even when several personal accounts share it;
                // kontenDict must hold an entry for every account id that a used personal account
                // refers to.
                var konten = kontoFinder.FindByKontoID(pKonten.Select(item => item.KontoID).Distinct().ToList());

                var kontenDict =
                    konten.ToDictionary(konto => konto.KontoID, konto => konto);

                // ToDictionary throws if two personal accounts come back with the same account id.
                var pKontenDict = pKonten.ToDictionary(konto => konto.PkID, konto => konto);

                logger.Info($"{pKonten.Count()} Personenkonten gefunden");
                // Addresses are fetched once per distinct address id and keyed by it, so personal
                // accounts that share an address reuse one entry.
                var adressen = externeAdresseFinder.FindByAdresseID(pKonten.Select(konto => konto.AdresseID).Distinct().ToList()).ToDictionary(adresse => adresse.AdresseID, adresse => adresse);

                var dateFormatSpecifier = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;



                // The record order follows the order of the open-items list, and the
                // first/last-per-account checks depend on that order.
                Records = offenePostenListe
                    .Where(item => pKontenDict.ContainsKey(item.PkID))
                    .Select(item =>
                    {
                        var pKonto = pKontenDict[item.PkID];
                        var adress = (IAdresse) null;
                        // Personal accounts whose address is not found keep the empty address
                        // lines and empty language and salutation set below.
                        if (adressen.ContainsKey(pKontenDict[item.PkID].AdresseID))
                            adress = adressen[pKonto.AdresseID];

                        var lines = GetAddressLines(adress);

                        var record = new AvisAggregat
                        {
                            OpID = item.OpID,
                            PkID = item.PkID,
                            KontaktPerson =  pKonto.Kontaktperson,
                            KontaktTelefon =  pKonto.TelefonKontaktperson,
                            KundenNummer = pKonto.UnsereKundennummer,

                            Adresse1Zeile = string.Empty,
                            Adresse2Zeilen = string.Empty,
                            Adresse3Zeilen = string.Empty,
                            Adresse4Zeilen = string.Empty,
                            Adresse5Zeilen = string.Empty,

                            SprachCode = string.Empty,
                            VolleBriefanrede = string.Empty,

                            Datum = item.ValutaDatum.ToString(dateFormatSpecifier),
                            OffenerPostenNummer =  item.OpID,
                            Text = item.BuchungsText,
                            ZuZahlen = item.LzBetrag,
                            SKonto = item.LzSkonto


                        };

                        // ElementAtOrDefault gives null for slots past the last line, so with
                        // three lines Adresse4Zeilen and Adresse5Zeilen become null instead of
                        // empty.
                        if (adress != null)
                        {
                            record.Adresse1Zeile = lines.ElementAtOrDefault(0);
                            record.Adresse2Zeilen = lines.ElementAtOrDefault(1);
                            record.Adresse3Zeilen = lines.ElementAtOrDefault(2);
                            record.Adresse4Zeilen = lines.ElementAtOrDefault(3);
                            record.Adresse5Zeilen = lines.ElementAtOrDefault(4);

                            record.SprachCode = adress.SprachCode;
                            record.VolleBriefanrede = adress.BriefAnrede;
                        }

                        return record;
                    });

                // Totals from an earlier CollectData call on this instance are removed before they
                // are rebuilt.
                totalen.Clear();
                // Groups are built before the filter below, so accounts that the filter drops
                // still get a Totale entry and still add to the running sums.
                var avisListeVonPkID =
                    Records.GroupBy(item => item.PkID).ToDictionary(g => g.Key, g => g.ToList());


                // With this option, only accounts that have more than one open item keep their
                // records.
                if (reportOptions.OhneEinmalkundenOderInaktive)
                {
                    Records = Records
                        .Where(record => avisListeVonPkID[record.PkID].Count() > 1);

                }

                // Holds the last Totale built, so each account's running sums start from the
                // values of the account before it in enumeration order.
                Totale vorherige = null;
                foreach (var item in avisListeVonPkID)
                {
                    // Running sums are carried over while the Pk sums start at zero. Example:
                    // account A with invoice 100 and credit -20, then account B with invoice 50,
                    // gives B SumRechPk 50, SumRech 150 and SumGut -20.
                    var avista = new Totale
                    {
                        SumRech = vorherige?.SumRech ?? 0,
                        SumGut = vorherige?.SumGut ?? 0,
                        SumSkonto = vorherige?.SumSkonto ?? 0
                    };
                    vorherige = avista;
                    totalen[item.Key] = avista;

                    var personenKonto = pKontenDict[item.Key];
                    var kontoID = personenKonto.KontoID;

                    // Throws if the account referred to by the personal account was not loaded.
                    var konto = kontenDict[kontoID];

                    // Currency priority: the account's foreign currency, then the payment run's
                    // currency, then the leading currency from the settings.
                    if (!string.IsNullOrWhiteSpace(konto.FremdwaehrungKuerzel))
                    {
                        avista.Wahrung = konto.FremdwaehrungKuerzel;
                    }
                    else if (!string.IsNullOrWhiteSpace(waehrungCode))
                    {
                        avista.Wahrung = waehrungCode;
                    }
                    else
                    {
                        avista.Wahrung = settings.LeitwaehrungKuerzel;
                    }


                    item.Value.ForEach(i =>
                    {
                        // The discount is part of the amount added to the invoice or credit sums;
                        // it is also summed separately, so the variant without discount can
                        // subtract it.
                        var betragToReport = i.ZuZahlen + i.SKonto;

                        // A payable amount of zero counts as an invoice; only negative amounts are
                        // booked as credits.
                        if (i.ZuZahlen >= 0)
                        {
                            avista.SumRechPk += betragToReport;
                            avista.SumRech += betragToReport;
                        }
                        else
                        {
                            avista.SumGutPk += betragToReport;
                            avista.SumGut += betragToReport;
                        }

                        // Discount is summed for invoices and credits alike.
                        avista.SumSkontoPk += i.SKonto;
                        avista.SumSkonto += i.SKonto;
                    });
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error in CollectData of Avis", ex);
                throw;
            }
        }
        /// <summary>
        /// Returns null for a missing address; otherwise up to four optional lines, skipped when
        /// blank, followed by a postal line that is always added, so the list has one to five
        /// entries.
        /// </summary>
        private List<string> GetAddressLines(IAdresse adress)
        {
            if (adress == null)
            {
                return null;
            }

            var lines = new List<string>();

            if (!string.IsNullOrWhiteSpace(adress.Zusatz1))
            {
                lines.Add(adress.Zusatz1);
            }

            if (!string.IsNullOrWhiteSpace(adress.FirmenName))
            {
                lines.Add(adress.FirmenName);
            }

            if (!string.IsNullOrWhiteSpace(adress.Zusatz2))
            {
                lines.Add(adress.Zusatz2);
            }

            if (!string.IsNullOrWhiteSpace(adress.Strasse))
            {
                lines.Add(adress.Strasse);
            }


            // Example: country "DE", postcode "12345" and place "X" give "DE-12345 X"; for "CH"
            // the prefix is left out and the line reads "12345 X".
            lines.Add(("CH".Equals(adress.LaenderCode) ? string.Empty : (adress.LaenderCode + "-")) + adress.PLZ + " " + adress.Ort);
            return lines;
        }




        /// <summary>
        /// Compares the position in records with the count of Records, so both have to describe the
        /// same sequence for this to hold.
        /// </summary>
        bool IstLetzte()
        {
            return (GetCurrentIndex() + 1) == Records.Count();
        }

        /// <summary>
        /// The position is the number of records before the first one whose OpID equals the current
        /// OpID; with duplicate OpIDs the first match wins, and with no match the result is the
        /// record count.
        /// </summary>
        int GetCurrentIndex()
        {
            if (Current == null)
            {
                return -1;
            }
            return records.TakeWhile(x => x.OpID != Current.OpID).Count();
        }

        /// <summary>
        /// Index 0 always counts as the first item of its account; later items count as first when
        /// the record before them belongs to another account.
        /// </summary>
        bool IstErsteOffenerPostenZumPersonenKonto()
        {
            var index = GetCurrentIndex();

            if (index < 0)
            {
                return false;
            }

            if (index == 0)
            {
                return true;
            }

            // Example: with account ids 7, 7, 9, the record at index 2 is first because index 1
            // has account id 7, not 9.
            return records.Count() >= index && records.ElementAt(index - 1).PkID != records.ElementAt(index).PkID;
        }

        /// <summary>
        /// Treats the current item as last for its account when it is the only record, the final
        /// record, or the next record has another account id.
        /// </summary>
        bool IstLetzteOffenerPostenZumPersonenKonto()
        {
            if (records.Count() == 1)
            {
                return true;
            }

            var index = GetCurrentIndex();

            if (index < 0)
            {
                return false;
            }

            if (records.Count() == index + 1)
            {
                return true;
            }

            // Only the next neighbour is checked, so items of one account that are not next to
            // each other each start a new run.
            return records.ElementAt(index).PkID != records.ElementAt(index + 1).PkID;
        }



        #endregion

        #endregion

        #region Fields
        /// <summary>
        /// Filters given to the constructor and read by CollectData: payment run, QR option,
        /// account range, account code filter and the option that drops single-item accounts.
        /// </summary>
        private readonly ReportOptions reportOptions;

        /// <summary>
        /// Totals keyed by account id; filled only by CollectData and read by the totals and
        /// currency codes.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, Totale> totalen =
            new System.Collections.Generic.Dictionary<int, Totale>();
            #endregion

        #region Nested Types
        /// <summary>
        /// Per-account and running totals for one account id, built by CollectData.
        /// </summary>
        public class Totale
        {
            #region Properties

            /// <summary>
            /// Currency code taken from the account, the payment run or the settings, in that
            /// order.
            /// </summary>
            public string Wahrung { get; set; }

            /// <summary>
            /// Running totals over this account and all accounts processed before it in
            /// CollectData; the matching Pk properties hold this account alone.
            /// </summary>
            public decimal SumRech { get; set; }

            public decimal SumGut { get; set; }

            public decimal SumSkonto { get; set; }

            /// <summary>
            /// Sums for this account only, starting from zero for each account id.
            /// </summary>
            public decimal SumRechPk { get; set; }

            public decimal SumGutPk { get; set; }

            public decimal SumSkontoPk { get; set; }
            #endregion
        }

        #endregion

        #region ProcessDataCode enum

        /// <summary>
        /// Numeric field codes used by the report template; a code needs an entry here to be
        /// handled by this class instead of being passed to DataStore.
        /// </summary>
        enum ProcessDataCode
        {
            NeueSeite = 14,

            ZeileBearbeiteSprachCode = 82,


            ZeileBearbeiteErsteOPZumPK = 84,

            ZeileBearbeiteNicntLetzteOPZumPK = 85,

            ZeileBearbeiteLetzteOPZumPK = 86,

            ZeileBearbeiteNichtLetzte = 87,

            ZeileBearbeiteNichtSeite1 = 89,

            BerechneteTotaleMitSkonto = 100,

            Betrage = 101,

            Wahrung = 102,

            BerechneteTotaleOhneSkonto = 103,

            SeitenNummer =  104, 

            KontaktpersonInfoAusPK = 308,
            OPSchlussel =  400, 
            OPText = 405,

            Datum = 408,

            VolleBriefanrede = 600,

            PostAdresse = 601
        }

        #endregion

        private readonly log4net.ILog logger;
    }
}
