/*
 * Creates SQL Server finders for the reports, either from a session alone or from a session plus a
 * subledger or table type. Overloads that take a table type turn it into a subledger with
 * Nebenbuch and then call the subledger-based factory method. The extension class lets code call
 * the factory methods directly on a DbAccess.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.DAL.Database.Finder;
using Belvara.DAL.Finder;

namespace Belvara.DAL.DbAccess
{
    /// <summary>The finders the reports create, also by the table type they name.</summary>
    public static partial class DalObjectFactory
    {
        public static IKontenplanFinder CreateKontenplanFinder(DbAccess dbAccess) { return new SqlKontenplanFinder(dbAccess); }
        /// <summary>
        /// The Einstellungen argument is accepted for signature compatibility, and only the session
        /// reaches the finder.
        /// </summary>
        public static IExterneAdresseFinder CreateExterneAdresseFinder(DbAccess dbAccess, Einstellungen einstellungen) { return new SqlExterneAdresseFinder(dbAccess); }
        public static IInterneBankFinder CreateInterneBankFinder(DbAccess dbAccess) { return new SqlInterneBankFinder(dbAccess); }
        public static IWaehrungFinder CreateWaehrungFinder(DbAccess dbAccess) { return new SqlWaehrungFinder(dbAccess); }
        public static IKontoBuchungenFinder CreateKontoBuchungenFinder(DbAccess dbAccess) { return new SqlKontoBuchungenFinder(dbAccess); }
        public static IDauerauftragFinder CreateDauerauftragFinder(DbAccess dbAccess) { return new SqlDauerauftragFinder(dbAccess); }
        public static IBankverbindungFinder CreateBankverbindungFinder(DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp) { return new SqlBankverbindungFinder(dbAccess, nebenbuecherTyp); }
        public static IZahlungslaufFinder CreateZahlungslaufFinder(DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp) { return new SqlZahlungslaufFinder(dbAccess, nebenbuecherTyp); }
        public static IZahlungslaufEintragFinder CreateZahlungslaufEintragFinder(DbAccess dbAccess, DbTableType tableType) { return new SqlZahlungslaufEintragFinder(dbAccess, tableType); }

        /// <summary>The bookings of the journal table type the reports name.</summary>
        public static IBuchungFinder CreateBuchungFinder(DbAccess dbAccess, DbTableType tableType) { return CreateBuchungFinder(dbAccess); }

        /// <summary>
        /// Open items and personal accounts of a creditor table go to the creditor finder. Every
        /// other table type goes to the debtor finder.
        /// </summary>
        public static IOffenerPostenFinder CreateOffenerPostenFinder(DbAccess dbAccess, DbTableType tableType) { return CreateOffenerPostenFinder(dbAccess, Nebenbuch(tableType)); }
        public static IPersonenkontoFinder CreatePersonenkontoFinder(DbAccess dbAccess, DbTableType tableType) { return CreatePersonenkontoFinder(dbAccess, Nebenbuch(tableType)); }

        /// <summary>The subledger of a debtor or creditor table.</summary>
        public static NebenbuecherTyp Nebenbuch(DbTableType tableType)
        {
            // Only these five creditor table types map to Kreditoren. Every other value, including
            // tables outside the subledgers, falls back to Debitoren.
            return tableType == DbTableType.OffenerPostenKreditor || tableType == DbTableType.PersonenkontoKreditor
                || tableType == DbTableType.BankverbindungKredi || tableType == DbTableType.ZahlungslaufEintragKredi || tableType == DbTableType.ZahlungslaufKredi
                ? NebenbuecherTyp.Kreditoren : NebenbuecherTyp.Debitoren;
        }
    }

    /// <summary>The finders the reports create from the session itself.</summary>
    public static class DbAccessFinderExtension
    {
        /// <summary>
        /// These extensions only forward to DalObjectFactory, so both ways of calling give the same
        /// finder.
        /// </summary>
        public static IEinstellungFinder CreateEinstellungFinder(this DbAccess dbAccess) { return DalObjectFactory.CreateEinstellungFinder(dbAccess); }
        public static IKontoFinder CreateKontoFinder(this DbAccess dbAccess) { return DalObjectFactory.CreateKontoFinder(dbAccess); }
        public static IExterneAdresseFinder CreateExterneAdresseFinder(this DbAccess dbAccess, Einstellungen einstellungen) { return DalObjectFactory.CreateExterneAdresseFinder(dbAccess, einstellungen); }
    }
}
