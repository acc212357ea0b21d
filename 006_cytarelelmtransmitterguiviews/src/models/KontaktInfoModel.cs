/*
 * Bindable contact details with a validity check on Name, Phone and EMail.
 */
using System;
using cytarel.elm.data.data;

namespace cytarel.elm.transmitter.gui.views.models
{
    public class KontaktInfoModel : NotifyPropertyChanged
    {
        private string _name;
        private string _phone;
        private string _mobile;
        private string _eMail;


        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        public string Phone
        {
            get { return _phone; }
            set
            {
                if (value != _phone)
                {
                    _phone = value;
                    RaisePropertyChanged("Phone");
                }
            }
        }

        public string Mobile
        {
            get { return _mobile; }
            set
            {
                if (value != _mobile)
                {
                    _mobile = value;
                    RaisePropertyChanged("Mobile");
                }
            }
        }

        public string EMail
        {
            get { return _eMail; }
            set
            {
                if (value != _eMail)
                {
                    _eMail = value;
                    RaisePropertyChanged("EMail");
                }
            }
        }

        /// <summary>
        /// Mobile is optional, and IsValid is computed on each read without being announced when
        /// the fields change.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Whitespace-only values count as empty, and the null check runs before IndexOf.
                // EMail must contain @ after its first character: "a@b" gives index 1 and passes,
                // "@b" gives 0 and fails, and a missing @ gives -1 and fails.
                return !String.IsNullOrWhiteSpace(Name) && !String.IsNullOrWhiteSpace(Phone) && !String.IsNullOrWhiteSpace(EMail)
                       && EMail.IndexOf("@", StringComparison.Ordinal) > 0;
            }
        }
    }
}
