/*
 * Routes a report code to the report data objects held by a data store. The public Do offers the
 * code to each ReportData entry in turn and stops at the first one that does not answer
 * UnknownProcessDataCode. The internal overload skips that search and asks only the entry at the
 * index of the given ProcessDataTable.
 */
using log4net;
using Belvara.Components.Reporting;
using System;

namespace Belvara.Addin.Reporting.ReportData
{
    public static class ProcessDataCodeInterpreter
    {
        /// <summary>
        /// The internal Do casts a member to int and uses it as a ReportData index; for example,
        /// Konto is 7. The member order must therefore match the order of the store's list.
        /// </summary>
        public enum ProcessDataTable
        {
            OPEntstehungsBuchungen,
            OPGegenBuchungen,
            KostenstelleBuchungen,
            SteuerBuchungen,
            OffenerPosten,
            PersonenKonten,
            Adresse,
            Konto,
            //eigene Tabellen
            MWStVerprobung,
            FlacheStruktur,
            LiqplanData,
            None,
            Zahlungsverhalten,
            Avis,
            Buchungen
        }

        public static ProcessDataResult Do(int code, string parameter, IDataStore dataStore)
        {
            ProcessDataResult dataResult = ProcessDataResult.UnknownProcessDataCode;

            foreach (var data in dataStore.ReportData)
            {
                dataResult = data.InterpretProcessDataCode(code, parameter);

                Query.DebiKrediGenerator.Classes.Global.WriteToFile(string.Format("code = {0}, result = {1}, param = {2}", code, Convert.ToInt32(dataResult), parameter));

                if (dataResult != ProcessDataResult.UnknownProcessDataCode)
                {
                    break;
                }
            }

            // With an empty ReportData the loop never runs, so UnknownProcessDataCode is returned.
            return dataResult;
        }

        internal static ProcessDataResult Do(int code, string parameter, IDataStore datastore, ProcessDataTable processDataTable)
        {
            var reportData = datastore.ReportData[(int)processDataTable];
            return reportData.InterpretProcessDataCode(code, parameter);
        }
    }
}
