/*
 * Drives a dialog window that collects answers. SaveCommand is enabled only when some dialog
 * item's message has a paragraph flagged as an answer type. Saving first asks the dialog to
 * validate the window's UserControl content, then gathers the items' messages into Data.Answers
 * and closes the window with a true result. The answer-type check runs once and its outcome is
 * cached, so later changes to Data.Dialog do not change whether saving is allowed.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.controls;
using cytarel.elm.transmitter.gui.views.models;

namespace cytarel.elm.transmitter.gui.views.viewmodels
{
    public class DialogMessageViewModel : ICanClose
    {
        private bool _wasSaved;
        /// <summary>
        /// Null until the first check; afterwards it holds the cached answer-type result for the
        /// rest of this instance's life.
        /// </summary>
        private bool? _containsAnswerTypes;

        public DialogMessageViewModel()
        {
            Data = new DialogMessageModel();
            SaveCommand = new RelayCommand(Save, OnCanExecuteSave);
        }

        public DialogMessageModel Data
        {
            get;
            private set;
        }

        public ICommand SaveCommand
        {
            get;
            private set;
        }

        private void Save(object obj)
        {
            var window = obj as Window;
            if (window != null)
            {
                var content = window.Content as UserControl;
                if (content != null)
                {
                    // A null from the chained call is not treated as a failure; only an explicit
                    // false stops the save.
                    var b = Data?.Dialog?.ValidateDialogItems(content);
                    if (b == false)
                    {
                        return;
                    }
                }
            }
            // Keeps item order and skips items without a message, so Answers can be shorter than
            // DialogItems.
            Data.Answers = Data.Dialog.DialogItems.Where(o => o.DialogMessage != null).Select(o => o.DialogMessage).ToArray();
            _wasSaved = true;
            WindowExt.CloseWindowWithResult(obj, true);
        }

        private bool OnCanExecuteSave(object obj)
        {
            return ContainsAnswerTypes();
        }

        public bool CanClose()
        {
            ContainsAnswerTypes();
            return true;
        }

        /// <summary>
        /// False when Dialog or DialogItems is null, as well as when the list is empty.
        /// </summary>
        public bool HasFragebogen => Data.Dialog?.DialogItems?.Any() == true;

        private bool ContainsAnswerTypes()
        {
            if (_containsAnswerTypes.HasValue)
            {
                return _containsAnswerTypes.Value;
            }

            // Set to false before the scan so that a scan which finds nothing is cached too.
            _containsAnswerTypes = false;
            if (Data?.Dialog?.DialogItems != null)
            {
                foreach (var dialogItem in Data.Dialog.DialogItems)
                {
                    if (dialogItem?.DialogMessage?.Paragraph != null)
                    {
                        foreach (var paragraphType in dialogItem?.DialogMessage?.Paragraph)
                        {
                            if (paragraphType.IsAnswerType)
                            {
                                _containsAnswerTypes = true;
                                return true;
                            }
                        }
                    }
                }
            }
            return _containsAnswerTypes.Value;
        }
    }
}
