/*
 * Maps a row of the Anrede table, a salutation and its letter form, to fields. ReadData loads them
 * from a reader, and Insert writes both texts and then stores the identity the database assigns in
 * Id.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData;

public class Anrede : DataRecord
{
		public int Id;

		/// <summary>
		/// The underscore is needed because C# does not allow a member to share its enclosing
		/// type's name; the field still maps to the Anrede column.
		/// </summary>
		public string _Anrede;

		public string Briefanrede;

		public Anrede(IDatabase pDatabase)
			: base(pDatabase)
		{
			m_TableName = "Anrede";
		}

		public OleDbParameter Parameter__ID()
		{
			return new OleDbParameter("ID", OleDbType.Integer, 4)
			{
				Value = Id
			};
		}

		public OleDbParameter Parameter__Anrede()
		{
			// A null salutation is sent as DBNull so the column gets NULL, whereas an empty string
			// is bound as an empty string.
			OleDbParameter oleDbParameter = new OleDbParameter("Anrede", OleDbType.VarChar, 40);
			if (_Anrede == null)
			{
				oleDbParameter.Value = DBNull.Value;
			}
			else
			{
				oleDbParameter.Value = _Anrede;
			}
			return oleDbParameter;
		}

		public OleDbParameter Parameter__Briefanrede()
		{
			OleDbParameter oleDbParameter = new OleDbParameter("Briefanrede", OleDbType.VarChar, 60);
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

		public void Insert(OleDbConnection conn)
		{
			using OleDbCommand oleDbCommand = conn.CreateCommand();
			// Placeholders are positional, so the Anrede parameter must be added before
			// Briefanrede to match this column list.
			oleDbCommand.CommandText = string.Format("INSERT INTO Anrede (Anrede, Briefanrede) VALUES (?, ?)");
			oleDbCommand.Parameters.Add(Parameter__Anrede());
			oleDbCommand.Parameters.Add(Parameter__Briefanrede());
			if (oleDbCommand.ExecuteNonQuery() <= 0)
			{
				throw new Exception("Cannot insert Anrede ");
			}
			oleDbCommand.CommandText = m_pDatabase.GetCommand__ReadIdentity("Anrede");
			Id = Convert.ToInt32(oleDbCommand.ExecuteScalar());
		}

		public override void ReadData(DbDataReader reader)
		{
			Id = DataRecord.ReadInt32(reader, "ID");
			_Anrede = ReadString(reader, "Anrede");
			Briefanrede = ReadString(reader, "Briefanrede");
		}
}
