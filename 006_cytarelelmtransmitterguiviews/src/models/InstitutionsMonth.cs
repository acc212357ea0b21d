/*
 * Three mutually exclusive monthly choices. Setting one to true clears the other two through their
 * setters, so each cleared flag raises its own notification. All three may still be false at the
 * same time.
 */
using cytarel.elm.data.data;

namespace cytarel.elm.transmitter.gui.views.models
{
    public class InstitutionsMonth : NotifyPropertyChanged
    {
        private bool _isAhvEma;
        private bool _isQst;
        private bool _isStatistik;

        public bool IsAhvEma
        {
            get { return _isAhvEma; }
            set
            {
                if (value != _isAhvEma)
                {
                    _isAhvEma = value;
                    RaisePropertyChanged("IsAhvEma");

                    if (value)
                        IsQst = IsStatistik = false;
                }
            }
        }

        public bool IsQst
        {
            get { return _isQst; }
            set
            {
                if (value != _isQst)
                {
                    _isQst = value;
                    RaisePropertyChanged("IsQst");

                    // For example, with IsAhvEma true, setting IsQst true raises IsQst, then sets
                    // IsAhvEma false and raises it. IsStatistik is already false and stays silent.
                    if (value)
                        IsAhvEma = IsStatistik = false;
                    // IsKantonNeeded mirrors IsQst, so it is announced whenever IsQst changes.
                    RaisePropertyChanged("IsKantonNeeded");
                }
            }
        }

        public bool IsStatistik
        {
            get { return _isStatistik; }
            set
            {
                if (value != _isStatistik)
                {
                    _isStatistik = value;
                    RaisePropertyChanged("IsStatistik");

                    if (value)
                        IsQst = IsAhvEma = false;
                }
            }
        }

        public bool IsKantonNeeded
        {
            get { return IsQst; }
        }

        /// <summary>
        /// This is computed on each read, and this class raises no notification for it.
        /// </summary>
        public bool IsSelected
        {
            get { return IsQst || IsStatistik || IsAhvEma; }
        }
    }
}
