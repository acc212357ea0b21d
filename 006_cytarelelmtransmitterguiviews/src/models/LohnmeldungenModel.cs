/*
 * Selection model whose period depends on the tab. Tab 0 means an annual report using the
 * InstitutionsYear flags; any other tab means a monthly report using InstitutionsMonth, the
 * cantons in Kantone and the selected persons in EmaPersons. The Is…Selected properties check
 * whether the current choice is complete, and ToSalarySelectionParameter copies only the active
 * period's flags. A change of BereichId empties the person list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using cytarel.elm.data.data;

namespace cytarel.elm.transmitter.gui.views.models
{
    public class LohnmeldungenModel : BaseModel
    {
        private ObservableCollection<Person> _emaPersons;

        /// <summary>
        /// Produces the fixed list 1 through 12, once per instance, for the Months property.
        /// </summary>
        private static IList<int> InitMonths()
        {
            var months = new List<int>();
            for (var i = 1; i <= 12; ++i)
            {
                months.Add(i);
            }
            return months;
        }

        public InstitutionsYear InstitutionsYear { get; } = new InstitutionsYear();
        public InstitutionsMonth InstitutionsMonth { get; } = new InstitutionsMonth();
        public ObservableCollection<Person> EmaPersons
        {
            get { return _emaPersons; }
            set
            {
                if(value != _emaPersons)
                {
                    _emaPersons = value;
                    RaisePropertyChanged("EmaPersons");
                }
            }
        }

        public IList<int> Months { get; } = InitMonths();
        public Kantone Kantone { get; } = new Kantone();


        protected override void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The existing collection is cleared in place rather than replaced, so no EmaPersons
            // notification is raised; a null list is left alone.
            if (e.PropertyName == "BereichId")
                EmaPersons?.Clear();
        }

        public override bool IsJahrMeldung
        {
            // This overrides the base default, so Date and EffectiveMonth follow the selected tab.
            get { return SelectedTab == 0; }
        }

        public bool IsInstitutionSelected
        {
            get { return IsJahrMeldung ? InstitutionsYear.IsSelected : InstitutionsMonth.IsSelected; }
        }

        public bool IsQstKantonSelected
        {
            get
            {
                // Only a monthly report with IsQst chosen needs a canton; every other case counts
                // as satisfied.
                return !IsJahrMeldung && InstitutionsMonth.IsKantonNeeded ? Kantone.IsKantonSelected() : true;
            }
        }

        public bool IsEmaSelected
        {
            get
            {
                // For a monthly report with IsAhvEma, at least one person must be selected and a
                // null list fails; otherwise the check passes.
                return !IsJahrMeldung && InstitutionsMonth.IsAhvEma ? EmaPersons?.FirstOrDefault(o => o.IsSelected) != null : true;
            }
        }

        public override int EffectiveMonth
        {
            get { return !IsJahrMeldung ? Month : 0; }
        }

        public override SalarySelectionParameter ToSalarySelectionParameter()
        {
            var result = base.ToSalarySelectionParameter();
            // Both ids are set to "0" before the period-specific fields are filled.
            result.BerechnungId = result.InstitutionId = "0";

            if (IsJahrMeldung)
            {
                // Annual reports carry month 0 and only the yearly flags; the monthly flags are
                // not assigned in this branch.
                result.Month = 0;
                result.IsAhv = InstitutionsYear.IsAhv;
                result.IsFak = InstitutionsYear.IsFak;
                result.IsKtg = InstitutionsYear.IsKtg;
                result.IsLaw = InstitutionsYear.IsLaw;
                result.IsUvg = InstitutionsYear.IsUvg;
                result.IsUvgZ = InstitutionsYear.IsUvgZ;
                result.IsGrenzgang = InstitutionsYear.IsGrenzgang;
            }
            else
            {
                result.Month = Month;
                result.IsAhvEma = InstitutionsMonth.IsAhvEma;
                result.IsQst = InstitutionsMonth.IsQst;
                result.IsStatistik = InstitutionsMonth.IsStatistik;
            }

            result.BvgTyp = BvgTyp;
            // Persons and cantons are filled for both periods. With no list, the persons become an
            // empty array rather than null.
            result.EmaPersons = EmaPersons?.Where(o => o.IsSelected).Select(o => o.MitarbeiterId).ToArray() ?? new string[]{};
            result.QstCantons = GetCantons(Kantone);
            return result;
        }


        /// <summary>
        /// Reads each of the 26 cantons through the indexer, so unset ones become false; the All
        /// entry is not carried over.
        /// </summary>
        private Cantons GetCantons(Kantone kantone)
        {
            return new Cantons
            {
                AG = kantone[Kantone.Kanton.AG],
                AI = kantone[Kantone.Kanton.AI],
                AR = kantone[Kantone.Kanton.AR],
                BE = kantone[Kantone.Kanton.BE],
                BL = kantone[Kantone.Kanton.BL],
                BS = kantone[Kantone.Kanton.BS],
                FR = kantone[Kantone.Kanton.FR],
                GE = kantone[Kantone.Kanton.GE],
                GL = kantone[Kantone.Kanton.GL],
                GR = kantone[Kantone.Kanton.GR],
                JU = kantone[Kantone.Kanton.JU],
                LU = kantone[Kantone.Kanton.LU],
                NE = kantone[Kantone.Kanton.NE],
                NW = kantone[Kantone.Kanton.NW],
                OW = kantone[Kantone.Kanton.OW],
                SG = kantone[Kantone.Kanton.SG],
                SH = kantone[Kantone.Kanton.SH],
                SO = kantone[Kantone.Kanton.SO],
                SZ = kantone[Kantone.Kanton.SZ],
                TG = kantone[Kantone.Kanton.TG],
                TI = kantone[Kantone.Kanton.TI],
                UR = kantone[Kantone.Kanton.UR],
                VD = kantone[Kantone.Kanton.VD],
                VS = kantone[Kantone.Kanton.VS],
                ZG = kantone[Kantone.Kanton.ZG],
                ZH = kantone[Kantone.Kanton.ZH]
            };
        }

    }
}
