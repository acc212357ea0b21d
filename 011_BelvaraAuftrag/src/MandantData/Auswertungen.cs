/*
 * Holds one row of the Auswertungen table in public fields and moves it to and from an OleDb
 * connection. The Parameter__ methods each build one typed OleDbParameter from a field and map
 * null strings to DBNull. Insert adds eleven of them in the order of its placeholders, executes,
 * and stores the new key in Id using the identity query from the base class's database object.
 * ReadData copies each column of the reader's current row back into the matching field.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Auswertungen : DataRecord
	{
		/// <summary>
		/// Not part of Insert's column list; Insert reads it back after the row is written.
		/// </summary>
		public int		Id;
		public string		Typ;
		public string		Name;
		public string		Filename;
		public int		Idx;
		public int		Printdef;
		/// <summary>
		/// Both bool fields are sent as OleDbType.Boolean parameters of size 1 and are read back
		/// with ReadBoolean.
		/// </summary>
		public bool		Print1allpages;
		public int		Print1followpage;
		public int		Print1lastpage;
		public bool		Ablage;
		public int		Subtyp;
		public string		Filter;

		public Auswertungen(IDatabase pDatabase) : base(pDatabase)
		{
			m_TableName = "Auswertungen";
		}

		#region Parameter-Methods
		public OleDbParameter Parameter__ID() 
        {
			return (new OleDbParameter("ID", OleDbType.Integer, 4) {Value = Id});
		}
		public OleDbParameter Parameter__Typ() 
        {
			var p = new OleDbParameter("Typ", OleDbType.VarChar, 100);
			if (Typ == null)
				p.Value = DBNull.Value;
			else
				p.Value = Typ;
			return p;
		}
		public OleDbParameter Parameter__Name() 
        {
			var p = new OleDbParameter("Name", OleDbType.VarChar, 150);
			if (Name == null)
				p.Value = DBNull.Value;
			else
				p.Value = Name;
			return p;
		}
		public OleDbParameter Parameter__Filename() 
        {
			var p = new OleDbParameter("Filename", OleDbType.VarChar, 50);
			if (Filename == null)
				p.Value = DBNull.Value;
			else
				p.Value = Filename;
			return p;
		}
		public OleDbParameter Parameter__Idx() 
        {
			return (new OleDbParameter("Idx", OleDbType.Integer, 4) {Value = Idx});
		}
		public OleDbParameter Parameter__PrintDef() 
        {
			return (new OleDbParameter("PrintDef", OleDbType.Integer, 4) {Value = Printdef});
		}
		public OleDbParameter Parameter__Print1AllPages() 
        {
			return (new OleDbParameter("Print1AllPages", OleDbType.Boolean, 1) {Value = Print1allpages});
		}
		public OleDbParameter Parameter__Print1FollowPage() 
        {
			return (new OleDbParameter("Print1FollowPage", OleDbType.Integer, 4) {Value = Print1followpage});
		}
		public OleDbParameter Parameter__Print1LastPage() 
        {
			return (new OleDbParameter("Print1LastPage", OleDbType.Integer, 4) {Value = Print1lastpage});
		}
		public OleDbParameter Parameter__Ablage() 
        {
			return (new OleDbParameter("Ablage", OleDbType.Boolean, 1) {Value = Ablage});
		}
		public OleDbParameter Parameter__SubTyp() 
        {
			return (new OleDbParameter("SubTyp", OleDbType.Integer, 4) {Value = Subtyp});
		}
		public OleDbParameter Parameter__Filter() 
        {
			var p = new OleDbParameter("Filter", OleDbType.VarChar, 100);
			if (Filter == null)
				p.Value = DBNull.Value;
			else
				p.Value = Filter;
			return p;
		}
		#endregion

		/// <summary>
		/// Insert the current data.
		/// </summary>
		public void Insert(OleDbConnection conn)
		{
			using (var comm = conn.CreateCommand())
			{
				// OleDb fills the eleven '?' markers strictly in the order the parameters are
				// added, so adding, removing or reordering a column means changing this text and
				// the Add calls together; otherwise values land in the wrong columns or the
				// command fails.
				comm.CommandText = string.Format("INSERT INTO Auswertungen (Typ, Name, Filename, Idx, PrintDef, Print1AllPages, Print1FollowPage, Print1LastPage, Ablage, SubTyp, Filter) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
				comm.Parameters.Add(Parameter__Typ());
				comm.Parameters.Add(Parameter__Name());
				comm.Parameters.Add(Parameter__Filename());
				comm.Parameters.Add(Parameter__Idx());
				comm.Parameters.Add(Parameter__PrintDef());
				comm.Parameters.Add(Parameter__Print1AllPages());
				comm.Parameters.Add(Parameter__Print1FollowPage());
				comm.Parameters.Add(Parameter__Print1LastPage());
				comm.Parameters.Add(Parameter__Ablage());
				comm.Parameters.Add(Parameter__SubTyp());
				comm.Parameters.Add(Parameter__Filter());
				// When no row is affected, a generic Exception is thrown and Id is left unchanged.
				if (comm.ExecuteNonQuery() <= 0) 
					throw (new Exception("Cannot insert Auswertungen "));

				// Reuses the command on the same connection to read the key just created.
				comm.CommandText = m_pDatabase.GetCommand__ReadIdentity("Auswertungen");
				this.Id = Convert.ToInt32(comm.ExecuteScalar());
			}
		}

		/// <summary>
		/// Read the current data.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
			// Reads only the reader's current row; the caller must already have advanced it with
			// Read.
			Id = ReadInt32(reader, "ID");
			Typ = ReadString(reader, "Typ");
			Name = ReadString(reader, "Name");
			Filename = ReadString(reader, "Filename");
			Idx = ReadInt32(reader, "Idx");
			Printdef = ReadInt32(reader, "PrintDef");
			Print1allpages = ReadBoolean(reader, "Print1AllPages");
			Print1followpage = ReadInt32(reader, "Print1FollowPage");
			Print1lastpage = ReadInt32(reader, "Print1LastPage");
			Ablage = ReadBoolean(reader, "Ablage");
			Subtyp = ReadInt32(reader, "SubTyp");
			Filter = ReadString(reader, "Filter");
		}
	}
}
