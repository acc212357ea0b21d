/*
 * Describes one table of report data bound to a data store, with cursor movement through First and
 * Next, positioning by a child, sorting by a field name and the interpretation of process data
 * codes.
 */
using System;
using Belvara.Components.Reporting;

namespace Belvara.Addin.Reporting.ReportData
{
    public interface IReportData
    {
        #region Properties

        ProcessDataCodeInterpreter.ProcessDataTable RepresentingDataTable { get; }

        IDataStore DataStore { get; set; }

        Int32 Count { get; }

        #endregion

        #region Methods

        Boolean First();

        Boolean Next();

        Boolean SetPositionByChild(IReportData reportData);

        void SetSortingBy(String sortField);

        ProcessDataResult InterpretProcessDataCode(Int32 code, string parameter);

        #endregion
    }
}
