using System.Collections.ObjectModel;

using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.models;

namespace cytarel.elm.transmitter.gui.views.viewmodels
{
  /// <summary>
  /// ViewModel used for dealing with BVG salary declarations
  /// </summary>
  public class BvgMeldungenViewModel : BaseMeldungenViewModel<BvgMeldungenModel>
  {
    /// <summary>
    /// Constructor of this ViewModel. Empty.
    /// </summary>
    public BvgMeldungenViewModel() : base(true)
    {
    }

    /// <summary>
    /// Initializes the data from the database
    /// </summary>
    protected override void InitData(BvgMeldungenModel data)
    {
      // Salary declarations here have no business-unit selection, so ValidateBereich always
      // passes.
      data.GeschaeftsBereiche = new ObservableCollection<SimpleItem>();
      data.IsGeschaeftBereich = false;
      data.BerechnungId = string.Empty;
      // BerechnungId starts empty, so the user must pick a calculation before Validate lets a send
      // through.
      data.Berechnungen = this.DatabaseAccess.GetBvgCalculations().ToObservableCollection();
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
      // The business-unit check runs before the calculation check, so at most one error message is
      // shown.
      if (!base.Validate()) return false;
      if (!this.Data.BerechnungId.IsValueSet())
      {
        MessageBoxExt.ShowError(Properties.Resources.KeineBerechnungSelektiert);
        return false;
      }
      return true;
    }
  }
}
