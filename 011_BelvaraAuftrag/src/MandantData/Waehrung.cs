using System;
using TorroVel.Data;
using System.Data.OleDb;
using System.Data.Common;
namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	///Diese Klasse repräsentiert einen Datensatz der Tabelle Waehrung der Datenbank. </para>
	/// </summary>

	public class Waehrung: DataRecord
	{
		/// <summary>
		///Die Eigenschaft <see cref="Nr"/> entspricht dem Schlüsselfeld <b>Nr</b> der Tabelle <b>Waehrung</b>.
		/// </summary>
		public int Nr;
		/// <summary>
		///Die Eigenschaft <see cref="Id"/> entspricht dem Feld <b>ID</b> der Tabelle <b>Waehrung</b>.
		/// </summary>
		public string Id;
		/// <summary>
		///Die Eigenschaft <see cref="Konto"/> entspricht dem Feld <b>Konto</b> der Tabelle <b>Waehrung</b>.
		/// </summary>
		public string Konto;
		/// <summary>
		///Die Eigenschaft <see cref="Kurs"/> entspricht dem Feld <b>Kurs</b> der Tabelle <b>Waehrung</b>.
		/// </summary>
		public decimal Kurs;
		/// <summary>
		///Die Eigenschaft <see cref="Einheit"/> entspricht dem Feld <b>Einheit</b> der Tabelle <b>Waehrung</b>.
		/// </summary>
		public int Einheit;
		/// <summary>
		///Die Eigenschaft <see cref="Rundungskoef"/> entspricht dem Feld <b>RundungsKoef</b> der Tabelle <b>Waehrung</b>.
		/// </summary>
		public decimal Rundungskoef;

		/// <summary>
		///Konstruktor der Klasse <see cref="Waehrung"/>. Benutzen Sie diesen Konstruktor, wenn Sie kein <i>ADO.NET</i> - Objekt gegeben haben.
		/// </summary>
		/// <param name="pDatabase">Die Instanz der <see cref="IDatabase"/>.</param>
		public Waehrung(IDatabase pDatabase) : base(pDatabase)
		{
			m_TableName = "Waehrung";
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Nr</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Nr()
		{
			// Nr is the generated key. Insert leaves it out and reads it back afterwards.
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Nr", OleDbType.Integer, 4);
			pParameter.Value = Nr;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>ID</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__ID()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("ID", OleDbType.VarChar, 5);
			if(Id == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Id;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Konto</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Konto()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Konto", OleDbType.VarChar, 13);
			if(Konto == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Konto;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Kurs</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Kurs()
		{
			// The exchange rate is a decimal but is sent as a Double, so rates with many decimal
			// places may not come back exactly the same through ReadDecimal.
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Kurs", OleDbType.Double, 8);
			pParameter.Value = Kurs;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Einheit</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Einheit()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Einheit", OleDbType.Integer, 4);
			pParameter.Value = Einheit;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>RundungsKoef</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__RundungsKoef()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("RundungsKoef", OleDbType.Double, 8);
			pParameter.Value = Rundungskoef;
			return pParameter;
		}

		/// <summary>
		///Die Methode fügt neue Zeilen in die Datenbank ein. Der Schlüsselwert der neuen Zeilen wird in den entsprechenden Eigenschaftsvariablen gespeichert.
		/// </summary>
		public void Insert(System.Data.OleDb.OleDbConnection conn)
		{
			using ( OleDbCommand cmm = conn.CreateCommand() )
			{

				// The placeholders are bound by position, so the five Add calls below must follow
				// the order ID, Konto, Kurs, Einheit, RundungsKoef.
				cmm.CommandText = string.Format("INSERT INTO Waehrung (ID, Konto, Kurs, Einheit, RundungsKoef) VALUES (?, ?, ?, ?, ?)");
				cmm.Parameters.Add(Parameter__ID());
				cmm.Parameters.Add(Parameter__Konto());
				cmm.Parameters.Add(Parameter__Kurs());
				cmm.Parameters.Add(Parameter__Einheit());
				cmm.Parameters.Add(Parameter__RundungsKoef());

				if(cmm.ExecuteNonQuery() <= 0)
				{
					throw new System.Exception("Cannot insert Waehrung " );
				}

				// Runs only after at least one row was reported as inserted. The key read back is
				// stored in Nr, while the string field Id stays the code that was sent.
				cmm.CommandText = m_pDatabase.GetCommand__ReadIdentity("Waehrung");
				Nr = System.Convert.ToInt32(cmm.ExecuteScalar());
			}
		}

		public override void ReadData(DbDataReader reader)
		{
			// Nr is the integer key and Id is the string column ID; the two are easy to confuse.
			Nr = DataRecord.ReadInt32(reader, "Nr");
			Id = ReadString(reader, "ID");
			Konto = ReadString(reader, "Konto");
			Kurs = DataRecord.ReadDecimal(reader, "Kurs");
			Einheit = DataRecord.ReadInt32(reader, "Einheit");
			Rundungskoef = DataRecord.ReadDecimal(reader, "RundungsKoef");
		}
	}
}
