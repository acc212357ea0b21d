namespace WinLohnBrowser
{
    partial class Erstellen
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private System.Windows.Forms.CheckBox NeueCheckBox(string text, int x, int y, bool check)
        {
            System.Windows.Forms.CheckBox box = new System.Windows.Forms.CheckBox();
            box.Text = text;
            box.Location = new System.Drawing.Point(x, y);
            box.Size = new System.Drawing.Size(95, 22);
            box.Checked = check;
            this.Controls.Add(box);
            return box;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.checkBox_AHV = NeueCheckBox("AHV-AVS", 12, 10, true);
            this.checkBox_UVG = NeueCheckBox("UVG-LAA", 112, 10, true);
            this.checkBox_UVGZ = NeueCheckBox("UVGZ-LAAC", 212, 10, true);
            this.checkBox_KTG = NeueCheckBox("KTG-AMC", 312, 10, true);
            this.checkBox_BVG = NeueCheckBox("BVG-LPP", 412, 10, true);
            this.checkBox_FAK = NeueCheckBox("FAK-CAF", 12, 34, true);
            this.checkBox_Tax = NeueCheckBox("Tax", 112, 34, true);
            this.checkBox_Statistik = NeueCheckBox("Statistic", 212, 34, false);
            this.checkBox_QST = NeueCheckBox("QST-IS", 312, 34, false);
            this.checkBox_TestCase = NeueCheckBox("TestCase", 412, 34, true);
            // 
            // checkedListBox_Kantone
            // 
            this.checkedListBox_Kantone = new System.Windows.Forms.CheckedListBox();
            this.checkedListBox_Kantone.CheckOnClick = true;
            this.checkedListBox_Kantone.Location = new System.Drawing.Point(520, 10);
            this.checkedListBox_Kantone.Size = new System.Drawing.Size(80, 94);
            // 
            // textBox_Bezeichnung
            // 
            this.textBox_Bezeichnung = new System.Windows.Forms.TextBox();
            this.textBox_Bezeichnung.Location = new System.Drawing.Point(12, 60);
            this.textBox_Bezeichnung.Size = new System.Drawing.Size(495, 20);
            // 
            // tabControl_Notiz
            // 
            this.tabControl_Notiz = new System.Windows.Forms.TabControl();
            this.tabPage_Notiz = new System.Windows.Forms.TabPage("Notiz");
            this.textBox_Notiz = new System.Windows.Forms.TextBox();
            this.textBox_Notiz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_Notiz.Multiline = true;
            this.tabPage_Notiz.Controls.Add(this.textBox_Notiz);
            this.tabControl_Notiz.Controls.Add(this.tabPage_Notiz);
            this.tabControl_Notiz.Location = new System.Drawing.Point(612, 10);
            this.tabControl_Notiz.Size = new System.Drawing.Size(260, 94);
            // 
            // dataGridView_Erstellen
            // 
            this.dataGridView_Erstellen = new System.Windows.Forms.DataGridView();
            this.dataGridView_Erstellen.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dataGridView_Erstellen.AllowUserToAddRows = false;
            this.dataGridView_Erstellen.RowHeadersVisible = false;
            this.dataGridView_Erstellen.Location = new System.Drawing.Point(12, 112);
            this.dataGridView_Erstellen.Size = new System.Drawing.Size(860, 380);
            this.dataGridView_Erstellen.Columns.Add(new System.Windows.Forms.DataGridViewImageColumn { Name = "Status", HeaderText = "", Width = 30 });
            this.dataGridView_Erstellen.Columns.Add(new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Level", HeaderText = "", Width = 20 });
            this.dataGridView_Erstellen.Columns.Add(new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Tabelle", HeaderText = "Kt", Width = 30 });
            this.dataGridView_Erstellen.Columns.Add(new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "PersNr", HeaderText = "Pers.-Nr.", Width = 60 });
            this.dataGridView_Erstellen.Columns.Add(new System.Windows.Forms.DataGridViewCheckBoxColumn { Name = "Senden", HeaderText = "ELM", Width = 40 });
            this.dataGridView_Erstellen.Columns.Add(new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Name", HeaderText = "Name", Width = 160 });
            this.dataGridView_Erstellen.Columns.Add(new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Eintritt", HeaderText = "Eintritt", Width = 80 });
            this.dataGridView_Erstellen.Columns.Add(new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Austritt", HeaderText = "Austritt", Width = 80 });
            this.dataGridView_Erstellen.Columns.Add(new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Betrag", HeaderText = "Betrag", Width = 80 });
            this.dataGridView_Erstellen.Columns.Add(new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Meldungen", HeaderText = "Meldungen", Width = 270 });
            // 
            // textBox_Info, label_Status and the buttons
            // 
            this.textBox_Info = new System.Windows.Forms.TextBox();
            this.textBox_Info.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.textBox_Info.ReadOnly = true;
            this.textBox_Info.Location = new System.Drawing.Point(12, 502);
            this.textBox_Info.Size = new System.Drawing.Size(300, 20);
            this.label_Status = new System.Windows.Forms.Label();
            this.label_Status.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label_Status.Location = new System.Drawing.Point(320, 505);
            this.label_Status.Size = new System.Drawing.Size(190, 20);
            this.button_Erstellen = new System.Windows.Forms.Button { Text = "Erstellen", Location = new System.Drawing.Point(518, 500), Size = new System.Drawing.Size(85, 26) };
            this.button_Senden = new System.Windows.Forms.Button { Text = "Senden", Location = new System.Drawing.Point(608, 500), Size = new System.Drawing.Size(85, 26), Enabled = false };
            this.button_Stop = new System.Windows.Forms.Button { Text = "Stop", Location = new System.Drawing.Point(698, 500), Size = new System.Drawing.Size(85, 26) };
            this.button_Close = new System.Windows.Forms.Button { Text = "Schliessen", Location = new System.Drawing.Point(788, 500), Size = new System.Drawing.Size(85, 26) };
            foreach (System.Windows.Forms.Button b in new[] { this.button_Erstellen, this.button_Senden, this.button_Stop, this.button_Close })
                b.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button_Erstellen.Click += new System.EventHandler(this.button_Erstellen_Click);
            this.button_Senden.Click += new System.EventHandler(this.button_Senden_Click);
            this.button_Stop.Click += new System.EventHandler(this.button_Stop_Click);
            this.button_Close.Click += (s, e) => this.Close();
            // 
            // Erstellen
            // 
            this.ClientSize = new System.Drawing.Size(884, 536);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.checkedListBox_Kantone, this.textBox_Bezeichnung, this.tabControl_Notiz, this.dataGridView_Erstellen,
                this.textBox_Info, this.label_Status, this.button_Erstellen, this.button_Senden, this.button_Stop, this.button_Close });
            this.Name = "Erstellen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Erstellen_FormClosed);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.CheckBox checkBox_AHV;
        private System.Windows.Forms.CheckBox checkBox_UVG;
        private System.Windows.Forms.CheckBox checkBox_UVGZ;
        private System.Windows.Forms.CheckBox checkBox_KTG;
        private System.Windows.Forms.CheckBox checkBox_BVG;
        private System.Windows.Forms.CheckBox checkBox_FAK;
        private System.Windows.Forms.CheckBox checkBox_Tax;
        private System.Windows.Forms.CheckBox checkBox_Statistik;
        private System.Windows.Forms.CheckBox checkBox_QST;
        private System.Windows.Forms.CheckBox checkBox_TestCase;
        internal System.Windows.Forms.CheckedListBox checkedListBox_Kantone;
        private System.Windows.Forms.TextBox textBox_Bezeichnung;
        private System.Windows.Forms.TabControl tabControl_Notiz;
        private System.Windows.Forms.TabPage tabPage_Notiz;
        private System.Windows.Forms.TextBox textBox_Notiz;
        public System.Windows.Forms.DataGridView dataGridView_Erstellen;
        private System.Windows.Forms.TextBox textBox_Info;
        private System.Windows.Forms.Label label_Status;
        private System.Windows.Forms.Button button_Erstellen;
        private System.Windows.Forms.Button button_Senden;
        public System.Windows.Forms.Button button_Stop;
        private System.Windows.Forms.Button button_Close;
    }
}
