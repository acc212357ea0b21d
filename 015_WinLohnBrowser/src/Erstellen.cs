using System;
using System.Windows.Forms;
using Swissdec.Elm.Transmitter;

namespace WinLohnBrowser
{
    /// <summary>
    /// Dialog of the salary declaration: the domains and tax-at-source cantons to declare, the
    /// declaration's title and note, a grid with one row per declared person, and the hand-over of
    /// the built declaration to the ELM transmitter.
    /// </summary>
    public partial class Erstellen : Form
    {
        private static readonly string[] Kantone = { "AG", "AI", "AR", "BE", "BL", "BS", "FR", "GE", "GL", "GR", "JU", "LU", "NE", "NW", "OW", "SG", "SH", "SO", "SZ", "TG", "TI", "UR", "VD", "VS", "ZG", "ZH" };

        public DBclass DB = new DBclass();
        public ELM_Global ELM_Glob;
        public ElmTransmitter EST = new ElmTransmitter();

        /// <summary>
        /// Personnel numbers to declare, each written as " pnr,"; empty declares all.
        /// </summary>
        public string ActivPNR = "";

        public Erstellen()
        {
            InitializeComponent();
            Text = T("Lohnmeldung ELM", "Déclaration des salaires ELM");
            checkedListBox_Kantone.Items.AddRange(Kantone);
            ELM_Glob = new ELM_Global(textBox_Info);
            DB.PR = new Parameter();
            DB.VW = new Verwalten();
            DB.Init(ELM_Glob);
            textBox_Info.Text = Program.m_MandantDir + "; " + Program.m_CommonDir;
            textBox_Bezeichnung.Text = T("Lohnmeldung ", "Déclaration des salaires ") + DB.m_ActualJear;
        }

        private static string T(string d, string f)
        {
            return Program.m_Language == "F" ? f : d;
        }

        public string GetKantonCheckedBox()
        {
            string ret = "";
            foreach (object kanton in checkedListBox_Kantone.CheckedItems)
                ret += kanton + ";";
            return ret;
        }

        public bool GetIsTestCase()
        {
            return checkBox_TestCase.Checked;
        }

        public string GetTextBoxBezeichnung()
        {
            return textBox_Bezeichnung.Text;
        }

        public string GetTextBoxNoteOfActuelTab()
        {
            return tabControl_Notiz.SelectedTab.Controls[0].Text;
        }

        /// <summary>
        /// Shows the number of declared persons and of rows with errors.
        /// </summary>
        public void UpdateGrid(int Errors)
        {
            label_Status.Text = string.Format(T("{0} Personen, {1} Fehler", "{0} personnes, {1} erreurs"), dataGridView_Erstellen.Rows.Count - (dataGridView_Erstellen.AllowUserToAddRows ? 1 : 0), Errors);
            dataGridView_Erstellen.Refresh();
        }

        /// <summary>
        /// Builds the declaration of the checked domains into DB._SalaryRequest.
        /// </summary>
        public void Erstelle()
        {
            DB.m_DoAHV = checkBox_AHV.Checked;
            DB.m_DoUVG = checkBox_UVG.Checked;
            DB.m_DoUVGZ = checkBox_UVGZ.Checked;
            DB.m_DoKTG = checkBox_KTG.Checked;
            DB.m_DoBVG = checkBox_BVG.Checked;
            DB.m_DoFAK = checkBox_FAK.Checked;
            DB.m_DoTax = checkBox_Tax.Checked;
            DB.m_DoStatistik = checkBox_Statistik.Checked;
            DB.m_DoQST = checkBox_QST.Checked;
            DB.m_MonatEMA = DB.m_ActualMonth;
            DB.m_DoStop = false;
            DB.SD.DoSwissdec(DB, this, false);
            UpdateGrid(DB.SD.m_ChkError);
            button_Senden.Enabled = true;
        }

        /// <summary>
        /// Hands the built declaration to the transmitter and marks the declared tax at source.
        /// </summary>
        public string Sende()
        {
            string file = EST.DeclareSalary(DB._SalaryRequest);
            DB.SD.SetAllStati();
            return file;
        }

        private void button_Erstellen_Click(object sender, EventArgs e)
        {
            button_Erstellen.Enabled = false;
            try
            {
                Erstelle();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            button_Erstellen.Enabled = true;
        }

        private void button_Senden_Click(object sender, EventArgs e)
        {
            try
            {
                MessageBox.Show(string.Format(T("Lohnmeldung an den Transmitter übergeben: {0}", "Déclaration remise au transmetteur: {0}"), Sende()), Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void button_Stop_Click(object sender, EventArgs e)
        {
            DB.m_DoStop = true;
        }

        private void Erstellen_FormClosed(object sender, FormClosedEventArgs e)
        {
            DB.Clean();
        }
    }
}
