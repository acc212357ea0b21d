/*
 * Maps rows of the Hist table to a record with one public field per column. Each Parameter__
 * method builds a typed OLE DB parameter for one column, turning null strings and dates at or
 * before year 1800 into database NULL. Insert binds those parameters in column order, runs the
 * insert and then reads the generated HistoryNr back. ReadData fills every field from a reader row
 * by column name.
 */
using System;
using TorroVel.Data;
using System.Data.OleDb;
using System.Data.Common;

namespace Belvara.Auftrag.MandantData
{
	public class Hist : TorroVel.Data.DataRecord
	{
		/// <summary>
		/// The database sets this value: Insert leaves it out of the column list and assigns it
		/// from the identity query afterwards.
		/// </summary>
		public int Historynr; // Autoinccolumn
		public int Headnr;
		public DateTime Erstelldat;
		public string Benutzer;
		public string Doktyp;
		public string Loeschgrund;
		public string Bemerkung;
		public string Abschlussgrund;
		public string Abschlussbem;
		public string Archivgrund;
		public decimal Timestamp;
		public int Vorgangsnr;

		public Hist(TorroVel.Data.IDatabase pDatabase): base(pDatabase)
		{
			m_TableName = "Hist";
		}

		public OleDbParameter Parameter__HistoryNr()
		{
			return new OleDbParameter("HistoryNr", OleDbType.Integer, 4){ Value = Historynr };
		}

		public OleDbParameter Parameter__HeadNr()
		{
			return new OleDbParameter("HeadNr", OleDbType.Integer, 4){ Value = Headnr };
		}

		public OleDbParameter Parameter__ErstellDat()
		{
			var rbResult = new OleDbParameter("ErstellDat", OleDbType.Date, 6);
			// A year of 1800 or earlier, including an unset DateTime whose year is 1, is stored as
			// NULL rather than as that date.
			if(Erstelldat.Year <= 1800)
				rbResult.Value = DBNull.Value;
			else
				rbResult.Value = Erstelldat;
			return rbResult;
		}

		public OleDbParameter Parameter__Benutzer()
		{
			var rbResult = new OleDbParameter("Benutzer", OleDbType.VarChar, 25);
			if(Benutzer == null)
				rbResult.Value = DBNull.Value;
			else
				rbResult.Value = Benutzer;
			return rbResult;
		}

		public OleDbParameter Parameter__DokTyp()
		{
			var rbResult = new OleDbParameter("DokTyp", OleDbType.VarChar, 20);
			if(Doktyp == null)
				rbResult.Value = DBNull.Value;
			else
				rbResult.Value = Doktyp;
			return rbResult;
		}

		public OleDbParameter Parameter__LoeschGrund()
		{
			var rbResult = new OleDbParameter("LoeschGrund", OleDbType.VarChar, 25);
			if(Loeschgrund == null)
				rbResult.Value = DBNull.Value;
			else
				rbResult.Value = Loeschgrund;
			return rbResult;
		}

		public OleDbParameter Parameter__Bemerkung()
		{
			var rbResult = new OleDbParameter("Bemerkung", OleDbType.LongVarChar, 65500);
			if(Bemerkung == null)
				rbResult.Value = DBNull.Value;
			else
				rbResult.Value = Bemerkung;
			return rbResult;
		}

		public OleDbParameter Parameter__AbschlussGrund()
		{
			var rbResult = new OleDbParameter("AbschlussGrund", OleDbType.VarChar, 60);
			if(Abschlussgrund == null)
				rbResult.Value = DBNull.Value;
			else
				rbResult.Value = Abschlussgrund;
			return rbResult;
		}

		public OleDbParameter Parameter__AbschlussBem()
		{
			var rbResult = new OleDbParameter("AbschlussBem", OleDbType.LongVarChar, 65500);
			if(Abschlussbem == null)
				rbResult.Value = DBNull.Value;
			else
				rbResult.Value = Abschlussbem;
			return rbResult;
		}

		public OleDbParameter Parameter__ArchivGrund()
		{
			var rbResult = new OleDbParameter("ArchivGrund", OleDbType.VarChar, 60);
			if(Archivgrund == null)
				rbResult.Value = DBNull.Value;
			else
				rbResult.Value = Archivgrund;
			return rbResult;
		}

		public OleDbParameter Parameter__timestamp()
		{
			// Timestamp is held as a decimal but bound as an 8-byte Double, and ReadData reads it
			// back through ReadDecimal.
			return new OleDbParameter("timestamp", OleDbType.Double, 8){ Value = Timestamp };
		}

		public OleDbParameter Parameter__VorgangsNr()
		{
			return new OleDbParameter("VorgangsNr", OleDbType.Integer, 4){ Value = Vorgangsnr };
		}

		public void Insert(OleDbConnection conn)
		{
			using(OleDbCommand oCmd = conn.CreateCommand())
			{
				// OLE DB binds ? placeholders by position, not by name, so the Parameters.Add
				// calls below must keep the same order as this column list.
				oCmd.CommandText = $"INSERT INTO Hist (HeadNr, ErstellDat, Benutzer, DokTyp, LoeschGrund, Bemerkung, AbschlussGrund, AbschlussBem, ArchivGrund, timestamp, VorgangsNr) " +
					$"VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				// No HistoryNr parameter is added because that column is filled by the database.
				oCmd.Parameters.Add(Parameter__HeadNr());
				oCmd.Parameters.Add(Parameter__ErstellDat());
				oCmd.Parameters.Add(Parameter__Benutzer());
				oCmd.Parameters.Add(Parameter__DokTyp());
				oCmd.Parameters.Add(Parameter__LoeschGrund());
				oCmd.Parameters.Add(Parameter__Bemerkung());
				oCmd.Parameters.Add(Parameter__AbschlussGrund());
				oCmd.Parameters.Add(Parameter__AbschlussBem());
				oCmd.Parameters.Add(Parameter__ArchivGrund());
				oCmd.Parameters.Add(Parameter__timestamp());
				oCmd.Parameters.Add(Parameter__VorgangsNr());
				var result = oCmd.ExecuteNonQuery();
				// Zero affected rows counts as failure and throws before the identity read, so
				// Historynr keeps its earlier value.
				if(result <= 0)
					throw new Exception("Cannot insert Hist ");
				// The identity query runs on the same command and connection right after the
				// insert, so it returns the key of this row.
				oCmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("Hist");

				Historynr = Convert.ToInt32(oCmd.ExecuteScalar());
			}
		}

		public override void ReadData(DbDataReader reader)
		{
			{
			// Each column is fetched by its name, so these reads need not follow the column order
			// of the query.
			Historynr = ReadInt32(reader, "HistoryNr");
			Headnr = ReadInt32(reader, "HeadNr");
			Erstelldat = ReadDateTime(reader, "ErstellDat");
			Benutzer = ReadString(reader, "Benutzer");
			Doktyp = ReadString(reader, "DokTyp");
			Loeschgrund = ReadString(reader, "LoeschGrund");
			Bemerkung = ReadString(reader, "Bemerkung");
			Abschlussgrund = ReadString(reader, "AbschlussGrund");
			Abschlussbem = ReadString(reader, "AbschlussBem");
			Archivgrund = ReadString(reader, "ArchivGrund");
			Timestamp = ReadDecimal(reader, "timestamp");
			Vorgangsnr = ReadInt32(reader, "VorgangsNr");
			}
		}
	}
}
