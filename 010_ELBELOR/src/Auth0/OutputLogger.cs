/*
 * Collects log text in one string property and raises PropertyChanged each time it grows, so a
 * bound view can show the running log.
 */
using System;
using Cytarel.Core.CytarelID.Logger;

namespace ELBELOR.Auth0
{
    public class OutputLogger: ILogger, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Event for raising property changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises property change event.
        /// </summary>
        /// <param name="name">The name of property which should raise the changed.</param>
        private void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        private string _messageOutput = string.Empty;

        public string MessageOutput
        {
            get
            {
                return this._messageOutput;
            }
            set
            {
                this._messageOutput = value;
                this.RaisePropertyChanged(nameof(MessageOutput));
            }
        }

        /// <summary>
        /// Null or empty text is ignored; otherwise the text and a line break are appended. Writing
        /// "A" then "B" leaves "A", newline, "B", newline, and each call raises one MessageOutput
        /// notification.
        /// </summary>
        public void WriteOutputText(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                this.MessageOutput = this.MessageOutput + text + Environment.NewLine;
            }
        }
    }
}
