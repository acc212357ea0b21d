/*
 * Maps one row of the Vorgang table to a class with public fields, each column having a method
 * that builds a typed OleDbParameter from its field. Insert adds twenty-one of these parameters,
 * everything except ID, to a positional INSERT command. If at least one row is affected, it runs
 * the identity query from the database object on the same command and stores the result in Id.
 * ReadData fills every field from the current reader row by column name. Strings pass through
 * null-to-DBNull handling, integers go as 4-byte Integer parameters and flags go as Boolean
 * parameters.
 */
using System;
using TorroVel.Data;
using System.Data.Common;
using System.Data.OleDb;

namespace Belvara.Auftrag.MandantData
{
	public class Vorgang : DataRecord
	{
		public Int32 Id;
		public Int32 Vorgangsnr;
		/// <summary>
		/// The field carries a leading underscore because C# does not allow a member to share its
		/// enclosing type's name, Vorgang. It still maps to the Vorgang column.
		/// </summary>
		public string _Vorgang;
		public string Doktyp;
		public Int32 Sortid;
		/// <summary>
		/// Print1 to Print3 each have a Nr and a PrintDef field, while Print4 has only a PrintDef.
		/// The page-setting fields below exist only for Print1 and Print2.
		/// </summary>
		public Int32 Print1nr;
		public Int32 Print1printdef;
		public Int32 Print2nr;
		public Int32 Print2printdef;
		public Int32 Print3nr;
		public Int32 Print3printdef;
		/// <summary>
		/// Print1 and Print2 each have an AllPages flag plus FollowPage, LastPage and SinglePage
		/// integers, and UsePrint1Default and UsePrint2Default are separate flags. All of them are
		/// stored and read as they stand, with nothing here relating one to another.
		/// </summary>
		public bool Print1allpages;
		public Int32 Print1followpage;
		public Int32 Print1lastpage;
		public Int32 Print1singlepage;
		public bool Print2allpages;
		public Int32 Print2followpage;
		public Int32 Print2lastpage;
		public Int32 Print2singlepage;
		public bool Useprint1default;
		public bool Useprint2default;
		public Int32 Print4printdef;

		public Vorgang(IDatabase pDatabase)
			: base(pDatabase)
		{
			// The base class's m_TableName is set here, so every instance refers to the Vorgang
			// table.
			m_TableName = "Vorgang";
		}
		public OleDbParameter Parameter__ID()
		{
			return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = Id };
		}
		public OleDbParameter Parameter__VorgangsNr()
		{
			return new OleDbParameter("VorgangsNr", OleDbType.Integer, 4) { Value = Vorgangsnr };
		}
		public OleDbParameter Parameter__Vorgang()
		{
			OleDbParameter p =new OleDbParameter("Vorgang", OleDbType.VarChar, 51);
			// A null name becomes DBNull.Value, so the column gets SQL NULL instead of an unset
			// parameter, and DokTyp follows the same rule.
			if(_Vorgang==null)
				p.Value = DBNull.Value;
			else
				p.Value = _Vorgang;
			return(p);
		}
		public OleDbParameter Parameter__DokTyp()
		{
			OleDbParameter p =new OleDbParameter("DokTyp", OleDbType.VarChar, 51);
			if(Doktyp==null)
				p.Value = DBNull.Value;
			else
				p.Value = Doktyp;
			return(p);
		}
		public OleDbParameter Parameter__SortID()
		{
			return new OleDbParameter("SortID", OleDbType.Integer, 4) { Value = Sortid };
		}
		public OleDbParameter Parameter__Print1Nr()
		{
			return new OleDbParameter("Print1Nr", OleDbType.Integer, 4) { Value = Print1nr };
		}
		public OleDbParameter Parameter__Print1PrintDef()
		{
			return new OleDbParameter("Print1PrintDef", OleDbType.Integer, 4) { Value = Print1printdef };
		}
		public OleDbParameter Parameter__Print2Nr()
		{
			return new OleDbParameter("Print2Nr", OleDbType.Integer, 4) { Value = Print2nr };
		}
		public OleDbParameter Parameter__Print2PrintDef()
		{
			return new OleDbParameter("Print2PrintDef", OleDbType.Integer, 4) { Value = Print2printdef };
		}
		public OleDbParameter Parameter__Print3Nr()
		{
			return new OleDbParameter("Print3Nr", OleDbType.Integer, 4) { Value = Print3nr };
		}
		public OleDbParameter Parameter__Print3PrintDef()
		{
			return new OleDbParameter("Print3PrintDef", OleDbType.Integer, 4) { Value = Print3printdef };
		}
		public OleDbParameter Parameter__Print1AllPages()
		{
			// Boolean flags are sent as OleDbType.Boolean with size 1, and ReadData reads them
			// back with ReadBoolean.
			return new OleDbParameter("Print1AllPages", OleDbType.Boolean, 1) { Value = Print1allpages };
		}
		public OleDbParameter Parameter__Print1FollowPage()
		{
			return new OleDbParameter("Print1FollowPage", OleDbType.Integer, 4) { Value = Print1followpage };
		}
		public OleDbParameter Parameter__Print1LastPage()
		{
			return new OleDbParameter("Print1LastPage", OleDbType.Integer, 4) { Value = Print1lastpage };
		}
		public OleDbParameter Parameter__Print1SinglePage()
		{
			return new OleDbParameter("Print1SinglePage", OleDbType.Integer, 4) { Value = Print1singlepage };
		}
		public OleDbParameter Parameter__Print2AllPages()
		{
			return new OleDbParameter("Print2AllPages", OleDbType.Boolean, 1) { Value = Print2allpages };
		}
		public OleDbParameter Parameter__Print2FollowPage()
		{
			return new OleDbParameter("Print2FollowPage", OleDbType.Integer, 4) { Value = Print2followpage };
		}
		public OleDbParameter Parameter__Print2LastPage()
		{
			return new OleDbParameter("Print2LastPage", OleDbType.Integer, 4) { Value = Print2lastpage };
		}
		public OleDbParameter Parameter__Print2SinglePage()
		{
			return new OleDbParameter("Print2SinglePage", OleDbType.Integer, 4) { Value = Print2singlepage };
		}
		public OleDbParameter Parameter__UsePrint1Default()
		{
			return new OleDbParameter("UsePrint1Default", OleDbType.Boolean, 1) { Value = Useprint1default };
		}
		public OleDbParameter Parameter__UsePrint2Default()
		{
			return new OleDbParameter("UsePrint2Default", OleDbType.Boolean, 1) { Value = Useprint2default };
		}
		public OleDbParameter Parameter__Print4PrintDef()
		{
			return new OleDbParameter("Print4PrintDef", OleDbType.Integer, 4) { Value = Print4printdef };
		}

		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				// OLE DB matches ? placeholders by position, so the twenty-one Add calls must
				// follow this column order exactly. For example, inserting a column into the list
				// without moving its Add call would shift every later value into the wrong column.
				cmd.CommandText = string.Format("INSERT INTO Vorgang (VorgangsNr, Vorgang, DokTyp, SortID, Print1Nr, Print1PrintDef, Print2Nr, Print2PrintDef, Print3Nr, Print3PrintDef, Print1AllPages, Print1FollowPage, Print1LastPage, Print1SinglePage, Print2AllPages, Print2FollowPage, Print2LastPage, Print2SinglePage, UsePrint1Default, UsePrint2Default, Print4PrintDef) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
				cmd.Parameters.Add(Parameter__VorgangsNr());
				cmd.Parameters.Add(Parameter__Vorgang());
				cmd.Parameters.Add(Parameter__DokTyp());
				cmd.Parameters.Add(Parameter__SortID());
				cmd.Parameters.Add(Parameter__Print1Nr());
				cmd.Parameters.Add(Parameter__Print1PrintDef());
				cmd.Parameters.Add(Parameter__Print2Nr());
				cmd.Parameters.Add(Parameter__Print2PrintDef());
				cmd.Parameters.Add(Parameter__Print3Nr());
				cmd.Parameters.Add(Parameter__Print3PrintDef());
				cmd.Parameters.Add(Parameter__Print1AllPages());
				cmd.Parameters.Add(Parameter__Print1FollowPage());
				cmd.Parameters.Add(Parameter__Print1LastPage());
				cmd.Parameters.Add(Parameter__Print1SinglePage());
				cmd.Parameters.Add(Parameter__Print2AllPages());
				cmd.Parameters.Add(Parameter__Print2FollowPage());
				cmd.Parameters.Add(Parameter__Print2LastPage());
				cmd.Parameters.Add(Parameter__Print2SinglePage());
				cmd.Parameters.Add(Parameter__UsePrint1Default());
				cmd.Parameters.Add(Parameter__UsePrint2Default());
				cmd.Parameters.Add(Parameter__Print4PrintDef());
				// If no row was affected, a plain Exception is thrown and Id keeps whatever value
				// it had before.
				int rc = cmd.ExecuteNonQuery();
				if (rc <= 0)
				{
					throw new Exception("Cannot insert Vorgang ");
				}
				// Only after a successful insert is the command text replaced with the identity
				// query, and its scalar result is converted to Int32 and stored in Id.
				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("Vorgang");
				Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		/// <summary>
		/// The reader must be on a row whose result contains every column named below, including
		/// all twenty-two Vorgang columns.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
			Id = DataRecord.ReadInt32(reader, "ID");
			Vorgangsnr = DataRecord.ReadInt32(reader, "VorgangsNr");
			_Vorgang = ReadString(reader, "Vorgang");
			Doktyp = ReadString(reader, "DokTyp");
			Sortid = DataRecord.ReadInt32(reader, "SortID");
			Print1nr = DataRecord.ReadInt32(reader, "Print1Nr");
			Print1printdef = DataRecord.ReadInt32(reader, "Print1PrintDef");
			Print2nr = DataRecord.ReadInt32(reader, "Print2Nr");
			Print2printdef = DataRecord.ReadInt32(reader, "Print2PrintDef");
			Print3nr = DataRecord.ReadInt32(reader, "Print3Nr");
			Print3printdef = DataRecord.ReadInt32(reader, "Print3PrintDef");
			// The four flag columns are read with ReadBoolean, matching the Boolean parameters
			// used when inserting.
			Print1allpages = DataRecord.ReadBoolean(reader, "Print1AllPages");
			Print1followpage = DataRecord.ReadInt32(reader, "Print1FollowPage");
			Print1lastpage = DataRecord.ReadInt32(reader, "Print1LastPage");
			Print1singlepage = DataRecord.ReadInt32(reader, "Print1SinglePage");
			Print2allpages = DataRecord.ReadBoolean(reader, "Print2AllPages");
			Print2followpage = DataRecord.ReadInt32(reader, "Print2FollowPage");
			Print2lastpage = DataRecord.ReadInt32(reader, "Print2LastPage");
			Print2singlepage = DataRecord.ReadInt32(reader, "Print2SinglePage");
			Useprint1default = DataRecord.ReadBoolean(reader, "UsePrint1Default");
			Useprint2default = DataRecord.ReadBoolean(reader, "UsePrint2Default");
			Print4printdef = DataRecord.ReadInt32(reader, "Print4PrintDef");
		}
	}
}
