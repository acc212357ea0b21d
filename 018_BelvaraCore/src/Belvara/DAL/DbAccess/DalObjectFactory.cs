/*
 * Maps each finder and writer interface to its SQL Server implementation on a mandate's DbAccess
 * session. Each call builds a new object around the given session, and nothing is cached. The
 * open-item and personal-account finders and the bank-connection writer also take a
 * NebenbuecherTyp, which goes to their constructors with the session. DbAccess.CommitTransaction
 * in turn gets its domain-object writer from here.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.DAL.Database.Finder;
using Belvara.DAL.Database.Writer;
using Belvara.DAL.Finder;
using Belvara.DAL.Writer;

namespace Belvara.DAL.DbAccess
{
    /// <summary>Creates the finders and writers of a mandate's database (SQL Server).</summary>
    public static partial class DalObjectFactory
    {
        /// <summary>
        /// Two calls with the same session give two separate finders that share that session's
        /// connection and transaction.
        /// </summary>
        public static IBudgetFinder CreateBudgetFinder(DbAccess dbAccess) { return new SqlBudgetFinder(dbAccess); }
        public static IEinstellungFinder CreateEinstellungFinder(DbAccess dbAccess) { return new SqlEinstellungFinder(dbAccess); }
        public static ISteuersatzFinder CreateSteuersatzFinder(DbAccess dbAccess) { return new SqlSteuersatzFinder(dbAccess); }
        public static IBuchungFinder CreateBuchungFinder(DbAccess dbAccess) { return new SqlBuchungFinder(dbAccess); }
        public static IKontoFinder CreateKontoFinder(DbAccess dbAccess) { return new SqlKontoFinder(dbAccess); }
        /// <summary>
        /// The NebenbuecherTyp is passed to the constructor unchanged, beside the session.
        /// </summary>
        public static IOffenerPostenFinder CreateOffenerPostenFinder(DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp) { return new SqlOffenerPostenFinder(dbAccess, nebenbuecherTyp); }
        public static IPersonenkontoFinder CreatePersonenkontoFinder(DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp) { return new SqlPersonenkontoFinder(dbAccess, nebenbuecherTyp); }
        public static IKontoauszugFinder CreateKontoauszugFinder(DbAccess dbAccess) { return new SqlKontoauszugFinder(dbAccess); }
        public static IZahlungsbedingungFinder CreateZahlungsbedingungFinder(DbAccess dbAccess) { return new SqlZahlungsbedingungFinder(dbAccess); }
        public static IWaehrungskursFinder CreateWaehrungskursFinder(DbAccess dbAccess) { return new SqlWaehrungskursFinder(dbAccess); }

        /// <summary>Contacts of the mandate's own contact table; the settings name the address source.</summary>
        public static IExternerKontaktFinder CreateExternerKontaktFinder(DbAccess dbAccess, Einstellungen einstellungen) { return new SqlExternerKontaktFinder(dbAccess); }
        public static IExterneAnschriftFinder CreateExterneAnschriftFinder(DbAccess dbAccess, Einstellungen einstellungen) { return new SqlExterneAnschriftFinder(dbAccess); }

        public static IBudgetWriter CreateBudgetWriter(DbAccess dbAccess) { return new SqlBudgetWriter(dbAccess); }
        /// <summary>
        /// DbAccess.CommitTransaction builds this writer on every commit and calls Update for each
        /// dirty registered object before committing the transaction.
        /// </summary>
        public static IDatabaseDomainObjectWriter CreateDatabaseDomainObjectWriter(DbAccess dbAccess) { return new SqlDatabaseDomainObjectWriter(dbAccess); }
        public static IBankverbindungWriter CreateBankverbindungWriter(DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp) { return new SqlBankverbindungWriter(dbAccess, nebenbuecherTyp); }
        public static IBelegWriter CreateBelegWriter(DbAccess dbAccess) { return new SqlBelegWriter(dbAccess); }
        /// <summary>
        /// The table type picks the table. KeyFieldName and BlobFieldName on the result name the
        /// fields that Delete uses to find the row and its blob.
        /// </summary>
        public static IBlobData CreateBlobData(DbAccess dbAccess, DbTableType dbTableType) { return new SqlBlobData(dbAccess, dbTableType); }
    }
}
