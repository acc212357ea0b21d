/*
 * Gives typed read access to the debtor and creditor report options kept in a key-value store.
 * Each property looks up one key, named by the public string constants, and passes a default of
 * its own type to the KeyValueStoreGetter. The class itself keeps no copy of the values. The
 * constants let callers write options under the same names that the properties read.
 */
using Belvara.Components;
using Belvara.Components.Utility;
using System;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes
{
    public class ReportOptions
    {
        private const string LeereBisPID = "ÿ";
        private KeyValueStoreGetter reportOptionsGetter;

        /// <summary>
        /// Only the getter is kept; every property reads the given store through it.
        /// </summary>
        public ReportOptions(IKeyValueStore reportOptions)
        {
            reportOptionsGetter = new KeyValueStoreGetter(reportOptions);
        }

        public static readonly string _Nebenbuch = "Nebenbuch";
        public static readonly string _ZeitraumVon = "ZeitraumVon";
        public static readonly string _ZeitraumBis = "ZeitraumBis";
        public static readonly string _IstZahlungsjournal = "IstZahlungsjournal";
        public static readonly string _IstKrediModus = "IstKrediModus";
        public static readonly string _NoDetails = "NoDetails";
        /// <summary>
        /// This option is stored under the key "OhneEinmalkunden", not under the field's name.
        /// </summary>
        public static readonly string _OhneEinmalkundenOderInaktive = "OhneEinmalkunden";
        public static readonly string _GFNummer = "GFNummer";
        public static readonly string _SortByBuchungsDatum = "SortByBuchungsDatum";
        public static readonly string _Stichdatum = "Stichdatum";
        public static readonly string _Anzeige = "Anzeige";
        public static readonly string _Pkfilter = "Pkfilter";
        public static readonly string _PKIDVon = "PKIDVon";
        public static readonly string _PKIDBis = "PKIDBis";
        public static readonly string _VonPID = "VonPID";
        public static readonly string _BisPID = "BisPID";
        public static readonly string _SortId = "SortId";
        public static readonly string _NeueSeiteProPK = "NeueSeiteProPK";
        public static readonly string _ZeitraumTrendberechnung = "ZeitraumTrendberechnung";
        public static readonly string _CalcFWKurs = "CalcFWKurs";
        public static readonly string _OhneMahnungGebuehr = "OhneMahnungGebuehr";
        public static readonly string _OhneMahnung = "OhneMahnung";
        public static readonly string _PkCodeFilter = "PkCodeFilter";
        public static readonly string _ZusatzTitel = "ZusatzTitel";
        public static readonly string _NoQRR = "NoQRR";
        public static readonly string _Zahlungslauf = "Zahlungslauf";

        public NebenbuecherTyp NebenbuchTyp
        {
            // The stored integer, default 0, is cast to NebenbuecherTyp without a check, so a
            // value outside the enum's named members passes through as it is.
            get { return (NebenbuecherTyp)(reportOptionsGetter.GetValue(_Nebenbuch, 0)); }
        }

        /// <summary>
        /// An unset start defaults to DateTime.MinValue and an unset end to DateTime.MaxValue, so
        /// the period stays open on any side that is not given.
        /// </summary>
        public DateTime ZeitraumVon
        {
            get { return reportOptionsGetter.GetValue(_ZeitraumVon, DateTime.MinValue); }
        }

        public DateTime ZeitraumBis
        {
            get { return reportOptionsGetter.GetValue(_ZeitraumBis, DateTime.MaxValue); }
        }

        public bool NoDetails
        {
            get { return reportOptionsGetter.GetValue(_NoDetails, false); }
        }

        public bool IstZahlungsjournal
        {
            get { return reportOptionsGetter.GetValue(_IstZahlungsjournal, false); }
        }

        public bool IstKrediModus
        {
            get { return reportOptionsGetter.GetValue(_IstKrediModus, false); }
        }

        /// <summary>
        /// Ohne Einmalkunden und inaktive Kunden
        /// </summary>
        public bool OhneEinmalkundenOderInaktive
        {
            get { return reportOptionsGetter.GetValue(_OhneEinmalkundenOderInaktive, false); }
        }

        public int GFNummer
        {
            get { return reportOptionsGetter.GetValue(_GFNummer, 0); }
        }

        public bool SortByBuchungsDatum
        {
            get { return reportOptionsGetter.GetValue(_SortByBuchungsDatum, false); }
        }

        public DateTime Stichdatum
        {
            // DateTime.Today is evaluated on every read, so an unset cut-off date follows the
            // current day.
            get { return reportOptionsGetter.GetValue(_Stichdatum, DateTime.Today); }
        }

        public int Anzeige
        {
            get { return reportOptionsGetter.GetValue(_Anzeige, 0); }
        }

        public int PKIDVon
        {
            get { return reportOptionsGetter.GetValue(_PKIDVon, 0); }
        }

        /// <summary>
        /// Without stored bounds the range runs from 0 to 999.
        /// </summary>
        public int PKIDBis
        {
            get { return reportOptionsGetter.GetValue(_PKIDBis, 999); }
        }

        public string VonPID
        {
            get { return reportOptionsGetter.GetValue(_VonPID, string.Empty); }
        }

        /// <summary>
        /// Every occurrence of LeereBisPID is removed from the stored value. A value made only of
        /// that character therefore reads as an empty string, the same as an unset one.
        /// </summary>
        public string BisPID
        {
            get { return reportOptionsGetter.GetValue(_BisPID, string.Empty).Replace(LeereBisPID, string.Empty); }
        }

        public int SortId
        {
            get { return reportOptionsGetter.GetValue(_SortId, 0); }
        }

        public bool NeueSeiteProPK
        {
            get { return reportOptionsGetter.GetValue(_NeueSeiteProPK, false); }
        }

        public bool CalcFWKurs
        {
            get { return reportOptionsGetter.GetValue(_CalcFWKurs, false); }
        }

        public bool OhneMahnungGebuehr
        {
            get { return reportOptionsGetter.GetValue(_OhneMahnungGebuehr, false); }
        }

        public bool OhneMahnung
        {
            get { return reportOptionsGetter.GetValue(_OhneMahnung, false); }
        }

        /// <summary>
        /// The default is the string "0", not an empty string.
        /// </summary>
        public string PkCodeFilter { get { return reportOptionsGetter.GetValue(_PkCodeFilter, "0"); } }

        public string ZusatzTitel { get { return reportOptionsGetter.GetValue(_ZusatzTitel, string.Empty); } }

        /// <summary>
        /// Pkfilter sets at most one of these three flags: 0 sets Nichts, 1 sets Leere and 2 sets
        /// MitNullsaldo. Any other value leaves all three false.
        /// </summary>
        public bool PK_Filter_Nichts_Unterdruecken => Pkfilter == 0;

        public bool PK_Filter_Leere_Unterdruecken => Pkfilter == 1;

        public bool PK_Filter_MitNullsaldo_Unterdruecken => Pkfilter == 2;

        public int Pkfilter { get { return reportOptionsGetter.GetValue(_Pkfilter, 0); } }

        /// <summary>
        /// Defaults to 30 when no period for the trend calculation is stored.
        /// </summary>
        public int ZeitraumTrendberechnung { get { return reportOptionsGetter.GetValue(_ZeitraumTrendberechnung, 30); } }

        public bool NoQRR { get { return reportOptionsGetter.GetValue(_NoQRR, false); } }

        public int Zahlungslauf { get { return reportOptionsGetter.GetValue(_Zahlungslauf, 0); } }
    }

}
