namespace Belvara.Business.ExternalAddress
{
    /// <summary>The address lines the reports print.</summary>
    public partial interface IAdresse
    {
        string FirmenName { get; }
        string Zusatz1 { get; }
        string Zusatz2 { get; }
        string Strasse { get; }
        string PLZ { get; }
        string Ort { get; }
        string LaenderCode { get; }
        string SprachCode { get; }
        string Fax { get; }
        string Homepage { get; }
        string BriefAnrede { get; }

        /// <summary>Company and postcode with place, one per line.</summary>
        string Adresse2Zeilen { get; }

        /// <summary>Company, addition and postcode with place, one per line.</summary>
        string Adresse3Zeilen { get; }

        /// <summary>Company, addition, street and postcode with place, one per line (an empty one keeps its line).</summary>
        string Adresse4Zeilen { get; }
    }
}
