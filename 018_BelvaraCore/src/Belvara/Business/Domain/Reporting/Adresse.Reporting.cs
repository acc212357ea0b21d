/*
 * Adds report-only address fields and ready-made address blocks. Each block joins fixed fields
 * with line breaks, and postcode and place share one trimmed line.
 */
namespace Belvara.Business.Domain
{
    public partial class Adresse
    {
        public string FirmenName { get { return Firma; } }
        public string LaenderCode { get; set; }
        public string SprachCode { get; set; }
        public string Fax { get; set; }
        public string Homepage { get; set; }
        public string BriefAnrede { get; set; }

        public string Adresse2Zeilen { get { return Zeilen(Firma, PlzOrt); } }
        public string Adresse3Zeilen { get { return Zeilen(Firma, Zusatz1, PlzOrt); } }
        public string Adresse4Zeilen { get { return Zeilen(Firma, Zusatz1, Strasse, PlzOrt); } }

        private string PlzOrt
        {
            // Nulls become empty, and Trim drops the blank when one part is missing, so PLZ "8000"
            // with no Ort gives "8000".
            get { return ((PLZ ?? string.Empty) + " " + (Ort ?? string.Empty)).Trim(); }
        }

        private static string Zeilen(params string[] zeilen)
        {
            // A null or empty field still produces its own, empty line.
            return string.Join("\n", zeilen);
        }
    }
}
