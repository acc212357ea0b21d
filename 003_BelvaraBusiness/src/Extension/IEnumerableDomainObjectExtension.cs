/*
 * Builds lookup dictionaries from domain collections, keyed by an ID. Most methods group with
 * GroupBy, so one key holds every matching item in source order. The Adresse, Steuersatz, Konto
 * and Buchungsmethode overloads instead map each key to a single object. All results are
 * materialized at call time, so later changes to the source aren't reflected.
 */
using Belvara.Business.Domain;
using Belvara.Business.ExternalAddress;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Business.Extension
{
	public static class IEnumerableDomainObjectExtension
	{
		/// <summary>
		/// Personenkonten that share a PkID end up in one group; for example, PkIDs 10, 10, 12 give
		/// key 10 with two entries and key 12 with one.
		/// </summary>
		public static Dictionary<int, IEnumerable<Personenkonto>> GroupByPersonenkontoID (this IEnumerable<Personenkonto> personenkonten)
		{
			return
				personenkonten
					.GroupBy (personenkonto => personenkonto.PkID)
					.ToDictionary (groupedPersonenkonten => groupedPersonenkonten.Key, groupedPersonenkonten => (IEnumerable<Personenkonto>)groupedPersonenkonten);
		}

		/// <summary>
		/// GroupBy accepts a null key, but for string keys such as OpID a null key then makes
		/// ToDictionary throw ArgumentNullException; the same holds for the other string-keyed
		/// groupings.
		/// </summary>
		public static Dictionary<string, IEnumerable<OffenerPosten>> GroupByOffenerPostenID (this IEnumerable<OffenerPosten> offenePosten)
		{
			return
				offenePosten
					.GroupBy (offenerPosten => offenerPosten.OpID)
					.ToDictionary (groupedOffenePosten => groupedOffenePosten.Key, groupedOffenePosten => (IEnumerable<OffenerPosten>)groupedOffenePosten);
		}

		public static Dictionary<int, IEnumerable<OffenerPosten>> GroupByPersonenkontoID (this IEnumerable<OffenerPosten> offenePosten)
		{
			return
				offenePosten
					.GroupBy (offenerPosten => offenerPosten.PkID)
					.ToDictionary (groupedOffenePosten => groupedOffenePosten.Key, groupedOffenePosten => (IEnumerable<OffenerPosten>)groupedOffenePosten);
		}

		/// <summary>
		/// Example: BelegNummer values 5, 5, 7 give {5: [first, second], 7: [third]}, with each
		/// group in source order.
		/// </summary>
		public static Dictionary<int, IEnumerable<Buchung>> GroupByBelegNummer (this IEnumerable<Buchung> buchungen)
		{
			return
				buchungen
					.GroupBy (buchung => buchung.BelegNummer)
					.ToDictionary (groupedBuchungen => groupedBuchungen.Key, groupedBuchungen => (IEnumerable<Buchung>)groupedBuchungen);
		}

		public static Dictionary<string, IEnumerable<Buchung>> GroupByKontoID (this IEnumerable<Buchung> buchungen)
		{
			return
				buchungen
					.GroupBy (buchung => buchung.KontoID)
					.ToDictionary (groupedBuchungen => groupedBuchungen.Key, groupedBuchungen => (IEnumerable<Buchung>)groupedBuchungen);
		}

		/// <summary>
		/// Bookings that aren't open-item bookings are dropped before grouping, so they appear
		/// under no OpID; GroupByPkID for bookings filters the same way.
		/// </summary>
		public static Dictionary<string, IEnumerable<Buchung>> GroupByOpID (this IEnumerable<Buchung> buchungen)
		{
			return
				buchungen
					.Where (buchung => buchung.IstOPBuchung)
					.GroupBy (buchung => buchung.OpID)
					.ToDictionary (groupedBuchungen => groupedBuchungen.Key, groupedBuchungen => (IEnumerable<Buchung>)groupedBuchungen);
		}

		public static Dictionary<int, IEnumerable<Buchung>> GroupByPkID (this IEnumerable<Buchung> buchungen)
		{
			return
				buchungen
					.Where (buchung => buchung.IstOPBuchung)
					.GroupBy (buchung => buchung.PkID)
					.ToDictionary (groupedBuchungen => groupedBuchungen.Key, groupedBuchungen => (IEnumerable<Buchung>)groupedBuchungen);
		}

		/// <summary>
		/// Keys compare with the default string equality, so IDs that differ only in case form
		/// separate groups.
		/// </summary>
		public static Dictionary<string, IEnumerable<IAdresse>> GroupByAdresseID (this IEnumerable<IAdresse> adressen)
		{
			return 
				adressen
					.GroupBy (adresse => adresse.AdresseID)
					.ToDictionary (groupedAdressen => groupedAdressen.Key, groupedAdressen => (IEnumerable<IAdresse>)groupedAdressen);
		}

		/// <summary>
		/// Unlike the IAdresse overload, each ID maps to one Adresse, and two addresses with the
		/// same AdresseID make ToDictionary throw ArgumentException.
		/// </summary>
		public static Dictionary<string, Adresse> GroupByAdresseID (this IEnumerable<Adresse> adressen)
		{
			return
				adressen
					.ToDictionary (adresse => adresse.AdresseID);
		}

		public static Dictionary<string, IEnumerable<Kontakt>> GroupByAdresseID (this IEnumerable<Kontakt> kontakte)
		{
			return
				kontakte
					.GroupBy (kontakt => kontakt.AdresseID)
					.ToDictionary (groupedKontakte => groupedKontakte.Key, groupedKontakte => (IEnumerable<Kontakt>)groupedKontakte);
		}

		/// <summary>
		/// Keys come from KontNr, so all Anschriften with the same KontNr share one entry.
		/// </summary>
		public static Dictionary<string, IEnumerable<Anschrift>> GroupByKontaktID (this IEnumerable<Anschrift> anschriften)
		{
			return
				anschriften
					.GroupBy (anschrift => anschrift.KontNr)
					.ToDictionary (groupedanschriften => groupedanschriften.Key, groupedanschriften => (IEnumerable<Anschrift>)groupedanschriften);
		}

		public static Dictionary<int, IEnumerable<Bankverbindung>> GroupByPkID (this IEnumerable<Bankverbindung> bankverbindungen)
		{
			return 
				bankverbindungen
					.GroupBy (bankverbindung => bankverbindung.PkID)
					.ToDictionary (groupedBankverbindungen => groupedBankverbindungen.Key, groupedBankverbindungen => (IEnumerable<Bankverbindung>)groupedBankverbindungen);
		}

		/// <summary>
		/// The Steuersatz, Konto and Buchungsmethode lookups require unique IDs: a duplicate throws
		/// ArgumentException and no partial dictionary is returned.
		/// </summary>
		public static Dictionary<string, Steuersatz> GroupBySteuersatzID (this IEnumerable<Steuersatz> steuersaetze)
		{
			return
				steuersaetze
					.ToDictionary (steuersatz => steuersatz.SteuersatzID);
		}

		public static Dictionary<string, Konto> GroupByKontoID (this IEnumerable<Konto> kontos)
		{
			return
				kontos
					.ToDictionary (konto => konto.KontoID);
		}
		
		public static Dictionary<string, Buchungsmethode> GroupByBuchungsmethodeID (this IEnumerable<Buchungsmethode> buchungsmethoden)
		{
			return
				buchungsmethoden
					.ToDictionary (buchungsmethode => buchungsmethode.BuchungsmethodeID);
		}
	}
}
