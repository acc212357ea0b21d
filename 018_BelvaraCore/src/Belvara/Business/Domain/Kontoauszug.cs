using System;

namespace Belvara.Business.Domain
{
    /// <summary>A bank statement of an internal bank.</summary>
    public class Kontoauszug
    {
        public string InterneBankID { get; set; }
    }

    /// <summary>A line of a bank statement.</summary>
    public class KontoauszugPosition
    {
        public DateTime Buchungsdatum { get; set; }
    }

    /// <summary>A payment detail of a statement line, to be booked against an open item.</summary>
    public class KontoauszugPositionDetail
    {
        public string PositionDetailID { get; set; }
        public KontoabgleichStatus KontoabgleichStatus { get; set; }
        public decimal Betrag { get; set; }
        public string BetragWaehrung { get; set; }
        public int BelegNummer { get; set; }
        public string Kontoinhaber { get; set; }
    }

    /// <summary>An internal bank (bank or postal account of the mandate) with its general-ledger account.</summary>
    public class InterneBank
    {
        public string FibuKontoID { get; set; }
    }

    /// <summary>Terms of payment: discount days and rates.</summary>
    public class Zahlungsbedingung
    {
        public int ZahlungsbedingungID { get; set; }
    }

    /// <summary>An address of the mandate's address table; the *Obsolet fields hold the values of the former columns.</summary>
    public class Adresse : ExternalAddress.IAdresse
    {
        public string AdresseID { get; set; }
        public string AdresseKuerzel { get; set; }
        public string Firma { get; set; }
        public string Zusatz1 { get; set; }
        public string Zusatz2 { get; set; }
        public string Strasse { get; set; }
        public string PLZ { get; set; }
        public string Ort { get; set; }
        public string FirmaObsolet { get; set; }
        public string Zusatz1Obsolet { get; set; }
        public string Zusatz2Obsolet { get; set; }
        public string StrasseObsolet { get; set; }
        public string PLZObsolet { get; set; }
        public string OrtObsolet { get; set; }
    }
}
