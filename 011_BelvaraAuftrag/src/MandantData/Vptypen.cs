using System;
using TorroVel.Data;
using System.Data.OleDb;
using System.Data.Common;
namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	///Diese Klasse repräsentiert einen Datensatz der Tabelle VPTypen der Datenbank. </para>
	/// </summary>

	public class Vptypen: DataRecord
	{
		/// <summary>
		///Die Eigenschaft <see cref="Id"/> entspricht dem Schlüsselfeld <b>ID</b> der Tabelle <b>VPTypen</b>.
		/// </summary>
		public int Id;
		/// <summary>
		///Die Eigenschaft <see cref="Bezeichnung"/> entspricht dem Feld <b>Bezeichnung</b> der Tabelle <b>VPTypen</b>.
		/// </summary>
		public string Bezeichnung;
		/// <summary>
		///Die Eigenschaft <see cref="Idx"/> entspricht dem Feld <b>Idx</b> der Tabelle <b>VPTypen</b>.
		/// </summary>
		public int Idx;

		/// <summary>
		///Konstruktor der Klasse <see cref="Vptypen"/>. Benutzen Sie diesen Konstruktor, wenn Sie kein <i>ADO.NET</i> - Objekt gegeben haben.
		/// </summary>
		/// <param name="pDatabase">Die Instanz der <see cref="IDatabase"/>.</param>
		public Vptypen(IDatabase pDatabase) : base(pDatabase)
		{
			// This name must match the literal passed to the identity lookup in Insert.
			m_TableName = "VPTypen";
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>ID</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__ID()
		{
			// ID is the generated key. Insert does not send it, and after the insert it is read
			// back into Id.
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("ID", OleDbType.Integer, 4);
			pParameter.Value = Id;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Bezeichnung</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Bezeichnung()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Bezeichnung", OleDbType.VarChar, 20);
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
		///Erstellt einen Parameter des Feldes <b>Idx</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Idx()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Idx", OleDbType.Integer, 4);
			pParameter.Value = Idx;
			return pParameter;
		}

		/// <summary>
		///Die Methode fügt neue Zeilen in die Datenbank ein. Der Schlüsselwert der neuen Zeilen wird in den entsprechenden Eigenschaftsvariablen gespeichert.
		/// </summary>
		public void Insert(System.Data.OleDb.OleDbConnection conn)
		{
			using ( OleDbCommand cmm = conn.CreateCommand() )
			{

				// The positional "?" placeholders bind in Add order, so Bezeichnung must come
				// first and Idx second.
				cmm.CommandText = string.Format("INSERT INTO VPTypen (Bezeichnung, Idx) VALUES (?, ?)");
				cmm.Parameters.Add(Parameter__Bezeichnung());
				cmm.Parameters.Add(Parameter__Idx());

				if(cmm.ExecuteNonQuery() <= 0)
				{
					throw new System.Exception("Cannot insert VPTypen " );
				}

				// The identity is read on the same command and connection right after the row
				// count has been checked. Id therefore gets the key of this row.
				cmm.CommandText = m_pDatabase.GetCommand__ReadIdentity("VPTypen");
				Id = System.Convert.ToInt32(cmm.ExecuteScalar());
			}
		}

		public override void ReadData(DbDataReader reader)
		{
			Id = DataRecord.ReadInt32(reader, "ID");
			Bezeichnung = ReadString(reader, "Bezeichnung");
			Idx = DataRecord.ReadInt32(reader, "Idx");
		}
	}
}
