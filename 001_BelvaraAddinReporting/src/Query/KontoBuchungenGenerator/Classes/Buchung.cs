/*
 * Extends the domain posting with a second tax id and with checks against the report's UTC date
 * range. Rows arrive through the DataRow constructor, which maps the shared columnList via the
 * base class and reads the extra tax column itself. The copy constructor instead lifts an existing
 * domain posting field by field. SteuerID merges both tax ids, SetTaxIds can overwrite them later,
 * and IsInReportedPeriod combines the two bound checks.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Database;
using System;
using System.Data;

namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes
{
  public class Buchung : Belvara.Business.Domain.Buchung
  {
    private string _taxid;


    /// <summary>
    /// A DBNull tax column becomes an empty string, so _taxid is never null after this constructor.
    /// </summary>
    public Buchung(DataRow dataRow)  : base(Buchung.columnList, dataRow)
    {
      _taxid = dataRow["_taxid"] == DBNull.Value ? "" : (string)dataRow["_taxid"];
    }

    /// <summary>
    /// Copies state from an already loaded domain posting. _taxid is not touched here, so it stays
    /// null until SetTaxIds sets it.
    /// </summary>
    public Buchung(Belvara.Business.Domain.Buchung item)
    {
      belegGruppe = item.BelegGruppe;
      Beleg = item.Beleg;
      belegNummer = item.BelegNummer;
      benutzername = item.Benutzername;
      bruttoBetragFremdwaehrung = item.BruttoBetragFremdwaehrung;
      BuchungsDatum = item.BuchungsDatum;
      buchungsDatumZeitUTC = item.BuchungsDatumZeitUTC;
      buchungsMaskeTyp = (int)item.BuchungsMaskeTyp;
      buchungsText = item.BuchungsText;
      BuchungsTextZeile1 = item.BuchungsTextZeile1;
      BuchungsTextZeile2 = item.BuchungsTextZeile2;
      buchungsTyp = item.BuchungsTyp;
      buchungsUrsprung = item.BuchungsUrsprung;
      code = item.Code;
      dokumentID = item.DokumentID;
      geschaeftsfallNummer = item.GeschaeftsfallNummer;
      istSollBuchung = item.IstSollBuchung;
      kontoID = item.KontoID;
      nettoBetragLeitwaehrung = item.NettoBetragLeitwaehrung;
      opID = item.OpID;
      pkID = item.PkID;
      steuerBetragLeitwaehrung = item.SteuerBetragLeitwaehrung;
      steuersatzID = item.SteuersatzID;
      UnitOfWork = item.UnitOfWork;
      RecordId = item.RecordId;
      position = item.Position;
      gegenKontoID = item.GegenKontoID;
      positionKostenstellenBuchungEinsBasiert = item.PositionKostenstellenBuchungEinsBasiert;
      positionSteuerBuchungEinsBasiert = item.PositionSteuerBuchungEinsBasiert;
      istEntstehungsbuchungOP = item.IstEntstehungsbuchungOP;
      istTransitorischeBuchung = item.IstTransitorischeBuchung;
      timestampDatumZeitUTC = item.TimestampDatumZeitUTC;
      timestampID = item.TimestampID;
      opID = item.OpID;
      pkID = item.PkID;
      istEntstehungsbuchungGF = item.IstEntstehungsbuchungGF;
      journalzeilenNummer = item.JournalzeilenNummer;
      mwstFixierNummer = item.MwstFixierNummer;
      istBeimTreuhaender = item.IstBeimTreuhaender;
      revision = item.Revision;
      revisionTimestampUTC = item.RevisionTimestampUTC;
      revisionInfoID = item.RevisionInfoID;
      istRueckbuchung = item.IstRueckbuchung;
      originObsolete = item.OriginObsolete;
      kontoIstFremdwaehrungsKonto = item.KontoIstFremdwaehrungsKonto;
      valdate = item.Valdate;
      taxdate = item.Taxdate;
      periodVon = item.PeriodVon;
      periodBis = item.PeriodBis;
      futGFNum = item.FutGFNum;
      periodType = item.PeriodType;
      roundType = item.RoundType;
      isAntizipative = item.IsAntizipative;
      isRestored = item.IsRestored;
      res = item.Res;
    }

    /// <summary>
    /// Prefers SteuersatzID and falls back to _taxid only when that is null or empty. With both
    /// empty it returns _taxid, which is an empty string or null depending on the constructor.
    /// </summary>
    public string SteuerID
    {
      get
      {
        if (!string.IsNullOrEmpty(SteuersatzID))
          return SteuersatzID;
        else
          return _taxid;
      }
    }


    /// <summary>
    /// Column names handed to both the base constructor and DbColumnProvider, so both work from the
    /// same column set.
    /// </summary>
    private static string[] columnList = new string[]
    {
      "beleg",
      "index",
      "konto",
      "date",
      "buchtype",
      "fhaben",
      "invisible",
      "isausbuchung",
      "bNoFwKonto",
      "gkonto",
      "amount",
      "tax",
      "fwamount",
      "text",
      "stampdate",
      "stampid",
      "GFNum",
      "taxid",
      "kstidx",
      "code",
      "lastuserchanged"
    };

    /// <summary>
    /// Builds the provider on first access and reuses it afterwards for every Buchung, since the
    /// backing field is static.
    /// </summary>
    public static IDbColumnProvider DbColumnProvider
    {
      get
      {
        if (Buchung.dbColumnProvider == null)
        {
          Buchung.dbColumnProvider = new DbColumnProvider(DbTableType.Buchung, Buchung.columnList);
        }
        return Buchung.dbColumnProvider;
      }
    }

    private static IDbColumnProvider dbColumnProvider = null;


    /// <summary>
    /// Both bounds are inclusive, so a posting exactly at DatumVonUTC or DatumBisUTC counts as
    /// inside. A bound whose flag is unset never excludes anything, so with neither flag set every
    /// posting is in the period.
    /// </summary>
    public bool IsInReportedPeriod(ReportOptions reportOptions)
    {
      return !this.IsBeforeReportedPeriod(reportOptions) && !this.IsAfterReportedPeriod(reportOptions);
    }

    public bool IsBeforeReportedPeriod(ReportOptions reportOptions)
    {
      if (reportOptions.IstDatumVonUTCGesetzt)
        return this.BuchungsDatumZeitUTC.CompareTo(reportOptions.DatumVonUTC) < 0;
      else
        return false;
    }

    public bool IsAfterReportedPeriod(ReportOptions reportOptions)
    {
      if (reportOptions.IstDatumBisUTCGesetzt)
        return this.BuchungsDatumZeitUTC.CompareTo(reportOptions.DatumBisUTC) > 0;
      else
        return false;
    }

    /// <summary>
    /// Null or empty arguments leave the current value in place. For example, SetTaxIds("", "V1")
    /// keeps steuersatzID and only replaces _taxid.
    /// </summary>
    public void SetTaxIds(string SteuersatzID, string TaxID)
    {
      if (!string.IsNullOrEmpty(SteuersatzID))
        this.steuersatzID = SteuersatzID;
      if (string.IsNullOrEmpty(TaxID))
        return;
      this._taxid = TaxID;
    }
  }
}
