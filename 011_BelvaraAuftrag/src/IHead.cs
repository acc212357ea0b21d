/*
 * Declares the contract for an IHead record: numbers and dates for the record itself, address
 * fields, totals, five numbered tax slots, the Abzug and Zuschlag groups, payment and bank data,
 * status fields and further numbers. It also declares an Insert that writes the record through an
 * OleDbConnection supplied by the caller. The interface holds no logic. Every member except Insert
 * is a property with both get and set, so each implementer must store all of them and decide how
 * they map to columns.
 */
using System;
using System.Data.OleDb;
namespace Belvara.Auftrag
{
	public interface IHead
	{
		/// <summary>
		/// Headnr is an int, and IPosi declares a Headnr property with the same int type.
		/// </summary>
		int Headnr
		{
			get;
			set;
		}

		string Doknr
		{
			get;
			set;
		}

		string Doktyp
		{
			get;
			set;
		}

		/// <summary>
		/// Dokdat, Liefdat and Faellig are non-nullable DateTime, so an implementer has no null to
		/// signal an absent date and must represent it some other way.
		/// </summary>
		DateTime Dokdat
		{
			get;
			set;
		}

		int Adrdnr
		{
			get;
			set;
		}

		string Kdnr
		{
			get;
			set;
		}

		string Firma
		{
			get;
			set;
		}

		string Zustaendig
		{
			get;
			set;
		}

		int Ladrdnr
		{
			get;
			set;
		}

		string Lfirma
		{
			get;
			set;
		}

		string Lbranche
		{
			get;
			set;
		}

		string Lstrasse
		{
			get;
			set;
		}

		string Lplz
		{
			get;
			set;
		}

		string Lort
		{
			get;
			set;
		}

		string Lland
		{
			get;
			set;
		}

		string Lzustaendig
		{
			get;
			set;
		}

		DateTime Liefdat
		{
			get;
			set;
		}

		string Liefzeitpunkt
		{
			get;
			set;
		}

		string Lieferbemerkung
		{
			get;
			set;
		}

		decimal Totalpos
		{
			get;
			set;
		}

		/// <summary>
		/// Many amounts come as a plain and an lw pair, all decimal, for example
		/// Totalpos/Totalposlw, Steuer1/Steuerlw1, Abzug/Abzuglw and Totaldok/Totaldoklw. Nothing
		/// here ties the two halves together, so keeping them consistent is left to implementers.
		/// </summary>
		decimal Totalposlw
		{
			get;
			set;
		}

		/// <summary>
		/// Tax data is held in five fixed numbered slots across Steuer, Steuerlw, Steuersatz,
		/// Totalsatz and Totalsatzlw. There is no collection, so a sixth slot would need new
		/// members here and in every implementer.
		/// </summary>
		decimal Steuer1
		{
			get;
			set;
		}

		decimal Steuerlw1
		{
			get;
			set;
		}

		decimal Steuer2
		{
			get;
			set;
		}

		decimal Steuerlw2
		{
			get;
			set;
		}

		decimal Steuer3
		{
			get;
			set;
		}

		decimal Steuerlw3
		{
			get;
			set;
		}

		decimal Steuer4
		{
			get;
			set;
		}

		decimal Steuerlw4
		{
			get;
			set;
		}

		decimal Steuer5
		{
			get;
			set;
		}

		decimal Steuerlw5
		{
			get;
			set;
		}

		decimal Steuersatz1
		{
			get;
			set;
		}

		decimal Steuersatz2
		{
			get;
			set;
		}

		decimal Steuersatz3
		{
			get;
			set;
		}

		decimal Steuersatz4
		{
			get;
			set;
		}

		decimal Steuersatz5
		{
			get;
			set;
		}

		decimal Totalsatz1
		{
			get;
			set;
		}

		decimal Totalsatzlw1
		{
			get;
			set;
		}

		decimal Totalsatz2
		{
			get;
			set;
		}

		decimal Totalsatzlw2
		{
			get;
			set;
		}

		decimal Totalsatz3
		{
			get;
			set;
		}

		decimal Totalsatzlw3
		{
			get;
			set;
		}

		decimal Totalsatz4
		{
			get;
			set;
		}

		decimal Totalsatzlw4
		{
			get;
			set;
		}

		decimal Totalsatz5
		{
			get;
			set;
		}

		decimal Totalsatzlw5
		{
			get;
			set;
		}

		decimal Totalsteuer
		{
			get;
			set;
		}

		decimal Totalsteuerlw
		{
			get;
			set;
		}

		string Banknr
		{
			get;
			set;
		}

		string Esr
		{
			get;
			set;
		}

		string Referenz
		{
			get;
			set;
		}

		string Abzugart
		{
			get;
			set;
		}

		decimal Abzugprozent
		{
			get;
			set;
		}

		decimal Abzug
		{
			get;
			set;
		}

		decimal Abzuglw
		{
			get;
			set;
		}

		string Abzugkonto
		{
			get;
			set;
		}

		string Abzugkostenstelle
		{
			get;
			set;
		}

		string Zuschlagart
		{
			get;
			set;
		}

		decimal Zuschlagprozent
		{
			get;
			set;
		}

		decimal Zuschlag
		{
			get;
			set;
		}

		decimal Zuschlaglw
		{
			get;
			set;
		}

		string Zuschlagkonto
		{
			get;
			set;
		}

		string Zuschlagkostenstelle
		{
			get;
			set;
		}

		decimal Totaldok
		{
			get;
			set;
		}

		decimal Totaldoklw
		{
			get;
			set;
		}

		string Uzeichen
		{
			get;
			set;
		}

		string Izeichen
		{
			get;
			set;
		}

		string Ibestellung
		{
			get;
			set;
		}

		string Versandart
		{
			get;
			set;
		}

		string Vertreter
		{
			get;
			set;
		}

		string Zahlung
		{
			get;
			set;
		}

		string Zahlungid
		{
			get;
			set;
		}

		string Bemerkung
		{
			get;
			set;
		}

		/// <summary>
		/// Verrechnet, Verbucht, Archiviert and Bezahlt are strings, while Checked, Pooldetail and
		/// Posinumprint are bool, so the type does not limit these four to two states.
		/// </summary>
		string Verrechnet
		{
			get;
			set;
		}

		string Verbucht
		{
			get;
			set;
		}

		string Archiviert
		{
			get;
			set;
		}

		string Bezahlt
		{
			get;
			set;
		}

		decimal Saldo
		{
			get;
			set;
		}

		int Buchtyp
		{
			get;
			set;
		}

		string Mwstart
		{
			get;
			set;
		}

		decimal Marge
		{
			get;
			set;
		}

		decimal Margep
		{
			get;
			set;
		}

		bool Checked
		{
			get;
			set;
		}

		int Druckcount
		{
			get;
			set;
		}

		string Waehrung
		{
			get;
			set;
		}

		decimal Kurs
		{
			get;
			set;
		}

		bool Pooldetail
		{
			get;
			set;
		}

		string Kopftext
		{
			get;
			set;
		}

		string Fusstext1
		{
			get;
			set;
		}

		string Fusstext2
		{
			get;
			set;
		}

		decimal Portobetrag
		{
			get;
			set;
		}

		decimal Portogrundgewicht
		{
			get;
			set;
		}

		decimal Portogewicht
		{
			get;
			set;
		}

		decimal Portokonto
		{
			get;
			set;
		}

		decimal Wiranteil
		{
			get;
			set;
		}

		decimal Wirbetrag
		{
			get;
			set;
		}

		decimal Esrbetrag
		{
			get;
			set;
		}

		DateTime Faellig
		{
			get;
			set;
		}

		int Gfnr
		{
			get;
			set;
		}

		string Vdoknr
		{
			get;
			set;
		}

		string Ndoknr
		{
			get;
			set;
		}

		int Vorgangsnr
		{
			get;
			set;
		}

		int Vorgang
		{
			get;
			set;
		}

		bool Posinumprint
		{
			get;
			set;
		}

		int Teillieferheadnr
		{
			get;
			set;
		}

		string Rechnungsart
		{
			get;
			set;
		}

		string Bankid
		{
			get;
			set;
		}

		string Bankkto
		{
			get;
			set;
		}

		string Zahlungsart
		{
			get;
			set;
		}

		string Iban
		{
			get;
			set;
		}

		string Bvid
		{
			get;
			set;
		}

		int Mahnstufe
		{
			get;
			set;
		}

		string Kontaktid
		{
			get;
			set;
		}

		/// <summary>
		/// Insert is the only method. It receives the connection instead of creating one, so the
		/// caller controls the connection's lifetime, and its signature matches IPosi.Insert.
		/// </summary>
		void Insert(OleDbConnection conn);
	}
}
