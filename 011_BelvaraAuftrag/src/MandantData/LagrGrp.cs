/*
 * Maps a row of the LagrGrp table, which links a MasterID to a SlaveID with an Anzahl. The two IDs
 * are NOT NULL integers and Anzahl is a DOUBLE column kept as a decimal, so no parameter here has
 * a NULL path. Insert writes the three non-key columns in order, throws when no row is affected,
 * and then sets Id from the database's identity command. ReadData loads all four columns from a
 * reader row.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Lagrgrp
	/// </summary>
	public class Lagrgrp : DataRecord
	{
		//----------------------------------------------------------
		// Variablen
		//----------------------------------------------------------
		#region Datenbankfelder
    
		 /// <summary>
		/// ID                       LONGINTEGER( 4) NOT NULL (  -2147483648,  2147483647)
		/// </summary>
		public Int32 Id;

		/// <summary>
		/// MasterID                 LONGINTEGER( 4) NOT NULL (  -2147483648,  2147483647)
		/// </summary>
		public Int32 Masterid;

		/// <summary>
		/// SlaveID                  LONGINTEGER( 4) NOT NULL (  -2147483648,  2147483647)
		/// </summary>
		public Int32 Slaveid;

		/// <summary>
		/// Anzahl                   DOUBLE( 8)
		/// </summary>
		public Decimal Anzahl;

		#endregion //Datenbankfelder

		#region Konstructor
		//----------------------------------------------------------
		public Lagrgrp(IDatabase pDatabase)
			: base(pDatabase)
		{
			// The table name LagrGrp differs in casing from the class Lagrgrp. It is repeated in
			// the Insert SQL, the identity call and the error message.
			m_TableName = "LagrGrp";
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
		public OleDbParameter Parameter__MasterID()
		{
			// An unset MasterID or SlaveID sends 0, which still satisfies NOT NULL. Nothing here
			// checks that either id refers to an existing row.
			return new OleDbParameter("MasterID", OleDbType.Integer, 4)
			{
				Value = Masterid
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__SlaveID()
		{
			return new OleDbParameter("SlaveID", OleDbType.Integer, 4)
			{
				Value = Slaveid
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__Anzahl()
		{
			// Anzahl is a decimal sent as a Double, so it is converted to double precision when
			// the command runs.
			return new OleDbParameter("Anzahl", OleDbType.Double, 8)
			{
				Value = Anzahl
			};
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
				// The three ? placeholders bind by position, so MasterID, SlaveID and Anzahl must
				// be added in exactly this order.
				lCmd.CommandText = string.Format("INSERT INTO LagrGrp (MasterID, SlaveID, Anzahl) VALUES (?, ?, ?)");
 
				lCmd.Parameters.Add(Parameter__MasterID());
				lCmd.Parameters.Add(Parameter__SlaveID());
				lCmd.Parameters.Add(Parameter__Anzahl());

				// When zero rows are affected, the method throws and Id is left unchanged.
				if (lCmd.ExecuteNonQuery() <= 0)
					throw new Exception("Cannot insert LagrGrp ");
				lCmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("LagrGrp");
				// The identity scalar becomes the new Id. A null result gives 0, and DBNull
				// throws.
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
			// Columns are read by name, and the casing of the column strings differs from the
			// fields, for example MasterID for Masterid.
			Id = ReadInt32(reader, "ID");
			Masterid = ReadInt32(reader, "MasterID");
			Slaveid = ReadInt32(reader, "SlaveID");
			Anzahl = ReadDecimal(reader, "Anzahl");
		}
		#endregion

	}
}
