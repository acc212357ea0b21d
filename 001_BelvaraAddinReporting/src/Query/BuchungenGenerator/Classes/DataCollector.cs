/*
 * Fills the report's DataStore from the database. CollectBaseData copies the options into the
 * store and loads the Einstellungen settings. CollectMWStVerprobung then builds the MWStVerprobung
 * data from the options and those settings and lets it query the database with the report filter,
 * so it has to run after CollectBaseData.
 */
using Belvara.Addin.Reporting.ReportData;
using Belvara.DAL.DbAccess;
using Belvara.DataModel;

namespace Belvara.Addin.Reporting.Query.BuchungenGenerator.Classes
{
    public class DataCollector
    {
        private DbAccess dbAccess;
        private BuchungenReportBase dbReport;
        private DataStore dataStore;
        private Belvara.Business.Domain.Einstellungen einstellungen;

        /// <summary>
        /// Copies DbAccess and DataStore at construction, so the report must have created both
        /// before this object.
        /// </summary>
        public DataCollector(BuchungenReportBase dbReport)
        {
            this.dbAccess = dbReport.DbAccess;
            this.dbReport = dbReport;
            this.dataStore = dbReport.DataStore;
        }

        public bool CollectBaseData()
        {
            bool retVal = true;
            dataStore.ReportOptions = this.dbReport.BuchungenReportOptions;
            einstellungen = DalObjectFactory.CreateEinstellungFinder(dbAccess).FindAll();
            dataStore.Einstellungen = einstellungen;
            return retVal;
        }

        /// <summary>
        /// Registers the data in the store first, which links it back to the store through the
        /// indexer setter, then reads it back to run its query; the result is that query's success.
        /// </summary>
        public bool CollectMWStVerprobung()
        {
            dataStore[ProcessDataCodeInterpreter.ProcessDataTable.MWStVerprobung] = new ReportData.MWStVerprobung(ProcessDataCodeInterpreter.ProcessDataTable.MWStVerprobung,
                                                                                                                        dbReport.BuchungenReportOptions.IstPlausibilisierung,
                                                                                                                        (int)dbReport.BuchungenReportOptions.SortierArt,
                                                                                                                        dbReport.BuchungenReportOptions.Detailliert,
                                                                                                                        dbReport.BuchungenReportOptions.Show_Steuer_Ohne,
                                                                                                                        einstellungen.MwstAbrechnungNachPauschalSteuersatz);
            return ((ReportData.MWStVerprobung)(dataStore[ProcessDataCodeInterpreter.ProcessDataTable.MWStVerprobung])).CollectData(dbAccess,this.dbReport.Filter);
        }
    }
}
