/*
 * Maps a Post row onto fields: an ID, the place name Ort, PLZ, Kanton, Land and two
 * dialling-prefix columns. Every text column is a VarChar, and each builder sends a null field as
 * SQL NULL. Insert binds the six text columns in order into a positional INSERT, then reads the
 * generated identity into Id. ReadData fills the fields back from a reader row by column name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Post : DataRecord
	{
		public Int32 Id;
		public String Ort;
		/// <summary>
		/// The field names are capitalised differently from the columns (Plz maps to PLZ,
		/// Telvorwahl to TelVorwahl). The string literals in the builders, the SQL and ReadData are
		/// what must match the table.
		/// </summary>
		public String Plz;
		public String Kanton;
		public String Land;
		public String Telvorwahl;
		public String Landesvorwahl;

		public Post(IDatabase pDatabase) : base(pDatabase)
		{
			this.m_TableName = "Post";
		}

		public OleDbParameter Parameter__ID()
		{
			return new OleDbParameter("ID", OleDbType.Integer, 4, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, this.Id);
		}

		public OleDbParameter Parameter__Ort()
		{
			OleDbParameter parameter = new OleDbParameter("Ort", OleDbType.VarChar, 40, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Ort == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Ort;
			return parameter;
		}

		/// <summary>
		/// The method and parameter name use the column spelling PLZ, while the value comes from
		/// the field Plz.
		/// </summary>
		public OleDbParameter Parameter__PLZ()
		{
			OleDbParameter parameter = new OleDbParameter("PLZ", OleDbType.VarChar, 10, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Plz == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Plz;
			return parameter;
		}

		public OleDbParameter Parameter__Kanton()
		{
			// Kanton is declared at size 2 and Land at size 3, much narrower than Ort at 40. Both
			// dialling prefixes are declared at size 8.
			OleDbParameter parameter = new OleDbParameter("Kanton", OleDbType.VarChar, 2, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Kanton == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Kanton;
			return parameter;
		}

		public OleDbParameter Parameter__Land()
		{
			OleDbParameter parameter = new OleDbParameter("Land", OleDbType.VarChar, 3, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Land == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Land;
			return parameter;
		}

		public OleDbParameter Parameter__TelVorwahl()
		{
			OleDbParameter parameter = new OleDbParameter("TelVorwahl", OleDbType.VarChar, 8, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Telvorwahl == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Telvorwahl;
			return parameter;
		}

		public OleDbParameter Parameter__LandesVorwahl()
		{
			OleDbParameter parameter = new OleDbParameter("LandesVorwahl", OleDbType.VarChar, 8, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Landesvorwahl == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Landesvorwahl;
			return parameter;
		}

		/// <summary>
		/// Needs an open connection. Throws if no row is written; otherwise Id ends up holding the
		/// key the database assigned.
		/// </summary>
		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText= "INSERT INTO Post ";
			cmd.CommandText += "(Ort, PLZ, Kanton, Land, TelVorwahl, LandesVorwahl) VALUES (?, ?, ?, ?, ?, ?)";

// These six Add calls fill the six '?' placeholders by position, so their order must mirror the
// column list: Ort is first and LandesVorwahl is sixth.
cmd.Parameters.Add(this.Parameter__Ort());
cmd.Parameters.Add(this.Parameter__PLZ());
cmd.Parameters.Add(this.Parameter__Kanton());
cmd.Parameters.Add(this.Parameter__Land());
cmd.Parameters.Add(this.Parameter__TelVorwahl());
cmd.Parameters.Add(this.Parameter__LandesVorwahl());

				if (cmd.ExecuteNonQuery() <= 0)
					throw new Exception("Cannot insert Post ");

				// The identity query comes from m_pDatabase for the table name "Post". It runs on
				// the same command only after the insert reported at least one row.
				cmd.CommandText = this.m_pDatabase.GetCommand__ReadIdentity("Post");
				this.Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		public override void ReadData(DbDataReader reader)
		{
			// ID is read through the static ReadInt32 helper called via the Positext class name.
			// The remaining columns are read with the inherited ReadString, using the column-name
			// spelling.
			this.Id = Positext.ReadInt32(reader,"ID");
			this.Ort = base.ReadString(reader,"Ort");
			this.Plz = base.ReadString(reader,"PLZ");
			this.Kanton = base.ReadString(reader,"Kanton");
			this.Land = base.ReadString(reader,"Land");
			this.Telvorwahl = base.ReadString(reader,"TelVorwahl");
			this.Landesvorwahl = base.ReadString(reader,"LandesVorwahl");
		}
	}
}
