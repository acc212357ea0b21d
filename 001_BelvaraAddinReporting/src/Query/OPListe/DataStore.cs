/*
 * Supplies the data for an open-items list report, where each open item ("OP") is a row in the
 * report's engine. The engine walks the rows with FirstData and NextData, then walks per-currency
 * recap entries through NextRecap, asking ProcessData for field values by numeric code.
 * ProcessData either writes a value through the callback or returns a result that shows or hides a
 * conditional block. CumulateTotal adds each item it is given into category totals, counts and
 * per-foreign-currency recaps, and the total, counter and recap codes then read those values.
 * opListeInfos and Einstellungen must be set before iteration and before any code reads the lead
 * currency, and totals reflect only the items cumulated before they are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Belvara.Components.Extension;
using Belvara.Components.Reporting;
using Belvara.Business.Domain;
using Belvara.Business.Waehrung;
using Belvara.DAL.Utility;
using Belvara.Addin.Reporting.Properties;

namespace Belvara.Addin.Reporting.Query.OPListe
{
    /// <summary>
    /// Holds the iteration position, the phase flags and the running totals in mutable fields, so
    /// one instance serves one report pass.
    /// </summary>
    internal class DataStore : IDbReportQueryDataStore
    {
        /// <summary>
        /// The report this store serves, which supplies the options, settings and currency
        /// calculator.
        /// </summary>
        private OPListeReport dbReport;
        private IDbReportDataStoreCallback dbReportDataStoreCallback;
        /// <summary>
        /// Row groups walked in order by FirstData and NextData. The public opListeInfos property
        /// can replace the whole list.
        /// </summary>
        private List<OPListeInfo> OPListeInfos = new List<OPListeInfo>();
        /// <summary>
        /// Starts at -1 so that no group is current until FirstData selects index 0.
        /// </summary>
        private int indexOfCurrentOPListeInfo = -1;

        //Summierung
        private decimal OpAmountAkto;
        /// <summary>
        /// Gross lead-currency sums split by category: Akto for items of type Faktura, Gut for
        /// other negative items, Rech for the rest.
        /// </summary>
        private decimal OpAmountGut;
        private decimal OpAmountRech;

        /// <summary>
        /// Open (remaining) lead-currency sums, split by the same categories but decided by the
        /// sign of the open amount rather than the gross amount.
        /// </summary>
        private decimal OpenAmountAkto;
        private decimal OpenAmountGut;
        private decimal OpenAmountRech;

        /// <summary>
        /// Gross and open lead-currency totals over non-foreign-currency items only.
        /// </summary>
        private decimal OpSaldoLW;
        private decimal OpenSaldoLW;

        /// <summary>
        /// Item counts per category, raised only in the open-amount branch of CumulateTotal.
        /// </summary>
        private int AktoCount;
        private int GutCount;
        private int RechCount;
        /// <summary>
        /// One entry per foreign currency code, in the order each currency was first cumulated.
        /// </summary>
        private List<FWRecap> FWRecaps = new List<FWRecap>();
        private OPListeInfo currentOPListeInfo;
        /// <summary>
        /// Becomes true once the rows are exhausted. From then on, NextData yields recap steps and
        /// the LastOP and NotLastOP codes flip.
        /// </summary>
        private bool lastDataFlag = false;
        /// <summary>
        /// True during the row (journal) phase and false once the recap phase starts. The IsJournal
        /// and IsReCap codes read these two flags.
        /// </summary>
        private bool journalFlag = false;
        private bool recapFlag = false;
        /// <summary>
        /// One-based position in FWRecaps. It is 0 before the first NextRecap call, and recap codes
        /// read the entry at RecapIdx - 1.
        /// </summary>
        private int RecapIdx = 0;

        /// <summary>
        /// Copied from the report options at construction, so later changes to NoDetails on the
        /// options have no effect on this instance.
        /// </summary>
        private bool bNoDetails;

        private Einstellungen _einstellungen;
        private ZahlenFormat zahlenFormat;
        private WaehrungsRechner waehrungsRechner;

        /// <summary>
        /// Reads NoDetails from dbReport.OPListeReportOptions, so both the report and its options
        /// must be non-null. Then zeroes all accumulators.
        /// </summary>
        public DataStore(OPListeReport dbReport)
        {
            this.dbReport = dbReport;
            bNoDetails = this.dbReport.OPListeReportOptions.NoDetails;

            this.InitializeTotalizer();
        }

        /// <summary>
        /// Exposes the backing list directly, so changes the caller makes to the list are seen by
        /// the iteration.
        /// </summary>
        public List<OPListeInfo> opListeInfos
        {
            get { return OPListeInfos; }
            set { OPListeInfos = value; }
        }

        /// <summary>
        /// Aktuell verwendete Einstellungen für die Formatierung und für die Ermittlung von Standardwerten
        /// </summary>
        public Einstellungen Einstellungen
        {
            get { return _einstellungen; }
            set { _einstellungen = value; }
        }

        #region IDbReportDataStore

        public DbReportDataStoreType ReportDataStoreType
        {
            get { return DbReportDataStoreType.QueryDataStore; }
        }

        public IDbReport DbReport
        {
            get { return dbReport; }
        }

        public IDbReportQueryDataStore ToQueryDataStore()
        {
            return this;
        }

        public IDbReportFileDataStore ToFileDataStore()
        {
            throw new NotImplementedException();
        }

        public IDbReportDataStoreCallback DbReportDataStoreCallback
        {
            set { dbReportDataStoreCallback = value; }
            get { return dbReportDataStoreCallback; }
        }

        public void StartPage() { }

        public void EndPage() { }
        #endregion

        #region Total-Calculation
        /// <summary>
        /// Adds one item to the totals. It derives the open amounts once through calcOffenerBetrag,
        /// using the same rules as the Betrag codes. The Einstellungen property must already be
        /// set, because the lead currency code is read from it.
        /// </summary>
        public void CumulateTotal(OffenerPosten opset)
        {
            decimal sumBetragLeitW = 0;
            decimal sumBetragFremdW = 0;
            // The open amounts depend on UseOpSaldoNachStichdatum and IncludeZahlung, so the
            // totals follow the same cutoff-date and payment rules as the displayed rows.
            calcOffenerBetrag(opset, dbReport.OPListeReportOptions, out sumBetragLeitW, out sumBetragFremdW);

            // Rekapitulation der Fremdwährungen
            string sWaehrungKuerzel = string.IsNullOrEmpty(opset.FremdwaehrungKuerzel) ? Einstellungen.LeitwaehrungKuerzel : opset.FremdwaehrungKuerzel;
            // An empty foreign code counts as the lead currency, and lead-currency items never
            // create a recap. For example, a first USD item with gross 200 and open 50 creates
            // {USD, 200, 50}. A second USD item with gross 100 and open 100 updates it to {USD,
            // 300, 150}.
            if (sWaehrungKuerzel != Einstellungen.LeitwaehrungKuerzel)
            {
                // Matches the currency code exactly by string equality, so codes that differ only
                // in case get separate entries.
                FWRecap fw = FWRecaps.Find((FWRecap recap) => { return recap.Currency == sWaehrungKuerzel; });
                if (fw != null)
                {
                    fw.Betrag += opset.BruttoBetragFremdwaehrung;
                    fw.OffenerBetrag += sumBetragFremdW;
                }
                else
                {
                    fw = new FWRecap();
                    fw.Currency = sWaehrungKuerzel;
                    fw.Betrag = opset.BruttoBetragFremdwaehrung;
                    fw.OffenerBetrag = sumBetragFremdW;
                    FWRecaps.Add(fw);
                }
            }

            // Faktura items go to Akto whatever their sign. For other items, a gross amount of
            // exactly 0 is not negative, so it goes to Rech.
            if (opset.OffenerPostenTyp == OffenerPostenTyp.Faktura)
                OpAmountAkto += opset.BruttoBetragLeitwaehrung;
            else if (opset.BruttoBetragLeitwaehrung < 0)
                OpAmountGut += opset.BruttoBetragLeitwaehrung;
            else
                OpAmountRech += opset.BruttoBetragLeitwaehrung;

            // OffenBetrag ist nie FW
            decimal opBetrag = sumBetragLeitW;
            // Counts are tied to the open-amount category. An item with gross 100 and open -5 adds
            // to the Rech gross sum but to the Gut open sum and the Gut count.
            if (opset.OffenerPostenTyp == OffenerPostenTyp.Faktura)
            {
                OpenAmountAkto += opBetrag;
                AktoCount += 1;
            }
            else if (opBetrag < 0)
            {
                OpenAmountGut += opBetrag;
                GutCount += 1;
            }
            else
            {
                OpenAmountRech += opBetrag;
                RechCount += 1;
            }
            // LW Totals nach Stichdatum
            if (!opset.IstFremdwaehrungsOP)
            {
                // Foreign-currency items are left out of these two totals even though their
                // lead-currency amounts are included in the category sums above.
                OpSaldoLW += opset.BruttoBetragLeitwaehrung;
                OpenSaldoLW += sumBetragLeitW;
            }

        }
        #endregion

        /// <summary>
        /// Starts the row phase. It resets the phase flags and RecapIdx and moves to the first row
        /// of the first group. It returns false when there are no groups at all. When the first
        /// group has no rows, it sets lastDataFlag and returns false.
        /// </summary>
        public bool FirstData()
        {
            // Number format and currency calculator are taken from the report at iteration start
            // rather than at construction.
            zahlenFormat = new ZahlenFormat(dbReport.Einstellungen);
            waehrungsRechner = dbReport.WaehrungsRechner;
            if (!SetNewOPListeInfo(0))
                return false;
            // The group's row iterator is reset before checking for rows, so a new pass starts
            // from the group's first row.
            currentOPListeInfo.ResetIterator();
            lastDataFlag = false;
            journalFlag = true;
            recapFlag = false;
            RecapIdx = 0;
            if (currentOPListeInfo.HasReportRows)
                currentOPListeInfo.NextReportRow();
            else
            {
                lastDataFlag = true;

                return false;
            }
            return true;
        }

        /// <summary>
        /// After the rows run out, the calls continue with the recap entries. Each call in the row
        /// phase moves to the next group and positions on its first row.
        /// </summary>
        public bool NextData()
        {
            if (lastDataFlag)
                return NextRecap();

            // Running past the last group sets lastDataFlag but still returns true. This gives one
            // extra step in which LastOP is true, and the following calls move to NextRecap.
            if (!SetNewOPListeInfo(indexOfCurrentOPListeInfo + 1))
            {
                lastDataFlag = true;
                return true;
            }

            currentOPListeInfo.ResetIterator();
            // If the next group has no rows, the pass ends with false and no recap steps follow.
            if (currentOPListeInfo.HasMoreRportRows)
                currentOPListeInfo.NextReportRow();
            else
            {
                lastDataFlag = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moves to the next foreign-currency recap entry and switches from the journal phase to
        /// the recap phase. For example, with 2 recaps it returns true twice (RecapIdx 1, then 2)
        /// and false on the third call. With no recaps it returns false at once and the flags stay
        /// as they were.
        /// </summary>
        public bool NextRecap()
        {
            if (RecapIdx >= FWRecaps.Count)
                return false;
            journalFlag = false;
            recapFlag = true;
            ++RecapIdx;
            return true;
        }

        /// <summary>
        /// Field and condition codes that the report template sends to ProcessData. Only codes
        /// defined here are accepted.
        /// </summary>
        private enum ProcessDataCode
        {
            /// <summary>
            /// Accepted so that it is not reported as unknown, but it produces no value.
            /// </summary>
            Ignore_codes_for_Write_1                = 104,   // Auch ausserhalb von Query anwendbar (Write)

            LeitwaehrungKuerzel                     =  18,
            NotLastOP                               =  87,
            LastOP                                  =  88,
            IsJournal                               =  89,
            IsReCap                                 =  90,
            Total                                   = 100,
            Zaehler                                 = 101,
            Stichdatum                              = 102,
            FWRekapitulation = 103,
            TotalLW = 105,
            MitarbeiterID = 106,

            IstFremdwaehrung                        = 348,
            IstNichtFremdwaehrung                   = 349,

            OpId                                    = 400,
            PkKey                                   = 401,
            Buchungstext                            = 405,
            Betrag                                  = 407,
            Datum                                   = 408,
            Betrag_411                              = 411,
            Betrag_412                              = 412,
            Faelligkeit                             = 414,
            DatumsLabel = 419,

            Firma                                   = 600,

            Currency                                = 708,

            Currency_739                            = 739,



            RecapOffenerBetrag                      = 822,
            CountOfFW                               = 823,
        }
        /// <summary>
        /// Answers one template request. Conditional codes return Successful to show a block or
        /// FalseConditionalBlock to hide it. Value codes write through the callback and return
        /// Successful. When a case exits through break, the method returns Successful even if no
        /// value was written, for example when there is no current row.
        /// </summary>
        public ProcessDataResult ProcessData(int code, string parameter)
        {
            // Rejects any number that is not declared in ProcessDataCode before the switch runs.
            if (!Enum.IsDefined(typeof(ProcessDataCode), code))
                return ProcessDataResult.UnknownProcessDataCode;

            switch (code)
            {
                case (int)ProcessDataCode.LeitwaehrungKuerzel:
                    // Reads from the Einstellungen property, which throws if that property was
                    // never set.
                    dbReportDataStoreCallback.SetValue(Einstellungen.LeitwaehrungKuerzel);
                    return ProcessDataResult.Successful;

                case (int)ProcessDataCode.NotLastOP:
                    // When NoDetails is set, this returns FalseConditionalBlock before the last
                    // row, and the next line returns it at the last row. So the detail block is
                    // hidden throughout.
                    if (bNoDetails && !lastDataFlag) return ProcessDataResult.FalseConditionalBlock;
                    return (!lastDataFlag) ? ProcessDataResult.Successful : ProcessDataResult.FalseConditionalBlock;

                case (int)ProcessDataCode.LastOP:
                    return (lastDataFlag) ? ProcessDataResult.Successful : ProcessDataResult.FalseConditionalBlock;

                case (int)ProcessDataCode.IsJournal:
                    return journalFlag ? ProcessDataResult.Successful : ProcessDataResult.FalseConditionalBlock;

                case (int)ProcessDataCode.IsReCap:
                    return recapFlag ? ProcessDataResult.Successful : ProcessDataResult.FalseConditionalBlock;

                case (int)ProcessDataCode.Zaehler:
                    HandleZaehler(parameter, dbReportDataStoreCallback);
                    break;

                case (int)ProcessDataCode.Stichdatum:
                    HandleStichDatum(parameter, dbReport.OPListeReportOptions, dbReportDataStoreCallback);
                    break;

                case (int)ProcessDataCode.OpId:
                    // Each row-dependent case checks HasCurrentReportRow first and writes nothing
                    // when there is no current row.
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.OpID);
                    break;

                case (int)ProcessDataCode.PkKey:
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.PkID);
                    break;

                case (int)ProcessDataCode.Datum:
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    HandleDatum(parameter, currentOPListeInfo.CurrentReportRow, dbReport.OPListeReportOptions, dbReportDataStoreCallback);
                    break;

                case (int)ProcessDataCode.Faelligkeit:
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    break;

                case (int)ProcessDataCode.Firma:
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    // A missing address writes an empty string. Otherwise parameter 201 selects
                    // the homepage and any other number selects the company name. A parameter that
                    // is not numeric makes Convert.ToInt32 throw.
                    if (currentOPListeInfo.CurrentReportRow.Adresse is null)
                        dbReportDataStoreCallback.SetValue("");
                    else if (Convert.ToInt32(parameter) == 201)
                        dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.Adresse.Homepage);
                    else
                        dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.Adresse.FirmenName);
                    break;

                case (int)ProcessDataCode.DatumsLabel:
                    // The caption follows the same UseFibuDate switch that HandleDatum parameter 0
                    // uses to pick the date, so the label and the value match.
                    if (dbReport.OPListeReportOptions.UseFibuDate)
                        dbReportDataStoreCallback.SetValue(Resources.OPListeDatumsLabelFibuDatum);
                    else
                        dbReportDataStoreCallback.SetValue(Resources.OPListeDatumsLabelOPDatum);
                    break;

                case (int)ProcessDataCode.Currency:
                case (int)ProcessDataCode.Currency_739:
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    // An item without a foreign currency code shows the lead currency code.
                    if (string.IsNullOrEmpty(currentOPListeInfo.CurrentReportRow.OffenerPosten.FremdwaehrungKuerzel))
                        dbReportDataStoreCallback.SetValue(Einstellungen.LeitwaehrungKuerzel);
                    else
                        dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.FremdwaehrungKuerzel);
                    break;

                case (int)ProcessDataCode.IstFremdwaehrung:
                    // These two conditions read the current row directly, without the
                    // HasCurrentReportRow check used elsewhere.
                    return currentOPListeInfo.CurrentReportRow.OffenerPosten.IstFremdwaehrungsOP ? ProcessDataResult.Successful : ProcessDataResult.FalseConditionalBlock;

                case (int)ProcessDataCode.IstNichtFremdwaehrung:
                    return currentOPListeInfo.CurrentReportRow.OffenerPosten.IstFremdwaehrungsOP ? ProcessDataResult.FalseConditionalBlock : ProcessDataResult.Successful;

                case (int)ProcessDataCode.Buchungstext:
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.BuchungsText);
                    break;

                case (int)ProcessDataCode.Betrag:
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    HandleBetrag(parameter, currentOPListeInfo.CurrentReportRow.OffenerPosten, dbReport.OPListeReportOptions, dbReportDataStoreCallback);
                    break;

                case (int)ProcessDataCode.Betrag_411:
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    HandleBetragFW(parameter, currentOPListeInfo.CurrentReportRow.OffenerPosten, dbReport.OPListeReportOptions, dbReportDataStoreCallback);
                    break;

                case (int)ProcessDataCode.Betrag_412:
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    // Shows the amount in the item's own currency: the foreign amount for
                    // foreign-currency items and the lead-currency amount otherwise. The parameter
                    // still chooses between gross and open.
                    if (currentOPListeInfo.CurrentReportRow.OffenerPosten.IstFremdwaehrungsOP)
                        HandleBetragFW(parameter, currentOPListeInfo.CurrentReportRow.OffenerPosten, dbReport.OPListeReportOptions, dbReportDataStoreCallback);
                    else
                        HandleBetrag(parameter, currentOPListeInfo.CurrentReportRow.OffenerPosten, dbReport.OPListeReportOptions, dbReportDataStoreCallback);
                    break;

                case (int)ProcessDataCode.Total:
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    HandleTotal(parameter, dbReportDataStoreCallback);
                    break;

                case (int)ProcessDataCode.TotalLW:
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    HandleTotalLW(parameter, dbReportDataStoreCallback);
                    break;

                case (int)ProcessDataCode.FWRekapitulation:
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    // Returns the handler's result, so recap conditions such as code 814 can hide
                    // blocks.
                    return HandleFWRekapitulation(parameter, false, dbReportDataStoreCallback);

                case (int)ProcessDataCode.RecapOffenerBetrag:  // 822 Offener Betrag
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    // Passes fixed parameters so that the recap handler writes the current entry's
                    // open amount (822 with bOffene true) or the number of currencies (823).
                    HandleFWRekapitulation("822", true, dbReportDataStoreCallback);
                    break;

                case (int)ProcessDataCode.CountOfFW:  // 823 Anzahl von Fremdwährungen
                    if (!currentOPListeInfo.HasCurrentReportRow) break;
                    HandleFWRekapitulation("823", false, dbReportDataStoreCallback);
                    break;

                case (int)ProcessDataCode.Ignore_codes_for_Write_1:
                    break;

                default:
                    return ProcessDataResult.UnknownProcessDataCode;
            }
            return ProcessDataResult.Successful;
        }

        #region process - data private methods
        /// <summary>
        /// Zeroes every sum and count and empties the recap list. The constructor calls it, so a
        /// new instance starts from zero.
        /// </summary>
        private void InitializeTotalizer()
        {
            this.OpAmountAkto = 0;
            this.OpAmountGut = 0;
            this.OpAmountRech = 0;
            this.OpenAmountAkto = 0;
            this.OpenAmountGut = 0;
            this.OpenAmountRech = 0;
            OpSaldoLW = 0;
            OpenSaldoLW = 0;
            AktoCount = 0;
            GutCount = 0;
            RechCount = 0;
            FWRecaps.Clear();
        }
        /// <summary>
        /// Selects the group at the given index. An index out of range returns false and leaves the
        /// current index and group unchanged.
        /// </summary>
        private bool SetNewOPListeInfo(int indexOfNewOPListeInfo)
        {
            if (indexOfNewOPListeInfo < 0 || indexOfNewOPListeInfo >= OPListeInfos.Count)
                return false;
            indexOfCurrentOPListeInfo = indexOfNewOPListeInfo;
            currentOPListeInfo = OPListeInfos[indexOfNewOPListeInfo];
            return true;
        }

        /// <summary>
        /// Writes the cutoff date only when saldo-by-cutoff-date is enabled. Otherwise it writes
        /// nothing, and ProcessData still reports Successful.
        /// </summary>
        private static void HandleStichDatum(string parameter, ReportOptions ReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            int iParam = Convert.ToInt32(parameter);
            if (ReportOptions.UseOpSaldoNachStichdatum)
            {
                string shortDatePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                {
                    // The stored date is converted to local time and formatted with the current
                    // culture's short date pattern.
                    dbReportDataStoreCallback.SetValue(ReportOptions.OpSaldoNachStichdatum.ToLocalTime().ToString(shortDatePattern));
                }
            }
        }

        /// <summary>
        /// Parameter 0 writes the accounting date or the value date, depending on UseFibuDate.
        /// Parameter 2 writes the due date, and parameter 3 writes the value date. Other numbers,
        /// including 1, write nothing.
        /// </summary>
        private static void HandleDatum(string parameter, ReportRow ReportRow, ReportOptions OPListeReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            string shortDatePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            int param = Convert.ToInt32(parameter);
            switch (param)
            {
                case 0:
                    if (OPListeReportOptions.UseFibuDate)
                    {
                        dbReportDataStoreCallback.SetValue(ReportRow.OffenerPosten.RechnungsDatum.ToLocalTime().ToString(shortDatePattern));
                    }
                    else
                    {
                        dbReportDataStoreCallback.SetValue(ReportRow.OffenerPosten.ValutaDatumZeitUTC.ToLocalTime().ToString(shortDatePattern));
                    }
                    break;
                case 1:
                    break;

                case 2:
                    // Fälligkeitsdatum
                    if (ReportRow.OffenerPosten.FaelligDatumZeitUTC.CompareTo(new DateTime(1970, 1, 1))!=0)
                    {
                        dbReportDataStoreCallback.SetValue(ReportRow.OffenerPosten.FaelligDatumZeitUTC.ToLocalTime().ToString(shortDatePattern));
                    }
                    else
                    {
                        DateTime DueDateTime = ReportRow.OffenerPosten.ValutaDatumZeitUTC.AddDays(ReportRow.OffenerPosten.TageNetto);
                        dbReportDataStoreCallback.SetValue(DueDateTime.ToLocalTime().ToString(shortDatePattern));
                    }
                    break;
                case 3:
                    dbReportDataStoreCallback.SetValue(ReportRow.OffenerPosten.ValutaDatumZeitUTC.ToLocalTime().ToString(shortDatePattern));
                    break;
            }
        }

        /// <summary>
        /// Writes and returns the lead-currency amount. Parameter 0 gives the gross amount and
        /// parameter 1 the open amount from calcOffenerBetrag. Other numbers write nothing and
        /// return 0.
        /// </summary>
        private static decimal HandleBetrag(string parameter, OffenerPosten OffenerPosten, ReportOptions OPListeReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            int param = Convert.ToInt32(parameter);

            switch (param)
            {
                case 0:
                    dbReportDataStoreCallback.SetValue(OffenerPosten.BruttoBetragLeitwaehrung);
                    return OffenerPosten.BruttoBetragLeitwaehrung;

                case 1:
                    decimal sumBetragLeitW = 0;
                    decimal sumBetragFremdW = 0;
                    calcOffenerBetrag(OffenerPosten, OPListeReportOptions, out sumBetragLeitW, out sumBetragFremdW);
                    dbReportDataStoreCallback.SetValue(sumBetragLeitW);
                    return sumBetragLeitW;
            }
            return 0;
        }

        /// <summary>
        /// The foreign-currency counterpart of HandleBetrag: parameter 0 gives the gross foreign
        /// amount and parameter 1 the open foreign amount.
        /// </summary>
        private static decimal HandleBetragFW(string parameter, OffenerPosten OffenerPosten, ReportOptions OPListeReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            int iParam = Convert.ToInt32(parameter);

            switch (iParam)
            {
                case 0:
                    dbReportDataStoreCallback.SetValue(OffenerPosten.BruttoBetragFremdwaehrung);
                    return OffenerPosten.BruttoBetragFremdwaehrung;

                case 1:
                    decimal sumBetragLeitW = 0;
                    decimal sumBetragFremdW = 0;
                    calcOffenerBetrag(OffenerPosten, OPListeReportOptions, out sumBetragLeitW, out sumBetragFremdW);
                    dbReportDataStoreCallback.SetValue(sumBetragFremdW);
                    return sumBetragFremdW;
            }
            return 0;
        }
        /// <summary>
        /// Computes the open lead-currency and foreign-currency amounts of one item. It is shared
        /// by the row codes and CumulateTotal, so the displayed amounts and the totals use the same
        /// rules.
        /// </summary>
        private static void calcOffenerBetrag(OffenerPosten OffenerPosten, ReportOptions OPListeReportOptions, out decimal betragLeitW, out decimal betragFremdW)
        {
            // With the cutoff-date option, the saldi as of the cutoff date are used. Otherwise the
            // current gross saldi are used.
            if (OPListeReportOptions.UseOpSaldoNachStichdatum)
            {
                // Zahlung wird immer beachtet dh bei eventuellen SkontoErwartung läuft Zahlung immer vor der Skontoerwartung.
                betragLeitW = OffenerPosten.SaldoLwByDate;
                betragFremdW = OffenerPosten.SaldoFwByDate;
            }else {
                betragLeitW = OffenerPosten.BruttoSaldoLeitwaehrung;
                betragFremdW = OffenerPosten.BruttoSaldoFremdwaehrung;
            }

            // The payment adjustment applies only to items with a payment run number above 0 and
            // only when payments are excluded.
            if (OffenerPosten.ZahlungslaufNummer > 0)
            {
                // Zahlung nicht beachten - Variante It19445: OP-Brutto-Saldo bereinigt.
                if (!OPListeReportOptions.IncludeZahlung)
                {
                    decimal corrLastZahlungVW = OffenerPosten.LzBetrag + OffenerPosten.LzSkonto;
                    decimal corrLastZahlungLW = 0;
                    // For a foreign-currency item with a nonzero gross foreign amount, the last
                    // payment plus discount is subtracted in foreign currency. That payment is
                    // then converted with the item's gross lead and foreign amounts and subtracted
                    // in lead currency. The nonzero check keeps the conversion from dividing by
                    // zero.
                    if (OffenerPosten.IstFremdwaehrungsOP && OffenerPosten.BruttoBetragFremdwaehrung != 0)
                    {
                        betragFremdW -= corrLastZahlungVW;
                        corrLastZahlungLW = corrLastZahlungVW.MulDiv(OffenerPosten.BruttoBetragLeitwaehrung, OffenerPosten.BruttoBetragFremdwaehrung);
                        betragLeitW -= corrLastZahlungLW;
                    }
                    else
                        betragLeitW -= corrLastZahlungVW;
                }
            }
        }
        /// <summary>
        /// Writes item counts: 0 gives Rech plus Akto, 1 gives Gut, 2 gives all three, 3 gives Rech
        /// and 4 gives Akto. Other numbers write nothing.
        /// </summary>
        private void HandleZaehler(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            int param = Convert.ToInt32(parameter);
            switch (param)
            {
                case 0:
                    dbReportDataStoreCallback.SetValue(RechCount + AktoCount);
                    break;
                case 1:
                    dbReportDataStoreCallback.SetValue(GutCount);
                    break;
                case 2:
                    dbReportDataStoreCallback.SetValue(RechCount + GutCount + AktoCount);
                    break;
                case 3:
                    dbReportDataStoreCallback.SetValue(RechCount);
                    break;
                case 4:
                    dbReportDataStoreCallback.SetValue(AktoCount);
                    break;
            }
        }
        /// <summary>
        /// Parameters 0 to 2 write open sums, 3 to 5 write the matching gross sums and 6 to 9 write
        /// single categories. For example, open Rech 500, Akto 200 and Gut -100 give 700 for 0 and
        /// 600 for 2.
        /// </summary>
        private decimal HandleTotal(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            decimal ret = 0;
            switch (Convert.ToInt32(parameter))
            {
                case 0:
                    dbReportDataStoreCallback.SetValue(this.OpenAmountRech + this.OpenAmountAkto);
                    break;

                case 1:
                    dbReportDataStoreCallback.SetValue(this.OpenAmountGut);
                    break;

                case 2:
                    dbReportDataStoreCallback.SetValue(this.OpenAmountRech + this.OpenAmountGut + this.OpenAmountAkto);
                    break;

                case 3:
                    dbReportDataStoreCallback.SetValue(this.OpAmountRech + this.OpAmountAkto);
                    break;

                case 4:
                    dbReportDataStoreCallback.SetValue(this.OpAmountGut);
                    break;

                case 5:
                    dbReportDataStoreCallback.SetValue(this.OpAmountRech + this.OpAmountGut + this.OpAmountAkto);
                    break;

                case 6:
                    dbReportDataStoreCallback.SetValue(this.OpenAmountRech);
                    break;

                case 7:
                    dbReportDataStoreCallback.SetValue(this.OpenAmountAkto);
                    break;

                case 8:
                    dbReportDataStoreCallback.SetValue(this.OpAmountRech);
                    break;

                case 9:
                    dbReportDataStoreCallback.SetValue(this.OpAmountAkto);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Parameter 0 writes the gross total and 1 writes the open total, both over lead-currency
        /// items only. Other numbers write nothing.
        /// </summary>
        private decimal HandleTotalLW(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            decimal ret = 0;
            switch (Convert.ToInt32(parameter))
            {
                case 0:
                    dbReportDataStoreCallback.SetValue(this.OpSaldoLW);
                    break;

                case 1:
                    dbReportDataStoreCallback.SetValue(this.OpenSaldoLW);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Reads the recap entry at RecapIdx - 1, so it hides the block when there are no recaps or
        /// when NextRecap has not run yet. An empty parameter becomes "0", which writes nothing and
        /// returns Successful.
        /// </summary>
        private ProcessDataResult HandleFWRekapitulation(string parameter, bool bOffene, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            if (FWRecaps.Count <= 0)
                return ProcessDataResult.FalseConditionalBlock;
            if (RecapIdx <= 0)
                return ProcessDataResult.FalseConditionalBlock;

            if (string.IsNullOrEmpty(parameter))
                parameter = "0";

            // Several codes separated by spaces are handled in order. For example, "820 822"
            // writes the currency and then the amount. A token that is not numeric, including an
            // empty token from a double space, makes Convert.ToInt32 throw.
            string[] Parallels = parameter.Split(new char[] { ' ' });
            foreach (string parallel in Parallels)
            {
                int iCode = Convert.ToInt32(parallel);
                switch (iCode)
                {
                    case 0: break; // Leitwährung

                    case 800:
                    case 801: break;

                    case 812:break;
                    case 814:
                        // Code 814 returns at once, so any codes after it in the same parameter
                        // are not processed. It shows the block only at the last recap entry.
                        return (RecapIdx == FWRecaps.Count) ? ProcessDataResult.Successful : ProcessDataResult.FalseConditionalBlock;

                    case 820: // Currency
                        dbReportDataStoreCallback.SetValue(
                               FWRecaps[RecapIdx - 1].Currency);
                        break;

                    case 822:  // Betrag
                        dbReportDataStoreCallback.SetValue(
                               bOffene ? FWRecaps[RecapIdx - 1].OffenerBetrag : FWRecaps[RecapIdx - 1].Betrag);
                        break;

                    case 823:  // Anzahl von Fremdwährungen
                        dbReportDataStoreCallback.SetValue(
                               FWRecaps.Count);
                        break;

                    default:
                        // An unhandled code writes "@" followed by the code, which makes it
                        // visible in the report output.
                        dbReportDataStoreCallback.SetValue(
                               "@" + iCode.ToString());
                        break;
                }
            }

            return ProcessDataResult.Successful;
        }

        #endregion
    }
}
