/*
 * Edits the contact details for one area. InitData fills the model from database access for the
 * given id. Saving closes the window with a true result only when the model reports itself valid;
 * otherwise it shows a notice and keeps the window open.
 */
using System.Windows;
using System.Windows.Input;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.data.interfaces;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.controls;
using cytarel.elm.transmitter.gui.views.models;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.viewmodels
{
    public class KontaktInfoViewModel : NotifyPropertyChanged
    {
        public KontaktInfoViewModel()
        {
            DatabaseAccess = PluginFactory.Plugin.DatabaseAccess;
            Data = new KontaktInfoModel();
            SaveCommand = new RelayCommand(Save, null);
        }

        private void Save(object parameter)
        {
            if (!Data.IsValid)
            {
                MessageBoxExt.Show(Resources.DieKontaktdatenSind, null, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            WindowExt.CloseWindowWithResult(parameter, true);
        }

        public KontaktInfoModel Data { get; private set; }
        protected IDatabaseAccess DatabaseAccess { get; private set; }
        public ICommand SaveCommand { get; private set; }

        public void InitData(string bereichId)
        {
            var kontakt = DatabaseAccess.GetKontaktInfo(bereichId);
            // When no contact is found all four fields become null, since ?. skips the whole
            // chain; otherwise each value passes through EmptyIfNull.
            Data.Name = kontakt?.Name.EmptyIfNull();
            Data.EMail = kontakt?.EMail.EmptyIfNull().Replace("\t","").Replace("\r","").Replace("\n","").Replace(" ","");
            Data.Phone = kontakt?.Phone.EmptyIfNull();
            Data.Mobile = kontakt?.Mobile.EmptyIfNull();
        }
    }
}
