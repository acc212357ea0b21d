using System.Runtime.InteropServices;

namespace WinLohnBrowser
{
    /// <summary>
    /// Record layouts of the payroll's c-tree files; each struct is the byte image of one record
    /// (packed, strings as fixed ANSI fields with a terminating zero).
    /// </summary>
    public partial class CTStruct
    {
        /// <summary>
        /// Client header record (pl_mandant.dat, read with WL_GetMandant).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct MANDANTRECSTRU
        {
            public int buchhaltungs_jahr;
            /// <summary>yyyymmdd of the last booked month, 0 when none is booked</summary>
            public int jahr_letztermonat_verbuch_am;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)] public string name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)] public string strasse;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)] public string plz;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)] public string ort;
        }

        /// <summary>
        /// Person main record (pl_00000.dat, index 1 = key), with the person's bank details.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct WL_RECSTRU
        {
            public int key;
            public short id;
            public int pnr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)] public string name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)] public string vorname;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 35)] public string iban;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)] public string bic;
            /// <summary>bit 1 active, bit 4 left in the year</summary>
            public short c_status;
            /// <summary>1 Mr, 2 Mrs</summary>
            public short c_anrede;
            public int gebdat;
            /// <summary>ISO number of the nationality</summary>
            public int k_Landsmann;
            public short c_zivilstand;
            public int k_ehe_partner;
            public int k_auslbewilligung;
            // Start keys of the person's linked lists (pl_link0.dat).
            public int l_wohnort;
            public int l_adr;
            public int l_einaustritt;
            public int l_lohncode;
            public int l_reswert;
            public int l_reswertdate;
            public int l_salaer;
        }

        /// <summary>
        /// Booked wages of a year (pl_J0001.dat, index 1 = pkey, id, wage code): one amount per month.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct JAHRRECSTRU
        {
            public int pkey;
            public short id;
            public int lohnart;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)] public double[] betrag;
        }

        /// <summary>
        /// Bank account of the company (pl_FirmaBank.dat, index 1 = account number).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct FIRMABANKRECSTRU
        {
            public int kontonr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)] public string bezeichnung;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 35)] public string iban;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)] public string bic;
        }

        /// <summary>
        /// Option of the payment export (pl_ISOOptionen.dat, index 1 = option number, see Program.OPT_*).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct OPTIONRECSTRU
        {
            public int optnr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)] public string wert;
        }
    }
}
