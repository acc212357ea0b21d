/*
 * Bindable on/off state per Kanton value, stored in a dictionary, plus an All entry that sets
 * every individual entry at once.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using cytarel.elm.data.data;

namespace cytarel.elm.transmitter.gui.views.models
{
    public class Kantone : NotifyPropertyChanged
    {

        private readonly Dictionary<Kanton, bool> _kantone = new Dictionary<Kanton, bool>();


        public enum Kanton
        {
            All,
            UR, SZ, OW,
            NW, LU, ZH, GL, ZG, BE,
            FR, SO, BS, BL, SH, AR,
            AI, SG, GR, AG, TG, TI,
            VD, VS, NE, GE, JU
        }

        public bool this[Kanton index]
        {
            get
            {
                bool value;
                // A key that was never set reads as false, because TryGetValue leaves the out
                // value at its default.
                _kantone.TryGetValue(index, out value);
                return value;
            }
            set
            {
                _kantone[index] = value;
                // Writing All copies the value to UR through JU, which relies on those members
                // following All without gaps. Writing a single entry leaves All unchanged.
                if (index == Kanton.All)
                    HandleAllChanged(value);
                // "Item[]" is the name used to tell bindings that indexer values changed.
                RaisePropertyChanged("Item[]");
            }
        }

        public bool IsKantonSelected()
        {
            foreach (var kanton in _kantone.Keys)
            {
                // All is skipped, so only an individually stored true counts.
                if (kanton == Kanton.All)
                    continue;

                if (_kantone[kanton])
                    return true;
            }
            return false;
        }

        private void HandleAllChanged(bool value)
        {
            for (var c = (int) Kanton.UR; c <= (int) Kanton.JU; ++c)
                _kantone[(Kanton) c] = value;
        }
    }
}
