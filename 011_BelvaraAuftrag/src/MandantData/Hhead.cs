using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Archived document header in the HHEAD table: the columns of HEAD plus HistoryNr. Both
	/// HistoryNr and HeadNr are written as set by the caller, so no key is read back.
	/// </summary>
	public class Hhead : Head
	{
		public int Historynr;

		public Hhead(IDatabase pDatabase) : base(pDatabase)
		{
			m_TableName = "HHEAD";
		}

		public OleDbParameter Parameter__HistoryNr() => new OleDbParameter("HistoryNr", OleDbType.Integer, 4) { Value = Historynr };

		public override void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = "INSERT INTO HHEAD (HistoryNr, HeadNr, " + Columns + ") VALUES (?, ?, " + Markers + ")";
				cmd.Parameters.Add(Parameter__HistoryNr());
				cmd.Parameters.Add(Parameter__HeadNr());
				foreach (OleDbParameter param in InsertParameters())
					cmd.Parameters.Add(param);
				if (cmd.ExecuteNonQuery() <= 0)
					throw new Exception("Cannot insert HHEAD ");
			}
		}

		public override void ReadData(DbDataReader reader)
		{
			base.ReadData(reader);
			Historynr = ReadInt32(reader, "HistoryNr");
		}
	}
}
