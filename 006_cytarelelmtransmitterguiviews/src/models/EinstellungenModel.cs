/*
 * Bindable settings values: a decimal, a transfer mode and a flag about modifying it. Each one
 * announces a change only when the new value differs.
 */
using cytarel.elm.data.data;

namespace cytarel.elm.transmitter.gui.views.models
{
    public class EinstellungenModel : NotifyPropertyChanged
    {
        private decimal _decimalValue;
        private bool _canModifyTransferMode;
        private ElmUrl _transferMode;

        public decimal DecimalValue
        {
            get { return _decimalValue; }
            set
            {
                if (value != _decimalValue)
                {
                    _decimalValue = value;
                    RaisePropertyChanged("DecimalValue");
                }
            }
        }

        /// <summary>
        /// This flag is only stored and announced; the TransferMode setter does not consult it.
        /// </summary>
        public bool CanModifyTransferMode
        {
            get { return _canModifyTransferMode; }
            set
            {
                if (value != _canModifyTransferMode)
                {
                    _canModifyTransferMode = value;
                    RaisePropertyChanged("CanModifyTransferMode");
                }
            }
        }

        public ElmUrl TransferMode
        {
            get { return _transferMode; }
            set
            {
                // The guard uses ElmUrl's own equality, so assigning an equal value raises
                // nothing.
                if (value != _transferMode)
                {
                    _transferMode = value;
                    RaisePropertyChanged("TransferMode");
                }
            }
        }
    }
}
