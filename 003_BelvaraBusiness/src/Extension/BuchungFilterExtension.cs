/*
 * Gives Beleg, Buchungen, List<Buchung> and IEnumerable<Buchung> fluent filtering by an IFilter,
 * with FilterBy and Where as two names for the same BuchungFilter calls.
 */
using Belvara.Business.Domain;
using Belvara.Business.Filter;
using Belvara.Components.Filter;
using System.Collections.Generic;

namespace Belvara.Business.Extension
{
	public static class BuchungFilterExtension
	{
		public static Beleg FilterBy (this Beleg beleg, IFilter filter)
		{
			return BuchungFilter.FilterBeleg (beleg, filter);
		}

		public static Buchungen FilterBy (this Buchungen buchungen, IFilter filter)
		{
			return BuchungFilter.FilterBuchungen (buchungen, filter);
		}

		public static List<Buchung> FilterBy (this List<Buchung> buchungen, IFilter filter)
		{
			return BuchungFilter.FilterBuchungen (buchungen, filter);
		}

		public static IEnumerable<Buchung> FilterBy (this IEnumerable<Buchung> buchungen, IFilter filter)
		{
			return BuchungFilter.FilterBuchungen (buchungen, filter);
		}

		/// <summary>
		/// Where takes an IFilter, not a delegate, so these overloads don't clash with LINQ's Where
		/// on IEnumerable&lt;Buchung&gt;; lambda arguments still bind to LINQ.
		/// </summary>
		public static Beleg Where (this Beleg beleg, IFilter filter)
		{
			return BuchungFilter.FilterBeleg (beleg, filter);
		}

		public static Buchungen Where (this Buchungen buchungen, IFilter filter)
		{
			return BuchungFilter.FilterBuchungen (buchungen, filter);
		}

		/// <summary>
		/// Each overload keeps the receiver's type as its return type, so chained calls stay within
		/// the same overload family.
		/// </summary>
		public static List<Buchung> Where (this List<Buchung> buchungen, IFilter filter)
		{
			return BuchungFilter.FilterBuchungen (buchungen, filter);
		}

		public static IEnumerable<Buchung> Where (this IEnumerable<Buchung> buchungen, IFilter filter)
		{
			return BuchungFilter.FilterBuchungen (buchungen, filter);
		}
	}
}
