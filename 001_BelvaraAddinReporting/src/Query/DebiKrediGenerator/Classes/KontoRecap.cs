using System;
using Belvara.Business.Domain;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes
{
    /// <summary>
    /// Holds debit and credit totals for one account; the FW fields hold foreign-currency sums,
    /// kept apart from the base amounts.
    /// </summary>
    class KontoRecap
    {
        #region ----- Member Variablen -----
        //Konto ID
        public string KontoId = String.Empty;

        //Konto Bezeichnung
        public string KontoBezeichung = String.Empty;

        //Konto Typ
        public KontoTyp kontoTyp;

        //Anzahl Buchungskonten
        public int SollCnt;

        //Anzahl Habenkonten
        public int HabenCnt;

        //Betrage Summe
        public decimal SollBetrag;
        /// <summary>
        /// Counts and amounts are separate, so a zero amount can still carry postings.
        /// </summary>
        public decimal HabenBetrag;

        //Fremdwährung Summe
        public decimal SollBetragFW;
        public decimal HabenBetragFW;

        //Kennzeichen für Fremdwährungskonto
        public bool IstFremdwaehrungsKonto;

        //Fremdwährungskuerzel
        public string Fremdwaehrungskuerzel = String.Empty;

        #endregion
    }
}
