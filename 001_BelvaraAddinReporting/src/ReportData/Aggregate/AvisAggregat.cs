/*
 * A plain property bag with no logic of its own. It holds two identifiers, contact and customer
 * fields, and a language code. It also holds a date and an item number as strings, a text, two
 * decimal amounts, a salutation string and five address strings. Outside code fills and reads all
 * of them.
 */
namespace Belvara.Addin.Reporting.ReportData.Aggregate
{
    public class AvisAggregat
    {
        public string OpID { get; set; }
        public int PkID { get; set; }
        public string KontaktPerson { get; set; }
        public string KontaktTelefon { get; set; }
        public string KundenNummer { get; set; }
        public string SprachCode { get; set; }
        public string Datum { get; set; }
        public string OffenerPostenNummer { get; set; }
        public string Text { get; set; }
        public decimal ZuZahlen { get; set; }
        public decimal SKonto { get; set; }
        public string VolleBriefanrede { get; set; }
        public string Adresse1Zeile { get; set; }
        public string Adresse2Zeilen { get; set; }
        public string Adresse3Zeilen { get; set; }
        public string Adresse4Zeilen { get; set; }
        public string Adresse5Zeilen { get; set; }
    }
}
