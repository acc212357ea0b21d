using Belvara.Business.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Components.Filter
{
    /// <summary>A user's view on the data: a list of criteria that a row must all meet.</summary>
    public partial interface IFilter
    {
        List<IFilterCriteria> CriteriaList { get; }
    }

    /// <summary>One criterion: its ID, whether it is switched on, and its values.</summary>
    public partial interface IFilterCriteria
    {
        int CriteriaID { get; }
        bool IstAktiv { get; set; }
        ValueRangeCriteria ToValueRangeCriteria();
    }

    /// <summary>A range of values, both ends included; a null end is open.</summary>
    public class ValueRangeCriteria
    {
        public ValueRangeCriteria(object vonWert, object bisWert)
        {
            VonWert = vonWert;
            BisWert = bisWert;
        }

        public object VonWert { get; private set; }
        public object BisWert { get; private set; }
    }

    public partial class Filter : IFilter
    {
        public Filter()
        {
            CriteriaList = new List<IFilterCriteria>();
        }

        public List<IFilterCriteria> CriteriaList { get; private set; }
    }

    public partial class FilterCriteria : IFilterCriteria
    {
        public FilterCriteria(int criteriaID, object vonWert, object bisWert)
        {
            CriteriaID = criteriaID;
            VonWert = vonWert;
            BisWert = bisWert;
            IstAktiv = true;
        }

        public int CriteriaID { get; private set; }
        public bool IstAktiv { get; set; }
        public object VonWert { get; private set; }
        public object BisWert { get; private set; }

        public ValueRangeCriteria ToValueRangeCriteria()
        {
            return new ValueRangeCriteria(VonWert, BisWert);
        }
    }

    public static partial class FilterFactory
    {
        /// <summary>A new filter holding the same criteria, so criteria can be added and removed without changing the original.</summary>
        public static IFilter CloneFilter(IFilter filter)
        {
            var clone = new Filter();
            if (filter != null)
            {
                clone.CriteriaList.AddRange(filter.CriteriaList);
            }
            return clone;
        }

        public static IFilterCriteria CreateBuchungFilterCriteria(FilterBuchungCriteriaID criteriaID, object vonWert, object bisWert)
        {
            return new FilterCriteria((int)criteriaID, vonWert, bisWert);
        }

        /// <summary>A criterion for exactly one value.</summary>
        public static IFilterCriteria CreateBuchungFilterCriteria(FilterBuchungCriteriaID criteriaID, object wert)
        {
            return new FilterCriteria((int)criteriaID, wert, wert);
        }
    }

    public static partial class FilterUtility
    {
        /// <summary>The first criterion with the ID, or null.</summary>
        public static IFilterCriteria SearchFilterCriteria(IFilter filter, int criteriaID)
        {
            return filter.CriteriaList.FirstOrDefault(criteria => criteria.CriteriaID == criteriaID);
        }

        public static IFilterCriteria SearchFilterCriteria(IFilter filter, DatenfilterTyp datenfilterTyp)
        {
            return SearchFilterCriteria(filter, (int)datenfilterTyp);
        }
    }

    public static partial class FilterComparer
    {
        /// <summary>True when the value lies in the range; texts compare ordinally, so account 1000 lies between 1000 and 1999.</summary>
        public static bool IsValueInRange(ValueRangeCriteria criteria, object value)
        {
            return (criteria.VonWert == null || Compare(criteria.VonWert, value) <= 0)
                && (criteria.BisWert == null || Compare(value, criteria.BisWert) <= 0);
        }

        private static int Compare(object left, object right)
        {
            if (left is string leftText && right is string rightText)
            {
                return string.CompareOrdinal(leftText, rightText);
            }
            return ((IComparable)left).CompareTo(right);
        }
    }
}
