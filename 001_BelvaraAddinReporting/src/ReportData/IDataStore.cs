/*
 * Combines the query and data store contracts with a list of report data, a lookup of report data
 * by process data table and the interpretation of process data codes.
 */
using System;
using System.Collections.Generic;
using Belvara.Components.Reporting;

namespace Belvara.Addin.Reporting.ReportData
{
    public interface IDataStore : IDbReportQueryDataStore, IDbReportDataStore
    {
        #region Properties

        List<IReportData> ReportData { get; }
        IReportData       this[ProcessDataCodeInterpreter.ProcessDataTable processDataTable] { get; }

        #endregion

        #region Methods

        ProcessDataResult InterpretProcessDataCode(Int32 code, string parameter);

        #endregion
    }
}
