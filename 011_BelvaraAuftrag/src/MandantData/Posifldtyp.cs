/*
 * Maps one PosiFldTyp row onto public fields of a DataRecord subclass: an integer ID, thirty text
 * columns Typ0 to Typ29 declared at size 10, and a Dummy column declared at size 1. Each
 * Parameter__ method turns one field into an OleDb input parameter and sends a null string as SQL
 * NULL. Insert chains those builders, in column order, into one positional INSERT. It then reuses
 * the same command to read the generated identity back into Id. ReadData goes the other way and
 * copies the current reader row back into the fields by column name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// The fields are public and nothing checks them when they are set. Their values are only read
	/// when a Parameter__ builder runs, so callers fill them before calling Insert.
	/// </summary>
	public class Posifldtyp : DataRecord
	{
		/// <summary>
		/// This is the identity key. It is not in the INSERT column list and is only set from the
		/// database: by Insert after the row is written, or by ReadData.
		/// </summary>
		public Int32 Id;
		/// <summary>
		/// Typ0 through Typ29 each map to the column of the same name. A null field is sent as SQL
		/// NULL, and an empty string is sent as an empty value, not as NULL.
		/// </summary>
		public String Typ0;
		public String Typ1;
		public String Typ2;
		public String Typ3;
		public String Typ4;
		public String Typ5;
		public String Typ6;
		public String Typ7;
		public String Typ8;
		public String Typ9;
		public String Typ10;
		public String Typ11;
		public String Typ12;
		public String Typ13;
		public String Typ14;
		public String Typ15;
		public String Typ16;
		public String Typ17;
		public String Typ18;
		public String Typ19;
		public String Typ20;
		public String Typ21;
		public String Typ22;
		public String Typ23;
		public String Typ24;
		public String Typ25;
		public String Typ26;
		public String Typ27;
		public String Typ28;
		public String Typ29;
		/// <summary>
		/// Dummy goes last in the INSERT column list and is declared at size 1, unlike the Typ
		/// columns.
		/// </summary>
		public String Dummy;

		/// <summary>
		/// Stores the table name in the inherited m_TableName. The INSERT text and the identity
		/// lookup in Insert spell the same name out again, so renaming the table means changing all
		/// three places.
		/// </summary>
		public Posifldtyp(IDatabase pDatabase) : base(pDatabase)
		{
			this.m_TableName = "PosiFldTyp";
		}

		/// <summary>
		/// Id is a value type and cannot be null, so there is no DBNull branch here. Insert does
		/// not bind this parameter, because the key is assigned by the database.
		/// </summary>
		public OleDbParameter Parameter__ID()
		{
			return new OleDbParameter("ID", OleDbType.Integer, 4, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, this.Id);
		}

		public OleDbParameter Parameter__Typ0()
		{
			// The parameter is built with a null value and filled just below. A null string
			// becomes DBNull.Value, which is the form ADO.NET needs in order to send SQL NULL.
			OleDbParameter parameter = new OleDbParameter("Typ0", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ0 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ0;
			return parameter;
		}

		public OleDbParameter Parameter__Typ1()
		{
			OleDbParameter parameter = new OleDbParameter("Typ1", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ1 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ1;
			return parameter;
		}

		public OleDbParameter Parameter__Typ2()
		{
			OleDbParameter parameter = new OleDbParameter("Typ2", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ2 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ2;
			return parameter;
		}

		public OleDbParameter Parameter__Typ3()
		{
			OleDbParameter parameter = new OleDbParameter("Typ3", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ3 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ3;
			return parameter;
		}

		public OleDbParameter Parameter__Typ4()
		{
			OleDbParameter parameter = new OleDbParameter("Typ4", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ4 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ4;
			return parameter;
		}

		public OleDbParameter Parameter__Typ5()
		{
			OleDbParameter parameter = new OleDbParameter("Typ5", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ5 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ5;
			return parameter;
		}

		public OleDbParameter Parameter__Typ6()
		{
			OleDbParameter parameter = new OleDbParameter("Typ6", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ6 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ6;
			return parameter;
		}

		public OleDbParameter Parameter__Typ7()
		{
			OleDbParameter parameter = new OleDbParameter("Typ7", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ7 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ7;
			return parameter;
		}

		public OleDbParameter Parameter__Typ8()
		{
			OleDbParameter parameter = new OleDbParameter("Typ8", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ8 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ8;
			return parameter;
		}

		public OleDbParameter Parameter__Typ9()
		{
			OleDbParameter parameter = new OleDbParameter("Typ9", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ9 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ9;
			return parameter;
		}

		/// <summary>
		/// From Typ10 on, the parameter names have two digits. Type, size and null handling stay
		/// the same as for Typ0 to Typ9.
		/// </summary>
		public OleDbParameter Parameter__Typ10()
		{
			OleDbParameter parameter = new OleDbParameter("Typ10", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ10 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ10;
			return parameter;
		}

		public OleDbParameter Parameter__Typ11()
		{
			OleDbParameter parameter = new OleDbParameter("Typ11", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ11 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ11;
			return parameter;
		}

		public OleDbParameter Parameter__Typ12()
		{
			OleDbParameter parameter = new OleDbParameter("Typ12", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ12 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ12;
			return parameter;
		}

		public OleDbParameter Parameter__Typ13()
		{
			OleDbParameter parameter = new OleDbParameter("Typ13", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ13 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ13;
			return parameter;
		}

		public OleDbParameter Parameter__Typ14()
		{
			OleDbParameter parameter = new OleDbParameter("Typ14", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ14 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ14;
			return parameter;
		}

		/// <summary>
		/// Insert adds this as its 16th parameter, so it fills the 16th '?' in the VALUES list;
		/// Typ0 fills the first.
		/// </summary>
		public OleDbParameter Parameter__Typ15()
		{
			OleDbParameter parameter = new OleDbParameter("Typ15", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ15 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ15;
			return parameter;
		}

		public OleDbParameter Parameter__Typ16()
		{
			OleDbParameter parameter = new OleDbParameter("Typ16", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ16 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ16;
			return parameter;
		}

		public OleDbParameter Parameter__Typ17()
		{
			OleDbParameter parameter = new OleDbParameter("Typ17", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ17 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ17;
			return parameter;
		}

		public OleDbParameter Parameter__Typ18()
		{
			OleDbParameter parameter = new OleDbParameter("Typ18", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ18 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ18;
			return parameter;
		}

		public OleDbParameter Parameter__Typ19()
		{
			OleDbParameter parameter = new OleDbParameter("Typ19", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ19 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ19;
			return parameter;
		}

		public OleDbParameter Parameter__Typ20()
		{
			OleDbParameter parameter = new OleDbParameter("Typ20", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ20 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ20;
			return parameter;
		}

		public OleDbParameter Parameter__Typ21()
		{
			OleDbParameter parameter = new OleDbParameter("Typ21", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ21 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ21;
			return parameter;
		}

		public OleDbParameter Parameter__Typ22()
		{
			OleDbParameter parameter = new OleDbParameter("Typ22", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ22 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ22;
			return parameter;
		}

		public OleDbParameter Parameter__Typ23()
		{
			OleDbParameter parameter = new OleDbParameter("Typ23", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ23 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ23;
			return parameter;
		}

		public OleDbParameter Parameter__Typ24()
		{
			OleDbParameter parameter = new OleDbParameter("Typ24", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ24 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ24;
			return parameter;
		}

		public OleDbParameter Parameter__Typ25()
		{
			OleDbParameter parameter = new OleDbParameter("Typ25", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ25 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ25;
			return parameter;
		}

		public OleDbParameter Parameter__Typ26()
		{
			OleDbParameter parameter = new OleDbParameter("Typ26", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ26 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ26;
			return parameter;
		}

		public OleDbParameter Parameter__Typ27()
		{
			OleDbParameter parameter = new OleDbParameter("Typ27", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ27 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ27;
			return parameter;
		}

		public OleDbParameter Parameter__Typ28()
		{
			OleDbParameter parameter = new OleDbParameter("Typ28", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ28 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ28;
			return parameter;
		}

		/// <summary>
		/// This is the last Typ builder. Typ29 fills the 30th placeholder, which leaves the 31st
		/// for Dummy.
		/// </summary>
		public OleDbParameter Parameter__Typ29()
		{
			OleDbParameter parameter = new OleDbParameter("Typ29", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Typ29 == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Typ29;
			return parameter;
		}

		public OleDbParameter Parameter__Dummy()
		{
			// Uses the same null-to-DBNull rule as the Typ builders, but with a declared size of 1
			// instead of 10.
			OleDbParameter parameter = new OleDbParameter("Dummy", OleDbType.VarChar, 1, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Dummy == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Dummy;
			return parameter;
		}

		/// <summary>
		/// Needs an open connection. It writes one row and then sets Id to the key the database
		/// produced, so the object can be referred to afterwards.
		/// </summary>
		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				// The table name and the column list are concatenated into a single INSERT with 31
				// '?' placeholders. The ID column is left out.
				cmd.CommandText= "INSERT INTO PosiFldTyp ";
			cmd.CommandText += "(Typ0, Typ1, Typ2, Typ3, Typ4, Typ5, Typ6, Typ7, Typ8, Typ9, Typ10, Typ11, Typ12, Typ13, Typ14, Typ15, Typ16, Typ17, Typ18, Typ19, Typ20, Typ21, Typ22, Typ23, Typ24, Typ25, Typ26, Typ27, Typ28, Typ29, Dummy) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

// OleDb text commands bind '?' placeholders by position, not by parameter name. These Add calls
// must therefore keep exactly the order of the column list above; swapping two lines would store
// each value in the other's column.
cmd.Parameters.Add(this.Parameter__Typ0());
cmd.Parameters.Add(this.Parameter__Typ1());
cmd.Parameters.Add(this.Parameter__Typ2());
cmd.Parameters.Add(this.Parameter__Typ3());
cmd.Parameters.Add(this.Parameter__Typ4());
cmd.Parameters.Add(this.Parameter__Typ5());
cmd.Parameters.Add(this.Parameter__Typ6());
cmd.Parameters.Add(this.Parameter__Typ7());
cmd.Parameters.Add(this.Parameter__Typ8());
cmd.Parameters.Add(this.Parameter__Typ9());
cmd.Parameters.Add(this.Parameter__Typ10());
cmd.Parameters.Add(this.Parameter__Typ11());
cmd.Parameters.Add(this.Parameter__Typ12());
cmd.Parameters.Add(this.Parameter__Typ13());
cmd.Parameters.Add(this.Parameter__Typ14());
cmd.Parameters.Add(this.Parameter__Typ15());
cmd.Parameters.Add(this.Parameter__Typ16());
cmd.Parameters.Add(this.Parameter__Typ17());
cmd.Parameters.Add(this.Parameter__Typ18());
cmd.Parameters.Add(this.Parameter__Typ19());
cmd.Parameters.Add(this.Parameter__Typ20());
cmd.Parameters.Add(this.Parameter__Typ21());
cmd.Parameters.Add(this.Parameter__Typ22());
cmd.Parameters.Add(this.Parameter__Typ23());
cmd.Parameters.Add(this.Parameter__Typ24());
cmd.Parameters.Add(this.Parameter__Typ25());
cmd.Parameters.Add(this.Parameter__Typ26());
cmd.Parameters.Add(this.Parameter__Typ27());
cmd.Parameters.Add(this.Parameter__Typ28());
cmd.Parameters.Add(this.Parameter__Typ29());
// Dummy is added last, matching its last place in the column list. That gives 31 Add calls for the
// 31 placeholders.
cmd.Parameters.Add(this.Parameter__Dummy());

				// ExecuteNonQuery returns the number of affected rows. Zero or less is treated as
				// failure and throws before any identity is read.
				if (cmd.ExecuteNonQuery() <= 0)
					throw new Exception("Cannot insert PosiFldTyp ");

				// The same command object, and so the same connection, is reused with the identity
				// query that m_pDatabase builds for this table name.
				cmd.CommandText = this.m_pDatabase.GetCommand__ReadIdentity("PosiFldTyp");
				// Convert.ToInt32 accepts whatever numeric type the scalar comes back as. A null
				// result would give 0.
				this.Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		/// <summary>
		/// Fills every field from the reader's current row, so the caller must already have moved
		/// the reader onto a row.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
			// ID is read through the static ReadInt32 helper, called via the Positext class name.
			// The text columns are read through the inherited ReadString. Each call passes the
			// column name, so the order of columns in the query does not matter here.
			this.Id = Positext.ReadInt32(reader,"ID");
			this.Typ0 = base.ReadString(reader,"Typ0");
			this.Typ1 = base.ReadString(reader,"Typ1");
			this.Typ2 = base.ReadString(reader,"Typ2");
			this.Typ3 = base.ReadString(reader,"Typ3");
			this.Typ4 = base.ReadString(reader,"Typ4");
			this.Typ5 = base.ReadString(reader,"Typ5");
			this.Typ6 = base.ReadString(reader,"Typ6");
			this.Typ7 = base.ReadString(reader,"Typ7");
			this.Typ8 = base.ReadString(reader,"Typ8");
			this.Typ9 = base.ReadString(reader,"Typ9");
			this.Typ10 = base.ReadString(reader,"Typ10");
			this.Typ11 = base.ReadString(reader,"Typ11");
			this.Typ12 = base.ReadString(reader,"Typ12");
			this.Typ13 = base.ReadString(reader,"Typ13");
			this.Typ14 = base.ReadString(reader,"Typ14");
			this.Typ15 = base.ReadString(reader,"Typ15");
			this.Typ16 = base.ReadString(reader,"Typ16");
			this.Typ17 = base.ReadString(reader,"Typ17");
			this.Typ18 = base.ReadString(reader,"Typ18");
			this.Typ19 = base.ReadString(reader,"Typ19");
			this.Typ20 = base.ReadString(reader,"Typ20");
			this.Typ21 = base.ReadString(reader,"Typ21");
			this.Typ22 = base.ReadString(reader,"Typ22");
			this.Typ23 = base.ReadString(reader,"Typ23");
			this.Typ24 = base.ReadString(reader,"Typ24");
			this.Typ25 = base.ReadString(reader,"Typ25");
			this.Typ26 = base.ReadString(reader,"Typ26");
			this.Typ27 = base.ReadString(reader,"Typ27");
			this.Typ28 = base.ReadString(reader,"Typ28");
			this.Typ29 = base.ReadString(reader,"Typ29");
			// Dummy is read the same way as the Typ columns, so every field of the record is
			// filled by this method.
			this.Dummy = base.ReadString(reader,"Dummy");
		}
	}
}
