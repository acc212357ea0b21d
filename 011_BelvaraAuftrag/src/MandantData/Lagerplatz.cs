/*
 * Maps a row of the Lagerplatz table, which holds only an ID and a Bezeichnung of up to 15
 * characters. Insert sends the Bezeichnung through one positional parameter, throws if no row was
 * added, and then stores the result of the database's identity command in Id. ReadData reads both
 * columns back from a reader row.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Lagerplatz
	/// </summary>
	public class Lagerplatz : DataRecord
	{
		//----------------------------------------------------------
		// Variablen
		//----------------------------------------------------------
		#region Datenbankfelder
    
		 /// <summary>
		/// ID                       LONGINTEGER( 4) NOT NULL ( -2147483648,  2147483647)
		/// </summary>
		public Int32 Id;

		/// <summary>
		/// Bezeichnung              TEXT(           15)
		/// </summary>
		public String Bezeichnung;

		#endregion //Datenbankfelder

		#region Konstructor
		//----------------------------------------------------------
		public Lagerplatz(IDatabase pDatabase)
			: base(pDatabase)
		{
			m_TableName = "Lagerplatz";
		}
		#endregion //Konstructor
		#region Parameter
		//----------------------------------------------------------
		public OleDbParameter Parameter__ID()
		{
			return new OleDbParameter("ID", OleDbType.Integer, 4)
			{
				Value = Id
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__Bezeichnung()
		{
			// Size 15 matches the TEXT(15) note on Bezeichnung.
			OleDbParameter lParameter = new OleDbParameter("Bezeichnung", OleDbType.VarChar, 15);
			// A null Bezeichnung is sent as DBNull.Value so that the column becomes SQL NULL.
			if (Bezeichnung == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Bezeichnung;
			return lParameter;
		}
 
		#endregion //Parameter
		#region Insert
		//----------------------------------------------------------
		/// <summary>
		/// Insert
		/// </summary>
		/// <param name="conn"></param>
		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand lCmd = conn.CreateCommand())
			{
				// The single placeholder takes the only parameter that is added. ID is left out
				// and is filled from the identity command afterwards.
				lCmd.CommandText = string.Format("INSERT INTO Lagerplatz (Bezeichnung) VALUES (?)");
 
				lCmd.Parameters.Add(Parameter__Bezeichnung());

				// When zero rows are affected, the method throws before the identity is read.
				if (lCmd.ExecuteNonQuery() <= 0)
					throw new Exception("Cannot insert Lagerplatz ");
				lCmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("Lagerplatz");
				// The scalar from the identity command becomes Id. A DBNull result makes the
				// conversion throw.
				Id = Convert.ToInt32(lCmd.ExecuteScalar());
			}
		}
		#endregion //Insert

		#region ReadData
		//----------------------------------------------------------
		/// <summary>
		/// ReadData
		/// </summary>
		/// <param name="reader"></param>
		public override void ReadData(System.Data.Common.DbDataReader reader)
		{
			Id = ReadInt32(reader, "ID");
			Bezeichnung = ReadString(reader, "Bezeichnung");
		}
		#endregion

	}
}
