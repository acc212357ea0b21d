/*
 * Maps one SelCodes row, which holds two long text columns, SelCodeAdrd and SelCodeLagr, under an
 * autonumber ID. Insert passes both texts as LongVarChar parameters in placeholder order. It
 * throws if no row was affected, and otherwise reads the generated ID into Id.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Selcodes : DataRecord
	{
public int Id;
/// <summary> Label: 'Selection Code für Adressen' </summary>
public string Selcodeadrd;
public string Selcodelagr;

		public Selcodes(IDatabase pDatabase)
		:	base(pDatabase)
		{
m_TableName = "SelCodes";
		}

		public OleDbParameter Parameter__ID()
		{ 
			return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = this.Id };
		}

		/// <summary>
		/// This parameter uses LongVarChar with size 65500 rather than VarChar, so the column is
		/// bound as long text. A null field is sent as DBNull.Value.
		/// </summary>
		public OleDbParameter Parameter__SelCodeAdrd()
		{ 
			OleDbParameter parameter = new OleDbParameter("SelCodeAdrd", OleDbType.LongVarChar, 65500);
			if (this.Selcodeadrd == null)
			{ 
				parameter.Value = DBNull.Value;
			}
			else
			{
				parameter.Value = this.Selcodeadrd;
			}
			return parameter;
		}

		public OleDbParameter Parameter__SelCodeLagr()
		{ 
			OleDbParameter parameter = new OleDbParameter("SelCodeLagr", OleDbType.LongVarChar, 65500);
			if (this.Selcodelagr == null)
			{ 
				parameter.Value = DBNull.Value;
			}
			else
			{
				parameter.Value = this.Selcodelagr;
			}
			return parameter;
		}



		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = string.Format(
@"INSERT INTO SelCodes (SelCodeAdrd, SelCodeLagr)
  VALUES (?, ?)");
				
				cmd.Parameters.Add(Parameter__SelCodeAdrd());
				cmd.Parameters.Add(Parameter__SelCodeLagr());

				if (cmd.ExecuteNonQuery() <= 0)
				{
					throw new Exception("Cannot insert SelCodes ");
				}

				// ID is autonumber

				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("SelCodes");
				Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		/// <summary>
		/// Each value is fetched by the column name given here, so the reader must return columns
		/// with these names.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
Id = ReadInt32(reader, "ID");
Selcodeadrd = ReadString(reader, "SelCodeAdrd");
Selcodelagr = ReadString(reader, "SelCodeLagr");
		}
	}
}
