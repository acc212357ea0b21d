/*
 * Loads the account records referenced by a set of bookings and serves them to the report engine
 * as one of its data sources. Each constructor gathers the bookings' distinct KontoIDs and loads
 * the matching accounts in one finder query. When a child booking source moves, SetPositionByChild
 * points the current record at that booking's account. Numeric process-data codes defined in the
 * local enum are answered from the current record through DataStoreCallback, and every other code
 * is handed to DataStore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Reporting;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;

namespace Belvara.Addin.Reporting.ReportData
{
    using Reporting = Belvara.Addin.Reporting.Helper.Reporting;

    /// <summary>
    /// The base is told it represents the Konto table, and it holds Records, currentRecord, Current
    /// and the callback used to send values back.
    /// </summary>
    internal class Konto : ReportDataBase<Belvara.Business.Domain.Konto>
    {
        #region constructor

        public Konto(DbAccess dbAccess, Buchungen buchungen, string[] resultSetFieldList)
            : base (ProcessDataCodeInterpreter.ProcessDataTable.Konto)
        {
            // Distinct keeps each account ID once, so an account used by many bookings is loaded
            // only once.
            List<string> kontoIDList = (from buchung in buchungen.Records
                                        select buchung.KontoID).Distinct().ToList();
            Records = FindByIDList(dbAccess, resultSetFieldList, kontoIDList);
        }

        public Konto(DbAccess dbAccess, IEnumerable<Belvara.Business.Domain.Buchung> buchungen, string[] resultSetFieldList)
            : base(ProcessDataCodeInterpreter.ProcessDataTable.Konto)
        {
            List<string> kontoIDList = (from buchung in buchungen
                                        select buchung.KontoID).Distinct().ToList();
            Records = FindByIDList(dbAccess, resultSetFieldList, kontoIDList);
        }

        public Konto(DbAccess dbAccess, Buchungen EntstehungsBuchungen, Buchungen GegenBuchungen, string[] resultSetFieldList)
            : base(ProcessDataCodeInterpreter.ProcessDataTable.Konto)
        {
            List<string> kontoIDList = (from buchung in EntstehungsBuchungen.Records
                                        select buchung.KontoID).Distinct().ToList();
            // The two ID lists are each made distinct on their own, so an account that appears in
            // both booking sets is in the combined list twice.
            kontoIDList.AddRange((from buchung in GegenBuchungen.Records
                                  select buchung.KontoID).Distinct().ToList());
            Records = FindByIDList(dbAccess, resultSetFieldList, kontoIDList);
        }

        #endregion

        #region data_code

        /// <summary>
        /// The values are the numeric codes the report engine passes in; Enum.IsDefined against
        /// this enum decides whether a code is handled here or by DataStore.
        /// </summary>
        private enum ProcessDataCode
        {
            PseudoCode = 0,
            KontoNummer = 250,
            FremdwaehrungKuerzel = 708,
        }

        #endregion

        public override Boolean SetPositionByChild(IReportData reportData)
        {
            bool success = false;

            switch (reportData.RepresentingDataTable)
            {
                case ProcessDataCodeInterpreter.ProcessDataTable.Buchungen:
                case ProcessDataCodeInterpreter.ProcessDataTable.OPEntstehungsBuchungen:
                case ProcessDataCodeInterpreter.ProcessDataTable.OPGegenBuchungen:
                case ProcessDataCodeInterpreter.ProcessDataTable.OffenerPosten:
                    // Position nach Buchungen
                    string KontoID = ((Buchungen)reportData).Current.KontoID;

                    // FirstOrDefault yields null when no loaded account has the booking's KontoID,
                    // so a failed lookup also clears the previous position; tables not listed in
                    // the switch leave currentRecord as it was and return false.
                    currentRecord = Records.Where(konto => konto.KontoID == KontoID).FirstOrDefault();
                    if (currentRecord != null)
                    {
                        success = true;
                    }
                    break;
                default:
                    break;
            }

            return success;
        }

        public override void SetSortingBy(string sortField)
        {
            throw new System.NotImplementedException();
        }


        public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            // Example: code 250 is defined here and answered locally, while code 400 is not and
            // goes to DataStore; code 0 is defined, so it reaches InterpretDataCode, which reports
            // it as unknown without asking DataStore.
            ProcessDataResult result = ProcessDataResult.UnknownProcessDataCode;
            // first try to let the base-class interpret the code, 
            // if that fails too try to interpret the code for this class
            if (!System.Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                // code unknown by this class, so let the datastore try to interpret the code
                result = DataStore.InterpretProcessDataCode(code, parameter);
            }
            else
            {
                // code is known by this class, so interpret it on our own.
                result = InterpretDataCode(code, parameter);
            }
            return result;
        }

        private List<Belvara.Business.Domain.Konto> FindByIDList(DbAccess dbAccess, string[] resultSetFieldList, List<string> kontoIDList)
        {
            var kontoDbTable = DbTableType.Konto;
            // The column provider built from resultSetFieldList for the Konto table is assigned to
            // this finder before FindByKontoID runs on it.
            IKontoFinder kontoFinder = Belvara.DAL.DbAccess.DalObjectFactory.CreateKontoFinder(dbAccess);
            kontoFinder.ColumnProvider = new DbColumnProvider(kontoDbTable, resultSetFieldList);

            return kontoFinder.FindByKontoID(kontoIDList);
        }

        private ProcessDataResult InterpretDataCode(int code, string parameter)
        {
            // Known codes send their value through DataStoreCallback and report Successful;
            // PseudoCode and any value missing from the switch report UnknownProcessDataCode.
            ProcessDataResult result = ProcessDataResult.Successful;
            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.PseudoCode:
                    result = ProcessDataResult.UnknownProcessDataCode;
                    break;
                case ProcessDataCode.KontoNummer:          // 250
                    Helper.Reporting.SendValueBack(DataStoreCallback, KontoNummerValue());
                    break;
                case ProcessDataCode.FremdwaehrungKuerzel:          // 708
                    Helper.Reporting.SendValueBack(DataStoreCallback, FremdwaehrungKuerzelValue());
                    break;
                default:
                    result = ProcessDataResult.UnknownProcessDataCode;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Sends the current account's KontoID as text, or an empty CallbackValue when no account
        /// is positioned.
        /// </summary>
        private Addin.Reporting.Helper.CallbackValue KontoNummerValue()
        {
            Addin.Reporting.Helper.CallbackValue returnValue = new Addin.Reporting.Helper.CallbackValue();
            if (Current != null)
            {
                returnValue.ValueString = Current.KontoID.ToString();
            }
            return returnValue;
        }

        /// <summary>
        /// Sends the current account's foreign-currency code as text, or an empty CallbackValue
        /// when no account is positioned.
        /// </summary>
        private Addin.Reporting.Helper.CallbackValue FremdwaehrungKuerzelValue()
        {
            Addin.Reporting.Helper.CallbackValue returnValue = new Addin.Reporting.Helper.CallbackValue();
            if (Current == null)
            {
                return returnValue;
            }
            returnValue.ValueString = Current.FremdwaehrungKuerzel.ToString();
            return returnValue;
        }
    }
}
