/*
 * Maps one row of the Abo_VarMenge table onto public fields. ReadData fills the fields from a
 * DbDataReader by column name. Insert writes them back as one new row through a positional OleDb
 * command, built from the Parameter__ methods with one method per column. The two paths do not
 * depend on each other, so a record filled by hand can be inserted without ever being read.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;
namespace Belvara.Auftrag.AboNtData
{
	public class Abo_varmenge : DataRecord
	{
		public int Auto_laufnr;

		public string Abonr;

		public string Artnummer;

		public int Autom_artikelnr;

		public decimal Neuwert;

		public decimal Altwert;

		public decimal Menge;

		public Abo_varmenge(IDatabase pDatabase)
			: base(pDatabase)
		{
			// Stores the table name in the inherited field, but the INSERT text in Insert spells
			// the table name itself, so a rename has to change both places.
			m_TableName = "Abo_VarMenge";
		}

		public OleDbParameter Parameter__Auto_LaufNr()
		{
			return new OleDbParameter("Auto_LaufNr", OleDbType.Integer, 10)
			{
				Value = Auto_laufnr
			};
		}

		public OleDbParameter Parameter__AboNr()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("AboNr", OleDbType.VarChar, 10);
			// A null Abonr is sent as DBNull.Value, so the column receives SQL NULL rather than a
			// parameter with no value; ArtNummer below follows the same rule.
			if (Abonr == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Abonr;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__ArtNummer()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("ArtNummer", OleDbType.VarChar, 20);
			if (Artnummer == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Artnummer;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__Autom_ArtikelNr()
		{
			return new OleDbParameter("Autom_ArtikelNr", OleDbType.Integer, 10)
			{
				Value = Autom_artikelnr
			};
		}

		public OleDbParameter Parameter__NeuWert()
		{
			// The decimal is bound as OleDbType.Double, so it passes through a double, which keeps
			// only about 15 to 17 significant digits.
			return new OleDbParameter("NeuWert", OleDbType.Double, 53)
			{
				Value = Neuwert
			};
		}

		public OleDbParameter Parameter__AltWert()
		{
			return new OleDbParameter("AltWert", OleDbType.Double, 53)
			{
				Value = Altwert
			};
		}

		public OleDbParameter Parameter__Menge()
		{
			return new OleDbParameter("Menge", OleDbType.Double, 53)
			{
				Value = Menge
			};
		}

		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand oleDbCommand = conn.CreateCommand())
			{
				// OleDb ignores parameter names and binds each ? by position, so the seven Add
				// calls below must follow this column list exactly.
				oleDbCommand.CommandText = $"INSERT INTO Abo_VarMenge ([Auto_LaufNr], [AboNr], [ArtNummer], [Autom_ArtikelNr], [NeuWert], [AltWert], [Menge]) VALUES (?, ?, ?, ?, ?, ?, ?)";
				oleDbCommand.Parameters.Add(Parameter__Auto_LaufNr());
				oleDbCommand.Parameters.Add(Parameter__AboNr());
				oleDbCommand.Parameters.Add(Parameter__ArtNummer());
				oleDbCommand.Parameters.Add(Parameter__Autom_ArtikelNr());
				oleDbCommand.Parameters.Add(Parameter__NeuWert());
				oleDbCommand.Parameters.Add(Parameter__AltWert());
				oleDbCommand.Parameters.Add(Parameter__Menge());
				// ExecuteNonQuery returns the affected row count, and zero is turned into an
				// exception. The command is disposed here, while the caller keeps ownership of the
				// connection.
				if (oleDbCommand.ExecuteNonQuery() <= 0)
				{
					throw new Exception("Cannot insert Abo_VarMenge ");
				}
			}
		}

		public override void ReadData(DbDataReader reader)
		{
			// Columns are looked up by name, so the reader's column order does not matter, unlike
			// the positional order in Insert.
			Auto_laufnr = DataRecord.ReadInt32(reader, "Auto_LaufNr");
			Abonr = ReadString(reader, "AboNr");
			Artnummer = ReadString(reader, "ArtNummer");
			Autom_artikelnr = DataRecord.ReadInt32(reader, "Autom_ArtikelNr");
			Neuwert = DataRecord.ReadDecimal(reader, "NeuWert");
			Altwert = DataRecord.ReadDecimal(reader, "AltWert");
			Menge = DataRecord.ReadDecimal(reader, "Menge");
		}
	}
}
