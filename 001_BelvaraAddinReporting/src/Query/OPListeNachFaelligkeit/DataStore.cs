/*
 * Supplies the data for the OP list report grouped by due date. The report engine walks rows
 * through FirstData and NextData and asks for each field or conditional block through ProcessData
 * with a numeric code; answers go out through the callback's SetValue or come back as a
 * ProcessDataResult. The public Cumulate methods fold each OP into shared state: report-wide
 * totals, six due-date buckets, and per-currency and per-tax recaps. FirstData and NextData add
 * only to the per-PK totals. After the last list entry, NextData keeps returning true to serve one
 * FW recap row per currency and then, if enabled, one tax recap row per tax rate.
 * CumulateFaelligkeit stores TageNetto on the OP and later due-date computations read it, so it
 * has to run for an OP before them.
 */
using Belvara.Addin.Reporting.Properties;
using Belvara.Addin.Reporting.Query.OPListe;
using Belvara.Business.Domain;
using Belvara.Business.Waehrung;
using Belvara.Components.Extension;
using Belvara.Components.Reporting;
using Belvara.Components.Utility;
using Belvara.DAL.Database;
using Belvara.DAL.Utility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Belvara.Addin.Reporting.Query.OPListeNachFaelligkeit
{
    #region Datenlieferung
    /// <summary>
    /// Query data store for one report pass. All state lives in instance fields, and the
    /// constructor's call to InitializeTotalizer is the only place where report-wide totals and
    /// recap lists are zeroed. FirstData resets just the row counters and the PK totals.
    /// </summary>
    class DataStore : IDbReportQueryDataStore
    {
        #region Variables
        /// <summary>
        /// Report that supplies OPListeReportOptions, Einstellungen and WaehrungsRechner. Set once
        /// by the constructor and read by almost every method.
        /// </summary>
        private OPListeNachFaelligkeitReport dbReport;
        /// <summary>
        /// Target of every SetValue call. ProcessData and its handlers call it directly, so it must
        /// be assigned before the first ProcessData call.
        /// </summary>
        private IDbReportDataStoreCallback dbReportDataStoreCallback;

        /// <summary>
        /// Rows of the report, one OPListeInfo per step. FirstData starts at index 0, NextData
        /// moves one entry at a time, and IsLastOPOfPK peeks at the following entry's PkID. Entries
        /// of one PK therefore need to be adjacent for the PK grouping to hold.
        /// </summary>
        private List<OPListeInfo> OPListeInfos;

        /// <summary>
        /// Report-wide LW totals filled by CumulateTotal, each split into Akto, Gut and Rech.
        /// OpAmount fields sum BruttoBetragLeitwaehrung. OpenAmount fields sum the open saldo after
        /// any payment-run deduction.
        /// </summary>
        private decimal OpAmountAkto = 0;
        private decimal OpAmountGut = 0;
        private decimal OpAmountRech = 0;
        private decimal OpenAmountAkto = 0;
        private decimal OpenAmountGut = 0;
        private decimal OpenAmountRech = 0;
        /// <summary>
        /// Gross and open LW totals of OPs whose IstFremdwaehrungsOP is false. Written out by the
        /// TotalLW codes 0 and 1.
        /// </summary>
        private decimal OpSaldoLW = 0;
        private decimal OpenSaldoLW = 0;
        /// <summary>
        /// Running totals for the current PK, each OP adding in its own currency: the FW amount
        /// when IstFremdwaehrungsOP is set, LW otherwise. Reset by FirstData and by NextData at the
        /// first row of every later PK.
        /// </summary>
        private decimal PkAmount = 0;
        private decimal PkAmountOpen = 0;
        /// <summary>
        /// One entry per FW code seen by CumulateTotal, in first-seen order. RecapFWIdx walks it
        /// during the FW recap phase.
        /// </summary>
        private List<FWRecap> FWRecaps = new List<FWRecap>();
        /// <summary>
        /// Net and tax totals per SteuersatzID from CumulateTAX. NextRecapTAX replaces the list
        /// with a copy sorted by TaxId before the first tax recap row.
        /// </summary>
        private List<TAXRecap> TAXRecaps = new List<TAXRecap>();
        private List<TAXRecap> TAXRecapsSorted;
        /// <summary>
        /// The current PK's open saldo per due-date bucket. Filled by CumulatePKFaelligkeit and
        /// written by the Faelligkeitstotal codes 12 to 17.
        /// </summary>
        private decimal PkSaldoPast1Date = 0.0M;
        private decimal PkSaldoPast2Date = 0.0M;
        private decimal PkSaldoPast3Date = 0.0M;

        private decimal PkSaldoIn1Date = 0.0M;
        private decimal PkSaldoIn2Date = 0.0M;
        private decimal PkSaldoIn3Date = 0.0M;

        /// <summary>
        /// Per-bucket recaps, one list and one R/G pair per due-date bucket. The lists hold
        /// per-currency FW amounts and feed SumOfFwOpInPeriod. The R and G fields split the open LW
        /// amount of OPs without a FremdwaehrungKuerzel by sign (zero counts as R), and their sum
        /// feeds FaelligkeitTotalSaldoGroup.
        /// </summary>
        private List<FWRecap> fwrekapPast1Date = new List<FWRecap>();
        private decimal Past1DateRJustLW = 0.0M;
        private decimal Past1DateGJustLW = 0.0M;
        private List<FWRecap> fwrekapPast2Date = new List<FWRecap>();
        private decimal Past2DateRJustLW = 0.0M;
        private decimal Past2DateGJustLW = 0.0M;
        private List<FWRecap> fwrekapPast3Date = new List<FWRecap>();
        private decimal Past3DateRJustLW = 0.0M;
        private decimal Past3DateGJustLW = 0.0M;

        private List<FWRecap> fwrekapIn1Date = new List<FWRecap>();
        private decimal In1DateRJustLW = 0.0M;
        private decimal In1DateGJustLW = 0.0M;
        private List<FWRecap> fwrekapIn2Date = new List<FWRecap>();
        private decimal In2DateRJustLW = 0.0M;
        private decimal In2DateGJustLW = 0.0M;
        private List<FWRecap> fwrekapIn3Date = new List<FWRecap>();
        private decimal In3DateRJustLW = 0.0M;
        private decimal In3DateGJustLW = 0.0M;


        /// <summary>
        /// Report-wide split of the open saldo of OPs without a FremdwaehrungKuerzel. The Sum
        /// fields split by the sign of the open amount, the Open fields by the sign of the gross LW
        /// amount.
        /// </summary>
        private decimal SumRechJustLW = 0.0M;
        private decimal SumGutJustLW = 0.0M;
        private decimal OpenRechJustLW = 0.0M;
        private decimal OpenGutJustLW = 0.0M;

        /// <summary>
        /// Report-wide due-date buckets, each holding Akto, Gut and Rech, filled through
        /// AddOpSaldo. Bucket order: before PastFirstDate, up to PastSecondDate, up to CurrentDate,
        /// up to InFirstDate, up to InSecondDate, after InSecondDate.
        /// </summary>
        private MGenSum PastFirstDateAmount = new MGenSum();
        private MGenSum PastSecondDateAmount = new MGenSum();
        private MGenSum PastThirdDateAmount = new MGenSum();

        private MGenSum InFirstDateAmount = new MGenSum();
        private MGenSum InSecondDateAmount = new MGenSum();
        private MGenSum InThirdDateAmount = new MGenSum();

        /// <summary>
        /// Akto, Gut and Rech counts come from CumulateTotal. PKCount, PostenCount and
        /// PKPostenCount come from FirstData, NextData and IsLastOPOfPK; PKPostenCount counts rows
        /// within the current PK.
        /// </summary>
        private int AktoCount = 0;
        private int GutCount = 0;
        private int RechCount = 0;
        private int PKCount = 0;
        private int PostenCount = 0;
        private int PKPostenCount = 0;

        /// <summary>
        /// Day distances between CurrentDate and the four check dates, computed once in the
        /// constructor and written by AnzahlTage.
        /// </summary>
        private int iPastFirstDate;
        private int iPastSecondDate;
        private int iInFirstDate;
        private int iInSecondDate;

        /// <summary>
        /// Index into OPListeInfos of the entry held in currentOPListeInfo; -1 until FirstData
        /// succeeds.
        /// </summary>
        private int indexOfCurrentOPListeInfo = -1;

        /// <summary>
        /// Reference date for the bucket boundaries. The constructor overwrites this initial value
        /// with OpSaldoNachStichdatum when UseOpSaldoNachStichdatum is set, otherwise with today.
        /// </summary>
        private DateTime CurrentDate = DateTime.Today;
        private DateTime PastFirstDate;
        private DateTime PastSecondDate;
        private DateTime InFirstDate;
        private DateTime InSecondDate;

        /// <summary>
        /// Entry being printed. Set only through SetNewOPListeInfo, so it stays in step with
        /// indexOfCurrentOPListeInfo.
        /// </summary>
        private OPListeInfo currentOPListeInfo;
        /// <summary>
        /// Phase flags read by ProcessData's conditional codes. lastDataFlag marks an exhausted
        /// list, lastOPOfPK marks the current row as the last of its PK, and journalFlag is true
        /// from FirstData until the first NextRecapFW. recapFlag and recapTAXFlag mark the FW and
        /// tax recap phases.
        /// </summary>
        private bool lastDataFlag = false;
        private bool lastOPOfPK = false;
        private bool journalFlag = false;
        private bool recapFlag = false;
        private bool recapTAXFlag = false;
        /// <summary>
        /// One-based recap positions. After k successful NextRecapFW calls, RecapFWIdx is k and the
        /// row reads FWRecaps[k - 1]; 0 means no recap row has been served yet. RecapTAXIdx works
        /// the same way for TAXRecaps.
        /// </summary>
        private int RecapFWIdx = 0;
        private int RecapTAXIdx = 0;
        /// <summary>
        /// True on the first row of a PK. Set by FirstData, and by NextData when PKPostenCount was
        /// reset to 0.
        /// </summary>
        private bool FirstOPOfPK = false;
        /// <summary>
        /// PkID used to detect a PK change. After IsLastOPOfPK finds a change, it already holds the
        /// next PK's id.
        /// </summary>
        private int LastOPKey;
        /// <summary>
        /// NoDetails option copied in the constructor. When set, the NoOPFound, FormfeedEachPK and
        /// LastOPOfPK blocks are always hidden.
        /// </summary>
        private bool bNoDetails;

        /// <summary>
        /// Booking origin of this side, chosen from IsKredi. CumulateTAX ignores bookings that
        /// carry this origin.
        /// </summary>
        private BuchungsUrsprung AppOrigin;

        /// <summary>
        /// Settings assigned from outside through the Einstellungen property. CumulateTotal,
        /// CumulateTAX and ProcessData read them here, whereas FirstData and AddFWFaelligkeitBetrag
        /// read dbReport.Einstellungen.
        /// </summary>
        private Einstellungen _einstellungen;
        private ZahlenFormat zahlenFormat = null;
        private WaehrungsRechner waehrungsRechner = null;

        #region Other
        /// <summary>
        /// Process code mapping to .rtf script.
        /// </summary>
        private enum ProcessDataCode
        {
            #region Statement
            /// <summary>
            /// Known codes that produce no output and report Successful.
            /// </summary>
            Ignore_codes_for_Write_1 = 112,
            Ignore_codes_for_Write_2 = 116,
            Ignore_codes_for_Write_3 = 800,
            Ignore_codes_for_Write_4 = 801,

            /// <summary>
            /// Writes the LW code from Einstellungen.
            /// </summary>
            LeitwaehrungKuerzel = 18,
            #endregion Statement

            #region Special
            /// <summary>
            /// Conditional-block codes: FalseConditionalBlock hides the block, while Successful or
            /// InsertFormFeed keeps it. A defined code that has no case in the switch, such as
            /// NotLastOP, reaches default and returns UnknownProcessDataCode.
            /// </summary>
            NoOPFound = 80,
            FormfeedEachPK = 81,
            FirstOPOfPK = 84,
            LastOPOfPK = 86,
            NotLastOP = 87,
            LastOP = 88,
            IsJournal = 91,
            IsReCap = 92,
            PrintSetting = 93,
            SettingOptions = 95,
            IsReCapTAX = 96,
            FirstTaxRecapPos = 98,

            /// <summary>
            /// Value codes whose parameter string selects which total, date or count is written.
            /// Several of them take a space-separated list and write one value per token.
            /// </summary>
            Total_100 = 100,
            Total_102 = 102,
            Stichdatum = 103,
            AnzahlTage = 104,
            TotalLW = 105,
            TotalLWFaelligkeit = 106,
            Faelligkeitsbetrag = 108,

            Zaehler = 110,
            FWRekapitulation = 111,

            Faelligkeitstotal = 113,
            FaelligkeitTotalSaldo = 114,
            FaelligkeitTotalSaldoGroup = 115,

            TAXRekapitulation = 117,
            #endregion Special

            #region Data
            /// <summary>
            /// Per-row data codes that read currentOPListeInfo.CurrentReportRow. Most of them write
            /// nothing when HasCurrentReportRow is false.
            /// </summary>
            PKNummer = 300,

            IstFremdwaehrung = 348,
            IstNichtFremdwaehrung = 349,

            OpId = 400,
            PkKey = 401,

            Buchungstext = 405,
            Datum = 408,

            Betrag = 412,

            DatumsLabel = 419,

            Firma = 600,
            Currency = 739,

            #region Recap FW
            /// <summary>
            /// FW recap codes mapped onto HandleFWRekapitulation with a fixed parameter equal to
            /// their own number. These four pass bOffene true; CountOfFW passes false, which does
            /// not change its output.
            /// </summary>
            EachFWRekap = 812,
            LastFWRekap = 814,
            RecapFWID = 820,
            RecapOffenerBetrag = 822,
            CountOfFW = 823
            #endregion
            #endregion Data
        }

        /// <summary>
        /// Moves to the given entry. A negative index or one past the end returns false and leaves
        /// the current entry and index untouched. With 3 entries, index 3 fails, and that is how
        /// NextData detects the end of the list.
        /// </summary>
        private bool SetNewOPListeInfo(int indexOfNewOPListeInfo)
        {
            if (indexOfNewOPListeInfo < 0 || indexOfNewOPListeInfo >= OPListeInfos.Count) return false;

            this.indexOfCurrentOPListeInfo = indexOfNewOPListeInfo;
            currentOPListeInfo = OPListeInfos[indexOfNewOPListeInfo];
            return true;
        }
        #endregion Other
        #endregion Variables
        #region Methodes
        #region Election cumulating
        /// <summary>
        /// Adds one OP to a due-date bucket. It takes SaldoLwByDate or BruttoSaldoLeitwaehrung
        /// depending on UseOpSaldoNachStichdatum, removes the payment-run share, then files
        /// Akontozahlung OPs under Akto and the rest under Gut or Rech by the sign of the result.
        /// </summary>
        private void AddOpSaldo(MGenSum pSum, OffenerPosten OffenerPosten)
        {
            decimal dbOpSaldoLW = 0;
            if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
                dbOpSaldoLW = OffenerPosten.SaldoLwByDate;
            else
                dbOpSaldoLW = OffenerPosten.BruttoSaldoLeitwaehrung;

            // An OP in a payment run is only reduced, not dropped, when MitOPInZahlungslauf is
            // off. LzBetrag plus LzSkonto is taken off the saldo: passed through MulDiv with the
            // LW and FW gross amounts for an FW OP with nonzero FW gross, and subtracted unchanged
            // otherwise.
            if (!dbReport.OPListeReportOptions.MitOPInZahlungslauf && OffenerPosten.ZahlungslaufNummer > 0)
            {
                decimal current_Skonto = OffenerPosten.LzBetrag + OffenerPosten.LzSkonto;
                if (OffenerPosten.IstFremdwaehrungsOP &&
                    OffenerPosten.BruttoBetragFremdwaehrung != 0)
                    dbOpSaldoLW -= current_Skonto.MulDiv(
                        OffenerPosten.BruttoBetragLeitwaehrung,
                        OffenerPosten.BruttoBetragFremdwaehrung);
                else
                    dbOpSaldoLW -= current_Skonto;
            }

            // The type is tested first, so a negative Akontozahlung still lands in Akto; a zero
            // saldo counts as Rech.
            if (OffenerPosten.OffenerPostenTyp == OffenerPostenTyp.Akontozahlung)
                pSum.Akto += dbOpSaldoLW;
            else if (dbOpSaldoLW < 0)
                pSum.Gut += dbOpSaldoLW;
            else
                pSum.Rech += dbOpSaldoLW;
        }

        /// <summary>
        /// Merges one OP's FW and LW amounts into the per-currency list of a due-date bucket. An
        /// empty FWId, or one equal to the LW code, is ignored, so LW OPs never appear. Betrag and
        /// OffenerBetrag both receive fwBetrag, and BetragLW receives lwBetrag.
        /// </summary>
        private void AddFWFaelligkeitBetrag(List<FWRecap> FWRecaps, string FWId, decimal fwBetrag, decimal lwBetrag)
        {
            string sLeitwaehrung = dbReport.Einstellungen.LeitwaehrungKuerzel;
            string sWaehrung = string.IsNullOrEmpty(FWId) ? sLeitwaehrung : FWId;

            if (sWaehrung == sLeitwaehrung)
                return;

            // Find matches the currency code exactly and case-sensitively. A new code appends an
            // entry, so the list keeps first-seen order.
            FWRecap current = FWRecaps.Find(recap => recap.Currency == sWaehrung);
            if (current != null)
            {
                current.Betrag += fwBetrag;
                current.BetragLW += lwBetrag;
                current.OffenerBetrag += fwBetrag;
            }
            else
            {
                current = new FWRecap();
                current.Currency = sWaehrung;
                current.Betrag = fwBetrag;
                current.BetragLW = lwBetrag;
                current.OffenerBetrag = fwBetrag;

                FWRecaps.Add(current);
            }
        }
        #endregion Election cumulating
        #region IDbReportDataStore Member
        /// <summary>
        /// Copies the options into fields and derives the day counts. Example: with CurrentDate 45
        /// days after PastFirstDate and InFirstDate 30 days after CurrentDate, iPastFirstDate is 45
        /// and iInFirstDate is 30. TimeSpan.Days drops fractional days and turns negative if a past
        /// check date lies after CurrentDate.
        /// </summary>
        public DataStore(OPListeNachFaelligkeitReport dbReport)
        {
            this.dbReport = dbReport;

            this.bNoDetails = this.dbReport.OPListeReportOptions.NoDetails;
            AppOrigin = dbReport.OPListeReportOptions.IsKredi ?
                BuchungsUrsprung.Kreditorenbuchhaltung :
                BuchungsUrsprung.Debitorenbuchhaltung;
            // CurrentDate has to be set before the day counts below, which depend on it. The
            // bucket code in CumulateFaelligkeit, CumulatePKFaelligkeit and
            // HandleFaelligkeitsbetrag uses it as the line between past and future buckets.
            CurrentDate = dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum ?
                dbReport.OPListeReportOptions.OpSaldoNachStichdatum :
                DateTime.Today;

            PastFirstDate = dbReport.OPListeReportOptions.PastFirstCheckDate;
            PastSecondDate = dbReport.OPListeReportOptions.PastSecondCheckDate;

            InFirstDate = dbReport.OPListeReportOptions.InFirstCheckDate;
            InSecondDate = dbReport.OPListeReportOptions.InSecondCheckDate;

            iPastFirstDate = (CurrentDate - PastFirstDate).Days;
            iPastSecondDate = (CurrentDate - PastSecondDate).Days;
            iInFirstDate = (InFirstDate - CurrentDate).Days;
            iInSecondDate = (InSecondDate - CurrentDate).Days;

            // Zeroes every total and clears the recap lists. The report-wide totals and recap
            // lists are reset nowhere else in this class.
            this.InitializeTotalizer();
        }

        /// <summary>
        /// Row list. It must be assigned before FirstData, because SetNewOPListeInfo reads its
        /// Count.
        /// </summary>
        public List<OPListeInfo> opListeInfos
        {
            get { return OPListeInfos; }
            set { OPListeInfos = value; }
        }

        public Einstellungen Einstellungen
        {
            get { return _einstellungen; }
            set { _einstellungen = value; }
        }

        /// <summary>
        /// Marks this as a query store: ToQueryDataStore returns this instance, and ToFileDataStore
        /// throws NotSupportedException.
        /// </summary>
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
            throw new NotSupportedException();
        }
        public IDbReportDataStoreCallback DbReportDataStoreCallback
        {
            get { return dbReportDataStoreCallback; }
            set { dbReportDataStoreCallback = value; }
        }
        /// <summary>
        /// Page hooks of the interface. No per-page state is kept, so both are empty.
        /// </summary>
        public void StartPage()
        {
        }
        public void EndPage()
        {
        }
        #endregion IDbReportDataStore Member
        #region Cumulating
        /// <summary>
        /// Folds one OP into the report-wide totals. The open amount is the date-based or brutto
        /// saldo minus any payment-run share; it feeds the OpenAmount buckets and counters, the
        /// LW-only splits, OpenSaldoLW and the FWRecaps entry of the OP's currency. The OpAmount
        /// buckets and OpSaldoLW use the gross BruttoBetragLeitwaehrung instead.
        /// </summary>
        public void CumulateTotal(OffenerPosten OffenerPosten)
        {
            decimal current;
            decimal current_FW;
            decimal currentOpenAmount;

            current = 0;
            current_FW = 0;
            currentOpenAmount = 0;

            // UseOpSaldoNachStichdatum switches every Cumulate method and the printed amounts
            // between the saldo as of the cut-off date and the current brutto saldo.
            if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
            {
                current = OffenerPosten.SaldoLwByDate;
                current_FW = OffenerPosten.SaldoFwByDate;
            }
            else
            {
                current = OffenerPosten.BruttoSaldoLeitwaehrung;
                current_FW = OffenerPosten.BruttoSaldoFremdwaehrung;
            }

            // FW OPs lower current_FW by the run amount and current by its MulDiv-converted value;
            // all other OPs lower only current. Example for an LW OP: saldo 500, LzBetrag 300 and
            // LzSkonto 6 leave 194.
            if (OffenerPosten.ZahlungslaufNummer > 0 && !dbReport.OPListeReportOptions.MitOPInZahlungslauf)
            {
                decimal current_Skonto = OffenerPosten.LzBetrag + OffenerPosten.LzSkonto;
                if (OffenerPosten.IstFremdwaehrungsOP &&
                    OffenerPosten.BruttoBetragFremdwaehrung != 0)
                {
                    current_FW -= current_Skonto;
                    current -= current_Skonto.MulDiv(
                        OffenerPosten.BruttoBetragLeitwaehrung,
                        OffenerPosten.BruttoBetragFremdwaehrung);
                }
                else
                    current -= current_Skonto;
            }

            // An empty FremdwaehrungKuerzel counts as LW. Only other codes get a FWRecaps entry,
            // where Betrag sums the gross FW amount and OffenerBetrag the open FW amount; BetragLW
            // is not set here.
            string FWId = string.IsNullOrEmpty(OffenerPosten.FremdwaehrungKuerzel) ?
                Einstellungen.LeitwaehrungKuerzel : OffenerPosten.FremdwaehrungKuerzel;
            // Falls vorhanden nur FW-OP's
            if (FWId != Einstellungen.LeitwaehrungKuerzel)
            {
                FWRecap current_Recap = FWRecaps.Find(recap => recap.Currency == FWId);
                if (current_Recap != null)
                {
                    current_Recap.Betrag = current_Recap.Betrag + OffenerPosten.BruttoBetragFremdwaehrung;
                    current_Recap.OffenerBetrag += current_FW;
                }
                else
                {
                    current_Recap = new FWRecap();
                    current_Recap.Currency = FWId;
                    current_Recap.Betrag = OffenerPosten.BruttoBetragFremdwaehrung;
                    current_Recap.OffenerBetrag = current_FW;

                    FWRecaps.Add(current_Recap);
                }
            }

            // The gross totals pick Gut by the sign of the gross LW amount, not of the open
            // amount. An OP with a positive gross amount but a negative open saldo therefore adds
            // to OpAmountRech here and to OpenAmountGut below.
            if (OffenerPosten.OffenerPostenTyp == Belvara.Business.Domain.OffenerPostenTyp.Akontozahlung)
                OpAmountAkto += OffenerPosten.BruttoBetragLeitwaehrung;
            else if (OffenerPosten.BruttoBetragLeitwaehrung < 0)
                OpAmountGut += OffenerPosten.BruttoBetragLeitwaehrung;
            else
                OpAmountRech += OffenerPosten.BruttoBetragLeitwaehrung;

            // From here on, current holds the open LW amount after the payment-run deduction.
            currentOpenAmount = current;

            // The LW-only splits cover OPs without a FremdwaehrungKuerzel. SumGut/SumRech split by
            // the sign of the open amount, OpenGut/OpenRech by the sign of the gross amount; zero
            // goes to the Rech side in both.
            if (String.IsNullOrEmpty(OffenerPosten.FremdwaehrungKuerzel))
            {
                if (currentOpenAmount < 0)
                    this.SumGutJustLW += currentOpenAmount;
                else
                    this.SumRechJustLW += currentOpenAmount;
                if (OffenerPosten.BruttoBetragLeitwaehrung < 0)
                    this.OpenGutJustLW += currentOpenAmount;
                else
                    this.OpenRechJustLW += currentOpenAmount;
            }

            // The counters follow the same split as the open buckets, so AktoCount + GutCount +
            // RechCount equals the number of CumulateTotal calls.
            if (OffenerPosten.OffenerPostenTyp == Belvara.Business.Domain.OffenerPostenTyp.Akontozahlung)
            {
                OpenAmountAkto += currentOpenAmount;
                this.AktoCount += 1;
            }
            else if (currentOpenAmount < 0)
            {
                OpenAmountGut += currentOpenAmount;
                this.GutCount += 1;
            }
            else
            {
                OpenAmountRech += currentOpenAmount;
                this.RechCount += 1;
            }

            // These two use IstFremdwaehrungsOP, whereas the splits above test for an empty
            // FremdwaehrungKuerzel.
            if (!OffenerPosten.IstFremdwaehrungsOP)
            {
                OpSaldoLW += OffenerPosten.BruttoBetragLeitwaehrung;
                OpenSaldoLW += current;
            }
        }

        /// <summary>
        /// Adds one OP to the current PK's gross and open totals, in FW for FW OPs and in LW
        /// otherwise. Unlike CumulateTotal, it applies no payment-run deduction. FirstData and
        /// NextData call it for each row after any PK reset.
        /// </summary>
        public void CumulatePKTotal(OffenerPosten OffenerPosten)
        {
            decimal current;
            decimal current_FW;

            current = 0;
            current_FW = 0;
            if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
            {
                current_FW = OffenerPosten.SaldoFwByDate;
                current = OffenerPosten.SaldoLwByDate;
            }
            else
            {
                current_FW = OffenerPosten.BruttoSaldoFremdwaehrung;
                current = OffenerPosten.BruttoSaldoLeitwaehrung;
            }

            if (!OffenerPosten.IstFremdwaehrungsOP)
            {
                PkAmount += OffenerPosten.BruttoBetragLeitwaehrung;
                PkAmountOpen += current;
            }
            else
            {
                PkAmount += OffenerPosten.BruttoBetragFremdwaehrung;
                PkAmountOpen += current_FW;
            }
        }

        /// <summary>
        /// Builds the tax recap share of one OP from its Belegdaten bookings. Each qualifying
        /// booking adds its sign-adjusted net and tax LW amounts, scaled by the OP's saldo and
        /// gross amount, under its SteuersatzID. Only when no booking qualifies does the OP's own
        /// SteuersatzID drive a fallback that splits the tax out of the gross amount.
        /// </summary>
        public void CumulateTAX(DataCollector dataCollector, OffenerPosten OffenerPosten, Steuer steuer)
        {
            // The Belegdaten table is fetched from the DataCollector for this OpID on each call.
            System.Data.DataRowCollection drc = dataCollector.GetDataTable(DataCollector.QueryType.Belegdaten, OffenerPosten.OpID).Rows;
            int BooksCount = drc.Count;
            bool bNoTax = false;

            decimal bruttoSaldoLW = OffenerPosten.BruttoSaldoLeitwaehrung;
            // A zero gross amount is replaced by the saldo, so MulDiv then receives the saldo
            // twice. Scaling is skipped only when both amounts are zero.
            decimal bruttoBetragLW = OffenerPosten.BruttoBetragLeitwaehrung == 0 ? bruttoSaldoLW : OffenerPosten.BruttoBetragLeitwaehrung;

            for (int i = 0; i < BooksCount; i++)
            {
                // Each row becomes a Buchung. The filter keeps bookings that have a SteuersatzID,
                // have an origin other than AppOrigin and no OpID, and are neither Gutschrift nor
                // OpGutschrift.
                Buchung book = new Buchung(drc[i]);

                // Kein Skonto-OP | Gutschrift-OP | OP-Ausgleich-OP
                if (string.IsNullOrEmpty(book.SteuersatzID) == false &&
                    book.BuchungsUrsprung != AppOrigin &&
                    string.IsNullOrEmpty(book.OpID) &&
                    book.BuchungsTyp != Belvara.Business.Domain.BuchungsTyp.Gutschrift &&
                    book.BuchungsTyp != Belvara.Business.Domain.BuchungsTyp.OpGutschrift)
                {
                    // Set once any booking qualifies; that suppresses the fallback after the loop.
                    bNoTax = true;
                    decimal netto = book.NettoBetragLeitwaehrung;
                    decimal tbetrag = book.SteuerBetragLeitwaehrung;

                    // Kredi: Nur positive Rechnungen.
                    if (dbReport.OPListeReportOptions.IsKredi ?
                        !book.IstSollBuchung : book.IstSollBuchung)
                    {
                        // Both net and tax flip together, so the tax stays in step with the net
                        // amount.
                        netto = -netto;
                        tbetrag = -tbetrag;
                    }

                    // Net and tax are passed through MulDiv with the saldo and gross LW amount, so
                    // a partly settled OP is scaled before it enters the recap.
                    if (bruttoBetragLW != 0)
                    {
                        netto = netto.MulDiv(bruttoSaldoLW, bruttoBetragLW);
                        tbetrag = tbetrag.MulDiv(bruttoSaldoLW, bruttoBetragLW);
                    }

                    // Count grows per qualifying booking, not per OP, so an OP with two taxed
                    // bookings at one rate adds 2.
                    TAXRecap pTax = TAXRecaps.Find(recap => recap.TaxId == book.SteuersatzID);
                    if (pTax != null)
                    {
                        pTax.Betrag += netto;
                        pTax.SteuerBetrag += tbetrag;
                        pTax.Count += 1;
                    }
                    else
                    {
                        pTax = new TAXRecap();
                        pTax.TaxId = book.SteuersatzID;
                        pTax.Betrag = netto;
                        pTax.SteuerBetrag = tbetrag;
                        pTax.Count = 1;

                        TAXRecaps.Add(pTax);
                    }
                }
            }

            // Fallback when no booking qualified. It starts from the gross LW amount (the saldo if
            // the gross is 0) and takes out the tax with
            // SteuerBetragAusBruttoBetragMitEinerRundung under the
            // MwstAbrechnungNachPauschalSteuersatz setting. Net and tax are then scaled like in
            // the loop.
            if (!bNoTax)
            {
                decimal netto = OffenerPosten.BruttoBetragLeitwaehrung;
                if (0 == netto)
                    netto = OffenerPosten.BruttoSaldoLeitwaehrung;

                // An OP without a SteuersatzID adds nothing to the tax recap in the fallback.
                if (!string.IsNullOrEmpty(OffenerPosten.SteuersatzID))
                {
                    decimal dbMwstBetrag = steuer.SteuerBetragAusBruttoBetragMitEinerRundung(
                                netto,
                                Einstellungen.MwstAbrechnungNachPauschalSteuersatz);
                    netto -= dbMwstBetrag;

                    if (bruttoBetragLW != 0)
                    {
                        netto = netto.MulDiv(bruttoSaldoLW, bruttoBetragLW);
                        dbMwstBetrag = dbMwstBetrag.MulDiv(bruttoSaldoLW, bruttoBetragLW);
                    }

                    TAXRecap pTax = TAXRecaps.Find(recap => recap.TaxId == OffenerPosten.SteuersatzID);
                    if (pTax != null)
                    {
                        pTax.Betrag += netto;
                        pTax.SteuerBetrag += dbMwstBetrag;
                        pTax.Count += 1;
                    }
                    else
                    {
                        pTax = new TAXRecap();
                        pTax.TaxId = OffenerPosten.SteuersatzID;
                        pTax.Betrag = netto;
                        pTax.SteuerBetrag = dbMwstBetrag;
                        pTax.Count = 1;

                        TAXRecaps.Add(pTax);
                    }
                }
            }
        }

        /// <summary>
        /// Assigns one OP to a due-date bucket and adds it to the report-wide bucket totals, the
        /// LW-only splits and the per-currency bucket lists. As a side effect it stores the payment
        /// term's TageNetto on the OP; CumulatePKFaelligkeit, HandleDatum and
        /// HandleFaelligkeitsbetrag later add that value to the value date.
        /// </summary>
        public void CumulateFaelligkeit(DataCollector dataCollector, OffenerPosten OffenerPosten)
        {
            #region Check Payment Conditions
            // The OP's own ZahlungsbedingungID is used; 0 falls back to PKZahlungsbedingungID. If
            // no term is found, TageNetto stays 0 and the computed due date equals the value date.
            var dbCreditTerm = dataCollector.GetZahlungsbedingung(
                OffenerPosten.ZahlungsbedingungID == 0 ?
                OffenerPosten.PKZahlungsbedingungID : OffenerPosten.ZahlungsbedingungID.ToString());
            int TageNetto = 0;
            if (dbCreditTerm != null)
                TageNetto = dbCreditTerm.TageNetto;

            // This write is the only place in this class that sets TageNetto on the OP.
            OffenerPosten.TageNetto = TageNetto; // Save TageNetto for later determination of DueDate.

            #region Cumulate OP Data
            decimal current_LW = 0;
            decimal current_FW = 0;

            if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
            {
                current_FW = OffenerPosten.SaldoFwByDate;
                current_LW = OffenerPosten.SaldoLwByDate;
            }
            else
            {
                current_FW = OffenerPosten.BruttoSaldoFremdwaehrung;
                current_LW = OffenerPosten.BruttoSaldoLeitwaehrung;
            }

            // Kommt in Zahlung mit ein, wird aber noch nicht reduziert
            while (!dbReport.OPListeReportOptions.MitOPInZahlungslauf &&
                    OffenerPosten.ZahlungslaufNummer > 0)
            {
                // Body of a loop that the break ends after one pass, so it runs at most once and
                // acts as a condition. The deduction matches CumulateTotal: FW and LW for FW OPs
                // with nonzero FW gross, LW only otherwise.
                decimal current_Skonto = OffenerPosten.LzBetrag + OffenerPosten.LzSkonto;
                if (OffenerPosten.IstFremdwaehrungsOP &&
                    OffenerPosten.BruttoBetragFremdwaehrung != 0)
                {
                    current_FW -= current_Skonto;
                    current_LW -= current_Skonto.MulDiv(
                        OffenerPosten.BruttoBetragLeitwaehrung,
                        OffenerPosten.BruttoBetragFremdwaehrung);
                }
                else
                    current_LW -= current_Skonto;

                break;
            }
            #endregion Cumulate OP Data

            #region Determine DueDate
            // A due date that differs from the fixed DateTime compared against is taken as stored.
            // Otherwise it is ValutaDatumZeitUTC plus TageNetto days; with a 30-day term, that is
            // the value date plus 30 days.
            DateTime DueDate;
            if (OffenerPosten.FaelligDatumZeitUTC.CompareTo(new DateTime(1970, 1, 1)) != 0)
                DueDate = OffenerPosten.FaelligDatumZeitUTC;
            else
                DueDate = CalcDate(OffenerPosten.ValutaDatumZeitUTC, OffenerPosten.TageNetto, true);
            #endregion Determine DueDate
            #endregion Check Payment Conditions

            #region Cumulate Faelligkeit
            // Buckets are tested in order and the first match wins: strictly before PastFirstDate,
            // then up to and including PastSecondDate, CurrentDate, InFirstDate, InSecondDate, and
            // after that. Example: with PastFirstDate 60 days and PastSecondDate 30 days before
            // CurrentDate, an OP due 45 days ago lands in the second bucket and one due today in
            // the third. The chain assumes the five dates ascend; otherwise some buckets are never
            // reached.
            if (DueDate < PastFirstDate)
            {
                AddOpSaldo(PastFirstDateAmount, OffenerPosten);
                if (String.IsNullOrEmpty(OffenerPosten.FremdwaehrungKuerzel))
                {
                    if (current_LW < 0)
                        this.Past1DateGJustLW += current_LW;
                    else
                        this.Past1DateRJustLW += current_LW;
                }

                // AddOpSaldo recomputes its own saldo with the same deduction, while the LW-only
                // split and the FW list use current_LW and current_FW from above.
                AddFWFaelligkeitBetrag(fwrekapPast1Date, OffenerPosten.FremdwaehrungKuerzel, current_FW, current_LW);
            }
            else if (DueDate <= PastSecondDate)
            {
                AddOpSaldo(PastSecondDateAmount, OffenerPosten);
                if (String.IsNullOrEmpty(OffenerPosten.FremdwaehrungKuerzel))
                {
                    if (current_LW < 0)
                        this.Past2DateGJustLW += current_LW;
                    else
                        this.Past2DateRJustLW += current_LW;
                }

                AddFWFaelligkeitBetrag(fwrekapPast2Date, OffenerPosten.FremdwaehrungKuerzel, current_FW, current_LW);
            }
            else if (DueDate <= CurrentDate)
            {
                AddOpSaldo(PastThirdDateAmount, OffenerPosten);
                if (String.IsNullOrEmpty(OffenerPosten.FremdwaehrungKuerzel))
                {
                    if (current_LW < 0)
                        this.Past3DateGJustLW += current_LW;
                    else
                        this.Past3DateRJustLW += current_LW;
                }

                AddFWFaelligkeitBetrag(fwrekapPast3Date, OffenerPosten.FremdwaehrungKuerzel, current_FW, current_LW);
            }
            else if (DueDate <= InFirstDate)
            {
                AddOpSaldo(InFirstDateAmount, OffenerPosten);
                if (String.IsNullOrEmpty(OffenerPosten.FremdwaehrungKuerzel))
                {
                    if (current_LW < 0)
                        this.In1DateGJustLW += current_LW;
                    else
                        this.In1DateRJustLW += current_LW;
                }

                AddFWFaelligkeitBetrag(fwrekapIn1Date, OffenerPosten.FremdwaehrungKuerzel, current_FW, current_LW);
            }
            else if (DueDate <= InSecondDate)
            {
                AddOpSaldo(InSecondDateAmount, OffenerPosten);
                if (String.IsNullOrEmpty(OffenerPosten.FremdwaehrungKuerzel))
                {
                    if (current_LW < 0)
                        this.In2DateGJustLW += current_LW;
                    else
                        this.In2DateRJustLW += current_LW;
                }

                AddFWFaelligkeitBetrag(fwrekapIn2Date, OffenerPosten.FremdwaehrungKuerzel, current_FW, current_LW);
            }
            else
            {
                AddOpSaldo(InThirdDateAmount, OffenerPosten);
                if (String.IsNullOrEmpty(OffenerPosten.FremdwaehrungKuerzel))
                {
                    if (current_LW < 0)
                        this.In3DateGJustLW += current_LW;
                    else
                        this.In3DateRJustLW += current_LW;
                }

                AddFWFaelligkeitBetrag(fwrekapIn3Date, OffenerPosten.FremdwaehrungKuerzel, current_FW, current_LW);
            }
            #endregion Cumulate Faelligkeit
        }

        /// <summary>
        /// Adds one OP's open amount to the current PK's bucket saldo, using the same bucket chain
        /// as CumulateFaelligkeit. For a computed due date it reads the TageNetto stored on the OP.
        /// </summary>
        public void CumulatePKFaelligkeit(OffenerPosten OffenerPosten)
        {
            #region OP's
            decimal current;
            decimal current_FW;

            current = 0;
            current_FW = 0;
            if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
            {
                current_FW = OffenerPosten.SaldoFwByDate;
                current = OffenerPosten.SaldoLwByDate;
            }
            else
            {
                current_FW = OffenerPosten.BruttoSaldoFremdwaehrung;
                current = OffenerPosten.BruttoSaldoLeitwaehrung;
            }

            // Runs at most once because of the break, subtracting the payment-run share as in
            // CumulateFaelligkeit.
            while (!dbReport.OPListeReportOptions.MitOPInZahlungslauf &&
                    OffenerPosten.ZahlungslaufNummer > 0)
            {
                decimal current_Skonto = OffenerPosten.LzBetrag + OffenerPosten.LzSkonto;
                if (OffenerPosten.IstFremdwaehrungsOP &&
                    OffenerPosten.BruttoBetragFremdwaehrung != 0)
                {
                    current_FW -= current_Skonto;
                    current -= current_Skonto.MulDiv(
                            OffenerPosten.BruttoBetragLeitwaehrung,
                            OffenerPosten.BruttoBetragFremdwaehrung);
                }
                else
                    current -= current_Skonto;

                break;
            }
            #endregion OP's

            #region Faelligkeit
            DateTime DueDate;
            if (OffenerPosten.FaelligDatumZeitUTC.CompareTo(new DateTime(1970, 1, 1)) != 0)
                DueDate = OffenerPosten.FaelligDatumZeitUTC;
            else
                DueDate = CalcDate(OffenerPosten.ValutaDatumZeitUTC, OffenerPosten.TageNetto, true);

            // FW OPs add current_FW and all others add current, so each PK bucket saldo is summed
            // in each OP's own currency.
            if (DueDate < PastFirstDate)
                this.PkSaldoPast1Date += OffenerPosten.IstFremdwaehrungsOP ? current_FW : current;
            else if (DueDate <= PastSecondDate)
                this.PkSaldoPast2Date += OffenerPosten.IstFremdwaehrungsOP ? current_FW : current;
            else if (DueDate <= CurrentDate)
                this.PkSaldoPast3Date += OffenerPosten.IstFremdwaehrungsOP ? current_FW : current;
            else if (DueDate <= InFirstDate)
                this.PkSaldoIn1Date += OffenerPosten.IstFremdwaehrungsOP ? current_FW : current;
            else if (DueDate <= InSecondDate)
                this.PkSaldoIn2Date += OffenerPosten.IstFremdwaehrungsOP ? current_FW : current;
            else
                this.PkSaldoIn3Date += OffenerPosten.IstFremdwaehrungsOP ? current_FW : current;
            #endregion Faelligkeit
        }

        /// <summary>
        /// Adds days when Add is true and subtracts them otherwise; every call in this class passes
        /// true. DateTime.AddDays throws ArgumentOutOfRangeException if the result leaves the
        /// DateTime range.
        /// </summary>
        private DateTime CalcDate(DateTime starttime, int days, bool Add)
        {
            if (Add == true)
                return starttime.AddDays(days);
            else
                return starttime.AddDays(days * (-1));
        }
        #endregion Cumulating
        #region IDbReportQueryDataStore Member
        /// <summary>
        /// Starts the row pass. It picks entry 0, resets the row counters and PK totals, reads the
        /// first row and folds it into the PK totals. An empty list, or a first entry without
        /// report rows, returns false with lastDataFlag and lastOPOfPK set and journalFlag cleared.
        /// </summary>
        public bool FirstData()
        {
            zahlenFormat = new ZahlenFormat(dbReport.Einstellungen);
            waehrungsRechner = dbReport.WaehrungsRechner;

            // zahlenFormat and waehrungsRechner are set before the emptiness check, so they are
            // set even when there are no rows.
            if (!SetNewOPListeInfo(0))
            {
                lastDataFlag = true;
                lastOPOfPK = true;
                journalFlag = false;
                return false;
            }

            this.PKPostenCount = 0;
            this.PostenCount = 0;
            this.PKCount = 0;
            this.PkAmount = 0;
            this.PkAmountOpen = 0;

            this.PkSaldoPast1Date = this.PkSaldoPast2Date = this.PkSaldoPast3Date = 0.0M;
            this.PkSaldoIn1Date = this.PkSaldoIn2Date = this.PkSaldoIn3Date = 0.0M;

            // The recap flags and indices restart here, but the report totals, FWRecaps and
            // TAXRecaps keep whatever the Cumulate methods have built.
            currentOPListeInfo.ResetIterator();
            lastDataFlag = false;
            journalFlag = true;
            recapFlag = false;
            recapTAXFlag = false;
            RecapFWIdx = 0;
            RecapTAXIdx = 0;

            // Only the first report row of the entry is read; the rest of the pass works on
            // CurrentReportRow.
            if (currentOPListeInfo.HasReportRows)
            {
                currentOPListeInfo.NextReportRow();
            }
            else
            {
                lastDataFlag = true;
                lastOPOfPK = true;
                journalFlag = false;
                return false;
            }

            // LastOPKey must hold the first PK before IsLastOPOfPK compares it with the next
            // entry. With PKs A, A, B the next entry is A, so lastOPOfPK stays false and PKCount
            // ends at 1 after the increment below.
            LastOPKey = currentOPListeInfo.CurrentReportRow.OffenerPosten.PkID;
            FirstOPOfPK = true;
            IsLastOPOfPK();

            CumulatePKTotal(currentOPListeInfo.CurrentReportRow.OffenerPosten);
            CumulatePKFaelligkeit(currentOPListeInfo.CurrentReportRow.OffenerPosten);

            // Together with IsLastOPOfPK, this leaves PKCount at the current PK's position, or one
            // more when the row closes its PK. With PKs A, B, IsLastOPOfPK raises PKCount to 1 on
            // row A and this line raises it to 2.
            PKCount++;
            PKPostenCount++;
            PostenCount++;
            return true;
        }

        /// <summary>
        /// Advances one row. Once lastDataFlag is set, each call serves one FW recap row, then one
        /// tax recap row, and returns false when both are used up. Running past the last entry sets
        /// lastDataFlag and still returns true, giving one extra pass in which the LastOP block
        /// shows and the last row stays current.
        /// </summary>
        public bool NextData()
        {
            // A pending lastOPOfPK from the previous row opens a new PK: PKPostenCount goes back
            // to 0, which triggers the PK reset below.
            if (lastOPOfPK)
            {
                lastOPOfPK = false;
                PKPostenCount = 0;
                FirstOPOfPK = true;
            }

            // FW recap rows come first; NextRecapTAX is reached only after NextRecapFW returns
            // false.
            if (lastDataFlag)
            {
                if (NextRecapFW())
                    return true;

                if (NextRecapTAX())
                    return true;

                return false;
            }

            // The entry after the current one does not exist, so the list is finished.
            if (!SetNewOPListeInfo(indexOfCurrentOPListeInfo + 1))
            {
                lastDataFlag = true;
                return true;
            }

            // Each entry's iterator is reset and advanced once, so only its first report row is
            // used. An entry with no further rows ends the pass with false, without the extra
            // LastOP pass.
            currentOPListeInfo.ResetIterator();
            if (currentOPListeInfo.HasMoreRportRows)
            {
                currentOPListeInfo.NextReportRow();
            }
            else
            {
                lastDataFlag = true;
                return false;
            }

            // IsLastOPOfPK runs before the PK reset, so lastOPOfPK and PKCount already describe
            // this row.
            IsLastOPOfPK();
            // PKPostenCount is 0 only after the previous row closed its PK, so the PK totals are
            // zeroed before this row is added.
            if (0 == PKPostenCount)  // First op of a PK
            {
                FirstOPOfPK = true;
                PkAmount = 0;
                PkAmountOpen = 0;
                PkSaldoPast1Date = 0;
                PkSaldoPast2Date = 0;
                PkSaldoPast3Date = 0;

                PkSaldoIn1Date = 0;
                PkSaldoIn2Date = 0;
                PkSaldoIn3Date = 0;
            }
            else
                FirstOPOfPK = false;

            CumulatePKTotal(currentOPListeInfo.CurrentReportRow.OffenerPosten);
            CumulatePKFaelligkeit(currentOPListeInfo.CurrentReportRow.OffenerPosten);
            PKPostenCount++;

            PostenCount++;

            return true;
        }

        /// <summary>
        /// Compares LastOPKey with the next entry's PkID. A different id makes this row the last of
        /// its PK, increments PKCount and moves LastOPKey to that id; no next entry also makes the
        /// row last. With PKs A, A, B: row 1 is not last, row 2 is last (PKCount + 1, LastOPKey B),
        /// and row 3 is last because the list ends.
        /// </summary>
        private void IsLastOPOfPK()
        {
            OPListeInfo nextOPListeInfo = NextOPListeInfo();
            if (null != nextOPListeInfo)
            {
                lastOPOfPK = (LastOPKey == nextOPListeInfo.OffenerPosten.PkID) ? false : true;
                if (lastOPOfPK)
                {
                    this.PKCount += 1;
                    this.LastOPKey = nextOPListeInfo.OffenerPosten.PkID;
                }
            }
            else
                lastOPOfPK = true;
        }

        /// <summary>
        /// ElementAtOrDefault returns null past the end, and IsLastOPOfPK treats that as the end of
        /// the PK.
        /// </summary>
        private OPListeInfo NextOPListeInfo()
        {
            return OPListeInfos.ElementAtOrDefault(indexOfCurrentOPListeInfo + 1);
        }

        /// <summary>
        /// Switches to the FW recap phase even when it returns false: journalFlag off, recapFlag
        /// on. While entries remain it advances RecapFWIdx and returns true; with two currencies
        /// the calls return true, true, false.
        /// </summary>
        public bool NextRecapFW()
        {
            journalFlag = false;
            recapFlag = true;
            if (this.RecapFWIdx >= this.FWRecaps.Count)
                return false;
            this.RecapFWIdx += 1;
            return true;
        }

        /// <summary>
        /// Serves tax recap rows only when MitMWSTRekapitulation is set. On the first row,
        /// TAXRecaps is replaced by a copy ordered by TaxId, which HandleTAXRekapitulation indexes
        /// with RecapTAXIdx - 1. Setting recapTAXFlag then hides the FW recap blocks.
        /// </summary>
        public bool NextRecapTAX()
        {
            if (!dbReport.OPListeReportOptions.MitMWSTRekapitulation)
                return false;
            if (this.RecapTAXIdx >= this.TAXRecaps.Count)
                return false;

            if (!recapTAXFlag)
            {
                TAXRecapsSorted = TAXRecaps.OrderBy(o => o.TaxId).ToList();
                TAXRecaps = TAXRecapsSorted;
            }
            recapTAXFlag = true;
            this.RecapTAXIdx += 1;
            return true;
        }

        /// <summary>
        /// Verarbeitung von Daten im Query
        /// </summary>
        /// <param name="code">Ctrl-Code</param>
        /// <param name="parameter">Parameter</param>
        public ProcessDataResult ProcessData(int code, string parameter)
        {
            // Codes outside ProcessDataCode are rejected before the switch. Conditional codes
            // return FalseConditionalBlock to hide their block; value codes write through the
            // callback and fall through to Successful at the end.
            if (!Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                return ProcessDataResult.UnknownProcessDataCode;
            }

            switch ((ProcessDataCode)code)
            {
                #region Statement
                case ProcessDataCode.LeitwaehrungKuerzel:
                    dbReportDataStoreCallback.SetValue(this.Einstellungen.LeitwaehrungKuerzel);
                    break;
                #endregion Statement
                #region Special
                // Shown only when bNoDetails is off and rows are still being listed; once
                // lastDataFlag is set, it is hidden.
                case ProcessDataCode.NoOPFound:
                    if (this.bNoDetails && !this.lastDataFlag)
                        return ProcessDataResult.FalseConditionalBlock;
                    if (this.lastDataFlag)
                        return ProcessDataResult.FalseConditionalBlock;
                    break;

                // Hidden when bNoDetails is set. Otherwise it applies on the first row of a PK in
                // the journal phase once PKCount exceeds 1: InsertFormFeed when NeueSeiteProPK is
                // set, or Successful to keep the block without a page break.
                case ProcessDataCode.FormfeedEachPK:
                    if (this.bNoDetails)
                        return ProcessDataResult.FalseConditionalBlock;
                    if (journalFlag && FirstOPOfPK && PKCount > 1)
                        return this.dbReport.OPListeReportOptions.NeueSeiteProPK ?
                            ProcessDataResult.InsertFormFeed :
                            ProcessDataResult.Successful;
                    return ProcessDataResult.FalseConditionalBlock;

                // Shown only in the extra pass after the list ran out, when lastDataFlag is set.
                case ProcessDataCode.LastOP:
                    if (!this.lastDataFlag)
                        return ProcessDataResult.FalseConditionalBlock;
                    break;

                case ProcessDataCode.FirstOPOfPK:
                    if (!this.FirstOPOfPK)
                        return ProcessDataResult.FalseConditionalBlock;
                    break;

                case ProcessDataCode.LastOPOfPK:
                    if (this.bNoDetails)
                        return ProcessDataResult.FalseConditionalBlock;
                    if (!this.lastOPOfPK)
                        return ProcessDataResult.FalseConditionalBlock;
                    break;

                case ProcessDataCode.PrintSetting:
                    if (!dbReport.OPListeReportOptions.DruckSelektionKriterien)
                        return ProcessDataResult.FalseConditionalBlock;
                    break;

                // Only the first parameter token is evaluated; see HandleSettingOptions.
                case ProcessDataCode.SettingOptions:
                    return DataStore.HandleSettingOptions(parameter, dbReport.OPListeReportOptions, dbReportDataStoreCallback);

                case ProcessDataCode.IsJournal:
                    if (!this.journalFlag)
                        return ProcessDataResult.FalseConditionalBlock;
                    break;

                case ProcessDataCode.IsReCap:
                    if (!this.recapFlag)
                        return ProcessDataResult.FalseConditionalBlock;
                    break;

                case ProcessDataCode.IsReCapTAX:
                    if (!this.recapTAXFlag)
                        return ProcessDataResult.FalseConditionalBlock;
                    break;

                // True only on the first tax recap row, where RecapTAXIdx is 1.
                case ProcessDataCode.FirstTaxRecapPos:
                    if (1 != this.RecapTAXIdx)
                        return ProcessDataResult.FalseConditionalBlock;
                    break;
                #endregion Special

                #region Data
                #region Export
                case ProcessDataCode.IstFremdwaehrung:
                    // Both branches test IstFremdwaehrungsOP of the current row, so exactly one of
                    // codes 348 and 349 shows per row.
                    if (!currentOPListeInfo.CurrentReportRow.OffenerPosten.IstFremdwaehrungsOP)
                        return ProcessDataResult.FalseConditionalBlock;
                    break;

                case ProcessDataCode.IstNichtFremdwaehrung:
                    if (currentOPListeInfo.CurrentReportRow.OffenerPosten.IstFremdwaehrungsOP)
                        return ProcessDataResult.FalseConditionalBlock;
                    break;
                #endregion Export

                // HandleZaehler writes a counter value; ProcessData then reports Successful
                // whatever the parameter.
                case ProcessDataCode.Zaehler:
                    HandleZaehler(parameter, dbReportDataStoreCallback);
                    break;

                case ProcessDataCode.PKNummer:
                    // PKNummer and PkKey both write PkID.
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;
                    this.dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.PkID);
                    break;

                case ProcessDataCode.OpId:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;
                    this.dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.OpID);
                    break;

                case ProcessDataCode.PkKey:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;
                    this.dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.PkID);
                    break;

                case ProcessDataCode.Datum:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;

                    DataStore.HandleDatum(parameter, currentOPListeInfo.CurrentReportRow, dbReport.OPListeReportOptions, dbReportDataStoreCallback);
                    break;

                // Writes FirmenName, a comma and space, then Ort; writes an empty string when the
                // row has no Adresse.
                case ProcessDataCode.Firma:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;

                    if (null == currentOPListeInfo.CurrentReportRow.Adresse)
                    {
                        this.dbReportDataStoreCallback.SetValue("");
                        break;
                    }
                    string FirmenName = currentOPListeInfo.CurrentReportRow.Adresse.FirmenName;
                    string Ort = currentOPListeInfo.CurrentReportRow.Adresse.Ort;
                    this.dbReportDataStoreCallback.SetValue(FirmenName + ", " + Ort);
                    break;

                case ProcessDataCode.DatumsLabel:
                    if (dbReport.OPListeReportOptions.UseFibuDate)
                        dbReportDataStoreCallback.SetValue(Resources.OPListeDatumsLabelFibuDatum);
                    else
                        dbReportDataStoreCallback.SetValue(Resources.OPListeDatumsLabelOPDatum);
                    break;

                // An empty FremdwaehrungKuerzel prints the LW code, matching how the Cumulate
                // methods treat it.
                case ProcessDataCode.Currency:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;

                    if (string.IsNullOrEmpty(currentOPListeInfo.CurrentReportRow.OffenerPosten.FremdwaehrungKuerzel))
                        this.dbReportDataStoreCallback.SetValue(this.Einstellungen.LeitwaehrungKuerzel);
                    else
                        this.dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.FremdwaehrungKuerzel);
                    break;

                case ProcessDataCode.Buchungstext:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;
                    this.dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.BuchungsText);
                    break;

                // HandleBetrag also returns the written amount, which is discarded here.
                case ProcessDataCode.Betrag:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;

                    DataStore.HandleBetrag(parameter, currentOPListeInfo.CurrentReportRow.OffenerPosten, dbReport.OPListeReportOptions, dbReportDataStoreCallback);
                    break;

                // Writes the row's open amount only when its due date falls into the bucket chosen
                // by the parameter.
                case ProcessDataCode.Faelligkeitsbetrag:
                    this.HandleFaelligkeitsbetrag(parameter, currentOPListeInfo.CurrentReportRow.OffenerPosten);
                    break;

                case ProcessDataCode.Total_100:
                case ProcessDataCode.Total_102:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;

                    this.HandleTotal(parameter, dbReportDataStoreCallback);
                    break;

                case ProcessDataCode.TotalLW:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;

                    this.HandleTotalLW(parameter, dbReportDataStoreCallback);
                    break;

                case ProcessDataCode.TotalLWFaelligkeit:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;

                    this.HandleFaelligkeitTotalLW(parameter, dbReportDataStoreCallback);
                    break;

                case ProcessDataCode.Faelligkeitstotal:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;

                    this.HandleFaelligkeitTotal(parameter, dbReportDataStoreCallback);
                    break;

                case ProcessDataCode.FaelligkeitTotalSaldo:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;

                    this.HandleFaelligkeitTotalSaldo(parameter, dbReportDataStoreCallback);
                    break;

                case ProcessDataCode.FaelligkeitTotalSaldoGroup:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;

                    this.HandleFaelligkeitTotalSaldoGroup(parameter, dbReportDataStoreCallback);
                    break;

                case ProcessDataCode.Stichdatum:
                    // Stichdatum
                    DataStore.HandleStichDatum(parameter, dbReport.OPListeReportOptions, dbReportDataStoreCallback);
                    break;

                // FWRekapitulation passes bOffene false, so code 822 in its parameter writes
                // Betrag rather than OffenerBetrag.
                case ProcessDataCode.FWRekapitulation:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;

                    return HandleFWRekapitulation(parameter, false);

                case ProcessDataCode.TAXRekapitulation:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;

                    HandleTAXRekapitulation(parameter, false);
                    break;

                // The fixed parameter 823 writes FWRecaps.Count, but only once the FW recap phase
                // has begun and not during tax recap rows, because HandleFWRekapitulation checks
                // RecapFWIdx and recapTAXFlag first.
                case ProcessDataCode.CountOfFW:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;
                    return HandleFWRekapitulation("823", false);

                // Writes the day counts computed in the constructor.
                case ProcessDataCode.AnzahlTage:
                    this.HandleFaelligkeitAnzahlTage(parameter);
                    break;

                #region Recap FW
                case ProcessDataCode.EachFWRekap:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;
                    return HandleFWRekapitulation("812", true);
                case ProcessDataCode.LastFWRekap:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;
                    return HandleFWRekapitulation("814", true);
                case ProcessDataCode.RecapFWID:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;
                    return HandleFWRekapitulation("820", true);
                case ProcessDataCode.RecapOffenerBetrag:
                    if (!currentOPListeInfo.HasCurrentReportRow)
                        break;
                    return HandleFWRekapitulation("822", true);
                #endregion
                #endregion Data

                // Known codes that produce nothing and report Successful.
                case ProcessDataCode.Ignore_codes_for_Write_1:
                case ProcessDataCode.Ignore_codes_for_Write_2:
                case ProcessDataCode.Ignore_codes_for_Write_3:
                case ProcessDataCode.Ignore_codes_for_Write_4:
                    break;

                default:
                    return ProcessDataResult.UnknownProcessDataCode;
            }

            return ProcessDataResult.Successful;
        }

        /// <summary>
        /// Zeroes every report-wide and PK total, count and bucket, and clears all recap lists. The
        /// MGenSum objects are reused; only their Rech, Gut and Akto fields are zeroed.
        /// </summary>
        private void InitializeTotalizer()
        {
            this.OpAmountAkto = 0.0M;
            this.OpAmountGut = 0.0M;
            this.OpAmountRech = 0.0M;
            this.OpenAmountAkto = 0.0M;
            this.OpenAmountGut = 0.0M;
            this.OpenAmountRech = 0.0M;
            this.OpSaldoLW = 0.0M;
            this.OpenSaldoLW = 0.0M;

            this.AktoCount = 0;
            this.GutCount = 0;
            this.RechCount = 0;
            this.PKCount = 0;
            this.PKPostenCount = 0;
            this.PostenCount = 0;
            this.PkAmount = 0.0M;
            this.PkAmountOpen = 0.0M;
            this.PkSaldoPast1Date =
                this.PkSaldoPast2Date =
                this.PkSaldoPast3Date = 0.0M;
            this.PkSaldoIn1Date =
                this.PkSaldoIn2Date =
                this.PkSaldoIn3Date = 0.0M;
            Past1DateRJustLW =
                Past1DateGJustLW =
                Past2DateRJustLW =
                Past2DateGJustLW = 0.0M;
            Past3DateRJustLW =
                Past3DateGJustLW =
                In1DateRJustLW =
                In1DateGJustLW = 0.0M;
            In2DateRJustLW =
                In2DateGJustLW =
                In3DateRJustLW =
                In3DateGJustLW = 0.0M;
            SumRechJustLW =
                SumGutJustLW =
                OpenRechJustLW =
                OpenGutJustLW = 0.0M;
            PastFirstDateAmount.Rech =
                PastSecondDateAmount.Rech =
                PastThirdDateAmount.Rech = 0.0M;
            InFirstDateAmount.Rech =
                InSecondDateAmount.Rech =
                InThirdDateAmount.Rech = 0.0M;
            // Set group totals
            PastFirstDateAmount.Gut =
                PastSecondDateAmount.Gut =
                PastThirdDateAmount.Gut = 0.0M;
            InFirstDateAmount.Gut =
                InSecondDateAmount.Gut =
                InThirdDateAmount.Gut = 0.0M;

            // Set group totals
            PastFirstDateAmount.Akto =
                PastSecondDateAmount.Akto =
                PastThirdDateAmount.Akto = 0.0M;
            InFirstDateAmount.Akto =
                InSecondDateAmount.Akto =
                InThirdDateAmount.Akto = 0.0M;
            FWRecaps.Clear();
            TAXRecaps.Clear();
            fwrekapPast1Date.Clear();
            fwrekapPast2Date.Clear();
            fwrekapPast3Date.Clear();
            fwrekapIn1Date.Clear();
            fwrekapIn2Date.Clear();
            fwrekapIn3Date.Clear();
        }

        /// <summary>
        /// Writes a selection date as a local short date in the current culture. 0 writes
        /// MitAusgeglichenenOPDatumVon if that filter is on, 1 always writes OpDatumBis, and 2
        /// writes OpSaldoNachStichdatum if that option is on; other values write nothing.
        /// Convert.ToInt32 turns a null parameter into 0 and throws FormatException for non-numeric
        /// text.
        /// </summary>
        private static void HandleStichDatum(string parameter, ReportOptions ReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            string dbDateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            switch (Convert.ToInt32(parameter))
            {
                case 0:
                    // ToLocalTime converts Utc and Unspecified values to local time before
                    // formatting.
                    if (ReportOptions.UseMitAusgeglichenenOPDatumVon)
                        dbReportDataStoreCallback.SetValue(ReportOptions.MitAusgeglichenenOPDatumVon.ToLocalTime().ToString(dbDateTimeFormat));
                    break;

                case 1:
                    dbReportDataStoreCallback.SetValue(ReportOptions.OpDatumBis.ToLocalTime().ToString(dbDateTimeFormat));
                    break;

                case 2:
                    if (ReportOptions.UseOpSaldoNachStichdatum)
                        dbReportDataStoreCallback.SetValue(ReportOptions.OpSaldoNachStichdatum.ToLocalTime().ToString(dbDateTimeFormat));
                    break;
            }
        }

        /// <summary>
        /// Parameter 0 writes RechnungsDatum when UseFibuDate is set, else ValutaDatumZeitUTC.
        /// Parameter 2 writes the due date, using the same rule as the bucket code. Other values
        /// write nothing.
        /// </summary>
        private static void HandleDatum(string parameter, ReportRow ReportRow, ReportOptions OPListeReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            string dbDateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            switch (Convert.ToInt32(parameter))
            {
                case 0:  // UTC Date from OP record
                    if (OPListeReportOptions.UseFibuDate)
                        dbReportDataStoreCallback.SetValue(ReportRow.OffenerPosten.RechnungsDatum.ToLocalTime().ToString(dbDateTimeFormat));
                    else
                        dbReportDataStoreCallback.SetValue(ReportRow.OffenerPosten.ValutaDatumZeitUTC.ToLocalTime().ToString(dbDateTimeFormat));
                    break;

                case 2:  // Faelligkeitdatum
                    // Ist das Faelligkeitsdatum im zentralen OP gesetzt, dann uebernehme es, 
                    // ansonsten ermittle es aus Rechnungsdatum und Zahlungsziel
                    DateTime DueDate;
                    // A computed due date uses the TageNetto stored on the OP, so it shows the
                    // payment term only after CumulateFaelligkeit has run for that OP.
                    if (ReportRow.OffenerPosten.FaelligDatumZeitUTC.CompareTo(new DateTime(1970, 1, 1)) != 0)
                        dbReportDataStoreCallback.SetValue(ReportRow.OffenerPosten.FaelligDatumZeitUTC.ToLocalTime().ToString(dbDateTimeFormat));
                    else
                    {
                        DueDate = ReportRow.OffenerPosten.ValutaDatumZeitUTC;
                        dbReportDataStoreCallback.SetValue(DueDate.AddDays(ReportRow.OffenerPosten.TageNetto).ToLocalTime().ToString(dbDateTimeFormat));
                    }
                    break;
            }
        }

        /// <summary>
        /// Parameter 0 writes the gross amount and 1 the open amount after any payment-run share,
        /// each in FW for FW OPs and in LW otherwise. The written value is also returned; other
        /// parameters write nothing and return 0.
        /// </summary>
        private static decimal HandleBetrag(string parameter, OffenerPosten OffenerPosten, ReportOptions ReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            switch (Convert.ToInt32(parameter))
            {
                case 0: // Original
                    dbReportDataStoreCallback.SetValue(OffenerPosten.IstFremdwaehrungsOP ?
                        OffenerPosten.BruttoBetragFremdwaehrung :
                        OffenerPosten.BruttoBetragLeitwaehrung);

                    if (OffenerPosten.IstFremdwaehrungsOP)
                        return OffenerPosten.BruttoBetragFremdwaehrung;
                    else
                        return OffenerPosten.BruttoBetragLeitwaehrung;

                case 1: // offen
                    decimal OP_LW = 0.0M;
                    decimal OP_FW = 0.0M;

                    if (ReportOptions.UseOpSaldoNachStichdatum)
                    {
                        OP_LW = OffenerPosten.SaldoLwByDate;
                        OP_FW = OffenerPosten.SaldoFwByDate;
                    }
                    else
                    {
                        OP_LW = OffenerPosten.BruttoSaldoLeitwaehrung;
                        OP_FW = OffenerPosten.BruttoSaldoFremdwaehrung;
                    }

                    // Same payment-run deduction as in CumulateTotal, applied to both currencies
                    // before one is picked.
                    if (OffenerPosten.ZahlungslaufNummer > 0 && !ReportOptions.MitOPInZahlungslauf)
                    {
                        decimal current_Skonto = OffenerPosten.LzBetrag + OffenerPosten.LzSkonto;
                        if (OffenerPosten.IstFremdwaehrungsOP &&
                            OffenerPosten.BruttoBetragFremdwaehrung != 0)
                        {
                            OP_FW -= current_Skonto;
                            OP_LW -= current_Skonto.MulDiv(
                                OffenerPosten.BruttoBetragLeitwaehrung,
                                OffenerPosten.BruttoBetragFremdwaehrung);
                        }
                        else
                            OP_LW -= current_Skonto;
                    }

                    dbReportDataStoreCallback.SetValue((OffenerPosten.IstFremdwaehrungsOP) ?
                        OP_FW :
                        OP_LW);

                    if (OffenerPosten.IstFremdwaehrungsOP)
                        return OP_FW;
                    else
                        return OP_LW;
            }

            return 0;
        }

        /// <summary>
        /// Maps the parameter to a counter: 2 PK rows so far, 3 and 9 RechCount, 4 GutCount, 5 all
        /// rows, 6 PKCount, 10 AktoCount; other values write nothing. It writes through the
        /// dbReportDataStoreCallback field, the same object ProcessData passes in.
        /// </summary>
        private void HandleZaehler(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            switch (Convert.ToInt32(parameter))
            {
                case 2:
                    this.dbReportDataStoreCallback.SetValue(this.PKPostenCount);
                    break;

                case 3:
                    this.dbReportDataStoreCallback.SetValue(this.RechCount);
                    break;

                case 4:
                    this.dbReportDataStoreCallback.SetValue(this.GutCount);
                    break;

                case 5:
                    this.dbReportDataStoreCallback.SetValue(this.PostenCount);
                    break;

                case 6:
                    this.dbReportDataStoreCallback.SetValue(this.PKCount);
                    break;

                case 9:
                    this.dbReportDataStoreCallback.SetValue(this.RechCount);
                    break;

                case 10:
                    this.dbReportDataStoreCallback.SetValue(this.AktoCount);
                    break;
            }
        }

        /// <summary>
        /// Writes one total per space-separated token, in token order; an empty parameter writes
        /// nothing. 0 and 3 write Rech plus Akto, 5 and 8 all three parts, 2 and 11 the PK totals,
        /// and 1 and 4 both OpenAmountGut. A double space yields an empty token, and
        /// Convert.ToInt32 throws FormatException on it.
        /// </summary>
        private void HandleTotal(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            if (String.IsNullOrEmpty(parameter))
                return;

            // Tokens without a case, such as 10 or 12 to 15, are parsed and write nothing.
            foreach (string current in parameter.Split(' '))
            {
                switch (Convert.ToInt32(current))
                {
                    case 0:
                        dbReportDataStoreCallback.SetValue(OpenAmountRech + OpenAmountAkto);
                        break;
                    case 1:
                        dbReportDataStoreCallback.SetValue(OpenAmountGut);
                        break;
                    case 2:
                        dbReportDataStoreCallback.SetValue(PkAmountOpen);
                        break;
                    case 3:
                        dbReportDataStoreCallback.SetValue(OpAmountRech + OpAmountAkto);
                        break;
                    case 4:
                        dbReportDataStoreCallback.SetValue(OpenAmountGut);
                        break;
                    case 5:
                        dbReportDataStoreCallback.SetValue(OpenAmountRech + OpenAmountGut + OpenAmountAkto);
                        break;
                    case 6:
                        dbReportDataStoreCallback.SetValue(OpenAmountRech);
                        break;
                    case 7:
                        dbReportDataStoreCallback.SetValue(OpAmountGut);
                        break;
                    case 8:
                        dbReportDataStoreCallback.SetValue(OpAmountRech + OpAmountGut + OpAmountAkto);
                        break;
                    case 9:
                        dbReportDataStoreCallback.SetValue(OpAmountAkto);
                        break;
                    case 11:
                        dbReportDataStoreCallback.SetValue(PkAmount);
                        break;

                    case 16:
                        dbReportDataStoreCallback.SetValue(OpenAmountRech);
                        break;
                    case 17:
                        dbReportDataStoreCallback.SetValue(OpenAmountAkto);
                        break;
                    case 18:
                        dbReportDataStoreCallback.SetValue(OpAmountRech);
                        break;
                    case 19:
                        dbReportDataStoreCallback.SetValue(OpAmountAkto);
                        break;
                }
            }
        }

        /// <summary>
        /// 0 writes OpSaldoLW and 1 writes OpenSaldoLW; both cover only OPs whose
        /// IstFremdwaehrungsOP is false.
        /// </summary>
        private void HandleTotalLW(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            switch (Convert.ToInt32(parameter))
            {
                case 0: dbReportDataStoreCallback.SetValue(this.OpSaldoLW); break;
                case 1: dbReportDataStoreCallback.SetValue(this.OpenSaldoLW); break;
            }
        }

        /// <summary>
        /// Single code, not a token list. 0 to 5 select Rech, 6 to 11 Gut, 12 to 17 Total() and 18
        /// to 23 Akto, each run in bucket order Past1, Past2, Past3, In1, In2, In3. Example: 9 is
        /// the Gut of the bucket ending at InFirstDate.
        /// </summary>
        private void HandleFaelligkeitTotalLW(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            switch (Convert.ToInt32(parameter))
            {
                case 0: dbReportDataStoreCallback.SetValue(this.PastFirstDateAmount.Rech); break;
                case 1: dbReportDataStoreCallback.SetValue(this.PastSecondDateAmount.Rech); break;
                case 2: dbReportDataStoreCallback.SetValue(this.PastThirdDateAmount.Rech); break;
                case 3: dbReportDataStoreCallback.SetValue(this.InFirstDateAmount.Rech); break;
                case 4: dbReportDataStoreCallback.SetValue(this.InSecondDateAmount.Rech); break;
                case 5: dbReportDataStoreCallback.SetValue(this.InThirdDateAmount.Rech); break;

                case 6: dbReportDataStoreCallback.SetValue(this.PastFirstDateAmount.Gut); break;
                case 7: dbReportDataStoreCallback.SetValue(this.PastSecondDateAmount.Gut); break;
                case 8: dbReportDataStoreCallback.SetValue(this.PastThirdDateAmount.Gut); break;
                case 9: dbReportDataStoreCallback.SetValue(this.InFirstDateAmount.Gut); break;
                case 10: dbReportDataStoreCallback.SetValue(this.InSecondDateAmount.Gut); break;
                case 11: dbReportDataStoreCallback.SetValue(this.InThirdDateAmount.Gut); break;

                case 12: dbReportDataStoreCallback.SetValue(this.PastFirstDateAmount.Total()); break;
                case 13: dbReportDataStoreCallback.SetValue(this.PastSecondDateAmount.Total()); break;
                case 14: dbReportDataStoreCallback.SetValue(this.PastThirdDateAmount.Total()); break;
                case 15: dbReportDataStoreCallback.SetValue(this.InFirstDateAmount.Total()); break;
                case 16: dbReportDataStoreCallback.SetValue(this.InSecondDateAmount.Total()); break;
                case 17: dbReportDataStoreCallback.SetValue(this.InThirdDateAmount.Total()); break;

                case 18: dbReportDataStoreCallback.SetValue(this.PastFirstDateAmount.Akto); break;
                case 19: dbReportDataStoreCallback.SetValue(this.PastSecondDateAmount.Akto); break;
                case 20: dbReportDataStoreCallback.SetValue(this.PastThirdDateAmount.Akto); break;
                case 21: dbReportDataStoreCallback.SetValue(this.InFirstDateAmount.Akto); break;
                case 22: dbReportDataStoreCallback.SetValue(this.InSecondDateAmount.Akto); break;
                case 23: dbReportDataStoreCallback.SetValue(this.InThirdDateAmount.Akto); break;
            }
        }

        /// <summary>
        /// Tokens 12 to 17 write the current PK's bucket saldi in the same bucket order; other
        /// tokens write nothing.
        /// </summary>
        private void HandleFaelligkeitTotal(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            if (String.IsNullOrEmpty(parameter))
                return;

            foreach (string current in parameter.Split(' '))
            {
                switch (Convert.ToInt32(current))
                {
                    case 12: dbReportDataStoreCallback.SetValue(PkSaldoPast1Date); break;
                    case 13: dbReportDataStoreCallback.SetValue(PkSaldoPast2Date); break;
                    case 14: dbReportDataStoreCallback.SetValue(PkSaldoPast3Date); break;
                    case 15: dbReportDataStoreCallback.SetValue(PkSaldoIn1Date); break;
                    case 16: dbReportDataStoreCallback.SetValue(PkSaldoIn2Date); break;
                    case 17: dbReportDataStoreCallback.SetValue(PkSaldoIn3Date); break;
                }
            }
        }

        /// <summary>
        /// Only token 2 writes, giving the LW-only open total SumRechJustLW + SumGutJustLW; other
        /// tokens are parsed and ignored.
        /// </summary>
        private void HandleFaelligkeitTotalSaldo(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            if (String.IsNullOrEmpty(parameter))
                return;

            foreach (string current in parameter.Split(' '))
            {
                switch (Convert.ToInt32(current))
                {
                    case 2: dbReportDataStoreCallback.SetValue(SumRechJustLW + SumGutJustLW); break;
                }
            }
        }

        /// <summary>
        /// Tokens 12 to 17 write each bucket's LW-only open saldo, R part plus G part, in the same
        /// bucket order.
        /// </summary>
        private void HandleFaelligkeitTotalSaldoGroup(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            if (String.IsNullOrEmpty(parameter))
                return;
            foreach (string current in parameter.Split(' '))
            {
                switch (Convert.ToInt32(current))
                {
                    case 12: dbReportDataStoreCallback.SetValue(Past1DateRJustLW + Past1DateGJustLW); break;
                    case 13: dbReportDataStoreCallback.SetValue(Past2DateRJustLW + Past2DateGJustLW); break;
                    case 14: dbReportDataStoreCallback.SetValue(Past3DateRJustLW + Past3DateGJustLW); break;
                    case 15: dbReportDataStoreCallback.SetValue(In1DateRJustLW + In1DateGJustLW); break;
                    case 16: dbReportDataStoreCallback.SetValue(In2DateRJustLW + In2DateGJustLW); break;
                    case 17: dbReportDataStoreCallback.SetValue(In3DateRJustLW + In3DateGJustLW); break;
                }
            }
        }

        /// <summary>
        /// Decides whether a settings block shows. Every case returns, so only the first token
        /// counts: 0 shows with the MitAusgeglichenenOPDatumVon filter, 2 with
        /// UseOpSaldoNachStichdatum, and anything else hides. An empty parameter means 0.
        /// </summary>
        private static ProcessDataResult HandleSettingOptions(string parameter, ReportOptions ReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            if (String.IsNullOrEmpty(parameter))
                parameter = "0";

            string[] sIteration = parameter.Split(' ');
            for (int i = 0; i < sIteration.Length; i++)
            {
                switch (Convert.ToInt32(sIteration[i]))
                {
                    case 0: // Datumsfilter
                        if (!ReportOptions.UseMitAusgeglichenenOPDatumVon)
                            return ProcessDataResult.FalseConditionalBlock;
                        return ProcessDataResult.Successful;

                    case 2: // Selektion am OP-Saldo nach Stichdatum
                        if (!ReportOptions.UseOpSaldoNachStichdatum)
                            return ProcessDataResult.FalseConditionalBlock;
                        return ProcessDataResult.Successful;
                    default:
                        return ProcessDataResult.FalseConditionalBlock;
                }
            }

            return ProcessDataResult.Successful;
        }

        /// <summary>
        /// Siehe Fibu 1040 (BuchListEinMehrWrg.QSUMME_ Z.87ff)
        /// </summary>
        protected decimal SumOfFwOpInPeriod(int periodNr, string CurrAbbr)
        {
            // Periods 1 to 6 map to the bucket lists in order Past1 to In3; any other period
            // returns 0. Otherwise it returns the OffenerBetrag summed for CurrAbbr in that
            // bucket, or 0 when no OP of that currency fell there.
            List<FWRecap> pTotals;

            switch (periodNr)
            {
                case 1:     //  bis 1.Grenze
                    pTotals = fwrekapPast1Date;
                    break;
                case 2:     // 1. bis 2. Grenze
                    pTotals = fwrekapPast2Date;
                    break;
                case 3:     // 2.bis 3. Grenze
                    pTotals = fwrekapPast3Date;
                    break;
                case 4:
                    pTotals = fwrekapIn1Date;
                    break;
                case 5:
                    pTotals = fwrekapIn2Date;
                    break;
                case 6:     // ab 3. Grenze
                    pTotals = fwrekapIn3Date;
                    break;
                default:
                    return 0.0M;
            }
            FWRecap pRecap = pTotals.Find(recap => recap.Currency == CurrAbbr);

            if (pRecap == null)
                return 0.0M;
            return pRecap.OffenerBetrag;
        }

        /// <summary>
        /// Answers FW recap codes for the row that RecapFWIdx points at. Before the first
        /// NextRecapFW and during tax rows, the block is hidden. Tokens are handled in order, and
        /// some return before the rest are read.
        /// </summary>
        private ProcessDataResult HandleFWRekapitulation(string parameter, Boolean bOffene)
        {
            if (this.RecapFWIdx <= 0)
                return ProcessDataResult.FalseConditionalBlock;

            if (recapTAXFlag)
                return ProcessDataResult.FalseConditionalBlock;

            if (String.IsNullOrEmpty(parameter))
                parameter = "0";

            foreach (string current in parameter.Split(' '))
            {
                switch (Convert.ToInt32(current))
                {
                    // 0 and 801 write nothing and move on to the next token.
                    case 0:         /* Data processed with DataStore.FirstData(); DataStore.NextData(); */
                    case 801:
                        break;
                    case 1:         /* Offene OPs im Zeitraum bis 1. Stichdatum */
                    case 2:         /* Offene OPs im Zeitraum 1. bis 2. Stichdatum */
                    case 3:         /* Offene OPs im Zeitraum bis Stichdatum */
                    case 4:         /* Offene OPs im Zeitraum bis 1. spaeteres Stichdatum */
                    case 5:         /* Offene OPs im Zeitraum bis 2. spaeteres Stichdatum */
                    case 6:         /* Offene OPs im Zeitraum ab 2. spaeteres Stichdatum */
                        // RecapFWIdx is between 1 and FWRecaps.Count here, because the guard above
                        // excludes 0 and NextRecapFW never passes the count. The first bucket
                        // token writes that currency's open amount and returns, so later tokens
                        // are skipped.
                        this.dbReportDataStoreCallback.SetValue(SumOfFwOpInPeriod(Convert.ToInt32(current), FWRecaps[RecapFWIdx - 1].Currency));
                        return ProcessDataResult.Successful;

                    case 812:
                        if (recapTAXFlag)
                            return ProcessDataResult.FalseConditionalBlock;

                        if (this.FWRecaps.Count > 0)
                            return ProcessDataResult.Successful;
                        return ProcessDataResult.FalseConditionalBlock;
                    case 814:
                        if (recapTAXFlag)
                            return ProcessDataResult.FalseConditionalBlock;

                        // True only on the last FW recap row; 812 above is true on every row while
                        // at least one FW recap exists.
                        if (this.RecapFWIdx == this.FWRecaps.Count)
                            return ProcessDataResult.Successful;
                        return ProcessDataResult.FalseConditionalBlock;

                    // idx is RecapFWIdx - 1; the Count check writes an empty string instead of
                    // indexing past the end.
                    case 820:
                        {
                            int idx = RecapFWIdx - 1;
                            if (this.FWRecaps.Count >= idx + 1)
                                this.dbReportDataStoreCallback.SetValue(FWRecaps[idx].Currency);
                            else
                                this.dbReportDataStoreCallback.SetValue(String.Empty);
                        }
                        break;

                    case 822:
                        {
                            int idx = RecapFWIdx - 1;
                            // bOffene picks the open FW amount over the gross FW Betrag; with no
                            // entry, 0 is written.
                            if (this.FWRecaps.Count >= idx + 1)
                                this.dbReportDataStoreCallback.SetValue((bOffene) ? FWRecaps[idx].OffenerBetrag : FWRecaps[idx].Betrag);
                            else
                                this.dbReportDataStoreCallback.SetValue(0.0M);
                        }
                        break;

                    case 823:
                        // Writes the number of distinct FW codes collected by CumulateTotal.
                        this.dbReportDataStoreCallback.SetValue(FWRecaps.Count);
                        break;
                    default:
                        this.dbReportDataStoreCallback.SetValue("@" + Convert.ToInt32(current));
                        break;
                }
            }
            return ProcessDataResult.Successful;
        }

        /// <summary>
        /// Writes fields of tax recap row RecapTAXIdx - 1: 0 TaxId, 1 Count, 2 net Betrag, 3
        /// SteuerBetrag, 4 their sum. Other tokens write "@" plus the number. Before the first tax
        /// row it writes nothing.
        /// </summary>
        private void HandleTAXRekapitulation(string parameter, Boolean bOffene)
        {
            if (this.RecapTAXIdx <= 0)
                return;

            if (String.IsNullOrEmpty(parameter))
                parameter = "0";

            foreach (string current in parameter.Split(' '))
            {
                switch (Convert.ToInt32(current))
                {
                    case 0:
                        this.dbReportDataStoreCallback.SetValue(TAXRecaps[RecapTAXIdx - 1].TaxId);
                        break;
                    case 1:
                        this.dbReportDataStoreCallback.SetValue(TAXRecaps[RecapTAXIdx - 1].Count);
                        break;
                    case 2:
                        this.dbReportDataStoreCallback.SetValue(TAXRecaps[RecapTAXIdx - 1].Betrag);
                        break;
                    case 3:
                        this.dbReportDataStoreCallback.SetValue(TAXRecaps[RecapTAXIdx - 1].SteuerBetrag);
                        break;
                    case 4:
                        this.dbReportDataStoreCallback.SetValue(TAXRecaps[RecapTAXIdx - 1].Betrag + TAXRecaps[RecapTAXIdx - 1].SteuerBetrag);
                        break;
                    default:
                        this.dbReportDataStoreCallback.SetValue("@" + Convert.ToInt32(current));
                        break;
                }
            }
        }

        /// <summary>
        /// Tokens 0 to 3 write iPastFirstDate, iPastSecondDate, iInFirstDate and iInSecondDate;
        /// others write "@" plus the number. An empty parameter means 0.
        /// </summary>
        private void HandleFaelligkeitAnzahlTage(string parameter)
        {
            if (String.IsNullOrEmpty(parameter))
                parameter = "0";
            foreach (string current in parameter.Split(' '))
            {
                switch (Convert.ToInt32(current))
                {
                    case 0: dbReportDataStoreCallback.SetValue(iPastFirstDate); break;
                    case 1: dbReportDataStoreCallback.SetValue(iPastSecondDate); break;
                    case 2: dbReportDataStoreCallback.SetValue(iInFirstDate); break;
                    case 3: dbReportDataStoreCallback.SetValue(iInSecondDate); break;
                    default: dbReportDataStoreCallback.SetValue("@" + Convert.ToInt32(current)); break;
                }
            }
        }

        /// <summary>
        /// Writes the row's open amount, in its own currency, when its due date falls into the
        /// bucket numbered by the parameter (0 to 5, in the same order as the Cumulate chain);
        /// otherwise nothing is written. The boundaries are read again from the options, while
        /// CurrentDate comes from the field.
        /// </summary>
        private void HandleFaelligkeitsbetrag(string parameter, OffenerPosten OffenerPosten)
        {
            decimal current = 0.0M;
            decimal current_FW = 0.0M;
            decimal current_LW = 0.0M;

            if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
            {
                current_FW = OffenerPosten.SaldoFwByDate;
                current_LW = OffenerPosten.SaldoLwByDate;
            }
            else
            {
                current_FW = OffenerPosten.BruttoSaldoFremdwaehrung;
                current_LW = OffenerPosten.BruttoSaldoLeitwaehrung;
            }

            // current takes the FW or LW saldo first, and LzBetrag plus LzSkonto is then
            // subtracted from it without the MulDiv conversion used in the Cumulate methods.
            if (OffenerPosten.IstFremdwaehrungsOP)
                current = current_FW;
            else
                current = current_LW;

            // Kommt in Zahlung mit ein, wird aber noch nicht reduziert
            if (!dbReport.OPListeReportOptions.MitOPInZahlungslauf &&
                OffenerPosten.ZahlungslaufNummer > 0)
                current -= OffenerPosten.LzBetrag + OffenerPosten.LzSkonto;

            DateTime PastFirstDate = dbReport.OPListeReportOptions.PastFirstCheckDate;
            DateTime PastSecondDate = dbReport.OPListeReportOptions.PastSecondCheckDate;

            DateTime InFirstDate = dbReport.OPListeReportOptions.InFirstCheckDate;
            DateTime InSecondDate = dbReport.OPListeReportOptions.InSecondCheckDate;

            DateTime DueDate;
            if (OffenerPosten.FaelligDatumZeitUTC.CompareTo(new DateTime(1970, 1, 1)) != 0)
                DueDate = OffenerPosten.FaelligDatumZeitUTC;
            else
                DueDate = CalcDate(OffenerPosten.ValutaDatumZeitUTC, OffenerPosten.TageNetto, true);

            // Example: parameter 2 writes only for an OP due after PastSecondDate and no later
            // than CurrentDate, the third bucket. A non-numeric parameter throws FormatException.
            int iParam = Convert.ToInt32(parameter);
            if (iParam == 0 && DueDate < PastFirstDate)
            {
                this.dbReportDataStoreCallback.SetValue(current);
            }
            else if (iParam == 1 && DueDate >= PastFirstDate && DueDate <= PastSecondDate)
            {
                this.dbReportDataStoreCallback.SetValue(current);
            }
            else if (iParam == 2 && DueDate > PastSecondDate && DueDate <= CurrentDate)
            {
                this.dbReportDataStoreCallback.SetValue(current);
            }
            else if (iParam == 3 && DueDate > CurrentDate && DueDate <= InFirstDate)
            {
                this.dbReportDataStoreCallback.SetValue(current);
            }
            else if (iParam == 4 && DueDate > InFirstDate && DueDate <= InSecondDate)
            {
                this.dbReportDataStoreCallback.SetValue(current);
            }
            else if (iParam == 5 && DueDate > InSecondDate)
            {
                this.dbReportDataStoreCallback.SetValue(current);
            }
        }
        #endregion IDbReportQueryDataStore Member
        #endregion Methodes
    }
    #endregion Datenlieferung
}
