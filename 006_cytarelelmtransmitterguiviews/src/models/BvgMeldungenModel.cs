/*
 * Selection model for BVG_1: the user picks a BerechnungId from Berechnungen, and the parameter
 * builder copies that calculation's year, institution, Kreis and BereichId over the base values.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using cytarel.elm.data.common;
using cytarel.elm.data.data;

namespace cytarel.elm.transmitter.gui.views.models
{
    public class BvgMeldungenModel : BaseModel
    {
        private string _berechnungId;
        private ObservableCollection<BvgBerechnung> _berechnungen;

        public BvgMeldungenModel()
        {
            // This is set in the constructor, so the model starts as BVG_1 before any view binds
            // to it.
            BvgTyp = ElmItem.BvgMode.BVG_1;
        }

        public string BerechnungId
        {
            get { return _berechnungId.EmptyIfNull(); }
            set
            {
                if (value != _berechnungId)
                {
                    _berechnungId = value;
                    RaisePropertyChanged("BerechnungId");
                }
            }
        }

        public ObservableCollection<BvgBerechnung> Berechnungen
        {
            get { return _berechnungen; }
            set
            {
                if (_berechnungen != value)
                {
                    _berechnungen = value;
                    RaisePropertyChanged("Berechnungen");
                }
            }
        }

        public override SalarySelectionParameter ToSalarySelectionParameter()
        {
            var result = base.ToSalarySelectionParameter();

            // Matches by Id against BerechnungId. If Berechnungen is null or nothing matches, the
            // base values stand, including BereichId "0" when IsGeschaeftBereich is false.
            var bvgBerArt = Berechnungen?.FirstOrDefault(o => o.Id == BerechnungId);
            if (bvgBerArt != null)
            {
                result.Year = bvgBerArt.Year;
                result.InstitutionId = bvgBerArt.InstitutionId;
                result.BuchungKreis = bvgBerArt.KreisId;
                // The calculation's BereichId replaces the base value even when IsGeschaeftBereich
                // is false.
                result.BereichId = bvgBerArt.BereichId;
            }

            return result;
        }

        protected override void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
