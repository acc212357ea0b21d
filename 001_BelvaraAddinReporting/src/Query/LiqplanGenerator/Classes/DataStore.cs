/*
 * Serves the Liqplan report's data to the reporting engine as a query data store. Entries sit in a
 * dictionary keyed by ProcessDataTable and are walked with FirstData and NextData. ProcessData
 * answers codes coming from the report layout. The LiqplanData entry must hold a LiqPlan before
 * FirstData or NextData is called, and ReportOptions must be set before code 780 is asked for.
 * Codes named in the private enum are handled here; every other code goes to
 * ProcessDataCodeInterpreter.Do with this store.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Belvara.Addin.Reporting.Helper;
using Belvara.Addin.Reporting.ReportData;
using static Belvara.Addin.Reporting.ReportData.ProcessDataCodeInterpreter;
using Belvara.Components;
using Belvara.Components.Reporting;
using Belvara.Components.UI;
using IReportData = Belvara.Addin.Reporting.ReportData.IReportData;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes
{
    public class DataStore : IDataStore, IDbReportQueryDataStore, IDataStoreTestExtension
    {
        /// <summary>
        /// Codes listed here are never passed on to ProcessDataCodeInterpreter.Do. All but
        /// StichDatum (780) answer UnknownProcessDataCode.
        /// </summary>
        private enum ProcessDataCode
        {
            PseudoCode = 0,
            Unbenutzt_1 = 1,
            Unbenutzt_2 = 2,
            Zusatztext = 3,
            ReportTitle = 7,
            Unbenutzt_13 = 13,
            Unbenutzt_20 = 20,
            StichDatum = 780
        }

        private LiqplanReportBase dbReport;
        /// <summary>
        /// Set through the ReportOptions setter and read only by the StichDatum case.
        /// </summary>
        private ReportOptions reportOptions;
        private IDbReportDataStoreCallback dbReportDataStoreCallback;
        /// <summary>
        /// Holds one IReportData per ProcessDataTable; assigning the same key again replaces the
        /// earlier entry.
        /// </summary>
        private Dictionary<ProcessDataTable, IReportData> reportData = new Dictionary<ProcessDataTable, IReportData>();

        #region ctor
        public DataStore(LiqplanReportBase dbReport)
        {
            this.dbReport = dbReport;
        }
        #endregion ctor

        public ReportOptions ReportOptions
        {
            set
            {
                this.reportOptions = value;
            }
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for a table that was never assigned.
        /// </summary>
        public IReportData this[ProcessDataTable processDataTable]
        {
            get
            {
                return this.reportData[processDataTable];
            }
            set
            {
                this.reportData[processDataTable] = value;
                // Every stored entry gets this store as its DataStore, so an entry can reach back
                // to the store.
                this.reportData[processDataTable].DataStore = this;
            }
        }

        #region Report Methods

        public IDbReportDataStoreCallback DbReportDataStoreCallback { get { return this.dbReportDataStoreCallback; } set { this.dbReportDataStoreCallback = value; }}

        public void StartPage() { }

        public void EndPage() { }

        /// <summary>
        /// Rewinds the LiqPlan entry and returns true. It throws if LiqplanData is missing or holds
        /// another IReportData type; NextData has the same precondition.
        /// </summary>
        public bool FirstData()
        {
            bool ok = true;
            ((LiqPlan)this.reportData[ProcessDataTable.LiqplanData]).Reset();
            return ok;
        }

        public bool NextData()
        {
            bool next = ((LiqPlan)this.reportData[ProcessDataTable.LiqplanData]).Next();
            return next;
        }

        /// <summary>
        /// Declares itself a query store: ToQueryDataStore returns this same object, and
        /// ToFileDataStore throws NotSupportedException.
        /// </summary>
        public DbReportDataStoreType ReportDataStoreType
        {
            get { return DbReportDataStoreType.QueryDataStore; }
        }

        public IDbReport DbReport
        {
            get { return this.dbReport; }
        }

        public IDbReportQueryDataStore ToQueryDataStore()
        {
            return this;
        }

        public IDbReportFileDataStore ToFileDataStore()
        {
            throw new NotSupportedException();
        }
        #endregion Report methods

        #region IDataStore Member

        /// <summary>
        /// Builds a new List from the dictionary values on each read, so changing that list doesn't
        /// change the store.
        /// </summary>
        public List<IReportData> ReportData
        {
            get { return this.reportData.Values.ToList();
            }
        }

        #endregion

        #region Process Data
        /// <summary>
        /// A code defined in ProcessDataCode is answered here even when the answer is
        /// UnknownProcessDataCode. Example: code 7 returns UnknownProcessDataCode, code 780 sends
        /// back a formatted date, and code 5 goes to ProcessDataCodeInterpreter.Do.
        /// </summary>
        public ProcessDataResult ProcessData(int code, string parameter)
        {
            if (Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                return this.InterpretProcessDataCode(code, parameter);
            }
            else
            {
                return ProcessDataCodeInterpreter.Do(code, parameter, this);
            }
        }

        /// <summary>
        /// Checks the enum again, so a caller that skips ProcessData gets UnknownProcessDataCode
        /// for undefined codes instead of reaching the switch.
        /// </summary>
        public ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            ProcessDataResult retval = ProcessDataResult.UnknownProcessDataCode;
            if (Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                retval = this.InterpretDataCode(code, parameter);
            }
            return retval;
        }

        public CallbackValue CallbackValue { get; set; }

        private ProcessDataResult InterpretDataCode(int code, string parameter)
        {
            ProcessDataResult retval = ProcessDataResult.Successful;

            // A new CallbackValue replaces the previous one on every call, including calls that
            // end as UnknownProcessDataCode.
            this.CallbackValue = new CallbackValue();

            switch (code)
            {
                case (int)ProcessDataCode.PseudoCode:
                    retval = ProcessDataResult.UnknownProcessDataCode;
                    break;
                case (int)ProcessDataCode.Unbenutzt_1:
                    retval = ProcessDataResult.UnknownProcessDataCode;
                    break;
                case (int)ProcessDataCode.Unbenutzt_2:
                    retval = ProcessDataResult.UnknownProcessDataCode;
                    break;
                case (int)ProcessDataCode.Zusatztext:
                    retval = ProcessDataResult.UnknownProcessDataCode;
                    break;
        
                case (int)ProcessDataCode.ReportTitle:
                    retval = ProcessDataResult.UnknownProcessDataCode;
                    break;
                case (int)ProcessDataCode.Unbenutzt_13:
                    retval = ProcessDataResult.UnknownProcessDataCode;
                    break;
                case (int)ProcessDataCode.Unbenutzt_20:
                    retval = ProcessDataResult.UnknownProcessDataCode;
                    break;
                case (int)ProcessDataCode.StichDatum:
                    // Uses the current culture's short date pattern, for example dd.MM.yyyy under
                    // de-DE.
                    string dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    // The parameter picks the date: null or "0" gives Stichdatum, and "1" to "4"
                    // give StichdatumX1Tg to StichdatumX4Tg. Any other text leaves ValueString
                    // unset on the new CallbackValue. Each date goes through ToLocalTime first,
                    // which treats an Unspecified DateTime as UTC.
                    if (parameter == "0" || parameter == null)
                    {
                        this.CallbackValue.ValueString = this.reportOptions.Stichdatum.ToLocalTime().ToString(dateTimeFormat);
                    }
                    if (parameter == "1")
                    {
                        this.CallbackValue.ValueString = this.reportOptions.StichdatumX1Tg.ToLocalTime().ToString(dateTimeFormat);
                    }
                    if (parameter == "2")
                    {
                        this.CallbackValue.ValueString = this.reportOptions.StichdatumX2Tg.ToLocalTime().ToString(dateTimeFormat);
                    }
                    if (parameter == "3")
                    {
                        this.CallbackValue.ValueString = this.reportOptions.StichdatumX3Tg.ToLocalTime().ToString(dateTimeFormat);
                    }
                    if (parameter == "4")
                    {
                        this.CallbackValue.ValueString = this.reportOptions.StichdatumX4Tg.ToLocalTime().ToString(dateTimeFormat);
                    }
                    // The value is sent back for every parameter, even when no branch above
                    // matched.
                    Helper.Reporting.SendValueBack(this.DbReportDataStoreCallback, this.CallbackValue);
                    break;
                default:
                    return ProcessDataResult.UnknownProcessDataCode;
            }
            return retval;
        }
        #endregion Process Data

    }
}
