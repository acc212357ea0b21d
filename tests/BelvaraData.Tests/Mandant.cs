/*
 * Test helpers that create fresh demo mandates on the standard data source and run SQL against
 * them. Neu derives both the folder and a database-name prefix from its identifier, so distinct
 * identifiers keep tests apart. Lesen and Schreiben each open a session for one statement and
 * dispose it afterwards. The fixture gives each test class a mandate under a random identifier.
 */
using Belvara.Components.Configuration;
using Belvara.Components.Configuration.Mandate;
using Belvara.DAL.Database;
using Belvara.DAL.DbAccess;
using Belvara.DemoMandant;
using System.Data;
using System.IO;

namespace BelvaraData.Tests
{
    /// <summary>A fresh demo mandate (Demo AG) on the SQL Server stand-in, in databases of its own.</summary>
    public static class Mandant
    {
        public static MandateConfiguration Neu(string kennung)
        {
            // The folder below the temp path and the database prefix BDT_<identifier>_ both come
            // from the identifier.
            string root = Path.Combine(Path.GetTempPath(), "BelvaraDataTests", kennung);
            string ordner = DemoMandant.Create(root, DemoMandant.StandardDataSource, "BDT_" + kennung + "_");
            return ConfigurationFactoryRegistry.ConfigurationFactory.TryCreateMandateConfiguration(ordner);
        }

        public static DataTable Lesen(MandateConfiguration mandant, string sql, params object[] parameter)
        {
            using (var dbAccess = DbAccessFactory.CreateDbAccess(mandant))
            {
                return DatabaseObjectFactory.Fill(dbAccess, sql, parameter);
            }
        }

        public static void Schreiben(MandateConfiguration mandant, string sql, params object[] parameter)
        {
            using (var dbAccess = DbAccessFactory.CreateDbAccess(mandant))
            {
                DatabaseObjectFactory.Execute(dbAccess, sql, parameter);
            }
        }
    }

    /// <summary>One demo mandate that the read-only tests of a class share.</summary>
    public class DemoMandantFixture
    {
        /// <summary>
        /// Eight hex characters of a new GUID form the identifier, so each fixture instance creates
        /// its own mandate.
        /// </summary>
        public MandateConfiguration Mandant { get; } = BelvaraData.Tests.Mandant.Neu("L" + System.Guid.NewGuid().ToString("N").Substring(0, 8));
    }
}
