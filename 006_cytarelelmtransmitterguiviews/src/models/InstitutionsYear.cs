/*
 * Seven independent annual choices, each a flag that raises a notification only on an actual
 * change. Unlike the monthly choices, several may be true at once. IsSelected sums up whether any
 * flag is set, and LohnmeldungenModel copies each flag into the salary selection parameter for
 * annual periods.
 */
using cytarel.elm.data.data;

namespace cytarel.elm.transmitter.gui.views.models
{
    public class InstitutionsYear : NotifyPropertyChanged
    {
        /// <summary>
        /// All flags start false, so a new instance reports IsSelected as false.
        /// </summary>
        private bool _isAhv;
        private bool _isUvg;
        private bool _isKtg;
        private bool _isLaw;
        private bool _isFak;
        private bool _isUvgZ;
        private bool _isGrenzgang;

        /// <summary>
        /// No setter touches another flag, so turning one on leaves the others as they were.
        /// </summary>
        public bool IsAhv
        {
            get { return _isAhv; }
            set
            {
                if (value != _isAhv)
                {
                    _isAhv = value;
                    RaisePropertyChanged("IsAhv");
                }
            }
        }

        public bool IsUvg
        {
            get { return _isUvg; }
            set
            {
                if (value != _isUvg)
                {
                    _isUvg = value;
                    RaisePropertyChanged("IsUvg");
                }
            }
        }

        public bool IsKtg
        {
            get { return _isKtg; }
            set
            {
                if (value != _isKtg)
                {
                    _isKtg = value;
                    RaisePropertyChanged("IsKtg");
                }
            }
        }

        public bool IsLaw
        {
            get { return _isLaw; }
            set
            {
                if (value != _isLaw)
                {
                    _isLaw = value;
                    RaisePropertyChanged("IsLaw");
                }
            }
        }

        public bool IsFak
        {
            get { return _isFak; }
            set
            {
                if (value != _isFak)
                {
                    _isFak = value;
                    RaisePropertyChanged("IsFak");
                }
            }
        }

        public bool IsUvgZ
        {
            get { return _isUvgZ; }
            set
            {
                if (value != _isUvgZ)
                {
                    _isUvgZ = value;
                    RaisePropertyChanged("IsUvgZ");
                }
            }
        }

        public bool IsGrenzgang
        {
            get { return _isGrenzgang; }
            set
            {
                if (value != _isGrenzgang)
                {
                    _isGrenzgang = value;
                    RaisePropertyChanged("IsGrenzgang");
                }
            }
        }

        /// <summary>
        /// True as soon as any one of the seven flags is set. It is computed on each read and no
        /// notification is raised for it, so changing a single flag announces only that flag's
        /// name.
        /// </summary>
        public bool IsSelected
        {
            get { return IsAhv || IsFak || IsKtg || IsLaw || IsUvg || IsUvgZ || IsGrenzgang; }
        }
    }
}
