/*
 * A mutable row object that combines booking fields, position flags and pairs of amounts in base
 * and FW form, with a nested List of PkAuszugAggregat rows. Nothing here keeps HasChildren, the
 * flags or Saldo in step with List or the amounts, so callers must set them.
 */
using System;
using System.Collections.Generic;

namespace Belvara.Addin.Reporting.ReportData.Aggregate
{
    public class BetreibungAggregat
    {
        public string Id { get; set; }
        public bool FirstData { get; set; }
        public bool LastData { get; set; }
        public bool HasChildren { get; set; }
        public string Sprachcode { get; set; }
        public DateTime RechnungsDatum { get; set; }
        public int BelegNummer { get; set; }
        public int Position { get; set; }
        public bool IstFremdwaehrung { get; set; }
        public string OpId { get; set; }
        public string BuchungsText { get; set; }
        public int PkID { get; set; }
        public string PkBezeichnung { get; set; }
        public string Konto { get; set; }
        public string GKonto { get; set; }
        public int Mathnstufe { get; set; }
        public string Waehrung { get; set; }
        public string BankPostKonto { get; set; }
        public decimal BruttoBetrag { get; set; }
        public decimal BruttoBetragFw { get; set; }
        public decimal OffenerBetrag { get; set; }
        public decimal OffenerBetragFW { get; set; }
        public decimal Saldo { get; set; }
        public decimal SaldoFW { get; set; }
        public bool LastElement { get; set; }
        /// <summary>
        /// The constructor does not create this list, so it stays null until a caller assigns one.
        /// </summary>
        public List<PkAuszugAggregat> List { get; set; }

        /// <summary>
        /// Sets three flags to false and Saldo to 0 explicitly, although these are already the
        /// defaults. LastData keeps its default of false.
        /// </summary>
        public BetreibungAggregat()
        {
            FirstData = false;
            LastElement = false;
            HasChildren = false;
            Saldo = 0.0m;
        }
    }
}
