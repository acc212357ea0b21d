using System;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes
{
    /// <summary>
    /// Klassen Funktion speichert die Fremwährungswerte
    /// </summary>
    class FremdwaehrungRecap
    {
        #region ----- Member Variablen -----
        //Fremdwährungskurzel
        public string FWKuerzel = String.Empty;

        //Fremdwährungssumme SOLL
        public decimal SollBetrag;

        //Fremdwährungssumme HABEN
        public decimal HabenBetrag;

        //Fremdwährungssumme Netto
        public decimal TotalBetrag; 
        #endregion
    }
}
