/*
 * Tax rate read from the id, quote and rate columns, extending the domain tax-rate class. The
 * constructor fills the object from the row only when m_Id is not DBNull. Otherwise the object
 * stays as the base constructor left it.
 */
using System;
using System.Data;
using Belvara.Business.Domain;
using Belvara.Components.Database;
using Belvara.Components;
using Belvara.Business.Steuer;

namespace Belvara.Addin.Reporting.Query.OPListe
{
    class Steuer : Belvara.Business.Domain.Steuersatz
    {
        private static string[] columnList = { "m_Id",
                "m_Quote",
                "m_Rate"
        };

        private static IDbColumnProvider dbColumnProvider = null;

        public Steuer(DataRow dataRow)
            : base(columnList)
        {
            if (dataRow["m_Id"] != DBNull.Value)
            {
                DomainObjectUtility.ReadFromDataRow(dataRow, this);
            }
        }
        
        /// <summary>
        /// Returns 0 when the flat-rate flag is set. Otherwise it computes the rounded tax
        /// contained in the gross amount with this rate through SteuerRechner.
        /// </summary>
        public decimal SteuerBetragAusBruttoBetragMitEinerRundung(decimal bruttoBetrag, bool mwstAbrechnungNachPauschalSteuersatz)
        {
            if (mwstAbrechnungNachPauschalSteuersatz)
            {
                return 0.0m;
            }

            return SteuerRechner.SteuerBetragAusBruttoBetragMitRunden(bruttoBetrag, this, false);
        }

        public static IDbColumnProvider DbColumnProvider
        {
            get
            {
                // The provider is created on first access and reused for every later call.
                if (Steuer.dbColumnProvider == null)
                {
                    dbColumnProvider = new DbColumnProvider(DbTableType.Steuersatz, columnList);
                }

                return dbColumnProvider;
            }
        }
    }
}
