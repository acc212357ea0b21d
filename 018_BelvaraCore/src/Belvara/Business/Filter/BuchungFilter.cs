using Belvara.Business.Domain;
using Belvara.Components.Filter;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Business.Filter
{
    /// <summary>
    /// Applies a booking filter to bookings in memory: a booking passes when it meets every active
    /// booking criterion of the filter.
    /// </summary>
    public partial class BuchungFilter
    {
        /// <summary>A voucher with the same header and only the bookings that pass.</summary>
        public static Beleg FilterBeleg(Beleg beleg, IFilter filter)
        {
            return new Beleg
            {
                BelegNummer = beleg.BelegNummer,
                BelegGruppe = beleg.BelegGruppe,
                BuchungsDatum = beleg.BuchungsDatum,
                BuchungsUrsprung = beleg.BuchungsUrsprung,
                Buchungen = FilterBuchungen(beleg.Buchungen, filter),
            };
        }

        public static Buchungen FilterBuchungen(Buchungen buchungen, IFilter filter)
        {
            return new Buchungen(FilterBuchungen((IEnumerable<Buchung>)buchungen, filter));
        }

        public static List<Buchung> FilterBuchungen(List<Buchung> buchungen, IFilter filter)
        {
            return FilterBuchungen((IEnumerable<Buchung>)buchungen, filter).ToList();
        }

        public static IEnumerable<Buchung> FilterBuchungen(IEnumerable<Buchung> buchungen, IFilter filter)
        {
            var criteriaList = filter.CriteriaList.Where(criteria => criteria.IstAktiv).ToList();
            return buchungen.Where(buchung => criteriaList.All(criteria => Erfuellt(buchung, criteria)));
        }

        private static bool Erfuellt(Buchung buchung, IFilterCriteria criteria)
        {
            var range = criteria.ToValueRangeCriteria();
            switch ((FilterBuchungCriteriaID)criteria.CriteriaID)
            {
                case FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon:
                    return FilterComparer.IsValueInRange(range, buchung.BuchungsDatumZeitUTC);
                case FilterBuchungCriteriaID.SteuersatzID:
                    return FilterComparer.IsValueInRange(range, buchung.SteuersatzID);
                case FilterBuchungCriteriaID.MwstFixierung:
                    return FilterComparer.IsValueInRange(range, buchung.MwstFixierNummer);
                default:
                    // Criteria on other objects (accounts, cost centres) do not restrict bookings.
                    return true;
            }
        }
    }
}
