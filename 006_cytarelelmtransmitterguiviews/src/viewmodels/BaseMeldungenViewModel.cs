using System;

using System.Windows.Input;

using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.data.interfaces;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.common.converters;
using cytarel.elm.transmitter.gui.views.models;
using System.Collections.Generic;

namespace cytarel.elm.transmitter.gui.views.viewmodels
{
  /// <summary>
  /// Baseclass of all ViewModels dealing with salary declarations
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public abstract class BaseMeldungenViewModel<T> : NotifyPropertyChanged where T : BaseModel, new()
  {
    /// <summary>
    /// Runs once per closed generic type, so the BvgMode texts are registered again for each T; the
    /// same table is added each time.
    /// </summary>
    static BaseMeldungenViewModel()
    {
      // Keys are BvgMode values: 0 shows nothing, 1 salary declaration, 2 pre-reconciliation.
      Dictionary<int, string> bvgTexts = new() {
          { (int)ElmItem.BvgMode.None,  string.Empty},
          { (int)ElmItem.BvgMode.BVG_P,  Properties.Resources.Vorabgleich},
          { (int)ElmItem.BvgMode.BVG_1,  Properties.Resources.Lohnmeldung}};
      StateToStringConverter.AddTranslations(typeof(ElmItem.BvgMode), bvgTexts);

    }

    /// <summary>
    /// Initializes all properties which are common to all salary declarations
    /// </summary>
    /// <param name="isBvg"></param>
    protected BaseMeldungenViewModel(bool isBvg)
    {
      this.SendenCommand = new RelayCommand(this.SendenIntern);
      this.DatabaseAccess = PluginFactory.Plugin.DatabaseAccess;
      using (new WaitCursor())
      {
        // The processing ViewModel gets a delegate rather than the model, so it reads Data lazily
        // and sees the model after it is created.
        this.Verarbeitung = new VerarbeitungViewModel(isBvg, () => this.Data);
      }
    }

    private T _data;
    private KontaktInfoModel _kontaktInfoModel;

    /// <summary>
    /// Gets the database access plugin
    /// </summary>
    protected IDatabaseAccess DatabaseAccess { get; }
    /// <summary>
    /// Gets the ViewModel used to show the processing of salary declarations
    /// </summary>
    public VerarbeitungViewModel Verarbeitung { get; }
    /// <summary>
    /// Gets the command to trigger sending
    /// </summary>
    public ICommand SendenCommand { get; }
    /// <summary>
    /// Gets the model used by this ViewModel
    /// </summary>
    public T Data
    {
      get
      {
        // The model is created on first access and then kept, so InitData runs at most once per
        // ViewModel.
        if (this._data == null)
        {
          // Defaults to the current year and month with an empty comment before derived classes
          // add their data.
          this._data = new T {
            Kommentar = string.Empty,
            Year = DateTime.Today.Year,
            Month = DateTime.Today.Month,
          };
          // InitData may read this.Data again; _data is already assigned here, so this returns the
          // same instance instead of recursing.
          this.InitData(this._data);
        }
        return this._data;
      }
    }

    /// <summary>
    /// Derived classes can use this to initialize the data/model
    /// </summary>
    /// <param name="data"></param>
    protected abstract void InitData(T data);

    /// <summary>
    /// Validates the dialog input and sends the salary declaration
    /// </summary>
    /// <param name="obj"></param>
    private void SendenIntern(object obj)
    {
      // Nothing is sent and no dialog opens when validation fails; Validate has already shown the
      // error.
      if (!this.Validate()) return;
      this.Senden();
    }

    /// <summary>
    /// Validate dialog input. Derived methods should call this companion first
    /// </summary>
    /// <returns></returns>
    protected virtual bool Validate()
    {
      return this.ValidateBereich();
    }

    /// <summary>
    /// Checks whether a business unit has been specified if needed
    /// </summary>
    /// <returns></returns>
    protected bool ValidateBereich()
    {
      // A business unit is mandatory only when the model is in business-unit mode.
      if (this.Data.IsGeschaeftBereich && !this.Data.BereichId.IsValueSet())
      {
        MessageBoxExt.ShowError(Properties.Resources.GbError);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Shows the KontaktInfo dialog and on sucessfull data entry actually sends the salary declaration
    /// </summary>
    protected virtual void Senden()
    {
      // A null result means the contact dialog was cancelled, and sending is abandoned.
      KontaktInfoModel kontaktInfo = this.GetKontaktInfo(this.Data.BereichId);
      if (kontaktInfo == null) return;
      SalaryDeclarationProcessor processor = new SalaryDeclarationProcessor(this.Data);
      SalaryDeclarationProcessor.SendResult sr;
      using (new WaitCursor())
      {
        sr = processor.Senden(kontaktInfo, null);
      }
      // A null send result leaves the user on the current tab with no processing refresh.
      if (sr != null)
      {
        this.SwitchToVerarbeitung();
        // Refreshes processing for the item just created so it appears immediately.
        this.Verarbeitung.Requery(sr.ElmItem.Id);
      }
    }

    /// <summary>
    /// Derived methods can use this to switch to the verarbeitung ViewModel
    /// </summary>
    protected abstract void SwitchToVerarbeitung();

    /// <summary>
    /// Gets the KontaktInfo
    /// </summary>
    /// <returns><c>null</c> if the dialog has been canceled</returns>
    protected virtual KontaktInfoModel GetKontaktInfo(string bereichId)
    {
      // If we already have some KontaktInfo use that.
      if (this._kontaktInfoModel != null) return this._kontaktInfoModel;

      // No KontaktInfo yet. Get a new one and explicitly specify the CenterOwner
      // so the new window will be centered aligned to the main window
      KontaktInfo dlg = new KontaktInfo(bereichId);
      // The owner is supplied by ShowDialog(null); CenterOwner aligns the dialog to that window.
      dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
      // A null dialog result counts as cancelled.
      if (dlg.ShowDialog(null).GetValueOrDefault())
      {
        KontaktInfoViewModel vm = dlg.DataContext as KontaktInfoViewModel;
        if (vm != null) {
          // Contact info is cached for this ViewModel's lifetime, so later sends skip the dialog
          // even if the business unit changed.
          this._kontaktInfoModel = vm.Data;
          return vm.Data;
        }
      }
      return null;
    }
  }
}
