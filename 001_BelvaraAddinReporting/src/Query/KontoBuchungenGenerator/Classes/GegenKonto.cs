/*
 * Konto subclass built from a DataRow using only the columns in columnList. It lazily creates one
 * shared column provider for the Konto table from that same list.
 */
#region

using System.Data;
using Belvara.Business.Domain;
using Belvara.Components.Database;

#endregion



namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes


{
    internal class GegenKonto : Konto
    {
        #region Constructors

        public GegenKonto(DataRow dataRow)
            : base(columnList, dataRow)
        { }

        #endregion



        #region Properties

        public static IDbColumnProvider DbColumnProvider
        {
            get
            {
                // Created on first access and then kept in the static field for all later reads.
                if (dbColumnProvider == null)
                {
                    dbColumnProvider = new DbColumnProvider(
                        Belvara.Components.DbTableType.Konto,
                        columnList);
                }

                return dbColumnProvider;
            }
        }

        #endregion



        #region Fields

        /// <summary>
        /// The constructor and the provider both use this array, so a column added here is read
        /// from the row and requested by the provider alike.
        /// </summary>
        static string[] columnList = new string[]
  {
   "m_KtoId",
   "m_CurId",
  };

        static IDbColumnProvider dbColumnProvider = null;

        #endregion

    }
}
