using System.Data.SqlClient;

namespace Belvara.Components.Configuration.Mandate
{
    /// <summary>The configuration of one mandate (client): its folder, database and fiscal year.</summary>
    public class MandateConfiguration
    {
        public DbmsType DbmsType { get; set; }

        /// <summary>The fiscal year whose tables the mandate's data access uses.</summary>
        public int MandateFiscalYear { get; set; }

        /// <summary>True when all fiscal years share one database with per-year tables.</summary>
        public bool SharedDataTables { get; set; }

        /// <summary>The folder holding the mandate's configuration file.</summary>
        public string MandateFolder { get; set; }

        public string MandantName { get; set; }

        /// <summary>The database server (SQL Server "Data Source"), e.g. 127.0.0.1,14330.</summary>
        public string DataSource { get; set; }

        public string DatabaseName { get; set; }

        public string UserID { get; set; }

        public string Password { get; set; }

        public string ConnectionString
        {
            get
            {
                return new SqlConnectionStringBuilder { DataSource = DataSource, InitialCatalog = DatabaseName, UserID = UserID ?? string.Empty, Password = Password ?? string.Empty }.ConnectionString;
            }
        }
    }
}
