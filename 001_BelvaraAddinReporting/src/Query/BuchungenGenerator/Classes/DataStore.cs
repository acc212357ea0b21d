/*
 * Serves the MWStVerprobung data to the report engine line by line. The engine walks lines with
 * FirstData and NextData, which keep the current line's print-line kind in actualPrintLine. It
 * also sends numeric process-data codes through ProcessData. Codes in the local ProcessDataCode
 * enum are answered here, either as conditions deciding whether a block prints or as values pushed
 * back through the callback; all other codes go to the shared ProcessDataCodeInterpreter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belvara.Addin.Reporting.ReportData;
using Belvara.Addin.Reporting.ReportData.Aggregate;
using Belvara.Addin.Reporting.Helper;
using Belvara.Addin.Reporting.Query.BuchungenGenerator.Classes;
using Belvara.Components.Reporting;
using Belvara.Business.Domain;
using Belvara.Addin.Reporting.Query.BuchungslisteGenerator.Classes;

namespace Belvara.Addin.Reporting.Query.BuchungenGenerator.Classes
{
    public class DataStore : IDataStore, IDbReportQueryDataStore, IDbReportDataStore
    {
        /// <summary>
        /// Codes answered locally, as the ints callers pass to ProcessData; members after an
        /// explicit value count up from it, so if_KontoLine is 82 through if_DiffGreaterMinDiff at
        /// 88, DatumVonBis is 159 and ReportSortierOption is 160.
        /// </summary>
        private enum ProcessDataCode
        {
            PseudoCode = 0,
            if_KontoLine = 82,
            if_MWStLine,
            if_ReportTotalLine,
            if_SkipByNoSteuerCode,

            if_SortPK_notDetailed,
            if_SortPK_Detailed,

            if_DiffGreaterMinDiff,


            DatumVonBis = 159,
            ReportSortierOption
        }
        
        /// <summary>
        /// One entry per data table; the dictionary getter throws KeyNotFoundException for a table
        /// never set, so FirstData, NextData and the per-line conditions need the MWStVerprobung
        /// entry stored first.
        /// </summary>
        Dictionary<ProcessDataCodeInterpreter.ProcessDataTable, IReportData> reportData = new Dictionary<ProcessDataCodeInterpreter.ProcessDataTable,IReportData>();

        private BuchungenReportBase dbReport;
        private IDbReportDataStoreCallback dbReportDataStoreCallback;
        private ReportOptions reportOptions;
        private Einstellungen einstellungen;
        /// <summary>
        /// Kind of the current line (detail, group or a total), refreshed by FirstData and NextData
        /// and read by the conditional codes.
        /// </summary>
        private MWStVerprobungAggregat.ActualPrintLine actualPrintLine;

        public DataStore(BuchungenReportBase dbReport)
        {
            this.dbReport = dbReport;
        }

        public ReportOptions ReportOptions { set { reportOptions = value; } }
        public Einstellungen Einstellungen { get { return einstellungen; } set { einstellungen = value; } }

        public IReportData this[ProcessDataCodeInterpreter.ProcessDataTable processDataTable]
        {
            get { return reportData[processDataTable]; }
            // Setting an entry also gives it a back-reference to this store.
            set { reportData[processDataTable] = value; reportData[processDataTable].DataStore = this; }
        }


        public DbReportDataStoreType ReportDataStoreType
        {
            get
            {
                return DbReportDataStoreType.QueryDataStore;
            }
        }

        public IDbReport DbReport
        {
            get { return dbReport; }
        }

        public IDbReportQueryDataStore ToQueryDataStore()
        {
            return this;
        }

        public IDbReportFileDataStore ToFileDataStore()
        {
            throw new NotImplementedException();
        }

        public IDbReportDataStoreCallback DbReportDataStoreCallback
        {
            get { return dbReportDataStoreCallback; }
            set { dbReportDataStoreCallback = value; }
        }

        public void StartPage()
        {
        }

        public void EndPage()
        {
        }

        /// <summary>
        /// Resets the MWStVerprobung enumeration and reports whether it has any lines; only then is
        /// the first line's kind cached, so with no lines actualPrintLine keeps its previous value.
        /// </summary>
        public bool FirstData()
        {
            ((MWStVerprobung)(reportData[ProcessDataCodeInterpreter.ProcessDataTable.MWStVerprobung])).Reset();
            var retVal = ((MWStVerprobung)(reportData[ProcessDataCodeInterpreter.ProcessDataTable.MWStVerprobung])).Count > 0;
            if (retVal)
            {
                actualPrintLine = ((MWStVerprobung)(reportData[ProcessDataCodeInterpreter.ProcessDataTable.MWStVerprobung])).Current.PrintLine;
            }
            return retVal;
        }


        /// <summary>
        /// Advances one line until the current line is the UmsatzSteuerTot total; once that line is
        /// reached it returns false without moving, so no line after it is visited through this
        /// method.
        /// </summary>
        public bool NextData()
        {
            bool retVal = true;
            if (actualPrintLine != MWStVerprobungAggregat.ActualPrintLine.UmsatzSteuerTot)
            {
                retVal = ((MWStVerprobung)(reportData[ProcessDataCodeInterpreter.ProcessDataTable.MWStVerprobung])).Next();
                actualPrintLine = ((MWStVerprobung)(reportData[ProcessDataCodeInterpreter.ProcessDataTable.MWStVerprobung])).Current.PrintLine;
            }
            else retVal = false;
            return retVal;
        }

        public List<IReportData> ReportData
        {
            get { return this.reportData.Values.ToList(); }
        }


        /// <summary>
        /// Example: code 83 (if_MWStLine) is defined in ProcessDataCode and handled here, while an
        /// undefined code such as 100 goes to ProcessDataCodeInterpreter.Do together with this
        /// store.
        /// </summary>
        public ProcessDataResult ProcessData(int code, string parameter)
        {
            if (Enum.IsDefined(typeof(ProcessDataCode), code))
                return InterpretProcessDataCode(code, parameter);
            else
                return ProcessDataCodeInterpreter.Do(code, parameter, this);
        }

        /// <summary>
        /// Returns UnknownProcessDataCode for any code outside the local enum instead of forwarding
        /// it.
        /// </summary>
        public ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            ProcessDataResult retVal = ProcessDataResult.UnknownProcessDataCode;

            if (Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                retVal = InterpretDataCode(code, parameter);
            }

            return retVal;
        }
        
        private ProcessDataResult InterpretDataCode(int code, string parameter)
        {
            // Stays at the enum's zero value for DatumVonBis and ReportSortierOption, which answer
            // through the callback rather than through the return value.
            ProcessDataResult retVal = 0;
            var valueToSend = new CallbackValue();
            
            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.PseudoCode:
                    retVal = ProcessDataResult.UnknownProcessDataCode;
                    break;
                // Condition codes return Successful to print their block or FalseConditionalBlock
                // to skip it, based on the cached kind of the current line.
                case ProcessDataCode.if_KontoLine:
                    if (actualPrintLine == MWStVerprobungAggregat.ActualPrintLine.Detail)
                        retVal = ProcessDataResult.Successful;
                    else
                        retVal = ProcessDataResult.FalseConditionalBlock;
                    break;
                case ProcessDataCode.if_MWStLine:
                    if (actualPrintLine == MWStVerprobungAggregat.ActualPrintLine.Group)
                        retVal = ProcessDataResult.Successful;
                    else
                        retVal = ProcessDataResult.FalseConditionalBlock;
                    break;
                case ProcessDataCode.if_ReportTotalLine:
                    if (actualPrintLine == MWStVerprobungAggregat.ActualPrintLine.UmsatzSteuerTot
                        || actualPrintLine == MWStVerprobungAggregat.ActualPrintLine.VorsteuerTot
                        || actualPrintLine == MWStVerprobungAggregat.ActualPrintLine.ReportTot)
                        retVal = ProcessDataResult.Successful;
                    else
                        retVal = ProcessDataResult.FalseConditionalBlock;
                    break;
                // Lines whose tax code equals string.Empty are skipped; a null code does not equal
                // it and passes.
                case ProcessDataCode.if_SkipByNoSteuerCode:
                    if (((MWStVerprobung)(reportData[ProcessDataCodeInterpreter.ProcessDataTable.MWStVerprobung])).Current.SteuerKuerzel == string.Empty)
                        retVal = ProcessDataResult.FalseConditionalBlock;
                    else
                        retVal = ProcessDataResult.Successful;
                    break;
                // Both sort codes give fixed answers: the non-detailed block is always skipped and
                // the detailed one always printed, whatever the options hold.
                case ProcessDataCode.if_SortPK_notDetailed:
                    retVal = ProcessDataResult.FalseConditionalBlock;
                    break;
                case ProcessDataCode.if_SortPK_Detailed:
                    retVal = ProcessDataResult.Successful;
                    break;
                // Compares the absolute difference to the minimum: a difference of -3.50 with
                // MinimalDifferenz 2 becomes 3.50 and prints; with the default minimum of 0 every
                // line passes.
                case ProcessDataCode.if_DiffGreaterMinDiff:
                    var differenz = ((MWStVerprobung)(reportData[ProcessDataCodeInterpreter.ProcessDataTable.MWStVerprobung])).Current.BetragDifferenz;
                    if (differenz < 0)
                        differenz = differenz * -1;
                    if (differenz >= dbReport.BuchungenReportOptions.MinimalDifferenz)
                        retVal = ProcessDataResult.Successful;
                    else
                        retVal = ProcessDataResult.FalseConditionalBlock;
                    break;

                // Parameter part 0 sends DatumVon and part 1 sends DatumBis; any other part sends
                // the callback value unset.
                case ProcessDataCode.DatumVonBis:
                    switch (ProcessDataHelper.GetParamPart(0, parameter))
                    {
                        case 0: valueToSend.SetFormatedValue(dbReport.BuchungenReportOptions.DatumVon); break;
                        case 1: valueToSend.SetFormatedValue(dbReport.BuchungenReportOptions.DatumBis); break;
                    }
                    Helper.Reporting.SendValueBack(dbReportDataStoreCallback, valueToSend);
                    break;
                // Sends the resource text naming the chosen sort order; for a value outside the
                // three named orders the value is sent without a string.
                case ProcessDataCode.ReportSortierOption:
                    switch (dbReport.BuchungenReportOptions.SortierArt)
                    {
                        case Classes.ReportOptions.SortiertNach.SteuerID:
                            valueToSend.ValueString = Belvara.Addin.Reporting.Properties.Resources.MWStVerprobungSortierOptionSteuerkuerzel;
                            break;
                        case Classes.ReportOptions.SortiertNach.PersonenKonto:
                            valueToSend.ValueString = Belvara.Addin.Reporting.Properties.Resources.MWStVerprobungSortierOptionPersonenKonto;
                            break;
                        case Classes.ReportOptions.SortiertNach.FibuKonto:
                            valueToSend.ValueString = Belvara.Addin.Reporting.Properties.Resources.MWStVerprobungSortierOptionFibuKonto;
                            break;
                    }
                    Helper.Reporting.SendValueBack(dbReportDataStoreCallback, valueToSend);
                    break;
            }

            return retVal;
        }

    }
}
