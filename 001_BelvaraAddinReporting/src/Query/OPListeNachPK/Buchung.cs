/*
 * Booking used by the report grouped by person account. The column list and the row go to the
 * domain Buchung base constructor, which reads the values. A lazily created static column provider
 * over the same list serves the Buchung table.
 */
using System.Data;
using Belvara.Components;
using Belvara.Components.Database;

namespace Belvara.Addin.Reporting.Query.OPListeNachPK
{
    class Buchung : Belvara.Business.Domain.Buchung
    {
        /// <summary>
        /// The constructor and the column provider share this list, so both see the same columns.
        /// </summary>
        private static string[] columnList = { "date",
                "beleg",
        "OpId",
        "origin",
        "_origin",
        "fhaben",
        "amount",
        "fwamount",
        "taxid",
        "tax",
        "buchtype",
        "gkonto",
        "index"
    };

        private static IDbColumnProvider dbColumnProvider = null;

        public Buchung(DataRow dataRow)
            : base(columnList, dataRow)
        {

        }

        public static IDbColumnProvider DbColumnProvider
        {
            get
            {
                // Built once on first access and reused afterwards.
                if (Buchung.dbColumnProvider == null)
                {
                    dbColumnProvider = new DbColumnProvider(DbTableType.Buchung, columnList);
                }

                return dbColumnProvider;
            }
        }
    }
}
