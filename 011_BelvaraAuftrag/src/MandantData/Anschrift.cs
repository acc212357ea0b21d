/*
 * Maps one row of the Anschrift table, an address with contact, phone and type data, to public
 * fields. Each Parameter__ method wraps one field in an OLE DB parameter with a fixed type and
 * size, and the string ones turn null into DBNull. Insert adds eighteen of them in the order of
 * its column list, runs the INSERT, throws when no row is affected, and then reads the new
 * identity into Id through the same command. ReadData reads the same columns, plus ID, back by
 * name.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData;

public class Anschrift : DataRecord
{
		public int Id;

		public string Kontaktnr;

		/// <summary>
		/// Integer fields have no null case: an unset value is 0 and is written as 0, not NULL. The
		/// same applies to Vertreternr and Anschrifttyp.
		/// </summary>
		public int Mitarbeiternr;

		public int Vertreternr;

		public string Zusatz1;

		public string Zusatz2;

		public string Strasse;

		public string Plz;

		public string Ort;

		public string Land;

		public string Sprache;

		public string Briefanrede;

		public string Email;

		public string Url;

		public string Telefon1;

		public string Telefon2;

		public string Telefon3;

		public string Telefon4;

		/// <summary>
		/// Stored and bound as a plain integer; this class gives its values no meaning of its own.
		/// </summary>
		public int Anschrifttyp;

		public Anschrift(IDatabase pDatabase)
			: base(pDatabase)
		{
			m_TableName = "Anschrift";
		}

		public OleDbParameter Parameter__ID()
		{
			return new OleDbParameter("ID", OleDbType.Integer, 4)
			{
				Value = Id
			};
		}

		public OleDbParameter Parameter__KontaktNr()
		{
			// Sizes differ per column, from 2 for Sprache to 66 for Briefanrede. They are set only
			// on the parameter, and no method here shortens a string before binding it.
			OleDbParameter oleDbParameter = new OleDbParameter("KontaktNr", OleDbType.VarChar, 17);
			if (Kontaktnr == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Kontaktnr;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__MitarbeiterNr()
		{
			// No null check is needed because an int cannot be null, so the field's value, 0 when
			// unset, goes in unchanged.
			return new OleDbParameter("MitarbeiterNr", OleDbType.Integer, 4)
			{
				Value = Mitarbeiternr
			};
		}

		public OleDbParameter Parameter__VertreterNr()
		{
			return new OleDbParameter("VertreterNr", OleDbType.Integer, 4)
			{
				Value = Vertreternr
			};
		}

		public OleDbParameter Parameter__Zusatz1()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("Zusatz1", OleDbType.VarChar, 41);
			if (Zusatz1 == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Zusatz1;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__Zusatz2()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("Zusatz2", OleDbType.VarChar, 41);
			if (Zusatz2 == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Zusatz2;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__Strasse()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("Strasse", OleDbType.VarChar, 41);
			if (Strasse == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Strasse;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__PLZ()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("PLZ", OleDbType.VarChar, 11);
			if (Plz == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Plz;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__Ort()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("Ort", OleDbType.VarChar, 41);
			if (Ort == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Ort;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__Land()
		{
			// Land gets a size of 4, far smaller than the 41 used for Strasse or Ort, so this size
			// must match the Land column when the schema changes.
			OleDbParameter oleDbParameter = new OleDbParameter("Land", OleDbType.VarChar, 4);
			if (Land == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Land;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__Sprache()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("Sprache", OleDbType.VarChar, 2);
			if (Sprache == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Sprache;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__Briefanrede()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("Briefanrede", OleDbType.VarChar, 66);
			if (Briefanrede == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Briefanrede;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__Email()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("Email", OleDbType.VarChar, 41);
			if (Email == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Email;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__URL()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("URL", OleDbType.VarChar, 61);
			if (Url == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Url;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__Telefon1()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("Telefon1", OleDbType.VarChar, 22);
			if (Telefon1 == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Telefon1;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__Telefon2()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("Telefon2", OleDbType.VarChar, 22);
			if (Telefon2 == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Telefon2;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__Telefon3()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("Telefon3", OleDbType.VarChar, 22);
			if (Telefon3 == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Telefon3;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__Telefon4()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("Telefon4", OleDbType.VarChar, 22);
			if (Telefon4 == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = Telefon4;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__AnschriftTyp()
		{
			return new OleDbParameter("AnschriftTyp", OleDbType.Integer, 4)
			{
				Value = Anschrifttyp
			};
		}

		public void Insert(OleDbConnection conn)
		{
			using OleDbCommand oleDbCommand = conn.CreateCommand();
			// The column list, the 18 placeholders and the 18 Add calls below must line up one to
			// one, because OLE DB matches each ? to a parameter by position. Adding a column
			// therefore means changing all three in step, and swapping two Add calls of the same
			// type would silently store values in the wrong columns.
			oleDbCommand.CommandText = string.Format("INSERT INTO Anschrift (KontaktNr, MitarbeiterNr, VertreterNr, Zusatz1, Zusatz2, Strasse, PLZ, Ort, Land, Sprache, Briefanrede, Email, URL, Telefon1, Telefon2, Telefon3, Telefon4, AnschriftTyp) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
			oleDbCommand.Parameters.Add(Parameter__KontaktNr());
			oleDbCommand.Parameters.Add(Parameter__MitarbeiterNr());
			oleDbCommand.Parameters.Add(Parameter__VertreterNr());
			oleDbCommand.Parameters.Add(Parameter__Zusatz1());
			oleDbCommand.Parameters.Add(Parameter__Zusatz2());
			oleDbCommand.Parameters.Add(Parameter__Strasse());
			oleDbCommand.Parameters.Add(Parameter__PLZ());
			oleDbCommand.Parameters.Add(Parameter__Ort());
			oleDbCommand.Parameters.Add(Parameter__Land());
			oleDbCommand.Parameters.Add(Parameter__Sprache());
			oleDbCommand.Parameters.Add(Parameter__Briefanrede());
			oleDbCommand.Parameters.Add(Parameter__Email());
			oleDbCommand.Parameters.Add(Parameter__URL());
			oleDbCommand.Parameters.Add(Parameter__Telefon1());
			oleDbCommand.Parameters.Add(Parameter__Telefon2());
			oleDbCommand.Parameters.Add(Parameter__Telefon3());
			oleDbCommand.Parameters.Add(Parameter__Telefon4());
			oleDbCommand.Parameters.Add(Parameter__AnschriftTyp());
			// A result of zero rows throws a plain Exception, so the identity read below runs only
			// after a successful insert.
			if (oleDbCommand.ExecuteNonQuery() <= 0)
			{
				throw new Exception("Cannot insert Anschrift ");
			}
			// Reusing the command keeps the identity query on the same connection as the insert.
			// The first value returned by ExecuteScalar is converted to int and stored in Id.
			oleDbCommand.CommandText = m_pDatabase.GetCommand__ReadIdentity("Anschrift");
			Id = Convert.ToInt32(oleDbCommand.ExecuteScalar());
		}

		public override void ReadData(DbDataReader reader)
		{
			// Columns are read by name, so the order here does not have to follow the INSERT. ID
			// is read here as well, unlike in Insert, where the database assigns it.
			Id = DataRecord.ReadInt32(reader, "ID");
			Kontaktnr = ReadString(reader, "KontaktNr");
			Mitarbeiternr = DataRecord.ReadInt32(reader, "MitarbeiterNr");
			Vertreternr = DataRecord.ReadInt32(reader, "VertreterNr");
			Zusatz1 = ReadString(reader, "Zusatz1");
			Zusatz2 = ReadString(reader, "Zusatz2");
			Strasse = ReadString(reader, "Strasse");
			Plz = ReadString(reader, "PLZ");
			Ort = ReadString(reader, "Ort");
			Land = ReadString(reader, "Land");
			Sprache = ReadString(reader, "Sprache");
			Briefanrede = ReadString(reader, "Briefanrede");
			Email = ReadString(reader, "Email");
			Url = ReadString(reader, "URL");
			Telefon1 = ReadString(reader, "Telefon1");
			Telefon2 = ReadString(reader, "Telefon2");
			Telefon3 = ReadString(reader, "Telefon3");
			Telefon4 = ReadString(reader, "Telefon4");
			Anschrifttyp = DataRecord.ReadInt32(reader, "AnschriftTyp");
		}
}
