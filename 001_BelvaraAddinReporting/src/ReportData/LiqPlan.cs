/*
 * Builds a flat list of LiqPlanAggregat rows for a report of type LiqplanReport and answers
 * process-data codes for the current row. CollectData needs the DataStore to be an
 * IDbReportDataStore whose DbReport is a LiqplanReport, because it reads the report options from
 * there. It fills several data containers in a fixed order, since later containers consume the
 * lines of earlier ones. It then maps each container into aggregate rows and appends them to
 * records in print order. During printing, InterpretProcessDataCode either evaluates a PrintStufe
 * condition or writes a field of the current row into the DataStore's callback value and sends it
 * back.
 */
using log4net;
using static Belvara.Addin.Reporting.ReportData.ProcessDataCodeInterpreter;
using Belvara.Addin.Reporting.Helper;
using Belvara.Addin.Reporting.Query.LiqplanGenerator;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes;
using Belvara.Addin.Reporting.ReportData.Aggregate;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.DebiKrediDetail;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.GeldKonten;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Zahlungslauf;
using Belvara.Components.Reporting;
using Belvara.DAL.DbAccess;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Belvara.Addin.Reporting.ReportData
{
    public class LiqPlan : ReportDataBase<LiqPlanAggregat>
    {       
        private enum ProcessDataCode
        {
            PseudoCode = 0,
            PrintStufe = 701,
            Aggregat_Bezeichnung = 702,
            Aggregat_Betrag = 710,
            Aggregat_FaelligkeitsDatum = 750,
            Aggregat_GeldKonto = 760
            
        }

        /// <summary>
        /// Starts with an empty record list so the report can iterate even if CollectData adds
        /// nothing.
        /// </summary>
        public LiqPlan(ProcessDataTable processDataTable)
            : base(processDataTable)
        {
            records = new List<LiqPlanAggregat>();
            recordEnumerator = records.GetEnumerator();
        }
        
        /// <summary>
        /// Returns true when every section was mapped. Any exception is logged and turns the result
        /// into false, and sections already appended to records remain in it.
        /// </summary>
        public bool CollectData(DbAccess dbAccess)
        {
            bool ok = true;
            try
            {
                var liqPlanReport = ((LiqplanReport)((IDbReportDataStore)DataStore).DbReport);
                var reportOptions = liqPlanReport.LiqplanReportOptions;

                //DataContainer
                var zahlungslaufDataContainer = new ZahlungslaufDataContainer(dbAccess, reportOptions);
                // Payment-run lines for both sides are collected first, because both the
                // DebiKrediDetail and the GeldKonten containers below take them as input.
                zahlungslaufDataContainer.CollectZahlungsLaeufeKrediZeilen();
                zahlungslaufDataContainer.CollectZahlungsLaeufeDebiZeilen();

                var dauerauftragContainer = new DauerauftragContainer(dbAccess, reportOptions);
                dauerauftragContainer.CollectDauerauftraegZeilen();


                var debiKrediDetailDataContainer = new DebiKrediDetailDataContainer(dbAccess, reportOptions);
                // Debtor and creditor detail sections are built from the standing-order and
                // payment-run lines of the same side.
                debiKrediDetailDataContainer.CollectDebiDetailiertAbschnitte(dauerauftragContainer.DauerauftragZeilenDebi, zahlungslaufDataContainer.ZahlungslaufDebiZeilen);
                debiKrediDetailDataContainer.CollectKrediDetailiertAbschnitte(dauerauftragContainer.DauerauftragZeilenKredi, zahlungslaufDataContainer.ZahlungslaufKrediZeilen);


                

                var geldKontenDataContainer = new GeldKontenDataContainer(dbAccess, reportOptions);
                // The GeldKonten detail needs the open-item lines of both sides, including
                // creditors' OffenePostenZeilenVorerfasste, plus standing orders for Hauptbuch,
                // Debi and Kredi and both payment-run line sets. All of these must be collected
                // above before this call.
                geldKontenDataContainer.CollectGeldkontenDetailAbschnitte(debiKrediDetailDataContainer.DebitorenDetailAbschnitt.OffenePostenZeilen, debiKrediDetailDataContainer.KreditorenDetailAbschnitt.OffenePostenZeilen, debiKrediDetailDataContainer.KreditorenDetailAbschnitt.OffenePostenZeilenVorerfasste,
                                                                            dauerauftragContainer.DauerauftragZeilenHauptbuch, dauerauftragContainer.DauerauftragZeilenDebi, dauerauftragContainer.DauerauftragZeilenKredi, zahlungslaufDataContainer.ZahlungslaufDebiZeilen, zahlungslaufDataContainer.ZahlungslaufKrediZeilen);
                // The overview section is collected only after the detail sections.
                geldKontenDataContainer.CollectGeldkontenUebersichtsAbschnitt();
                

                //Collect-Methoden
                ok = CollectGeldKontenUebersichtsAbschnitt(geldKontenDataContainer);
                if(reportOptions.GeldkontiDetailliert)
                {
                    if(ok)
                        ok = CollectGeldKontenDetailsAbschnitte(geldKontenDataContainer);
                }
                if (reportOptions.DebiKrediDetailliert && debiKrediDetailDataContainer != null && zahlungslaufDataContainer != null)
                {
                    if (ok)
                    {
                        ok = CollectDebitorenDetailsAbschnitte(debiKrediDetailDataContainer);
                        ok = CollectKreditorenDetailsAbschnitte(debiKrediDetailDataContainer);
                    }
                }

            }
            catch (Exception e)
            {
                var error = string.Format("LiqPlan CollectData hat einen Fehler aufgewiesen" + Environment.NewLine +
                                        "Fehler: " + e.Message + Environment.NewLine +
                                        "InnerMessage " + e.InnerException);
                DravaLio.DravaLio.GetLogger(this.GetType()).Error(error);
                ok = false;
            }

            return ok;
        }

        public bool CollectGeldKontenUebersichtsAbschnitt(GeldKontenDataContainer dataContainer)
        {
            bool ok = true;
            // A null list is treated as empty. The result is a new list holding the old rows
            // followed by the new section.
            records = (records ?? Enumerable.Empty<LiqPlanAggregat>()).Concat(DataToAggregatMapper.GenUebersichtGeldkontenAbschnitt(dataContainer)).ToList();
            return ok;
        }

        private bool CollectGeldKontenDetailsAbschnitte(GeldKontenDataContainer dataContainer)
        {
            bool ok = true;
            records = (records ?? Enumerable.Empty<LiqPlanAggregat>()).Concat(DataToAggregatMapper.GenDetailGeldkontenAbschnitte(dataContainer)).ToList();
            return ok;
        }

        private bool CollectDebitorenDetailsAbschnitte(DebiKrediDetailDataContainer dataContainer)
        {
            bool ok = true;
            // DetailStufe from the report options is cast to the container's own DetailStufe enum.
            // The last two arguments are fixed to false and true here, while the creditor variant
            // below passes true and the VorerfasssteOPsAusschliessen option.
            var detailStufe = (DebiKrediDetailDataContainer.DetailStufe)((LiqplanReport)((IDbReportDataStore)DataStore).DbReport).LiqplanReportOptions.DetailStufe;
            records = (records ?? Enumerable.Empty<LiqPlanAggregat>()).Concat(DataToAggregatMapper.GenDetailDebiKrediAbschnitt(dataContainer, detailStufe, false, true)).ToList();

            return ok;
        }

        private bool CollectKreditorenDetailsAbschnitte(DebiKrediDetailDataContainer dataContainer)
        {
            bool ok = true;
            var reportOptions = ((LiqplanReport)((IDbReportDataStore)DataStore).DbReport).LiqplanReportOptions;
            var detailStufe = (DebiKrediDetailDataContainer.DetailStufe)reportOptions.DetailStufe;
            records = (records ?? Enumerable.Empty<LiqPlanAggregat>()).Concat(DataToAggregatMapper.GenDetailDebiKrediAbschnitt(dataContainer, detailStufe, true, reportOptions.VorerfasssteOPsAusschliessen)).ToList();
            return ok;
        }

        /// <summary>
        /// Always reports success without moving, because the rows form one flat list that is not
        /// tied to any parent record.
        /// </summary>
        public override bool SetPositionByChild(IReportData reportData)
        {
            return true;
        }

        public override void SetSortingBy(string sortField)
        {
        }

        //*** ab hier sind gemeinsam genutzte Funktionen und Prozeduren
        public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            var processDataResult = ProcessDataResult.UnknownProcessDataCode;
            if (Enum.IsDefined(typeof(ProcessDataCode), code) == false)
            {
                processDataResult = DataStore.InterpretProcessDataCode(code, parameter);
            }
            else
            {
                processDataResult = InterpreteDataCode(code, parameter);
            }
            return processDataResult;
        }

        private ProcessDataResult InterpreteDataCode(int code, string parameter)
        {
            ProcessDataResult processDataResult = 0;
            // The DataStore must implement IDataStoreTestExtension. Its CallbackValue is replaced
            // on every call so that no field from a previous code leaks into the value sent back.
            var dataStoreAccess = DataStore as IDataStoreTestExtension;
            dataStoreAccess.CallbackValue = new CallbackValue();

            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.PseudoCode:
                    processDataResult = ProcessDataResult.UnknownProcessDataCode;
                    break;

                // Parameters "0" (or null) to "4" each require one PrintStufe: gruppenTotal,
                // titelOhneBetrag, titelMitBetrag, zeileMitBetrag, zeileMitOP. A mismatch yields
                // FalseConditionalBlock, which also suppresses the send below. For example,
                // parameter "3" on a titelMitBetrag row gives FalseConditionalBlock. Any other
                // parameter leaves the result unchanged.
                case ProcessDataCode.PrintStufe:
                    if (parameter == "0" || parameter == null)
                        if (currentRecord.PrintStufe != LiqPlanAggregat.PrintStufeTypen.gruppenTotal)
                            processDataResult = ProcessDataResult.FalseConditionalBlock;

                    if (parameter == "1" && currentRecord.PrintStufe != LiqPlanAggregat.PrintStufeTypen.titelOhneBetrag)
                        processDataResult = ProcessDataResult.FalseConditionalBlock;

                    if (parameter == "2" && currentRecord.PrintStufe != LiqPlanAggregat.PrintStufeTypen.titelMitBetrag)
                        processDataResult = ProcessDataResult.FalseConditionalBlock;

                    if (parameter == "3" && currentRecord.PrintStufe != LiqPlanAggregat.PrintStufeTypen.zeileMitBetrag)
                        processDataResult = ProcessDataResult.FalseConditionalBlock;

                    if (parameter == "4" && currentRecord.PrintStufe != LiqPlanAggregat.PrintStufeTypen.zeileMitOP)
                        processDataResult = ProcessDataResult.FalseConditionalBlock;

                    break;

                case ProcessDataCode.Aggregat_Bezeichnung:
                    dataStoreAccess.CallbackValue.ValueString = currentRecord.Bezeichnung;
                    break;

                case ProcessDataCode.Aggregat_Betrag:
                    // Null or "0" selects the amount at the key date, and "1" to "4" select the
                    // additional key-date fields X1 to X4. Any other parameter leaves the fresh
                    // callback value unfilled.
                    if (parameter == "0" || parameter == null) //Stichtagsbetrag
                        currentRecord.SetCallBackValueWithBetragStichDatum(LiqPlanAggregat.BetragStichDatumField.stichDatum, dataStoreAccess.CallbackValue);
                    if (parameter == "1") //Stichtagsfeld1
                        currentRecord.SetCallBackValueWithBetragStichDatum(LiqPlanAggregat.BetragStichDatumField.stichDatumX1, dataStoreAccess.CallbackValue);
                    if (parameter == "2") //Stichtagsfeld2
                        currentRecord.SetCallBackValueWithBetragStichDatum(LiqPlanAggregat.BetragStichDatumField.stichDatumX2, dataStoreAccess.CallbackValue);
                    if (parameter == "3") //Stichtagsfeld3
                        currentRecord.SetCallBackValueWithBetragStichDatum(LiqPlanAggregat.BetragStichDatumField.stichDatumX3, dataStoreAccess.CallbackValue);
                    if (parameter == "4") //Stichtagsfeld4
                        currentRecord.SetCallBackValueWithBetragStichDatum(LiqPlanAggregat.BetragStichDatumField.stichDatumX4, dataStoreAccess.CallbackValue);
                    break;

                case ProcessDataCode.Aggregat_FaelligkeitsDatum:
                    currentRecord.SetCallBackValueWithFaelligkeitsDatum(dataStoreAccess.CallbackValue);
                    break;

                case ProcessDataCode.Aggregat_GeldKonto:
                    dataStoreAccess.CallbackValue.ValueString = currentRecord.GeldKonto;
                    break;

                default:
                    return ProcessDataResult.UnknownProcessDataCode;
            }
            // Only a Successful result sends the callback value, and it goes through the
            // IDbReportQueryDataStore callback, so the DataStore must implement that interface as
            // well.
            if (processDataResult == ProcessDataResult.Successful)
                Helper.Reporting.SendValueBack(((IDbReportQueryDataStore)DataStore).DbReportDataStoreCallback, dataStoreAccess.CallbackValue);
            return processDataResult;
        }
    }
}
