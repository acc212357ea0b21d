/*
 * Maps one row of the iRabatt table onto public fields. ReadData fills them from a reader row by
 * column name. Insert writes them as a new row, checks that a row was affected, then reads the key
 * back into Id. Each Parameter__ method wraps one field in an OleDbParameter; the three string
 * fields become DBNull when null, while Pknr and Rabatt are always sent as values.
 */
using System;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Einstiegspunkt für Zugriffe auf die Tabelle ''iRabatt''
	/// </summary>
	public class Irabatt : DataRecord
	{

		/// <summary>
		/// Set by ReadData and by Insert after the insert. Insert never sends it.
		/// </summary>
		public int Id; //(OleDbType.Integer)
		public int Pknr; //(OleDbType.Integer)
		public String Artnr; //(OleDbType.VarChar)
		public String Kdgrp; //(OleDbType.VarChar)
		public String Artgrp; //(OleDbType.VarChar)
		public decimal Rabatt; //(OleDbType.Double)


		/// <summary>
		/// Hands the database to the DataRecord base and sets the inherited table name to iRabatt.
		/// </summary>
		public Irabatt(IDatabase pDatabase)
			: base(pDatabase)
		{
			m_TableName = "iRabatt";
		}


		public System.Data.OleDb.OleDbParameter Parameter__ID()
		{
			return new System.Data.OleDb.OleDbParameter("ID", System.Data.OleDb.OleDbType.Integer, 4) { Value = Id };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__PKNr()
		{
			// The int field cannot be null, so an unset Pknr sends 0 rather than NULL.
			return new System.Data.OleDb.OleDbParameter("PKNr", System.Data.OleDb.OleDbType.Integer, 4) { Value = Pknr };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__ArtNr()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("ArtNr", System.Data.OleDb.OleDbType.VarChar, 20);
			// Null means NULL in the column; an empty string is sent as an empty value. All three
			// string parameters declare size 20.
			if (null == Artnr)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Artnr;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__KdGrp()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("KdGrp", System.Data.OleDb.OleDbType.VarChar, 20);
			if (null == Kdgrp)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Kdgrp;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__ArtGrp()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("ArtGrp", System.Data.OleDb.OleDbType.VarChar, 20);
			if (null == Artgrp)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Artgrp;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Rabatt()
		{
			// The decimal is sent in a parameter declared as Double with size 8 and read back with
			// ReadDecimal.
			return new System.Data.OleDb.OleDbParameter("Rabatt", System.Data.OleDb.OleDbType.Double, 8) { Value = Rabatt };
		} 


		public void Insert(System.Data.OleDb.OleDbConnection conn)
		{
			using (System.Data.OleDb.OleDbCommand cmd = conn.CreateCommand())
			{
				// The five ? markers are bound by position, so the Add calls below must stay in
				// this column order.
				cmd.CommandText = String.Format("INSERT INTO iRabatt (PKNr, ArtNr, KdGrp, ArtGrp, Rabatt) VALUES (?, ?, ?, ?, ?)"
				);
				cmd.Parameters.Add(Parameter__PKNr());
				cmd.Parameters.Add(Parameter__ArtNr());
				cmd.Parameters.Add(Parameter__KdGrp());
				cmd.Parameters.Add(Parameter__ArtGrp());
				cmd.Parameters.Add(Parameter__Rabatt());
				int rows = cmd.ExecuteNonQuery();
				if (rows <= 0)
				{
					throw new System.Exception("Cannot insert iRabatt ");
				}
				// The query text for iRabatt comes from m_pDatabase, and its scalar result is
				// converted to int and stored in Id.
				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("iRabatt");
				Id = System.Convert.ToInt32(cmd.ExecuteScalar());
			}
		} 


#region generated code 
 
		public override void ReadData(System.Data.Common.DbDataReader reader)
		{
			Id = ReadInt32(reader, "ID");
			Pknr = ReadInt32(reader, "PKNr");
			Artnr = ReadString(reader, "ArtNr");
			Kdgrp = ReadString(reader, "KdGrp");
			Artgrp = ReadString(reader, "ArtGrp");
			Rabatt = ReadDecimal(reader, "Rabatt");
		} 
#endregion  
	} 
} 
