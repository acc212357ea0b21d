/*
 * Builds the header data of a VAT settlement from the client settings. It picks flat-rate or
 * effective taxation from a settings flag, copies the settlement kind and the client UID and name,
 * and records the settlement date and period. The constructor checks the period against the
 * business year before it derives the file reference from UID and period. All properties have
 * private setters, so the values cannot change once construction is done.
 */
using System;
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Business;
using Belvara.Components.DatumZeit;
using Belvara.Components.Exception;
using Belvara.Business.Properties;

namespace Belvara.Business.Steuer
{
    public class MwstAbrechnung
    {
        public MwstAbrechnung(Einstellungen einstellungen, DateTime abrechnungsDatum, DateRange abrechnungsPeriode)
        {
            if (einstellungen.MwstAbrechnungNachPauschalSteuersatz)
                AbrechnungMethode = MwstAbrechnungMethode.PauschaleVersteuerung;
            else
                AbrechnungMethode = MwstAbrechnungMethode.EffektiveVersteuerung;
            // The type is set to Abrechnung here, replacing the Undefiniert initializer; only this
            // constructor can change it.
            AbrechnungTyp = MwstAbrechnungTyp.Abrechnung;
            AbrechnungArt = einstellungen.MwstAbrechnungArt;
            MandantUID = einstellungen.UID;
            MandantName = einstellungen.MandantName;
            AbrechnungsDatum = abrechnungsDatum;
            AbrechnungsPeriode = abrechnungsPeriode;
            // A period that contains a boundary day of the business year together with the day beyond it
            // spans the year boundary and is rejected. A period lying wholly outside the year passes this check.
            DateTime geschaeftsjahrVon = einstellungen.GeschaeftsjahrVonDatumUTC.ToLocalTime();
            DateTime geschaeftsjahrBis = einstellungen.GeschaeftsjahrBisDatumUTC.ToLocalTime();
            // Example: the business year ends on the last day of December and the period runs from
            // early December to late January. The period holds that last day and also the next
            // day, so the second pair of checks throws.
            if ((AbrechnungsPeriode.IsDateInRange(geschaeftsjahrVon) &&
                 AbrechnungsPeriode.IsDateInRange(geschaeftsjahrVon.AddDays(-1))) ||
                (AbrechnungsPeriode.IsDateInRange(geschaeftsjahrBis) &&
                 AbrechnungsPeriode.IsDateInRange(geschaeftsjahrBis.AddDays(1))))
            {
                throw new InvalidDataException(Resources.MwstAbrechnung_InvalideDateRange);
            }
            // Built last, after the range check, from the UID and period assigned above.
            Aktenzeichen = new MwstAktenzeichen(MandantUID, AbrechnungsPeriode);
        }

        public MwstAbrechnungTyp AbrechnungTyp
        {
            get;
            private set;
        } = MwstAbrechnungTyp.Undefiniert;

        public MwstAbrechnungArt AbrechnungArt
        {
            get;
            private set;
        } = MwstAbrechnungArt.Umsatzsteuerperiode_Quartal;

        public MwstAbrechnungMethode AbrechnungMethode
        {
            get;
            private set;
        }

        public string MandantName
        {
            get;
            private set;
        } = string.Empty;

        public UnternehmensIdentifikationsNummer MandantUID
        {
            get;
            private set;
        }

        public DateTime AbrechnungsDatum
        {
            get;
            private set;
        } = DateTime.Now;

        public MwstAktenzeichen Aktenzeichen
        {
            get;
            private set;
        }

        public DateRange AbrechnungsPeriode
        {
            get;
            private set;
        } = Constants.NullDateRange;

    }
}
