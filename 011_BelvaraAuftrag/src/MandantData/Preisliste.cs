/*
 * Maps a Preisliste row onto fields: key PL_ID, a Bezeichnung, a currency code, a Kurs, three
 * flags and a validity range. Builders turn each field into an OleDb parameter. Text fields send
 * null as SQL NULL, and dates up to year 1800 are also sent as NULL. Insert binds all fields
 * except the key in column order, then reads the generated identity into Pl_id. ReadData restores
 * every field from a reader row through typed static read helpers.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Preisliste : DataRecord
	{
		/// <summary>
		/// This is the key. It is not inserted and is set only from the identity read in Insert or
		/// from the PL_ID column in ReadData.
		/// </summary>
		public Int32 Pl_id;
		public String Bezeichnung;
		public String Waehrung;
		/// <summary>
		/// Kurs is held as a Decimal here but is bound as a Double parameter when written.
		/// </summary>
		public Decimal Kurs;
		public Boolean Vorgabe;
		public Boolean Nichtrabatt;
		public Boolean Nichtveraendern;
		/// <summary>
		/// An unset DateTime has year 1. Both dates pass through the year-1800 check, so a
		/// never-assigned date is written as NULL.
		/// </summary>
		public DateTime Gueltigab;
		public DateTime Gueltigbis;

		public Preisliste(IDatabase pDatabase) : base(pDatabase)
		{
			this.m_TableName = "Preisliste";
		}

		public OleDbParameter Parameter__PL_ID()
		{
			return new OleDbParameter("PL_ID", OleDbType.Integer, 4, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, this.Pl_id);
		}

		public OleDbParameter Parameter__Bezeichnung()
		{
			OleDbParameter parameter = new OleDbParameter("Bezeichnung", OleDbType.VarChar, 60, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Bezeichnung == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Bezeichnung;
			return parameter;
		}

		public OleDbParameter Parameter__Waehrung()
		{
			OleDbParameter parameter = new OleDbParameter("Waehrung", OleDbType.VarChar, 5, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (this.Waehrung == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Waehrung;
			return parameter;
		}

		/// <summary>
		/// The Decimal is boxed into a parameter declared as OleDbType.Double with size 8, so the
		/// provider converts it on the way out.
		/// </summary>
		public OleDbParameter Parameter__Kurs()
		{
			return new OleDbParameter("Kurs", OleDbType.Double, 8, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, this.Kurs);
		}

		/// <summary>
		/// The three Boolean flags are value types and are always sent as true or false, never
		/// NULL.
		/// </summary>
		public OleDbParameter Parameter__Vorgabe()
		{
			return new OleDbParameter("Vorgabe", OleDbType.Boolean, 1, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, this.Vorgabe);
		}

		public OleDbParameter Parameter__nichtRabatt()
		{
			return new OleDbParameter("nichtRabatt", OleDbType.Boolean, 1, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, this.Nichtrabatt);
		}

		public OleDbParameter Parameter__nichtVeraendern()
		{
			return new OleDbParameter("nichtVeraendern", OleDbType.Boolean, 1, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, this.Nichtveraendern);
		}

		public OleDbParameter Parameter__GueltigAb()
		{
			// Any date in year 1800 or earlier is treated as "no date". For example,
			// default(DateTime), with year 1, is sent as DBNull.Value, and 31.12.1800 is also sent
			// as NULL, while 01.01.1801 is stored as given.
			OleDbParameter parameter = new OleDbParameter("GueltigAb", OleDbType.Date, 6, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (Gueltigab.Year <= 1800)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Gueltigab;
			return parameter;
		}

		public OleDbParameter Parameter__GueltigBis()
		{
			// Same cut-off as GueltigAb, checked on Gueltigbis alone, so either end of the range
			// can be NULL independently.
			OleDbParameter parameter = new OleDbParameter("GueltigBis", OleDbType.Date, 6, ParameterDirection.Input, false, (byte) 0, 0, "", DataRowVersion.Current, null);
			if (Gueltigbis.Year <= 1800)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = this.Gueltigbis;
			return parameter;
		}

		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText= "INSERT INTO Preisliste ";
			cmd.CommandText += "(Bezeichnung, Waehrung, Kurs, Vorgabe, nichtRabatt, nichtVeraendern, GueltigAb, GueltigBis) VALUES (?, ?, ?, ?, ?, ?, ?, ?)";

// Eight Add calls for eight placeholders, bound by position. Bezeichnung is first and GueltigBis
// is last, exactly as in the column list.
cmd.Parameters.Add(this.Parameter__Bezeichnung());
cmd.Parameters.Add(this.Parameter__Waehrung());
cmd.Parameters.Add(this.Parameter__Kurs());
cmd.Parameters.Add(this.Parameter__Vorgabe());
cmd.Parameters.Add(this.Parameter__nichtRabatt());
cmd.Parameters.Add(this.Parameter__nichtVeraendern());
cmd.Parameters.Add(this.Parameter__GueltigAb());
cmd.Parameters.Add(this.Parameter__GueltigBis());

				if (cmd.ExecuteNonQuery() <= 0)
					throw new Exception("Cannot insert Preisliste ");

				// The identity query uses the table name "Preisliste". The result lands in Pl_id,
				// since this class has no Id field.
				cmd.CommandText = this.m_pDatabase.GetCommand__ReadIdentity("Preisliste");
				this.Pl_id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		public override void ReadData(DbDataReader reader)
		{
			// Each typed helper is called via the Preisliste class name with the column spelling,
			// for example PL_ID and nichtRabatt.
			this.Pl_id = Preisliste.ReadInt32(reader,"PL_ID");
			this.Bezeichnung = base.ReadString(reader,"Bezeichnung");
			this.Waehrung = base.ReadString(reader,"Waehrung");
			this.Kurs = Preisliste.ReadDecimal(reader,"Kurs");
			this.Vorgabe = Preisliste.ReadBoolean(reader,"Vorgabe");
			this.Nichtrabatt = Preisliste.ReadBoolean(reader,"nichtRabatt");
			this.Nichtveraendern = Preisliste.ReadBoolean(reader,"nichtVeraendern");
			// Both dates come back through ReadDateTime; how it treats a NULL column is decided
			// inside that helper.
			this.Gueltigab = Preisliste.ReadDateTime(reader,"GueltigAb");
			this.Gueltigbis = Preisliste.ReadDateTime(reader,"GueltigBis");
		}
	}
}
