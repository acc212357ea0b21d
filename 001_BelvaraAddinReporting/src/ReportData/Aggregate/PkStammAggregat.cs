/*
 * Holds one personal-account master record for reporting as a plain property bag: identification
 * and address data, bank details, booking counts and amounts for earlier and current periods,
 * dunning statistics, and carry-forward balances in lead and foreign currency. It has no behaviour
 * beyond the constructor, which sets four averages and counts to zero, the value they already hold
 * by default.
 */
using System;

namespace Belvara.Addin.Reporting.ReportData.Aggregate
{
    public class PkStammAggregat
    {
        public PkStammAggregat()
        {
            DurchschnittZahlungsfristTagen = 0;
            DurchschnittAnzahlMahnungen = 0;
            AnzahlKeineMahngebühren = 0;
            AnzahlKeineMahnungen = 0;
        }
        // Aggregat Felder
        public decimal NettoSaldoLeitwaehrung { get; set; }
        /// <summary>
        /// Kept apart from DurchschnittAnzahlMahnungen below; the constructor sets only that one,
        /// and a value written to either property is not seen through the other.
        /// </summary>
        public decimal DurchschnAnzahlMahnungen { get; set; }

        public string Id { get; set; }
        public bool FirstData { get; set; }
        public bool LastData { get; set; }
        public bool HasChildren { get; set; }


        /// <summary>
        /// SaldoVortragFW is the foreign-currency counterpart of this amount; both read 0 until
        /// set.
        /// </summary>
        public decimal SaldoVortrag { get; set; }
        public decimal SaldoVortragFW { get; set; }




        // Kompatibilitäts-Felder

        public bool HatMahngebühren { get; set; }
        public decimal Kreditlimite { get; set; }
        public bool KeineMahnungen { get; set; }
        public int PkID { get; set; }
        public string AdressId { get; set; }
        public bool ZweiterZugriff { get; set; }
        public decimal Budget { get; set; }
        public bool AdressDruckEnthKontaktperson { get; set; }
        public string PkBezeichnung { get; set; }
        /// <summary>
        /// Soll and Haben amounts are kept in separate properties rather than as one signed value,
        /// and each name's suffix marks the period it belongs to.
        /// </summary>
        public decimal BuchungenSoll_BetragVorVorPeriode { get; set; }
        public decimal BuchungenHaben_BetragVorPeriode { get; set; }
        public decimal AktuellerBetrag_LaufendBetrag { get; set; }
        public string BankIDIntern { get; set; }
        public string Bankverbindung { get; set; }
        public string BankPostKonto { get; set; }
        public string IBAN { get; set; }
        public string Code { get; set; }
        public string FibuKonto { get; set; }
        public string Gegenkonto { get; set; }
        public string AkontoKonto { get; set; }
        public string KontaktPerson { get; set; }
        public string TelefonGeschaeft { get; set; }
        public string UnsereKundennummer { get; set; }
        public string StandardZahlungsbedingung { get; set; }
        public decimal BuchungenSoll_BetragAktuell { get; set; }
        public decimal BuchungenHaben_BetragAktuell { get; set; }
        public decimal AktuellerBetrag_BetragAktuell { get; set; }
        public string EuIdent { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unset value reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DatumBereinigung { get; set; }
        public int BuchungenSoll_Anz { get; set; }
        public int BuchungenHaben_Anz { get; set; }
        public int AktuellerBetrag_LaufendAnz { get; set; }
        public string Zahlungsart { get; set; }
        public decimal DurchschnittAnzahlMahnungen { get; set; }
        public decimal DurchschnittZahlungsfristTagen { get; set; }
        public bool IstEinmalPersonenkonto { get; set; }
        /// <summary>
        /// Held as decimal, unlike the int booking counts above, so these counts can carry
        /// fractional values.
        /// </summary>
        public decimal AnzahlKeineMahngebühren { get; set; }
        public decimal AnzahlKeineMahnungen { get; set; }
        public string Kurzname { get; set; }
        public string Ort { get; set; }
        public string Namenzusatz { get; set; }
        public string Strasse { get; set; }
        public string Currency { get; set; }
    }
}
