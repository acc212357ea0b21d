/*
 * Selection model for BVG_P. On top of the base fields it holds the chosen institution and Kreis
 * ids with their option lists, plus a flag that ToSalarySelectionParameter forwards as
 * IsCompletionNotWanted. The model does not react to its own property changes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using cytarel.elm.data.common;
using cytarel.elm.data.data;

namespace cytarel.elm.transmitter.gui.views.models
{
    public class BvgVorabgeichModel : BaseModel
    {
        private string _institutionId;
        private string _kreisId;
        private ObservableCollection<SimpleItem> _institutionen;
        private ObservableCollection<SimpleItem> _kreise;
        private bool _isBrowserNotWanted;

        public BvgVorabgeichModel()
        {
            // This runs after the base constructor attached Model_PropertyChanged, and that
            // handler ignores the resulting notification here.
            BvgTyp = ElmItem.BvgMode.BVG_P;
        }

        public string InstitutionId
        {
            // Nothing ties InstitutionId to the Institutionen list, so any string can be stored.
            get { return _institutionId.EmptyIfNull(); }
            set
            {
                if (value != _institutionId)
                {
                    _institutionId = value;
                    RaisePropertyChanged("InstitutionId");
                }
            }
        }

        public string KreisId
        {
            get { return _kreisId.EmptyIfNull(); }
            set
            {
                if (value != _kreisId)
                {
                    _kreisId = value;
                    RaisePropertyChanged("KreisId");
                }
            }
        }

        /// <summary>
        /// Replacing the collection raises a notification; edits inside the same collection rely on
        /// ObservableCollection's own events.
        /// </summary>
        public ObservableCollection<SimpleItem> Institutionen
        {
            get { return _institutionen; }
            set
            {
                if (_institutionen != value)
                {
                    _institutionen = value;
                    RaisePropertyChanged("Institutionen");
                }
            }
        }

        public ObservableCollection<SimpleItem> Kreise
        {
            get { return _kreise; }
            set
            {
                if (_kreise != value)
                {
                    _kreise = value;
                    RaisePropertyChanged("Kreise");
                }
            }
        }

        public bool IsBrowserNotWanted
        {
            get { return _isBrowserNotWanted; }
            set
            {
                if (value != _isBrowserNotWanted)
                {
                    _isBrowserNotWanted = value;
                    RaisePropertyChanged("IsBrowserNotWanted");
                }
            }
        }

        /// <summary>
        /// Unlike BvgMeldungenModel, institution and Kreis come straight from the user's
        /// selections. The base BereichId, which is "0" unless IsGeschaeftBereich is true, is kept.
        /// </summary>
        public override SalarySelectionParameter ToSalarySelectionParameter()
        {
            var result = base.ToSalarySelectionParameter();
            result.InstitutionId = InstitutionId;
            result.BuchungKreis = KreisId;
            // IsBrowserNotWanted is passed on under the parameter's completion field.
            result.IsCompletionNotWanted = IsBrowserNotWanted;
            return result;
        }

        protected override void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
