namespace WinLohnBrowser
{
    partial class ISO20022
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label_Konto = new System.Windows.Forms.Label();
            this.listView_Zahlungen = new System.Windows.Forms.ListView();
            this.columnHeader_PNr = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_IBAN = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Art = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Betrag = new System.Windows.Forms.ColumnHeader();
            this.label_Total = new System.Windows.Forms.Label();
            this.button_Export = new System.Windows.Forms.Button();
            this.button_Close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_Konto
            // 
            this.label_Konto.Location = new System.Drawing.Point(12, 9);
            this.label_Konto.Name = "label_Konto";
            this.label_Konto.Size = new System.Drawing.Size(660, 20);
            // 
            // listView_Zahlungen
            // 
            this.listView_Zahlungen.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listView_Zahlungen.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.columnHeader_PNr, this.columnHeader_Name, this.columnHeader_IBAN, this.columnHeader_Art, this.columnHeader_Betrag});
            this.listView_Zahlungen.FullRowSelect = true;
            this.listView_Zahlungen.Location = new System.Drawing.Point(12, 32);
            this.listView_Zahlungen.Name = "listView_Zahlungen";
            this.listView_Zahlungen.Size = new System.Drawing.Size(660, 320);
            this.listView_Zahlungen.View = System.Windows.Forms.View.Details;
            this.columnHeader_PNr.Width = 60;
            this.columnHeader_Name.Width = 190;
            this.columnHeader_IBAN.Width = 200;
            this.columnHeader_Art.Width = 90;
            this.columnHeader_Betrag.Width = 100;
            this.columnHeader_Betrag.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label_Total
            // 
            this.label_Total.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label_Total.Location = new System.Drawing.Point(12, 366);
            this.label_Total.Name = "label_Total";
            this.label_Total.Size = new System.Drawing.Size(420, 20);
            // 
            // button_Export
            // 
            this.button_Export.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button_Export.Location = new System.Drawing.Point(446, 362);
            this.button_Export.Name = "button_Export";
            this.button_Export.Size = new System.Drawing.Size(110, 26);
            this.button_Export.Click += new System.EventHandler(this.button_Export_Click);
            // 
            // button_Close
            // 
            this.button_Close.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button_Close.Location = new System.Drawing.Point(562, 362);
            this.button_Close.Name = "button_Close";
            this.button_Close.Size = new System.Drawing.Size(110, 26);
            this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
            // 
            // ISO20022
            // 
            this.ClientSize = new System.Drawing.Size(684, 400);
            this.Controls.Add(this.label_Konto);
            this.Controls.Add(this.listView_Zahlungen);
            this.Controls.Add(this.label_Total);
            this.Controls.Add(this.button_Export);
            this.Controls.Add(this.button_Close);
            this.Name = "ISO20022";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ISO20022_FormClosed);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label_Konto;
        private System.Windows.Forms.ListView listView_Zahlungen;
        private System.Windows.Forms.ColumnHeader columnHeader_PNr;
        private System.Windows.Forms.ColumnHeader columnHeader_Name;
        private System.Windows.Forms.ColumnHeader columnHeader_IBAN;
        private System.Windows.Forms.ColumnHeader columnHeader_Art;
        private System.Windows.Forms.ColumnHeader columnHeader_Betrag;
        private System.Windows.Forms.Label label_Total;
        private System.Windows.Forms.Button button_Export;
        private System.Windows.Forms.Button button_Close;
    }
}
