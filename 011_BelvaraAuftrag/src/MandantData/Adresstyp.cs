/*
 * Maps rows of the AdressTyp table, a single text column named Bezeichnung plus ID, to and from a
 * record object. Insert writes Bezeichnung and then reads the generated identity back into Id;
 * ReadData fills both fields from a reader row by column name.
 */
using System;
using TorroVel.Data;
using System.Data.OleDb;
using System.Data.Common;
namespace Belvara.Auftrag.MandantData
{
	public class Adresstyp: DataRecord
	{
		public Int32 Id;
		public String Bezeichnung;
		public Adresstyp( IDatabase pDatabase ) : base( pDatabase )
		{
			m_TableName = "AdressTyp";
		}
		public OleDbParameter Parameter__ID()
		{
			OleDbParameter myParameter = new OleDbParameter( "ID", OleDbType.Integer, 4 );
			myParameter.Value = Id;
			return myParameter;
		}
		public OleDbParameter Parameter__Bezeichnung()
		{
			OleDbParameter myParameter = new OleDbParameter( "Bezeichnung", OleDbType.VarChar, 20 );
			if( Bezeichnung == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Bezeichnung;
			return myParameter;
		}
		/// <summary>
		/// Inserts one row with Bezeichnung, sending a null value as DBNull, and throws if no row
		/// was affected, in which case Id is left unchanged.
		/// </summary>
		public void Insert( OleDbConnection conn )
		{
			using( OleDbCommand command = conn.CreateCommand() )
			{
				command.CommandText = String.Format( "INSERT INTO AdressTyp (Bezeichnung) VALUES (?)" );
				command.Parameters.Add( Parameter__Bezeichnung() );
				if( command.ExecuteNonQuery() <= 0 ) throw new Exception( "Cannot insert AdressTyp " );
				// Runs the identity query for "AdressTyp" on the same command and connection, so
				// Id receives the key of the row just inserted.
				command.CommandText = m_pDatabase.GetCommand__ReadIdentity( "AdressTyp" );
				Id = Convert.ToInt32( command.ExecuteScalar() );
			}
		}
		public override void ReadData( DbDataReader reader )
		{
			Id = DataRecord.ReadInt32( reader , "ID");
			Bezeichnung = this.ReadString( reader , "Bezeichnung");
		}
	}
}
