/*
 * Maps one RabattKdGrp row: an autonumber ID plus the Bezeichnung and Optionen strings. Insert
 * sends only the two strings, bound by position. After a successful insert it reads the generated
 * ID back into Id through the identity command that the database object supplies.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Rabattkdgrp : DataRecord
	{
public int Id;
/// <summary> Label: 'Bezeichnung' </summary>
public string Bezeichnung;
public string Optionen;

		public Rabattkdgrp(IDatabase pDatabase)
		:	base(pDatabase)
		{
m_TableName = "RabattKdGrp";
		}

		public OleDbParameter Parameter__ID()
		{ 
			return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = this.Id };
		}

		public OleDbParameter Parameter__Bezeichnung()
		{ 
			OleDbParameter parameter = new OleDbParameter("Bezeichnung", OleDbType.VarChar, 30);
			if (this.Bezeichnung == null)
			{ 
				parameter.Value = DBNull.Value;
			}
			else
			{
				parameter.Value = this.Bezeichnung;
			}
			return parameter;
		}

		/// <summary>
		/// As with Bezeichnung, a null Optionen becomes DBNull.Value so the column is stored as
		/// NULL. This parameter declares size 50 rather than 30.
		/// </summary>
		public OleDbParameter Parameter__Optionen()
		{ 
			OleDbParameter parameter = new OleDbParameter("Optionen", OleDbType.VarChar, 50);
			if (this.Optionen == null)
			{ 
				parameter.Value = DBNull.Value;
			}
			else
			{
				parameter.Value = this.Optionen;
			}
			return parameter;
		}



		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = string.Format(
@"INSERT INTO RabattKdGrp (Bezeichnung, Optionen)
  VALUES (?, ?)");
				
				cmd.Parameters.Add(Parameter__Bezeichnung());
				cmd.Parameters.Add(Parameter__Optionen());

				// Zero affected rows means nothing was stored, so the method throws before asking
				// for an identity that would not belong to this record.
				if (cmd.ExecuteNonQuery() <= 0)
				{
					throw new Exception("Cannot insert RabattKdGrp ");
				}

				// ID is autonumber

				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("RabattKdGrp");
				Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		public override void ReadData(DbDataReader reader)
		{
Id = ReadInt32(reader, "ID");
Bezeichnung = ReadString(reader, "Bezeichnung");
Optionen = ReadString(reader, "Optionen");
		}
	}
}
