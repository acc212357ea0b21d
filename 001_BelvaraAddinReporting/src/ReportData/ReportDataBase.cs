/*
 * An abstract base that walks a sequence of records one at a time for the report engine.
 * Subclasses supply records either through the IEnumerable constructor or, after the
 * ProcessDataTable constructor, by assigning them themselves. First or Next then advances the
 * shared enumerator and stores the record in currentRecord, which Current exposes to the
 * subclass's InterpretProcessDataCode. Values go back through DataStoreCallback, which depends on
 * DataStore having been set.
 */
using log4net;
using Belvara.Addin.Reporting;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using Belvara.Components.Reporting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Addin.Reporting.ReportData
{
    public abstract class ReportDataBase<T> : IReportData
    {
        #region Member
        private readonly ProcessDataCodeInterpreter.ProcessDataTable representingDataTable;
        protected T currentRecord;
        protected IEnumerable<T> records;
        protected IEnumerator<T> recordEnumerator;
        #endregion

        #region Methoden
        public abstract bool SetPositionByChild(IReportData reportData);
        public abstract void SetSortingBy(string sortField);
        public abstract ProcessDataResult InterpretProcessDataCode(int code, string parameter);
        #endregion

        #region Konstruktoren
        /// <summary>Default-Konstruktor</summary>
        public ReportDataBase(ProcessDataCodeInterpreter.ProcessDataTable processDataTable)
        {
            // Only the table is stored here; records and recordEnumerator stay null until a
            // subclass or the Records setter assigns them.
            representingDataTable = processDataTable;
        }

        /// <summary>Konstruktor mit IEnumerable</summary>
        public ReportDataBase(IEnumerable<T> records)
        {
            // This constructor leaves representingDataTable at its default, the first enum member,
            // OPEntstehungsBuchungen.
            this.records = records;
            this.recordEnumerator = this.records.GetEnumerator();
        }
        #endregion

        #region Member, die auch von "IReportData" emuliert werden wollen
        public IEnumerable<T> Records
        {
            get
            {
                return records;
            }
            set
            {
                records = value;
                // A new sequence always gets a new enumerator, positioned before its first
                // element.
                recordEnumerator = records.GetEnumerator();
            }
        }

        public T Current
        {
            get
            {
                return currentRecord;
            }
        }

        public void Reset()
        {
            recordEnumerator = records.GetEnumerator();
            // Rewinds and moves to the first record at once, so Current is that record whenever
            // any records exist.
            First();
        }

        public ProcessDataCodeInterpreter.ProcessDataTable RepresentingDataTable
        {
            get { return representingDataTable; }
        }

        public IDataStore DataStore { get; set; }

        /// <summary>
        /// Uses LINQ Count(), which walks the whole sequence on each call unless the sequence is a
        /// collection.
        /// </summary>
        public int Count => records.Count();


        public bool First()
        {
            bool areDataAvailable = false;

            // First does not rewind: it advances exactly like Next, so after some records have
            // been read it returns the following one, and Reset is needed to start over. When
            // MoveNext fails, currentRecord keeps its previous value.
            if (recordEnumerator.MoveNext())
            {
                currentRecord = recordEnumerator.Current;
                areDataAvailable = true;
            }

            return areDataAvailable;
        }

        public bool Next()
        {
            bool areDataAvailable = false;

            if (recordEnumerator.MoveNext())
            {
                currentRecord = recordEnumerator.Current;
                areDataAvailable = true;
            }

            return areDataAvailable;
        }

        /// <summary>
        /// Throws if DataStore is null or is not an IDbReportQueryDataStore.
        /// </summary>
        public IDbReportDataStoreCallback DataStoreCallback => ((IDbReportQueryDataStore)DataStore).DbReportDataStoreCallback;
        #endregion
    }
}
