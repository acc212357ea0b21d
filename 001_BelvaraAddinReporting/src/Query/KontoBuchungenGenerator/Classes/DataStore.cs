/*
 * Serves a template-driven report on account postings. The engine calls FirstData once and then
 * NextData repeatedly, stepping through the KontoInfo list and through each entry's report rows.
 * Between steps it calls ProcessData with a numeric code and a parameter string for each field or
 * conditional block. ProcessData either writes a value through the callback's SetValue or answers
 * a conditional with Successful, FalseConditionalBlock or InsertFormFeed. It reads the per-pass
 * flags that the stepping methods set, and the input collections and the callback must be assigned
 * before stepping begins.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Belvara.Business;
using Belvara.Business.Domain;
using Belvara.Business.Waehrung;
using Belvara.Components.Extension;
using Belvara.Components.Reporting;
using Belvara.DAL.Utility;

namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes {

  /// <summary>
  /// Cursor state, per-pass flags and settings all live in instance fields. FirstData, NextData and
  /// ProcessData therefore share them and must be called in the engine's order.
  /// </summary>
  public class DataStore : IDbReportQueryDataStore {

    #region Classes

    /// <summary>
    /// Column selectors for HandleTotalProbebilanz. Parameter tokens are parsed as integers and
    /// cast to this enum, so the numeric values have to match the template, not the declaration
    /// order. A number not listed here reaches the default branch and yields 0.
    /// </summary>
    private enum ProbebilanzTotalColumn {
      RohbilanzSollVortrag = 7,
      RohbilanzHabenVortrag = 8,
      NachtragSollUmsatz = 2,
      NachtragHabenUmsatz = 3,
      SchlussbilanzSollSaldo = 9,
      SchlussbilanzHabenSaldo = 10,
      SollVorjahr = 11,
      HabenVorjahr = 12,
      SollDifferenz = 13,
      HabenDifferenz = 14
    }

    /// <summary>
    /// Every code the template may send to ProcessData, keyed by the template's own numbers, so
    /// renumbering a member breaks the binding. Numbers not defined here are answered with
    /// UnknownProcessDataCode before the switch. Members named If_ are conditional blocks answered
    /// with a ProcessDataResult rather than a value.
    /// </summary>
    private enum ProcessDataCode {
      MandantName = 2,
      If_AufgabeUnbekannt12 = 12,
      If_AufgabeUnbekannt19 = 19, 
      AuswertungsdatumUnterdruecken = 20,
      KontoID = 50,
      BuchungDatum = 51,
      BuchungBelegNr = 52,
      ReportDatum = 54,
      Buchungscode = 56,
      BuchungKostenstelle = 57,
      BuchungGegenKonto = 58,
      BuchungText1 = 59,
      BuchungText2 = 60,
      BuchungBetragSoll = 62,
      BuchungBetragHaben = 63,
      FremdwaehrungKurs = 64,
      KontoWaehrungKuerzel = 65,
      KontoStartSaldoSaldoVortrag = 66,
      KontoSollTotal = 67,
      KontoHabenTotal = 68,
      BuchungSaldo = 69,
      LiesKontoErneut = 71,
      KontoInformationen = 73,
      KostenstelleInformationenSaldolisteTotale = 74,
      SaldolisteTotaleFW = 75,
      FremdwaehrungAmount = 78,
      BruttoBetrag = 79,
      If_ThisPassHasNoData = 80,
      If_NeuesKonto_InsertFormFeed = 81,
      If_KontoHasMoreBuchungen = 82,
      If_BuchungsTextHasNotTwoLines = 83,
      If_NotNeuesKontoAndNotNeueSeite = 85,
      If_NotLastLine = 88,
      If_NeuesKontoAndNoData = 90,
      If_LetzteDetailzeileKostenstelle = 92,
      If_MitSammelgruppen = 93,
      If_BuchungOrGegenKontoIsNotFremdwaehrung = 94,
      If_BuchungOrGegenKontoIsFremdwaehrung = 95,
      If_NotKontoRaffen = 96,
      If_KontoRaffen = 97,
      Code98 = 98,
      Code99 = 99,
      KontoNr = 101,
      KontoBezeichnungZeile1 = 102,
      KontoBezeichnungZeile2 = 103,
      Leitwaehrungsvortrag = 113,
      Fremdwaehrungsvortrag = 114,
      LWSollBetrag = 115,
      FWSollBetrag = 116,
      LWHabenBetrag = 117,
      FWHabenBetrag = 118,
      SaldoVorjahr = 119,
      BudgetBetrag = 120,
      LeitwaehrungsSaldo = 122,
      FremdwaehrungsSaldo = 123,
      LWSaldoSollSpalte = 124,
      LWSaldoHabenSpalte = 125,
      LWEroeffnungssaldoSollSpalte = 126,
      LWEroeffnungssaldoHabenSpalte = 127,
      SteuerkuerzelKontos = 128,
      VorjahrSollSpalte = 129,
      VorjahrHabenSpalte = 130,
      DiffVorjahrSollSpalte = 131,
      DiffVorjahrHabenSpalte = 132,
      KursDiffFWKonto = 136,
      KursDiffKonto = 137,
      KursFWKursDiffVierStellenKomma = 138,
      FremdwaehrungsKuerzelKursdifferenzkonto = 139,
      Waehrungskuerzel = 143,
      WaehrungskursText = 144,
      Steuer = 150,
      JournalzeilenNummer = 151,
      BuchungscodeWriteRP = 152,
      Total = 153,
      TextGerafft = 170,
      DatumGerafft = 172,
      TotalKstAuswertung = 400,
      If_KeineFremdwaehrung = 370,
      If_KontoBezeichnungZeile2NotEmpty = 372,
    } 

    #endregion

    #region Members
    
    /// <summary>
    /// Custom format for the rate written by code 138: always four decimal places, e.g. a rate of
    /// 1.5 is written as 1.5000 in a culture that uses a dot.
    /// </summary>
    private const string VIER_STELLEN_KOMMA = "0.0000";

    /// <summary>
    /// Written instead of an amount whenever IstKontoSaldoVersteckt says the balance must be
    /// hidden. Being static, it is shared by all instances.
    /// </summary>
    private static string platzhalterVersteckterSaldo = "###";

    // these codes will be ignored (will return 0)
    private readonly int[] ignore_codes = { 53, 86 }; 
    
    /// <summary>
    /// Owning report. It supplies the options, the settings (Einstellungen), the report name that
    /// selects how totals behave, and the WaehrungsRechner.
    /// </summary>
    private KontoBuchungenBase dbReport;

    /// <summary>
    /// Sink for every value ProcessData produces. The engine assigns it through the
    /// DbReportDataStoreCallback property, and the handlers call it without a null check.
    /// </summary>
    private IDbReportDataStoreCallback dbReportDataStoreCallback;

    /// <summary>
    /// Accounts in the order the run visits them; setting KontoInfos replaces it.
    /// </summary>
    private List<KontoInfo> kontoInfos;
    /// <summary>
    /// Starts at -1, so no account is current until FirstData selects index 0.
    /// </summary>
    private int indexOfCurrentKontoInfo = -1;
    /// <summary>
    /// Counter-accounts keyed by account ID. They decide whether a posting touches a
    /// foreign-currency account and which currency code a row rate refers to.
    /// </summary>
    private Dictionary<string, Konto> gegenKontoInfos;
    /// <summary>
    /// Plan entries searched by account ID in HandleBudgetTerminiert to find the budget figure for
    /// code 120.
    /// </summary>
    private List<KontenplanEintrag> kostenstellenBudgetDaten;
    // Für KST-Auswertung
    private List<KontenplanEintrag> hauptKontenplanEintraege;
    /// <summary>
    /// All postings that HandleTotalKstAuswertung sums. It filters them by the current row's
    /// account, counter-account, side and reported period.
    /// </summary>
    private List<Buchung> buchungen;

    /// <summary>
    /// The KontoInfo at indexOfCurrentKontoInfo. Nearly every ProcessData code dereferences it, so
    /// ProcessData can only run after FirstData has returned true.
    /// </summary>
    private KontoInfo currentKontoInfo;

    /// <summary>
    /// Set by code 74 in reports other than Saldoliste and Probebilanz, and cleared by FirstData
    /// and NextData. While set in a pass, code 102 writes the counter-account's name instead of the
    /// current account's name.
    /// </summary>
    private bool zeigeKostenstelleInformationen;

    /// <summary>
    /// True in the pass that starts an account. SetNewKontoInfo raises it and NextData lowers it
    /// when staying on the same account; conditionals 81, 85 and 90 read it.
    /// </summary>
    private bool newKontoFlag;
    /// <summary>
    /// True only in the pass begun by FirstData. It keeps code 81 from asking for a form feed
    /// before the first account.
    /// </summary>
    private bool firstDataFlag;
    /// <summary>
    /// Raised when the current account has no further row. The next NextData then switches to the
    /// following account, and conditional 82 answers Successful while it is set.
    /// </summary>
    private bool thisPassHasNoBuchungenFlag;
    /// <summary>
    /// When the engine sets this, every NextData switches account. Each account then gets a single
    /// pass, on its first row.
    /// </summary>
    private bool showNoDetails;
    /// <summary>
    /// Raised and lowered together with thisPassHasNoBuchungenFlag in the stepping methods.
    /// Conditionals 80, 90 and 99, and the carried-forward choice in code 66, read it.
    /// </summary>
    private bool thisPassHasNoDataFlag;
    /// <summary>
    /// Raised by StartPage and lowered by the next NextData, so it marks the passes processed on a
    /// freshly started page.
    /// </summary>
    private bool newPageFlag;

    /// <summary>
    /// Copied from the report options once in the constructor; later changes to the options are not
    /// seen.
    /// </summary>
    private bool neueSeiteProKonto;
    /// <summary>
    /// Decides the answers of conditionals 96 and 97. A value other than the three handled there
    /// makes those codes log an error and throw.
    /// </summary>
    private KontenRaffen kontenRaffen;
    /// <summary>
    /// When true, name lines come from the alternative designation for accounts that have one.
    /// Codes 102, 103 and 372 read it.
    /// </summary>
    private bool alternativeKontobezeichnung;
    private KontoBuchungenBase.WorkDataTypes workDataType;

    /// <summary>
    /// These three are filled in FirstData, not in the constructor. Every amount, format and
    /// conversion in ProcessData relies on them, which is another reason ProcessData must follow
    /// FirstData.
    /// </summary>
    private string leitwaehrungKuerzel;
    private ZahlenFormat zahlenFormat;
    private WaehrungsRechner waehrungsRechner;
    #endregion Members

    /// <summary>
    /// Captures the page-per-account, condensing and alternative-name options once. Then, if
    /// conversion into another currency is requested, it writes the chosen rate into the
    /// calculator's currency before any data is read.
    /// </summary>
    public DataStore(KontoBuchungenBase dbReport) {

      this.dbReport = dbReport;
      this.neueSeiteProKonto = this.dbReport.KontoBuchungenReportOptions.NeueSeiteProKonto;
      this.kontenRaffen = this.dbReport.KontoBuchungenReportOptions.KontenRaffen;
      this.alternativeKontobezeichnung = this.dbReport.KontoBuchungenReportOptions.AlternativeKontobezeichnung;
      this.workDataType = dbReport.WorkDataType;

      // Runs last because it reads the same report options and changes the calculator that later
      // conversions use.
      SetUmrechnungsWaehrung();
    }

    #region Properties

    /// <summary>
    /// Defines the accounts the run walks. It must be set before FirstData, which reads its Count
    /// through SetNewKontoInfo.
    /// </summary>
    public List<KontoInfo> KontoInfos {
      get { return this.kontoInfos; }
      set { this.kontoInfos = value; }
    }

    public Dictionary<string, Konto> GegenKontoInfos {
      set { this.gegenKontoInfos = value; }
    }

    public List<KontenplanEintrag> KostenstellenBudgetDaten {
      set { this.kostenstellenBudgetDaten = value; }
    }
    public List<KontenplanEintrag> HauptKontenplanEintraege {
      set { this.hauptKontenplanEintraege = value; }
    }
    public List<Buchung> Buchungen {
      set { this.buchungen = value; }
    }
    #endregion

    #region IDbReportDataStore Members

    /// <summary>
    /// Identifies this store as a query data store, matching ToQueryDataStore, which returns the
    /// instance itself.
    /// </summary>
    public DbReportDataStoreType ReportDataStoreType {
      get { return DbReportDataStoreType.QueryDataStore; }
    }

    public IDbReport DbReport {
      get { return this.dbReport; }
    }

    public IDbReportQueryDataStore ToQueryDataStore() {
      return this;
    }

    /// <summary>
    /// Only the query form exists; asking for the file form throws NotImplementedException.
    /// </summary>
    public IDbReportFileDataStore ToFileDataStore() {
      throw new NotImplementedException();
    }
    #endregion

    #region IDbReportQueryDataStore Members

    /// <summary>
    /// Write-only switch from the engine. When true, NextData moves to the next account on every
    /// call.
    /// </summary>
    public bool ShowNoDetails {
      set { this.showNoDetails = value; }
    }

    public IDbReportDataStoreCallback DbReportDataStoreCallback {
      get { return this.dbReportDataStoreCallback; }
      set { this.dbReportDataStoreCallback = value; }
    }

    /// <summary>
    /// Marks the following passes as being on a new page until the next NextData. Code 66 uses this
    /// to print the carried-forward balance, and conditional 85 reads it.
    /// </summary>
    public void StartPage() {
      this.newPageFlag = true;
    }

    /// <summary>
    /// Nothing to do at the end of a page; NextData resets the page flag instead.
    /// </summary>
    public void EndPage() {
    }

    /// <summary>
    /// Starts a run: it loads currency and number settings, selects the first account and positions
    /// it on its first row. It returns false only for an empty account list, so the engine gets no
    /// pass at all.
    /// </summary>
    public bool FirstData() {

      // Read here rather than in the constructor, so they reflect the settings at the moment the
      // run starts.
      this.leitwaehrungKuerzel = this.dbReport.Einstellungen.LeitwaehrungKuerzel;
      this.zahlenFormat = new ZahlenFormat(this.dbReport.Einstellungen);
      this.waehrungsRechner = this.dbReport.WaehrungsRechner;
      // The cost-centre redirection of code 102 must never leak from a previous run or pass.
      this.zeigeKostenstelleInformationen = false;

      // Index 0 fails only when kontoInfos is empty.
      if (!SetNewKontoInfo(0))
        return false;

      this.firstDataFlag = true;

      // An account without rows still yields one pass. Both no-data flags are raised, so the
      // header-level codes can render and the next NextData advances to the next account.
      if (this.currentKontoInfo.HasReportRows) {
        this.currentKontoInfo.MoveNextReportRow();
        this.thisPassHasNoBuchungenFlag = false;
        this.thisPassHasNoDataFlag = false;
      }
      else {
        this.thisPassHasNoBuchungenFlag = true;
        this.thisPassHasNoDataFlag = true;
      }
      return true;
    }

    /// <summary>
    /// Advances one pass and returns false only when moving past the last account. Example: an
    /// account with two rows gives a pass on row 1 (from FirstData), then a pass on row 2, then a
    /// closing pass with both flags raised; the call after that switches account.
    /// </summary>
    public bool NextData() {

      // Reset flags/values
      this.firstDataFlag = false;
      // The page flag lives for one pass only; StartPage raises it again when the engine starts
      // another page.
      this.newPageFlag = false;
      this.zeigeKostenstelleInformationen = false;

      // check to see whether to move to a new konto
      bool moveToNewKonto = (this.thisPassHasNoBuchungenFlag || this.showNoDetails);

      // A switch happens after a closing pass, or on every call when details are suppressed.
      if (moveToNewKonto) {
        this.thisPassHasNoBuchungenFlag = false;
        this.thisPassHasNoDataFlag = false;

        // Past the last account SetNewKontoInfo changes nothing and the run ends. currentKontoInfo
        // keeps pointing at the last account.
        if (!SetNewKontoInfo(this.indexOfCurrentKontoInfo+1)) {
          return false;
        }
        // Already raised by SetNewKontoInfo; it stays true for this whole pass so conditionals 81,
        // 85 and 90 see a new account.
        this.newKontoFlag = true;

        // SetNewKontoInfo only rewinds the iterator, so the first row has to be selected
        // explicitly here.
        if (this.currentKontoInfo.HasReportRows) {
          this.currentKontoInfo.MoveNextReportRow();
        }
        else {
          this.thisPassHasNoBuchungenFlag = true;
          this.thisPassHasNoDataFlag = true;
        }
      }
      else {
        this.newKontoFlag = false;

        // When no row follows, the current row stays in place and both flags go up. This closing
        // pass renders block 82, and the call after it switches account.
        if (this.currentKontoInfo.HasMoreRportRows) {
          this.currentKontoInfo.MoveNextReportRow();
        }
        else {
          this.thisPassHasNoBuchungenFlag = true;
          this.thisPassHasNoDataFlag = true;
        }
      }
      return true;
    }

    /// <summary>
    /// Resolves one template code for the current pass. Value codes call SetValue (or write nothing
    /// in some cases, e.g. when there is no current row) and return Successful. If_ codes return
    /// Successful to render their block or FalseConditionalBlock to skip it. The parameter selects
    /// a variant, and most handlers parse it with Convert.ToInt32, which throws on non-numeric
    /// text.
    /// </summary>
    public ProcessDataResult ProcessData(int code, string parameter) {

      // do nothing for these this special codes
      if (code == this.ignore_codes[0] || code == this.ignore_codes[1]) {
        // Codes 53 and 86 are tested before the enum check, so they succeed and write nothing even
        // though ProcessDataCode does not define them.
        return ProcessDataResult.Successful;
      }


      // make sure valid enumeration value
      if (!Enum.IsDefined(typeof(ProcessDataCode), code)) 
        return ProcessDataResult.UnknownProcessDataCode;
      
      switch ((ProcessDataCode)code) {

        // empty sections of the report, “If“ with no contents
        case ProcessDataCode.If_AufgabeUnbekannt12:
          // Codes 12 and 19 are defined in the enum, yet they get the same answer as an undefined
          // code.
          return ProcessDataResult.UnknownProcessDataCode;

        case ProcessDataCode.If_AufgabeUnbekannt19:
          return ProcessDataResult.UnknownProcessDataCode;

        // fetches the mandant, from the Mandant table
        case ProcessDataCode.MandantName:
          this.dbReportDataStoreCallback.SetValue(dbReport.Einstellungen.MandantName);
          break;

        // Set/unset auswertungsdatum
        case ProcessDataCode.AuswertungsdatumUnterdruecken:
          // Unless the setting suppresses it, the evaluation time is written as the current
          // culture's short date, " / ", and its short time. When suppressed, nothing is written.
          if (!dbReport.Einstellungen.AuswertungsdatumUnterdruecken) {
            String format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            string text = DateTime.Now.ToLocalTime().ToString(format) + " / ";
            format = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            text = text + DateTime.Now.ToLocalTime().ToString(format);
            this.dbReportDataStoreCallback.SetValue(text);
          }
          break;

        // fetch the buchung date by processing parameter value
        case ProcessDataCode.BuchungDatum:
          // Row-based codes write nothing when HasCurrentReportRow is false.
          if (this.currentKontoInfo.HasCurrentReportRow) {
            HandleBuchungDatum(parameter, this.currentKontoInfo.CurrentReportRow, this.dbReportDataStoreCallback);
          }
          break;

        // fetch the beleg number by processing parameter value
        case ProcessDataCode.BuchungBelegNr:
          if (this.currentKontoInfo.HasCurrentReportRow) {
            HandleBuchungBelegNr(parameter, this.currentKontoInfo.CurrentReportRow, this.dbReportDataStoreCallback);
          }
          break;

        // fetch the report date by processing parameter value
        case ProcessDataCode.ReportDatum:
          // Parameter 0 writes the report's start date and any other value its end date. Each
          // falls back to the fiscal-year bound when the option is not set.
          HandleReportDatum(parameter, this.dbReport.KontoBuchungenReportOptions, this.dbReport.Einstellungen, this.dbReportDataStoreCallback);
          break;

        // Fetch the booking code
        case ProcessDataCode.Buchungscode:
        // Both booking-code variants write the same value. A condensed (Gerafft) row stands for
        // several postings, so it gets an empty string.
        case ProcessDataCode.BuchungscodeWriteRP:
          if (this.currentKontoInfo.HasCurrentReportRow) {
            if (!this.currentKontoInfo.CurrentReportRow.Gerafft) {
              this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.CurrentReportRow.Buchung.Code);
            }
            else
              this.dbReportDataStoreCallback.SetValue(String.Empty);

          }
          break;

        // Cost Center
        case ProcessDataCode.BuchungKostenstelle:

          if (this.currentKontoInfo.HasCurrentReportRow) {
            if (!this.currentKontoInfo.CurrentReportRow.Gerafft) {
              // For single postings the cost centre is read from the row aggregate, not from the
              // posting.
              this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.CurrentReportRow.BuchungAggregat.kostenstelle);
            }
            else
              this.dbReportDataStoreCallback.SetValue(String.Empty);
          }
          break;

        // Counter Account
        case ProcessDataCode.BuchungGegenKonto:

          if (this.currentKontoInfo.HasCurrentReportRow) {
            if (!this.currentKontoInfo.CurrentReportRow.Gerafft) {
              // A condensed row has no single posting, so the counter-account comes from its
              // aggregate instead.
              this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.CurrentReportRow.Buchung.GegenKontoID);
            }
            else
              this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.CurrentReportRow.BuchungAggregat.GegenKontoID);
          }
          break;

        case ProcessDataCode.If_MitSammelgruppen:

          // Block 93 renders only when the report options ask for posting details.
          if (this.dbReport.KontoBuchungenReportOptions.MitBuchungsdetail) {
            return ProcessDataResult.Successful;
          }
          else
            return ProcessDataResult.FalseConditionalBlock;

        case ProcessDataCode.If_LetzteDetailzeileKostenstelle:

          // True on the row that ends a run of rows sharing one counter-account; see
          // IstLetzteDetailZeileKostenstellenauswertung.
          if (IstLetzteDetailZeileKostenstellenauswertung()) {
            return ProcessDataResult.Successful;
          }
          else
            return ProcessDataResult.FalseConditionalBlock;

        case ProcessDataCode.LiesKontoErneut:
          // Code 71 only writes an empty string and does not move the cursor.
          this.dbReportDataStoreCallback.SetValue(String.Empty);
          break;

        case ProcessDataCode.KontoInformationen:
          this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.Konto.BezeichnungOhneZeilenumbruch);
          break;

        case ProcessDataCode.KostenstelleInformationenSaldolisteTotale: {

            // For Saldoliste, the total over all accounts is converted from the Leitwaehrung into
            // the report currency at the current account's aggregate booking date, then written.
            if (this.dbReport.ReportName == KontoBuchungenBase.KontoBuchungenReportSaldoliste) {
              Decimal dec;
              Decimal decTotalSaldoliste = HandleTotalSaldoliste(
                parameter,
                this.dbReportDataStoreCallback);

              this.waehrungsRechner.UmrechnenMitEuroHandling(
                decTotalSaldoliste,
                this.leitwaehrungKuerzel,
                this.dbReport.KontoBuchungenReportOptions.CurrencyCode,
                this.currentKontoInfo.aggregat.buchungsDatum,
                out dec);

              this.dbReportDataStoreCallback.SetValue(dec);
            }
            else
            if (this.dbReport.ReportName == KontoBuchungenBase.KontoBuchungenReportProbebilanz) {
              Decimal decTotalProbebilanz;
              Decimal decTotalProbebilanz1;
              decTotalProbebilanz1 = HandleTotalProbebilanz(
                parameter,
                this.dbReportDataStoreCallback);

              this.waehrungsRechner.UmrechnenMitEuroHandling(
                decTotalProbebilanz1,
                this.leitwaehrungKuerzel,
                this.dbReport.KontoBuchungenReportOptions.CurrencyCode,
                this.currentKontoInfo.aggregat.buchungsDatum,
                out decTotalProbebilanz);

              this.dbReportDataStoreCallback.SetValue(decTotalProbebilanz);


            }
            else
              this.zeigeKostenstelleInformationen = true;
            break;
          }

        case ProcessDataCode.SaldolisteTotaleFW: {

            // Foreign-currency totals are written unconverted, and only in the Saldoliste report;
            // other reports get no value.
            if (this.dbReport.ReportName == KontoBuchungenBase.KontoBuchungenReportSaldoliste) {

              Decimal decTotalSaldolisteFW = HandleTotalSaldolisteFW(
                parameter,
                this.dbReportDataStoreCallback);

              this.dbReportDataStoreCallback.SetValue(decTotalSaldolisteFW);
            }
            break;
          }


        // Fremd: (Betrag in Fremdwaehrung)
        case ProcessDataCode.FremdwaehrungAmount: {

            // The number read from the parameter by ProcessDataHelper.GetParamPart chooses the
            // amount. 0 gives the gross in Leitwaehrung and 1 the foreign gross. 2 gives the
            // foreign gross for foreign-currency postings and otherwise the Leitwaehrung gross.
            // Any other number gives the Leitwaehrung gross for foreign-currency postings and
            // writes nothing otherwise.
            int numOfParameter = ProcessDataHelper.GetParamPart(0, parameter);;

            Decimal komplett = 0;

            if (numOfParameter == 0)
              komplett = this.currentKontoInfo.CurrentReportRow.Buchung.BruttoBetragLeitwaehrung;
            else if (numOfParameter == 1)
              komplett = this.currentKontoInfo.CurrentReportRow.Buchung.BruttoBetragFremdwaehrung;
            else if (numOfParameter == 2) {
              if (this.currentKontoInfo.CurrentReportRow.Buchung.IstFremdwaehrungsBuchung) {
                komplett = this.currentKontoInfo.CurrentReportRow.Buchung.BruttoBetragFremdwaehrung;
              }
              else {
                komplett = this.currentKontoInfo.CurrentReportRow.Buchung.BruttoBetragLeitwaehrung;
              }

            }
            else {
              if (this.currentKontoInfo.CurrentReportRow.Buchung.IstFremdwaehrungsBuchung) {
                komplett = this.currentKontoInfo.CurrentReportRow.Buchung.BruttoBetragLeitwaehrung;
              }
              else
                break;
            }
            DbReportDataStoreCallback.SetValue(komplett);
            break;
          }

        case ProcessDataCode.BuchungText1: {

            if (this.currentKontoInfo.HasCurrentReportRow) {
              HandleBuchungText1(parameter, this.currentKontoInfo.CurrentReportRow, this.dbReportDataStoreCallback);
            }
            break;
          }

        case ProcessDataCode.BuchungText2:

          if (this.currentKontoInfo.HasCurrentReportRow) {

            // Code 60 doubles as a condition: an empty second text line or a condensed row skips
            // the block, otherwise the line is written.
            if (!this.currentKontoInfo.CurrentReportRow.Gerafft) {
              string textZeile2 = this.currentKontoInfo.CurrentReportRow.Buchung.BuchungsTextZeile2;

              if (String.IsNullOrEmpty(textZeile2))
                return ProcessDataResult.FalseConditionalBlock;
              else
                this.dbReportDataStoreCallback.SetValue(textZeile2);
            }
            else {
              return ProcessDataResult.FalseConditionalBlock;
            }

          }
          break;

        case ProcessDataCode.BuchungBetragSoll:
        case ProcessDataCode.BuchungBetragHaben: {

            if (this.currentKontoInfo.HasCurrentReportRow) {

              if (!this.currentKontoInfo.CurrentReportRow.Gerafft) {

                // The Soll code renders only on Soll postings and the Haben code only on Haben
                // postings, so a single posting fills just the column of its own side.
                if ((ProcessDataCode.BuchungBetragSoll == (ProcessDataCode)code && this.currentKontoInfo.CurrentReportRow.Buchung.IstSollBuchung) ||
                    (ProcessDataCode.BuchungBetragHaben == (ProcessDataCode)code && !this.currentKontoInfo.CurrentReportRow.Buchung.IstSollBuchung)) {

                  bool haben = (ProcessDataCode.BuchungBetragHaben == (ProcessDataCode)code);

                  HandleBuchungBetrag(parameter, this.currentKontoInfo.CurrentReportRow, this.currentKontoInfo.Konto, haben, this.dbReportDataStoreCallback);
                }
                else
                  return ProcessDataResult.FalseConditionalBlock;

              }
              else {
                // A condensed row can carry both Soll and Haben totals, so both columns are
                // written without the side check.
                bool haben = (ProcessDataCode.BuchungBetragHaben == (ProcessDataCode)code);
                HandleBuchungBetrag(parameter, this.currentKontoInfo.CurrentReportRow, this.currentKontoInfo.Konto, haben, this.dbReportDataStoreCallback);
              }

            }
            break;
          }

        case ProcessDataCode.FremdwaehrungKurs:

          if (this.currentKontoInfo.HasCurrentReportRow) {
            // The parameter picks the row, opening or closing rate, and HandleFremdwaehrungKurs
            // writes it as formatted text.
            HandleFremdwaehrungKurs(
              parameter,
              this.currentKontoInfo.CurrentReportRow,
              this.currentKontoInfo,
              this.gegenKontoInfos,
              this.waehrungsRechner,
              this.dbReport.KontoBuchungenReportOptions,
              this.dbReport.Einstellungen,
              this.leitwaehrungKuerzel,
              this.zahlenFormat,
              this.dbReportDataStoreCallback);
          }
          break;

        // Konto WaehrungKuerzel: KontenDB.Waehrungkuerzel
        case ProcessDataCode.KontoWaehrungKuerzel:

          // Accounts not kept in a foreign currency show the Leitwaehrung code.
          if (this.currentKontoInfo.Konto.IstFremdwaehrungsKonto)
            this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.Konto.FremdwaehrungKuerzel);
          else
            this.dbReportDataStoreCallback.SetValue(this.leitwaehrungKuerzel);
          break;

        // Saldovortrag - parameters og logic must be like: crystal version: P_KontoStartSaldoSaldoVortrag
        case ProcessDataCode.KontoStartSaldoSaldoVortrag:

          // A hidden balance takes precedence. On a continuation page of the same account, the
          // carried-forward amount is the balance of the last printed row: the previous row in a
          // normal pass, or the current row in the closing pass, where the cursor did not move.
          // Otherwise the account's opening balance is written.
          if (IstKontoSaldoVersteckt(this.currentKontoInfo.Konto, this.dbReport.KontoBuchungenReportOptions)) {
            this.dbReportDataStoreCallback.SetValue(platzhalterVersteckterSaldo); // Show the best abstraction
          }
          else
          if (!this.newKontoFlag && this.newPageFlag) {
            ReportRow referenzReportRow = null;

            if (!this.thisPassHasNoDataFlag) {
              referenzReportRow = this.currentKontoInfo.PreviousReportRow;
            }
            else {
              referenzReportRow = this.currentKontoInfo.CurrentReportRow;
            }

            HandleBuchungSaldo(parameter, referenzReportRow, this.currentKontoInfo.Konto, this.zahlenFormat, this.dbReport.Einstellungen.SaldiMitSollHabenDarstellung, this.dbReportDataStoreCallback);
          }
          else
            HandleKontoStartSaldo(parameter, this.currentKontoInfo, this.zahlenFormat, this.dbReport.Einstellungen.SaldiMitSollHabenDarstellung, this.dbReportDataStoreCallback);
          break;

        case ProcessDataCode.KontoSollTotal:
          // HandleKontoTotal returns the amount and this line writes it. For parameter 3 on a
          // non-foreign account, or an unknown number, the field therefore shows 0 rather than
          // nothing.
          this.dbReportDataStoreCallback.SetValue(HandleKontoTotal(parameter, true, this.currentKontoInfo, this.dbReportDataStoreCallback));
          break;

        case ProcessDataCode.KontoHabenTotal:
          this.dbReportDataStoreCallback.SetValue(HandleKontoTotal(parameter, false, this.currentKontoInfo, this.dbReportDataStoreCallback));
          break;

        // Konto Saldo for Buchung
        case ProcessDataCode.BuchungSaldo:

          if (this.currentKontoInfo.HasCurrentReportRow) {

            if (!this.currentKontoInfo.CurrentReportRow.Gerafft) {

              // For single postings the hidden-balance test uses the account from
              // FindReferenzKontoForSaldoVersteckt, which outside the Kontoblatt report is the
              // row's counter-account. If that account is not found, only the global options can
              // hide the balance. Condensed rows skip the test.
              if (IstKontoSaldoVersteckt(FindReferenzKontoForSaldoVersteckt(this.currentKontoInfo, this.thisPassHasNoDataFlag), dbReport.KontoBuchungenReportOptions)) {
                this.dbReportDataStoreCallback.SetValue(platzhalterVersteckterSaldo); // Show the best abstraction
              }
              else
                HandleBuchungSaldo(parameter, this.currentKontoInfo.CurrentReportRow, this.currentKontoInfo.Konto, this.zahlenFormat, this.dbReport.Einstellungen.SaldiMitSollHabenDarstellung, this.dbReportDataStoreCallback);
            }
            else {
              HandleBuchungSaldo(parameter, this.currentKontoInfo.CurrentReportRow, this.currentKontoInfo.Konto, this.zahlenFormat, this.dbReport.Einstellungen.SaldiMitSollHabenDarstellung, this.dbReportDataStoreCallback);
            }
          }
          break;

        case ProcessDataCode.BruttoBetrag:

          if (this.currentKontoInfo.HasCurrentReportRow) {
            HandleBruttoBetrag(parameter, this.currentKontoInfo.Konto, this.currentKontoInfo.CurrentReportRow, this.dbReport.KontoBuchungenReportOptions, this.dbReportDataStoreCallback);
          }
          break;

        case ProcessDataCode.If_ThisPassHasNoData:

          // Block 80 is skipped in a pass without data and rendered otherwise.
          if (this.thisPassHasNoDataFlag)
            return ProcessDataResult.FalseConditionalBlock;
          else
            return ProcessDataResult.Successful;

        case ProcessDataCode.If_NeuesKonto_InsertFormFeed:

          // Block 81 belongs to new accounts only. With page-per-account enabled, every account
          // after the first asks the engine for a form feed; the first account renders normally
          // because firstDataFlag is still set.
          if (this.newKontoFlag) {
            if (this.neueSeiteProKonto && !firstDataFlag) {
              return ProcessDataResult.InsertFormFeed;
            }
            else
              return ProcessDataResult.Successful;
          }
          else
            return ProcessDataResult.FalseConditionalBlock;

        case ProcessDataCode.If_KontoHasMoreBuchungen:

          // Block 82 renders only in the closing pass of an account, after its last row.
          if (this.thisPassHasNoBuchungenFlag)
            return ProcessDataResult.Successful;
          else
            return ProcessDataResult.FalseConditionalBlock;

        case ProcessDataCode.If_BuchungsTextHasNotTwoLines:

          // Block 83 renders only for a single posting whose second text line is not empty.
          // Condensed rows and passes without a row skip it.
          if (this.currentKontoInfo.HasCurrentReportRow) {

            if (!this.currentKontoInfo.CurrentReportRow.Gerafft) {
              if (String.IsNullOrEmpty(this.currentKontoInfo.CurrentReportRow.Buchung.BuchungsTextZeile2))
                return ProcessDataResult.FalseConditionalBlock;
              else
                return ProcessDataResult.Successful;
            }
            else
              return ProcessDataResult.FalseConditionalBlock;
          }
          else
            return ProcessDataResult.FalseConditionalBlock;

        case ProcessDataCode.If_NotNeuesKontoAndNotNeueSeite:

          // Block 85 renders in the first pass of an account or of a page and is skipped in every
          // other pass.
          if (this.newKontoFlag || this.newPageFlag)
            return ProcessDataResult.Successful;
          else
            return ProcessDataResult.FalseConditionalBlock;

        case ProcessDataCode.If_NotLastLine:

          if (this.currentKontoInfo == this.KontoInfos.Last())
            return ProcessDataResult.FalseConditionalBlock;
          else
            return ProcessDataResult.FalseConditionalBlock;

        case ProcessDataCode.If_NeuesKontoAndNoData:

          // Block 90 is skipped only in the pass of an account that has no rows at all. Accounts
          // with rows, and their later passes, render it.
          if (this.newKontoFlag && this.thisPassHasNoDataFlag) {
            return ProcessDataResult.FalseConditionalBlock;
          }
          else
            return ProcessDataResult.Successful;

        // Fremd: (Bruttobetrag ist in Fremdwaehrung)
        case ProcessDataCode.If_BuchungOrGegenKontoIsNotFremdwaehrung:

          if (this.currentKontoInfo.HasCurrentReportRow) {

            if (!this.currentKontoInfo.CurrentReportRow.Gerafft) {
              // For single postings, block 94 renders when the posting or its counter-account is
              // in a foreign currency; for condensed rows the current account's currency decides.
              // Without a current row it is skipped.
              if (BuchungOrGegenKontoIsFremdwaehrung(this.currentKontoInfo.CurrentReportRow.Buchung, this.gegenKontoInfos))
                return ProcessDataResult.Successful;
              else
                return ProcessDataResult.FalseConditionalBlock;
            }
            else {
              if (this.currentKontoInfo.Konto.IstFremdwaehrungsKonto) {
                return ProcessDataResult.Successful;
              }
              else {
                return ProcessDataResult.FalseConditionalBlock;
              }
            }
          }
          else {
            return ProcessDataResult.FalseConditionalBlock;
          }

        case ProcessDataCode.If_BuchungOrGegenKontoIsFremdwaehrung:
          if (this.currentKontoInfo.HasCurrentReportRow) {

            if (!this.currentKontoInfo.CurrentReportRow.Gerafft) {
              // For rows, block 95 gives the opposite answer to block 94. Without a current row it
              // is skipped as well.
              if (BuchungOrGegenKontoIsFremdwaehrung(this.currentKontoInfo.CurrentReportRow.Buchung, this.gegenKontoInfos))
                return ProcessDataResult.FalseConditionalBlock;
              else
                return ProcessDataResult.Successful;
            }
            else {
              if (this.currentKontoInfo.Konto.IstFremdwaehrungsKonto) {
                return ProcessDataResult.FalseConditionalBlock;
              }
              else {
                return ProcessDataResult.Successful;
              }
            }
          }
          else {
            return ProcessDataResult.FalseConditionalBlock;
          }

        case ProcessDataCode.If_NotKontoRaffen:

          // Block 96 renders for accounts that are not condensed: always with NichtRaffen, never
          // with AlleKontenRaffen, and with MarkierteKontenRaffen only when the account's Raffen
          // flag is off.
          switch (kontenRaffen) {

            case KontenRaffen.NichtRaffen:
              return ProcessDataResult.Successful;

            case KontenRaffen.AlleKontenRaffen:
              return ProcessDataResult.FalseConditionalBlock;

            case KontenRaffen.MarkierteKontenRaffen:
              if (this.currentKontoInfo.Konto.Raffen)
                return ProcessDataResult.FalseConditionalBlock;
              else
                return ProcessDataResult.Successful;

            default:
              // Any other enum value is logged as an error and aborts the report with an
              // ApplicationException.
              string message = string.Format("Unsupported value for enumeration KontenRaffen: {0}", kontenRaffen.ToString());
              DravaLio.DravaLio.GetLogger(typeof(DataStore)).Error(message);
              throw new ApplicationException(message);
          }

        case ProcessDataCode.If_KontoRaffen:

          // Block 97 gives the complementary answer to block 96 for each of the three handled
          // values.
          switch (kontenRaffen) {

            case KontenRaffen.NichtRaffen:
              return ProcessDataResult.FalseConditionalBlock;

            case KontenRaffen.AlleKontenRaffen:
              return ProcessDataResult.Successful;

            case KontenRaffen.MarkierteKontenRaffen:
              if (this.currentKontoInfo.Konto.Raffen)
                return ProcessDataResult.Successful;
              else
                return ProcessDataResult.FalseConditionalBlock;

            default:
              string message = string.Format("Unsupported value for enumeration KontenRaffen: {0}", kontenRaffen.ToString());
              DravaLio.DravaLio.GetLogger(typeof(DataStore)).Error(message);
              throw new ApplicationException(message);
          }

        // IFJUMP_2
        case ProcessDataCode.Code98:
          // Code 98 always renders.
          return ProcessDataResult.Successful;

        case ProcessDataCode.Code99:

          // Code 99 answers like block 80: skipped when the pass has no data.
          if (this.thisPassHasNoDataFlag)
            return ProcessDataResult.FalseConditionalBlock;
          else
            return ProcessDataResult.Successful;

        case ProcessDataCode.KontoID:
        case ProcessDataCode.KontoNr:
          // Codes 50 and 101 both write the account ID.
          this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.Konto.KontoID);
          break;

        case ProcessDataCode.KontoBezeichnungZeile1:
          HandleKontoBezeichnung(this.dbReportDataStoreCallback);
          break;

        case ProcessDataCode.KontoBezeichnungZeile2: {

            // The alternative second line is used only when the option is on and the account has
            // an alternative designation. Code 372 applies the same choice to test whether the
            // line is empty.
            if (this.alternativeKontobezeichnung && this.currentKontoInfo.Konto.HatAlternativeBezeichnung) {
              this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.Konto.BezeichnungAlternativZeile2);
            }
            else
              this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.Konto.BezeichnungZeile2);

            break;
          }

        case ProcessDataCode.Leitwaehrungsvortrag: {

            if (IstKontoSaldoVersteckt(this.currentKontoInfo.Konto, dbReport.KontoBuchungenReportOptions)) {
              this.dbReportDataStoreCallback.SetValue(platzhalterVersteckterSaldo); // Show the best abstraction
            }
            else
              HandleKontoStartSaldo(parameter, this.currentKontoInfo, this.zahlenFormat, dbReport.Einstellungen.SaldiMitSollHabenDarstellung, this.dbReportDataStoreCallback);
            break;
          }

        // fetch amount starting balance (foreign currency)
        case ProcessDataCode.Fremdwaehrungsvortrag: {

            if (IstKontoSaldoVersteckt(this.currentKontoInfo.Konto, dbReport.KontoBuchungenReportOptions)) {
              this.dbReportDataStoreCallback.SetValue(platzhalterVersteckterSaldo); // Show the best abstraction
            }
            else
            if (this.currentKontoInfo.Konto.IstFremdwaehrungsKonto) {
              // Accounts not in a foreign currency leave this field empty.
              this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.aggregat.startSaldoFremdwaehrung);
            }
            break;
          }

        case ProcessDataCode.LWSollBetrag: {

            if (IstKontoSaldoVersteckt(this.currentKontoInfo.Konto, dbReport.KontoBuchungenReportOptions)) {
              this.dbReportDataStoreCallback.SetValue(platzhalterVersteckterSaldo); // Show the best abstraction
            }
            else {
              decimal currencyAmount;

              // The Soll total chosen by the parameter is converted from the Leitwaehrung into the
              // report currency at the aggregate booking date before writing.
              this.waehrungsRechner.UmrechnenMitEuroHandling(
                HandleKontoTotal(parameter, true, this.currentKontoInfo, this.dbReportDataStoreCallback),
                this.leitwaehrungKuerzel,
                this.dbReport.KontoBuchungenReportOptions.CurrencyCode,
                this.currentKontoInfo.aggregat.buchungsDatum,
                out currencyAmount);

              this.dbReportDataStoreCallback.SetValue(currencyAmount);
            }
            break;
          }

        case ProcessDataCode.FWSollBetrag:

          if (IstKontoSaldoVersteckt(this.currentKontoInfo.Konto, dbReport.KontoBuchungenReportOptions)) {
            this.dbReportDataStoreCallback.SetValue(platzhalterVersteckterSaldo); // Show the best abstraction
          }
          else
          if (this.currentKontoInfo.Konto.IstFremdwaehrungsKonto) {
            this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.aggregat.kontoTotalSollFremdwaehrung);
          }

          break;

        case ProcessDataCode.LWHabenBetrag: {

            if (IstKontoSaldoVersteckt(this.currentKontoInfo.Konto, dbReport.KontoBuchungenReportOptions)) {
              this.dbReportDataStoreCallback.SetValue(platzhalterVersteckterSaldo); // Show the best abstraction
            }
            else {
              decimal dec;

              // Mirrors code 115 with the Haben total.
              this.waehrungsRechner.UmrechnenMitEuroHandling(
                HandleKontoTotal(parameter, false, this.currentKontoInfo, this.dbReportDataStoreCallback),
                this.leitwaehrungKuerzel,
                this.dbReport.KontoBuchungenReportOptions.CurrencyCode,
                this.currentKontoInfo.aggregat.buchungsDatum,
                out dec);

              this.dbReportDataStoreCallback.SetValue(dec);
            }
            break;
          }

        case ProcessDataCode.FWHabenBetrag: {

            if (IstKontoSaldoVersteckt(this.currentKontoInfo.Konto, dbReport.KontoBuchungenReportOptions)) {
              this.dbReportDataStoreCallback.SetValue(platzhalterVersteckterSaldo); // Show the best abstraction
            }
            else
            if (this.currentKontoInfo.Konto.IstFremdwaehrungsKonto) {
              this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.aggregat.kontoTotalHabenFremdwaehrung);
            }

            break;
          }

        case ProcessDataCode.SaldoVorjahr: {
            if (IstKontoSaldoVersteckt(this.currentKontoInfo.Konto, dbReport.KontoBuchungenReportOptions)) {
              this.dbReportDataStoreCallback.SetValue(platzhalterVersteckterSaldo); // Show the best abstraction
            }
            else {
              // The previous-year balance is written in Leitwaehrung, without conversion.
              this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.Konto.SaldoVorjahrLeitwaehrung);
            }
            break;
          }

        case ProcessDataCode.BudgetBetrag:

          if (IstKontoSaldoVersteckt(this.currentKontoInfo.Konto, dbReport.KontoBuchungenReportOptions)) {
            this.dbReportDataStoreCallback.SetValue(platzhalterVersteckterSaldo); // Show the best abstraction
          }
          else {
            // The budget comes from the plan entry matching the account ID, or 0 when none
            // matches.
            decimal decBudgetTerminiert = this.HandleBudgetTerminiert();
            this.dbReportDataStoreCallback.SetValue(decBudgetTerminiert);
          }

          break;

        // Fetch net balance
        case ProcessDataCode.LeitwaehrungsSaldo: {

            if (IstKontoSaldoVersteckt(this.currentKontoInfo.Konto, dbReport.KontoBuchungenReportOptions)) {
              this.dbReportDataStoreCallback.SetValue(platzhalterVersteckterSaldo); // Show the best abstraction
            }
            else
            if (parameter == "1") { // Euro
              decimal dec2;
              this.waehrungsRechner.UmrechnenMitEuroHandling(this.currentKontoInfo.aggregat.nettoSaldoFremdwaehrung, this.currentKontoInfo.Konto.FremdwaehrungKuerzel, this.leitwaehrungKuerzel,
                                                             this.currentKontoInfo.aggregat.buchungsDatum, out dec2);
              this.dbReportDataStoreCallback.SetValue(dec2);
            }
            else {
              this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.aggregat.nettoSaldoLeitwaehrung);
            }
            break;
          }

        case ProcessDataCode.FremdwaehrungsSaldo: {

            if (IstKontoSaldoVersteckt(this.currentKontoInfo.Konto, dbReport.KontoBuchungenReportOptions)) {
              this.dbReportDataStoreCallback.SetValue(platzhalterVersteckterSaldo); // Show the best abstraction
            }
            else
            if (this.currentKontoInfo.Konto.IstFremdwaehrungsKonto) {
              this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.aggregat.nettoSaldoFremdwaehrung);
            }

            break;
          }

        case ProcessDataCode.LWSaldoSollSpalte: {
            // IstSollKonto is the column flag here; see PrintSollOrHaben for which value ends up
            // in which column.
            PrintSollOrHaben(this.currentKontoInfo.Konto.IstSollKonto, this.currentKontoInfo.Konto.SaldoLeitwaehrung);
            break;
          }

        case ProcessDataCode.LWSaldoHabenSpalte: {
            // Haben column: IstHabenKonto is passed as the flag, so a Haben account prints a zero
            // or positive balance as is.
            PrintSollOrHaben(this.currentKontoInfo.Konto.IstHabenKonto, this.currentKontoInfo.Konto.SaldoLeitwaehrung);
            break;
          }

        case ProcessDataCode.LWEroeffnungssaldoSollSpalte: {
            PrintSollOrHaben(this.currentKontoInfo.Konto.IstSollKonto, this.currentKontoInfo.Konto.SaldoVortragLeitwaehrung);
            break;
          }

        case ProcessDataCode.LWEroeffnungssaldoHabenSpalte: {
            PrintSollOrHaben(this.currentKontoInfo.Konto.IstHabenKonto, this.currentKontoInfo.Konto.SaldoVortragLeitwaehrung);
            break;
          }

        case ProcessDataCode.VorjahrSollSpalte: {
            PrintSollOrHaben(this.currentKontoInfo.Konto.IstSollKonto, this.currentKontoInfo.Konto.SaldoVorjahrLeitwaehrung);
            break;
          }

        case ProcessDataCode.VorjahrHabenSpalte: {
            PrintSollOrHaben(this.currentKontoInfo.Konto.IstHabenKonto, this.currentKontoInfo.Konto.SaldoVorjahrLeitwaehrung);
            break;
          }

        case ProcessDataCode.DiffVorjahrSollSpalte: {
            // The difference is stored on the Konto because the Probebilanz totals for columns 13
            // and 14 sum VorjahrSollDiff and VorjahrHabenDiff. Those sums depend on codes 131 and
            // 132 having run for each account first.
            this.currentKontoInfo.Konto.VorjahrSollDiff = this.currentKontoInfo.Konto.SaldoLeitwaehrung - this.currentKontoInfo.Konto.SaldoVorjahrLeitwaehrung;
            PrintSollOrHaben(this.currentKontoInfo.Konto.IstSollKonto, this.currentKontoInfo.Konto.VorjahrSollDiff);
            break;
          }

        case ProcessDataCode.DiffVorjahrHabenSpalte: {
            this.currentKontoInfo.Konto.VorjahrHabenDiff = this.currentKontoInfo.Konto.SaldoLeitwaehrung - this.currentKontoInfo.Konto.SaldoVorjahrLeitwaehrung;
            PrintSollOrHaben(this.currentKontoInfo.Konto.IstHabenKonto, this.currentKontoInfo.Konto.VorjahrHabenDiff); 
            break;
          }

        case ProcessDataCode.KursDiffFWKonto: {
            // See CalculateDiffKonto for the difference; the result passes through RundenIfNeeded
            // before being written.
            decimal value = CalculateDiffKonto();
            this.dbReportDataStoreCallback.SetValue(RundenIfNeeded(value));
            break;
          }

        case ProcessDataCode.KursDiffKonto:

          this.dbReportDataStoreCallback.SetValue(this.waehrungsRechner.Waehrung(this.currentKontoInfo.Konto.FremdwaehrungKuerzel).DifferenzKontoID);
          break;

        case ProcessDataCode.KursFWKursDiffVierStellenKomma:

          // The current rate of the account's currency, formatted with four decimals.
          this.dbReportDataStoreCallback.SetValue(this.waehrungsRechner.Waehrung(this.currentKontoInfo.Konto.FremdwaehrungKuerzel).Kurs.ToString(VIER_STELLEN_KOMMA));
          break;

        case ProcessDataCode.FremdwaehrungsKuerzelKursdifferenzkonto:

          // Only foreign-currency accounts write their currency code; others leave the field
          // empty.
          if (this.currentKontoInfo.Konto.IstFremdwaehrungsKonto)
            this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.Konto.FremdwaehrungKuerzel);
          break;

        // Fetch the currency code, valid for the complete report
        case ProcessDataCode.Waehrungskuerzel:

          this.dbReportDataStoreCallback.SetValue(this.dbReport.KontoBuchungenReportOptions.CurrencyCode);
          break;

        // Fetch the rate text, valid for the complete report
        case ProcessDataCode.WaehrungskursText:

          this.dbReportDataStoreCallback.SetValue(this.dbReport.KontoBuchungenReportOptions.CurrencyRateDescription);
          break;

        // Tax amount
        case ProcessDataCode.Steuer:

          if (this.currentKontoInfo.HasCurrentReportRow) {
            HandleSteuer(parameter, this.currentKontoInfo.Konto, this.currentKontoInfo.CurrentReportRow, this.dbReportDataStoreCallback);
          }
          // Tax, total and cost-centre codes return Successful even when nothing was written.
          return ProcessDataResult.Successful;

        case ProcessDataCode.JournalzeilenNummer:

          if (this.currentKontoInfo.HasCurrentReportRow) {
            if (!this.currentKontoInfo.CurrentReportRow.Gerafft) {
              // Journal line numbers of zero or below write nothing, while condensed rows write an
              // empty string.
              if (this.currentKontoInfo.CurrentReportRow.Buchung.JournalzeilenNummer > 0)
                this.dbReportDataStoreCallback.SetValue(this.currentKontoInfo.CurrentReportRow.Buchung.JournalzeilenNummer);
            }
            else
              this.dbReportDataStoreCallback.SetValue(String.Empty);

          }
          break;

        case ProcessDataCode.TotalKstAuswertung:

          if (this.currentKontoInfo.HasCurrentReportRow) {
            HandleTotalKstAuswertung(parameter, this.currentKontoInfo, this.dbReportDataStoreCallback);
          }
          return ProcessDataResult.Successful;

        case ProcessDataCode.Total:
          if (this.currentKontoInfo.HasCurrentReportRow) {
            HandleTotal(parameter, this.currentKontoInfo, this.dbReportDataStoreCallback);
          }
          return ProcessDataResult.Successful;

        case ProcessDataCode.TextGerafft:
          if (this.currentKontoInfo.HasCurrentReportRow) {
            // Codes 170 and 172 reuse the text and date handlers, which already branch on
            // condensed rows.
            HandleBuchungText1(parameter, this.currentKontoInfo.CurrentReportRow, this.dbReportDataStoreCallback);
          }
          break;

        case ProcessDataCode.DatumGerafft:
          if (this.currentKontoInfo.HasCurrentReportRow) {
            HandleBuchungDatum(parameter, this.currentKontoInfo.CurrentReportRow, this.dbReportDataStoreCallback);
          }
          break;

        case ProcessDataCode.If_KeineFremdwaehrung: {
            // Block 370 renders only for foreign-currency accounts.
            if (!this.currentKontoInfo.Konto.IstFremdwaehrungsKonto)
              return ProcessDataResult.FalseConditionalBlock;
            else
              return ProcessDataResult.Successful;
          }

        case ProcessDataCode.If_KontoBezeichnungZeile2NotEmpty: {
            string bezeichnungZeile2;
            if (this.alternativeKontobezeichnung && this.currentKontoInfo.Konto.HatAlternativeBezeichnung) {
              bezeichnungZeile2 = this.currentKontoInfo.Konto.BezeichnungAlternativZeile2;
            }
            else {
              bezeichnungZeile2 = this.currentKontoInfo.Konto.BezeichnungZeile2;
            }

            // An empty or null second line skips block 372; otherwise the code falls through to
            // Successful.
            if (string.IsNullOrEmpty(bezeichnungZeile2)) {
              return ProcessDataResult.FalseConditionalBlock;
            }
            break;
          }

        // Default when this class does not implement a specified code
        default: {
            return ProcessDataResult.UnknownProcessDataCode;
          }
      }

      return ProcessDataResult.Successful;
    }


    #endregion IDbReportQueryDataStore Members

    #region Helpers

    /// <summary>
    /// Rounds only when the calculator requests rounding for both discount amounts and
    /// foreign-currency amounts. KaufmaennischRundenAufFuenfer performs the actual rounding.
    /// </summary>
    private Decimal RundenIfNeeded(Decimal value) {
      if (this.waehrungsRechner.SkontoBetraegeAufFuenferRunden && this.waehrungsRechner.FremwaehrungsBetraegeAufFuenferRunden) {
        value = value.KaufmaennischRundenAufFuenfer();
      }
      return value;
    }

    /// <summary>
    /// Converts the foreign net balance to Leitwaehrung at the aggregate booking date and compares
    /// it with the booked Leitwaehrung net balance. Example: converted 1100 against booked 1000
    /// gives 100 for a Soll account and -100 for a Haben account.
    /// </summary>
    private Decimal CalculateDiffKonto() {
      decimal currencyAmount;
      this.waehrungsRechner.UmrechnenMitEuroHandling(
        this.currentKontoInfo.aggregat.nettoSaldoFremdwaehrung,
        this.currentKontoInfo.Konto.FremdwaehrungKuerzel,
        this.leitwaehrungKuerzel,
        this.currentKontoInfo.aggregat.buchungsDatum,
        out currencyAmount);

      decimal value;

      if (this.currentKontoInfo.Konto.IstHabenKonto) {
        value = this.currentKontoInfo.aggregat.nettoSaldoLeitwaehrung - currencyAmount;
      }
      else {
        value = currencyAmount - this.currentKontoInfo.aggregat.nettoSaldoLeitwaehrung;
      }
      return value;
    }

    /// <summary>
    /// Applies the same column rule as PrintSollOrHaben but returns the amount, or 0 when the
    /// column stays empty. This lets HandleTotalProbebilanz sum exactly what the columns show.
    /// Example: flag false and -40 gives 40.
    /// </summary>
    private decimal GetValue(bool soll, decimal val) {
      if (soll && IsPositive(val)) {
        return val;
      }
      if (!soll && IsNegative(val)) {
        return -val;
      }
      return decimal.Zero;
    }

    /// <summary>
    /// The flag is the side test for the column (IstSollKonto for Soll columns, IstHabenKonto for
    /// Haben columns). When it is true, a zero or positive value prints as is; when false, a
    /// negative value prints negated. Examples: flag true and 250 prints 250, flag false and -250
    /// prints 250, flag true and -250 prints nothing.
    /// </summary>
    private void PrintSollOrHaben(bool soll, decimal val) {
      if (soll && IsPositive(val)) {
        PrintSaldo(val);
        return;
      }
      if (!soll && IsNegative(val)) {
        PrintSaldo(-val);
        return;
      }
    }

    /// <summary>
    /// Zero counts as positive, so a zero balance appears in the column whose flag is true.
    /// </summary>
    private bool IsPositive(decimal val) {
      return val >= decimal.Zero;
    }

    private bool IsNegative(decimal val) {
      return val < decimal.Zero;
    }
    /// <summary>
    /// Writes the hidden-balance placeholder when required. Otherwise it converts the Leitwaehrung
    /// value into the report currency at the aggregate booking date before writing.
    /// </summary>
    private void PrintSaldo(decimal value) {
      if (IstKontoSaldoVersteckt(this.currentKontoInfo.Konto, this.dbReport.KontoBuchungenReportOptions)) {
        this.dbReportDataStoreCallback.SetValue(platzhalterVersteckterSaldo); // Show the best abstraction
        return;
      }

      decimal currencyAmount;
      this.waehrungsRechner.UmrechnenMitEuroHandling(
        value,
        this.leitwaehrungKuerzel,
        this.dbReport.KontoBuchungenReportOptions.CurrencyCode,
        this.currentKontoInfo.aggregat.buchungsDatum,
        out currencyAmount);

      this.dbReportDataStoreCallback.SetValue(currencyAmount);
    }
    /// <summary>
    /// Parameter 0 writes the booking date, 1 the user and timestamp text, 2 the timestamp date, 3
    /// the timestamp ID, and 4 the timestamp date with time. Condensed rows get the condensed date
    /// for 0 and empty strings otherwise. Other numbers write nothing; Convert.ToInt32 turns a null
    /// parameter into 0 and throws on non-numeric text.
    /// </summary>
    private static void HandleBuchungDatum(string parameter, ReportRow reportRow, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      int par = Convert.ToInt32(parameter);

      switch (par) {

        // fetch the date
        case 0: {

            if (reportRow.Gerafft) {
              dbReportDataStoreCallback.SetValue(reportRow.BuchungAggregat.BuchungsDatumGerafft);
            }
            else {
              string format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
              dbReportDataStoreCallback.SetValue(reportRow.Buchung.BuchungsDatumZeitLocalTime.ToString(format));
            }

            break;
          }

        // fetch the user
        case 1: {

            if (reportRow.Gerafft) {
              dbReportDataStoreCallback.SetValue(String.Empty);
            }
            else {
              dbReportDataStoreCallback.SetValue(reportRow.Buchung.TimestampUserAndDatumLocalTime);
            }

            break;
          }

        case 2: {

            if (reportRow.Gerafft) {
              dbReportDataStoreCallback.SetValue(String.Empty);
            }
            else {
              string format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
              dbReportDataStoreCallback.SetValue(reportRow.Buchung.TimestampDatumLocalTime.ToString(format));
            }

            break;
          }

        case 3: {

            if (reportRow.Gerafft) {
              dbReportDataStoreCallback.SetValue(String.Empty);
            }
            else {
              dbReportDataStoreCallback.SetValue(reportRow.Buchung.TimestampID);
            }

            break;
          }

        case 4: {

            if (reportRow.Gerafft) {
              dbReportDataStoreCallback.SetValue(String.Empty);
            }
            else {
              string format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
              // Appends a fixed 24-hour time with seconds to the culture's short date pattern.
              format += " HH:mm:ss";
              dbReportDataStoreCallback.SetValue(reportRow.Buchung.TimestampDatumLocalTime.ToString(format));
            }

            break;
          }
      }
    }

    /// <summary>
    /// Parameter 1 writes the business case number when the posting has one. Any other value writes
    /// the voucher number, with a trailing dot for journalised postings, e.g. 42 becomes "42.".
    /// Condensed rows always get an empty string.
    /// </summary>
    private static void HandleBuchungBelegNr(string parameter, ReportRow reportRow, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      int par = Convert.ToInt32(parameter);

      if (par == 1) {
        if (reportRow.Gerafft) {
          dbReportDataStoreCallback.SetValue(String.Empty);
        }
        else {
          if (reportRow.Buchung.HatGeschaeftsfall)
            dbReportDataStoreCallback.SetValue(reportRow.Buchung.GeschaeftsfallNummer);
          else
            dbReportDataStoreCallback.SetValue(String.Empty);
        }
      }
      else {
        if (reportRow.Gerafft) {
          dbReportDataStoreCallback.SetValue(String.Empty);
        }
        else {
          if (reportRow.Buchung.IstJournalisiert) {
            String text = reportRow.Buchung.BelegNummer.ToString() + ".";
            dbReportDataStoreCallback.SetValue(text);
          }
          else
            dbReportDataStoreCallback.SetValue(reportRow.Buchung.BelegNummer);
        }
      }
    }

    /// <summary>
    /// Unlike most handlers this one uses TryParse, so a missing or non-numeric parameter becomes 0
    /// and selects the start date.
    /// </summary>
    private static void HandleReportDatum(string parameter, ReportOptions reportOptions, Einstellungen einstellungen, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      DateTime date;
      int par;
      Int32.TryParse(parameter, out par);

      if (par == 0) {
        if (reportOptions.IstDatumVonUTCGesetzt) {
          date = reportOptions.DatumVonUTC;
        }
        else {
          date = einstellungen.GeschaeftsjahrVonDatumUTC;
        }
      }
      else {
        if (reportOptions.IstDatumBisUTCGesetzt) {
          date = reportOptions.DatumBisUTC;
        }
        else {
          date = einstellungen.GeschaeftsjahrBisDatumUTC;
        }
      }

      dbReportDataStoreCallback.SetValue(date);
    }

    /// <summary>
    /// Parameter 0 writes the first text line. Parameter 1 writes both lines joined by a space, or
    /// just the first when the second is null; an empty but non-null second line still adds the
    /// space. Condensed rows get the condensed text for both, and other numbers write nothing.
    /// </summary>
    private static void HandleBuchungText1(string parameter, ReportRow reportRow, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      int par = Convert.ToInt32(parameter);

      switch (par) {

        // fetch the comment line 1 of the booking, valid for each entry
        case 0: {

            if (!reportRow.Gerafft)
              dbReportDataStoreCallback.SetValue(reportRow.Buchung.BuchungsTextZeile1);
            else
              dbReportDataStoreCallback.SetValue(reportRow.BuchungAggregat.TextZeileGerafft);

            break;
          }

        // fetch the comment for the booking, consists of two lines (save the line data)
        case 1: {

            if (!reportRow.Gerafft) {
              string textZeile2 = reportRow.Buchung.BuchungsTextZeile2;

              if (textZeile2 == null)
                dbReportDataStoreCallback.SetValue(reportRow.Buchung.BuchungsTextZeile1);
              else
                dbReportDataStoreCallback.SetValue(String.Format("{0} {1}", reportRow.Buchung.BuchungsTextZeile1, textZeile2));

            }
            else
              dbReportDataStoreCallback.SetValue(reportRow.BuchungAggregat.TextZeileGerafft);
            break;
          }

      }
    }

    /// <summary>
    /// Parameter 0 writes the Leitwaehrung opening balance and 1 the foreign one. 2 writes the
    /// foreign balance for foreign-currency accounts and the Leitwaehrung one otherwise. 3 writes
    /// the Leitwaehrung balance, but only for foreign-currency accounts. Other numbers write
    /// nothing.
    /// </summary>
    private static void HandleKontoStartSaldo(string parameter, KontoInfo kontoInfo, ZahlenFormat zahlenFormat, Boolean sollHabenDarstellung, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      decimal amount;
      int par = Convert.ToInt32(parameter);

      switch (par) {

        // fetch the amount (leitwaehrung), foer net balance imposing periods
        case 0:
          amount = kontoInfo.aggregat.startSaldoLeitwaehrung;
          break;

        // fetch amount (foreign currency), foeplain number
        case 1:
          // Decimal.Round defaults to banker's rounding: 2.345 becomes 2.34 and 2.355 becomes
          // 2.36.
          amount = Decimal.Round(kontoInfo.aggregat.startSaldoFremdwaehrung, 2);
          break;

        // fetch amount (currency account), plain number, otherwise amount (leitwaehrung)
        case 2:
          if (kontoInfo.Konto.IstFremdwaehrungsKonto) {
            amount = Decimal.Round(kontoInfo.aggregat.startSaldoFremdwaehrung, 2);
          }
          else {
            amount = kontoInfo.aggregat.startSaldoLeitwaehrung;
          }
          break;

        // fetch amount (foreign currency), net balance imposing periods, when currency account
        case 3:
          if (!kontoInfo.Konto.IstFremdwaehrungsKonto)
            return;

          amount = kontoInfo.aggregat.startSaldoLeitwaehrung;
          break;

        default:
          return;
      }

      dbReportDataStoreCallback.SetValue(amount);
    }

    /// <summary>
    /// Returns the account's Soll or Haben total, chosen like the opening balance: 0 Leitwaehrung,
    /// 1 foreign, 2 foreign for foreign-currency accounts else Leitwaehrung, 3 Leitwaehrung for
    /// foreign-currency accounts. Where a variant does not apply, or the number is unknown, it
    /// returns 0, so callers always have a value to write.
    /// </summary>
    private static Decimal HandleKontoTotal(string parameter, bool sollTotal, KontoInfo kontoInfo, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      Decimal dec;
      int par = Convert.ToInt32(parameter);

      switch (par) {

        // fetch amount (leitwaehrung)
        case 0: {
            if (sollTotal) {
              dec = kontoInfo.aggregat.kontoTotalSollLeitwaehrung;
            }
            else {
              dec = kontoInfo.aggregat.kontoTotalHabenLeitwaehrung;
            }
            break;
          }

        // fetch amount (foreign currency)
        case 1: {

            if (sollTotal) {
              dec = kontoInfo.aggregat.kontoTotalSollFremdwaehrung;
            }
            else {
              dec = kontoInfo.aggregat.kontoTotalHabenFremdwaehrung;
            }
            break;
          }

        // fetch amount: foreign currency, if this is a currency account, otherwise leitwaehrung
        case 2: {

            if (kontoInfo.Konto.IstFremdwaehrungsKonto) {
              if (sollTotal) {
                dec = kontoInfo.aggregat.kontoTotalSollFremdwaehrung;
              }
              else {
                dec = kontoInfo.aggregat.kontoTotalHabenFremdwaehrung;
              }
            }
            else {
              if (sollTotal) {
                dec = kontoInfo.aggregat.kontoTotalSollLeitwaehrung;
              }
              else {
                dec = kontoInfo.aggregat.kontoTotalHabenLeitwaehrung;
              }
            }
            break;
          }

        // fetch the amount (leitwaehrung), only print, when currency account
        case 3:
          if (!kontoInfo.Konto.IstFremdwaehrungsKonto)
            dec = 0;
          else if (sollTotal) {
            dec = kontoInfo.aggregat.kontoTotalSollLeitwaehrung;
          }
          else {
            dec = kontoInfo.aggregat.kontoTotalHabenLeitwaehrung;
          }
          break;
        default:
          dec = 0;
          break;
      }
      return dec;
    }

    /// <summary>
    /// True when the posting itself is in a foreign currency, or when its counter-account is known
    /// and kept in one. A counter-account missing from the dictionary counts as not foreign.
    /// </summary>
    private static bool BuchungOrGegenKontoIsFremdwaehrung(Belvara.Business.Domain.Buchung buchung, Dictionary<string, Konto> gegenKontoInfos) {

      if (buchung.IstFremdwaehrungsBuchung)
        return true;

      Konto gegenKonto;

      return (gegenKontoInfos.TryGetValue(buchung.GegenKontoID, out gegenKonto) && gegenKonto.IstFremdwaehrungsKonto);
    }
    /// <summary>
    /// Writes the row's Soll or Haben total from the row aggregate, using the same 0 to 3 variants
    /// as the account totals. Variant 3 on a non-foreign account, and unknown numbers, write
    /// nothing.
    /// </summary>
    private static void HandleBuchungBetrag(string parameter, ReportRow reportRow, Konto konto, bool haben, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      Decimal dec;
      int par = Convert.ToInt32(parameter);

      switch (par) {

        // fetch the amount: Leitwaehrung
        case 0: {

            if (haben) {
              dec = reportRow.BuchungAggregat.rowTotalHabenLeitwaehrung;
            }
            else {
              dec = reportRow.BuchungAggregat.rowTotalSollLeitwaehrung;
            }
            break;
          }

        // fetch the amount: foreign currency
        case 1: {

            if (haben) {
              dec = reportRow.BuchungAggregat.rowTotalHabenFremdwaehrung;
            }
            else {
              dec = reportRow.BuchungAggregat.rowTotalSollFremdwaehrung;
            }
            break;
          }

        // fetch the amount: foreign currency, if currency account
        case 2: {

            if (konto.IstFremdwaehrungsKonto) {
              if (haben) {
                dec = reportRow.BuchungAggregat.rowTotalHabenFremdwaehrung;
              }
              else {
                dec = reportRow.BuchungAggregat.rowTotalSollFremdwaehrung;
              }
            }
            else {
              if (haben) {
                dec = reportRow.BuchungAggregat.rowTotalHabenLeitwaehrung;
              }
              else {
                dec = reportRow.BuchungAggregat.rowTotalSollLeitwaehrung;
              }
            }
            break;
          }

        // fetch the amount: Leitwaehrung, but only print, if currency account
        case 3: {

            if (!konto.IstFremdwaehrungsKonto)
              return;

            if (haben) {
              dec = reportRow.BuchungAggregat.rowTotalHabenLeitwaehrung;
            }
            else {
              dec = reportRow.BuchungAggregat.rowTotalSollLeitwaehrung;
            }
            break;
          }
        default:
          return;
      }

      dbReportDataStoreCallback.SetValue(dec);
    }


    /// <summary>
    /// Writes an exchange rate as text. Parameter 0 uses the current row: its own currency, or the
    /// counter-account's currency for Leitwaehrung postings. Parameter 1 uses the opening balance
    /// at the period start and 2 the net balance at the period end. Other numbers, and rows without
    /// a currency code, write nothing.
    /// </summary>
    private static void HandleFremdwaehrungKurs(
      string parameter,
      ReportRow reportRow,
      KontoInfo kontoInfo,
      Dictionary<string, Konto> gegenKontoInfos,
      WaehrungsRechner waehrungsRechner,
      ReportOptions reportOptions,
      Einstellungen einstellungen,
      string leitwaehrungKuerzel,
      ZahlenFormat zahlenFormat, // settings concerning numbers
      IDbReportDataStoreCallback dbReportDataStoreCallback) {

      String fremdwaehrungKuerzel2 = null;

      decimal fremdwaehrungBetrag;
      decimal leitwaehrungBetrag;
      DateTime datumZeitUTC;
      bool immerKursAusBetragRechnen;

      int par = Convert.ToInt32(parameter);

      switch (par) {

        // rate of exchange of individual entries
        case 0: {

            if (!reportRow.Gerafft) {

              if (reportRow.Buchung.IstFremdwaehrungsBuchung) {

                fremdwaehrungKuerzel2 = kontoInfo.Konto.FremdwaehrungKuerzel;
              }
              else {
                Konto gegenKonto;

                if (gegenKontoInfos.TryGetValue(reportRow.Buchung.GegenKontoID, out gegenKonto)) {
                  fremdwaehrungKuerzel2 = gegenKonto.FremdwaehrungKuerzel;
                }
              }
              if (String.IsNullOrEmpty(fremdwaehrungKuerzel2))
                return;

              fremdwaehrungBetrag = reportRow.Buchung.BruttoBetragFremdwaehrung;
              leitwaehrungBetrag = reportRow.Buchung.BruttoBetragLeitwaehrung;
              datumZeitUTC = reportRow.Buchung.BuchungsDatumZeitUTC;
              // When the report includes foreign currencies, row rates are always derived from the
              // two amounts rather than looked up.
              immerKursAusBetragRechnen = reportOptions.MitFremdWaehrungen ? true : false;
            }
            else {
              fremdwaehrungKuerzel2 = kontoInfo.Konto.FremdwaehrungKuerzel;
              if (String.IsNullOrEmpty(fremdwaehrungKuerzel2))
                return;

              fremdwaehrungBetrag = reportRow.BuchungAggregat.rowTotalBruttoFremdwaehrung;
              leitwaehrungBetrag = reportRow.BuchungAggregat.rowTotalBruttoLeitwaehrung;
              datumZeitUTC = reportRow.BuchungAggregat.buchungsDatum;

              immerKursAusBetragRechnen = reportOptions.MitFremdWaehrungen ? true : false;
            }

            break;
          }

        // rate of exchange of beginning balance
        case 1: {
            fremdwaehrungKuerzel2 = kontoInfo.Konto.FremdwaehrungKuerzel;
            fremdwaehrungBetrag = kontoInfo.aggregat.startSaldoFremdwaehrung;
            leitwaehrungBetrag = kontoInfo.aggregat.startSaldoLeitwaehrung;

            if (reportOptions.IstDatumVonUTCGesetzt) {
              datumZeitUTC = reportOptions.DatumVonUTC;
            }
            else {
              datumZeitUTC = einstellungen.GeschaeftsjahrVonDatumUTC;
            }
            // For balance rates the stored rate is tried first. The rate falls back to amount
            // division only when converting with the stored rate does not reproduce the
            // Leitwaehrung balance.
            immerKursAusBetragRechnen = false;
            break;
          }

        // rate of exchange of net balance
        case 2: {
            fremdwaehrungKuerzel2 = kontoInfo.Konto.FremdwaehrungKuerzel;
            fremdwaehrungBetrag = kontoInfo.aggregat.nettoSaldoFremdwaehrung;
            leitwaehrungBetrag = kontoInfo.aggregat.nettoSaldoLeitwaehrung;
            if (reportOptions.IstDatumBisUTCGesetzt) {
              datumZeitUTC = reportOptions.DatumBisUTCAdjusted;
            }
            else {
              datumZeitUTC = einstellungen.GeschaeftsjahrBisDatumUTC;
            }

            immerKursAusBetragRechnen = false;
            break;
          }

        default:
          return;
      }

      decimal kurs;

      if (!FremdwaehrungKurs(
        fremdwaehrungBetrag,
        leitwaehrungBetrag,
        fremdwaehrungKuerzel2,
        leitwaehrungKuerzel,
        datumZeitUTC,
        waehrungsRechner,
        immerKursAusBetragRechnen,
        out kurs))
        return;

      // G6 keeps at most six significant digits in the configured number format, e.g. 1.2345678
      // becomes 1.23457.
      string text = kurs.ToString("G6", zahlenFormat.NumberFormatInfo);

      if (waehrungsRechner.IstEuroAktiv(datumZeitUTC)) {
        // When the euro is active at that date and exactly one of the two currencies is a euro
        // currency (exclusive or), the rate text is wrapped in parentheses.
        bool istEuroWaehrung = waehrungsRechner.IstEuroWaehrung(fremdwaehrungKuerzel2) ^ waehrungsRechner.IstEuroWaehrung(leitwaehrungKuerzel);

        if (istEuroWaehrung) {
          text = String.Format("({0})", text);
        }
      }

      dbReportDataStoreCallback.SetValue(text);
    }

    /// <summary>
    /// Sets kurs from KursErstInZweitWaehrung of the resolved conversion. Unless forced, it first
    /// converts the foreign amount with the stored rate: an exact match with the booked
    /// Leitwaehrung amount looks the stored rate up, any mismatch derives the rate from both
    /// amounts. Example: foreign 100, booked 110, converted 108 leads to derivation. It returns
    /// false, with kurs 0, when conversion or lookup fails.
    /// </summary>
    private static bool FremdwaehrungKurs(
      Decimal fremdwaehrungBetrag,
      Decimal leitwaehrungBetrag,
      String fremdwaehrungKuerzel,
      String leitwaehrungKuerzel,

      // Base for conversation if necessary
      DateTime datumZeitUTC,


      // objects for rates of exchange
      WaehrungsRechner waehrungsRechner,

      // True = Rate is computed with the both amounts , false = Try to find a real rate
      Boolean immerKursAusBetragRechnen,

      out decimal kurs) {

      kurs = 0.0m;

      bool kursAusBetragRechnen;
      if (immerKursAusBetragRechnen) {
        kursAusBetragRechnen = true;
      }
      else {

        decimal decUmrechnung;
        if (!waehrungsRechner.UmrechnenMitEuroHandling(fremdwaehrungBetrag, fremdwaehrungKuerzel, leitwaehrungKuerzel, datumZeitUTC, out decUmrechnung)) {
          return false;
        }

        // Exact decimal equality, so even a rounding difference of one cent sends the rate to
        // amount derivation.
        if (decUmrechnung == leitwaehrungBetrag) {
          kursAusBetragRechnen = false;
        }
        else
          kursAusBetragRechnen = true;
      }

      KursUmrechnung ku;

      if (kursAusBetragRechnen) {
        var w = waehrungsRechner.Waehrung(fremdwaehrungKuerzel);

        // The derivation also takes the currency's Einheiten, so rates quoted per several units
        // are scaled accordingly.
        ku = waehrungsRechner.KursAusBetragMitEuroHandling(fremdwaehrungBetrag, leitwaehrungBetrag, fremdwaehrungKuerzel, w.Einheiten, datumZeitUTC);
      }
      else {
        // Kurs ermitteln.
        bool refreshKurseIfNeeded = true;
        ku = waehrungsRechner.KursMitEuroHandling(fremdwaehrungKuerzel, datumZeitUTC, refreshKurseIfNeeded);
      }

      if (ku == null) {
        return false;
      }

      kurs = ku.KursErstInZweitWaehrung;

      return true;
    }

    /// <summary>
    /// Writes a balance stored on the row aggregate. 0 gives Leitwaehrung and 1 foreign. 2 gives
    /// foreign on foreign-currency accounts and Leitwaehrung otherwise, and 3 gives Leitwaehrung
    /// only on foreign-currency accounts. 10 and 20 give the gross and tax balances, skipped when
    /// zero. ProcessDataHelper.FormatSaldo applies the Soll/Haben display setting and the account
    /// side.
    /// </summary>
    private static void HandleBuchungSaldo(string parameter, ReportRow reportRow, Konto konto, ZahlenFormat zahlenFormat, bool sollHabenDarstellung, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      decimal amount;
      int par = Convert.ToInt32(parameter);

      switch (par) {

        // Saldo for the current booking
        case 0:
          amount = reportRow.BuchungAggregat.nettoSaldoLeitwaehrung;
          break;

        case 1:
          amount = reportRow.BuchungAggregat.nettoSaldoFremdwaehrung;
          break;

        // fetch the amount from the foreign currency account, otherwise from the Leitwaehrung column
        case 2:
          if (konto.IstFremdwaehrungsKonto) {
            amount = reportRow.BuchungAggregat.nettoSaldoFremdwaehrung;
          }
          else {
            amount = reportRow.BuchungAggregat.nettoSaldoLeitwaehrung;
          }
          break;

        // fetch the amount from the Leitwaehrung column, only when this is a foreign currency account
        case 3:
          if (!konto.IstFremdwaehrungsKonto)
            return;

          amount = reportRow.BuchungAggregat.nettoSaldoLeitwaehrung;
          break;

        // brutto net amount, only print, if not 0 eg an envelope of the amount 0
        case 10:
          if (decimal.Zero == reportRow.BuchungAggregat.bruttoSaldoLeitwaehrung)
            return;

          amount = reportRow.BuchungAggregat.bruttoSaldoLeitwaehrung;
          break;

        // tax net amount, only print, if not 0 eg an envelope of the amount 0
        case 20:
          if (decimal.Zero == reportRow.BuchungAggregat.steuerSaldoLeitwaehrung)
            return;

          amount = reportRow.BuchungAggregat.steuerSaldoLeitwaehrung;
          break;

        default:
          return;
      }

      String text = ProcessDataHelper.FormatSaldo(amount, zahlenFormat, sollHabenDarstellung, konto.IstSollKonto);

      dbReportDataStoreCallback.SetValue(text);
    }

    /// <summary>
    /// Accepts space-separated variant numbers and writes one value per number, e.g. "0 4" writes
    /// the tax amount and then the tax code; an empty parameter means "0". Zero amounts become
    /// empty strings and unknown numbers write 0. Two adjacent spaces produce an empty token that
    /// Convert.ToInt32 rejects.
    /// </summary>
    private static void HandleSteuer(string parameter, Konto konto, ReportRow reportRow, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      if (String.IsNullOrEmpty(parameter))
        parameter = "0";

      string[] parameterList = parameter.Split(' ');

      foreach (string par in parameterList) {

        int par2 = Convert.ToInt32(par);

        switch (par2) {

          // fetch the tax amount (currency of Leitwaehrung)
          case 0: {

              decimal amount = reportRow.BuchungAggregat.rowTotalSteuerLeitwaehrung;
              if (amount == decimal.Zero) {
                dbReportDataStoreCallback.SetValue(String.Empty);
              }
              else
                dbReportDataStoreCallback.SetValue(amount);
              break;
            }

          // Tax amount (currency of Leitwaehrung)  after recalculation for Euro
          case 1: {

              decimal amount;
              amount = 0;

              if (!reportRow.Gerafft) {
                // Tax share of the foreign gross: tax times foreign gross divided by net plus tax.
                // Example: net 100, tax 8, foreign gross 54 gives 8 * 54 / 108 = 4. A zero
                // denominator leaves 0, which is written as an empty string.
                decimal gesamt = reportRow.Buchung.NettoBetragLeitwaehrung + reportRow.Buchung.SteuerBetragLeitwaehrung;

                if (gesamt != decimal.Zero) {
                  amount = reportRow.Buchung.SteuerBetragLeitwaehrung * reportRow.Buchung.BruttoBetragFremdwaehrung / gesamt;
                }
              }
              else {
                amount = reportRow.BuchungAggregat.rowTotalSteuerLeitwaehrung;
              }

              if (amount == decimal.Zero) {
                dbReportDataStoreCallback.SetValue(String.Empty);
              }
              else
                dbReportDataStoreCallback.SetValue(amount);
              break;
            }

          // Tax amount (currency of Leitwaehrung) in foreign currency after recalculation for Euro
          case 2: {

              decimal amount;
              amount = 0;

              if (!reportRow.Gerafft) {
                if (konto.IstFremdwaehrungsKonto) {
                  decimal gesamt = reportRow.Buchung.NettoBetragLeitwaehrung + reportRow.Buchung.SteuerBetragLeitwaehrung;

                  if (gesamt != decimal.Zero) {
                    amount = reportRow.Buchung.SteuerBetragLeitwaehrung * reportRow.Buchung.BruttoBetragFremdwaehrung / gesamt;
                  }
                }
                else {
                  amount = reportRow.Buchung.SteuerBetragLeitwaehrung;
                }
              }
              else {
                amount = reportRow.BuchungAggregat.rowTotalSteuerLeitwaehrung;
              }

              if (amount == decimal.Zero) {
                dbReportDataStoreCallback.SetValue(String.Empty);
              }
              else
                dbReportDataStoreCallback.SetValue(amount);
              break;
            }

          // fetch the tax amount (foreign account currency)
          case 3: {

              decimal amount;
              amount = 0;

              if (!reportRow.Gerafft) {
                if (konto.IstFremdwaehrungsKonto) {
                  // On foreign-currency accounts, split postings take the Leitwaehrung net amount
                  // instead of the tax. Other accounts keep 0, which prints as empty.
                  if (reportRow.Buchung.BuchungsTyp == BuchungsTyp.Split) {
                    amount = reportRow.Buchung.NettoBetragLeitwaehrung;
                  }
                  else {
                    amount = reportRow.Buchung.SteuerBetragLeitwaehrung;
                  }
                }
              }
              else {
                amount = reportRow.BuchungAggregat.rowTotalSteuerLeitwaehrung;
              }

              if (amount == decimal.Zero)
                dbReportDataStoreCallback.SetValue(String.Empty);
              else
                dbReportDataStoreCallback.SetValue(amount);
              break;
            }
          // fetch the taxcode
          case 4: {

              if (!reportRow.Gerafft) {
                // Falls back to SteuerID when the posting has no tax rate ID.
                if (String.IsNullOrEmpty(reportRow.Buchung.SteuersatzID)) {
                  dbReportDataStoreCallback.SetValue(reportRow.Buchung.SteuerID);
                }
                else
                  dbReportDataStoreCallback.SetValue(reportRow.Buchung.SteuersatzID);
              }
              else
                dbReportDataStoreCallback.SetValue(reportRow.BuchungAggregat.SteuersatzID);
              break;
            }

          default:
            dbReportDataStoreCallback.SetValue(0);
            break;
        }
      }
    }


    /// <summary>
    /// For each space-separated number, writes a sum over all postings that share the current row's
    /// account and counter-account and fall in the reported period. 0 sums Soll postings and 1 sums
    /// Haben postings, both by Leitwaehrung gross; other numbers write 0. The caller ensures a
    /// current row exists.
    /// </summary>
    private void HandleTotalKstAuswertung(string parameter, KontoInfo kontoInfo, IDbReportDataStoreCallback dbReportDataStoreCallback) {
      if (String.IsNullOrEmpty(parameter)) {
        parameter = "0";
      }

      string[] parameterList = parameter.Split(' ');

      foreach (string par in parameterList) {

        int par2 = Convert.ToInt32(par);

        switch (par2) {
          // Summe Kst KM
          case 0: {
            Buchung currentBuchung = kontoInfo.CurrentReportRow.Buchung;
            // DefaultIfEmpty supplies a single 0 when nothing matches, so an empty group sums to
            // 0.
            Decimal kmSumDec = (this
                                  .buchungen
                                  .Where(eineBuchung => eineBuchung.GegenKontoID == currentBuchung.GegenKontoID &&
                                                     eineBuchung.KontoID == currentBuchung.KontoID &&
                                                     eineBuchung.IstSollBuchung &&
                                                     eineBuchung.IsInReportedPeriod(this.dbReport.KontoBuchungenReportOptions)
                                        )
                                        .Select(eineBuchung => eineBuchung.BruttoBetragLeitwaehrung)
                                        .DefaultIfEmpty()).Sum();

            this.dbReportDataStoreCallback.SetValue(kmSumDec);
            break;
          }

          // Summe Kst ER
          case 1: {
            Buchung currentBuchung = kontoInfo.CurrentReportRow.Buchung;
            Decimal erSumDec = (this
                                  .buchungen
                                  .Where(eineBuchung => eineBuchung.GegenKontoID == currentBuchung.GegenKontoID &&
                                                     eineBuchung.KontoID == currentBuchung.KontoID &&
                                                     eineBuchung.IstHabenBuchung &&
                                                     eineBuchung.IsInReportedPeriod(this.dbReport.KontoBuchungenReportOptions)
                                        )
                                        .Select(eineBuchung => eineBuchung.BruttoBetragLeitwaehrung)
                                        .DefaultIfEmpty()).Sum();

            this.dbReportDataStoreCallback.SetValue(erSumDec);
            break;
          }
          default: {
            this.dbReportDataStoreCallback.SetValue(decimal.Zero);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Each space-separated token is parsed with TryParse, so a bad token becomes 0 and hits the
    /// default, then cast to ProbebilanzTotalColumn. Every token overwrites value, so only the last
    /// token's total is returned. Cost-centre accounts are left out of all columns.
    /// </summary>
    private Decimal HandleTotalProbebilanz(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      if (String.IsNullOrEmpty(parameter)) {
        parameter = "0";
      }

      string[] parameterarray = parameter.Split(' ');

      Decimal value;
      value = 0;

      foreach (string par in parameterarray) {

        Int32.TryParse(par, out int par2);


        switch ((ProbebilanzTotalColumn)par2) {

          case ProbebilanzTotalColumn.RohbilanzSollVortrag: {
            // Opening Soll column: positive carried-forward balances of Soll accounts plus,
            // negated, the negative ones of Haben accounts. Example: a Soll account at 300 and a
            // Haben account at -200 give 300 - (-200) = 500.
            value = this.kontoInfos.Where(kontoInfo => kontoInfo.Konto.IstSollKonto && !kontoInfo.Konto.IstKostenstelle && kontoInfo.Konto.SaldoVortragLeitwaehrung > 0).Sum(kontoInfo => kontoInfo.Konto.SaldoVortragLeitwaehrung)
                    - this.kontoInfos.Where(kontoInfo => kontoInfo.Konto.IstHabenKonto && !kontoInfo.Konto.IstKostenstelle && kontoInfo.Konto.SaldoVortragLeitwaehrung < 0).Sum(kontoInfo => kontoInfo.Konto.SaldoVortragLeitwaehrung);
            break;
          }

          case ProbebilanzTotalColumn.RohbilanzHabenVortrag: {
            // Mirror for the Haben column: positive Haben balances plus the absolute values of
            // negative Soll balances.
            value = this.kontoInfos.Where(kontoInfo => kontoInfo.Konto.IstHabenKonto && !kontoInfo.Konto.IstKostenstelle && kontoInfo.Konto.SaldoVortragLeitwaehrung > 0).Sum(kontoInfo => kontoInfo.Konto.SaldoVortragLeitwaehrung)
                    - this.kontoInfos.Where(kontoInfo => kontoInfo.Konto.IstSollKonto && !kontoInfo.Konto.IstKostenstelle && kontoInfo.Konto.SaldoVortragLeitwaehrung < 0).Sum(kontoInfo => kontoInfo.Konto.SaldoVortragLeitwaehrung);
            break;
          }

          case ProbebilanzTotalColumn.NachtragSollUmsatz: {
            value = this.kontoInfos.Where(kontoInfo => !kontoInfo.Konto.IstKostenstelle).Sum(kontoInfo => kontoInfo.aggregat.kontoTotalSollLeitwaehrung);
            break;
          }

          case ProbebilanzTotalColumn.NachtragHabenUmsatz: {
            value = this.kontoInfos.Where(kontoInfo => !kontoInfo.Konto.IstKostenstelle).Sum(kontoInfo => kontoInfo.aggregat.kontoTotalHabenLeitwaehrung);
            break;
          }

          case ProbebilanzTotalColumn.SchlussbilanzSollSaldo: {
            // The closing columns reuse GetValue, so each account adds to the same column
            // PrintSollOrHaben prints it in.
            value = this.kontoInfos.Where(kontoInfo => !kontoInfo.Konto.IstKostenstelle).Sum(kontoInfo => this.GetValue(kontoInfo.Konto.IstSollKonto, kontoInfo.Konto.SaldoLeitwaehrung));
            break;
          }

          case ProbebilanzTotalColumn.SchlussbilanzHabenSaldo: {
            value = this.kontoInfos.Where(kontoInfo => !kontoInfo.Konto.IstKostenstelle).Sum(kontoInfo => this.GetValue(kontoInfo.Konto.IstHabenKonto, kontoInfo.Konto.SaldoLeitwaehrung));
            break;
          }
          case ProbebilanzTotalColumn.SollVorjahr: {
            value = this.kontoInfos.Where(kontoInfo => !kontoInfo.Konto.IstKostenstelle).Sum(kontoInfo => this.GetValue(kontoInfo.Konto.IstSollKonto, kontoInfo.Konto.SaldoVorjahrLeitwaehrung));
            break;
          }
          case ProbebilanzTotalColumn.HabenVorjahr: {
            value = this.kontoInfos.Where(kontoInfo => !kontoInfo.Konto.IstKostenstelle).Sum(kontoInfo => this.GetValue(kontoInfo.Konto.IstHabenKonto, kontoInfo.Konto.SaldoVorjahrLeitwaehrung));
            break;
          }
          case ProbebilanzTotalColumn.SollDifferenz: {
            // These read the differences stored on each Konto by codes 131 and 132.
            value = this.kontoInfos.Where(kontoInfo => !kontoInfo.Konto.IstKostenstelle).Sum(kontoInfo => this.GetValue(kontoInfo.Konto.IstSollKonto, kontoInfo.Konto.VorjahrSollDiff));
            break;
          }
          case ProbebilanzTotalColumn.HabenDifferenz: {
            value = this.kontoInfos.Where(kontoInfo => !kontoInfo.Konto.IstKostenstelle).Sum(kontoInfo => this.GetValue(kontoInfo.Konto.IstHabenKonto, kontoInfo.Konto.VorjahrHabenDiff));
            break;
          }

          default: {
            value = 0;
            break;
          }
        }
      }
      return value;
    }


    /// <summary>
    /// Soll-side accounts add and Haben-side accounts subtract, e.g. Soll net 500 and Haben net 200
    /// give 300. Variants 2 and 3 sum over every account regardless of side. Only the last
    /// space-separated token counts, and a non-numeric token throws.
    /// </summary>
    private Decimal HandleTotalSaldoliste(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      if (String.IsNullOrEmpty(parameter))
        parameter = "0";

      string[] parameterList = parameter.Split(' ');

      Decimal value = 0;

      foreach (string par in parameterList) {

        int par2 = Convert.ToInt32(par);

        switch (par2) {

          case 0: //Summe Saldo Leitwaehrung
            value = this.kontoInfos.Where(kontoInfo => kontoInfo.Konto.SollHabenKonto == SollHaben.Soll).Sum(kontoInfo => kontoInfo.aggregat.nettoSaldoLeitwaehrung);
            value -= this.kontoInfos.Where(kontoInfo => kontoInfo.Konto.SollHabenKonto == SollHaben.Haben).Sum(kontoInfo => kontoInfo.aggregat.nettoSaldoLeitwaehrung);
            break;

          case 1: //Summe Saldo Vortrag
            value = this.kontoInfos.Where(kontoInfo => kontoInfo.Konto.SollHabenKonto == SollHaben.Soll).Sum(kontoInfo => kontoInfo.aggregat.startSaldoLeitwaehrung);
            value -= this.kontoInfos.Where(kontoInfo => kontoInfo.Konto.SollHabenKonto == SollHaben.Haben).Sum(kontoInfo => kontoInfo.aggregat.startSaldoLeitwaehrung);
            break;

          case 2: //Summe Konto Total Soll
            value = this.kontoInfos.Sum(kontoInfo => kontoInfo.aggregat.kontoTotalSollLeitwaehrung);
            break;

          case 3: //Summe Konto Total Haben
            value = this.kontoInfos.Sum(kontoInfo => kontoInfo.aggregat.kontoTotalHabenLeitwaehrung);
            break;

          default:
            value = 0;
            break;
        }

      }

      return value;
    }

    /// <summary>
    /// Same selection as HandleTotalSaldoliste, applied to the foreign-currency aggregates; the
    /// caller writes the result without conversion.
    /// </summary>
    private Decimal HandleTotalSaldolisteFW(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      if (String.IsNullOrEmpty(parameter))
        parameter = "0";

      string[] parameterList = parameter.Split(' ');

      Decimal value = 0;

      foreach (string par in parameterList) {

        int par2 = Convert.ToInt32(par);

        switch (par2) {

          case 0: //Summe Saldo Fremdwährung
            value = this.kontoInfos.Where(kontoInfo => kontoInfo.Konto.SollHabenKonto == SollHaben.Soll).Sum(kontoInfo => kontoInfo.aggregat.nettoSaldoFremdwaehrung);
            value -= this.kontoInfos.Where(kontoInfo => kontoInfo.Konto.SollHabenKonto == SollHaben.Haben).Sum(kontoInfo => kontoInfo.aggregat.nettoSaldoFremdwaehrung);
            break;

          case 1: //Summe Saldo Vortrag Fremdwährung
            value = this.kontoInfos.Where(kontoInfo => kontoInfo.Konto.SollHabenKonto == SollHaben.Soll).Sum(kontoInfo => kontoInfo.aggregat.startSaldoFremdwaehrung);
            value -= this.kontoInfos.Where(kontoInfo => kontoInfo.Konto.SollHabenKonto == SollHaben.Haben).Sum(kontoInfo => kontoInfo.aggregat.startSaldoFremdwaehrung);
            break;

          case 2: //Summe Konto Total Soll
            value = this.kontoInfos.Sum(kontoInfo => kontoInfo.aggregat.kontoTotalSollFremdwaehrung);
            break;

          case 3: //Summe Konto Total Haben
            value = this.kontoInfos.Sum(kontoInfo => kontoInfo.aggregat.kontoTotalHabenFremdwaehrung);
            break;

          default:
            value = 0;
            break;
        }

      }

      return value;
    }

    /// <summary>
    /// 10 writes the account's gross total, 20 its tax total, and any other number 0, one value per
    /// token.
    /// </summary>
    private static void HandleTotal(string parameter, KontoInfo kontoInfo, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      if (String.IsNullOrEmpty(parameter)) {
        parameter = "0";
      }

      string[] parameterList = parameter.Split(' ');

      foreach (string par in parameterList) {

        int par2 = Convert.ToInt32(par);

        switch (par2) {
          // Total Brutto
          case 10: {
              dbReportDataStoreCallback.SetValue(kontoInfo.aggregat.kontoTotalBruttoLeitwaehrung);
              break;
            }

          // Total Steuer
          case 20: {
              dbReportDataStoreCallback.SetValue(kontoInfo.aggregat.kontoTotalSteuerLeitwaehrung);
              break;
            }

          default: {
              dbReportDataStoreCallback.SetValue(0);
              break;
            }
        }
      }
    }

    /// <summary>
    /// The row's tax is taken once, from the posting or the condensed total, and reused by variants
    /// 2, 3 and 4. After each token the amount is written, as an empty string when zero. amount
    /// carries over between tokens, so variant 3 on a non-foreign account repeats the previous
    /// token's value.
    /// </summary>
    private static void HandleBruttoBetrag(string parameter, Konto konto, ReportRow reportRow, ReportOptions ReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback) {

      if (String.IsNullOrEmpty(parameter)) {
        parameter = "0";
      }

      decimal amount = 0;
      decimal steuer = 0;

      if (!reportRow.Gerafft) {
        steuer = reportRow.Buchung.SteuerBetragLeitwaehrung;
      }
      else {
        steuer = reportRow.BuchungAggregat.rowTotalSteuerLeitwaehrung;
      }

      string[] parameterList = parameter.Split(' ');

      foreach (string par in parameterList) {

        int par2 = Convert.ToInt32(par);

        switch (par2) {

          // fetch the brutto amount (currency of Leitwaehrung)
          case 0: {
              amount = reportRow.BuchungAggregat.rowTotalBruttoLeitwaehrung;
              break;
            }

          // fetch the  amount (Leitwaehrung) in foreign currency
          case 1: {
              if (!reportRow.Gerafft) {
                amount = reportRow.Buchung.NettoBetragFremdwaehrungUngerundet;
              }
              else {
                amount = 0;
              }
              break;
            }

          // fetch the net amount (Leitwaehrung) in foreign currency
          case 2: {
              if (!reportRow.Gerafft) {
                // Non-foreign accounts get net plus tax in Leitwaehrung, e.g. 100 + 8 = 108;
                // foreign-currency accounts get the unrounded foreign net amount.
                amount = konto.IstFremdwaehrungsKonto ? reportRow.Buchung.NettoBetragFremdwaehrungUngerundet : (reportRow.Buchung.NettoBetragLeitwaehrung + steuer);
              }
              else {
                amount = 0;
              }
              break;
            }

          // If it is a booking with foreign currency account, only then print the amount
          case 3: {
              if (konto.IstFremdwaehrungsKonto) {
                if (!reportRow.Gerafft) {
                  amount = reportRow.Buchung.NettoBetragLeitwaehrung + steuer;
                }
                else {
                  amount = 0;
                }
              }
              break;
            }

          // tax amount breakdown
          case 4: {
              amount = steuer;
              break;
            }

          default:
            dbReportDataStoreCallback.SetValue(String.Empty);
            break;
        }

        if (amount == decimal.Zero) {
          dbReportDataStoreCallback.SetValue(String.Empty);
        }
        else
          dbReportDataStoreCallback.SetValue(amount);
      }

    }

    /// <summary>
    /// Linear search by account ID: the first match wins, and no match yields 0.
    /// </summary>
    private Decimal HandleBudgetTerminiert() {

      // Search current KontenplanEintrag
      KontenplanEintrag gesuchterKontenplanEintrag =
        this.kostenstellenBudgetDaten
          .FirstOrDefault(eintrag => eintrag.Konto.KontoID == this.currentKontoInfo.Konto.KontoID);

      decimal value;
      value = 0;

      if (gesuchterKontenplanEintrag != null) {
        value = gesuchterKontenplanEintrag.BudgetTerminiert;
      }

      return value;
    }

    /// <summary>
    /// Normally writes the current account's first name line. If code 74 set
    /// zeigeKostenstelleInformationen in this pass, it instead looks up the row's counter-account
    /// among main plan entries of account type. It writes an empty string when that lookup finds
    /// nothing or there is no row.
    /// </summary>
    private void HandleKontoBezeichnung(IDbReportDataStoreCallback dbReportDataStoreCallback) {

      // Search the buchung
      Konto konto = null;

      if (this.zeigeKostenstelleInformationen) {
        KontenplanEintrag currentKontenplanEintrag = null;

        if (this.currentKontoInfo.CurrentReportRow != null) {
          currentKontenplanEintrag =
            this
              .hauptKontenplanEintraege
              .FirstOrDefault(einEintrag => einEintrag.ID == this.currentKontoInfo.CurrentReportRow.Buchung.GegenKontoID && einEintrag.TypIstKontoTyp);
        }

        if (currentKontenplanEintrag != null) {
          konto = currentKontenplanEintrag.Konto;
        }
      }
      else
        konto = this.currentKontoInfo.Konto;

      // Get value
      string text = string.Empty;

      if (konto != null) {

        if (this.alternativeKontobezeichnung && konto.HatAlternativeBezeichnung) {
          text = konto.BezeichnungAlternativZeile1;
        }
        else
          text = konto.BezeichnungZeile1;
      }

      // Set value
      this.dbReportDataStoreCallback.SetValue(text);
    }


    /// <summary>
    /// The last detail row of a counter-account group is the one followed by no row, or by a row
    /// with a different counter-account. Example: counter-accounts A, A, B make rows 2 and 3 last.
    /// </summary>
    private bool IstLetzteDetailZeileKostenstellenauswertung() {

      ReportRow nextReportRow = this.currentKontoInfo.NextReportRow;
      ReportRow currentReportRow = this.currentKontoInfo.CurrentReportRow;

      if (nextReportRow == null)
        return true;

      if (nextReportRow.Buchung.GegenKontoID != currentReportRow.Buchung.GegenKontoID)
        return true;

      return false;
    }



    /// <summary>
    /// Precedence: always-report beats never-report, which beats the per-account secret flag. A
    /// secret account is hidden unless secret accounts are included in the options, and a null
    /// account is never hidden by the account rule.
    /// </summary>
    private static Boolean IstKontoSaldoVersteckt(Konto konto, ReportOptions reportOptions) {

      // Check KontoBuchungenReportProperties
      if (reportOptions.SaldoImmerRapportieren)
        return false;

      if (reportOptions.SaldoNieRapportieren)
        return true;

      if (konto != null && konto.KontoSaldiGeheim && !reportOptions.MitGeheimSaldoKontiKST) {
        return true;
      }

      return false;
    }


    /// <summary>
    /// Rejects out-of-range indices without touching any state. Otherwise it selects the account,
    /// rewinds its row iterator and raises newKontoFlag; callers must still call MoveNextReportRow
    /// to reach the first row.
    /// </summary>
    private bool SetNewKontoInfo(int indexOfNewKontoInfo) {
      
      if (indexOfNewKontoInfo < 0 || indexOfNewKontoInfo >= this.kontoInfos.Count)
        return false;

      this.indexOfCurrentKontoInfo = indexOfNewKontoInfo;
      this.currentKontoInfo = this.kontoInfos[indexOfNewKontoInfo];
      this.currentKontoInfo.ResetIterator();
      this.newKontoFlag = true;
      return true;
    }

    /// <summary>
    /// The Kontoblatt report and passes without data use the account itself. Otherwise the current
    /// row's counter-account is searched among main plan entries of account type that carry a
    /// Konto, returning null when absent.
    /// </summary>
    private Konto FindReferenzKontoForSaldoVersteckt(KontoInfo kontoInfo, Boolean NoDataFlag) {
      Konto referenzKonto = null;

      if (this.dbReport.ReportName == KontoBuchungenBase.KontoBuchungenReportKontoblatt) {
        return kontoInfo.Konto;
      }

      if (NoDataFlag) {
        referenzKonto = kontoInfo.Konto;
      }
      else {
        string kontoId = kontoInfo.CurrentReportRow.Buchung.GegenKontoID;

        Konto gefundenesKonto =
          this
              .hauptKontenplanEintraege
              .Where(eintrag => eintrag.TypIstKontoTyp && eintrag.Konto != null)
              .Select(eintrag => eintrag.Konto)
              .FirstOrDefault(einKonto => einKonto.KontoID == kontoId);

        if (gefundenesKonto != null) {
          referenzKonto = gefundenesKonto;
        }

      }
      return referenzKonto;
    }
    #endregion
    #region Currency Special

    /// <summary>
    /// Acts only when conversion into another currency is requested. It writes the option's rate
    /// into the calculator's currency object for the chosen code; a missing currency is ignored,
    /// and any exception is logged as a warning rather than stopping the report.
    /// </summary>
    private void SetUmrechnungsWaehrung() {

      if (!this.dbReport.KontoBuchungenReportOptions.UmrechnenInAndereWährung)
        return;

      string waehrungsKuerzel = this.dbReport.KontoBuchungenReportOptions.CurrencyCode;

      try {
        var w = this.dbReport.WaehrungsRechner.Waehrung(waehrungsKuerzel);
        if (w != null) {
          w.Kurs = this.dbReport.KontoBuchungenReportOptions.CurrencyRate;
        }
      }
      catch (Exception ex) {
        string error = string.Format("Exception by SetUmrechnungsWaehrung(). CurrencyCode:{0} Msg:{1}", waehrungsKuerzel, ex.Message);
        DravaLio.DravaLio.GetLogger(GetType()).Warn(error);
      }
    }
    #endregion
  }
}
