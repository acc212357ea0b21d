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

        public IDbReportFileDataStore ToFileDataStore()
        {
            throw new NotSupportedException();
        }

        public void StartPage()
        {
        }

        public void EndPage()
        {
        }

        public bool FirstData()
        {
            return false;
        }

        public bool NextData()
        {
            return false;
        }

        public ProcessDataResult ProcessData(int code, string parameter)
        {
            return ProcessDataResult.UnknownProcessDataCode;
        }
    }
}
