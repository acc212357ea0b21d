/*
 * Maps one STSATZ row, keyed by a string ID of up to six characters, with percentage and quota
 * values, account strings, a text and three flags. ReadData copies the ten columns from a reader
 * row into the fields. Insert writes all ten, ID included, so nothing is read back afterwards.
 * Each Parameter__ method builds one OleDbParameter from its field, and Insert adds them in the
 * same order as the column list because the ? placeholders are bound by position.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Stsatz : DataRecord
	{
/// <summary>
/// Id is a string that the caller must set before Insert, and a null Id is sent as DBNull.Value.
/// </summary>
public string Id;
/// <summary> Label: 'Prozent' </summary>
public decimal Prozent;
/// <summary> Label: 'Eingabe' </summary>
public bool Eingabe;
/// <summary> Label: 'Konto' </summary>
public string Konto;
/// <summary> Label: 'EwKonto' </summary>
public string Ewkonto;
/// <summary> Label: 'Quote' </summary>
public decimal Quote;
/// <summary> Label: 'BText' </summary>
public string Btext;
/// <summary> Label: 'FaktNTTyp' </summary>
public bool Faktnttyp;
/// <summary> Label: 'UpDate' </summary>
public bool Update_;
/// <summary> Label: 'StSatzinProzent' </summary>
public decimal Stsatzinprozent;

		public Stsatz(IDatabase pDatabase)
		:	base(pDatabase)
		{
m_TableName = "STSATZ";
		}

		public OleDbParameter Parameter__ID()
		{ 
			OleDbParameter parameter = new OleDbParameter("ID", OleDbType.VarChar, 6);
			if (this.Id == null)
			{ 
				parameter.Value = DBNull.Value;
			}
			else
			{
				parameter.Value = this.Id;
			}
			return parameter;
		}

		public OleDbParameter Parameter__Prozent()
		{ 
			// The decimal Prozent is passed in a Double parameter, so the provider gets a
			// converted double. Quote and StSatzinProzent are handled the same way.
			return new OleDbParameter("Prozent", OleDbType.Double, 53) { Value = this.Prozent };
		}

		public OleDbParameter Parameter__Eingabe()
		{ 
			// Booleans are sent as OleDbType.Boolean, and Eingabe, FaktNTTyp and UpDate_ all use
			// this form.
			return new OleDbParameter("Eingabe", OleDbType.Boolean, 1) { Value = this.Eingabe };
		}

		/// <summary>
		/// Konto and EwKonto are both VarChar with size 14, and each sends DBNull.Value when its
		/// field is null.
		/// </summary>
		public OleDbParameter Parameter__Konto()
		{ 
			OleDbParameter parameter = new OleDbParameter("Konto", OleDbType.VarChar, 14);
			if (this.Konto == null)
			{ 
				parameter.Value = DBNull.Value;
			}
			else
			{
				parameter.Value = this.Konto;
			}
			return parameter;
		}

		public OleDbParameter Parameter__EwKonto()
		{ 
			OleDbParameter parameter = new OleDbParameter("EwKonto", OleDbType.VarChar, 14);
			if (this.Ewkonto == null)
			{ 
				parameter.Value = DBNull.Value;
			}
			else
			{
				parameter.Value = this.Ewkonto;
			}
			return parameter;
		}

		public OleDbParameter Parameter__Quote()
		{ 
			return new OleDbParameter("Quote", OleDbType.Double, 53) { Value = this.Quote };
		}

		public OleDbParameter Parameter__BText()
		{ 
			OleDbParameter parameter = new OleDbParameter("BText", OleDbType.VarChar, 20);
			if (this.Btext == null)
			{ 
				parameter.Value = DBNull.Value;
			}
			else
			{
				parameter.Value = this.Btext;
			}
			return parameter;
		}

		public OleDbParameter Parameter__FaktNTTyp()
		{ 
			return new OleDbParameter("FaktNTTyp", OleDbType.Boolean, 1) { Value = this.Faktnttyp };
		}

		/// <summary>
		/// The column is named UpDate_ with a trailing underscore, the field Update_ follows it,
		/// and the SQL text uses the same column name.
		/// </summary>
		public OleDbParameter Parameter__UpDate_()
		{ 
			return new OleDbParameter("UpDate_", OleDbType.Boolean, 1) { Value = this.Update_ };
		}

		public OleDbParameter Parameter__StSatzinProzent()
		{ 
			return new OleDbParameter("StSatzinProzent", OleDbType.Double, 53) { Value = this.Stsatzinprozent };
		}



		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = string.Format(
@"INSERT INTO STSATZ (ID, Prozent, Eingabe, Konto, EwKonto, Quote, BText, FaktNTTyp, UpDate_, StSatzinProzent)
  VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
				
				cmd.Parameters.Add(Parameter__ID());
				cmd.Parameters.Add(Parameter__Prozent());
				cmd.Parameters.Add(Parameter__Eingabe());
				cmd.Parameters.Add(Parameter__Konto());
				cmd.Parameters.Add(Parameter__EwKonto());
				cmd.Parameters.Add(Parameter__Quote());
				cmd.Parameters.Add(Parameter__BText());
				cmd.Parameters.Add(Parameter__FaktNTTyp());
				cmd.Parameters.Add(Parameter__UpDate_());
				cmd.Parameters.Add(Parameter__StSatzinProzent());

				// Zero affected rows is raised as an exception, so when Insert returns normally
				// the command has reported at least one affected row.
				if (cmd.ExecuteNonQuery() <= 0)
				{
					throw new Exception("Cannot insert STSATZ ");
				}
			}
		}

		public override void ReadData(DbDataReader reader)
		{
Id = ReadString(reader, "ID");
Prozent = ReadDecimal(reader, "Prozent");
Eingabe = ReadBoolean(reader, "Eingabe");
Konto = ReadString(reader, "Konto");
Ewkonto = ReadString(reader, "EwKonto");
Quote = ReadDecimal(reader, "Quote");
Btext = ReadString(reader, "BText");
Faktnttyp = ReadBoolean(reader, "FaktNTTyp");
Update_ = ReadBoolean(reader, "UpDate_");
Stsatzinprozent = ReadDecimal(reader, "StSatzinProzent");
		}
	}
}
