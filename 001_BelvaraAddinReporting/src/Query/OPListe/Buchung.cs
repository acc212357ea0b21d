/*
 * Wraps one booking row from the database as a domain booking object. The same column list is
 * given to the base constructor for mapping the row and to the lazily built column provider that
 * DataCollector uses to build the booking SELECT, so both stay in step.
 */
using System.Data;

using Belvara.Components.Database;

namespace Belvara.Addin.Reporting.Query.OPListe
{
    internal class Buchung : Belvara.Business.Domain.Buchung
    {
        /// <summary>
        /// The columns read for each booking. Adding or removing a name here changes both the query
        /// field list and the row mapping.
        /// </summary>
        private static string[] columnList = new string[]
                                              {
                                                  "date",
                                                  "origin",
                                                  "_origin",                                                  
                                                  "fhaben",
                                                  "amount",
                                                  "fwamount",
                                                  "OpId",
                                                  "beleg",
                                                  "index"
                                              };

        public Buchung(DataRow dataRow)
            : base(columnList, dataRow)
        {
        }

        private static IDbColumnProvider dbColumnProvider = null;

        public static IDbColumnProvider DbColumnProvider
        {
            get
            {
                // Created on first access and then reused for every later query.
                if (dbColumnProvider == null)
                {
                    dbColumnProvider = new DbColumnProvider(Belvara.Components.DbTableType.Buchung, columnList);
                }
                return dbColumnProvider;
            }
        }
    }
}
