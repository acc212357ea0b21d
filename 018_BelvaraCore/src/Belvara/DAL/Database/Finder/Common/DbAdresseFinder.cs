/*
 * Looks up one address row, either by its ID column or by its short-name column, and maps it to an
 * Adresse. Both public lookups go through Find. Find takes the table name from the session's SQL
 * generator and passes the searched value as a parameter, so only a column name from this class
 * enters the SQL text.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Database;
using System.Data;

namespace Belvara.DAL.Database.Finder.Common
{
    /// <summary>Reads the mandate's address table.</summary>
    public class DbAdresseFinder
    {
        private readonly DbAccess.DbAccess dbAccess;

        public DbAdresseFinder(DbAccess.DbAccess dbAccess)
        {
            this.dbAccess = dbAccess;
        }

        /// <summary>The address, or null.</summary>
        public Adresse FindByAdresseID(string adresseID)
        {
            return Find("m_AdrId", adresseID);
        }

        /// <summary>The address with the short name, or null.</summary>
        public Adresse FindByKuerzel(string kuerzel)
        {
            return Find("m_Kuerzel", kuerzel);
        }

        private Adresse Find(string column, string value)
        {
            var rows = DatabaseObjectFactory.Fill(dbAccess, "select * from " + dbAccess.SqlGenerator.TableName(new DbTableProperties(DbTableType.Adresse))
                + " where " + column + " = @Wert", "@Wert", value).Rows;
            // No match returns null rather than throwing.
            if (rows.Count == 0)
            {
                return null;
            }
            // The query has no order by, so when several rows match, the row taken is whichever
            // the database returns first.
            DataRow row = rows[0];
            // Every mapped column must hold text, because a direct string cast of DBNull throws
            // InvalidCastException.
            return new Adresse
            {
                AdresseID = (string)row["m_AdrId"], AdresseKuerzel = (string)row["m_Kuerzel"],
                Firma = (string)row["m_Firma"], Zusatz1 = (string)row["m_Zusatz1"], Zusatz2 = (string)row["m_Zusatz2"],
                Strasse = (string)row["m_Strasse"], PLZ = (string)row["m_PLZ"], Ort = (string)row["m_Ort"],
                FirmaObsolet = (string)row["m_FirmaAlt"], Zusatz1Obsolet = (string)row["m_Zusatz1Alt"], Zusatz2Obsolet = (string)row["m_Zusatz2Alt"],
                StrasseObsolet = (string)row["m_StrasseAlt"], PLZObsolet = (string)row["m_PLZAlt"], OrtObsolet = (string)row["m_OrtAlt"],
            };
        }
    }
}
