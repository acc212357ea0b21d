/*
 * Declares the contract for an IPosi record: properties with get and set for Headnr, article
 * identifiers, amount, tax and account fields, weights, serial number, Stkliste fields and
 * delivery fields. It also declares an Insert through an OleDbConnection supplied by the caller,
 * with the same shape as IHead.
 */
using System.Data.OleDb;
namespace Belvara.Auftrag
{
	public interface IPosi
	{
		int Posinr
		{
			get;
			set;
		}

		int Headnr
		{
			get;
			set;
		}

		/// <summary>
		/// Headposnr and Grpnr are decimal rather than int, so implementers must accept fractional
		/// values for them.
		/// </summary>
		decimal Headposnr
		{
			get;
			set;
		}

		decimal Grpnr
		{
			get;
			set;
		}

		string Grpstatus
		{
			get;
			set;
		}

		int Autom_artikelnr
		{
			get;
			set;
		}

		string Artnr
		{
			get;
			set;
		}

		string Artbez
		{
			get;
			set;
		}

		decimal Anz
		{
			get;
			set;
		}

		decimal O_anz
		{
			get;
			set;
		}

		string Mengeneinheit
		{
			get;
			set;
		}

		decimal Ep
		{
			get;
			set;
		}

		decimal Vp
		{
			get;
			set;
		}

		decimal Rabatt
		{
			get;
			set;
		}

		string Mwstcode
		{
			get;
			set;
		}

		string Ertragskonto
		{
			get;
			set;
		}

		string Kostenstelle
		{
			get;
			set;
		}

		decimal Positot
		{
			get;
			set;
		}

		decimal Positotlw
		{
			get;
			set;
		}

		decimal Mwstbtrg
		{
			get;
			set;
		}

		decimal Mwstbtrglw
		{
			get;
			set;
		}

		string Posityp
		{
			get;
			set;
		}

		string Posisteuerung
		{
			get;
			set;
		}

		decimal Marge
		{
			get;
			set;
		}

		decimal Einzelgewicht
		{
			get;
			set;
		}

		decimal Totalgewicht
		{
			get;
			set;
		}

		int Sernrid
		{
			get;
			set;
		}

		string Sernr
		{
			get;
			set;
		}

		decimal Verkaufseinheit
		{
			get;
			set;
		}

		int Stklistelinks
		{
			get;
			set;
		}

		int Stklisterechts
		{
			get;
			set;
		}

		decimal Stklistegrundmenge
		{
			get;
			set;
		}

		int Stklistenichtlager
		{
			get;
			set;
		}

		string Posinum
		{
			get;
			set;
		}

		string Subnum
		{
			get;
			set;
		}

		/// <summary>
		/// Posartikeltyp and Poslagerverbuchung are byte, so any value stored in them must fit 0 to
		/// 255.
		/// </summary>
		byte Posartikeltyp
		{
			get;
			set;
		}

		byte Poslagerverbuchung
		{
			get;
			set;
		}

		int Teillieferposinr
		{
			get;
			set;
		}

		decimal Bestellmenge
		{
			get;
			set;
		}

		decimal Geliefert
		{
			get;
			set;
		}

		decimal Ausstand
		{
			get;
			set;
		}

		decimal Liefermenge
		{
			get;
			set;
		}

		string Memposi
		{
			get;
			set;
		}

		int Formelnid
		{
			get;
			set;
		}

		bool Nichtrabatt
		{
			get;
			set;
		}

		bool Nichtzuschlag
		{
			get;
			set;
		}

		/// <summary>
		/// Insert has the same signature as IHead.Insert, so a caller can pass one connection to
		/// both.
		/// </summary>
		void Insert(OleDbConnection conn);
	}
}
