using System;
using TorroVel.Data;
using System.Data.OleDb;
using System.Data.Common;
namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	///Diese Klasse repräsentiert einen Datensatz der Tabelle Warengruppe der Datenbank. </para>
	/// </summary>

	public class Warengruppe: DataRecord
	{
		/// <summary>
		///Die Eigenschaft <see cref="Bezeichnung"/> entspricht dem Feld <b>Bezeichnung</b> der Tabelle <b>Warengruppe</b>.
		/// </summary>
		public string Bezeichnung;

		/// <summary>
		///Konstruktor der Klasse <see cref="Warengruppe"/>. Benutzen Sie diesen Konstruktor, wenn Sie kein <i>ADO.NET</i> - Objekt gegeben haben.
		/// </summary>
		/// <param name="pDatabase">Die Instanz der <see cref="IDatabase"/>.</param>
		public Warengruppe(IDatabase pDatabase) : base(pDatabase)
		{
			m_TableName = "Warengruppe";
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Bezeichnung</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Bezeichnung()
		{
			// Declared size 15. A null Bezeichnung is stored as NULL; this is the only column this
			// record writes.
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Bezeichnung", OleDbType.VarChar, 15);
			if(Bezeichnung == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Bezeichnung;
			}
			return pParameter;
		}

		/// <summary>
		///Die Methode fügt neue Zeilen in die Datenbank ein.
		/// </summary>
		public void Insert(System.Data.OleDb.OleDbConnection conn)
		{
			using ( OleDbCommand cmm = conn.CreateCommand() )
			{

				// The table has no key here, so Insert does not read back an identity. Inserting
				// the same Bezeichnung twice adds two rows unless the database itself prevents it.
				cmm.CommandText = string.Format("INSERT INTO Warengruppe (Bezeichnung) VALUES (?)");
				cmm.Parameters.Add(Parameter__Bezeichnung());

				if(cmm.ExecuteNonQuery() <= 0)
				{
					throw new System.Exception("Cannot insert Warengruppe " );
				}
			}
		}

		public override void ReadData(DbDataReader reader)
		{
			// Only Bezeichnung is read; any other columns in the row are ignored.
			Bezeichnung = ReadString(reader, "Bezeichnung");
		}
	}
}
