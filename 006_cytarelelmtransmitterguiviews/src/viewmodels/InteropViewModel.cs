/*
 * Holds the InteropModel shown by the interop result view and raises a change notification only
 * when a different model instance is assigned.
 */
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.models;

namespace cytarel.elm.transmitter.gui.views.viewmodels
{
    public class InteropViewModel :NotifyPropertyChanged
    {
        private InteropModel _data;

        public InteropModel Data
        {
            get { return _data; }
            set
            {
                if (_data == value)
                {
                    return;
                }
                _data = value;
                RaisePropertyChanged();
            }
        }
    }
}
