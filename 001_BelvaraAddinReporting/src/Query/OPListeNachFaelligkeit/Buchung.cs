/*
 * Represents one booking row for the open item list by due date. The constructor hands the DataRow
 * and the fixed column list to the base Buchung, and the static provider exposes that same list
 * for the Buchung table, so the selected columns match what the constructor reads.
 */
#region Imports

using System.Data;
using Belvara.Components;
using Belvara.Components.Database;

#endregion

namespace Belvara.Addin.Reporting.Query.OPListeNachFaelligkeit
{


    internal class Buchung : Business.Domain.Buchung
    {
        private static string[] columnList = new string[] {"date", "beleg", "OpId", "origin", "_origin", // source

                                                           // destination
                                                           "fhaben", "amount", "fwamount", "taxid", "tax", "buchtype",
                                                           "gkonto", "index"};

        private static IDbColumnProvider dbColumnProvider = null;


        public Buchung(DataRow dataRow)
            : base(columnList, dataRow)
        {
        }


        public static IDbColumnProvider DbColumnProvider
        {
            get
            {
                // Built on first access and then reused for every later call.
                if (dbColumnProvider == null)
                {
                    dbColumnProvider = new DbColumnProvider(DbTableType.Buchung, columnList);
                }
                return dbColumnProvider;
            }
        }
    }
}
