/*
 * Maps the fixed-length records of the payroll's c-tree files onto marshalable structs, one per
 * record kind, nested in the partial class CTStruct. DataForm.SetData takes a struct type from a
 * FileDesc and sizes its read buffer with Marshal.SizeOf. It then decrypts any byte range named by
 * an Encryption attribute and turns the buffer into the struct with Marshal.PtrToStructure, giving
 * one DataTable column per field or array element. Sequential layout with Pack = 1 makes the
 * declared field order and sizes the exact byte layout, with no padding, so reordering or resizing
 * a field shifts every later field. Every struct here begins with an int key.
 */
using System.Runtime.InteropServices;

namespace WinLohnBrowser
{
    /// <summary>
    /// Record layouts of the payroll files that the salary declaration reads. Linked lists
    /// (pl_link0.dat) chain a person's entries: each node points at a target record and the next node.
    /// </summary>
    public partial class CTStruct
    {
        /// <summary>
        /// Three ints make a fixed 12-byte record, shown by SetData as the columns key, target_key
        /// and next_key after _Row_.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct tagLINKEDLISTRECSTRU
        {
            public int key;
            public int target_key;
            public int next_key;
        }

        /// <summary>Postcode and place (common pl_PlzOrt.dat); the place name follows as variable part.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct PLZORTRECSTRU
        {
            /// <summary>
            /// The fixed part is 4 + 11 + 3 + 3 + 2 = 23 bytes, so when SetData reads a record with
            /// its variable part, the place name starts at buffer offset 23 and has its trailing
            /// zero bytes trimmed.
            /// </summary>
            public int key;
            /// <summary>
            /// ByValTStr with CharSet.Ansi gives plz 11 single bytes in the record whatever the
            /// text length; changing SizeConst moves kt, land and Gemeindenummer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)] public string plz;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)] public string kt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)] public string land;
            public short Gemeindenummer;
        }

        /// <summary>
        /// Pack = 1 gives 4 + 2 + 4 + 4 = 14 bytes; with natural alignment eintritt would start at
        /// offset 8 instead of 6, and both later ints would be read from the wrong bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct EINAUSTRITTRECSTRU
        {
            public int key;
            public short lfd;
            public int eintritt;
            public int austritt;
        }

        /// <summary>Wage code values of a person (20 per list node).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LOHNCODERECSTRU2
        {
            /// <summary>
            /// The record is 168 bytes: two ints plus 20 eight-byte longs. SetData reads SizeConst
            /// from the MarshalAs attribute to create the columns swert_0 to swert_19, so array
            /// fields must keep that attribute and its count.
            /// </summary>
            public int key;
            public int id;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)] public long[] swert;
        }

        /// <summary>Date values of a person (20 per list node).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct tagMINRECSTRUL
        {
            /// <summary>
            /// Same pattern with 20 ints: 4 + 4 + 80 = 88 bytes, columns lWert_0 to lWert_19.
            /// </summary>
            public int key;
            public int id;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)] public int[] lWert;
        }

        /// <summary>Salary values of a person (20 per list node); the values are stored encrypted.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Encryption(8, 168)]
        public struct tagSALAERRECSTRU
        {
            public int key;
            public int id;
            /// <summary>
            /// dWert spans offsets 8 to 168 (key and id take 8 bytes, 20 doubles take 160), which
            /// is exactly the range in the Encryption attribute. SetData decrypts that range in the
            /// buffer before PtrToStructure, so key and id stay plain. Any change to the fields
            /// ahead of dWert needs the attribute changed with it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)] public double[] dWert;
        }

        /// <summary>Key of a text record whose text is the variable part.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct tagMINRECSTRU
        {
            /// <summary>
            /// Only 4 fixed bytes, so in the read buffer the text of the variable part begins at
            /// offset 4.
            /// </summary>
            public int key;
        }

        /// <summary>
        /// Only the 4-byte key is mapped, so SetData shows this file as a single key column besides
        /// _Row_.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ADRESSRECSTRU
        {
            public int key;
        }

        /// <summary>
        /// Six ints make 24 bytes, each shown as its own column; the k_ fields are plain ints here
        /// and are not resolved to other records by this mapping.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FIRMARECSTRU
        {
            public int key;
            public int k_namestrasse;
            public int k_ort;
            public int Stellvertretung;
            public int k_STV_ORT;
            public int k_FAKVerband;
        }

        /// <summary>Company constant: values -1 to 8 of a key (years, rates).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FIRMAKONSTRECSTRU
        {
            /// <summary>
            /// 12 bytes of ints plus 10 doubles of 8 bytes make 92 bytes, shown as the columns
            /// wert_0 to wert_9; the ten slots match the ten values -1 to 8 named above.
            /// </summary>
            public int key;
            public int gueltig_ab;
            public int gueltig_bis;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public double[] wert;
        }

        /// <summary>
        /// 4 + 11 + 41 + 4 + 8 = 68 bytes; the strings sit back to back, so k_ort starts at offset
        /// 56 and std_pro_woche at offset 60.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct ARBEITSPLATZ_RECSTRU
        {
            public int key;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)] public string bur_nr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)] public string strasse;
            public int k_ort;
            public double std_pro_woche;
        }

        /// <summary>
        /// 20 bytes: three ints followed by a double at offset 12.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct APL_REC
        {
            public int key;
            public int perskey;
            public int k_arbeitsplatz;
            public double std_pro_woche;
        }

        /// <summary>
        /// 4 + 4 + 3 + 41 = 52 bytes, the three strings following each other with no gaps.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct ISO_LAENDER_RECSTRU
        {
            public int key;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)] public string nat_key;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)] public string code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)] public string Text;
        }

        /// <summary>
        /// 25 bytes; soznr occupies the last 17.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct PERS_ZUSATZDATEN_RECSTRU
        {
            public int key;
            public int perskey;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)] public string soznr;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PARTNERNAMERECSTRU
        {
            public int key;
            public int ehedat;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AUSLAENDERRECSTRU
        {
            public int key;
            public int aufenhaltsbew;
        }

        /// <summary>Tax at source of a person and month (Typ and Status: accounting state).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct QST_REC2
        {
            public int key;
            public int pkey;
            public int M_Monat;
            public int vonDatum;
            public int bisDatum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)] public string QSTCode;
            public int k_QSTOrt;
            public short Kinder;
            public double QSTBasis;
            public double QSTBetrag;
            public double LastTax;
            /// <summary>
            /// With CharSet.Ansi each char field marshals as one byte, so the record is 61 bytes
            /// (20 + 9 + 4 + 2 + 24 + 1 + 1); read as two-byte chars it would be 63 and Status
            /// would come from the wrong byte.
            /// </summary>
            public char Typ;
            public char Status;
        }

        /// <summary>
        /// 80 bytes: 4 + 41 + 4 + 17 + 2 + 4 + 4 + 4; sex is a two-byte short.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct KINDERRECSTRU2
        {
            public int key;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)] public string kind_vorname;
            public int kind_geb_dat;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)] public string soznr;
            public short sex;
            public int kind_az_bezug_von;
            public int kind_az_bezug_bis;
            public int kind_kg_bezug_bis;
        }

        /// <summary>Insurance numbers of the company (AHV 0, FAK 10-36 per canton, 37 association, 48 Geneva).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct VERSRECSTRUNEU
        {
            public int key;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string nummer;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string kunden_nr;
        }

        /// <summary>Insurer of the UVG, UVGZ, KTG and BVG insurances (typ = DBclass.Versicherung_*).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct VERSICHERER_REC
        {
            /// <summary>
            /// 4 + 4 + 41 + 3 × 21 = 112 bytes; typ is an int column, not an enum.
            /// </summary>
            public int key;
            public int typ;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)] public string name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string nummer;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string kunden_nr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string vertrag_nr;
        }

        /// <summary>Insurance of a person: insurer and insurance code.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct VL2VG_REC2
        {
            /// <summary>
            /// 17 bytes, with code as the last field of up to 5 bytes.
            /// </summary>
            public int key;
            public int pkey;
            public int vers_key;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)] public string code;
        }

        /// <summary>Validity period of a wage code value (lc = kind, wert = e.g. the FAK canton).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LCGUELTIGKEITRECSTRU2
        {
            public int key;
            public int lc;
            public int von;
            public int bis;
            public int wert;
        }

        /// <summary>Wage type (pl_L0000.dat); the G and F boxes of the salary certificate.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct LOA_RECSTRU
        {
            /// <summary>
            /// 49 bytes; the two checkbox flags are two-byte shorts at offsets 45 and 47.
            /// </summary>
            public int key;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)] public string text;
            public short nla_checkboxG;
            public short nla_checkboxF;
        }

        /// <summary>Wage types of a field (feld_id) of the salary certificate.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct NLA_ZUORD_RECSTRU2
        {
            public int key;
            public int feld_id;
            public int loa_key;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)] public string text;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct NLA_ZUORD_LANG_RECSTRU
        {
            public int key;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)] public string text2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)] public string text3;
        }

        /// <summary>Salary certificate settings of a person (pkey 0 = company default).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct NLA_HEADER_RECSTRU
        {
            /// <summary>
            /// 301 bytes. Shorts and ints interleave without padding (Code_A at offset 8,
            /// spesen_Datum at 16, Kinderzulagen at 40, Bemerkungen at 180), so every offset
            /// depends on Pack = 1.
            /// </summary>
            public int key;
            public int pkey;
            public short Code_A;
            public short Code_G;
            public short Code_F;
            public short spesen_Kt;
            public int spesen_Datum;
            public short Rz52einhalten;
            public short SpesenReglementNichtAnwenden;
            public short PrivatePartCompanyCar_Kt;
            public int PrivatePartCompanyCar_Datum;
            public short CompanyCarClarify;
            public short Auto08Proz;
            public short StaffShareMarketValue_Kt;
            public int StaffShareMarketValue_Datum;
            public double Kinderzulagen;
            public double RelocationCosts;
            public short NoQSTQuittung;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)] public string OtherFringeBenefits;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)] public string StaffShareThirdCompany;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 121)] public string Bemerkungen;
        }

        /// <summary>
        /// 12 bytes: the key and four two-byte shorts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SHARE_NOINCOME_REASON_RECSTRU
        {
            public int key;
            public short AnwartschaftlicheRechte;
            public short Verausserungssperre;
            public short NichtBewertbareOptionen;
            public short GesperrteMitarbeiteroptionen;
        }
    }
}
