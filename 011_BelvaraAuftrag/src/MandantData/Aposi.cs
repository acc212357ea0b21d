/*
 * Maps one row of the APOSI table onto the public fields of Aposi and moves it between those
 * fields and an OLE DB database. ReadData fills every field from a data reader by column name.
 * Insert builds an INSERT from the parameter factory methods, runs it, and then reads the
 * generated PosiNr back into the record. Insert must add the parameters in the exact order of its
 * question-mark placeholders, because OLE DB binds them by position, not by name. The table name
 * is set in the constructor, and the database object comes from the DataRecord base.
 */
using System;

using System.Data.OleDb;
using System.Data.Common;

namespace Belvara.Auftrag.MandantData
{
   using TorroVel.Data; 

      
   /// <summary>
   /// One instance holds one position row. The fields are public and carry no validation, so
   /// whatever a caller puts in them is what Insert writes.
   /// </summary>
   public class Aposi : DataRecord
   {
      //*
      // Public table members
      //*

      //
      // fields
      //
      public int      Posinr;
      public int      Headnr;
      /// <summary>
      /// Decimal fields such as this one are sent as OleDbType.Double parameters of size 8 and read
      /// back with ReadDecimal, so the value crosses to the database as a double.
      /// </summary>
      public Decimal  Headposnr;
      public Decimal  Grpnr;
      /// <summary>
      /// String fields may be null. Their parameter methods turn null into DBNull.Value, so the
      /// column is written as SQL NULL instead of the parameter being treated as having no value.
      /// </summary>
      public String   Grpstatus;
      public int      Autom_artikelnr;
      public String   Artnr;
      public String   Artbez;
      public Decimal  Anz;
      public Decimal  O_anz;
      public String   Mengeneinheit;
      public Decimal  Ep;
      public Decimal  Vp;
      public Decimal  Rabatt;
      public String   Mwstcode;
      public String   Ertragskonto;
      public String   Kostenstelle;
      public Decimal  Positot;
      public Decimal  Positotlw;
      public Decimal  Mwstbtrg;
      public Decimal  Mwstbtrglw;
      public String   Posityp;
      public String   Posisteuerung;
      public Decimal  Marge;
      public Decimal  Einzelgewicht;
      public Decimal  Totalgewicht;
      public int      Sernrid;
      public String   Sernr;
      public Decimal  Verkaufseinheit;
      public String   Memposi;
      public int      Formelnid;
      /// <summary>
      /// Both flags go out as OleDbType.Boolean parameters and come back through ReadBoolean.
      /// </summary>
      public bool     Nichtrabatt;
      public bool     Nichtzuschlag;

      //
      // constructor
      //
      public Aposi (IDatabase pDatabase) : base (pDatabase)
      {
         // The constructor only sets the table name and hands the database to DataRecord. Insert
         // later uses the base member m_pDatabase to get its identity query.
         m_TableName = "APOSI";
      }

      //
      // parameters
      //
      
      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__PosiNr()
      {
         // Builds a fresh parameter on every call from the current field value, so a changed
         // Posinr is picked up the next time it is called. Insert does not add this parameter,
         // because PosiNr is left for the database to assign.
         return new OleDbParameter("PosiNr", OleDbType.Integer, 4)
         		{ Value = Posinr };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__HeadNr()
      {
         return new OleDbParameter("HeadNr", OleDbType.Integer, 4)
         		{ Value = Headnr };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__HeadPosNr()
      {
         // HeadPosNr and GrpNr are Decimal fields, so these number-like values are bound as Double
         // rather than as Integer like HeadNr.
         return new OleDbParameter("HeadPosNr", OleDbType.Double, 8)
         		{ Value = Headposnr };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__GrpNr()
      {
         return new OleDbParameter("GrpNr", OleDbType.Double, 8)
         		{ Value = Grpnr };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__GrpStatus()
      {
         OleDbParameter retValue = new
            OleDbParameter("GrpStatus", OleDbType.VarChar, 5);
         // The null check is what lets an unset string reach the database as NULL. For example,
         // Grpstatus = null yields DBNull.Value, while "AB" is sent as-is within the VarChar size
         // of 5.
         if(Grpstatus == null)
	 {
	    retValue.Value = DBNull.Value;
	 }
	 else
	 {
	    retValue.Value = Grpstatus;
	 }
	 return retValue;
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__Autom_ArtikelNr()
      {
         return new OleDbParameter("Autom_ArtikelNr", OleDbType.Integer, 4)
         		{ Value = Autom_artikelnr };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__ArtNr()
      {
         OleDbParameter retValue = new
            OleDbParameter("ArtNr", OleDbType.VarChar, 20);
         if(Artnr == null)
	 {
	    retValue.Value = DBNull.Value;
	 }
	 else
	 {
	    retValue.Value = Artnr;
	 }
	 return retValue;
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__ArtBez()
      {
         // ArtBez and MemPosi use LongVarChar with a size of 65500 rather than a short VarChar, so
         // they can carry much longer text than the other string columns.
         OleDbParameter retValue = new
            OleDbParameter("ArtBez", OleDbType.LongVarChar, 65500);
         if(Artbez == null)
	 {
	    retValue.Value = DBNull.Value;
	 }
	 else
	 {
	    retValue.Value = Artbez;
	 }
	 return retValue;
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__Anz()
      {
         return new OleDbParameter("Anz", OleDbType.Double, 8)
         		{ Value = Anz };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__o_Anz()
      {
         return new OleDbParameter("o_Anz", OleDbType.Double, 8)
         		{ Value = O_anz };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__Mengeneinheit()
      {
         OleDbParameter retValue = new
            OleDbParameter("Mengeneinheit", OleDbType.VarChar, 8);
         if(Mengeneinheit == null)
	 {
	    retValue.Value = DBNull.Value;
	 }
	 else
	 {
	    retValue.Value = Mengeneinheit;
	 }
	 return retValue;
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__EP()
      {
         return new OleDbParameter("EP", OleDbType.Double, 8)
         		{ Value = Ep };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__VP()
      {
         return new OleDbParameter("VP", OleDbType.Double, 8)
         		{ Value = Vp };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__Rabatt()
      {
         return new OleDbParameter("Rabatt", OleDbType.Double, 8)
         		{ Value = Rabatt };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__MWSTCode()
      {
         OleDbParameter retValue = new
            OleDbParameter("MWSTCode", OleDbType.VarChar, 5);
         if(Mwstcode == null)
	 {
	    retValue.Value = DBNull.Value;
	 }
	 else
	 {
	    retValue.Value = Mwstcode;
	 }
	 return retValue;
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__ErtragsKonto()
      {
         OleDbParameter retValue = new
            OleDbParameter("ErtragsKonto", OleDbType.VarChar, 13);
         if(Ertragskonto == null)
	 {
	    retValue.Value = DBNull.Value;
	 }
	 else
	 {
	    retValue.Value = Ertragskonto;
	 }
	 return retValue;
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__Kostenstelle()
      {
         OleDbParameter retValue = new
            OleDbParameter("Kostenstelle", OleDbType.VarChar, 13);
         if(Kostenstelle == null)
	 {
	    retValue.Value = DBNull.Value;
	 }
	 else
	 {
	    retValue.Value = Kostenstelle;
	 }
	 return retValue;
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__PosiTot()
      {
         return new OleDbParameter("PosiTot", OleDbType.Double, 8)
         		{ Value = Positot };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__PosiTotLW()
      {
         return new OleDbParameter("PosiTotLW", OleDbType.Double, 8)
         		{ Value = Positotlw };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__MWStBtrg()
      {
         return new OleDbParameter("MWStBtrg", OleDbType.Double, 8)
         		{ Value = Mwstbtrg };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__MWStBtrgLW()
      {
         return new OleDbParameter("MWStBtrgLW", OleDbType.Double, 8)
         		{ Value = Mwstbtrglw };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__PosiTyp()
      {
         // PosiTyp and PosiSteuerung are declared with size 1, so at most one character is sent
         // for each of them.
         OleDbParameter retValue = new
            OleDbParameter("PosiTyp", OleDbType.VarChar, 1);
         if(Posityp == null)
	 {
	    retValue.Value = DBNull.Value;
	 }
	 else
	 {
	    retValue.Value = Posityp;
	 }
	 return retValue;
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__PosiSteuerung()
      {
         OleDbParameter retValue = new
            OleDbParameter("PosiSteuerung", OleDbType.VarChar, 1);
         if(Posisteuerung == null)
	 {
	    retValue.Value = DBNull.Value;
	 }
	 else
	 {
	    retValue.Value = Posisteuerung;
	 }
	 return retValue;
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__Marge()
      {
         return new OleDbParameter("Marge", OleDbType.Double, 8)
         		{ Value = Marge };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__Einzelgewicht()
      {
         return new OleDbParameter("Einzelgewicht", OleDbType.Double, 8)
         		{ Value = Einzelgewicht };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__TotalGewicht()
      {
         return new OleDbParameter("TotalGewicht", OleDbType.Double, 8)
         		{ Value = Totalgewicht };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__SerNrID()
      {
         // SerNrID is an int with no null branch, so a record that never set it sends 0 rather
         // than NULL.
         return new OleDbParameter("SerNrID", OleDbType.Integer, 4)
         		{ Value = Sernrid };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__SerNr()
      {
         OleDbParameter retValue = new
            OleDbParameter("SerNr", OleDbType.VarChar, 30);
         if(Sernr == null)
	 {
	    retValue.Value = DBNull.Value;
	 }
	 else
	 {
	    retValue.Value = Sernr;
	 }
	 return retValue;
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__Verkaufseinheit()
      {
         return new OleDbParameter("Verkaufseinheit", OleDbType.Double, 8)
         		{ Value = Verkaufseinheit };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__MemPosi()
      {
         OleDbParameter retValue = new
            OleDbParameter("MemPosi", OleDbType.LongVarChar, 65500);
         if(Memposi == null)
	 {
	    retValue.Value = DBNull.Value;
	 }
	 else
	 {
	    retValue.Value = Memposi;
	 }
	 return retValue;
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__FormelnID()
      {
         return new OleDbParameter("FormelnID", OleDbType.Integer, 4)
         		{ Value = Formelnid };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__nichtRabatt()
      {
         // A bool field maps to an OleDbType.Boolean parameter. Unlike the string fields it can
         // never be null, so no DBNull branch is needed.
         return new OleDbParameter("nichtRabatt", OleDbType.Boolean, 1)
         		{ Value = Nichtrabatt };
      }

      /// <summary>
      /// Provide the DataContainer necessary paramater.
      /// </summary>
      public OleDbParameter Parameter__nichtZuschlag()
      {
         return new OleDbParameter("nichtZuschlag", OleDbType.Boolean, 1)
         		{ Value = Nichtzuschlag };
      }

      /// <summary>
      /// Inserts a new record into the table APOSI in the database.
      /// </summary>
      public void Insert (OleDbConnection conn)
      {
      	// The using block disposes the command once both the insert and the identity read are
      	// done. The connection belongs to the caller, who must have opened it before calling.
      	using (OleDbCommand pCmd = conn.CreateCommand())
      	{
         	// The column list starts at HeadNr because PosiNr is left for the database to assign.
         	// The column list, the placeholder list and the Parameters.Add calls below must keep
         	// the same order and the same count, 32 each, or values land in the wrong columns.
         	pCmd.CommandText =
         		"INSERT INTO APOSI (" +
				// PosiNr -  Autonumber
				"HeadNr" + 
				", HeadPosNr" + 
				", GrpNr" + 
				", GrpStatus" + 
				", Autom_ArtikelNr" + 
				", ArtNr" + 
				", ArtBez" + 
				", Anz" + 
				", o_Anz" + 
				", Mengeneinheit" + 
				", EP" + 
				", VP" + 
				", Rabatt" + 
				", MWSTCode" + 
				", ErtragsKonto" + 
				", Kostenstelle" + 
				", PosiTot" + 
				", PosiTotLW" + 
				", MWStBtrg" + 
				", MWStBtrgLW" + 
				", PosiTyp" + 
				", PosiSteuerung" + 
				", Marge" + 
				", Einzelgewicht" + 
				", TotalGewicht" + 
				", SerNrID" + 
				", SerNr" + 
				", Verkaufseinheit" + 
				", MemPosi" + 
				", FormelnID" + 
				", nichtRabatt" + 
				", nichtZuschlag" + 
         		") VALUES (" +
				"?" +         // HeadNr,
				", ?" +         // HeadPosNr,
				", ?" +         // GrpNr,
				", ?" +         // GrpStatus,
				", ?" +         // Autom_ArtikelNr,
				", ?" +         // ArtNr,
				", ?" +         // ArtBez,
				", ?" +         // Anz,
				", ?" +         // o_Anz,
				", ?" +         // Mengeneinheit,
				", ?" +         // EP,
				", ?" +         // VP,
				", ?" +         // Rabatt,
				", ?" +         // MWSTCode,
				", ?" +         // ErtragsKonto,
				", ?" +         // Kostenstelle,
				", ?" +         // PosiTot,
				", ?" +         // PosiTotLW,
				", ?" +         // MWStBtrg,
				", ?" +         // MWStBtrgLW,
				", ?" +         // PosiTyp,
				", ?" +         // PosiSteuerung,
				", ?" +         // Marge,
				", ?" +         // Einzelgewicht,
				", ?" +         // TotalGewicht,
				", ?" +         // SerNrID,
				", ?" +         // SerNr,
				", ?" +         // Verkaufseinheit,
				", ?" +         // MemPosi,
				", ?" +         // FormelnID,
				", ?" +         // nichtRabatt,
				", ?" +         // nichtZuschlag,
         		")";
              	// Parameters are bound by position to the question marks, so this first Add
              	// supplies HeadNr. A new column needs its Add call at the matching position, not
              	// just anywhere in this block.
              	pCmd.Parameters.Add(Parameter__HeadNr());
               	pCmd.Parameters.Add(Parameter__HeadPosNr());
               	pCmd.Parameters.Add(Parameter__GrpNr());
               	pCmd.Parameters.Add(Parameter__GrpStatus());
               	pCmd.Parameters.Add(Parameter__Autom_ArtikelNr());
               	pCmd.Parameters.Add(Parameter__ArtNr());
               	pCmd.Parameters.Add(Parameter__ArtBez());
               	pCmd.Parameters.Add(Parameter__Anz());
               	pCmd.Parameters.Add(Parameter__o_Anz());
               	pCmd.Parameters.Add(Parameter__Mengeneinheit());
               	pCmd.Parameters.Add(Parameter__EP());
               	pCmd.Parameters.Add(Parameter__VP());
               	pCmd.Parameters.Add(Parameter__Rabatt());
               	pCmd.Parameters.Add(Parameter__MWSTCode());
               	pCmd.Parameters.Add(Parameter__ErtragsKonto());
               	pCmd.Parameters.Add(Parameter__Kostenstelle());
               	pCmd.Parameters.Add(Parameter__PosiTot());
               	pCmd.Parameters.Add(Parameter__PosiTotLW());
               	pCmd.Parameters.Add(Parameter__MWStBtrg());
               	pCmd.Parameters.Add(Parameter__MWStBtrgLW());
               	pCmd.Parameters.Add(Parameter__PosiTyp());
               	pCmd.Parameters.Add(Parameter__PosiSteuerung());
               	pCmd.Parameters.Add(Parameter__Marge());
               	pCmd.Parameters.Add(Parameter__Einzelgewicht());
               	pCmd.Parameters.Add(Parameter__TotalGewicht());
               	pCmd.Parameters.Add(Parameter__SerNrID());
               	pCmd.Parameters.Add(Parameter__SerNr());
               	pCmd.Parameters.Add(Parameter__Verkaufseinheit());
               	pCmd.Parameters.Add(Parameter__MemPosi());
               	pCmd.Parameters.Add(Parameter__FormelnID());
               	pCmd.Parameters.Add(Parameter__nichtRabatt());
               	pCmd.Parameters.Add(Parameter__nichtZuschlag());
            	// ExecuteNonQuery reports the number of affected rows. A result of 0 or less means
            	// no row was written, and the method throws before it tries to read a key.
            	if(pCmd.ExecuteNonQuery() <= 0) 
            	{
                	// The message names only the table, not the field values, so a caller that
                	// needs those for diagnosis has to take them from the record itself.
                	throw new Exception("Cannot insert " + "APOSI" + " ");
            	}
            
            	//
            	// read key
            	//
            	pCmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("APOSI");
            	// ExecuteScalar returns the first column of the first row of that query, and
            	// Convert.ToInt32 turns it into the key stored in Posinr. Later calls such as
            	// Parameter__PosiNr then carry the new number.
            	Posinr =  Convert.ToInt32(pCmd.ExecuteScalar());
      	}

      }

      /// <summary>
      /// Overrides the base loader. It copies each column of the reader's current row into the
      /// matching field, including PosiNr, which Insert never writes, so the reader must already be
      /// positioned on a row.
      /// </summary>
      public override void ReadData (DbDataReader reader)
      {
         // Each helper receives the column name rather than an index, so the order of columns in
         // the query does not affect which field gets which value.
         Posinr = ReadInt32(reader, "PosiNr");
         Headnr = ReadInt32(reader, "HeadNr");
         Headposnr = ReadDecimal(reader, "HeadPosNr");
         Grpnr = ReadDecimal(reader, "GrpNr");
         Grpstatus = ReadString(reader, "GrpStatus");
         Autom_artikelnr = ReadInt32(reader, "Autom_ArtikelNr");
         Artnr = ReadString(reader, "ArtNr");
         Artbez = ReadString(reader, "ArtBez");
         Anz = ReadDecimal(reader, "Anz");
         O_anz = ReadDecimal(reader, "o_Anz");
         Mengeneinheit = ReadString(reader, "Mengeneinheit");
         Ep = ReadDecimal(reader, "EP");
         Vp = ReadDecimal(reader, "VP");
         Rabatt = ReadDecimal(reader, "Rabatt");
         Mwstcode = ReadString(reader, "MWSTCode");
         Ertragskonto = ReadString(reader, "ErtragsKonto");
         Kostenstelle = ReadString(reader, "Kostenstelle");
         Positot = ReadDecimal(reader, "PosiTot");
         Positotlw = ReadDecimal(reader, "PosiTotLW");
         Mwstbtrg = ReadDecimal(reader, "MWStBtrg");
         Mwstbtrglw = ReadDecimal(reader, "MWStBtrgLW");
         Posityp = ReadString(reader, "PosiTyp");
         Posisteuerung = ReadString(reader, "PosiSteuerung");
         Marge = ReadDecimal(reader, "Marge");
         Einzelgewicht = ReadDecimal(reader, "Einzelgewicht");
         Totalgewicht = ReadDecimal(reader, "TotalGewicht");
         Sernrid = ReadInt32(reader, "SerNrID");
         Sernr = ReadString(reader, "SerNr");
         Verkaufseinheit = ReadDecimal(reader, "Verkaufseinheit");
         Memposi = ReadString(reader, "MemPosi");
         Formelnid = ReadInt32(reader, "FormelnID");
         // The last two fields complete the set. A new column needs a line here as well as its
         // field, its parameter method and its place in Insert, or the record and the table drift
         // apart.
         Nichtrabatt = ReadBoolean(reader, "nichtRabatt");
         Nichtzuschlag = ReadBoolean(reader, "nichtZuschlag");

      }
   };
}
