namespace Belvara.Business.ExternalAddress
{
    /// <summary>An address, from the mandate's own table or from the external address source.</summary>
    public partial interface IAdresse
    {
        string AdresseID { get; }
        string AdresseKuerzel { get; }
    }

    /// <summary>A contact person of an address.</summary>
    public class Kontakt
    {
        public string KontaktID { get; set; }
        public string AdresseID { get; set; }
        public string Vorname { get; set; }
        public string Name { get; set; }
    }

    /// <summary>A postal/phone address of a contact.</summary>
    public class Anschrift
    {
        public string KontNr { get; set; }
        public string TelefonnummerGeschaeft { get; set; }
    }
}
