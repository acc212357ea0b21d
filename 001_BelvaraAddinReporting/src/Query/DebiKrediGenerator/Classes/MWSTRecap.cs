using System;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes
{
    /// <summary>
    /// Klasse speichert a) Netto Betrag b) Steuerbetrag c) Anzahl Rechnungen für gewünschten MWST Schlüssel
    /// </summary>
    class MWSTRecap
    {
        #region ----- Member Variablen -----
        //MWST Kürzel
        public string MWSTKuerzel = String.Empty;

        //Anzahl Rechnungen
        public int MWSTCount;

        //Netto Betrag (in BWK)
        public decimal NettoBetrag;

        //MWST Betrag (in BWK)
        public decimal SteuerBetrag; 
        #endregion
    }
}
