/*
 * Groups one section's DauerauftragZeile rows with its columns; the constructor creates five empty
 * GeldKontenSpalte entries, as many as there are StichDatumSpalte members.
 */
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag;
using System.Collections.Generic;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.GeldKonten
{
    public class GeldKontenAbschnitt
    {
        public List<DauerauftragZeile> DauerauftragZeilen { get; set; } = new List<DauerauftragZeile>();
        /// <summary>
        /// Spalten is filled here, so callers can index 0 to 4 at once; assigning a new list
        /// through the setter removes that guarantee.
        /// </summary>
        public GeldKontenAbschnitt()
        {
            Spalten = new List<GeldKontenSpalte>();
            Spalten.Add(new GeldKontenSpalte());
            Spalten.Add(new GeldKontenSpalte());
            Spalten.Add(new GeldKontenSpalte());
            Spalten.Add(new GeldKontenSpalte());
            Spalten.Add(new GeldKontenSpalte());
        }
        public List<GeldKontenSpalte> Spalten { get; set; }
    }
}
