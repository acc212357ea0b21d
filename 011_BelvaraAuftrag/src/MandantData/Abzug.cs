/*
 * Maps rows of the Abzug table to and from a record object. Each public field holds one column,
 * and each Parameter__ method wraps one field in an OleDbParameter, turning a null string into
 * DBNull. Insert adds every column except ID as a positional parameter, runs the INSERT, and then
 * reads the new identity back into Id on the same command. ReadData fills the fields from the
 * current row of a reader by column name. An instance needs an IDatabase at construction because
 * Insert asks it for the identity query text.
 */
using System;
using TorroVel.Data;
using System.Data.OleDb;
using System.Data.Common;
namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Record for one Abzug row, with one public field for each column of the table.
	/// </summary>
	public class Abzug: DataRecord
	{
		public Int32 Id;
		public String Bezeichnungd;
		public String Bezeichnungf;
		public String Bezeichnunge;
		public Boolean Kundenrabatt;
		public Decimal Prozent;
		public Decimal Wert;
		public String Konto;
		public String Kostenstelle;
		public Boolean Debi;
		/// <summary>
		/// Stores the table name in the inherited m_TableName; Insert and its identity query still
		/// use the literal "Abzug".
		/// </summary>
		public Abzug( IDatabase pDatabase ) : base( pDatabase )
		{
			m_TableName = "Abzug";
		}
		/// <summary>
		/// Builds a parameter for ID, but Insert leaves ID out of its column list and reads the
		/// value back afterwards.
		/// </summary>
		public OleDbParameter Parameter__ID()
		{
			OleDbParameter myParameter = new OleDbParameter( "ID", OleDbType.Integer, 4 );
			myParameter.Value = Id;
			return myParameter;
		}
		public OleDbParameter Parameter__BezeichnungD()
		{
			OleDbParameter myParameter = new OleDbParameter( "BezeichnungD", OleDbType.VarChar, 25 );
			// A null string is sent as DBNull so the column gets SQL NULL. An empty string is not
			// null and is sent as it is.
			if( Bezeichnungd == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Bezeichnungd;
			return myParameter;
		}
		public OleDbParameter Parameter__BezeichnungF()
		{
			OleDbParameter myParameter = new OleDbParameter( "BezeichnungF", OleDbType.VarChar, 25 );
			if( Bezeichnungf == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Bezeichnungf;
			return myParameter;
		}
		public OleDbParameter Parameter__BezeichnungE()
		{
			OleDbParameter myParameter = new OleDbParameter( "BezeichnungE", OleDbType.VarChar, 25 );
			if( Bezeichnunge == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Bezeichnunge;
			return myParameter;
		}
		public OleDbParameter Parameter__Kundenrabatt()
		{
			OleDbParameter myParameter = new OleDbParameter( "Kundenrabatt", OleDbType.Boolean, 1 );
			myParameter.Value = Kundenrabatt;
			return myParameter;
		}
		public OleDbParameter Parameter__Prozent()
		{
			// The parameter is declared as an 8-byte Double while the field holds a Decimal, so
			// the value is converted when it is bound.
			OleDbParameter myParameter = new OleDbParameter( "Prozent", OleDbType.Double, 8 );
			myParameter.Value = Prozent;
			return myParameter;
		}
		public OleDbParameter Parameter__Wert()
		{
			OleDbParameter myParameter = new OleDbParameter( "Wert", OleDbType.Double, 8 );
			myParameter.Value = Wert;
			return myParameter;
		}
		public OleDbParameter Parameter__Konto()
		{
			OleDbParameter myParameter = new OleDbParameter( "Konto", OleDbType.VarChar, 13 );
			if( Konto == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Konto;
			return myParameter;
		}
		public OleDbParameter Parameter__Kostenstelle()
		{
			OleDbParameter myParameter = new OleDbParameter( "Kostenstelle", OleDbType.VarChar, 13 );
			if( Kostenstelle == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Kostenstelle;
			return myParameter;
		}
		public OleDbParameter Parameter__debi()
		{
			OleDbParameter myParameter = new OleDbParameter( "debi", OleDbType.Boolean, 1 );
			myParameter.Value = Debi;
			return myParameter;
		}
		public void Insert( OleDbConnection conn )
		{
			using( OleDbCommand command = conn.CreateCommand() )
			{
				// OleDb binds "?" placeholders by position, not by name, so the Parameters.Add
				// calls below must follow this column list exactly. Reordering either one alone
				// puts values into the wrong columns.
				command.CommandText = String.Format( "INSERT INTO Abzug (BezeichnungD, BezeichnungF, BezeichnungE, Kundenrabatt, Prozent, Wert, Konto, Kostenstelle, debi) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)" );
				command.Parameters.Add( Parameter__BezeichnungD() );
				command.Parameters.Add( Parameter__BezeichnungF() );
				command.Parameters.Add( Parameter__BezeichnungE() );
				command.Parameters.Add( Parameter__Kundenrabatt() );
				command.Parameters.Add( Parameter__Prozent() );
				command.Parameters.Add( Parameter__Wert() );
				command.Parameters.Add( Parameter__Konto() );
				command.Parameters.Add( Parameter__Kostenstelle() );
				command.Parameters.Add( Parameter__debi() );
				// Throws if no row was affected; Id then keeps its earlier value because the
				// identity query below is never reached.
				if( command.ExecuteNonQuery() <= 0 ) throw new Exception( "Cannot insert Abzug " );
				// Reuses the same command, and so the same connection, for the identity query,
				// whose text comes from the database object for this table name.
				command.CommandText = m_pDatabase.GetCommand__ReadIdentity( "Abzug" );
				// Convert.ToInt32 turns the scalar result into the new row's key, so after a
				// successful Insert this object carries its database Id.
				Id = Convert.ToInt32( command.ExecuteScalar() );
			}
		}
		/// <summary>
		/// Reads each column by name, so the order of these lines does not matter, unlike in
		/// Insert. Field Debi is filled from column "debi".
		/// </summary>
		public override void ReadData( DbDataReader reader )
		{
			Id = DataRecord.ReadInt32( reader , "ID");
			Bezeichnungd = this.ReadString( reader , "BezeichnungD");
			Bezeichnungf = this.ReadString( reader , "BezeichnungF");
			Bezeichnunge = this.ReadString( reader , "BezeichnungE");
			Kundenrabatt = DataRecord.ReadBoolean( reader , "Kundenrabatt");
			Prozent = DataRecord.ReadDecimal( reader , "Prozent");
			Wert = DataRecord.ReadDecimal( reader , "Wert");
			Konto = this.ReadString( reader , "Konto");
			Kostenstelle = this.ReadString( reader , "Kostenstelle");
			Debi = DataRecord.ReadBoolean( reader , "debi");
		}
	}
}
