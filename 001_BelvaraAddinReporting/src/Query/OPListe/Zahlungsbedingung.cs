/*
 * Payment term holding an id and a number of net days read from a row. Both values start as an
 * empty id and 0 days. They keep these defaults when the row is null or its m_ZbId is DBNull.
 */
using System;
using System.Data;
using Belvara.Components;
using Belvara.Components.Database;

namespace Belvara.Addin.Reporting.Query.OPListe
{
    class Zahlungsbedingung
    {
        private static string[] columnList = { "m_ZbId",
                "m_TageNetto"
                };

        private static IDbColumnProvider dbColumnProvider = null;

        private string m_ZbId;
        private int m_TageNetto;

        public string ZahlungsbedingungID
        {
            get
            {
                return m_ZbId;
            }
        }

        public int TageNetto
        {
            get
            {
                return m_TageNetto;
            }
        }

        public Zahlungsbedingung(DataRow dataRow)
        {
            this.m_ZbId = "";
            this.m_TageNetto = 0;

            // The null check runs first, so the row indexer is never used on a null row.
            if (dataRow == null || dataRow["m_ZbId"] == DBNull.Value)
            {
                return;
            }

            this.m_ZbId = (string)dataRow["m_ZbId"];
            // Once the id is present, the net-days column must hold a non-null integer, or the
            // cast throws.
            this.m_TageNetto = (int)dataRow["m_TageNetto"];
        }

        public static IDbColumnProvider DbColumnProvider
        {
            get
            {
                // The provider is created on first access and then shared by all instances.
                if (Zahlungsbedingung.dbColumnProvider == null)
                {
                    dbColumnProvider = new DbColumnProvider(DbTableType.Zahlungsbedingung, columnList);
                }

                return dbColumnProvider;
            }
        }
    }
}
