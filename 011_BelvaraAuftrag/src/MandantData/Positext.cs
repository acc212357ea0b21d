/*
 * Maps a PosiText row onto fields, following the same pattern as the other record classes: an ID,
 * a Kürzel code declared at size 10, and a long Text. The Parameter__ builders turn these fields
 * into OleDb parameters. Insert writes the two text columns by position and reads the new identity
 * back into Id, and ReadData copies a reader row back into the fields.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Positext : DataRecord
	{
		public Int32 Id;
		public String Kürzel;
		public String Text;

		public Positext(IDatabase pDatabase) : base(pDatabase)
		{
			this.m_TableName = "PosiText";
		}

		public OleDbParameter Parameter__ID()
		{
			return new OleDbParameter("ID", OleDbType.Integer, 4, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, this.Id);
		}

		public OleDbParameter Parameter__Kürzel()
		{
			OleDbParameter parameter = new OleDbParameter("Kürzel", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Kürzel == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Kürzel;
			return parameter;
		}

		public OleDbParameter Parameter__Text()
		{
			// Text is declared as LongVarChar with size 65500, far wider than the VarChar columns.
			// A null Text is still sent as DBNull.Value.
			OleDbParameter parameter = new OleDbParameter("Text", OleDbType.LongVarChar, 65500, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Text == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Text;
			return parameter;
		}

		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText= "INSERT INTO PosiText ";
			cmd.CommandText += "(Kürzel, Text) VALUES (?, ?)";

// Must stay in the order (Kürzel, Text), because the two '?' placeholders bind by position.
cmd.Parameters.Add(this.Parameter__Kürzel());
cmd.Parameters.Add(this.Parameter__Text());

				if (cmd.ExecuteNonQuery() <= 0)
					throw new Exception("Cannot insert PosiText ");

				cmd.CommandText = this.m_pDatabase.GetCommand__ReadIdentity("PosiText");
				// Id holds the database-assigned key only after both the insert and this identity
				// read have succeeded.
				this.Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		public override void ReadData(DbDataReader reader)
		{
			this.Id = Positext.ReadInt32(reader,"ID");
			this.Kürzel = base.ReadString(reader,"Kürzel");
			this.Text = base.ReadString(reader,"Text");
		}
	}
}
