using Belvara.Components;
using Belvara.Components.Database;
using System;

namespace Belvara.Business.Domain
{
    /// <summary>A bank statement of an internal bank.</summary>
    public class Kontoauszug
    {
        public string KontoauszugID { get; set; }
        public string InterneBankID { get; set; }
        public DateTime Datum { get; set; }
    }

    /// <summary>A line of a bank statement.</summary>
    public class KontoauszugPosition
    {
        public string PositionID { get; set; }
        public string KontoauszugID { get; set; }
        public DateTime Buchungsdatum { get; set; }
        public string Text { get; set; }
    }

    /// <summary>A payment detail of a statement line, to be booked against an open item (named by its Referenz).</summary>
    public class KontoauszugPositionDetail : AbstractDatabaseDomainObject
    {
        private KontoabgleichStatus kontoabgleichStatus;
        private int belegNummer;
        private string kontoinhaber = string.Empty;

        public KontoauszugPositionDetail() : base(new string[0])
        {
            TableProperties = new DbTableProperties(DbTableType.KontoauszugPositionDetail);
        }

        public string PositionDetailID { get; set; }
        public string PositionID { get; set; }
        public decimal Betrag { get; set; }
        public string BetragWaehrung { get; set; }

        /// <summary>The ID of the open item the payment is for.</summary>
        public string Referenz { get; set; }

        public KontoabgleichStatus KontoabgleichStatus { get { return kontoabgleichStatus; } set { if (kontoabgleichStatus != value) { kontoabgleichStatus = value; IsDirty = true; } } }
        public int BelegNummer { get { return belegNummer; } set { if (belegNummer != value) { belegNummer = value; IsDirty = true; } } }
        public string Kontoinhaber { get { return kontoinhaber; } set { if (kontoinhaber != value) { kontoinhaber = value; IsDirty = true; } } }

        public override string LockableObjectId => PositionDetailID;

        public override LockableObjectType LockableObjectType => LockableObjectType.KontoauszugPositionDetail;
    }

    /// <summary>An internal bank (bank or postal account of the mandate) with its general-ledger account.</summary>
    public partial class InterneBank
    {
        public string InterneBankID { get; set; }
        public string Bezeichnung { get; set; }
        public string FibuKontoID { get; set; }
    }

    /// <summary>Terms of payment: days until due, and up to two discount periods with their rates (percent).</summary>
    public partial class Zahlungsbedingung
    {
        public int ZahlungsbedingungID { get; set; }
        public int TageNetto { get; set; }
        public int Skonto1Tage { get; set; }
        public decimal Skonto1Prozent { get; set; }
        public int Skonto2Tage { get; set; }
        public decimal Skonto2Prozent { get; set; }
    }

    /// <summary>An address of the mandate's address table; the *Obsolet fields hold the values of the former columns.</summary>
    public partial class Adresse : ExternalAddress.IAdresse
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
