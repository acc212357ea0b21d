using Belvara.Components.Configuration.Mandate;
using Belvara.Components.Filter;
using Belvara.Components.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Components.Reporting
{
    /// <summary>How a data store hands its data to the report engine.</summary>
    public enum DbReportDataStoreType
    {
        /// <summary>Row by row through FirstData/NextData and ProcessData.</summary>
        QueryDataStore,
        /// <summary>As a finished file.</summary>
        FileDataStore,
    }

    /// <summary>The answer of a data store to one field or condition code of the layout.</summary>
    public enum ProcessDataResult
    {
        /// <summary>The value was sent back, or the condition is met.</summary>
        Successful,
        /// <summary>The condition is not met: the engine hides the block or line.</summary>
        FalseConditionalBlock,
        /// <summary>The engine starts a new page before the block.</summary>
        InsertFormFeed,
        /// <summary>The data store does not answer the code; the engine keeps its own evaluation.</summary>
        UnknownProcessDataCode,
    }

    /// <summary>Receives the value of the code being processed.</summary>
    public interface IDbReportDataStoreCallback
    {
        void SetValue(string value);

        void SetValue(decimal value);

        void SetValue(DateTime value);
    }

    /// <summary>A report the host can run: it collects its data for the mandate, options and filter set on it.</summary>
    public interface IDbReport : IDisposable
    {
        string ReportName { get; }
        IKeyValueStore ReportOptions { get; set; }
        IFilter Filter { get; set; }
        MandateConfiguration MandateConfiguration { get; set; }

        /// <summary>The collected data, or null when there is none.</summary>
        IDbReportDataStore CollectData();
    }

    public interface IDbReportDataStore
    {
        DbReportDataStoreType ReportDataStoreType { get; }
        IDbReport DbReport { get; }
        IDbReportQueryDataStore ToQueryDataStore();
        IDbReportFileDataStore ToFileDataStore();
    }

    /// <summary>Data the engine reads row by row; per row it asks each field code of its layout through ProcessData.</summary>
    public interface IDbReportQueryDataStore : IDbReportDataStore
    {
        IDbReportDataStoreCallback DbReportDataStoreCallback { get; set; }
        void StartPage();
        void EndPage();
        bool FirstData();
        bool NextData();
        ProcessDataResult ProcessData(int code, string parameter);
    }

    /// <summary>Data handed over as a file.</summary>
    public interface IDbReportFileDataStore : IDbReportDataStore
    {
        string FileName { get; }
    }

    public interface IDbReportFactory
    {
        /// <summary>A new report of that name, or null when the factory has none.</summary>
        IDbReport CreateDbReport(string reportName);
    }

    public abstract class AbstractDbReport : IDbReport
    {
        protected AbstractDbReport(string reportName)
        {
            ReportName = reportName;
            ReportOptions = new KeyValueStore();
        }

        public string ReportName { get; private set; }
        public IKeyValueStore ReportOptions { get; set; }
        public IFilter Filter { get; set; }
        public MandateConfiguration MandateConfiguration { get; set; }
        public bool Disposed { get; private set; }

        public virtual IDbReportDataStore CollectData()
        {
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool invokeDisposeOnDisposableObjects)
        {
            Disposed = true;
        }
    }

    /// <summary>The report factories of the loaded add-ins; the host asks them for a report by name.</summary>
    public static class ReportFactoryRegistry
    {
        private static readonly List<IDbReportFactory> factories = new List<IDbReportFactory>();

        public static void RegisterReportFactory(IDbReportFactory factory)
        {
            lock (factories)
            {
                factories.Add(factory);
            }
        }

        public static void UnregisterReportFactory(IDbReportFactory factory)
        {
            lock (factories)
            {
                factories.Remove(factory);
            }
        }

        /// <summary>The report of the first factory that knows the name, or null.</summary>
        public static IDbReport CreateDbReport(string reportName)
        {
            lock (factories)
            {
                return factories.Select(factory => factory.CreateDbReport(reportName)).FirstOrDefault(report => report != null);
            }
        }
    }
}
