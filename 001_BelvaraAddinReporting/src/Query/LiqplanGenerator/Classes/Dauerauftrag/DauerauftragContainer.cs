/*
 * Turns standing orders into liquidity-plan rows. The DbAccess constructor loads every order the
 * finder returns and precomputes its due dates from the business-year start up to the last
 * reporting date. CollectDauerauftraegZeilen then splits these by ledger into general-ledger,
 * debtor and creditor row lists. For each row, FillDauerauftragZeile sums the due dates that fall
 * in each of five date windows, converts the amount at the bank's currency rate, and sets the sign
 * and accounts by ledger. The static total helper adds up any such row list.
 */
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Base;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag;
using Belvara.Business.Domain;
using Belvara.DAL.DbAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using static Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Base.DataContainerBase;
using LLDatasource = System.Collections.Generic.List<Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag.DauerauftragZeile>;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag
{
  public class DauerauftragContainer : DataContainerBase
  {
    /// <summary>
    /// The three row lists start empty; CollectDauerauftraegZeilen replaces them rather than
    /// appending to them.
    /// </summary>
    public List<DauerauftragZeile> DauerauftragZeilenHauptbuch { get; set; } = new();
    public List<DauerauftragZeile> DauerauftragZeilenDebi { get; set; } = new();
    public List<DauerauftragZeile> DauerauftragZeilenKredi { get; set; } = new();
    /// <summary>
    /// Filled only by the DbAccess constructor. After the currency-dictionary constructor it stays
    /// null until assigned, and the Collect methods need it set.
    /// </summary>
    public List<DauerauftragWithRepetition> DauerauftragWithRepetitions { get; set; }

    public DauerauftragContainer(DbAccess dbAccess, ReportOptions reportOptions) : base(dbAccess, reportOptions)
    {
      DauerauftragWithRepetitions = GetDauerAuftraegeFromDBInCorrectFormat();
    }
    public DauerauftragContainer(Dictionary<string, Waehrung> waehrungProInternenBank)
      : base(waehrungProInternenBank) { }

    public void CollectDauerauftraegZeilen()
    {
      DauerauftragZeilenHauptbuch = CollectHauptbuchDauerauftraege();
      DauerauftragZeilenDebi = CollectDebiKrediDauerauftraege(BuchArt.Debitoren);
      DauerauftragZeilenKredi = CollectDebiKrediDauerauftraege(BuchArt.Kreditoren);
    }

    /// <summary>
    /// Adds up the five amount columns over all rows. An empty list yields a row of zeros, and the
    /// other fields keep their defaults.
    /// </summary>
    public static DauerauftragZeile CollectDauerauftragTotalBetragZeile(LLDatasource dauerauftragZeilen)
    {
      var totalBetragZeile = new DauerauftragZeile();

      foreach (var dauerauftragZeile in dauerauftragZeilen)
      {
        totalBetragZeile.BetragStichdatum += dauerauftragZeile.BetragStichdatum;
        totalBetragZeile.BetragStichdatumX1 += dauerauftragZeile.BetragStichdatumX1;
        totalBetragZeile.BetragStichdatumX2 += dauerauftragZeile.BetragStichdatumX2;
        totalBetragZeile.BetragStichdatumX3 += dauerauftragZeile.BetragStichdatumX3;
        totalBetragZeile.BetragStichdatumX4 += dauerauftragZeile.BetragStichdatumX4;
      }
      return totalBetragZeile;
    }

    /// <summary>
    /// Each order's dates run from EinstellungenGJ.Geschaeftsjahr.VonDatum to StichdatumX4Tg in
    /// local time, so every later window is covered by this one list.
    /// </summary>
    private List<DauerauftragWithRepetition> GetDauerAuftraegeFromDBInCorrectFormat()
    {
      var dauerAuftraege = DalObjectFactory.CreateDauerauftragFinder(DbAccess).FindByParameters(true, false);
      var dauerAuftraegeWithRepetitions = new List<DauerauftragWithRepetition>();

      foreach (var dauerAuftrag in dauerAuftraege)
      {
        DauerauftragWithRepetition dAuftragWR = new DauerauftragWithRepetition();

        dAuftragWR.Dauerauftrag = dauerAuftrag;
        dAuftragWR.PaymentRepetition = CalcDauerAuftragRepetition(dauerAuftrag, EinstellungenGJ.Geschaeftsjahr.VonDatum,
          this.ReportOptions.StichdatumX4Tg.ToLocalTime());
        dauerAuftraegeWithRepetitions.Add(dAuftragWR);
      }
      return dauerAuftraegeWithRepetitions;
    }

    /// <summary>
    /// General-ledger orders are picked by Buecher == 0 and give two rows each. One is a negative
    /// row with GeldKonto set to Empfaenger; the other is an inverted, positive row with GeldKonto
    /// set to BankNr.
    /// </summary>
    public List<DauerauftragZeile> CollectHauptbuchDauerauftraege()
    {
      var dauerauftragZeilen = new List<DauerauftragZeile>();
      var hauptbuchDaList = DauerauftragWithRepetitions
                            .Where(dauerAuftrag => dauerAuftrag.Dauerauftrag.Buecher == 0).ToList();

      foreach (var hauptbuchDaWR in hauptbuchDaList)
      {
        var dauerauftrag = hauptbuchDaWR.Dauerauftrag;
        var paymentRepetition = hauptbuchDaWR.PaymentRepetition;
        var dauerauftragZeile = FillDauerauftragZeile(
          dauerauftrag, paymentRepetition, BuchArt.Hauptbuch, false);
        var dauerauftragZeileInvertiert = FillDauerauftragZeile(
          dauerauftrag, paymentRepetition, BuchArt.Hauptbuch, true);

        dauerauftragZeilen.Add(dauerauftragZeile);
        dauerauftragZeilen.Add(dauerauftragZeileInvertiert);
      }
      return dauerauftragZeilen;
    }//CollectHauptbuchDauer..

    /// <summary>
    /// Orders whose Buecher equals the BuchArt value give one row each.
    /// CalcDauerauftragBetragProStichdatum makes these amounts positive, so passing invert false
    /// does not make them negative.
    /// </summary>
    public List<DauerauftragZeile> CollectDebiKrediDauerauftraege(BuchArt buchArt)
    {
      var dauerauftragZeilen = new List<DauerauftragZeile>();
      var dauerauftragList = DauerauftragWithRepetitions.Where(
        dauerAuftrag => dauerAuftrag.Dauerauftrag.Buecher == (int)buchArt).ToList();

      foreach (var dauerauftragWR in dauerauftragList)
      {
        var dauerauftrag = dauerauftragWR.Dauerauftrag;
        var paymentRepetition = dauerauftragWR.PaymentRepetition;
        var dauerauftragZeile = FillDauerauftragZeile(
          dauerauftrag, paymentRepetition, buchArt, false);

        dauerauftragZeilen.Add(dauerauftragZeile);
      }
      return dauerauftragZeilen;
    }//CollectDebiKrediDauer..

    private DauerauftragZeile FillDauerauftragZeile(Belvara.Business.Domain.Dauerauftrag dauerauftrag,
      List<DateTime> paymentRepetation, BuchArt buchArt, bool invert)
    {
      // Five von/bis pairs, one per report column from X0 to X4, each used below as an inclusive
      // window.
      GetAlleStichdaten(out DateTime stichDatumX0Von, out DateTime stichDatumX1Von, out DateTime stichDatumX2Von,
        out DateTime stichDatumX3Von, out DateTime stichDatumX4Von, out DateTime stichDatumX0Bis, out DateTime stichDatumX1Bis,
        out DateTime stichDatumX2Bis, out DateTime stichDatumX3Bis, out DateTime stichDatumX4Bis);
      string geldKonto = string.Empty;
      string vonInterneBank = string.Empty;

      // Debtor and creditor rows, like the inverted general-ledger row, take BankNr as GeldKonto
      // and Empfaenger as VonInterneBank. The non-inverted general-ledger row swaps the two.
      if (buchArt == BuchArt.Debitoren || buchArt == BuchArt.Kreditoren)
      {
        geldKonto = dauerauftrag.BankNr;
        vonInterneBank = dauerauftrag.Empfaenger;
      }
      else
      {
        if (invert)
        {
          geldKonto = dauerauftrag.BankNr;
          vonInterneBank = dauerauftrag.Empfaenger;
        }
        else
        {
          geldKonto = dauerauftrag.Empfaenger;
          vonInterneBank = dauerauftrag.BankNr;
        }
      }
      return new DauerauftragZeile
      {
        Bezeichnung = string.Format("{0}: {1}", dauerauftrag.AuftragsNr, dauerauftrag.Text),
        FaelligkeitsDatum = GetDauerauftragFaelligkeit((Periode)dauerauftrag.Periode),
        GeldKonto = geldKonto,
        BetragStichdatum = CalcDauerauftragBetragProStichdatum(
          dauerauftrag, paymentRepetation, stichDatumX0Von, stichDatumX0Bis, buchArt, invert),
        BetragStichdatumX1 = CalcDauerauftragBetragProStichdatum(
          dauerauftrag, paymentRepetation, stichDatumX1Von, stichDatumX1Bis, buchArt, invert),
        BetragStichdatumX2 = CalcDauerauftragBetragProStichdatum(
          dauerauftrag, paymentRepetation, stichDatumX2Von, stichDatumX2Bis, buchArt, invert),
        BetragStichdatumX3 = CalcDauerauftragBetragProStichdatum(
          dauerauftrag, paymentRepetation, stichDatumX3Von, stichDatumX3Bis, buchArt, invert),
        BetragStichdatumX4 = CalcDauerauftragBetragProStichdatum(
          dauerauftrag, paymentRepetation, stichDatumX4Von, stichDatumX4Bis, buchArt, invert),
        VonInterneBank = vonInterneBank
      };
    }

    /// <summary>
    /// Maps the period to its localized resource text; any period outside the five cases gives an
    /// empty string.
    /// </summary>
    private string GetDauerauftragFaelligkeit(Periode periode)
    {
      var faelligkeit = string.Empty;

      switch (periode)
      {
        case Periode.Monatlich:
          faelligkeit = Properties.Resources.Faelligkeit_Monatlich; break;
        case Periode.Quartal:
          faelligkeit = Properties.Resources.Faelligkeit_Quartal; break;
        case Periode.HalbJaehrlich:
          faelligkeit = Properties.Resources.Faelligkeit_HalbJaehrlich; break;
        case Periode.Jaehrlich:
          faelligkeit = Properties.Resources.Faelligkeit_Jaehrlich; break;
        case Periode.InTagen:
          faelligkeit = Properties.Resources.Faelligkeit_In_Tagen; break;
      }
      return faelligkeit;
    }

    /// <summary>
    /// Counts the due dates inside the inclusive window and adds or subtracts Betrag for each one.
    /// Example: Betrag 100 with two dates in the window and resultatZunhemend false gives -200. A
    /// bank rate (Kurs) of 1.1 turns that into -220, and for debtors or creditors Math.Abs makes it
    /// 220.
    /// </summary>
    public decimal CalcDauerauftragBetragProStichdatum(Belvara.Business.Domain.Dauerauftrag dauerauftrag,
      List<DateTime> paymentRepetition, DateTime vonDatum, DateTime bisDatum, BuchArt buchArt, bool resultatZunhemend)
    {
      decimal betrag = new decimal();

      foreach (var pr in paymentRepetition)
      {
        if (pr >= vonDatum && pr <= bisDatum)
        {
          if (resultatZunhemend)
          {
            betrag += dauerauftrag.Betrag;
          }
          else
          {
            betrag -= dauerauftrag.Betrag;
          }
        }
      }
      // A zero amount skips the rate lookup. A BankNr missing from WaehrungProInternenBank leaves
      // the amount unconverted.
      if (betrag != decimal.Zero)
      {
        if (WaehrungProInternenBank.TryGetValue(dauerauftrag.BankNr, out Waehrung waehrung))
        {
          betrag *= waehrung.Kurs;
        }
      }
      if (buchArt == BuchArt.Kreditoren || buchArt == BuchArt.Debitoren)
      {
        betrag = Math.Abs(betrag);
      }
      return betrag;
    }//CalcDauerauftragBetrag..

    /// <summary>
    /// Steps from DatumStart up to bisDatum but keeps only dates on or after vonDatum and not past
    /// the order's end date. Steps taken before vonDatum still advance the date without being
    /// recorded.
    /// </summary>
    public List<DateTime> CalcDauerAuftragRepetition
      (Business.Domain.Dauerauftrag dauerauftrag, DateTime vonDatum, DateTime bisDatum)
    {
      DateTime faelligDatum = dauerauftrag.DatumStart;
      DateTime endDatum = dauerauftrag.DatumEnd;

      // An end date whose date part matches the 1970 epoch start counts as open-ended, so payments
      // then run up to bisDatum.
      if (endDatum.ToShortDateString() == new DateTime(1970, 1, 1).ToShortDateString())
      {
        endDatum = DateTime.MaxValue;
      }

      var paymentRepetation = new List<DateTime>();

      if (dauerauftrag.Periode == (int)Periode.InTagen)
      {
        for (var payDate = faelligDatum; payDate <= bisDatum; payDate = payDate.AddDays(dauerauftrag.Tage))
        {
          if (payDate >= vonDatum && payDate <= endDatum)
          {
            paymentRepetation.Add(payDate);
          }
        }
      }
      else
      {
        var MonthsToBeSkipped = 0;
        switch ((Periode)dauerauftrag.Periode)
        {
          case Periode.Monatlich:
            MonthsToBeSkipped = 1;
            break;
          case Periode.Quartal:
            MonthsToBeSkipped = 3;
            break;
          case Periode.HalbJaehrlich:
            MonthsToBeSkipped = 6;
            break;
          case Periode.Jaehrlich:
            MonthsToBeSkipped = 12;
            break;
        }

        // AddMonths clamps to the last day of the month, and each step starts from the previous
        // date. So an order starting on January 31 falls on February 28 (29 in leap years), then
        // on March 28, and keeps that day from then on.
        for (var payDate = faelligDatum; payDate <= bisDatum; payDate = payDate.AddMonths(MonthsToBeSkipped))
        {
          if (payDate >= vonDatum && payDate <= endDatum)
          {
            paymentRepetation.Add(payDate);
          }
        }
      }
      return paymentRepetation;
    }//CalcDauerAuftragRepetition..

  }
}
