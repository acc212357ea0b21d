/*
 * Maps rows of three OLE DB tables onto objects that hold one public field per column, fill those
 * fields from a DbDataReader in ReadData, and write them back with a positional INSERT in Insert.
 * Insert gets each value from a per-column Parameter__ method. Those methods turn a null string,
 * or a date whose year is 1800 or earlier, into DBNull so that the column receives NULL, while int
 * and decimal fields are sent as values. Because the SQL uses ? placeholders, OLE DB binds
 * parameters by the order they are added, not by name, so every column list and its Add sequence
 * must stay aligned. Only Abo_produktionslauf reads a generated key back after inserting, using
 * the identity query text supplied by its database object.
 */
using System;

using TorroVel.Tools;
using TorroVel.Data;
using System.Data.OleDb;
using System.Data.Common;


namespace Belvara.Auftrag.AboNtData
{
    /// <summary>
    /// Holds one Abo_Produktionslauf row. Auto_laufnr is the one field Insert leaves out of its
    /// column list; Insert sets it afterwards from the identity query, so after a successful Insert
    /// the object carries the number the database assigned.
    /// </summary>
    public class Abo_produktionslauf : TorroVel.Data.DataRecord 
    {
        #region Database Fields

        /// <summary>
        /// Starts at 0 and is set only by ReadData or at the end of Insert. Insert never sends it,
        /// so any value assigned beforehand is ignored and then overwritten.
        /// </summary>
        public int Auto_laufnr = 0;

        /// <summary>
        /// A DateTime left at its default has Year 1, which Parameter__Datum treats as missing and
        /// writes as NULL.
        /// </summary>
        public System.DateTime Datum;

        public string Uzeichen;

        public string Feld1;

        public string Feld2;

        public string Feld3;

        public string Feld4;

        public string Feld5;

        public string Op1;

        public string Op2;

        public string Op3;

        public string Op4;

        public string Op5;

        public string Bed1;

        public string Bed2;

        public string Bed3;

        public string Bed4;

        public string Bed5;

        public string Verk1;

        public string Verk2;

        public string Verk3;

        public string Verk4;

        /// <summary>
        /// Follows the same rule as Datum: a year up to 1800 is written as NULL.
        /// </summary>
        public System.DateTime Faelligbis;

        public string Abotyp;

        public string Code1;

        public string Code2;

        public string Code3;

        public string Code4;

        public string Code5;

        public string Code6;

        #endregion

        /// <summary>
        /// Only records the table name. The fields keep their defaults (null strings, year-1 dates,
        /// 0 for ints) until ReadData or the caller fills them.
        /// </summary>
        public Abo_produktionslauf ( IDatabase pDatabase ) : 
                base ( pDatabase )
        {
            // Kept in the base-class field. Insert repeats the name as a literal in its SQL, so
            // renaming the table means changing both places.
            m_TableName = "Abo_Produktionslauf";
        }

        /// <summary>
        /// Sends Auto_laufnr as is, with no NULL case. Insert does not call this method because the
        /// key comes from the database.
        /// </summary>
        public OleDbParameter Parameter__Auto_LaufNr () 
        {
            return new OleDbParameter ( "Auto_LaufNr", OleDbType.Integer, 10 )
            {
                Value = Auto_laufnr
            };
        }

        public OleDbParameter Parameter__Datum () 
        {
            OleDbParameter par = new OleDbParameter ( "Datum", OleDbType.Date, 19 );
			// The cut-off at year 1800 treats the default DateTime, and any very old date, as no
			// value. Example: new DateTime() has Year 1, so the parameter gets DBNull; 1800-12-31
			// also gets DBNull; 1801-01-01 is sent unchanged.
			if ( Datum.Year <= 1800 )
					par.Value = System.DBNull.Value;
			else
			par.Value = Datum;
            		return par;
        }

        public OleDbParameter Parameter__UZeichen () 
        {
            // Only null becomes DBNull; an empty string is not null and is stored as an empty
            // string. The 20 passed to the constructor is the parameter size for this VarChar.
            OleDbParameter par = new OleDbParameter ( "UZeichen", OleDbType.VarChar , 20);
			if ( Uzeichen == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Uzeichen;
            		return par;
        }

        public OleDbParameter Parameter__Feld1 () 
        {
            // Feld1 to Feld5 share this pattern: a VarChar parameter of size 50, with null mapped
            // to DBNull.
            OleDbParameter par = new OleDbParameter ( "Feld1", OleDbType.VarChar , 50);
			if ( Feld1 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Feld1;
            		return par;
        }

        public OleDbParameter Parameter__Feld2 () 
        {
            OleDbParameter par = new OleDbParameter ( "Feld2", OleDbType.VarChar , 50);
			if ( Feld2 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Feld2;
            		return par;
        }

        public OleDbParameter Parameter__Feld3 () 
        {
            OleDbParameter par = new OleDbParameter ( "Feld3", OleDbType.VarChar , 50);
			if ( Feld3 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Feld3;
            		return par;
        }

        public OleDbParameter Parameter__Feld4 () 
        {
            OleDbParameter par = new OleDbParameter ( "Feld4", OleDbType.VarChar , 50);
			if ( Feld4 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Feld4;
            		return par;
        }

        public OleDbParameter Parameter__Feld5 () 
        {
            OleDbParameter par = new OleDbParameter ( "Feld5", OleDbType.VarChar , 50);
			if ( Feld5 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Feld5;
            		return par;
        }

        public OleDbParameter Parameter__OP1 () 
        {
            // OP1 to OP5 follow the same null-to-DBNull rule, with a size of 10.
            OleDbParameter par = new OleDbParameter ( "OP1", OleDbType.VarChar , 10);
			if ( Op1 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Op1;
            		return par;
        }

        public OleDbParameter Parameter__OP2 () 
        {
            OleDbParameter par = new OleDbParameter ( "OP2", OleDbType.VarChar , 10);
			if ( Op2 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Op2;
            		return par;
        }

        public OleDbParameter Parameter__OP3 () 
        {
            OleDbParameter par = new OleDbParameter ( "OP3", OleDbType.VarChar , 10);
			if ( Op3 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Op3;
            		return par;
        }

        public OleDbParameter Parameter__OP4 () 
        {
            OleDbParameter par = new OleDbParameter ( "OP4", OleDbType.VarChar , 10);
			if ( Op4 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Op4;
            		return par;
        }

        public OleDbParameter Parameter__OP5 () 
        {
            OleDbParameter par = new OleDbParameter ( "OP5", OleDbType.VarChar , 10);
			if ( Op5 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Op5;
            		return par;
        }

        public OleDbParameter Parameter__Bed1 () 
        {
            // Bed1 to Bed5 use size 50 and the same null rule.
            OleDbParameter par = new OleDbParameter ( "Bed1", OleDbType.VarChar , 50);
			if ( Bed1 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Bed1;
            		return par;
        }

        public OleDbParameter Parameter__Bed2 () 
        {
            OleDbParameter par = new OleDbParameter ( "Bed2", OleDbType.VarChar , 50);
			if ( Bed2 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Bed2;
            		return par;
        }

        public OleDbParameter Parameter__Bed3 () 
        {
            OleDbParameter par = new OleDbParameter ( "Bed3", OleDbType.VarChar , 50);
			if ( Bed3 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Bed3;
            		return par;
        }

        public OleDbParameter Parameter__Bed4 () 
        {
            OleDbParameter par = new OleDbParameter ( "Bed4", OleDbType.VarChar , 50);
			if ( Bed4 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Bed4;
            		return par;
        }

        public OleDbParameter Parameter__Bed5 () 
        {
            OleDbParameter par = new OleDbParameter ( "Bed5", OleDbType.VarChar , 50);
			if ( Bed5 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Bed5;
            		return par;
        }

        public OleDbParameter Parameter__Verk1 () 
        {
            // Verk1 to Verk4 use size 10 and the same null rule.
            OleDbParameter par = new OleDbParameter ( "Verk1", OleDbType.VarChar , 10);
			if ( Verk1 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Verk1;
            		return par;
        }

        public OleDbParameter Parameter__Verk2 () 
        {
            OleDbParameter par = new OleDbParameter ( "Verk2", OleDbType.VarChar , 10);
			if ( Verk2 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Verk2;
            		return par;
        }

        public OleDbParameter Parameter__Verk3 () 
        {
            OleDbParameter par = new OleDbParameter ( "Verk3", OleDbType.VarChar , 10);
			if ( Verk3 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Verk3;
            		return par;
        }

        public OleDbParameter Parameter__Verk4 () 
        {
            OleDbParameter par = new OleDbParameter ( "Verk4", OleDbType.VarChar , 10);
			if ( Verk4 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Verk4;
            		return par;
        }

        public OleDbParameter Parameter__FaelligBis () 
        {
            // FaelligBis uses the same year-1800 test as Datum, so an unset due date is stored as
            // NULL.
            OleDbParameter par = new OleDbParameter ( "FaelligBis", OleDbType.Date, 19 );
			if ( Faelligbis.Year <= 1800 )
					par.Value = System.DBNull.Value;
			else
			par.Value = Faelligbis;
            		return par;
        }

        public OleDbParameter Parameter__AboTyp () 
        {
            // AboTyp is a VarChar of size 50; a null value is stored as NULL.
            OleDbParameter par = new OleDbParameter ( "AboTyp", OleDbType.VarChar , 50);
			if ( Abotyp == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Abotyp;
            		return par;
        }

        public OleDbParameter Parameter__Code1 () 
        {
            // Code1 to Code6 are all VarChar of size 50 with the null-to-DBNull rule.
            OleDbParameter par = new OleDbParameter ( "Code1", OleDbType.VarChar , 50);
			if ( Code1 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Code1;
            		return par;
        }

        public OleDbParameter Parameter__Code2 () 
        {
            OleDbParameter par = new OleDbParameter ( "Code2", OleDbType.VarChar , 50);
			if ( Code2 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Code2;
            		return par;
        }

        public OleDbParameter Parameter__Code3 () 
        {
            OleDbParameter par = new OleDbParameter ( "Code3", OleDbType.VarChar , 50);
			if ( Code3 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Code3;
            		return par;
        }

        public OleDbParameter Parameter__Code4 () 
        {
            OleDbParameter par = new OleDbParameter ( "Code4", OleDbType.VarChar , 50);
			if ( Code4 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Code4;
            		return par;
        }

        public OleDbParameter Parameter__Code5 () 
        {
            OleDbParameter par = new OleDbParameter ( "Code5", OleDbType.VarChar , 50);
			if ( Code5 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Code5;
            		return par;
        }

        public OleDbParameter Parameter__Code6 () 
        {
            OleDbParameter par = new OleDbParameter ( "Code6", OleDbType.VarChar , 50);
			if ( Code6 == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Code6;
            		return par;
		}


        public void Insert(OleDbConnection conn)
        {
			// The using block disposes only the command. The connection stays under the caller's
			// control and must already be open when the command executes.
			using ( OleDbCommand cmd = conn.CreateCommand () ) 
			{ 
			// string.Format gets no arguments, and the text contains no braces, so it returns the
			// SQL unchanged. Auto_LaufNr is not listed, and the 29 columns match 29 placeholders
			// and the 29 Add calls that follow.
			cmd.CommandText = string.Format("INSERT INTO Abo_Produktionslauf ([Datum], [UZeichen], [Feld1], [Feld2], [Feld3], [Feld4], [Feld5], [OP1], [OP2], [OP3], [OP4], [OP5], [Bed1], [Bed2], [Bed3], [Bed4], [Bed5], [Verk1], [Verk2], [Verk3], [Verk4], [FaelligBis], [AboTyp], [Code1], [Code2], [Code3], [Code4], [Code5], [Code6]) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
			// The parameters are added in exactly the column order above. Because OLE DB matches ?
			// placeholders by position, swapping two Add lines would store values in each other's
			// columns whenever their types convert.
			cmd.Parameters.Add ( Parameter__Datum () );
			cmd.Parameters.Add ( Parameter__UZeichen () );
			cmd.Parameters.Add ( Parameter__Feld1 () );
			cmd.Parameters.Add ( Parameter__Feld2 () );
			cmd.Parameters.Add ( Parameter__Feld3 () );
			cmd.Parameters.Add ( Parameter__Feld4 () );
			cmd.Parameters.Add ( Parameter__Feld5 () );
			cmd.Parameters.Add ( Parameter__OP1 () );
			cmd.Parameters.Add ( Parameter__OP2 () );
			cmd.Parameters.Add ( Parameter__OP3 () );
			cmd.Parameters.Add ( Parameter__OP4 () );
			cmd.Parameters.Add ( Parameter__OP5 () );
			cmd.Parameters.Add ( Parameter__Bed1 () );
			cmd.Parameters.Add ( Parameter__Bed2 () );
			cmd.Parameters.Add ( Parameter__Bed3 () );
			cmd.Parameters.Add ( Parameter__Bed4 () );
			cmd.Parameters.Add ( Parameter__Bed5 () );
			cmd.Parameters.Add ( Parameter__Verk1 () );
			cmd.Parameters.Add ( Parameter__Verk2 () );
			cmd.Parameters.Add ( Parameter__Verk3 () );
			cmd.Parameters.Add ( Parameter__Verk4 () );
			cmd.Parameters.Add ( Parameter__FaelligBis () );
			cmd.Parameters.Add ( Parameter__AboTyp () );
			cmd.Parameters.Add ( Parameter__Code1 () );
			cmd.Parameters.Add ( Parameter__Code2 () );
			cmd.Parameters.Add ( Parameter__Code3 () );
			cmd.Parameters.Add ( Parameter__Code4 () );
			cmd.Parameters.Add ( Parameter__Code5 () );
			cmd.Parameters.Add ( Parameter__Code6 () );
			// ExecuteNonQuery returns the number of rows affected. A result of zero or less means
			// nothing was stored, so the method throws before it tries to read a key.
			if ( cmd.ExecuteNonQuery () <= 0 )
			{
				throw new System.Exception("Cannot insert Abo_Produktionslauf ");
			}
			// The same command object is reused for the identity query. Its text comes from
			// m_pDatabase for this table name, but the query runs on conn, the connection that
			// performed the insert.
			cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity ( "Abo_Produktionslauf" );
			// ExecuteScalar returns the first column of the first row, and Convert.ToInt32 turns
			// that value into the new key stored in Auto_laufnr.
			Auto_laufnr = System.Convert.ToInt32 ( cmd.ExecuteScalar () );
      }
    }


        public override void ReadData(DbDataReader reader)
        {
			// ReadData does not advance the reader; it copies the columns of the current row,
			// looked up by name through the base-class helpers, into the fields. Auto_LaufNr is
			// read here, unlike in Insert.
			Auto_laufnr = ReadInt32 ( reader, "Auto_LaufNr" );
			Datum = ReadDateTime ( reader, "Datum" );
			Uzeichen = ReadString ( reader, "UZeichen" );
			Feld1 = ReadString ( reader, "Feld1" );
			Feld2 = ReadString ( reader, "Feld2" );
			Feld3 = ReadString ( reader, "Feld3" );
			Feld4 = ReadString ( reader, "Feld4" );
			Feld5 = ReadString ( reader, "Feld5" );
			Op1 = ReadString ( reader, "OP1" );
			Op2 = ReadString ( reader, "OP2" );
			Op3 = ReadString ( reader, "OP3" );
			Op4 = ReadString ( reader, "OP4" );
			Op5 = ReadString ( reader, "OP5" );
			Bed1 = ReadString ( reader, "Bed1" );
			Bed2 = ReadString ( reader, "Bed2" );
			Bed3 = ReadString ( reader, "Bed3" );
			Bed4 = ReadString ( reader, "Bed4" );
			Bed5 = ReadString ( reader, "Bed5" );
			Verk1 = ReadString ( reader, "Verk1" );
			Verk2 = ReadString ( reader, "Verk2" );
			Verk3 = ReadString ( reader, "Verk3" );
			Verk4 = ReadString ( reader, "Verk4" );
			Faelligbis = ReadDateTime ( reader, "FaelligBis" );
			Abotyp = ReadString ( reader, "AboTyp" );
			Code1 = ReadString ( reader, "Code1" );
			Code2 = ReadString ( reader, "Code2" );
			Code3 = ReadString ( reader, "Code3" );
			Code4 = ReadString ( reader, "Code4" );
			Code5 = ReadString ( reader, "Code5" );
			Code6 = ReadString ( reader, "Code6" );
		}


	}
		
    /// <summary>
    /// Holds one Abo_Provlauf row. Unlike Abo_produktionslauf, Insert writes Auto_laufnr explicitly
    /// and reads nothing back, so the caller has to set it first; if it is left at 0, the row is
    /// stored with 0.
    /// </summary>
    public class Abo_provlauf : TorroVel.Data.DataRecord 
    {
        #region Database Fields

        public int Auto_laufnr = 0;

        public string Abonr;

        public string Artnummer;

        /// <summary>
        /// An int with no NULL case: the 0 default is sent as 0 unless the caller assigns a value.
        /// </summary>
        public int Autom_artikelnr = 0;

        /// <summary>
        /// Neuwert, Altwert and Menge are held as decimal and read with ReadDecimal, but their
        /// parameter methods bind them as OleDbType.Double.
        /// </summary>
        public decimal Neuwert;

        public decimal Altwert;

        public decimal Menge;

        #endregion

        public Abo_provlauf ( IDatabase pDatabase ) : 
                base ( pDatabase )
        {
            // Insert repeats this table name as a literal in its SQL.
            m_TableName = "Abo_Provlauf";
        }

        /// <summary>
        /// This key is sent as is, so Insert stores whatever number the caller assigned, including
        /// the 0 default.
        /// </summary>
        public OleDbParameter Parameter__Auto_LaufNr () 
        {
            return new OleDbParameter ( "Auto_LaufNr", OleDbType.Integer, 10 )
            {
                Value = Auto_laufnr
            };
        }

        public OleDbParameter Parameter__AboNr () 
        {
            // AboNr is a VarChar of size 10; null becomes DBNull.
            OleDbParameter par = new OleDbParameter ( "AboNr", OleDbType.VarChar , 10);
			if ( Abonr == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Abonr;
            		return par;
        }

        public OleDbParameter Parameter__ArtNummer () 
        {
            // ArtNummer is a VarChar of size 20 with the same null rule.
            OleDbParameter par = new OleDbParameter ( "ArtNummer", OleDbType.VarChar , 20);
			if ( Artnummer == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Artnummer;
            		return par;
        }

        /// <summary>
        /// Integer parameters have no null case, so an unset Autom_artikelnr is written as 0 rather
        /// than NULL.
        /// </summary>
        public OleDbParameter Parameter__Autom_ArtikelNr () 
        {
            return new OleDbParameter ( "Autom_ArtikelNr", OleDbType.Integer, 10 )
            {
                Value = Autom_artikelnr
            };
        }

        public OleDbParameter Parameter__NeuWert () 
        {
            // The decimal value is bound with type Double. NeuWert, AltWert and Menge all follow
            // this pattern and are never sent as NULL.
            return new OleDbParameter ( "NeuWert", OleDbType.Double, 53 )
            {
                Value = Neuwert
            };
        }

        public OleDbParameter Parameter__AltWert () 
        {
            return new OleDbParameter ( "AltWert", OleDbType.Double, 53 )
            {
                Value = Altwert
            };
        }

        public OleDbParameter Parameter__Menge () 
        {
            return new OleDbParameter ( "Menge", OleDbType.Double, 53 )
            {
                Value = Menge
            };
		}


        public void Insert(OleDbConnection conn)
        {
			using ( OleDbCommand cmd = conn.CreateCommand () ) 
			{ 
			// All seven columns are listed, including Auto_LaufNr, with seven placeholders
			// matching the seven Add calls below in the same order.
			cmd.CommandText = string.Format("INSERT INTO Abo_Provlauf ([Auto_LaufNr], [AboNr], [ArtNummer], [Autom_ArtikelNr], [NeuWert], [AltWert], [Menge]) VALUES (?, ?, ?, ?, ?, ?, ?)");
			cmd.Parameters.Add ( Parameter__Auto_LaufNr () );
			cmd.Parameters.Add ( Parameter__AboNr () );
			cmd.Parameters.Add ( Parameter__ArtNummer () );
			cmd.Parameters.Add ( Parameter__Autom_ArtikelNr () );
			cmd.Parameters.Add ( Parameter__NeuWert () );
			cmd.Parameters.Add ( Parameter__AltWert () );
			cmd.Parameters.Add ( Parameter__Menge () );
			// Zero rows affected throws. No identity is read back because the key was supplied by
			// the caller.
			if ( cmd.ExecuteNonQuery () <= 0 )
			{
				throw new System.Exception("Cannot insert Abo_Provlauf ");
			}
      }
    }


        public override void ReadData(DbDataReader reader)
        {
			// Copies the current row into the fields by column name. NeuWert, AltWert and Menge
			// come back through ReadDecimal even though Insert sends them as Double.
			Auto_laufnr = ReadInt32 ( reader, "Auto_LaufNr" );
			Abonr = ReadString ( reader, "AboNr" );
			Artnummer = ReadString ( reader, "ArtNummer" );
			Autom_artikelnr = ReadInt32 ( reader, "Autom_ArtikelNr" );
			Neuwert = ReadDecimal ( reader, "NeuWert" );
			Altwert = ReadDecimal ( reader, "AltWert" );
			Menge = ReadDecimal ( reader, "Menge" );
		}


	}
		
    /// <summary>
    /// Holds one Abo_Resultat row. Its five DateTime fields follow the year-1800 NULL rule, and
    /// Insert writes all 17 columns without reading any key back.
    /// </summary>
    public class Abo_resultat : TorroVel.Data.DataRecord 
    {
        #region Database Fields

        public string Abonr;

        public System.DateTime Begin;

        public System.DateTime Ende;

        public string Abotyp;

        public string Kdnr;

        public string Firma;

        public string Plz;

        public string Ort;

        public string Code;

        public string Rechzyklus;

        public System.DateTime Rechnung_letzte;

        public System.DateTime Rechnung_naechste;

        public string Dokvorlage;

        public string Markiert;

        /// <summary>
        /// Maps to the column ABC-Kunde. Because the name contains a hyphen, the INSERT has to wrap
        /// it in square brackets, as Access-style SQL requires for such names.
        /// </summary>
        public string Abc_kunde;

        public System.DateTime Mutation;

        public string Sprachcode;

        #endregion

        public Abo_resultat ( IDatabase pDatabase ) : 
                base ( pDatabase )
        {
            // Insert repeats this table name as a literal in its SQL.
            m_TableName = "Abo_Resultat";
        }

        public OleDbParameter Parameter__AboNr () 
        {
            // AboNr is a VarChar of size 10; null becomes DBNull.
            OleDbParameter par = new OleDbParameter ( "AboNr", OleDbType.VarChar , 10);
			if ( Abonr == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Abonr;
            		return par;
        }

        public OleDbParameter Parameter__Begin () 
        {
            OleDbParameter par = new OleDbParameter ( "Begin", OleDbType.Date, 19 );
			// Begin, Ende, Rechnung_Letzte, Rechnung_Naechste and Mutation all use this test: a
			// default DateTime (year 1) or any year up to 1800 is written as NULL.
			if ( Begin.Year <= 1800 )
					par.Value = System.DBNull.Value;
			else
			par.Value = Begin;
            		return par;
        }

        public OleDbParameter Parameter__Ende () 
        {
            OleDbParameter par = new OleDbParameter ( "Ende", OleDbType.Date, 19 );
			if ( Ende.Year <= 1800 )
					par.Value = System.DBNull.Value;
			else
			par.Value = Ende;
            		return par;
        }

        public OleDbParameter Parameter__AboTyp () 
        {
            OleDbParameter par = new OleDbParameter ( "AboTyp", OleDbType.VarChar , 50);
			if ( Abotyp == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Abotyp;
            		return par;
        }

        public OleDbParameter Parameter__Kdnr () 
        {
            // Kdnr and PLZ are VarChar of size 10, while Firma and Ort are size 40; a null value
            // in any of them is stored as NULL.
            OleDbParameter par = new OleDbParameter ( "Kdnr", OleDbType.VarChar , 10);
			if ( Kdnr == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Kdnr;
            		return par;
        }

        public OleDbParameter Parameter__Firma () 
        {
            OleDbParameter par = new OleDbParameter ( "Firma", OleDbType.VarChar , 40);
			if ( Firma == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Firma;
            		return par;
        }

        public OleDbParameter Parameter__PLZ () 
        {
            OleDbParameter par = new OleDbParameter ( "PLZ", OleDbType.VarChar , 10);
			if ( Plz == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Plz;
            		return par;
        }

        public OleDbParameter Parameter__Ort () 
        {
            OleDbParameter par = new OleDbParameter ( "Ort", OleDbType.VarChar , 40);
			if ( Ort == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Ort;
            		return par;
        }

        public OleDbParameter Parameter__Code () 
        {
            // Code is a VarChar of size 20 with the same null rule.
            OleDbParameter par = new OleDbParameter ( "Code", OleDbType.VarChar , 20);
			if ( Code == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Code;
            		return par;
        }

        public OleDbParameter Parameter__RechZyklus () 
        {
            // RechZyklus and DokVorlage are VarChar of size 50, and Markiert is size 10.
            OleDbParameter par = new OleDbParameter ( "RechZyklus", OleDbType.VarChar , 50);
			if ( Rechzyklus == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Rechzyklus;
            		return par;
        }

        public OleDbParameter Parameter__Rechnung_Letzte () 
        {
            OleDbParameter par = new OleDbParameter ( "Rechnung_Letzte", OleDbType.Date, 19 );
			if ( Rechnung_letzte.Year <= 1800 )
					par.Value = System.DBNull.Value;
			else
			par.Value = Rechnung_letzte;
            		return par;
        }

        public OleDbParameter Parameter__Rechnung_Naechste () 
        {
            OleDbParameter par = new OleDbParameter ( "Rechnung_Naechste", OleDbType.Date, 19 );
			if ( Rechnung_naechste.Year <= 1800 )
					par.Value = System.DBNull.Value;
			else
			par.Value = Rechnung_naechste;
            		return par;
        }

        public OleDbParameter Parameter__DokVorlage () 
        {
            OleDbParameter par = new OleDbParameter ( "DokVorlage", OleDbType.VarChar , 50);
			if ( Dokvorlage == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Dokvorlage;
            		return par;
        }

        public OleDbParameter Parameter__Markiert () 
        {
            OleDbParameter par = new OleDbParameter ( "Markiert", OleDbType.VarChar , 10);
			if ( Markiert == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Markiert;
            		return par;
        }

        public OleDbParameter Parameter__ABCKunde () 
        {
            // Declared with size 1, as is SprachCode. The parameter name keeps the hyphen from the
            // column name, but binding is positional, so the name does not affect which column
            // receives the value.
            OleDbParameter par = new OleDbParameter ( "ABC-Kunde", OleDbType.VarChar , 1);
			if ( Abc_kunde == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Abc_kunde;
            		return par;
        }

        public OleDbParameter Parameter__Mutation () 
        {
            OleDbParameter par = new OleDbParameter ( "Mutation", OleDbType.Date, 19 );
			if ( Mutation.Year <= 1800 )
					par.Value = System.DBNull.Value;
			else
			par.Value = Mutation;
            		return par;
        }

        public OleDbParameter Parameter__SprachCode () 
        {
            OleDbParameter par = new OleDbParameter ( "SprachCode", OleDbType.VarChar , 1);
			if ( Sprachcode == null )
					par.Value = System.DBNull.Value;
			else
			par.Value = Sprachcode;
            		return par;
		}


        public void Insert(OleDbConnection conn)
        {
			using ( OleDbCommand cmd = conn.CreateCommand () ) 
			{ 
			// Seventeen bracketed columns match seventeen placeholders; ABC-Kunde needs its
			// brackets because of the hyphen.
			cmd.CommandText = string.Format("INSERT INTO Abo_Resultat ([AboNr], [Begin], [Ende], [AboTyp], [Kdnr], [Firma], [PLZ], [Ort], [Code], [RechZyklus], [Rechnung_Letzte], [Rechnung_Naechste], [DokVorlage], [Markiert], [ABC-Kunde], [Mutation], [SprachCode]) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
			// Added in the same order as the column list, since the ? placeholders are filled by
			// position.
			cmd.Parameters.Add ( Parameter__AboNr () );
			cmd.Parameters.Add ( Parameter__Begin () );
			cmd.Parameters.Add ( Parameter__Ende () );
			cmd.Parameters.Add ( Parameter__AboTyp () );
			cmd.Parameters.Add ( Parameter__Kdnr () );
			cmd.Parameters.Add ( Parameter__Firma () );
			cmd.Parameters.Add ( Parameter__PLZ () );
			cmd.Parameters.Add ( Parameter__Ort () );
			cmd.Parameters.Add ( Parameter__Code () );
			cmd.Parameters.Add ( Parameter__RechZyklus () );
			cmd.Parameters.Add ( Parameter__Rechnung_Letzte () );
			cmd.Parameters.Add ( Parameter__Rechnung_Naechste () );
			cmd.Parameters.Add ( Parameter__DokVorlage () );
			cmd.Parameters.Add ( Parameter__Markiert () );
			cmd.Parameters.Add ( Parameter__ABCKunde () );
			cmd.Parameters.Add ( Parameter__Mutation () );
			cmd.Parameters.Add ( Parameter__SprachCode () );
			// Zero rows affected throws; on success the object is left unchanged, because no
			// generated value is read back.
			if ( cmd.ExecuteNonQuery () <= 0 )
			{
				throw new System.Exception("Cannot insert Abo_Resultat ");
			}
      }
    }


        public override void ReadData(DbDataReader reader)
        {
			// Copies the current row into the fields by column name, including the hyphenated
			// ABC-Kunde, without moving the reader.
			Abonr = ReadString ( reader, "AboNr" );
			Begin = ReadDateTime ( reader, "Begin" );
			Ende = ReadDateTime ( reader, "Ende" );
			Abotyp = ReadString ( reader, "AboTyp" );
			Kdnr = ReadString ( reader, "Kdnr" );
			Firma = ReadString ( reader, "Firma" );
			Plz = ReadString ( reader, "PLZ" );
			Ort = ReadString ( reader, "Ort" );
			Code = ReadString ( reader, "Code" );
			Rechzyklus = ReadString ( reader, "RechZyklus" );
			Rechnung_letzte = ReadDateTime ( reader, "Rechnung_Letzte" );
			Rechnung_naechste = ReadDateTime ( reader, "Rechnung_Naechste" );
			Dokvorlage = ReadString ( reader, "DokVorlage" );
			Markiert = ReadString ( reader, "Markiert" );
			Abc_kunde = ReadString ( reader, "ABC-Kunde" );
			Mutation = ReadDateTime ( reader, "Mutation" );
			Sprachcode = ReadString ( reader, "SprachCode" );
		}


	}
		

		
}
