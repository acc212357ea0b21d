/*
 * Represents one PrintDef row with an autonumber ID, an Idx, a Name and a copy count. ReadData
 * fills the fields from a reader row. Insert writes Idx, Name and AnzahlKopien, then puts the
 * database's identity query into the same command and stores the result in Id.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Printdef : DataRecord
	{
public int Id;
/// <summary> Label: 'Index' </summary>
public int Idx;
/// <summary> Label: 'Name des Dokuments' </summary>
public string Name;
/// <summary> Label: 'Anz. Kopien' </summary>
public int Anzahlkopien;

		public Printdef(IDatabase pDatabase)
		:	base(pDatabase)
		{
m_TableName = "PrintDef";
		}

		public OleDbParameter Parameter__ID()
		{ 
			return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = this.Id };
		}

		public OleDbParameter Parameter__Idx()
		{ 
			return new OleDbParameter("Idx", OleDbType.Integer, 4) { Value = this.Idx };
		}

		/// <summary>
		/// A null Name is sent as DBNull.Value, which ADO.NET uses for SQL NULL. Otherwise the
		/// string goes into a VarChar parameter declared with size 30.
		/// </summary>
		public OleDbParameter Parameter__Name()
		{ 
			OleDbParameter parameter = new OleDbParameter("Name", OleDbType.VarChar, 30);
			if (this.Name == null)
			{ 
				parameter.Value = DBNull.Value;
			}
			else
			{
				parameter.Value = this.Name;
			}
			return parameter;
		}

		public OleDbParameter Parameter__AnzahlKopien()
		{ 
			return new OleDbParameter("AnzahlKopien", OleDbType.Integer, 4) { Value = this.Anzahlkopien };
		}



		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = string.Format(
@"INSERT INTO PrintDef (Idx, Name, AnzahlKopien)
  VALUES (?, ?, ?)");
				
				cmd.Parameters.Add(Parameter__Idx());
				cmd.Parameters.Add(Parameter__Name());
				cmd.Parameters.Add(Parameter__AnzahlKopien());

				if (cmd.ExecuteNonQuery() <= 0)
				{
					throw new Exception("Cannot insert PrintDef ");
				}

				// ID is autonumber

				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("PrintDef");
				// ExecuteScalar returns the new identity as an object, and Convert.ToInt32 turns
				// it into the int Id, so after Insert the record carries its database key.
				Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		public override void ReadData(DbDataReader reader)
		{
Id = ReadInt32(reader, "ID");
Idx = ReadInt32(reader, "Idx");
Name = ReadString(reader, "Name");
Anzahlkopien = ReadInt32(reader, "AnzahlKopien");
		}
	}
}
