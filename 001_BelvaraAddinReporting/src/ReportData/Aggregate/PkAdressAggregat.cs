/*
 * A plain row object for one account. It holds address, contact, bank and code fields,
 * carried-forward balances in base and FW form, a credit limit, a budget and a booking account. It
 * has no logic beyond its constructor.
 */
using System;

namespace Belvara.Addin.Reporting.ReportData.Aggregate
{
    public class PkAdressAggregat
    {
        public string Id { get; set; }
        public bool HasChildren { get; set; }

        public int PkID { get; set; }
        public string PkName { get; set; }
        public string Kurzname { get; set; }
        public string Strasse { get; set; }
        public string Namenzusatz { get; set; }
        public string Ort { get; set; }
        public string TelefonGeschaeft { get; set; }
        public string Fax { get; set; }
        public string Kontaktperson { get; set; }
        public string Kundennummer { get; set; }
        public decimal SaldoVortrag { get; set; }
        public decimal SaldoVortragFW { get; set; }
        public string BankIntern { get; set; }
        public string EgIdent { get; set; }
        public string Code { get; set; }
        public DateTime LetzteBereinigung { get; set; }
        public decimal Kreditlimite { get; set; }
        public decimal Budget { get; set; }
        public string FibuKto { get; set; }
        public decimal NettoSaldoLeitwaehrung { get; set; }

        /// <summary>
        /// Sets HasChildren to false, which is its default anyway. LetzteBereinigung stays
        /// DateTime.MinValue until assigned.
        /// </summary>
        public PkAdressAggregat()
        {
            HasChildren = false;
        }
    }
}
