/*
 * Maps one relBestStkliste row, which pairs a BestPosiID with a BestStklisteID under an autonumber
 * ID. ReadData loads the three integers from a reader row by column name. Insert writes the two
 * link values in placeholder order, then queries the new ID on the same command and stores it in
 * Id.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Relbeststkliste : DataRecord
	{
public int Id;
/// <summary> Label: 'BestPosiID' </summary>
public int Bestposiid;
/// <summary> Label: 'BestStklisteID' </summary>
public int Beststklisteid;

		public Relbeststkliste(IDatabase pDatabase)
		:	base(pDatabase)
		{
m_TableName = "relBestStkliste";
		}

		/// <summary>
		/// Insert does not add this parameter, because the database assigns ID.
		/// </summary>
		public OleDbParameter Parameter__ID()
		{ 
			return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = this.Id };
		}

		public OleDbParameter Parameter__BestPosiID()
		{ 
			return new OleDbParameter("BestPosiID", OleDbType.Integer, 4) { Value = this.Bestposiid };
		}

		public OleDbParameter Parameter__BestStklisteID()
		{ 
			return new OleDbParameter("BestStklisteID", OleDbType.Integer, 4) { Value = this.Beststklisteid };
		}



		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = string.Format(
@"INSERT INTO relBestStkliste (BestPosiID, BestStklisteID)
  VALUES (?, ?)");
				
				cmd.Parameters.Add(Parameter__BestPosiID());
				cmd.Parameters.Add(Parameter__BestStklisteID());

				if (cmd.ExecuteNonQuery() <= 0)
				{
					throw new Exception("Cannot insert relBestStkliste ");
				}

				// ID is autonumber

				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("relBestStkliste");
				// Id is only set here, so if ExecuteNonQuery throws, Id keeps its earlier value.
				Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		public override void ReadData(DbDataReader reader)
		{
Id = ReadInt32(reader, "ID");
Bestposiid = ReadInt32(reader, "BestPosiID");
Beststklisteid = ReadInt32(reader, "BestStklisteID");
		}
	}
}
