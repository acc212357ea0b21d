namespace Belvara.Components.Configuration.Mandate
{
    /// <summary>The configuration of one mandate (client): its database system and fiscal year.</summary>
    public class MandateConfiguration
    {
        public DbmsType DbmsType { get; set; }

        /// <summary>The fiscal year whose tables the mandate's data access uses.</summary>
        public int MandateFiscalYear { get; set; }

        /// <summary>True when all fiscal years share one database with per-year tables.</summary>
        public bool SharedDataTables { get; set; }
    }
}
