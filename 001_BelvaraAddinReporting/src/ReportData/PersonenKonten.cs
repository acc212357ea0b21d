/*
 * Loads debtor or creditor personal accounts for reports and answers ListLabel data codes about
 * the current account. The first two constructors take the PkIDs of already loaded open items or
 * bookings, remove duplicates and fetch the matching accounts at once. SetPositionByChild then
 * moves the current record to the account of the child's current row. The third constructor loads
 * nothing and only stores the database access, column list and ledger type, which
 * GetPersonenKonten, GetPKById and FindIDByPKKurzzeichen read for queries made on demand. Codes
 * not defined here are passed on to the DataStore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belvara.Business.Domain;
using static Belvara.Addin.Reporting.ReportData.ProcessDataCodeInterpreter;
using Belvara.Components.Reporting;
using Belvara.Addin.Reporting.Helper;
using Belvara.DAL.Finder;
using Belvara.DAL.DbAccess;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.DAL;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using log4net;
using DravaLio;

namespace Belvara.Addin.Reporting.ReportData
{
    internal class PersonenKonten : ReportDataBase<Personenkonto>
    {
        /// <summary>
        /// Set only by the third constructor; the query methods that create a finder read these
        /// three fields.
        /// </summary>
        private DbAccess dbAccess;
        private string[] resultSetFieldListPk;
        private NebenbuecherTyp nebenbuchType;
        private readonly ILog logger;
        /// <summary>
        /// Builds the account list from the accounts referenced by the given open items, tagged as
        /// the PersonenKonten table.
        /// </summary>
        public PersonenKonten(DbAccess dbAccess, NebenbuecherTyp nebenbuchType, OffenerPosten offenePosten, string[] resultSetFieldList)
            : base(ProcessDataTable.PersonenKonten)
        {
            // Several open items can share one account, so the IDs are made distinct before the
            // query.
            var pkIDList = offenePosten.Records.Select(offenerPosten => offenerPosten.PkID).Distinct().ToList();
            this.Records = this.FindByIDList(dbAccess, nebenbuchType, resultSetFieldList, pkIDList);
            logger = DravaLio.DravaLio.GetLogger(this.GetType());
        }

        /// <summary>
        /// Same as the open-item constructor, but takes the account IDs from bookings.
        /// </summary>
        public PersonenKonten(DbAccess dbAccess, NebenbuecherTyp nebenbuchType, Buchungen buchungen, string[] resultSetFieldList)
            : base(ProcessDataTable.PersonenKonten)
        {
            var pkIDList = buchungen.Records.Select(buchung => buchung.PkID).Distinct().ToList();
            this.Records = this.FindByIDList(dbAccess, nebenbuchType, resultSetFieldList, pkIDList);
            logger = DravaLio.DravaLio.GetLogger(this.GetType());
        }

        /// <summary>
        /// Tagged ProcessDataTable.None and holds no records until a caller uses one of the query
        /// methods.
        /// </summary>
        public PersonenKonten(DbAccess dbAccess, string[] resultSetFieldListPk, NebenbuecherTyp nebenbuchType)
            : base(ProcessDataTable.None)
        {
            this.dbAccess = dbAccess;
            this.resultSetFieldListPk = resultSetFieldListPk;
            this.nebenbuchType = nebenbuchType;
            logger = DravaLio.DravaLio.GetLogger(this.GetType());
        }

        /// <summary>
        /// Only the codes in this enum are answered here; any other value goes to the DataStore.
        /// </summary>
        private enum ProcessDataCode
        {
            PseudoCode = 0,
            PKID = 300,
        }

        /// <summary>
        /// Setzen des aktuellen Datensatzes über ein child
        /// </summary>
        public override bool SetPositionByChild(IReportData reportData)
        {
            var ret = false;
            // Only open-item-origin bookings and open items can position this list; any other
            // child leaves the current record unchanged and returns false.
            switch (reportData.RepresentingDataTable)
            {
                case ProcessDataCodeInterpreter.ProcessDataTable.OPEntstehungsBuchungen:
                    int buPKID = ((Buchungen)reportData).Current.PkID;
                    // Takes the first account whose PkID equals the child's PkID. If none matches,
                    // the current record becomes null and the method returns false.
                    this.currentRecord = Records.Where(pk => pk.PkID == buPKID).FirstOrDefault();
                    if (currentRecord != null)
                    {
                        ret = true;
                    }
                    break;
                case ProcessDataCodeInterpreter.ProcessDataTable.OffenerPosten:
                    int opPKID = ((OffenerPosten)reportData).Current.PkID;
                    this.currentRecord = Records.Where(pk => pk.PkID == opPKID).FirstOrDefault();
                    if (currentRecord != null)
                    {
                        ret = true;
                    }
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Setzen der Sortierfeldes
        /// </summary>
        public override void SetSortingBy(string sortField)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Interpretieren der ListLabel Datenflags aus und an den Datastore
        /// </summary>
        public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            // sicherstellen, dass instanziert wird
            var ret = (ProcessDataResult)StatusCode.NotValid;
            // Enum.IsDefined checks against this class's own enum, so for example 300 is answered
            // here while an unlisted code goes to the DataStore.
            if (!Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                ret = this.DataStore.InterpretProcessDataCode(code, parameter);
                return ret;
            }
            ret = InterpretDataCode(code, parameter);
            return ret;
        }
        /// <summary>
        /// The debtor ledger reads the debtor account table, and every other ledger type reads the
        /// creditor table. Only the columns in resultSetFieldList are loaded.
        /// </summary>
        private List<Personenkonto> FindByIDList(DbAccess dbAccess, NebenbuecherTyp nebenbuchType, string[] resultSetFieldList, List<int> pkIDList)
        {
            DbTableType tableType = DbTableType.Buchung;
            if (nebenbuchType == NebenbuecherTyp.Debitoren)
            {
                tableType = DbTableType.PersonenkontoDebitor;
            }
            else
            {
                tableType = DbTableType.PersonenkontoKreditor;
            }
            IPersonenkontoFinder pkFinder = DalObjectFactory.CreatePersonenkontoFinder(dbAccess, tableType);
            pkFinder.ColumnProvider = new DbColumnProvider(tableType, resultSetFieldList);
            return pkFinder.FindByPkIDList(pkIDList);
        }
        /// <summary>
        /// Interpretieren der ListLabel Datenflags aus und an den Datastore
        /// </summary>
        private ProcessDataResult InterpretDataCode(int code, string parameter)
        {
            // sicherstellen, dass instanziert wird.
            var ret = (ProcessDataResult)StatusCode.ValidAndCompleted;
            // The PseudoCode 0 passes the IsDefined check but is still reported as not valid.
            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.PseudoCode:
                    ret = (ProcessDataResult)StatusCode.NotValid;
                    break;
                case ProcessDataCode.PKID:
                    // Sends the current PkID back through the data-store callback; the result
                    // stays ValidAndCompleted.
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, this.thisPKIDValue());
                    break;
                default:
                    ret = (ProcessDataResult)StatusCode.NotValid;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// With no current record, the callback value is sent with no string set.
        /// </summary>
        private CallbackValue thisPKIDValue()
        {
            var retVal = new CallbackValue();
            if (this.Current != null)
            {
                retVal.ValueString = this.Current.PkID.ToString();
            }
            return retVal;
        }
        /// <summary>
        /// Maps Debitoren to the debtor account table and every other ledger type to the creditor
        /// table.
        /// </summary>
        public static DbTableType GetTableType(NebenbuecherTyp nebenbuchType)
        {
            DbTableType tableType = DbTableType.Buchung;
            if (nebenbuchType == NebenbuecherTyp.Debitoren)
            {
                tableType = DbTableType.PersonenkontoDebitor;
            }
            else
            {
                tableType = DbTableType.PersonenkontoKreditor;
            }
            return tableType;
        }
        /// <summary>
        /// Queries accounts with the filters in the report options, using the fields stored by the
        /// third constructor. The query is logged before it runs, and its count is logged after.
        /// </summary>
        public IEnumerable<Personenkonto> GetPersonenKonten(ReportOptions reportOptions)
        {
            try
            {
                IPersonenkontoFinder pkFinder = DalObjectFactory.CreatePersonenkontoFinder(this.dbAccess, GetTableType(nebenbuchType));

                logger.Info($"Sammle Personenkonten mit " +
                            $"{nameof(reportOptions.SortId)}: {reportOptions.SortId}, " +
                            $"{nameof(reportOptions.Pkfilter)}: {reportOptions.Pkfilter}, " +
                            $"{nameof(reportOptions.PKIDVon)}: {reportOptions.PKIDVon}, " +
                            $"{nameof(reportOptions.PKIDBis)}: {reportOptions.PKIDBis}, " +
                            $"VonPID: {reportOptions.VonPID}, " +
                            $"BisPID: {reportOptions.BisPID}, " +
                            $"{nameof(reportOptions.OhneEinmalkundenOderInaktive)}: {reportOptions.OhneEinmalkundenOderInaktive}, " +
                            $"{nameof(reportOptions.OhneMahnung)}: {reportOptions.OhneMahnung}, " +
                            $"{nameof(reportOptions.OhneMahnungGebuehr)}: {reportOptions.OhneMahnungGebuehr}, " +
                            $"PkCodeFilter: {reportOptions.PkCodeFilter}");
                // SortId 0 orders by account number and applies the PKIDVon/PKIDBis range. Any
                // other SortId orders by name and applies the VonPID/BisPID range instead.
                IEnumerable<Personenkonto> result = (reportOptions.SortId == 0) ?
                    pkFinder.FindOrderedByPkNr((PersonenkontoFilterType)reportOptions.Pkfilter,
                                                reportOptions.PKIDVon,
                                                reportOptions.PKIDBis,
                                                reportOptions.OhneEinmalkundenOderInaktive,
                                                reportOptions.OhneMahnung,
                                                reportOptions.OhneMahnungGebuehr,
                                                reportOptions.PkCodeFilter) :
                    pkFinder.FindOrderedByPkName((PersonenkontoFilterType)reportOptions.Pkfilter,
                    reportOptions.VonPID,
                    reportOptions.BisPID,
                    reportOptions.OhneEinmalkundenOderInaktive,
                    reportOptions.OhneMahnung,
                    reportOptions.OhneMahnungGebuehr,
                    reportOptions.PkCodeFilter);
                logger.Info($"{result.Count()} Personenkonten gefunden");
                return result;
            }
            catch (Exception e)
            {
                // The exception is logged and rethrown unchanged, so callers still see the
                // failure.
                logger.Error("Error in GetPersonenKonten of PersonenKonten", e);
                throw;
            }
        }

        /// <summary>
        /// Looks accounts up by their short code, loading only the columns in resultSetFieldListPk.
        /// </summary>
        private IEnumerable<Personenkonto> FindIDByPKKurzzeichen(string PKKurzzeichen)
        {
            DbTableType tableType = GetTableType(nebenbuchType);
            IPersonenkontoFinder pkFinder = DalObjectFactory.CreatePersonenkontoFinder(dbAccess, tableType);
            pkFinder.ColumnProvider = new DbColumnProvider(tableType, resultSetFieldListPk);
            return pkFinder.FindIDByPKKurzzeichen(PKKurzzeichen);
        }

        /// <summary>
        /// Loads one account by PkID, from the table chosen by the stored ledger type.
        /// </summary>
        public Personenkonto GetPKById(int PkId)
        {
            DbTableType tableType = GetTableType(nebenbuchType);
            IPersonenkontoFinder pkFinder = DalObjectFactory.CreatePersonenkontoFinder(dbAccess, tableType);
            pkFinder.ColumnProvider = new DbColumnProvider(tableType, resultSetFieldListPk);
            return pkFinder.FindByPkID(PkId);
        }

        /// <summary>
        /// True when the net balance in the lead currency is exactly zero.
        /// </summary>
        public static bool UnterdrueckenWegenNullSaldo(Belvara.Business.Domain.Personenkonto personenkonto)
        {
            return personenkonto.NettoSaldoLeitwaehrung == 0;
        }

        /// <summary>
        /// True only when credit total, debit total and net balance are all zero or below. For
        /// example, 0, 0 and −5 give true, while a debit total of 10 gives false.
        /// </summary>
        public static bool UnterdrueckenWegenLeerenBuchungen(Belvara.Business.Domain.Personenkonto personenkonto)
        {
            return
            personenkonto.TotalHabenBuchungenLeitwaehrung <= 0.0M
            && personenkonto.TotalSollBuchungenLeitwaehrung <= 0.0M
            && personenkonto.NettoSaldoLeitwaehrung <= 0.0M;
        }
    }
}
