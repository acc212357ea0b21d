/*
 * Computes vertical comparison values for chart-of-accounts entries, each expressing an account's
 * amount against a main-group basis. The constructor takes the current and optional prior-year
 * KontenplanParser and immediately caches the BilanzAktiven, BilanzPassiven and ErfolgErtrag
 * main-group entries plus percentage bases of 100. Rechne dispatches on the requested type; all
 * but Forecast end in Vergleichswert, which picks the basis by the entry's VertikalVergleichsTyp
 * and uses the inherited GetWert and CalcProzentWert. Only the prior-year path passes report
 * options, enabling prior-year basis lookup and day-based proration.
 */
using System;
using System.Linq;
using Belvara.Business.Kontenplan;
using Belvara.Business.Domain;

namespace Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes
{   
    /// <summary>
    /// Klasse zum Berechnen der vertikalen Vergleichswerte
    /// </summary>
    class VertikalVergleichswertRechner : VergleichswertRechner
    {

        /// <summary>
        /// Percentage bases paired with the entries in Basiswerte; CalcAndStoreValues sets every
        /// field to 100 for both years, and Vergleichswert passes the field for the entry's group
        /// as the first argument of CalcProzentWert.
        /// </summary>
        private struct ProzentBasiswerte
        {
            public decimal BilanzAktiven;
            public decimal BilanzPassiven;
            public decimal ErfolgErtrag;

            public ProzentBasiswerte(decimal bilanzAktiven, decimal bilanzPassiven, decimal erfolgErtrag)
            {
                BilanzAktiven = bilanzAktiven;
                BilanzPassiven = bilanzPassiven;
                ErfolgErtrag = erfolgErtrag;
            }
        }
        
        private Belvara.Business.Kontenplan.KontenplanParser kontenplanParser;
        private Belvara.Business.Kontenplan.KontenplanParser kontenplanParserVorjahr;
        private Belvara.Business.Domain.FixpunktTyp fixpunkt;

        /// <summary>
        /// Filled once by CalcAndStoreValues; the Vorjahr pair is read only by
        /// VergleichswertVorjahrSaldo, the other pair by the current-year and budget paths.
        /// </summary>
        ProzentBasiswerte prozentBasiswerte;
        ProzentBasiswerte prozentBasiswerteVorjahr;
        Basiswerte basiswerte;
        Basiswerte basiswerteVorjahr;

        /// <summary>
        /// Main-group entries that supply the basis amount, read through GetWert in Vergleichswert
        /// for Aktiven, Passiven and the Ertrag fallback.
        /// </summary>
        private struct Basiswerte
        {
            public Belvara.Business.Domain.KontenplanEintrag BilanzAktiven;
            public Belvara.Business.Domain.KontenplanEintrag BilanzPassiven;
            public Belvara.Business.Domain.KontenplanEintrag ErfolgErtrag;

            public Basiswerte(Belvara.Business.Domain.KontenplanEintrag bilanzAktiven, Belvara.Business.Domain.KontenplanEintrag bilanzPassiven, Belvara.Business.Domain.KontenplanEintrag erfolgErtrag)
            {
                BilanzAktiven = bilanzAktiven;
                BilanzPassiven = bilanzPassiven;
                ErfolgErtrag = erfolgErtrag;
            }
        }

        public VertikalVergleichswertRechner(KontenplanParser kontenplanParser, KontenplanParser kontenplanParserVorjahr, FixpunktTyp fixpunkt, bool mitSaldoVortrag)
        { 
            this.kontenplanParser = kontenplanParser;
            this.kontenplanParserVorjahr = kontenplanParserVorjahr;            this.fixpunkt = fixpunkt;
            // Must run after both parser fields are assigned, since it reads them to fill the
            // cached basis values.
            CalcAndStoreValues(mitSaldoVortrag);
        }

        /// <summary>
        /// Berechnet den gewünschten vertikalen Vergleichswert zu einem Konto
        /// </summary>
        /// <param name="vergleichswertTyp">der gewünschte Vergleichswert (siehe Enumeration: VertikalerVergleichswertTyp)</param>
        /// <param name="kontenplanEintrag">das Konto, für das der vertikale Vergleichswert errechnet oder ermittelt werden soll</param>
        public ResultStruct Rechne(VertikalerVergleichswertTyp vergleichswertTyp, Belvara.Business.Domain.KontenplanEintrag kontenplanEintrag)
        {
            // Shorthand that always evaluates without Saldovortrag and without report options, so
            // a Vorjahr request through it never prorates the Ertrag basis or searches the
            // prior-year parser for a basis account.
            return Rechne(vergleichswertTyp, kontenplanEintrag, false);
        }

        /// <summary>
        /// Berechnet den gewünschten vertikalen Vergleichswert zu einem Konto
        /// </summary>
        /// <param name="vergleichswertTyp">der gewünschte Vergleichswert (siehe Enumeration: VertikalerVergleichswertTyp)</param>
        /// <param name="kontenplanEintrag">das Konto, für das der vertikale Vergleichswert errechnet oder ermittelt werden soll</param>
        /// <param name="mitSaldoVortrag">sollen Saldovorträge berücksichtigt werden</param>
        public ResultStruct Rechne(VertikalerVergleichswertTyp vergleichswertTyp, Belvara.Business.Domain.KontenplanEintrag kontenplanEintrag, bool mitSaldoVortrag, ReportOptions kontenPlanReportOptions = null)
        {            
            // Only the Vorjahr branch forwards kontenPlanReportOptions, so the current-year and
            // budget paths never see options in Vergleichswert.
            switch (vergleichswertTyp)
            {
                case VertikalerVergleichswertTyp.AktuellerSaldo:
                    return VergleichswertAktuellerSaldo(kontenplanEintrag, mitSaldoVortrag);

                case VertikalerVergleichswertTyp.Vorjahr:
                    return VergleichswertVorjahrSaldo(kontenplanEintrag, mitSaldoVortrag, kontenPlanReportOptions);

                // The caller's mitSaldoVortrag is ignored here; VergleichswertBudget passes true
                // itself.
                case VertikalerVergleichswertTyp.Budget:
                    return VergleichswertBudget(kontenplanEintrag);

                case VertikalerVergleichswertTyp.Forecast:
                    return VergleichswertForecast(kontenplanEintrag);

                default:    //wird nicht erwartet
                    return new ResultStruct(string.Empty, 0);
            }
        }

        /// <summary>
        /// Berechnet und speichert die häufig benötigten Basiswerten
        /// </summary>
        /// <param name="mitSaldoVortrag">wurden die Konten mit Saldovortrag erstellt?</param>
        private void CalcAndStoreValues(bool mitSaldoVortrag)
        {
            // Current-year basis entries used by the AktuellerSaldo and Budget paths.
            basiswerte = new Basiswerte(kontenplanParser.HauptgruppenEintrag(KontenplanHauptGruppen.BilanzAktiven),
                                        kontenplanParser.HauptgruppenEintrag(KontenplanHauptGruppen.BilanzPassiven),
                                        kontenplanParser.HauptgruppenEintrag(KontenplanHauptGruppen.ErfolgErtrag));
            prozentBasiswerte = new ProzentBasiswerte(100, 100, 100);

            // Without a prior-year parser the prior-year basis falls back to the current parser's
            // entries; VergleichswertVorjahrSaldo then reads them with
            // VergleichsWertArt.SaldoVorjahr instead of Saldo, so the year is chosen by the value
            // art rather than by the entries.
            if (kontenplanParserVorjahr != null)
            {
                basiswerteVorjahr = new Basiswerte(kontenplanParserVorjahr.HauptgruppenEintrag(KontenplanHauptGruppen.BilanzAktiven),
                                                   kontenplanParserVorjahr.HauptgruppenEintrag(KontenplanHauptGruppen.BilanzPassiven),
                                                   kontenplanParserVorjahr.HauptgruppenEintrag(KontenplanHauptGruppen.ErfolgErtrag));
                prozentBasiswerteVorjahr = new ProzentBasiswerte(100, 100, 100);
            }
            else
            {
                basiswerteVorjahr = new Basiswerte(kontenplanParser.HauptgruppenEintrag(KontenplanHauptGruppen.BilanzAktiven),
                                                   kontenplanParser.HauptgruppenEintrag(KontenplanHauptGruppen.BilanzPassiven),
                                                   kontenplanParser.HauptgruppenEintrag(KontenplanHauptGruppen.ErfolgErtrag));
                prozentBasiswerteVorjahr = new ProzentBasiswerte(100, 100, 100);
            }
        }

        /// <summary>
        /// Bestimmt anhand des aktuellen Kontos dessen vertikalen Vergleichswert
        /// </summary>
        /// <param name="kontenplanEintrag">Das aktuelle Konto</param>
        /// <param name="mitSaldoVortrag">wurden die Konten mit Saldovortrag erstellt?</param>
        private ResultStruct VergleichswertAktuellerSaldo(Belvara.Business.Domain.KontenplanEintrag kontenplanEintrag, bool mitSaldoVortrag)
        {
            return Vergleichswert(kontenplanEintrag, prozentBasiswerte, basiswerte, VergleichsWertArt.Saldo, mitSaldoVortrag);
        }

        /// <summary>
        /// Bestimmt anhand des aktuellen Kontos, den vertikalen Vergleichswert des Vorjahr Kontos
        /// </summary>
        /// <param name="aktuellesJahrKontenplanEintrag">Das aktuelle Konto</param>
        /// <param name="mitSaldoVortrag">wurden die Konten mit Saldovortrag erstellt?</param>
        private ResultStruct VergleichswertVorjahrSaldo(Belvara.Business.Domain.KontenplanEintrag aktuellesJahrKontenplanEintrag, bool mitSaldoVortrag, ReportOptions kontenPlanReportOptions = null)
        {
            // Default of a single space with value 0, returned unchanged when no matching entry is
            // found.
            ResultStruct resultat = new ResultStruct(" ", 0);
            Belvara.Business.Domain.KontenplanEintrag alterKontenplanEintrag;
            VergleichsWertArt vertikalerVergleichswertsaldo;

            // FindLike looks up the entry matching the current-year one in the chosen parser; with
            // a prior-year parser its plain Saldo is read, otherwise SaldoVorjahr is read from the
            // current plan.
            if (kontenplanParserVorjahr != null)
            {
                alterKontenplanEintrag = kontenplanParserVorjahr.FindLike(aktuellesJahrKontenplanEintrag);
                vertikalerVergleichswertsaldo = VergleichsWertArt.Saldo;
            }
            else
            {
                alterKontenplanEintrag = kontenplanParser.FindLike(aktuellesJahrKontenplanEintrag);
                vertikalerVergleichswertsaldo = VergleichsWertArt.SaldoVorjahr;
            };

            // A null match keeps the space-and-zero default, so entries absent from the compared
            // plan show a blank instead of a percentage.
            if (alterKontenplanEintrag != null)
            {
                //Vorjahreskonto mit alter Konfiguration gefunden
                resultat = Vergleichswert(alterKontenplanEintrag, prozentBasiswerteVorjahr, basiswerteVorjahr, vertikalerVergleichswertsaldo,
                    mitSaldoVortrag, kontenPlanReportOptions);
            }

            return resultat;
        }

        /// <summary>
        /// Bestimmt anhand des aktuellen Kontos, den vertikalen Vergleichswert des Budget Kontos
        /// </summary>
        /// <param name="kontenplanEintrag">Das aktuelle Konto</param>
        private ResultStruct VergleichswertBudget(Belvara.Business.Domain.KontenplanEintrag kontenplanEintrag)
        {
            // berücksichtige immer den Saldovortrag (alle Budget Informationen werden in diesem Fall übernommen)
            return Vergleichswert(kontenplanEintrag, prozentBasiswerte, basiswerte, VergleichsWertArt.Budget, true);            
        }

        /// <summary>
        /// Wert für den "Vertikalen Vergleich" eines Kontos errechnen
        /// </summary>
        /// <param name="kontenplanEintrag">Eintrag im alten KontenPlan</param>
        /// <param name="prozentBasiswert">Basiswert für Prozentrechnung eines Kontos</param>
        /// <param name="basiswert">Hauptgruppen im alten KontenPlan im Bezug auf Prozentrechnung</param>
        /// <param name="vergeichsWertArt">zu verwendende Vergleichswertart</param>
        private ResultStruct Vergleichswert(Belvara.Business.Domain.KontenplanEintrag kontenplanEintrag, ProzentBasiswerte prozentBasiswert, Basiswerte basiswert, VergleichsWertArt vergeichsWertArt, bool mitSaldoVortrag, ReportOptions kontenPlanReportOptions = null)
        {
            // Result for types that do not return early: Sachkonto and unlisted types keep the
            // single space, while the summary types below overwrite only the string and keep value
            // 0.
            ResultStruct resultat = new ResultStruct(" ", 0);

            switch (kontenplanEintrag.VertikalVergleichsTyp)
            {
                case KontenplanVertikalVergleichsTyp.Aktiven:
                    {
                        // Only direct children of type Konto are summed; deeper descendants and
                        // non-Konto children are ignored. Example: children with Haben 500 and
                        // Soll 200 give BilanzPosSummand 300, which is added to the entry's own
                        // GetWert value before the percentage is taken.
                        Belvara.Business.Domain.KontenplanEintrag[] array = kontenplanEintrag.Children.Where(c => c.Typ == KontenplanEintragTyp.Konto).ToArray<KontenplanEintrag>();
                        decimal BilanzPosSummand = array.Sum(c => c.BetragHabenLeitwaehrung) - array.Sum(c => c.BetragSollLeitwaehrung);
                        // Arguments are the percentage base, the BilanzAktiven main-group value
                        // and the adjusted entry value; basis and entry are read with the same
                        // value art and Saldovortrag flag.
                        return CalcProzentWert(prozentBasiswert.BilanzAktiven, GetWert(basiswert.BilanzAktiven, vergeichsWertArt, mitSaldoVortrag),
                            GetWert(kontenplanEintrag, vergeichsWertArt, mitSaldoVortrag) + BilanzPosSummand);
                    }

                case KontenplanVertikalVergleichsTyp.Passiven:
                    {
                        Belvara.Business.Domain.KontenplanEintrag[] array = kontenplanEintrag.Children.Where(c => c.Typ == KontenplanEintragTyp.Konto).ToArray<KontenplanEintrag>();
                        // Same Haben-minus-Soll adjustment as for Aktiven, with no sign change on
                        // the Passiven side; only the basis group and percentage base differ.
                        decimal BilanzPosSummand = array.Sum(c => c.BetragHabenLeitwaehrung) - array.Sum(c => c.BetragSollLeitwaehrung);

                        return CalcProzentWert(prozentBasiswert.BilanzPassiven, GetWert(basiswert.BilanzPassiven, vergeichsWertArt, mitSaldoVortrag),
                            GetWert(kontenplanEintrag, vergeichsWertArt, mitSaldoVortrag) + BilanzPosSummand);
                    }

                case KontenplanVertikalVergleichsTyp.Ertrag:
                    
                    Belvara.Business.Domain.KontenplanEintrag kontoEintrag = null;
                    // The basis ID is taken from the entry or its nearest ancestor that defines
                    // one; an empty string means none and leads to the main-group fallback below.
                    string kontoIdForComparison = FindBasisIdForComparison(kontenplanEintrag);
                    if (!String.IsNullOrEmpty(kontoIdForComparison))
                    {
                        // The prior-year parser is searched only when options were passed, which
                        // happens solely on the Vorjahr path; otherwise the current plan is
                        // searched. SingleOrDefault throws if more than one entry carries the ID.
                        if (kontenPlanReportOptions != null && kontenplanParserVorjahr != null)
                        {
                            kontoEintrag = kontenplanParserVorjahr.KontenplanEintragListe.SingleOrDefault(ke => ke.ID == kontoIdForComparison);
                        }
                        else
                        {
                            kontoEintrag = kontenplanParser.KontenplanEintragListe.SingleOrDefault(ke => ke.ID == kontoIdForComparison);
                        }
                    }

                    // With a basis account both sides are read with the same value art and flag
                    // and compared directly; the day-based proration below applies only when no
                    // basis account was found, including when an ID is set but matches no entry.
                    if (kontoEintrag != null)
                    {
                        decimal bisStichtagBasisWert = GetWert(kontoEintrag, vergeichsWertArt, mitSaldoVortrag);
                        decimal bisStichtagWert = GetWert(kontenplanEintrag, vergeichsWertArt, mitSaldoVortrag);

                        return CalcProzentWert(prozentBasiswert.ErfolgErtrag, bisStichtagBasisWert, bisStichtagWert);
                    }

                    // Fallback basis is the ErfolgErtrag main group, scaled below only when report
                    // options are present.
                    decimal aufJahrhochgerechneterBasisWert = GetWert(basiswert.ErfolgErtrag, vergeichsWertArt, mitSaldoVortrag);

                    decimal bisStichtagGesamtWert = GetWert(kontenplanEintrag, vergeichsWertArt, mitSaldoVortrag);

                    DateTime datumVonUTC;
                    DateTime datumBisUTC;

                    if (null != kontenPlanReportOptions)
                    {
                        datumVonUTC = kontenPlanReportOptions.VorjahresdatenDatumVonUTC;
                        datumBisUTC = kontenPlanReportOptions.VorjahresdatenDatumBisUTC;
                        
                        // The stored UTC bounds are converted to local time before being compared
                        // and measured.
                        DateTime datumVon = datumVonUTC.ToLocalTime();
                        DateTime datumBis = datumBisUTC.ToLocalTime();

                        // A range that ends before it starts leaves the basis unscaled.
                        if (datumBis >= datumVon)
                        {
                            int anzahlTage = new Belvara.Components.DatumZeit.DateRange(datumVon, datumBis).DateTimeSpan.Days;
                            // Kann kaum überschritten werden, wenn Stichtag < Anfang nächstes Jahr, deshalb maximal auf 365 runden
                            if (anzahlTage > 365)
                            {
                                anzahlTage = 365;
                            }
                            // Example: a basis of 365000 with a range measured as 90 days becomes
                            // 365000 / 365 * 90 = 90000; a range of 400 days is capped at 365 and
                            // leaves the full 365000.
                            aufJahrhochgerechneterBasisWert = (aufJahrhochgerechneterBasisWert / 365) * anzahlTage;
                        }
                    }

                    return CalcProzentWert(prozentBasiswert.ErfolgErtrag, aufJahrhochgerechneterBasisWert, bisStichtagGesamtWert);

                case KontenplanVertikalVergleichsTyp.Saldo_Konten:
                    // Fixed 100.0 as text with value 0; ToString uses the current culture, so the
                    // decimal separator may be a comma.
                    resultat.ResultString = 100.0f.ToString("0.0");
                    break;
                case KontenplanVertikalVergleichsTyp.Sachkonto:
                    // Sachkonto keeps the single-space default, leaving the value blank.
                    break;
                case KontenplanVertikalVergleichsTyp.OP_Debitoren:
                case KontenplanVertikalVergleichsTyp.Kreditoren:
                    resultat.ResultString = 100.0f.ToString("0.0");
                    break;
            }

            return resultat;
        }

        private string FindBasisIdForComparison(KontenplanEintrag kontenplanEintrag)
        {
            // Whitespace-only IDs count as absent, so the search continues with the parent.
            if (!String.IsNullOrWhiteSpace(kontenplanEintrag.BasisIDFuerProzentVergleich))
            {
                return kontenplanEintrag.BasisIDFuerProzentVergleich;
            }
            if (kontenplanEintrag.ParentEintrag != null)
            {
                // Recurses up the ParentEintrag chain until an ID is found or the root has been
                // checked.
                return FindBasisIdForComparison(kontenplanEintrag.ParentEintrag);
            }

            // No entry on the chain defines an ID; the caller treats the empty string as none.
            return "";
        }

        /// <summary>
        /// Dummywert - kann derzeit nicht Berechnet/Bestimmt werden
        /// </summary>
        private ResultStruct VergleichswertForecast(Belvara.Business.Domain.KontenplanEintrag kontenplanEintrag)
        {
            // Returns the fixed string set below with value 0 for every entry; the entry itself is
            // not read.
            ResultStruct resultat = new ResultStruct(string.Empty, 0);
            resultat.ResultString = "VF%";
            return resultat;
        }        
    }
}
