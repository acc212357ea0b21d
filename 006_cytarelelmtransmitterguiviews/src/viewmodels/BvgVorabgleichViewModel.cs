using System;
using System.Collections.Generic;
using System.Linq;

using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.models;

namespace cytarel.elm.transmitter.gui.views.viewmodels
{
  /// <summary>
  /// ViewModel used for dealing with BVG vorabgleichs
  /// </summary>
  public class BvgVorabgleichViewModel : BaseMeldungenViewModel<BvgVorabgeichModel>
  {
    /// <summary>
    /// Constructor of this ViewModel. Empty.
    /// </summary>
    public BvgVorabgleichViewModel() : base(true)
    {
    }

    /// <summary>
    /// Initializes the data from the database
    /// </summary>
    protected override void InitData(BvgVorabgeichModel data)
    {
      data.IsGeschaeftBereich = this.DatabaseAccess.IsGeschaeftBereich;
      data.GeschaeftsBereiche = this.DatabaseAccess.GetBereiche().ToObservableCollection();
      data.Institutionen = this.DatabaseAccess.GetBvgInstitutionen().ToObservableCollection();
      // Preselects the first institution, or an empty id when none exist, so validation then asks
      // for one.
      data.InstitutionId = this.Data.Institutionen.FirstOrDefault()?.Id.EmptyIfNull();
      this.LoadKreise(data);
      // The booking circle starts unselected even when circles exist, forcing an explicit choice.
      data.KreisId = string.Empty;
    }


    /// <summary>
    /// Loads the Buchungskreise from the database
    /// </summary>
    /// <param name="data"></param>
    void LoadKreise(BvgVorabgeichModel data)
    {
      // The circle list is replaced as a whole rather than merged, so calling this again discards
      // the previous list.
      List<SimpleItem> kreise = this.DatabaseAccess.GetBvgBuchungskreise().ToListExt();
      data.Kreise = kreise.ToObservableCollection();
    }

    /// <summary>
    /// Switch to Verarbeitung ViewModel
    /// </summary>
    protected override void SwitchToVerarbeitung()
    {
      // Tab index 1 is the processing tab of this view.
      this.Data.SelectedTab = 1;
    }

    /// <summary>
    /// Validate dialog input
    /// </summary>
    /// <returns></returns>
    protected override bool Validate()
    {
      // The period is checked before the base validation, so a bad year is reported ahead of a
      // missing business unit.
      if (!this.IsDateValid())
      {
        MessageBoxExt.ShowError(Properties.Resources.PeriodeUngueltig);
        return false;
      }
      if (!base.Validate()) return false;
      if (!this.Data.InstitutionId.IsValueSet())
      {
        MessageBoxExt.ShowError(Properties.Resources.KeineInstitutionSelektiert);
        return false;
      }
      if (!this.Data.KreisId.IsValueSet())
      {
        MessageBoxExt.ShowError(Properties.Resources.KeinBuchungskreisSelektiert);
        return false;
      }
      return true;
    }

    private bool IsDateValid()
    {
      //Anzeigejahr muss zwischend 1900 und heute liegen
      return this.Data.Year >= 1900 && this.Data.Year <= DateTime.Today.Year;
    }
  }
}
