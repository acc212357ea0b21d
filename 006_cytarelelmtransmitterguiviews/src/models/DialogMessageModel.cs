/*
 * View model for a status dialog. Init creates a DialogStatus for a dialog type, and Title is
 * derived on each read from that status: it combines the type's text with a label for the first
 * outcome that is set.
 */
using cytarel.elm.data;
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.common.converters;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.models
{
    public class DialogMessageModel : NotifyPropertyChanged
    {
        private DialogStatus _dialog;

        public string Title
        {
            get { return GetTitle(); }
        }

        private string GetTitle()
        {
            if (Dialog == null)
                return Resources.Fragebogen;

            var title = GetTitleIntern();
            // For example, a status whose Error is set yields the converter's text for Dialog.Typ,
            // then " - ", then Resources.Fehler.
            return new StateToStringConverter().Convert(Dialog.Typ, null, null, null) + " - " + title;
        }

        private string GetTitleIntern()
        {
            // The outcomes are checked in the order Success, NotSupported, Error, Processing, and
            // the first non-null one wins.
            if (Dialog.Success != null)
                return Resources.SuccessTrans;
            if (Dialog.NotSupported != null)
                return Resources.NotSupported;
            if (Dialog.Error != null)
                return Resources.Fehler;
            if (Dialog.Processing != null)
                return Resources.ProcessingTrans;
            return Resources.Fragebogen;
        }

        public void Init(DialogType dialog)
        {
            Dialog = DialogStatus.Create(dialog);
            // Title is computed and the Dialog setter announces only Dialog, so Title must be
            // raised here for bindings to refresh.
            RaisePropertyChanged("Title");
        }

        public DialogStatus Dialog
        {
            get { return _dialog; }
            set
            {
                if (_dialog != value)
                {
                    _dialog = value;
                    RaisePropertyChanged("Dialog");
                }
            }
        }

        public DialogMessageType[] Answers { get; set; }
    }
}
