using System;
using TorroVel.Data;
using System.Data.OleDb;
using System.Data.Common;
namespace Belvara.Auftrag.MandantData
{	
	/// <summary>
	///Diese Klasse repräsentiert einen Datensatz der Tabelle VPOSI der Datenbank. </para>
	/// </summary>
   
	public class Vposi: DataRecord
	{
		/// <summary>
		///Die Eigenschaft <see cref="Posinr"/> entspricht dem Schlüsselfeld <b>PosiNr</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public int Posinr;
		/// <summary>
		///Die Eigenschaft <see cref="Headnr"/> entspricht dem Feld <b>HeadNr</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public int Headnr;
		/// <summary>
		///Die Eigenschaft <see cref="Headposnr"/> entspricht dem Feld <b>HeadPosNr</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Headposnr;
		/// <summary>
		///Die Eigenschaft <see cref="Grpnr"/> entspricht dem Feld <b>GrpNr</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Grpnr;
		/// <summary>
		///Die Eigenschaft <see cref="Grpstatus"/> entspricht dem Feld <b>GrpStatus</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public string Grpstatus;
		/// <summary>
		///Die Eigenschaft <see cref="Autom_artikelnr"/> entspricht dem Feld <b>Autom_ArtikelNr</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public int Autom_artikelnr;
		/// <summary>
		///Die Eigenschaft <see cref="Artnr"/> entspricht dem Feld <b>ArtNr</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public string Artnr;
		/// <summary>
		///Die Eigenschaft <see cref="Artbez"/> entspricht dem Feld <b>ArtBez</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public string Artbez;
		/// <summary>
		///Die Eigenschaft <see cref="Anz"/> entspricht dem Feld <b>Anz</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Anz;
		/// <summary>
		///Die Eigenschaft <see cref="O_anz"/> entspricht dem Feld <b>o_Anz</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal O_anz;
		/// <summary>
		///Die Eigenschaft <see cref="Mengeneinheit"/> entspricht dem Feld <b>Mengeneinheit</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public string Mengeneinheit;
		/// <summary>
		///Die Eigenschaft <see cref="Ep"/> entspricht dem Feld <b>EP</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Ep;
		/// <summary>
		///Die Eigenschaft <see cref="Vp"/> entspricht dem Feld <b>VP</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Vp;
		/// <summary>
		///Die Eigenschaft <see cref="Rabatt"/> entspricht dem Feld <b>Rabatt</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Rabatt;
		/// <summary>
		///Die Eigenschaft <see cref="Mwstcode"/> entspricht dem Feld <b>MWSTCode</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public string Mwstcode;
		/// <summary>
		///Die Eigenschaft <see cref="Ertragskonto"/> entspricht dem Feld <b>ErtragsKonto</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public string Ertragskonto;
		/// <summary>
		///Die Eigenschaft <see cref="Kostenstelle"/> entspricht dem Feld <b>Kostenstelle</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public string Kostenstelle;
		/// <summary>
		///Die Eigenschaft <see cref="Positot"/> entspricht dem Feld <b>PosiTot</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Positot;
		/// <summary>
		///Die Eigenschaft <see cref="Positotlw"/> entspricht dem Feld <b>PosiTotLW</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Positotlw;
		/// <summary>
		///Die Eigenschaft <see cref="Mwstbtrg"/> entspricht dem Feld <b>MWStBtrg</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Mwstbtrg;
		/// <summary>
		///Die Eigenschaft <see cref="Mwstbtrglw"/> entspricht dem Feld <b>MWStBtrgLW</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Mwstbtrglw;
		/// <summary>
		///Die Eigenschaft <see cref="Posityp"/> entspricht dem Feld <b>PosiTyp</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public string Posityp;
		/// <summary>
		///Die Eigenschaft <see cref="Posisteuerung"/> entspricht dem Feld <b>PosiSteuerung</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public string Posisteuerung;
		/// <summary>
		///Die Eigenschaft <see cref="Marge"/> entspricht dem Feld <b>Marge</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Marge;
		/// <summary>
		///Die Eigenschaft <see cref="Einzelgewicht"/> entspricht dem Feld <b>Einzelgewicht</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Einzelgewicht;
		/// <summary>
		///Die Eigenschaft <see cref="Totalgewicht"/> entspricht dem Feld <b>TotalGewicht</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Totalgewicht;
		/// <summary>
		///Die Eigenschaft <see cref="Sernrid"/> entspricht dem Feld <b>SerNrID</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public int Sernrid;
		/// <summary>
		///Die Eigenschaft <see cref="Sernr"/> entspricht dem Feld <b>SerNr</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public string Sernr;
		/// <summary>
		///Die Eigenschaft <see cref="Verkaufseinheit"/> entspricht dem Feld <b>Verkaufseinheit</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Verkaufseinheit;
		/// <summary>
		///Die Eigenschaft <see cref="Stklistelinks"/> entspricht dem Feld <b>StklisteLinks</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public int Stklistelinks;
		/// <summary>
		///Die Eigenschaft <see cref="Stklisterechts"/> entspricht dem Feld <b>StklisteRechts</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public int Stklisterechts;
		/// <summary>
		///Die Eigenschaft <see cref="Stklistegrundmenge"/> entspricht dem Feld <b>StklisteGrundMenge</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Stklistegrundmenge;
		/// <summary>
		///Die Eigenschaft <see cref="Stklistenichtlager"/> entspricht dem Feld <b>StklisteNichtLager</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public int Stklistenichtlager;
		/// <summary>
		///Die Eigenschaft <see cref="Posinum"/> entspricht dem Feld <b>PosiNum</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public string Posinum;
		/// <summary>
		///Die Eigenschaft <see cref="Subnum"/> entspricht dem Feld <b>SubNum</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public string Subnum;
		/// <summary>
		///Die Eigenschaft <see cref="Posartikeltyp"/> entspricht dem Feld <b>PosArtikelTyp</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public byte Posartikeltyp;
		/// <summary>
		///Die Eigenschaft <see cref="Poslagerverbuchung"/> entspricht dem Feld <b>PosLagerVerbuchung</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public byte Poslagerverbuchung;
		/// <summary>
		///Die Eigenschaft <see cref="Teillieferposinr"/> entspricht dem Feld <b>TeillieferPosiNr</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public int Teillieferposinr;
		/// <summary>
		///Die Eigenschaft <see cref="Bestellmenge"/> entspricht dem Feld <b>Bestellmenge</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Bestellmenge;
		/// <summary>
		///Die Eigenschaft <see cref="Geliefert"/> entspricht dem Feld <b>Geliefert</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Geliefert;
		/// <summary>
		///Die Eigenschaft <see cref="Ausstand"/> entspricht dem Feld <b>Ausstand</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Ausstand;
		/// <summary>
		///Die Eigenschaft <see cref="Liefermenge"/> entspricht dem Feld <b>Liefermenge</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public decimal Liefermenge;
		/// <summary>
		///Die Eigenschaft <see cref="Memposi"/> entspricht dem Feld <b>MemPosi</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public string Memposi;
		/// <summary>
		///Die Eigenschaft <see cref="Formelnid"/> entspricht dem Feld <b>FormelnID</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public int Formelnid;
		/// <summary>
		///Die Eigenschaft <see cref="Nichtrabatt"/> entspricht dem Feld <b>nichtRabatt</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public bool Nichtrabatt;
		/// <summary>
		///Die Eigenschaft <see cref="Nichtzuschlag"/> entspricht dem Feld <b>nichtZuschlag</b> der Tabelle <b>VPOSI</b>.
		/// </summary>
		public bool Nichtzuschlag;

		/// <summary>
		///Konstruktor der Klasse <see cref="Vposi"/>. Benutzen Sie diesen Konstruktor, wenn Sie kein <i>ADO.NET</i> - Objekt gegeben haben.
		/// </summary>
		/// <param name="pDatabase">Die Instanz der <see cref="IDatabase"/>.</param>
		public Vposi(IDatabase pDatabase) : base(pDatabase)
		{ 
			// The table name is kept on the base record, and the identity lookup in Insert passes
			// the same literal "VPOSI"; renaming the table means changing both.
			m_TableName = "VPOSI";
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>PosiNr</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__PosiNr()
		{
			// PosiNr is the key filled in by the database, so Insert never sends this parameter;
			// it is only for statements that address an existing row.
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("PosiNr", OleDbType.Integer, 4);
			pParameter.Value = Posinr;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>HeadNr</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__HeadNr()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("HeadNr", OleDbType.Integer, 4);
			pParameter.Value = Headnr;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>HeadPosNr</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__HeadPosNr()
		{
			// The field is a decimal, but the parameter is typed as an 8-byte Double, so the value
			// is stored as a binary double. Decimal fractions such as 0.1 are not exact there, and
			// very large or very precise values lose digits.
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("HeadPosNr", OleDbType.Double, 8);
			pParameter.Value = Headposnr;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>GrpNr</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__GrpNr()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("GrpNr", OleDbType.Double, 8);
			pParameter.Value = Grpnr;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>GrpStatus</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__GrpStatus()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("GrpStatus", OleDbType.VarChar, 5);
			// Only null becomes DBNull. An empty string is sent as an empty string and not as
			// NULL.
			if(Grpstatus == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Grpstatus;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Autom_ArtikelNr</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Autom_ArtikelNr()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Autom_ArtikelNr", OleDbType.Integer, 4);
			pParameter.Value = Autom_artikelnr;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>ArtNr</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__ArtNr()
		{
			// Declared size 20. If the string is longer than that, OLE DB may truncate it or
			// reject it, depending on the provider.
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("ArtNr", OleDbType.VarChar, 20);
			if(Artnr == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Artnr;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>ArtBez</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__ArtBez()
		{
			// The text goes as LongVarChar, declared at 65500 characters, so long descriptions are
			// not limited to a short VarChar size.
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("ArtBez", OleDbType.LongVarChar, 65500);
			if(Artbez == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Artbez;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Anz</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Anz()
		{
			// Quantities go through Double just like the prices, so a decimal read back through
			// ReadDecimal can differ from what was written in its last digits.
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Anz", OleDbType.Double, 8);
			pParameter.Value = Anz;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>o_Anz</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__o_Anz()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("o_Anz", OleDbType.Double, 8);
			pParameter.Value = O_anz;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Mengeneinheit</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Mengeneinheit()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Mengeneinheit", OleDbType.VarChar, 8);
			if(Mengeneinheit == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Mengeneinheit;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>EP</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__EP()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("EP", OleDbType.Double, 8);
			pParameter.Value = Ep;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>VP</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__VP()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("VP", OleDbType.Double, 8);
			pParameter.Value = Vp;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Rabatt</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Rabatt()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Rabatt", OleDbType.Double, 8);
			pParameter.Value = Rabatt;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>MWSTCode</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__MWSTCode()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("MWSTCode", OleDbType.VarChar, 5);
			if(Mwstcode == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Mwstcode;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>ErtragsKonto</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__ErtragsKonto()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("ErtragsKonto", OleDbType.VarChar, 13);
			if(Ertragskonto == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Ertragskonto;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Kostenstelle</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Kostenstelle()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Kostenstelle", OleDbType.VarChar, 13);
			if(Kostenstelle == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Kostenstelle;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>PosiTot</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__PosiTot()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("PosiTot", OleDbType.Double, 8);
			pParameter.Value = Positot;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>PosiTotLW</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__PosiTotLW()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("PosiTotLW", OleDbType.Double, 8);
			pParameter.Value = Positotlw;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>MWStBtrg</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__MWStBtrg()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("MWStBtrg", OleDbType.Double, 8);
			pParameter.Value = Mwstbtrg;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>MWStBtrgLW</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__MWStBtrgLW()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("MWStBtrgLW", OleDbType.Double, 8);
			pParameter.Value = Mwstbtrglw;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>PosiTyp</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__PosiTyp()
		{
			// Declared size 1: PosiTyp holds a single character. Longer strings exceed the
			// declared size.
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("PosiTyp", OleDbType.VarChar, 1);
			if(Posityp == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Posityp;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>PosiSteuerung</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__PosiSteuerung()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("PosiSteuerung", OleDbType.VarChar, 1);
			if(Posisteuerung == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Posisteuerung;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Marge</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Marge()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Marge", OleDbType.Double, 8);
			pParameter.Value = Marge;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Einzelgewicht</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Einzelgewicht()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Einzelgewicht", OleDbType.Double, 8);
			pParameter.Value = Einzelgewicht;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>TotalGewicht</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__TotalGewicht()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("TotalGewicht", OleDbType.Double, 8);
			pParameter.Value = Totalgewicht;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>SerNrID</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__SerNrID()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("SerNrID", OleDbType.Integer, 4);
			pParameter.Value = Sernrid;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>SerNr</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__SerNr()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("SerNr", OleDbType.VarChar, 30);
			if(Sernr == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Sernr;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Verkaufseinheit</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Verkaufseinheit()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Verkaufseinheit", OleDbType.Double, 8);
			pParameter.Value = Verkaufseinheit;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>StklisteLinks</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__StklisteLinks()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("StklisteLinks", OleDbType.Integer, 4);
			pParameter.Value = Stklistelinks;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>StklisteRechts</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__StklisteRechts()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("StklisteRechts", OleDbType.Integer, 4);
			pParameter.Value = Stklisterechts;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>StklisteGrundMenge</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__StklisteGrundMenge()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("StklisteGrundMenge", OleDbType.Double, 8);
			pParameter.Value = Stklistegrundmenge;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>StklisteNichtLager</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__StklisteNichtLager()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("StklisteNichtLager", OleDbType.Integer, 4);
			pParameter.Value = Stklistenichtlager;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>PosiNum</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__PosiNum()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("PosiNum", OleDbType.VarChar, 50);
			if(Posinum == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Posinum;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>SubNum</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__SubNum()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("SubNum", OleDbType.VarChar, 50);
			if(Subnum == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Subnum;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>PosArtikelTyp</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__PosArtikelTyp()
		{
			// A byte is sent as UnsignedTinyInt of size 1, so the range 0..255 of the C# type matches the
			// declared parameter.
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("PosArtikelTyp", OleDbType.UnsignedTinyInt, 1);
			pParameter.Value = Posartikeltyp;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>PosLagerVerbuchung</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__PosLagerVerbuchung()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("PosLagerVerbuchung", OleDbType.UnsignedTinyInt, 1);
			pParameter.Value = Poslagerverbuchung;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>TeillieferPosiNr</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__TeillieferPosiNr()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("TeillieferPosiNr", OleDbType.Integer, 4);
			pParameter.Value = Teillieferposinr;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Bestellmenge</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Bestellmenge()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Bestellmenge", OleDbType.Double, 8);
			pParameter.Value = Bestellmenge;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Geliefert</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Geliefert()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Geliefert", OleDbType.Double, 8);
			pParameter.Value = Geliefert;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Ausstand</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Ausstand()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Ausstand", OleDbType.Double, 8);
			pParameter.Value = Ausstand;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>Liefermenge</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__Liefermenge()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("Liefermenge", OleDbType.Double, 8);
			pParameter.Value = Liefermenge;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>MemPosi</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__MemPosi()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("MemPosi", OleDbType.LongVarChar, 65500);
			if(Memposi == null)
			{
				pParameter.Value = System.DBNull.Value;
			}
			else
			{
				pParameter.Value = Memposi;
			}
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>FormelnID</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__FormelnID()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("FormelnID", OleDbType.Integer, 4);
			pParameter.Value = Formelnid;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>nichtRabatt</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__nichtRabatt()
		{
			// The flags are written as OLE DB Boolean values and read back through ReadBoolean in
			// ReadData.
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("nichtRabatt", OleDbType.Boolean, 1);
			pParameter.Value = Nichtrabatt;
			return pParameter;
		}

		/// <summary>
		///Erstellt einen Parameter des Feldes <b>nichtZuschlag</b>.
		/// </summary>
		/// <returns><see cref="OleDbParameter"/></returns>
		public System.Data.OleDb.OleDbParameter Parameter__nichtZuschlag()
		{
			System.Data.OleDb.OleDbParameter pParameter = new System.Data.OleDb.OleDbParameter("nichtZuschlag", OleDbType.Boolean, 1);
			pParameter.Value = Nichtzuschlag;
			return pParameter;
		}

		/// <summary>
		///Die Methode fügt neue Zeilen in die Datenbank ein. Der Schlüsselwert der neuen Zeilen wird in den entsprechenden Eigenschaftsvariablen gespeichert.
		/// </summary>
		public void Insert(System.Data.OleDb.OleDbConnection conn)
		{
			// The command is disposed when the block ends. The connection passed in must already
			// be open, and it is not closed here.
			using ( OleDbCommand cmm = conn.CreateCommand() )
			{

				// OLE DB binds "?" placeholders by position, not by name. The Parameters.Add calls
				// below must therefore follow this column list exactly: 45 columns, 45
				// placeholders and 45 Add calls. Adding, removing or reordering a column means
				// changing all three in step, or values land in the wrong columns. PosiNr is left
				// out because the database assigns it.
				cmm.CommandText = string.Format("INSERT INTO VPOSI (HeadNr, HeadPosNr, GrpNr, GrpStatus, Autom_ArtikelNr, ArtNr, ArtBez, Anz, o_Anz, Mengeneinheit, EP, VP, Rabatt, MWSTCode, ErtragsKonto, Kostenstelle, PosiTot, PosiTotLW, MWStBtrg, MWStBtrgLW, PosiTyp, PosiSteuerung, Marge, Einzelgewicht, TotalGewicht, SerNrID, SerNr, Verkaufseinheit, StklisteLinks, StklisteRechts, StklisteGrundMenge, StklisteNichtLager, PosiNum, SubNum, PosArtikelTyp, PosLagerVerbuchung, TeillieferPosiNr, Bestellmenge, Geliefert, Ausstand, Liefermenge, MemPosi, FormelnID, nichtRabatt, nichtZuschlag) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
				cmm.Parameters.Add(Parameter__HeadNr());
				cmm.Parameters.Add(Parameter__HeadPosNr());
				cmm.Parameters.Add(Parameter__GrpNr());
				cmm.Parameters.Add(Parameter__GrpStatus());
				cmm.Parameters.Add(Parameter__Autom_ArtikelNr());
				cmm.Parameters.Add(Parameter__ArtNr());
				cmm.Parameters.Add(Parameter__ArtBez());
				cmm.Parameters.Add(Parameter__Anz());
				cmm.Parameters.Add(Parameter__o_Anz());
				cmm.Parameters.Add(Parameter__Mengeneinheit());
				cmm.Parameters.Add(Parameter__EP());
				cmm.Parameters.Add(Parameter__VP());
				cmm.Parameters.Add(Parameter__Rabatt());
				cmm.Parameters.Add(Parameter__MWSTCode());
				cmm.Parameters.Add(Parameter__ErtragsKonto());
				cmm.Parameters.Add(Parameter__Kostenstelle());
				cmm.Parameters.Add(Parameter__PosiTot());
				cmm.Parameters.Add(Parameter__PosiTotLW());
				cmm.Parameters.Add(Parameter__MWStBtrg());
				cmm.Parameters.Add(Parameter__MWStBtrgLW());
				cmm.Parameters.Add(Parameter__PosiTyp());
				cmm.Parameters.Add(Parameter__PosiSteuerung());
				cmm.Parameters.Add(Parameter__Marge());
				cmm.Parameters.Add(Parameter__Einzelgewicht());
				cmm.Parameters.Add(Parameter__TotalGewicht());
				cmm.Parameters.Add(Parameter__SerNrID());
				cmm.Parameters.Add(Parameter__SerNr());
				cmm.Parameters.Add(Parameter__Verkaufseinheit());
				cmm.Parameters.Add(Parameter__StklisteLinks());
				cmm.Parameters.Add(Parameter__StklisteRechts());
				cmm.Parameters.Add(Parameter__StklisteGrundMenge());
				cmm.Parameters.Add(Parameter__StklisteNichtLager());
				cmm.Parameters.Add(Parameter__PosiNum());
				cmm.Parameters.Add(Parameter__SubNum());
				cmm.Parameters.Add(Parameter__PosArtikelTyp());
				cmm.Parameters.Add(Parameter__PosLagerVerbuchung());
				cmm.Parameters.Add(Parameter__TeillieferPosiNr());
				cmm.Parameters.Add(Parameter__Bestellmenge());
				cmm.Parameters.Add(Parameter__Geliefert());
				cmm.Parameters.Add(Parameter__Ausstand());
				cmm.Parameters.Add(Parameter__Liefermenge());
				cmm.Parameters.Add(Parameter__MemPosi());
				cmm.Parameters.Add(Parameter__FormelnID());
				cmm.Parameters.Add(Parameter__nichtRabatt());
				cmm.Parameters.Add(Parameter__nichtZuschlag());

				// A count of zero or less means no row was written. In that case an exception is
				// thrown, before the key lookup could read an unrelated identity value.
				if(cmm.ExecuteNonQuery() <= 0)
				{
					throw new System.Exception("Cannot insert VPOSI " );
				}

				// The same command and connection are reused so that the identity query runs in
				// the session that did the insert. The inserted parameters stay attached while it
				// runs.
				cmm.CommandText = m_pDatabase.GetCommand__ReadIdentity("VPOSI");
				// Convert.ToInt32 throws if the scalar is DBNull or not numeric, and the record's
				// key is then left unchanged.
				Posinr = System.Convert.ToInt32(cmm.ExecuteScalar());
			}
		}

		/// <summary>
		/// Fills every field from the current reader row by column name, including the key PosiNr.
		/// The reader must already be positioned on a row that contains all these columns. String
		/// columns go through the instance ReadString; all other columns use the static DataRecord
		/// helpers.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
			Posinr = DataRecord.ReadInt32(reader, "PosiNr");
			Headnr = DataRecord.ReadInt32(reader, "HeadNr");
			Headposnr = DataRecord.ReadDecimal(reader, "HeadPosNr");
			Grpnr = DataRecord.ReadDecimal(reader, "GrpNr");
			Grpstatus = ReadString(reader, "GrpStatus");
			Autom_artikelnr = DataRecord.ReadInt32(reader, "Autom_ArtikelNr");
			Artnr = ReadString(reader, "ArtNr");
			Artbez = ReadString(reader, "ArtBez");
			Anz = DataRecord.ReadDecimal(reader, "Anz");
			O_anz = DataRecord.ReadDecimal(reader, "o_Anz");
			Mengeneinheit = ReadString(reader, "Mengeneinheit");
			Ep = DataRecord.ReadDecimal(reader, "EP");
			Vp = DataRecord.ReadDecimal(reader, "VP");
			Rabatt = DataRecord.ReadDecimal(reader, "Rabatt");
			Mwstcode = ReadString(reader, "MWSTCode");
			Ertragskonto = ReadString(reader, "ErtragsKonto");
			Kostenstelle = ReadString(reader, "Kostenstelle");
			Positot = DataRecord.ReadDecimal(reader, "PosiTot");
			Positotlw = DataRecord.ReadDecimal(reader, "PosiTotLW");
			Mwstbtrg = DataRecord.ReadDecimal(reader, "MWStBtrg");
			Mwstbtrglw = DataRecord.ReadDecimal(reader, "MWStBtrgLW");
			Posityp = ReadString(reader, "PosiTyp");
			Posisteuerung = ReadString(reader, "PosiSteuerung");
			Marge = DataRecord.ReadDecimal(reader, "Marge");
			Einzelgewicht = DataRecord.ReadDecimal(reader, "Einzelgewicht");
			Totalgewicht = DataRecord.ReadDecimal(reader, "TotalGewicht");
			Sernrid = DataRecord.ReadInt32(reader, "SerNrID");
			Sernr = ReadString(reader, "SerNr");
			Verkaufseinheit = DataRecord.ReadDecimal(reader, "Verkaufseinheit");
			Stklistelinks = DataRecord.ReadInt32(reader, "StklisteLinks");
			Stklisterechts = DataRecord.ReadInt32(reader, "StklisteRechts");
			Stklistegrundmenge = DataRecord.ReadDecimal(reader, "StklisteGrundMenge");
			Stklistenichtlager = DataRecord.ReadInt32(reader, "StklisteNichtLager");
			Posinum = ReadString(reader, "PosiNum");
			Subnum = ReadString(reader, "SubNum");
			Posartikeltyp = DataRecord.ReadByte(reader, "PosArtikelTyp");
			Poslagerverbuchung = DataRecord.ReadByte(reader, "PosLagerVerbuchung");
			Teillieferposinr = DataRecord.ReadInt32(reader, "TeillieferPosiNr");
			Bestellmenge = DataRecord.ReadDecimal(reader, "Bestellmenge");
			Geliefert = DataRecord.ReadDecimal(reader, "Geliefert");
			Ausstand = DataRecord.ReadDecimal(reader, "Ausstand");
			Liefermenge = DataRecord.ReadDecimal(reader, "Liefermenge");
			Memposi = ReadString(reader, "MemPosi");
			Formelnid = DataRecord.ReadInt32(reader, "FormelnID");
			Nichtrabatt = DataRecord.ReadBoolean(reader, "nichtRabatt");
			Nichtzuschlag = DataRecord.ReadBoolean(reader, "nichtZuschlag");
		}
	}
}
