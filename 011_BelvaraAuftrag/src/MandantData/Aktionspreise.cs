/*
 * Maps one row of the Aktionspreise table to public fields and back. ReadData fills the fields
 * from an open reader by column name. Insert builds a positional INSERT from the Parameter__
 * methods, then reads the new identity into Id through the same command. Null strings and unset
 * dates are written as NULL, while the two numeric amounts are sent as OLE DB Double values.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData;

public class Aktionspreise : DataRecord
{
		public int Id;

		public string Artnr;

		public string Kdgrp;

		public string Artgrp;

		/// <summary>
		/// A year of 1800 or earlier, including the default DateTime with year 1, is written as
		/// NULL by Parameter__vonDatum; the same holds for Bisdatum.
		/// </summary>
		public DateTime Vondatum;

		public DateTime Bisdatum;

		/// <summary>
		/// Held as decimal here but bound as an OLE DB Double by Parameter__VP, so on insert the
		/// value passes through a binary floating-point form; Rabatt is bound the same way.
		/// </summary>
		public decimal Vp;

		public decimal Rabatt;

		public Aktionspreise(IDatabase pDatabase)
			: base(pDatabase)
		{
			m_TableName = "Aktionspreise";
		}

		public OleDbParameter Parameter__ID()
		{
			return new OleDbParameter("ID", OleDbType.Integer, 4)
			{
				Value = Id
			};
		}

		public OleDbParameter Parameter__ArtNr()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("ArtNr", OleDbType.VarChar, 20);
			if (Artnr == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Artnr;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__KdGrp()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("KdGrp", OleDbType.VarChar, 20);
			if (Kdgrp == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Kdgrp;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__ArtGrp()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("ArtGrp", OleDbType.VarChar, 20);
			if (Artgrp == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Artgrp;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__vonDatum()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("vonDatum", OleDbType.Date, 6);
			// The year cut-off treats a never-assigned DateTime (year 1) as empty, so it becomes
			// NULL, while any date after year 1800 is passed through unchanged.
			if (Vondatum.Year <= 1800)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Vondatum;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__bisdatum()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("bisdatum", OleDbType.Date, 6);
			if (Bisdatum.Year <= 1800)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Bisdatum;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__VP()
		{
			return new OleDbParameter("VP", OleDbType.Double, 8)
			{
				Value = Vp
			};
		}

		public OleDbParameter Parameter__Rabatt()
		{
			return new OleDbParameter("Rabatt", OleDbType.Double, 8)
			{
				Value = Rabatt
			};
		}

		public void Insert(OleDbConnection conn)
		{
			using OleDbCommand oleDbCommand = conn.CreateCommand();
			// OLE DB binds ? placeholders by position, not by name, so the Add calls below must
			// stay in the same order as this column list; ID is left out because the database
			// assigns it.
			oleDbCommand.CommandText = string.Format("INSERT INTO Aktionspreise (ArtNr, KdGrp, ArtGrp, vonDatum, bisdatum, VP, Rabatt) VALUES (?, ?, ?, ?, ?, ?, ?)");
			oleDbCommand.Parameters.Add(Parameter__ArtNr());
			oleDbCommand.Parameters.Add(Parameter__KdGrp());
			oleDbCommand.Parameters.Add(Parameter__ArtGrp());
			oleDbCommand.Parameters.Add(Parameter__vonDatum());
			oleDbCommand.Parameters.Add(Parameter__bisdatum());
			oleDbCommand.Parameters.Add(Parameter__VP());
			oleDbCommand.Parameters.Add(Parameter__Rabatt());
			// Zero affected rows counts as failure and throws before any identity is read, so Id
			// keeps its old value.
			if (oleDbCommand.ExecuteNonQuery() <= 0)
			{
				throw new Exception("Cannot insert Aktionspreise ");
			}
			// The identity query reuses the same command, and so the same connection, right after
			// the insert; its scalar result is converted to int and becomes this record's Id.
			oleDbCommand.CommandText = m_pDatabase.GetCommand__ReadIdentity("Aktionspreise");
			Id = Convert.ToInt32(oleDbCommand.ExecuteScalar());
		}

		public override void ReadData(DbDataReader reader)
		{
			// These column names match the INSERT, with ID added, so a row written by Insert can
			// be loaded back through this method.
			Id = DataRecord.ReadInt32(reader, "ID");
			Artnr = ReadString(reader, "ArtNr");
			Kdgrp = ReadString(reader, "KdGrp");
			Artgrp = ReadString(reader, "ArtGrp");
			Vondatum = DataRecord.ReadDateTime(reader, "vonDatum");
			Bisdatum = DataRecord.ReadDateTime(reader, "bisdatum");
			Vp = DataRecord.ReadDecimal(reader, "VP");
			Rabatt = DataRecord.ReadDecimal(reader, "Rabatt");
		}
}
