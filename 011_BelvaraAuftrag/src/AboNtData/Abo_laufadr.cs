/*
 * Maps one row of the two-column Abo_LaufAdr table: ReadData reads both columns into the fields,
 * and Insert writes them back through a positional INSERT that fails with an Exception when no row
 * is affected.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;
using TorroVel.Data;

namespace Belvara.Auftrag.AboNtData
{
	public class Abo_laufadr : DataRecord
	{
	public int Auto_laufnr;
	public string Abonr;

		public Abo_laufadr( IDatabase pDatabase ) : base( pDatabase )
		{
			m_TableName = "Abo_LaufAdr";
		}

		public	OleDbParameter	Parameter__Auto_LaufNr()
		{
			OleDbParameter param = new OleDbParameter( "Auto_LaufNr", OleDbType.Integer, 10 );
			param.Value = Auto_laufnr;

			return param;
		}
		public	OleDbParameter	Parameter__AboNr()
		{
			OleDbParameter param = new OleDbParameter( "AboNr", OleDbType.VarChar, 10 );
			if( Abonr == null ) param.Value = System.DBNull.Value;
			else param.Value = Abonr;

			return param;
		}

		public void Insert( OleDbConnection conn )
		{
			using( OleDbCommand cmd = conn.CreateCommand() )
			{
				// Auto_LaufNr is written from the field and no identity is read back, so the
				// caller must set it before Insert. The two Add calls must follow the column order
				// because the ? placeholders bind by position.
				cmd.CommandText = string.Format( "INSERT INTO Abo_LaufAdr ([Auto_LaufNr], [AboNr]) VALUES (?, ?)" );
				cmd.Parameters.Add( Parameter__Auto_LaufNr() );
				cmd.Parameters.Add( Parameter__AboNr() );

				// all good ?

				if( cmd.ExecuteNonQuery() <= 0 )
					throw new Exception( "Cannot insert Abo_LaufAdr " );

			}
		}

		public override void ReadData( DbDataReader reader )
		{

			Auto_laufnr = ReadInt32( reader, "Auto_LaufNr" );
			Abonr = ReadString( reader, "AboNr" );

		}
		
	}
}
