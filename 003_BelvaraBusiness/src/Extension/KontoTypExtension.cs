/*
 * Derives display text and the debit/credit side from a KontoTyp. ToLocalizedString reads resource
 * strings. IstSollKontoTyp holds the single list of Soll types, and IstHabenKontoTyp, ToSollHaben
 * and both saldo methods are built on it. SollHabenFuerBetragMitVorzeichen then chooses the
 * positive or negative saldo variant from the sign of an amount.
 */
using Belvara.Business.Domain;
using Belvara.Components.Extension;
using Belvara.Components.Utility;
using System;

namespace Belvara.Business.Extension
{
    /// <summary>
    /// Extension for KontoTyp enum
    /// </summary>
    public static class KontoTypExtension
    {
        /// <summary>
        /// To localized string
        /// </summary>
        public static string ToLocalizedString(this KontoTyp kontoTyp)
        {
            // Each listed type maps to a resource string, and several resource names differ from
            // the enum name; for example, KostenstelleSoll reads KontoTypHilfskontoSoll. Any
            // unlisted value goes to ExceptionUtility.ThrowUnhandledEnumValue, and null is
            // returned only if that call returns.
            switch (kontoTyp)
            {
                case KontoTyp.Aktiven:
                    return Properties.Resources.KontoTypAktiven;

                case KontoTyp.Passiven:
                    return Properties.Resources.KontoTypPassiven;

                case KontoTyp.Aufwand:
                    return Properties.Resources.KontoTypAufwand;

                case KontoTyp.Ertrag:
                    return Properties.Resources.KontoTypErtrag;

                case KontoTyp.KostenstelleSoll:
                    return Properties.Resources.KontoTypHilfskontoSoll;

                case KontoTyp.KostenstelleHaben:
                    return Properties.Resources.KontoTypHilfskontoHaben;

                case KontoTyp.Hilfskostenstelle:
                    return Properties.Resources.KontoTypHilfskostenstelle;

                case KontoTyp.Kostentraeger:
                    return Properties.Resources.KontoTypKostenträger;

                case KontoTyp.Vorkostenstelle:
                    return Properties.Resources.KontoTypVorkostenstelle;

                case KontoTyp.Projektkostenstelle:
                    return Properties.Resources.KontoTypProjekt;

                case KontoTyp.Hauptkostenstelle:
                    return Properties.Resources.KontoTypHauptkostenstelle;
            }

            ExceptionUtility.ThrowUnhandledEnumValue(kontoTyp, typeof(KontoTypExtension));
            return null;
        }

        /// <summary>
        /// Is Soll KontoTyp
        /// </summary>
        public static bool IstSollKontoTyp(this KontoTyp kontoTyp)
        {
            // These six types are Soll. Every other value counts as Haben, including Passiven,
            // Ertrag, KostenstelleHaben, Kostentraeger, Projektkostenstelle and any value not
            // named in this method.
            switch (kontoTyp)
            {
                case KontoTyp.Aktiven:
                case KontoTyp.Aufwand:
                case KontoTyp.KostenstelleSoll:
                case KontoTyp.Hilfskostenstelle:
                case KontoTyp.Vorkostenstelle:
                case KontoTyp.Hauptkostenstelle:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Is Haben KontoTyp
        /// </summary>
        public static bool IstHabenKontoTyp(this KontoTyp kontoTyp)
        {
            // Defined as the negation of IstSollKontoTyp, so exactly one of the two is true for
            // any value, including unknown ones.
            if (kontoTyp.IstSollKontoTyp())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// To SollHaben
        /// </summary>
        public static SollHaben ToSollHaben(this KontoTyp kontoTyp)
        {
            if (kontoTyp.IstSollKontoTyp())
            {
                return SollHaben.Soll;
            }

            return SollHaben.Haben;
        }
        
        /// <summary>
        /// To SollHaben saldo positive
        /// </summary>
        public static SollHaben ToSollHabenSaldoPositiv(this KontoTyp kontoTyp)
        {
            // A positive balance sits on the account type's natural side: for example, Aktiven
            // gives Soll and Ertrag gives Haben.
            return kontoTyp.ToSollHaben();
        }

        /// <summary>
        /// To SollHaben saldo negative
        /// </summary>
        public static SollHaben ToSollHabenSaldoNegativ(this KontoTyp kontoTyp)
        {
            // A negative balance takes the natural side passed through Umkehren.
            return kontoTyp.ToSollHaben().Umkehren();
        }

        /// <summary>
        /// SollHaben für BetragMitVorzeichen
        /// </summary>
        public static SollHaben SollHabenFuerBetragMitVorzeichen(this KontoTyp kontoTyp, Decimal betragMitVorzeichen)
        {
            // Example: Aufwand with 200 takes the positive path and returns Soll, while Aufwand
            // with -200 takes the negative path and returns Soll passed through Umkehren.
            // IstGroesserGleichNull decides which branch zero takes.
            if (betragMitVorzeichen.IstGroesserGleichNull())
            {
                return kontoTyp.ToSollHabenSaldoPositiv();
            }
            else
            {
                return kontoTyp.ToSollHabenSaldoNegativ();
            }
        }
    }
}
