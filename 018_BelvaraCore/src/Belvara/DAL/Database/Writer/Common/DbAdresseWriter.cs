/*
 * Updates or inserts one row of the address table, keyed by m_AdrId. Both statements use the
 * session's table name and bound parameters.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Database;

namespace Belvara.DAL.Database.Writer.Common
{
    /// <summary>Writes the mandate's address table.</summary>
    public class DbAdresseWriter
    {
        private readonly DbAccess.DbAccess dbAccess;

        public DbAdresseWriter(DbAccess.DbAccess dbAccess)
        {
            this.dbAccess = dbAccess;
        }

        public void Update(Adresse adresse)
        {
            // Every listed column is overwritten from the object, and values are passed as they
            // are, unlike in Insert. If no address has this id, the statement matches no row, and
            // the count that Execute returns is not checked.
            DatabaseObjectFactory.Execute(dbAccess, "update " + dbAccess.SqlGenerator.TableName(new DbTableProperties(DbTableType.Adresse))
                + " set m_Kuerzel = @Kuerzel, m_Firma = @Firma, m_Zusatz1 = @Zusatz1, m_Zusatz2 = @Zusatz2, m_Strasse = @Strasse, m_PLZ = @PLZ, m_Ort = @Ort"
                + " where m_AdrId = @AdrId",
                "@Kuerzel", adresse.AdresseKuerzel, "@Firma", adresse.Firma, "@Zusatz1", adresse.Zusatz1, "@Zusatz2", adresse.Zusatz2,
                "@Strasse", adresse.Strasse, "@PLZ", adresse.PLZ, "@Ort", adresse.Ort, "@AdrId", adresse.AdresseID);
        }

        /// <summary>Adds an address taken over from the external address source.</summary>
        public void Insert(Adresse adresse)
        {
            // A null text field is stored as an empty string, so the inserted row never holds NULL
            // in these columns.
            DatabaseObjectFactory.Execute(dbAccess, "insert into " + dbAccess.SqlGenerator.TableName(new DbTableProperties(DbTableType.Adresse))
                + " (m_AdrId, m_Kuerzel, m_Firma, m_Zusatz1, m_Zusatz2, m_Strasse, m_PLZ, m_Ort) values (@AdrId, @Kuerzel, @Firma, @Zusatz1, @Zusatz2, @Strasse, @PLZ, @Ort)",
                "@AdrId", adresse.AdresseID, "@Kuerzel", adresse.AdresseKuerzel ?? string.Empty, "@Firma", adresse.Firma ?? string.Empty,
                "@Zusatz1", adresse.Zusatz1 ?? string.Empty, "@Zusatz2", adresse.Zusatz2 ?? string.Empty, "@Strasse", adresse.Strasse ?? string.Empty,
                "@PLZ", adresse.PLZ ?? string.Empty, "@Ort", adresse.Ort ?? string.Empty);
        }
    }
}
