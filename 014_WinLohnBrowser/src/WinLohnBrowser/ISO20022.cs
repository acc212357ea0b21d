/*
 * Turns the payroll's c-tree records into a payment export. The constructor opens four c-tree
 * handles, then ReadPayments loads the client header, the debit account and the export options,
 * derives the booked month and collects one Zahlung per selected person and payment kind with a
 * positive amount into m_Zahlungen, which FillList shows. The Export button runs Export: the
 * accounting's EBanking COM object supplies a sequence number, file name and pool path, and the
 * XML, its pool copy and a plain-text list are all written from the same m_Zahlungen. The handles
 * stay open for the form's lifetime and are released in ISO20022_FormClosed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Interop.FibuSDK;
using Microsoft.VisualBasic;

namespace WinLohnBrowser
{
    /// <summary>
    /// ISO 20022 payment export of the payroll: lists the salary and expense payments of the booked
    /// month for the selected persons, paid from the company account Program.m_Konto, and writes
    /// them as one pain.001 credit transfer into the e-banking pool.
    /// </summary>
    public partial class ISO20022 : Form
    {
        /// <summary>
        /// Set as namespace of the Document root; child elements written without a namespace take
        /// it over as their default namespace.
        /// </summary>
        private const string PAIN001_NS = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.09";
        /// <summary>
        /// Passed to PoolnamenErstellen with the base name and the sequence number.
        /// </summary>
        private const int POOLTYP_PAIN001 = 1;

        /// <summary>
        /// One payment to a person: a salary payment (Program.OPT_SALZAL) or an expense payment
        /// (Program.OPT_SPESEN).
        /// </summary>
        internal class Zahlung
        {
            public int Pnr;
            public string Name;
            public string Iban;
            public string Bic;
            /// <summary>
            /// Program.OPT_SALZAL or Program.OPT_SPESEN; it picks the PmtInf block, whether the
            /// SALA category is written and the text shown in the list and the remittance line.
            /// </summary>
            public int Art;
            /// <summary>
            /// Sum over all of the person's ids, each month amount rounded to 2 decimals first;
            /// only amounts above 0 become a Zahlung.
            /// </summary>
            public decimal Betrag;
        }

        /// <summary>
        /// Opened in the constructor, released in ISO20022_FormClosed; a handle of IntPtr.Zero
        /// makes every GetRecord on it report not found.
        /// </summary>
        private nint m_PersHandle;
        private nint m_JahrHandle;
        private nint m_BankHandle;
        private nint m_OptHandle;
        /// <summary>
        /// Left at its default when WL_GetMandant fails, which then leaves m_Monat at 0 and the
        /// payment list empty.
        /// </summary>
        private CTStruct.MANDANTRECSTRU m_Mandant;
        private CTStruct.FIRMABANKRECSTRU m_Bank;
        /// <summary>
        /// Gates both the Export button in FillList and Export itself.
        /// </summary>
        private bool m_BankFound;
        /// <summary>
        /// Booked month 1 to 12, or 0 when none could be derived; GetBetrag reads betrag[m_Monat -
        /// 1].
        /// </summary>
        private int m_Monat;
        /// <summary>
        /// Persons in file order, and per person the salary before the expense payment; the list
        /// view, the XML and the text list all read it in this order.
        /// </summary>
        internal List<Zahlung> m_Zahlungen = new List<Zahlung>();

        public ISO20022()
        {
            // The controls must exist before their texts are set below.
            InitializeComponent();
            Text = T("Lohnzahlungen ISO 20022", "Paiements des salaires ISO 20022");
            button_Export.Text = T("Exportieren", "Exporter");
            button_Close.Text = T("Schliessen", "Fermer");
            columnHeader_PNr.Text = T("Pers.-Nr.", "No pers.");
            columnHeader_Name.Text = "Name";
            columnHeader_IBAN.Text = "IBAN";
            columnHeader_Art.Text = T("Art", "Genre");
            columnHeader_Betrag.Text = T("Betrag", "Montant");

            // The bank and option files also get a path in Program.m_CommonDir, the person and
            // year files an empty second path; all handles must be open before ReadPayments reads
            // through them.
            m_PersHandle = ctree.WL_CreateHandleIndex(Path.Combine(Program.m_MandantDir, "pl_00000.dat"), "");
            m_JahrHandle = ctree.WL_CreateHandleIndex(Path.Combine(Program.m_MandantDir, "pl_J0001.dat"), "");
            m_BankHandle = ctree.WL_CreateHandleIndex(Path.Combine(Program.m_MandantDir, "pl_FirmaBank.dat"), Path.Combine(Program.m_CommonDir, "pl_FirmaBank.dat"));
            m_OptHandle = ctree.WL_CreateHandleIndex(Path.Combine(Program.m_MandantDir, "pl_ISOOptionen.dat"), Path.Combine(Program.m_CommonDir, "pl_ISOOptionen.dat"));

            ReadPayments();
            FillList();
        }

        private static string T(string d, string f)
        {
            // Any value other than "F", null included, gives the first text.
            return Program.m_Language == "F" ? f : d;
        }

        /// <summary>
        /// A person is selected when the filter holds no keys (";") or lists the person's key.
        /// </summary>
        internal static bool IsSelected(int key)
        {
            // The filter gets a trailing ";" so the last key is also framed: with ";12;15" it
            // becomes ";12;15;", which contains ";15;" for key 15 but not ";1;" for key 1.
            return Program.m_FilterKeys == ";" || (Program.m_FilterKeys + ";").Contains(";" + key + ";");
        }

        #region c-tree reads
        /// <summary>
        /// Copies the key into unmanaged memory, looks it up on index 1 and marshals the record
        /// back; rec keeps its previous value when nothing is found.
        /// </summary>
        private static bool GetRecord<T>(nint handle, byte[] key, ref T rec)
        {
            nint keyPtr = Marshal.AllocCoTaskMem(key.Length);
            nint resPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(T)));
            Marshal.Copy(key, 0, keyPtr, key.Length);
            // The zero-handle check comes first, so a file that failed to open is never passed to
            // WL_GetRecord.
            bool found = handle != IntPtr.Zero && ctree.WL_GetRecord(handle, 1, keyPtr, resPtr) == 0;
            if (found)
                rec = (T)Marshal.PtrToStructure(resPtr, typeof(T));
            Marshal.FreeCoTaskMem(keyPtr);
            Marshal.FreeCoTaskMem(resPtr);
            return found;
        }

        private string GetOption(int optnr)
        {
            CTStruct.OPTIONRECSTRU opt = new CTStruct.OPTIONRECSTRU();
            // The option number is the 4-byte key; a missing record or an empty value gives null,
            // so callers can fall back to their own defaults.
            if (GetRecord(m_OptHandle, BitConverter.GetBytes(optnr), ref opt) && !string.IsNullOrEmpty(opt.wert))
                return opt.wert.Trim();
            return null;
        }

        /// <summary>
        /// Amount of one wage code in the booked month, summed over all ids of the person.
        /// </summary>
        private decimal GetBetrag(CTStruct.WL_RECSTRU pers, int lohnart)
        {
            decimal betrag = 0;
            CTStruct.JAHRRECSTRU jahr = new CTStruct.JAHRRECSTRU();
            // Each id from pers.id down to 0 is a separate year record; with pers.id 2 three
            // lookups are made, for ids 2, 1 and 0, and missing ones add nothing.
            for (short id = pers.id; id >= 0; id--)
            {
                // 10-byte key of index 1: person key in bytes 0-3, the short id in bytes 4-5, the
                // wage code in bytes 6-9.
                byte[] key = new byte[10];
                BitConverter.GetBytes(pers.key).CopyTo(key, 0);
                BitConverter.GetBytes(id).CopyTo(key, 4);
                BitConverter.GetBytes(lohnart).CopyTo(key, 6);
                if (GetRecord(m_JahrHandle, key, ref jahr))
                    betrag += Math.Round((decimal)jahr.betrag[m_Monat - 1], 2);
            }
            return betrag;
        }

        private void ReadPayments()
        {
            m_Zahlungen.Clear();
            // The header is read by directory name into a buffer the size of MANDANTRECSTRU and
            // freed whether or not it was found.
            nint resPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(CTStruct.MANDANTRECSTRU)));
            bool mandantOk = ctree.WL_GetMandant(Program.m_MandantDir, resPtr);
            if (mandantOk)
                m_Mandant = (CTStruct.MANDANTRECSTRU)Marshal.PtrToStructure(resPtr, typeof(CTStruct.MANDANTRECSTRU));
            Marshal.FreeCoTaskMem(resPtr);

            m_Bank = new CTStruct.FIRMABANKRECSTRU();
            // The debit account is looked up by Program.m_Konto as its 4-byte key.
            m_BankFound = GetRecord(m_BankHandle, BitConverter.GetBytes(Program.m_Konto), ref m_Bank);

            // Options found in the file replace the static directories, so Export later writes
            // into the configured folders.
            string listDir = GetOption(Program.OPT_LISTDIR);
            if (listDir != null)
                Program.m_ListenDir = listDir;
            string outDir = GetOption(Program.OPT_OUTDIR);
            if (outDir != null)
                Program.m_OutputDir = outDir;

            // The payments are those of the last booked month (yyyymmdd, 0 = nothing booked).
            string sVerb = m_Mandant.jahr_letztermonat_verbuch_am.ToString();
            // A value of 20240331 gives "20240331" and month 03; 0 gives "0", whose length is not
            // 8, so the month is 0 and no payments are read.
            m_Monat = mandantOk && sVerb.Length == 8 ? Convert.ToInt32(sVerb.Substring(4, 2)) : 0;
            if (m_Monat < 1 || m_Monat > 12 || m_PersHandle == IntPtr.Zero)
                return;

            int[] arten = { Program.OPT_SALZAL, Program.OPT_SPESEN };
            int[] lohnarten = new int[arten.Length];
            for (int a = 0; a < arten.Length; a++)
                lohnarten[a] = Convert.ToInt32(GetOption(arten[a]) ?? "0");

            nint persPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(CTStruct.WL_RECSTRU)));
            if (ctree.WL_FirstRecord(m_PersHandle, persPtr) == 0)
            {
                do
                {
                    CTStruct.WL_RECSTRU pers = (CTStruct.WL_RECSTRU)Marshal.PtrToStructure(persPtr, typeof(CTStruct.WL_RECSTRU));
                    // In a do-while, continue jumps to the while condition, so a skipped person
                    // still advances to the next record.
                    if (!IsSelected(pers.key))
                        continue;
                    for (int a = 0; a < arten.Length; a++)
                    {
                        decimal betrag = lohnarten[a] == 0 ? 0 : GetBetrag(pers, lohnarten[a]);
                        if (betrag > 0)
                            m_Zahlungen.Add(new Zahlung { Pnr = pers.pnr, Name = (pers.vorname + " " + pers.name).Trim(), Iban = pers.iban, Bic = pers.bic, Art = arten[a], Betrag = betrag });
                    }
                }
                while (ctree.WL_NextRecord(m_PersHandle, persPtr) == 0);
            }
            Marshal.FreeCoTaskMem(persPtr);
        }
        #endregion

        private string ArtText(int art)
        {
            return art == Program.OPT_SALZAL ? T("Lohn", "Salaire") : T("Spesen", "Frais");
        }

        private void FillList()
        {
            // The month is shown with two digits, e.g. 03, followed by the accounting year.
            label_Konto.Text = m_BankFound
                ? string.Format(T("Belastungskonto {0}: {1} {2}, Monat {3:00}/{4}", "Compte de débit {0}: {1} {2}, mois {3:00}/{4}"), m_Bank.kontonr, m_Bank.bezeichnung, m_Bank.iban, m_Monat, m_Mandant.buchhaltungs_jahr)
                : string.Format(T("Belastungskonto {0} nicht gefunden", "Compte de débit {0} introuvable"), Program.m_Konto);
            listView_Zahlungen.Items.Clear();
            decimal total = 0;
            foreach (Zahlung z in m_Zahlungen)
            {
                ListViewItem item = new ListViewItem(z.Pnr.ToString());
                item.SubItems.Add(z.Name);
                item.SubItems.Add(z.Iban);
                item.SubItems.Add(ArtText(z.Art));
                // N2 uses the current culture with group separators; the files use Betrag instead.
                item.SubItems.Add(z.Betrag.ToString("N2"));
                listView_Zahlungen.Items.Add(item);
                total += z.Betrag;
            }
            label_Total.Text = string.Format(T("{0} Zahlungen, Total CHF {1:N2}", "{0} paiements, total CHF {1:N2}"), m_Zahlungen.Count, total);
            // Same condition Export checks, so a disabled button and a null result mean the same
            // thing.
            button_Export.Enabled = m_BankFound && m_Zahlungen.Count > 0;
        }

        #region Export
        /// <summary>
        /// Writes the payments as a pain.001 file into Program.m_OutputDir, named and numbered by the
        /// accounting's e-banking pool and copied into the pool, and the list of the payments into
        /// Program.m_ListenDir. Returns the file written, or null when there is nothing to pay.
        /// </summary>
        internal string Export()
        {
            if (!m_BankFound || m_Zahlungen.Count == 0)
                return null;

            // The EBanking object is created late-bound by its ProgID; failure raises an exception
            // that button_Export_Click shows.
            EBanking eBanking = (EBanking)Interaction.CreateObject("FibuSDK.EBanking");
            int sequenz = eBanking.SequenzNummerErstellen(0);
            // One sequence number feeds both the pool file name and the message id in
            // WritePain001.
            string dateiName = eBanking.PoolnamenErstellen("pain001_" + m_Bank.kontonr, POOLTYP_PAIN001, sequenz);

            Directory.CreateDirectory(Program.m_OutputDir);
            string painFile = Path.Combine(Program.m_OutputDir, dateiName);
            WritePain001(painFile, sequenz);
            string poolPfad = eBanking.PoolPfad;
            if (!string.IsNullOrEmpty(poolPfad))
            {
                Directory.CreateDirectory(poolPfad);
                // The pool copy overwrites a file of the same name; with no pool path, only the
                // output directory gets the file.
                File.Copy(painFile, Path.Combine(poolPfad, dateiName), true);
            }

            Directory.CreateDirectory(Program.m_ListenDir);
            // The list takes the pain file's base name with a .txt extension and names the pain
            // file in its header.
            WriteList(Path.Combine(Program.m_ListenDir, Path.GetFileNameWithoutExtension(dateiName) + ".txt"), dateiName);
            return painFile;
        }

        private static string Betrag(decimal betrag)
        {
            // Invariant culture and no group separator, so 1234.5 is always written as 1234.50
            // whatever the user's locale.
            return betrag.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private void WritePain001(string file, int sequenz)
        {
            DateTime now = DateTime.Now;
            // The message id is reused as prefix of PmtInfId and InstrId, so these ids share the
            // sequence number.
            string msgId = "LOHN-" + now.ToString("yyyyMMdd") + "-" + sequenz;
            // UTF8Encoding(false) writes UTF-8 without a byte order mark.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (XmlWriter w = XmlWriter.Create(file, settings))
            {
                w.WriteStartDocument();
                w.WriteStartElement("Document", PAIN001_NS);
                w.WriteStartElement("CstmrCdtTrfInitn");

                w.WriteStartElement("GrpHdr");
                w.WriteElementString("MsgId", msgId);
                w.WriteElementString("CreDtTm", now.ToString("yyyy-MM-ddTHH:mm:ss"));
                w.WriteElementString("NbOfTxs", m_Zahlungen.Count.ToString());
                // The header's CtrlSum is the total of all payments, equal to the sum of the block
                // CtrlSums written below.
                decimal total = 0;
                foreach (Zahlung z in m_Zahlungen)
                    total += z.Betrag;
                w.WriteElementString("CtrlSum", Betrag(total));
                w.WriteStartElement("InitgPty");
                w.WriteElementString("Nm", m_Mandant.name);
                w.WriteStartElement("CtctDtls");
                w.WriteElementString("Nm", Program.m_SoftwareName + Application.ProductVersion);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();

                // One payment information block per kind: salaries are booked as SALA.
                foreach (int art in new[] { Program.OPT_SALZAL, Program.OPT_SPESEN })
                {
                    // A kind without payments gets no PmtInf block, so the file holds one or two
                    // blocks.
                    List<Zahlung> zahlungen = m_Zahlungen.FindAll(z => z.Art == art);
                    if (zahlungen.Count == 0)
                        continue;
                    decimal summe = 0;
                    foreach (Zahlung z in zahlungen)
                        summe += z.Betrag;
                    w.WriteStartElement("PmtInf");
                    w.WriteElementString("PmtInfId", msgId + "-" + art);
                    w.WriteElementString("PmtMtd", "TRF");
                    w.WriteElementString("BtchBookg", "true");
                    w.WriteElementString("NbOfTxs", zahlungen.Count.ToString());
                    w.WriteElementString("CtrlSum", Betrag(summe));
                    // Only the salary block carries the SALA category purpose; the expense block
                    // has no PmtTpInf.
                    if (art == Program.OPT_SALZAL)
                    {
                        w.WriteStartElement("PmtTpInf");
                        w.WriteStartElement("CtgyPurp");
                        w.WriteElementString("Cd", "SALA");
                        w.WriteEndElement();
                        w.WriteEndElement();
                    }
                    w.WriteStartElement("ReqdExctnDt");
                    w.WriteElementString("Dt", now.ToString("yyyy-MM-dd"));
                    w.WriteEndElement();
                    w.WriteStartElement("Dbtr");
                    w.WriteElementString("Nm", m_Mandant.name);
                    w.WriteEndElement();
                    w.WriteStartElement("DbtrAcct");
                    w.WriteStartElement("Id");
                    w.WriteElementString("IBAN", m_Bank.iban.Replace(" ", ""));
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteStartElement("DbtrAgt");
                    w.WriteStartElement("FinInstnId");
                    w.WriteElementString("BICFI", m_Bank.bic);
                    w.WriteEndElement();
                    w.WriteEndElement();
                    // InstrId counts from 1 again in each block, kept unique by the kind in its
                    // prefix.
                    int n = 0;
                    foreach (Zahlung z in zahlungen)
                    {
                        w.WriteStartElement("CdtTrfTxInf");
                        w.WriteStartElement("PmtId");
                        w.WriteElementString("InstrId", msgId + "-" + art + "-" + ++n);
                        // "P" plus Pnr, the year and two-digit month, then the kind: month 3 gives
                        // "03" after the year.
                        w.WriteElementString("EndToEndId", "P" + z.Pnr + "-" + m_Mandant.buchhaltungs_jahr + m_Monat.ToString("00") + "-" + art);
                        w.WriteEndElement();
                        w.WriteStartElement("Amt");
                        w.WriteStartElement("InstdAmt");
                        w.WriteAttributeString("Ccy", "CHF");
                        w.WriteString(Betrag(z.Betrag));
                        w.WriteEndElement();
                        w.WriteEndElement();
                        // Without a BIC the creditor agent is left out and only the IBAN
                        // identifies the account.
                        if (!string.IsNullOrEmpty(z.Bic))
                        {
                            w.WriteStartElement("CdtrAgt");
                            w.WriteStartElement("FinInstnId");
                            w.WriteElementString("BICFI", z.Bic);
                            w.WriteEndElement();
                            w.WriteEndElement();
                        }
                        w.WriteStartElement("Cdtr");
                        w.WriteElementString("Nm", z.Name);
                        w.WriteEndElement();
                        w.WriteStartElement("CdtrAcct");
                        w.WriteStartElement("Id");
                        // Spaces are removed from the IBAN; the displayed list keeps them.
                        w.WriteElementString("IBAN", z.Iban.Replace(" ", ""));
                        w.WriteEndElement();
                        w.WriteEndElement();
                        w.WriteStartElement("RmtInf");
                        w.WriteElementString("Ustrd", ArtText(art) + " " + m_Monat.ToString("00") + "/" + m_Mandant.buchhaltungs_jahr);
                        w.WriteEndElement();
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndDocument();
            }
        }

        private void WriteList(string file, string dateiName)
        {
            // The file is overwritten, not appended to.
            using (StreamWriter sw = new StreamWriter(file, false, Encoding.UTF8))
            {
                sw.WriteLine(T("Zahlungsliste ISO 20022", "Liste des paiements ISO 20022") + "  " + dateiName);
                sw.WriteLine(m_Mandant.name + "  " + T("Belastungskonto", "Compte de débit") + " " + m_Bank.kontonr + " " + m_Bank.iban + "  " + m_Monat.ToString("00") + "/" + m_Mandant.buchhaltungs_jahr);
                sw.WriteLine();
                decimal total = 0;
                foreach (Zahlung z in m_Zahlungen)
                {
                    // Fixed-width columns; longer names or IBANs are not cut and push the
                    // following columns right.
                    sw.WriteLine("{0,8}  {1,-30}  {2,-26}  {3,-8}  {4,12}", z.Pnr, z.Name, z.Iban, ArtText(z.Art), Betrag(z.Betrag));
                    total += z.Betrag;
                }
                sw.WriteLine("{0,8}  {1,-30}  {2,-26}  {3,-8}  {4,12}", "", T("Total", "Total"), "", "", Betrag(total));
            }
        }
        #endregion

        private void button_Export_Click(object sender, EventArgs e)
        {
            try
            {
                string file = Export();
                // A null result means there was nothing to pay; any exception from the COM, file
                // or XML steps lands in the error box below and the form stays open.
                MessageBox.Show(file == null ? T("Keine Zahlungen", "Aucun paiement") : string.Format(T("Datei {0} erstellt", "Fichier {0} créé"), file), Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void button_Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ISO20022_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Releases the four handles opened in the constructor, in the same order.
            ctree.WL_ReleaseHandle(m_PersHandle);
            ctree.WL_ReleaseHandle(m_JahrHandle);
            ctree.WL_ReleaseHandle(m_BankHandle);
            ctree.WL_ReleaseHandle(m_OptHandle);
        }
    }
}
