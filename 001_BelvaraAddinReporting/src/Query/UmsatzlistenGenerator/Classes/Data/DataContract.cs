/*
 * A typed DataSet for the turnover list. The constructor creates one main table of
 * personal-account rows and five period tables that share one column layout. Each table overrides
 * GetRowType and NewRowFromBuilder, so every row it creates is of its own row class. The row
 * classes read cells by column name and turn DBNull into 0 or an empty string, except
 * PKMainRow.PKID, so most readers need no null checks. The period tables differ only in table name
 * and row class, and a factory delegate passed to the generic table builds their rows.
 */
using System;
using System.Data;
using System.Linq;

namespace Belvara.Addin.Reporting.Query.UmsatzlistenGenerator.Classes.Data
{
    /// <summary>
    /// The turnover list's data set: one PKMainRow per personal account and, per period 1 to 5,
    /// its turnovers per personal account and booked account. Columns are those of the queries in DataCollector.
    /// </summary>
    public class DataContract : DataSet
    {
        /// <summary>
        /// Each assignment stores the table in its property and adds the same instance to Tables
        /// under the table's own name, for example Tables["Periode3Daten"].
        /// </summary>
        public DataContract()
        {
            Tables.Add(PKMainRowTable = new PKMainRowDataTable());
            // A lambda is needed because a generic constraint cannot call a constructor that takes
            // a DataRowBuilder; the lambda reaches the internal constructor of the period's row
            // class.
            Tables.Add(Periode1DatenTable = new PeriodeDatenTable<Periode1Daten>("Periode1Daten", builder => new Periode1Daten(builder)));
            Tables.Add(Periode2DatenTable = new PeriodeDatenTable<Periode2Daten>("Periode2Daten", builder => new Periode2Daten(builder)));
            Tables.Add(Periode3DatenTable = new PeriodeDatenTable<Periode3Daten>("Periode3Daten", builder => new Periode3Daten(builder)));
            Tables.Add(Periode4DatenTable = new PeriodeDatenTable<Periode4Daten>("Periode4Daten", builder => new Periode4Daten(builder)));
            Tables.Add(Periode5DatenTable = new PeriodeDatenTable<Periode5Daten>("Periode5Daten", builder => new Periode5Daten(builder)));
        }

        public PKMainRowDataTable PKMainRowTable { get; private set; }
        public PeriodeDatenTable<Periode1Daten> Periode1DatenTable { get; private set; }
        public PeriodeDatenTable<Periode2Daten> Periode2DatenTable { get; private set; }
        public PeriodeDatenTable<Periode3Daten> Periode3DatenTable { get; private set; }
        public PeriodeDatenTable<Periode4Daten> Periode4DatenTable { get; private set; }
        public PeriodeDatenTable<Periode5Daten> Periode5DatenTable { get; private set; }

        public class PKMainRowDataTable : DataTable
        {
            /// <summary>
            /// Thirteen columns: PKID, three strings, IstFW and eight decimal amounts; the names
            /// must match those the PKMainRow accessors read, or the row indexer throws
            /// ArgumentException.
            /// </summary>
            public PKMainRowDataTable() : base("PKMainRow")
            {
                Columns.Add("PKID", typeof(int));
                foreach (var name in new[] { "Kurzname", "Bezeichnung", "CurrencyCode" })
                {
                    Columns.Add(name, typeof(string));
                }
                Columns.Add("IstFW", typeof(int));
                foreach (var name in new[] { "VortragLW", "VortragFW", "SollLW", "SollFW", "HabenLW", "HabenFW", "UmsatzVJ", "UmsatzVVJ" })
                {
                    Columns.Add(name, typeof(decimal));
                }
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder creates every row of this table as a
            /// PKMainRow.
            /// </summary>
            public PKMainRow this[int index]
            {
                get { return (PKMainRow)Rows[index]; }
            }

            /// <summary>
            /// Hides DataTable.Select rather than overriding it, so the typed array is returned
            /// only through a PKMainRowDataTable reference; through a DataTable reference the base
            /// DataRow array comes back.
            /// </summary>
            public new PKMainRow[] Select()
            {
                return base.Select().Cast<PKMainRow>().ToArray();
            }

            /// <summary>
            /// Tells DataTable which class its row arrays hold.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(PKMainRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new PKMainRow(builder);
            }
        }

        public class PeriodeDatenTable<T> : DataTable where T : PeriodeDaten
        {
            /// <summary>
            /// Builds this table's typed row from the builder that DataTable supplies.
            /// </summary>
            private readonly Func<DataRowBuilder, T> createRow;

            public PeriodeDatenTable(string tableName, Func<DataRowBuilder, T> createRow) : base(tableName)
            {
                this.createRow = createRow;
                // Nine columns: PKID, four strings, IstFW and three decimal totals, with TotalTax
                // kept in its own column apart from TotalLW.
                Columns.Add("PKID", typeof(int));
                foreach (var name in new[] { "Kurzname", "KontoID", "CurrencyCode", "KontoBez" })
                {
                    Columns.Add(name, typeof(string));
                }
                Columns.Add("IstFW", typeof(int));
                foreach (var name in new[] { "TotalLW", "TotalFW", "TotalTax" })
                {
                    Columns.Add(name, typeof(decimal));
                }
            }

            public new T[] Select()
            {
                return base.Select().Cast<T>().ToArray();
            }

            /// <summary>
            /// Filter and sort use DataTable.Select syntax; for example Select("PKID = 12",
            /// "KontoID") returns that personal account's rows ordered by booked account.
            /// </summary>
            public new T[] Select(string filterExpression)
            {
                return base.Select(filterExpression).Cast<T>().ToArray();
            }

            public new T[] Select(string filterExpression, string sort)
            {
                return base.Select(filterExpression, sort).Cast<T>().ToArray();
            }

            /// <summary>
            /// Looked up by name on every access.
            /// </summary>
            public DataColumn PKIDColumn { get { return Columns["PKID"]; } }
            public DataColumn KontoIDColumn { get { return Columns["KontoID"]; } }

            protected override Type GetRowType()
            {
                return typeof(T);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return createRow(builder);
            }
        }
    }

    public class PKMainRow : DataRow
    {
        /// <summary>
        /// Internal, so rows come only from the table's NewRowFromBuilder.
        /// </summary>
        internal PKMainRow(DataRowBuilder builder) : base(builder)
        {
        }

        /// <summary>
        /// Read without a null check, so a DBNull PKID throws InvalidCastException here, unlike
        /// every other accessor of this row.
        /// </summary>
        public int PKID { get { return (int)this["PKID"]; } }
        public string Kurzname { get { return Text("Kurzname"); } }
        public string Bezeichnung { get { return Text("Bezeichnung"); } }
        public string CurrencyCode { get { return Text("CurrencyCode"); } }
        public int IstFW { get { return IsNull("IstFW") ? 0 : (int)this["IstFW"]; } }
        public decimal VortragLW { get { return Betrag("VortragLW"); } }
        public decimal VortragFW { get { return Betrag("VortragFW"); } }
        public decimal SollLW { get { return Betrag("SollLW"); } }
        public decimal SollFW { get { return Betrag("SollFW"); } }
        public decimal HabenLW { get { return Betrag("HabenLW"); } }
        public decimal HabenFW { get { return Betrag("HabenFW"); } }
        public decimal UmsatzVJ { get { return Betrag("UmsatzVJ"); } }
        public decimal UmsatzVVJ { get { return Betrag("UmsatzVVJ"); } }

        private string Text(string column)
        {
            return IsNull(column) ? string.Empty : (string)this[column];
        }

        private decimal Betrag(string column)
        {
            // The direct cast relies on the decimal column type; a null cell gives 0.
            return IsNull(column) ? 0m : (decimal)this[column];
        }
    }

    /// <summary>The turnover of one personal account on one booked account in a period; totals are net, tax apart.</summary>
    public abstract class PeriodeDaten : DataRow
    {
        protected PeriodeDaten(DataRowBuilder builder) : base(builder)
        {
        }

        /// <summary>
        /// Unlike PKMainRow.PKID, a null PKID here reads as 0.
        /// </summary>
        public int PKID { get { return IsNull("PKID") ? 0 : (int)this["PKID"]; } }
        public string Kurzname { get { return Text("Kurzname"); } }
        public string KontoID { get { return Text("KontoID"); } }
        public string CurrencyCode { get { return Text("CurrencyCode"); } }
        public string KontoBez { get { return Text("KontoBez"); } }
        public int IstFW { get { return IsNull("IstFW") ? 0 : (int)this["IstFW"]; } }
        public decimal TotalLW { get { return Betrag("TotalLW"); } }
        public decimal TotalFW { get { return Betrag("TotalFW"); } }
        public decimal TotalTax { get { return Betrag("TotalTax"); } }

        /// <summary>The turnover in the lead currency, with the tax when brutto.</summary>
        public decimal CalcFieldTotalMainCurrency(bool umsatzBrutto)
        {
            // With TotalLW 100 and TotalTax 7.70 the brutto result is 107.70 and the netto result
            // is 100.
            return umsatzBrutto ? TotalLW + TotalTax : TotalLW;
        }

        /// <summary>The turnover in the personal account's currency: foreign amounts for foreign-currency accounts.</summary>
        public decimal CalcFieldTotalPkCurrency(bool umsatzBrutto)
        {
            // Only IstFW 1 selects TotalFW, and then umsatzBrutto has no effect, so TotalFW 90
            // returns 90 either way; any other IstFW, including a null one read as 0, gives the
            // lead-currency result.
            return IstFW == 1 ? TotalFW : CalcFieldTotalMainCurrency(umsatzBrutto);
        }

        private string Text(string column)
        {
            return IsNull(column) ? string.Empty : (string)this[column];
        }

        private decimal Betrag(string column)
        {
            // Convert.ToDecimal accepts any numeric cell value; a null cell gives 0.
            return IsNull(column) ? 0m : Convert.ToDecimal(this[column]);
        }
    }

    /// <summary>
    /// Five otherwise identical classes give each period table its own row type, so each period's
    /// Select returns its own class.
    /// </summary>
    public class Periode1Daten : PeriodeDaten { internal Periode1Daten(DataRowBuilder builder) : base(builder) { } }
    public class Periode2Daten : PeriodeDaten { internal Periode2Daten(DataRowBuilder builder) : base(builder) { } }
    public class Periode3Daten : PeriodeDaten { internal Periode3Daten(DataRowBuilder builder) : base(builder) { } }
    public class Periode4Daten : PeriodeDaten { internal Periode4Daten(DataRowBuilder builder) : base(builder) { } }
    public class Periode5Daten : PeriodeDaten { internal Periode5Daten(DataRowBuilder builder) : base(builder) { } }
}
