/*
 * Holds the plain models the plug-in and the transmitter exchange: the selection for one salary
 * declaration, the chosen cantons, list entries, contact data and cached corrections. Cantons
 * keeps a static text for the case of every canton being chosen, shared by all instances, so
 * SetAlleText changes what every ToString returns from then on. ElmUrl chooses the distributor
 * through IDatabaseAccess.TransferMode.
 */
using System;
using System.Collections.Generic;

namespace cytarel.elm.data.data
{
    /// <summary>
    /// What the plug-in is to put into one salary declaration.
    /// </summary>
    public class SalarySelectionParameter
    {
        public int Year { get; set; }
        public int Month { get; set; }
        public string BereichId { get; set; }
        public bool IsGeschaeftBereich { get; set; }
        public string BerechnungId { get; set; }
        public string InstitutionId { get; set; }
        public string BuchungKreis { get; set; }
        /// <summary>
        /// Reuses the item's enum, so a selection and the stored item describe BVG the same way.
        /// </summary>
        public ElmItem.BvgMode BvgTyp { get; set; }
        public bool IsCompletionNotWanted { get; set; }
        public bool IsAhv { get; set; }
        public bool IsAhvEma { get; set; }
        public bool IsFak { get; set; }
        public bool IsKtg { get; set; }
        public bool IsLaw { get; set; }
        public bool IsUvg { get; set; }
        public bool IsUvgZ { get; set; }
        public bool IsGrenzgang { get; set; }
        public bool IsQst { get; set; }
        public bool IsStatistik { get; set; }
        /// <summary>
        /// The persons for the AHV declaration; with IsAhvEma the plug-in can take them from
        /// GetAhvEmaPersons.
        /// </summary>
        public string[] EmaPersons { get; set; }
        /// <summary>
        /// Only meaningful for tax at source; may be null when IsQst is false.
        /// </summary>
        public Cantons QstCantons { get; set; }
    }

    /// <summary>
    /// The cantons chosen for a tax-at-source declaration.
    /// </summary>
    public class Cantons
    {
        /// <summary>
        /// Static, so it is shared by every Cantons instance in the process and starts as "*".
        /// </summary>
        private static string _alleText = "*";

        /// <summary>
        /// The text shown when every canton is chosen.
        /// </summary>
        public static void SetAlleText(string text) => _alleText = text;

        /// <summary>
        /// Each canton is one bool property; ToString reads every public property by reflection and
        /// casts it to bool, so any property of another type added here would make ToString throw.
        /// </summary>
        public bool AG { get; set; }
        public bool AI { get; set; }
        public bool AR { get; set; }
        public bool BE { get; set; }
        public bool BL { get; set; }
        public bool BS { get; set; }
        public bool FR { get; set; }
        public bool GE { get; set; }
        public bool GL { get; set; }
        public bool GR { get; set; }
        public bool JU { get; set; }
        public bool LU { get; set; }
        public bool NE { get; set; }
        public bool NW { get; set; }
        public bool OW { get; set; }
        public bool SG { get; set; }
        public bool SH { get; set; }
        public bool SO { get; set; }
        public bool SZ { get; set; }
        public bool TG { get; set; }
        public bool TI { get; set; }
        public bool UR { get; set; }
        public bool VD { get; set; }
        public bool VS { get; set; }
        public bool ZG { get; set; }
        public bool ZH { get; set; }

        /// <summary>
        /// The chosen cantons, e.g. "BE, ZH", or the all-text when every canton is chosen.
        /// </summary>
        public override string ToString()
        {
            // Each canton that is set adds its property name, e.g. only BE and ZH set gives the
            // two names joined by ", ".
            var chosen = new List<string>();
            foreach (var p in typeof(Cantons).GetProperties())
                if ((bool)p.GetValue(this)) chosen.Add(p.Name);
            // 26 is the number of canton properties, so only a full selection shows the all-text;
            // none set gives an empty text.
            return chosen.Count == 26 ? _alleText : string.Join(", ", chosen);
        }
    }

    public class SimpleItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
    }

    public class Person
    {
        public bool IsSelected { get; set; }
        public string MitarbeiterId { get; set; }
    }

    public class BvgBerechnung
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public int Year { get; set; }
        public string InstitutionId { get; set; }
        public string KreisId { get; set; }
        public string BereichId { get; set; }
    }

    /// <summary>
    /// A tax-at-source correction read from a result, kept until the user confirms it.
    /// </summary>
    public class CachedTasCorrection
    {
        public string EmployeeNumber { get; set; }
        /// <summary>
        /// The schema type of a reversal; AddTasCorrections stores a list of these for a detail
        /// until ConfirmTasCorrections is called.
        /// </summary>
        public ReversalResultType Correction { get; set; }
    }

    public class ReceiverResult
    {
        public ResultStatusType ResultStatus { get; set; }
        public string Errormsg { get; set; }
    }

    public class KontaktInfo
    {
        public string Name { get; set; }
        public string EMail { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
    }

    public class Institution
    {
        /// <summary>
        /// Tells GetInstitutionInfo whether the text it gets is an institution id or a canton.
        /// </summary>
        public enum Search { Id, Kanton }

        public string AbrId { get; set; }
    }

    /// <summary>
    /// The distributor a declaration goes to.
    /// </summary>
    public enum ElmUrl { Test, Produktion }
}
