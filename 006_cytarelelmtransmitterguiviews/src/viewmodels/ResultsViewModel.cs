/*
 * Drives a results screen for one item and its detail. InitModel builds a ResultsModel, refreshes
 * command state and loads any result XML stored in the database. The commands fetch a fresh
 * result, save it to the database or to an XML file, print reports through ViewgenStarter, and
 * confirm pending TAS corrections. Whether most commands are enabled depends on whether the
 * model's first root node holds any items. Handlers run under a wait cursor and show exceptions in
 * a message box, and InitModel must run before any command because every handler reads Data.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.data.interfaces;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.models;
using cytarel.elm.transmitter.gui.views.tools;
using ViewgenPluginName = cytarel.elm.transmitter.gui.views.tools.ViewgenPluginName;

namespace cytarel.elm.transmitter.gui.views.viewmodels
{
    public class ResultsViewModel : NotifyPropertyChanged
    {
        public ResultsModel Data { get; private set; }

        protected IDatabaseAccess DatabaseAccess { get; } = PluginFactory.Plugin.DatabaseAccess;

        public ICommand SaveCommand { get; }
        
        public ICommand AhvCommand { get; }
        
        public ICommand PrintCommand { get; }
        
        public ICommand AbfrageCommand { get; }
        
        public ICommand CorrCommand { get; }

        public ResultsViewModel()
        {
            // The command parameter picks the target in SaveResult: a null or empty string, or any
            // non-string value, saves to the database, and any other string writes an XML file.
            SaveCommand = new RelayCommand(SaveResult, o => CanDoProcessing());
            AhvCommand = new RelayCommand(o => PrintAhvReport(), o => OnCanExecutePrintAhvReport());
            PrintCommand = new RelayCommand(o => PrintReport(), o => OnCanExecutePrintReport());
            // This gate is the inverse of the others, so querying a result is possible only while
            // no result items are shown.
            AbfrageCommand = new RelayCommand(o => GetResult(), _ => OnCanExecuteGetResult());
            CorrCommand = new RelayCommand(o => SaveConfirmations(), o => CanDoCorrections());
        }

        /// <summary>
        /// Data is replaced and announced before the commands are re-evaluated and the stored
        /// result is loaded, because LoadSavedResult reads Data.Detail.
        /// </summary>
        public void InitModel(ElmItem item, ElmDetail detail)
        {
            Data = new ResultsModel(item, detail);
            RaisePropertyChanged(nameof(Data));
            RelayCommand.Invalidate();
            LoadSavedResult();
        }

        /// <summary>
        /// Writes the current response to the data exchange folder, has the named plugin build a
        /// report from that file, then opens the output. A failure at any step, including the
        /// write, ends in a message box.
        /// </summary>
        private void PrintAnOpenReport(ViewgenPluginName pluginName)
        {
            try
            {
                using (new WaitCursor())
                {
                    var path = SaveResultToXmlIntern();
                    var output = ViewgenStarter.Instance.GenerateReport(path, pluginName);
                    Tools.OpenPath(output, false);
                }
            }
            catch (Exception e)
            {
                MessageBoxExt.Show(e);
            }
        }
        
        private void PrintAhvReport()
        {
            if (!OnCanExecutePrintAhvReport())
            {
                return;
            }
            PrintAnOpenReport(ViewgenPluginName.AhvProofOfInsuranceReport);
        }

        private bool OnCanExecutePrintAhvReport()
        {
            // Jsg institutions may print the AHV report even when no result items are loaded.
            // Every other type needs a loaded result.
            return Data?.Detail?.InstitutionTyp == ElmDetail.InstitutionType.Jsg || CanDoProcessing();
        }
        
        private void PrintReport()
        {
            if (!OnCanExecutePrintReport())
            {
                return;
            }

            // The report plugin is derived from the institution type instead of being fixed.
            var pluginName = ViewgenStarter.GetPluginName(Data.Detail.InstitutionTyp);
            PrintAnOpenReport(pluginName);
        }

        private bool OnCanExecutePrintReport()
        {
            return CanDoProcessing();
        }
        
        private void SaveConfirmations()
        {
            if (!CanDoCorrections())
            {
                return;
            }
            try
            {
                using (new WaitCursor())
                {
                    // The pending flag is re-read after confirming so CorrCommand disables once
                    // nothing is left. The finally block re-evaluates commands even if confirming
                    // fails.
                    DatabaseAccess.ConfirmTasCorrections(Data.Detail.Id);
                    GetTasCorrectionsState();
                }
            }
            catch (Exception e)
            {
                MessageBoxExt.Show(e);
            }
            finally
            {
                RelayCommand.Invalidate();
            }
        }

        private bool CanDoCorrections()
        {
            return CanDoProcessing() && Data.CorrectionsPending;
        }

        private void SaveResult(object cmd)
        {
            // Besides having result nodes, a deserialisable response must be present, since both
            // save paths serialise LoadedResponse.
            if (!CanDoProcessing() || Data.LoadedResponse == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(cmd as string))
            {
                SaveResultToDatabase();
            }
            else
            {
                SaveResultToXml();
            }
        }

        private bool CanDoProcessing()
        {
            // A null anywhere in the chain makes this false. For example, an empty RootNode gives
            // a null FirstOrDefault, and null == true is false.
            return Data?.RootNode?.FirstOrDefault()?.Items?.Any() == true;
        }

        private void GetResult()
        {
            try
            {
                using (new WaitCursor())
                {
                    var elm = new SalaryDeclarationProcessor(null);
                    var response = elm.GetResult(Data.MainItem, Data.Detail);
                    // The model is updated from the returned response, which flips CanDoProcessing
                    // and thereby the enabled state of every command after the invalidate below.
                    Data.ProcessResponse(response);
                }
            }
            catch (Exception e)
            {
                MessageBoxExt.Show(e);
            }
            finally
            {
                RelayCommand.Invalidate();
            }
        }

        private bool OnCanExecuteGetResult()
        {
            return CanDoProcessing() == false;
        }
        
        private string SaveResultToXmlIntern()
        {
            var file = Helpers.SerializeToBytes(Data.LoadedResponse);
            var detail = Data.Detail;
            // For institution 12 and detail 345 this gives ELM_Result_12_345.xml, so saving again
            // for the same detail overwrites the earlier file.
            var path = $"ELM_Result_{detail.InstitutionId}_{detail.Id}.xml";
            var filename = Path.Combine(DatabaseAccess.DataExchange, path);
            File.WriteAllBytes(filename, file);
            return filename;
        }

        private void SaveResultToXml()
        {
            try
            {
                using (new WaitCursor())
                {
                    SaveResultToXmlIntern();
                }
            }
            catch (Exception e)
            {
                MessageBoxExt.Show(e);
                return;
            }
            // The folder is opened only after a successful write, and only if the directory
            // exists.
            var path = DatabaseAccess.DataExchange;
            if (!Directory.Exists(path))
            {
                return;
            }

            Tools.OpenPath(path, true);
        }

        private void SaveResultToDatabase()
        {
            try
            {
                using (new WaitCursor())
                {
                    var file = Helpers.SerializeToBytes(Data.LoadedResponse);
                    // The result is stored under the DeclarationResult type, which is the same
                    // type LoadSavedResult reads back.
                    DatabaseAccess.SaveXmlFile(Data.Detail.Id, file, XmlFileType.DeclarationResult, "0");
                    // Corrections are written only while some are pending, and the flag is
                    // refreshed afterwards from the database.
                    if (Data.CorrectionsPending)
                    {
                        SaveCorrections();
                        GetTasCorrectionsState();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBoxExt.Show(e);
            }
            finally
            {
                RelayCommand.Invalidate();
            }
        }

        private void SaveCorrections()
        {
            // Null or empty corrections skip the database call entirely.
            if (Data.Corrections?.Any() != true)
                return;
            DatabaseAccess.AddTasCorrections(Data.Detail, Data.Corrections);
        }

        private void LoadSavedResult()
        {
            try
            {
                using (new WaitCursor())
                {
                    XmlDocument document = null;

                    var file = DatabaseAccess.GetXmlFile(Data.Detail.Id, XmlFileType.DeclarationResult);
                    // A missing or empty stored file leaves document null, and LoadNodes is still
                    // called with that null.
                    if (file != null && file.Any())
                    {
                        document = new XmlDocument();
                        var stream = new MemoryStream(file) { Position = 0 };
                        document.Load(stream);
                    }

                    Data.LoadNodes(document);
                    // The TAS correction state is queried only for UVG institutions with a stored
                    // result. Otherwise CorrectionsPending keeps whatever value the model already
                    // has.
                    if (document != null && Data.Detail.InstitutionTyp == ElmDetail.InstitutionType.UVG)
                        GetTasCorrectionsState();
                }
            }
            catch (Exception ex)
            {
                MessageBoxExt.Show(ex);
            }
        }

        private void GetTasCorrectionsState()
        {
            // CanDoCorrections reads this flag, so it gates CorrCommand and also decides whether
            // database saves push corrections.
            Data.CorrectionsPending = DatabaseAccess.HasUnconfirmedTasCorrections(Data.Detail.Id);
        }
    }
}
