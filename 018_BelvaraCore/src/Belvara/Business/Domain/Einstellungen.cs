using Belvara.Components.Business;
using System;

namespace Belvara.Business.Domain
{
    /// <summary>The settings of a mandate.</summary>
    public partial class Einstellungen
    {
        public Einstellungen()
        {
            MandantName = string.Empty;
        }

        public string MandantName { get; set; }
        public UnternehmensIdentifikationsNummer UID { get; set; }

        /// <summary>First and last day of the business year, as UTC dates.</summary>
        public DateTime GeschaeftsjahrVonDatumUTC { get; set; }
        public DateTime GeschaeftsjahrBisDatumUTC { get; set; }

        public MwstAbrechnungArt MwstAbrechnungArt { get; set; }

        /// <summary>VAT is accounted with the flat rates (Saldo-/Pauschalsteuersatz).</summary>
        public bool MwstAbrechnungNachPauschalSteuersatz { get; set; }

        /// <summary>Tax amounts are rounded to 0.05 instead of 0.01.</summary>
        public bool SteuerBetraegeAufFuenferRunden { get; set; }

        /// <summary>Addresses come from the mandate's own address table, not from an external address source.</summary>
        public bool AdressDatenquelleIstInternerAdressenstamm { get; set; }

        /// <summary>The lead currency's code, e.g. CHF.</summary>
        public string Leitwaehrung { get; set; }

        /// <summary>The folder of the previous fiscal year's mandate; empty when there is none.</summary>
        public string VorjahresMandantVerzeichnis { get; set; }

        /// <summary>Every stored setting as text, by "Section.Key".</summary>
        public System.Collections.Generic.Dictionary<string, string> Werte { get; } = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>The stored text of a setting, or an empty text.</summary>
        public string this[EinstellungSection section, EinstellungKey key]
        {
            get { return Werte.TryGetValue(section + "." + key, out var wert) ? wert : string.Empty; }
        }
    }
}
