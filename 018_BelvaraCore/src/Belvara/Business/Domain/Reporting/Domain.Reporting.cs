using Belvara.Business.ExternalAddress;
using Belvara.Components;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Business.Domain
{
    /// <summary>The account values the reports read: description lines, flags of the chart, and the balances a finder or the chart updater computes.</summary>
    public partial class Konto
    {
        /// <summary>The description in the second language (two lines).</summary>
        public string BezeichnungAlternativ { get; set; }

        public string BezeichnungZeile1 { get { return Zeile(Bezeichnung, 0); } }
        public string BezeichnungZeile2 { get { return Zeile(Bezeichnung, 1); } }
        public string BezeichnungAlternativZeile1 { get { return Zeile(BezeichnungAlternativ, 0); } }
        public string BezeichnungAlternativZeile2 { get { return Zeile(BezeichnungAlternativ, 1); } }
        public bool HatAlternativeBezeichnung { get { return !string.IsNullOrWhiteSpace(BezeichnungAlternativ); } }

        /// <summary>Both description lines in one, separated by a blank.</summary>
        public string BezeichnungOhneZeilenumbruch
        {
            get { return (BezeichnungZeile1 + " " + BezeichnungZeile2).Trim(); }
        }

        public bool IstKostenstelle
        {
            get { return KontoTyp >= KontoTyp.KostenstelleSoll && KontoTyp <= KontoTyp.Hauptkostenstelle; }
        }

        public KontoKostenstelle KontoKostenstelle { get { return IstKostenstelle ? KontoKostenstelle.Stelle : KontoKostenstelle.Konto; } }
        public bool IstSollKonto { get { return !IstHabenKonto; } }
        public SollHaben SollHabenKonto { get { return IstHabenKonto ? SollHaben.Haben : SollHaben.Soll; } }

        /// <summary>The balances of the account are secret and are printed only on request.</summary>
        public bool KontoSaldiGeheim { get; set; }

        /// <summary>The account is marked to be condensed in account sheets.</summary>
        public bool Raffen { get; set; }

        public decimal SaldoVortragLeitwaehrung { get; set; }
        public decimal SaldoVortragFremdwaehrung { get; set; }
        public decimal SaldoLeitwaehrung { get; set; }
        public decimal SaldoFremdwaehrung { get; set; }
        public decimal SaldoAktuellesJahrLeitwaehrung { get; set; }
        public decimal SaldoVorjahrLeitwaehrung { get; set; }
        public decimal BudgetLeitwaehrung { get; set; }
        public decimal VorjahrSollDiff { get; set; }
        public decimal VorjahrHabenDiff { get; set; }

        /// <summary>The number of bookings on the account.</summary>
        public int AnzahlBuchungen { get; set; }

        /// <summary>No bookings and no carried-forward balance.</summary>
        public bool KontoIstLeer { get { return AnzahlBuchungen == 0 && SaldoVortragLeitwaehrung == 0 && SaldoVortragFremdwaehrung == 0; } }

        public bool KontoIstLeerUndSaldoVorjahrUndBudgetSindNull
        {
            get { return KontoIstLeer && SaldoVorjahrLeitwaehrung == 0 && BudgetLeitwaehrung == 0; }
        }

        private static string Zeile(string text, int index)
        {
            var zeilen = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            return index < zeilen.Length ? zeilen[index] : string.Empty;
        }
    }

    /// <summary>The settings the reports read.</summary>
    public partial class Einstellungen
    {
        public string LeitwaehrungKuerzel { get { return Leitwaehrung; } }
        public string MandantStrasse { get; set; }
        public string MandantPLZOrt { get; set; }
        public bool AuswertungsdatumUnterdruecken { get; set; }

        /// <summary>Balances are shown in a debit and a credit column instead of signed.</summary>
        public bool SaldiMitSollHabenDarstellung { get; set; }

        /// <summary>Folder of the previous year's mandate; empty when there is none.</summary>
        public string FilesystemPfadVorjahresMandant { get { return VorjahresMandantVerzeichnis; } }

        public DateRangeGeschaeftsjahr Geschaeftsjahr
        {
            get { return new DateRangeGeschaeftsjahr(GeschaeftsjahrVonDatumUTC, GeschaeftsjahrBisDatumUTC); }
        }
    }

    /// <summary>First and last day of a business year.</summary>
    public class DateRangeGeschaeftsjahr
    {
        public DateRangeGeschaeftsjahr(DateTime vonDatum, DateTime bisDatum)
        {
            VonDatum = vonDatum;
            BisDatum = bisDatum;
        }

        public DateTime VonDatum { get; private set; }
        public DateTime BisDatum { get; private set; }
    }

    public partial class OffenerPosten
    {
        public decimal BruttoBetragLeitwaehrung { get; set; }
        public decimal BruttoBetragFremdwaehrung { get; set; }
        public decimal BruttoSaldoVortragLeitwaehrung { get; set; }
        public decimal BruttoSaldoVortragFremdwaehrung { get; set; }
        public decimal TotalSollBuchungenLeitwaehrung { get; set; }
        public decimal TotalHabenBuchungenLeitwaehrung { get; set; }
        public decimal TotalSollBuchungenFremdwaehrung { get; set; }
        public decimal TotalHabenBuchungenFremdwaehrung { get; set; }
        public decimal BruttoSaldo { get { return BruttoSaldoLeitwaehrung; } }

        /// <summary>Amount and discount of the last payment.</summary>
        public decimal LzBetrag { get; set; }
        public decimal LzSkonto { get; set; }

        public DateTime FaelligDatumZeitUTC { get; set; }
        public DateTime FaelligDatum
        {
            get { return FaelligDatumZeitUTC.ToLocalTime().Date; }
            set { FaelligDatumZeitUTC = DateTime.SpecifyKind(value, DateTimeKind.Local).ToUniversalTime(); }
        }
        public DateTime ValutaDatumZeitUTC { get; set; }
        public DateTime ValutaDatum { get { return ValutaDatumZeitUTC.ToLocalTime().Date; } }
        public DateTime ZahlungsDatum { get; set; }

        /// <summary>Set by open items read with their personal account's currency flag.</summary>
        protected bool istFremdwaehrungsOP;

        public string FremdwaehrungKuerzel { get; set; }
        public bool IstFremdwaehrungsOP { get { return istFremdwaehrungsOP || !string.IsNullOrEmpty(FremdwaehrungKuerzel); } }
        public OffenerPostenTyp OffenerPostenTyp { get; set; }
        public int MahnStufe { get; set; }
        public int GeschaeftsfallNummer { get; set; }
        public int ZahlungslaufNummer { get; set; }
        public string SteuersatzID { get; set; }
        public string Code { get; set; }
        public string BankNr { get; set; }
        public string KontoNummerBankPost { get; set; }
    }

    public partial class Personenkonto
    {
        public Konto GegenKonto { get; set; }
        public Konto AkontoKonto { get; set; }
        public InterneBank InterneBank { get; set; }
        public decimal NettoSaldoLeitwaehrung { get; set; }
        public decimal NettoSaldoFremdwaehrung { get; set; }
        public decimal UmsatzVorjahrLeitwaehrung { get; set; }
        public decimal UmsatzVorvorjahrLeitwaehrung { get; set; }
    }

    public partial class InterneBank
    {
        public decimal Kreditlimite { get; set; }
    }

    public partial class Zahlungsbedingung
    {
        public string Text { get; set; }
    }

    /// <summary>A payment run of a subledger.</summary>
    public partial class Zahlungslauf
    {
        public int ZahlungslaufNummer { get; set; }
        public DateTime ZahlungsDatum { get; set; }
        public string WaehrungKuerzel { get; set; }
        public DateTime ValutaDatumZeitUTC { get; set; }

        /// <summary>Text of the run's payment-advice and remuneration type (creditors).</summary>
        public string AvisAndZahlungslaufVerguetungTypText { get; set; }

        /// <summary>Text of the run (debtors).</summary>
        public string ZahlungslaufInfo { get; set; }
    }

    public class ZahlungslaufDebi : Zahlungslauf
    {
    }

    public class ZahlungslaufKredi : Zahlungslauf
    {
    }

    /// <summary>One stored setting: section, key and value.</summary>
    public class Einstellung
    {
        public EinstellungSection Section { get; set; }
        public EinstellungKey Key { get; set; }
        public string Wert { get; set; }
    }

    /// <summary>The single settings read (by section and key).</summary>
    public partial class Einstellungen : IEnumerable<Einstellung>
    {
        private readonly List<Einstellung> gelesen = new List<Einstellung>();

        public List<Einstellung> Gelesen { get { return gelesen; } }

        public IEnumerator<Einstellung> GetEnumerator()
        {
            return gelesen.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>An open item taken into a payment run.</summary>
    public partial class ZahlungslaufEintrag
    {
        public int ZahlungslaufNummer { get; set; }
        public string OpId { get; set; }
    }

    /// <summary>A standing order: an amount paid from an internal bank every period from DatumStart to DatumEnd.</summary>
    public partial class Dauerauftrag
    {
        public int AuftragsNr { get; set; }
        public string Text { get; set; }
        public string BankNr { get; set; }
        public string Empfaenger { get; set; }
        public decimal Betrag { get; set; }
        public DateTime DatumStart { get; set; }
        public DateTime DatumEnd { get; set; }

        /// <summary>The repetition (a value of the liquidity plan's Periode); with InTagen every Tage days.</summary>
        public int Periode { get; set; }
        public int Tage { get; set; }

        /// <summary>The subledger (NebenbuecherTyp) of the order.</summary>
        public int Buecher { get; set; }
    }
}
