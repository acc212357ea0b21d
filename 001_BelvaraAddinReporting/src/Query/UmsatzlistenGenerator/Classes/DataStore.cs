/*
 * Answers the report engine's field requests for the turnover list. FirstData and NextData move
 * ReportData's row cursor, and ProcessData maps each known code to a field of the current personal
 * account's main row or to one of its period sums. The value is packed into a Helper.CallbackValue
 * and sent through Helper.Reporting.SendValueBack, and every known code reports Successful.
 */
using System;
using Belvara.Components.Reporting;

namespace Belvara.Addin.Reporting.Query.UmsatzlistenGenerator.Classes
{
    /// <summary>The data store of the report: the engine walks its rows and asks for each field code through ProcessData.</summary>
    internal class DataStore : IDbReportQueryDataStore
    {
        private readonly UmsatzlistenBase dbReport;

        public DataStore(UmsatzlistenBase dbReport)
        {
            this.dbReport = dbReport;
        }

        public ReportData ReportData { get; set; }

        public DbReportDataStoreType ReportDataStoreType
        {
            get { return DbReportDataStoreType.QueryDataStore; }
        }

        public IDbReport DbReport
        {
            get { return this.dbReport; }
        }

        public IDbReportDataStoreCallback DbReportDataStoreCallback { get; set; }

        public IDbReportQueryDataStore ToQueryDataStore()
        {
            return this;
        }

        /// <summary>
        /// Only the query form exists; ToFileDataStore always throws.
        /// </summary>
        public IDbReportFileDataStore ToFileDataStore()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Nothing is kept per page.
        /// </summary>
        public void StartPage()
        {
        }

        public void EndPage()
        {
        }

        /// <summary>The fields of a personal account's row; the turnover codes take the period (0..3, 4 = total) as parameter.</summary>
        private enum ProcessDataCode
        {
            /// <summary>
            /// The values are not contiguous and Bezeichnung is 600; Enum.IsDefined in ProcessData
            /// checks these exact numbers, so 303 is unknown.
            /// </summary>
            PKID = 300,
            Kurzname = 301,
            Waehrung = 302,
            Bezeichnung = 600,
            UmsatzLeitwaehrung = 310,
            UmsatzPKWaehrung = 311,
        }

        /// <summary>One row per personal account with turnover.</summary>
        public bool FirstData()
        {
            return ReportData.First();
        }

        public bool NextData()
        {
            return ReportData.Next();
        }

        public ProcessDataResult ProcessData(int code, string parameter)
        {
            if (!Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                return ProcessDataResult.UnknownProcessDataCode;
            }
            // The TryParse result is ignored: a null or non-numeric parameter leaves periode at 0,
            // the same as "0", and the text codes never use it.
            int periode;
            int.TryParse(parameter, out periode);
            // Text codes fill ValueString and turnover codes fill ValueZahl; exactly one value is
            // sent per call, after the switch.
            var wert = new Helper.CallbackValue();
            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.PKID: wert.ValueString = ReportData.CurrentMainRow.PKID.ToString(); break;
                case ProcessDataCode.Kurzname: wert.ValueString = ReportData.CurrentMainRow.Kurzname; break;
                case ProcessDataCode.Waehrung: wert.ValueString = ReportData.CurrentMainRow.CurrencyCode; break;
                case ProcessDataCode.Bezeichnung: wert.ValueString = ReportData.CurrentMainRow.Bezeichnung; break;
                case ProcessDataCode.UmsatzLeitwaehrung: wert.ValueZahl = ReportData.PKPeriodensummenMainCurrency((ReportData.PeriodenTotalTypes)periode); break;
                case ProcessDataCode.UmsatzPKWaehrung: wert.ValueZahl = ReportData.PKPeriodensummenPKCurrency((ReportData.PeriodenTotalTypes)periode); break;
            }
            Helper.Reporting.SendValueBack(DbReportDataStoreCallback, wert);
            return ProcessDataResult.Successful;
        }
    }
}
