/*
 * Specialises the shared report view model for salary reports. It fills the model with the area
 * flag, the list of areas and an empty EMA person list. It loads EMA persons for the chosen area
 * and period on demand. In Validate it checks the period, the base rules and the institution,
 * canton and EMA selections.
 */
using System;
using System.Collections.ObjectModel;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.models;

namespace cytarel.elm.transmitter.gui.views.viewmodels
{
    public class LohnMeldungenViewModel : BaseMeldungenViewModel<LohnmeldungenModel>
    {
        public LohnMeldungenViewModel():base(false)
        {
            EmaCommand = new RelayCommand(GetEmaList, null);
        }

        protected override void InitData(LohnmeldungenModel data)
        {
            data.IsGeschaeftBereich = DatabaseAccess.IsGeschaeftBereich;
            data.GeschaeftsBereiche = DatabaseAccess.GetBereiche().ToObservableCollection();
            data.EmaPersons = new ObservableCollection<Person>();
        }

        private void GetEmaList(object obj)
        {
            // When the area check fails, nothing is loaded and the current list stays.
            if (!ValidateBereich())
            {
                return;
            }
            try
            {
                using (new WaitCursor())
                {
                    // The period is day 1 of the selected month; an invalid Year or Month makes
                    // the constructor throw, and the catch shows that exception.
                    var period = new DateTime(Data.Year, Data.Month, 1);
                    var list = DatabaseAccess.GetAhvEmaPersons(Data.BereichId, period);
                    Data.EmaPersons = list.ToObservableCollection();
                }
            }
            catch (Exception e)
            {
                MessageBoxExt.Show(e);
            }
        }

        public System.Windows.Input.ICommand EmaCommand { get; private set; }

        protected override void SwitchToVerarbeitung()
        {
            Data.SelectedTab = 2;
        }

        protected override bool Validate()
        {
            // Checks run in this order and stop at the first failure, each showing its own error
            // message.
            if (!IsDateValid())
            {
                MessageBoxExt.ShowError(Properties.Resources.PeriodeUngueltig);
                return false;
            }
            if (!base.Validate())
            {
                return false;
            }

            if (!Data.IsInstitutionSelected)
            {
                MessageBoxExt.ShowError(Properties.Resources.KeineInstitutionSelektiert);
                return false;
            }
            if (!Data.IsQstKantonSelected)
            {
                MessageBoxExt.ShowError(Properties.Resources.KeinKantonSelektiert);
                return false;
            }
            if (!Data.IsEmaSelected)
            {
                MessageBoxExt.ShowError(Properties.Resources.KeineEmaPersonen);
                return false;
            }
            return true;
        }

        private bool IsDateValid()
        {
            // Years before 1900 and months of zero or less are rejected before Data.Date is read.
            if (Data.Year < 1900 || Data.Month <= 0)
            {
                return false;
            }
            try
            {
                // Reading Data.Date is guarded: any exception is shown and the period counts as
                // invalid. A date after today is also invalid.
                var datum = Data.Date;
                if (datum > DateTime.Today)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBoxExt.Show(e);
                return false;
            }
            return true;
        }
    }
}
