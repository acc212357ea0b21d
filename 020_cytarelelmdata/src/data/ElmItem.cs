/*
 * Holds one declaration job with its contact data, the period, the receivers chosen by flags, the
 * canton selection and the completion credentials of the job. It is loaded and saved through
 * IDatabaseAccess, which also keys its details and XML files by a string id.
 */
using System;

namespace cytarel.elm.data.data
{
    /// <summary>
    /// One sent declaration (job) as the plug-in stores it.
    /// </summary>
    public class ElmItem
    {
        /// <summary>
        /// None for the other declarations, BVG_1 for a BVG declaration, BVG_P for the BVG
        /// pre-alignment.
        /// </summary>
        public enum BvgMode { None, BVG_1, BVG_P }

        /// <summary>
        /// Kept as text; IDatabaseAccess.SaveElmItem returns a string and DeleteElmItem takes one.
        /// </summary>
        public string Id { get; set; }
        public string KeyId { get; set; }
        public string RequestId { get; set; }
        public string ResponseId { get; set; }
        public DateTime ErfasstAm { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string EMail { get; set; }
        public string Mobile { get; set; }
        public string Kommentar { get; set; }
        public string Bereich { get; set; }
        public string XmlPath { get; set; }
        public string Kreis { get; set; }
        public string Vertrag { get; set; }
        /// <summary>
        /// Reference type, so an item can hold null here; Cantons.ToString then cannot be called on
        /// it.
        /// </summary>
        public Cantons Cantons { get; set; }
        public bool IsAhv { get; set; }
        public bool IsFak { get; set; }
        public bool IsUvg { get; set; }
        public bool IsUvgZ { get; set; }
        public bool IsKtg { get; set; }
        public bool IsLaw { get; set; }
        public bool IsQst { get; set; }
        public bool IsGrenzgang { get; set; }
        public bool IsStatistik { get; set; }
        /// <summary>
        /// BVG items use BVG_1 or BVG_P; GetElmItems takes a flag to list BVG or other items.
        /// </summary>
        public BvgMode BvgTyp { get; set; }
        public bool IsDienstJahr { get; set; }
        public bool IsTestLauf { get; set; }
        public bool IsSubstitution { get; set; }
        /// <summary>
        /// Year and month of the declared period as plain numbers; no range is checked here.
        /// </summary>
        public int Jahr { get; set; }
        public int Monat { get; set; }
        public string JobKeyId { get; set; }
        public string JobPwd { get; set; }
        public string JobUrl { get; set; }
        /// <summary>
        /// Nullable, so a job without a completion date stores null.
        /// </summary>
        public DateTime? JobExpDate { get; set; }
    }
}
