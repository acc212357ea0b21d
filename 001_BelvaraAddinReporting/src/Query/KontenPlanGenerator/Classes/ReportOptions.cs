/*
 * Reads report settings from a key-value store and exposes each one as a typed, read-only
 * property. Every property looks up its own string key through the KeyValueStoreGetter built in
 * the constructor, passing a fallback value of the property's type. Nothing is cached in this
 * class, so each read goes back to the getter. A few values are derived rather than stored: the
 * cost-center filter flag and id are computed from KostenstelleIdUndBezeichnung, and that filter
 * forces groups and key figures to be hidden. Enum options are stored as integers and cast back on
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belvara.Business.Domain;
using Belvara.Components.Utility;
using DravaLio;

namespace Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes
{
    internal class ReportOptions
    {
        /// <summary>
        /// Stored in the store as an integer, so member order fixes the values: Top=0, Bottom=1,
        /// None=2. Reordering or inserting members changes what saved settings mean.
        /// </summary>
        public enum ReportTotalPosition
        {
            Top,
            Bottom,
            None
        }

        /// <summary>
        /// Stored as an integer like ReportTotalPosition: Normal=0, BisStufe=1,
        /// NachAuswertungsAnsicht=2, KostenstelleKostentraeger=3. Keep the order stable.
        /// </summary>
        public enum ReportKontenplanDarstellungsFormat { Normal, BisStufe, NachAuswertungsAnsicht, KostenstelleKostentraeger }

        /// <summary>
        /// Set once in the constructor; every property reads only through this getter.
        /// </summary>
        private KeyValueStoreGetter reportOptionsGetter;

        /// <summary>
        /// Wraps the given store. No setting is read until a property is accessed.
        /// </summary>
        public ReportOptions(IKeyValueStore reportOptions)
        {
            reportOptionsGetter = new KeyValueStoreGetter(reportOptions);
        }

        /// <summary>
        /// Each private static string holds the store key of the property below it. The key string,
        /// not the field or property name, is what must match stored data.
        /// </summary>
        private static string _OptionTotalPosition = "OptionTotalPosition";
        public ReportOptions.ReportTotalPosition OptionTotalPosition
        {
            // The fallback is passed as an int and the result is cast to the enum without a range
            // check. A stored integer outside 0..2 yields a ReportTotalPosition value that names
            // no member; Bottom is the fallback.
            get { return (ReportOptions.ReportTotalPosition)reportOptionsGetter.GetValue(_OptionTotalPosition, (int)ReportOptions.ReportTotalPosition.Bottom); }
        }

        private static string _OptionMitSaldoVortrag = "OptionMitSaldoVortrag";
        public bool OptionMitSaldoVortrag
        {
            // Falls back to true, unlike most boolean options here, which fall back to false.
            get { return reportOptionsGetter.GetValue(_OptionMitSaldoVortrag, true); }
        }

        private static string _Fixpunkt = "Fixpunkt";
        public int Fixpunkt
        {
            get { return reportOptionsGetter.GetValue(_Fixpunkt, 0); }
        }

        public FixpunktTyp FixpunktEnum
        {
            // Plain cast of the stored integer. Any integer, including one that names no
            // FixpunktTyp member, passes through unchanged, and the fallback 0 maps to whichever
            // member has value 0.
            get { return (FixpunktTyp)this.Fixpunkt; }
        }

        public bool FilterKostenstellenId
        {
            // True when the combined cost-center text holds any non-whitespace character. This one
            // flag drives KostenstellenId, GruppenAusblenden and KennzahlenAusblenden.
            get { return !string.IsNullOrWhiteSpace(this.KostenstelleIdUndBezeichnung); }
        }

        public string KostenstellenId
        {
            get {
                string resultString = string.Empty;
                if (this.FilterKostenstellenId) {
                    // Keeps the text before the first single space: "4711 Verwaltung" gives
                    // "4711", and a text with no space is returned whole. The split does not trim,
                    // so " 4711 Verwaltung" gives an empty first token and therefore an empty
                    // result.
                    List<String> kostenstellenIdUndBezeichnung = this.KostenstelleIdUndBezeichnung.Split(new char[] { ' ' }).ToList();

                    if (kostenstellenIdUndBezeichnung.Any()) {
                        resultString = kostenstellenIdUndBezeichnung.First();
                    }
                }
                // Empty when no cost-center filter is set.
                return resultString;
            }
        }

        private static string _DatumVonUTC = "DatumVonUTC";
        public DateTime DatumVonUTC
        {
            // A missing date bound falls back to the widest range: DateTime.MinValue for the start
            // here and DateTime.MaxValue for the end below. The budget and prior-year ranges
            // follow the same pattern.
            get { return reportOptionsGetter.GetValue(_DatumVonUTC, DateTime.MinValue); }
        }

        private static string _DatumBisUTC = "DatumBisUTC";
        public DateTime DatumBisUTC
        {
            get { return reportOptionsGetter.GetValue(_DatumBisUTC, DateTime.MaxValue); }
        }

        private static string _BudgetDatumVonUTC = "BudgetDatumVonUTC";
        public DateTime BudgetDatumVonUTC
        {
            get { return reportOptionsGetter.GetValue(_BudgetDatumVonUTC, DateTime.MinValue); }
        }

        private static string _BudgetDatumBisUTC = "BudgetDatumBisUTC";
        public DateTime BudgetDatumBisUTC
        {
            get { return reportOptionsGetter.GetValue(_BudgetDatumBisUTC, DateTime.MaxValue); }
        }

        private static string _AktuellesGeschaeftsJahr = "AktuellesGeschaeftsJahr";
        public int AktuellesGeschaeftsJahr
        {
            // Falls back to 0 when no year is stored.
            get { return reportOptionsGetter.GetValue(_AktuellesGeschaeftsJahr, 0); }
        }

        private static string _VorjahresdatenInUse = "VorjahresdatenInUse";
        public bool VorjahresdatenInUse
        {
            get { return reportOptionsGetter.GetValue(_VorjahresdatenInUse, false); }
        }

        private static string _IsHauptKontenplanVorjahrTempTable = "IsHauptKontenplanVorjahrTempTable";
        public bool IsHauptKontenplanVorjahrTempTable
        {
            get { return reportOptionsGetter.GetValue(_IsHauptKontenplanVorjahrTempTable, false); }
        }

        private static string _HauptKontenplanVorjahrTableID = "HauptKontenplanVorjahrTableID";
        public int HauptKontenplanVorjahrTableID
        {
            get { return reportOptionsGetter.GetValue(_HauptKontenplanVorjahrTableID, 0); }
        }

        private static string _VorjahresdatenDatumVonUTC = "VorjahresdatenDatumVonUTC";
        public DateTime VorjahresdatenDatumVonUTC
        {
            get { return reportOptionsGetter.GetValue(_VorjahresdatenDatumVonUTC, DateTime.MinValue); }
        }

        private static string _VorjahresdatenDatumBisUTC = "VorjahresdatenDatumBisUTC";
        public DateTime VorjahresdatenDatumBisUTC
        {
            get { return reportOptionsGetter.GetValue(_VorjahresdatenDatumBisUTC, DateTime.MaxValue); }
        }

        private static string _MitBudgetDaten = "MitBudgetDaten";
        public bool MitBudgetDaten
        {
            get { return reportOptionsGetter.GetValue(_MitBudgetDaten, false); }
        }

        private static string _ApplyBudgetID = "ApplyBudgetID";
        public int ApplyBudgetID
        {
            // Falls back to -1, whereas the other id settings in this class fall back to 0.
            get { return reportOptionsGetter.GetValue(_ApplyBudgetID, -1); }
        }

        /// <summary>
        /// The field name differs from the key; stored data uses
        /// "UserDefEigeneSeitenvorschubStufe".
        /// </summary>
        private static string _UserDefOwnNewPageLevel = "UserDefEigeneSeitenvorschubStufe";
        public bool UserDefEigeneSeitenvorschubStufe
        {
            get { return reportOptionsGetter.GetValue(_UserDefOwnNewPageLevel, false); }
        }

        private static string _UsersOwnNewPageLevel = "UsersEigeneSeitenvorschubStufe";
        public int UsersEigeneSeitenvorschubStufe
        {
            // Level falls back to 2.
            get { return reportOptionsGetter.GetValue(_UsersOwnNewPageLevel, 2); }
        }

        private static string _GruppenAusblenden = "GruppenAusblenden";
        public bool GruppenAusblenden {
            get {
                // The stored value is read first, with fallback false. An active cost-center
                // filter then overrides it to true even when the store says false.
                var gruppenAusblenden = reportOptionsGetter.GetValue(_GruppenAusblenden, false);

                if (this.FilterKostenstellenId) {
                    gruppenAusblenden = true;
                }
                return gruppenAusblenden;
            }
        }

        private static string _MitLeerenKontiUndGruppen = "MitLeerenKontiUndGruppen";
        public bool MitLeerenKontiUndGruppen
        {
            get { return reportOptionsGetter.GetValue(_MitLeerenKontiUndGruppen, false); }
        }

        private static string _MitBalancedKonti = "MitBalancedKonti";
        /// <summary>
        /// Falls back to true, as do MitKontonummer, MitGeheimSaldoKonti and
        /// BudgetauszugIstWertVergleich.
        /// </summary>
        public bool MitBalancedKonti
        {
            get { return reportOptionsGetter.GetValue(_MitBalancedKonti, true); }
        }

        private static string _MitBalancedKontiInklNoPrintKonti = "MitBalancedKontiInklNoPrintKonti";
        public bool MitBalancedKontiInklNoPrintKonti
        {
            get { return reportOptionsGetter.GetValue(_MitBalancedKontiInklNoPrintKonti, false); }
        }

        private static string _MitKontonummer = "MitKontonummer";
        public bool MitKontonummer
        {
            get { return reportOptionsGetter.GetValue(_MitKontonummer, true); }
        }

        private static string _MitUnsichtbarenKonti = "MitUnsichtbarenKonti";
        public bool MitUnsichtbarenKonti
        {
            get { return reportOptionsGetter.GetValue(_MitUnsichtbarenKonti, false); }
        }

        private static string _MitGeheimSaldoKonti = "MitGeheimSaldoKonti";
        public bool MitGeheimSaldoKonti
        {
            get { return reportOptionsGetter.GetValue(_MitGeheimSaldoKonti, true); }
        }

        private static string _KennzahlenAusblenden = "KennzahlenAusblenden";
        public bool KennzahlenAusblenden {
            get {
                var kennzahlenAusblenden = reportOptionsGetter.GetValue(_KennzahlenAusblenden, false);
                // Same override as GruppenAusblenden: a non-blank KostenstelleIdUndBezeichnung
                // forces this to true.
                if (this.FilterKostenstellenId) {
                    kennzahlenAusblenden = true;
                }
                return kennzahlenAusblenden;
            }
        }

        private static string _OhneSpalteProzentvergleich = "OhneSpalteProzentvergleich";
        public bool OhneSpalteProzentvergleich
        {
            get { return reportOptionsGetter.GetValue(_OhneSpalteProzentvergleich, false); }
        }

        private static string _ApplyKontenplanName = "ApplyKontenplanName";
        public string ApplyKontenplanName
        {
            get { return reportOptionsGetter.GetValue(_ApplyKontenplanName, string.Empty); }
        }

        private static string _ApplyKontenplanID = "ApplyKontenplanID";
        public int ApplyKontenplanID
        {
            get { return reportOptionsGetter.GetValue(_ApplyKontenplanID, 0); }
        }

        private static string _KontenplanDarstellungsFormat = "KontenplanDarstellungsFormat";
        public ReportOptions.ReportKontenplanDarstellungsFormat KontenplanDarstellungsFormat
        {
            // Same unchecked integer-to-enum cast as OptionTotalPosition, with Normal (0) as the
            // fallback.
            get { return (ReportOptions.ReportKontenplanDarstellungsFormat)reportOptionsGetter.GetValue(_KontenplanDarstellungsFormat, (int)ReportOptions.ReportKontenplanDarstellungsFormat.Normal); }
        }

        private static string _KontenplanDarstellungsStufenTiefe = "KontenplanDarstellungsStufenTiefe";
        public int KontenplanDarstellungsStufenTiefe
        {
            // Depth falls back to 5.
            get { return reportOptionsGetter.GetValue(_KontenplanDarstellungsStufenTiefe, 5); }
        }

        private static string _ApplyKontenplanDarstellungsAnsicht = "ApplyKontenplanDarstellungsAnsicht";
        public string ApplyKontenplanDarstellungsAnsicht
        {
            get { return reportOptionsGetter.GetValue(_ApplyKontenplanDarstellungsAnsicht, string.Empty); }
        }

        private static string _CurrencyCode = "CurrencyCode";
        public string CurrencyCode
        {
            get { return reportOptionsGetter.GetValue(_CurrencyCode, string.Empty); }
        }

        private static string _CurrencyRateDescription = "CurrencyRateDescription";
        public string CurrencyRateDescription
        {
            get { return reportOptionsGetter.GetValue(_CurrencyRateDescription, string.Empty); }
        }

        /// <summary>
        /// The key contains the character ä and must match stored keys character for character.
        /// </summary>
        private static string _UmrechnenInAndereWährung = "UmrechnenInAndereWährung";
        public bool UmrechnenInAndereWährung
        {
            get { return reportOptionsGetter.GetValue(_UmrechnenInAndereWährung, false); }
        }

        private static string _CurrencyRate = "CurrencyRate";
        public decimal CurrencyRate
        {
            // Only this property guards its read. If the getter throws, for example on a stored
            // value it cannot convert to decimal, the message is logged as a warning and 0 is
            // returned instead of the exception propagating.
            get {
                decimal result = 0;
                try {
                    result = reportOptionsGetter.GetValue(_CurrencyRate, decimal.Zero);
                }
                catch (Exception ex) {
                    result = 0;
                    string message = String.Format("Exception by converting CurrencyRate.  Msg:{0}", ex.Message);
                    DravaLio.DravaLio.GetLogger(this.GetType()).Warn(message);
                }
                return result;
            }
        }

        private static string _UsedBudget = "UsedBudget";
        public string UsedBudget
        {
            get { return reportOptionsGetter.GetValue(_UsedBudget, string.Empty); }
        }
        private static string _UsedVergleichsBudget = "UsedVergleichsBudget";
        public string UsedVergleichsBudget
        {
            get { return reportOptionsGetter.GetValue(_UsedVergleichsBudget, string.Empty); }
        }

        private static string _ProzentBasisWert = "ProzentBasisWert";
        public double ProzentBasisWert
        {
            // The fallback literal 100 is an integer; the property returns it as a double.
            get { return reportOptionsGetter.GetValue(_ProzentBasisWert, 100); }
        }

        private static string _MitBudgetForecast = "MitBudgetForecast";
        public bool MitBudgetForecast
        {
            get { return reportOptionsGetter.GetValue(_MitBudgetForecast, false); }
        }

        private static string _KostenstelleIdUndBezeichnung = "KostenstelleIdUndBezeichnung";
        public string KostenstelleIdUndBezeichnung
        {
            // Raw combined text behind FilterKostenstellenId and KostenstellenId. KostenstellenId
            // keeps only the part before the first space.
            get { return reportOptionsGetter.GetValue(_KostenstelleIdUndBezeichnung, string.Empty); }
        }

        private static string _MitVergleichswerten = "MitVergleichswerten";
        public bool MitVergleichswerten
        {
            get { return reportOptionsGetter.GetValue(_MitVergleichswerten, false); }
        }

        /// <summary>
        /// The key is "ReportIsMitVorjahresvergleich", not the property name.
        /// </summary>
        private static string _MitVorjahresvergleich = "ReportIsMitVorjahresvergleich";
        public bool MitVorjahresvergleich
        {
            get { return reportOptionsGetter.GetValue(_MitVorjahresvergleich, false); }
        }

        private static string _BudgetPeriode1VonDatumUTC = "BudgetPeriode1VonDatumUTC";
        public DateTime BudgetPeriode1VonDatumUTC
        {
            // Unlike DatumVonUTC, each budget period start falls back to DateTime.MaxValue, the
            // same as its end. An unset period therefore has both start and end at MaxValue.
            get { return reportOptionsGetter.GetValue(_BudgetPeriode1VonDatumUTC, DateTime.MaxValue); }
        }

        private static string _BudgetPeriode1BisDatumUTC = "BudgetPeriode1BisDatumUTC";
        public DateTime BudgetPeriode1BisDatumUTC
        {
            get { return reportOptionsGetter.GetValue(_BudgetPeriode1BisDatumUTC, DateTime.MaxValue); }
        }

        private static string _BudgetPeriode2VonDatumUTC = "BudgetPeriode2VonDatumUTC";
        public DateTime BudgetPeriode2VonDatumUTC
        {
            get { return reportOptionsGetter.GetValue(_BudgetPeriode2VonDatumUTC, DateTime.MaxValue); }
        }

        private static string _BudgetPeriode2BisDatumUTC = "BudgetPeriode2BisDatumUTC";
        public DateTime BudgetPeriode2BisDatumUTC
        {
            get { return reportOptionsGetter.GetValue(_BudgetPeriode2BisDatumUTC, DateTime.MaxValue); }
        }

        private static string _BudgetPeriode3VonDatumUTC = "BudgetPeriode3VonDatumUTC";
        public DateTime BudgetPeriode3VonDatumUTC
        {
            get { return reportOptionsGetter.GetValue(_BudgetPeriode3VonDatumUTC, DateTime.MaxValue); }
        }

        private static string _BudgetPeriode3BisDatumUTC = "BudgetPeriode3BisDatumUTC";
        public DateTime BudgetPeriode3BisDatumUTC
        {
            get { return reportOptionsGetter.GetValue(_BudgetPeriode3BisDatumUTC, DateTime.MaxValue); }
        }

        private static string _BudgetPeriode4VonDatumUTC = "BudgetPeriode4VonDatumUTC";
        public DateTime BudgetPeriode4VonDatumUTC
        {
            get { return reportOptionsGetter.GetValue(_BudgetPeriode4VonDatumUTC, DateTime.MaxValue); }
        }

        private static string _BudgetPeriode4BisDatumUTC = "BudgetPeriode4BisDatumUTC";
        public DateTime BudgetPeriode4BisDatumUTC
        {
            get { return reportOptionsGetter.GetValue(_BudgetPeriode4BisDatumUTC, DateTime.MaxValue); }
        }

        private static string _ReportIsBudgetAuszug = "ReportIsBudgetAuszug";
        public bool ReportIsBudgetAuszug
        {
            get { return reportOptionsGetter.GetValue(_ReportIsBudgetAuszug, false); }
        }

        private static string _ReportShowsAllRoot = "ReportShowsAllRoot";
        public bool ReportShowsAllRoot
        {
            get { return reportOptionsGetter.GetValue(_ReportShowsAllRoot, false); }
        }

        private static string _Kontonummer_Einruecken = "Kontonummer_Einruecken";
        public bool Kontonummer_Einruecken
        {
            get { return reportOptionsGetter.GetValue(_Kontonummer_Einruecken, false); }
        }

        private static string _BudgetauszugNurKostenstelle = "BudgetauszugNurKostenstelle";
        public bool BudgetauszugNurKostenstelle
        {
            get { return reportOptionsGetter.GetValue(_BudgetauszugNurKostenstelle, false); }
        }

        private static string _BudgetauszugIstWertVergleich = "BudgetauszugIstWertVergleich";
        public bool BudgetauszugIstWertVergleich
        {
            get { return reportOptionsGetter.GetValue(_BudgetauszugIstWertVergleich, true); }
        }

        private static string _BudgetauszugVergleichsBudget = "BudgetauszugVergleichsBudget";
        public string BudgetauszugVergleichsBudget
        {
            get { return reportOptionsGetter.GetValue(_BudgetauszugVergleichsBudget, string.Empty); }
        }

        private static string _BudgetauszugVergleichsBudgetID = "BudgetauszugVergleichsBudgetID";
        public int BudgetauszugVergleichsBudgetID
        {
            get { return reportOptionsGetter.GetValue(_BudgetauszugVergleichsBudgetID, 0); }
        }

        /// <summary>
        /// The key is spelled "ReportIsBudgetVegleich" and must stay so to match stored data.
        /// </summary>
        private static string _ReportIsBudgetVegleich = "ReportIsBudgetVegleich";
        public bool ReportIsBudgetVegleich
        {
            get { return reportOptionsGetter.GetValue(_ReportIsBudgetVegleich, false); }
        }

        private static string _BudgetVergleichBudgetIDPeriode1 = "BudgetVergleichBudgetIDPeriode1";
        public int BudgetVergleichBudgetIDPeriode1
        {
            get { return reportOptionsGetter.GetValue(_BudgetVergleichBudgetIDPeriode1, 0); }
        }

        private static string _BudgetVergleichBudgetIDPeriode2 = "BudgetVergleichBudgetIDPeriode2";
        public int BudgetVergleichBudgetIDPeriode2
        {
            get { return reportOptionsGetter.GetValue(_BudgetVergleichBudgetIDPeriode2, 0); }
        }

        private static string _ProfitCenterAbrechnungErlauben = "ProfitCenterAbrechnungErlauben";
        public bool ProfitCenterAbrechnungErlauben
        {
            get { return reportOptionsGetter.GetValue(_ProfitCenterAbrechnungErlauben, false); }
        }
    }
}
