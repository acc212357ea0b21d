/*
 * Shared selection state for the salary selection models: year, month, business area, BVG mode,
 * offline and test-run flags, comment and active tab. Each value is a property that raises a
 * change notification only when its value actually changes. The constructor routes this object's
 * own PropertyChanged to the abstract Model_PropertyChanged, so each derived model can react to
 * its own edits. Derived models override IsJahrMeldung and EffectiveMonth to decide whether a
 * month applies, and they extend ToSalarySelectionParameter, which starts from the fields
 * collected here.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using cytarel.elm.data.common;
using cytarel.elm.data.data;

namespace cytarel.elm.transmitter.gui.views.models
{
    public abstract class BaseModel : NotifyPropertyChanged
    {
        private bool _isOffline;
        private bool _isTestLauf;
        private bool _isGeschaeftBereich;
        private string _kommentar;
        private int _year;
        private int _month;
        private int _selectedTab;
        private ObservableCollection<SimpleItem> _geschaeftsBereiche;
        private string _bereichId;
        private bool _isDienstJahr;
        private ElmItem.BvgMode _bvgTyp;

        /// <summary>
        /// Derived classes must implement this handler, and an empty body is allowed when no
        /// property needs a follow-up.
        /// </summary>
        protected abstract void Model_PropertyChanged(object sender, PropertyChangedEventArgs e);

        protected BaseModel()
        {
            // The handler is attached before any derived constructor body runs, so property
            // assignments made in a derived constructor already reach Model_PropertyChanged.
            PropertyChanged += Model_PropertyChanged;
        }

        public bool IsOffline
        {
            get { return _isOffline; }
            set
            {
                // Assigning the current value changes nothing and raises no notification, and
                // every setter in this class uses the same guard.
                if (value != _isOffline)
                {
                    _isOffline = value;
                    RaisePropertyChanged("IsOffline");
                }
            }
        }

        public bool IsTestLauf
        {
            get { return _isTestLauf; }
            set
            {
                if (value != _isTestLauf)
                {
                    _isTestLauf = value;
                    RaisePropertyChanged("IsTestLauf");
                }
            }
        }

        public bool IsGeschaeftBereich
        {
            get { return _isGeschaeftBereich; }
            set
            {
                if (value != _isGeschaeftBereich)
                {
                    _isGeschaeftBereich = value;
                    RaisePropertyChanged("IsGeschaeftBereich");
                }
            }
        }

        public string Kommentar
        {
            get { return _kommentar.EmptyIfNull(); }
            set
            {
                if (value != _kommentar)
                {
                    _kommentar = value;
                    RaisePropertyChanged("Kommentar");
                }
            }
        }

        public int Year
        {
            get { return _year; }
            set
            {
                if (value != _year)
                {
                    _year = value;
                    RaisePropertyChanged("Year");
                }
            }
        }

        public int Month
        {
            get { return _month; }
            set
            {
                if (value != _month)
                {
                    _month = value;
                    RaisePropertyChanged("Month");
                }
            }
        }

        /// <summary>
        /// The base default reports an annual period, and LohnmeldungenModel makes this depend on
        /// the selected tab.
        /// </summary>
        public virtual bool IsJahrMeldung
        {
            get { return true; }
        }

        public DateTime Date
        {
            // For an annual period the month is forced to 1 and Month is ignored; for a monthly
            // period, Month 5 gives the first of May in Year. DateTime throws if Year is outside
            // 1..9999, including the default 0, or if a monthly Month is outside 1..12.
            get { return new DateTime(Year, IsJahrMeldung ? 1 : Month, 1); }
        }

        /// <summary>
        /// The base default of 0 means no month applies, and overrides return Month only for
        /// monthly periods.
        /// </summary>
        public virtual int EffectiveMonth
        {
            get { return 0; }
        }

        public int SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                if (value != _selectedTab)
                {
                    _selectedTab = value;
                    RaisePropertyChanged("SelectedTab");
                }
            }
        }

        public ObservableCollection<SimpleItem> GeschaeftsBereiche
        {
            get { return _geschaeftsBereiche; }
            set
            {
                if (_geschaeftsBereiche != value)
                {
                    _geschaeftsBereiche = value;
                    RaisePropertyChanged("GeschaeftsBereiche");
                }
            }
        }

        /// <summary>
        /// ToSalarySelectionParameter forwards this value only when IsGeschaeftBereich is true;
        /// otherwise the parameter carries "0".
        /// </summary>
        public string BereichId
        {
            get { return _bereichId.EmptyIfNull(); }
            set
            {
                if (value != _bereichId)
                {
                    _bereichId = value;
                    RaisePropertyChanged("BereichId");
                }
            }
        }

        public bool IsDienstJahr
        {
            get { return _isDienstJahr; }
            set
            {
                if (value != _isDienstJahr)
                {
                    _isDienstJahr = value;
                    RaisePropertyChanged("IsDienstJahr");
                }
            }
        }

        public ElmItem.BvgMode BvgTyp
        {
            get { return _bvgTyp; }
            set
            {
                if (value != _bvgTyp)
                {
                    _bvgTyp = value;
                    RaisePropertyChanged("BvgTyp");
                }
            }
        }

        /// <summary>
        /// Builds only the shared part of the parameter and leaves Month unset; derived overrides
        /// call this first and then add or overwrite fields.
        /// </summary>
        public virtual SalarySelectionParameter ToSalarySelectionParameter()
        {
            return new SalarySelectionParameter
            {
                Year = Year,
                BereichId = IsGeschaeftBereich ? BereichId : "0",
                BvgTyp = BvgTyp,
                IsGeschaeftBereich = IsGeschaeftBereich
            };
        }
    }
}
