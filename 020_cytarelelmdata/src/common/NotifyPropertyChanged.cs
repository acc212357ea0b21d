/*
 * Base for objects that tell bindings a property changed; RaisePropertyChanged with no argument
 * reports the name of the calling member.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace cytarel.elm.data.data
{
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
