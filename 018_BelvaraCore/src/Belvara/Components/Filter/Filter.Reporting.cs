/*
 * Adds the reporting side of the booking filter: merging criteria lists, reading a criterion as
 * one value, building and searching booking filters, and testing row values against criteria. A
 * single-value criterion reuses the lower end of the range, so Wert and ToSingleValueCriteria both
 * read VonWert. The comparer checks take the objects made by ToValueRangeCriteria or
 * ToSingleValueCriteria. The range checks share the private Compare, which compares texts
 * ordinally and any other values through IComparable.
 */
using Belvara.Business.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Components.Filter
{
    /// <summary>What a filter selects.</summary>
    public enum FilterType
    {
        Buchung,
    }

    /// <summary>A criterion for one value (flag, text or list of values).</summary>
    public interface IFilterCriteriaSingleValue : IFilterCriteria
    {
        object Wert { get; }
    }

    /// <summary>One value of a criterion.</summary>
    public class SingleValueCriteria
    {
        public SingleValueCriteria(object wert)
        {
            Wert = wert;
        }

        public object Wert { get; private set; }
    }

    public partial interface IFilter
    {
        FilterType FilterType { get; }

        /// <summary>Adds the criteria of the other filter; a criterion with the same ID is replaced.</summary>
        void MergeCriteriaList(IFilter filter);
    }

    public partial interface IFilterCriteria
    {
        SingleValueCriteria ToSingleValueCriteria();
    }

    public partial class Filter
    {
        public FilterType FilterType
        {
            get { return FilterType.Buchung; }
        }

        public void MergeCriteriaList(IFilter filter)
        {
            foreach (var criteria in filter.CriteriaList)
            {
                // Removing before adding lets the other filter's criterion win. For example, with
                // criterion 5 in both filters, only the incoming criterion is kept, now at the end
                // of the list. RemoveAll drops every own criterion with that ID, not just the
                // first.
                CriteriaList.RemoveAll(eigene => eigene.CriteriaID == criteria.CriteriaID);
                CriteriaList.Add(criteria);
            }
        }
    }

    public partial class FilterCriteria : IFilterCriteriaSingleValue
    {
        public object Wert
        {
            get { return VonWert; }
        }

        public SingleValueCriteria ToSingleValueCriteria()
        {
            return new SingleValueCriteria(VonWert);
        }
    }

    public static partial class FilterFactory
    {
        public static IFilter CreateBuchungFilter()
        {
            return new Filter();
        }

        /// <summary>A booking filter with one range criterion.</summary>
        public static IFilter CreateBuchungFilter(FilterBuchungCriteriaID criteriaID, object vonWert, object bisWert)
        {
            var filter = new Filter();
            filter.CriteriaList.Add(CreateBuchungFilterCriteria(criteriaID, vonWert, bisWert));
            return filter;
        }
    }

    public static partial class FilterUtility
    {
        public static bool HasFilterCriteria(IFilter filter, int criteriaID)
        {
            // A null filter counts as having no criteria, because SearchFilterCriteria would
            // dereference it.
            return filter != null && SearchFilterCriteria(filter, criteriaID) != null;
        }

        /// <summary>The booking-date range of the filter; open ends are DateTime.MinValue and DateTime.MaxValue.</summary>
        public static void ExtractBuchungsDatumFilter(IFilter filter, out DateTime vonUtc, out DateTime bisUtc)
        {
            vonUtc = DateTime.MinValue;
            bisUtc = DateTime.MaxValue;
            // Only the criterion with ID BuchungsdatumzeitUTCVon is read, and its BisWert carries
            // the upper bound. An end that is null or not a DateTime keeps the open default set
            // above.
            var criteria = SearchFilterCriteria(filter, (int)FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon);
            if (criteria != null)
            {
                var range = criteria.ToValueRangeCriteria();
                vonUtc = range.VonWert as DateTime? ?? vonUtc;
                bisUtc = range.BisWert as DateTime? ?? bisUtc;
            }
        }

        /// <summary>The account criteria of the filter select by counter account instead.</summary>
        public static void KontoIDMitGegenKontoIDVergleichen(IFilter filter)
        {
            // ToList takes a snapshot of the matches, so entries of the list can be replaced
            // during the loop. Each replacement keeps the position and the range of the account
            // criterion it replaces.
            foreach (var criteria in filter.CriteriaList.Where(c => c.CriteriaID == (int)FilterBuchungCriteriaID.KontoID).ToList())
            {
                var range = criteria.ToValueRangeCriteria();
                filter.CriteriaList[filter.CriteriaList.IndexOf(criteria)] =
                    FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.GegenKontoID, range.VonWert, range.BisWert);
            }
        }
    }

    public static partial class FilterComparer
    {
        public static bool IsValueBeforeRange(ValueRangeCriteria criteria, object value)
        {
            // An open lower end (null) never puts a value before the range.
            return criteria.VonWert != null && Compare(value, criteria.VonWert) < 0;
        }

        public static bool IsValueEqual(SingleValueCriteria criteria, string value, bool ignoreCase)
        {
            // Wert is compared as text, so a numeric criterion 1000 equals the text "1000". A null
            // Wert and a null value both compare as empty text.
            return string.Equals(Convert.ToString(criteria.Wert), value ?? string.Empty, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }

        /// <summary>True when the text contains the criterion's text.</summary>
        public static bool ValueContains(SingleValueCriteria criteria, string value, bool ignoreCase)
        {
            // An empty or null criterion text is found at index 0, so it matches every value.
            return (value ?? string.Empty).IndexOf(Convert.ToString(criteria.Wert), ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) >= 0;
        }

        /// <summary>True when the value is one of the criterion's values (a list, or a text separated by commas or semicolons).</summary>
        public static bool IsValueInList(SingleValueCriteria criteria, string value)
        {
            // Example: the text "A; B,,C" gives A, B and C, because empty pieces are dropped and
            // blanks are trimmed. A plain string Wert is not an IEnumerable<string>, so it takes
            // the splitting path. The match is exact and case-sensitive.
            var werte = criteria.Wert as IEnumerable<string>
                ?? Convert.ToString(criteria.Wert).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(w => w.Trim());
            return werte.Contains(value ?? string.Empty);
        }

        public static bool IsValueTrue(SingleValueCriteria criteria)
        {
            // A boxed bool is used as it is, and null counts as false. Any other value goes
            // through Convert.ToBoolean, so the text "true" or a non-zero number counts as true.
            return criteria.Wert is bool flag ? flag : criteria.Wert != null && Convert.ToBoolean(criteria.Wert);
        }
    }
}
