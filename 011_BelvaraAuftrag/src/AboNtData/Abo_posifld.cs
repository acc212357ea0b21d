/*
 * Holds one row of the ABO_PosiFld table, whose columns carry names, a title, a width, a type, a
 * colour, a format and several boolean flags. ReadData loads all sixteen columns from a reader
 * into the public fields, and the Parameter__ methods turn fields into OleDbParameters for Insert.
 * Insert writes fifteen columns and leaves FldID to the database. It then runs a second statement
 * on the same command to read the generated identity and stores it in Fldid, so after a successful
 * Insert the object holds the key of the row it created.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;
using TorroVel.Data;

namespace Belvara.Auftrag.AboNtData
{
	public class Abo_posifld : DataRecord
	{
	/// <summary>
	/// Fldid is the key that Insert reads back from the database; ID is a separate SmallInt column
	/// that the caller sets.
	/// </summary>
	public int Fldid;
	/// <summary>
	/// Id and Dfltbreite are short fields bound as OleDbType.SmallInt and read back with ReadInt16.
	/// </summary>
	public short Id;
	public string Dbfldname;
	public string Sptitel;
	public short Dfltbreite;
	public string Fldtyp;
	public int Color;
	public string Dispformat;
	/// <summary>
	/// The five bool fields are bound as OleDbType.Boolean and read with ReadBoolean. As value
	/// types they are sent as false when never set.
	/// </summary>
	public bool Readonly;
	public bool Visible;
	public bool Button;
	public bool Picklist;
	public bool Standard;
	public string Onchange;
	public string Onclick;
	public string Markiert;

		/// <summary>
		/// Stores ABO_PosiFld as the table name, spelled as in both statements of Insert.
		/// </summary>
		public Abo_posifld( IDatabase pDatabase ) : base( pDatabase )
		{
			m_TableName = "ABO_PosiFld";
		}

		/// <summary>
		/// Insert never adds this parameter, because FldID comes from the database and is read back
		/// afterwards.
		/// </summary>
		public	OleDbParameter	Parameter__FldID()
		{
			OleDbParameter param = new OleDbParameter( "FldID", OleDbType.Integer, 10 );
			param.Value = Fldid;

			return param;
		}
		public	OleDbParameter	Parameter__ID()
		{
			OleDbParameter param = new OleDbParameter( "ID", OleDbType.SmallInt, 5 );
			param.Value = Id;

			return param;
		}
		public	OleDbParameter	Parameter__DbFldname()
		{
			OleDbParameter param = new OleDbParameter( "DbFldname", OleDbType.VarChar, 20 );
			if( Dbfldname == null ) param.Value = System.DBNull.Value;
			else param.Value = Dbfldname;

			return param;
		}
		public	OleDbParameter	Parameter__SpTitel()
		{
			OleDbParameter param = new OleDbParameter( "SpTitel", OleDbType.VarChar, 20 );
			if( Sptitel == null ) param.Value = System.DBNull.Value;
			else param.Value = Sptitel;

			return param;
		}
		public	OleDbParameter	Parameter__DfltBreite()
		{
			OleDbParameter param = new OleDbParameter( "DfltBreite", OleDbType.SmallInt, 5 );
			param.Value = Dfltbreite;

			return param;
		}
		public	OleDbParameter	Parameter__FldTyp()
		{
			OleDbParameter param = new OleDbParameter( "FldTyp", OleDbType.VarChar, 10 );
			if( Fldtyp == null ) param.Value = System.DBNull.Value;
			else param.Value = Fldtyp;

			return param;
		}
		public	OleDbParameter	Parameter__Color()
		{
			OleDbParameter param = new OleDbParameter( "Color", OleDbType.Integer, 10 );
			param.Value = Color;

			return param;
		}
		public	OleDbParameter	Parameter__DispFormat()
		{
			OleDbParameter param = new OleDbParameter( "DispFormat", OleDbType.VarChar, 10 );
			if( Dispformat == null ) param.Value = System.DBNull.Value;
			else param.Value = Dispformat;

			return param;
		}
		public	OleDbParameter	Parameter__ReadOnly()
		{
			OleDbParameter param = new OleDbParameter( "ReadOnly", OleDbType.Boolean, 1 );
			param.Value = Readonly;

			return param;
		}
		public	OleDbParameter	Parameter__Visible()
		{
			OleDbParameter param = new OleDbParameter( "Visible", OleDbType.Boolean, 1 );
			param.Value = Visible;

			return param;
		}
		public	OleDbParameter	Parameter__Button()
		{
			OleDbParameter param = new OleDbParameter( "Button", OleDbType.Boolean, 1 );
			param.Value = Button;

			return param;
		}
		public	OleDbParameter	Parameter__PickList()
		{
			OleDbParameter param = new OleDbParameter( "PickList", OleDbType.Boolean, 1 );
			param.Value = Picklist;

			return param;
		}
		public	OleDbParameter	Parameter__Standard()
		{
			OleDbParameter param = new OleDbParameter( "Standard", OleDbType.Boolean, 1 );
			param.Value = Standard;

			return param;
		}
		public	OleDbParameter	Parameter__OnChange()
		{
			OleDbParameter param = new OleDbParameter( "OnChange", OleDbType.VarChar, 20 );
			if( Onchange == null ) param.Value = System.DBNull.Value;
			else param.Value = Onchange;

			return param;
		}
		public	OleDbParameter	Parameter__OnClick()
		{
			OleDbParameter param = new OleDbParameter( "OnClick", OleDbType.VarChar, 20 );
			if( Onclick == null ) param.Value = System.DBNull.Value;
			else param.Value = Onclick;

			return param;
		}
		public	OleDbParameter	Parameter__Markiert()
		{
			OleDbParameter param = new OleDbParameter( "Markiert", OleDbType.VarChar, 1 );
			if( Markiert == null ) param.Value = System.DBNull.Value;
			else param.Value = Markiert;

			return param;
		}

		public void Insert( OleDbConnection conn )
		{
			using( OleDbCommand cmd = conn.CreateCommand() )
			{
				// FldID is left out of the column list so that the database assigns it. The
				// fifteen Add calls follow the bracketed columns in order because OLE DB binds ?
				// placeholders by position.
				cmd.CommandText = string.Format( "INSERT INTO ABO_PosiFld ([ID], [DbFldname], [SpTitel], [DfltBreite], [FldTyp], [Color], [DispFormat], [ReadOnly], [Visible], [Button], [PickList], [Standard], [OnChange], [OnClick], [Markiert]) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)" );
				cmd.Parameters.Add( Parameter__ID() );
				cmd.Parameters.Add( Parameter__DbFldname() );
				cmd.Parameters.Add( Parameter__SpTitel() );
				cmd.Parameters.Add( Parameter__DfltBreite() );
				cmd.Parameters.Add( Parameter__FldTyp() );
				cmd.Parameters.Add( Parameter__Color() );
				cmd.Parameters.Add( Parameter__DispFormat() );
				cmd.Parameters.Add( Parameter__ReadOnly() );
				cmd.Parameters.Add( Parameter__Visible() );
				cmd.Parameters.Add( Parameter__Button() );
				cmd.Parameters.Add( Parameter__PickList() );
				cmd.Parameters.Add( Parameter__Standard() );
				cmd.Parameters.Add( Parameter__OnChange() );
				cmd.Parameters.Add( Parameter__OnClick() );
				cmd.Parameters.Add( Parameter__Markiert() );

				// all good ?

				if( cmd.ExecuteNonQuery() <= 0 )
					throw new Exception( "Cannot insert ABO_PosiFld " );

				// Runs only after the insert has affected a row, since a failed insert throws
				// first. The same command is reused with new text while the parameters added above
				// stay attached. The identity query text comes from the database object, and
				// Convert.ToInt32 turns the scalar into Fldid, giving 0 if the query returns null.
				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity( "ABO_PosiFld" );
				Fldid = Convert.ToInt32( cmd.ExecuteScalar() );
			}
		}

		/// <summary>
		/// Reads FldID as well, so a record loaded from the table carries its key without an
		/// Insert.
		/// </summary>
		public override void ReadData( DbDataReader reader )
		{

			Fldid = ReadInt32( reader, "FldID" );
			Id = ReadInt16( reader, "ID" );
			Dbfldname = ReadString( reader, "DbFldname" );
			Sptitel = ReadString( reader, "SpTitel" );
			Dfltbreite = ReadInt16( reader, "DfltBreite" );
			Fldtyp = ReadString( reader, "FldTyp" );
			Color = ReadInt32( reader, "Color" );
			Dispformat = ReadString( reader, "DispFormat" );
			Readonly = ReadBoolean( reader, "ReadOnly" );
			Visible = ReadBoolean( reader, "Visible" );
			Button = ReadBoolean( reader, "Button" );
			Picklist = ReadBoolean( reader, "PickList" );
			Standard = ReadBoolean( reader, "Standard" );
			Onchange = ReadString( reader, "OnChange" );
			Onclick = ReadString( reader, "OnClick" );
			Markiert = ReadString( reader, "Markiert" );

		}
		
	}
}
