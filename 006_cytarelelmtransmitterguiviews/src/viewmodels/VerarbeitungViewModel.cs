/*
 * Shows ElmItem records loaded from DatabaseAccess, and selecting one reloads its ElmDetail rows
 * and a summary XML tree into Data. The commands act on that selection, and each can-execute
 * predicate reads Data, so RelayCommand.Invalidate is called after selection changes and updates
 * to re-evaluate the buttons. The questionnaire path goes GetDialog, then ProcessDialogMessage,
 * then DoReplyDialog, and repeats while the user keeps answering. Status and result retrieval go
 * through SalaryDeclarationProcessor and ResultProcessor, after which details are reloaded from
 * the database. Exceptions are mostly caught and shown through MessageBoxExt rather than rethrown.
 */
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.data.interfaces;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.data.helper;
using cytarel.elm.transmitter.gui.views.models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.viewmodels
{
    /// <summary>
    /// InitData passes this instance to VerarbeitungModel, and selection changes arrive through the
    /// public ISelectedObjectChanged methods.
    /// </summary>
    public class VerarbeitungViewModel : NotifyPropertyChanged, ISelectedObjectChanged
    {
        /// <summary>
        /// Read once in the constructor; GetFileNameToExtract joins it with an item's XmlPath to
        /// place extracted files.
        /// </summary>
        private readonly string _dataExchange;
        /// <summary>
        /// Called only when a substitution is sent, so IsTestLauf is read at that moment rather
        /// than at construction.
        /// </summary>
        private readonly Func<BaseModel> _getBaseModel;

        /// <summary>
        /// DatabaseAccess must be assigned before InitData, because InitData queries GetElmItems
        /// through it.
        /// </summary>
        public VerarbeitungViewModel(bool isBvg, Func<BaseModel> getBaseModel)
        {
            this._getBaseModel = getBaseModel;
            this.DatabaseAccess = PluginFactory.Plugin.DatabaseAccess;
            this._dataExchange = this.DatabaseAccess.DataExchange;
            this.Data = this.InitData(isBvg);
            // With an empty list nothing is selected and SelectedObject keeps its initial value.
            if (this.Data.Meldungen.Any<ElmItem>())
                this.Data.SelectedObject = this.Data.Meldungen.First<ElmItem>();
            // Each command runs its own can-execute check again inside the action, so a stale
            // enabled button does nothing.
            this.SubstitutionCommand = new RelayCommand(o => this.DoSubstitution(), o => this.CanDoSubstitution());
            this.GetFileCommand = new RelayCommand(o => this.GetFile(), o => this.Data.IsValidObjectSelected);
            this.DeleteCommand = new RelayCommand(o => this.Delete(), o => this.Data.IsValidObjectSelected);
            this.SaveCommand = new RelayCommand(o => this.Save(), o => this.CanDoSave());
            this.BrowserCommand = new RelayCommand(o => this.OpenBrowseOrFragebogen(), o => this.CanDoBrowser());
            this.ResultCommand = new RelayCommand(o => this.GetResult(), o => this.CanDoResult());
            this.StatusCommand = new RelayCommand(o => this.GetStatus(), o => this.CanDoStatus());
        }

        public VerarbeitungModel Data { get; }

        protected IDatabaseAccess DatabaseAccess { get; }

        public ICommand SubstitutionCommand { get; }

        public ICommand GetFileCommand { get; }

        public ICommand DeleteCommand { get; }

        public ICommand SaveCommand { get; }

        public ICommand BrowserCommand { get; }

        public ICommand ResultCommand { get; }

        public ICommand StatusCommand { get; }

        /// <summary>
        /// A null item is passed on as id "0", so details and summary are still reloaded, for that
        /// id.
        /// </summary>
        public void SelectedObjectChanged(ElmItem item)
        {
            this.SelectedObjectChanged(item?.Id ?? "0");
            RelayCommand.Invalidate();
        }

        /// <summary>
        /// Only the command states depend on the selected detail, so nothing is reloaded here.
        /// </summary>
        public void SelectedDetailChanged(ElmDetail detail) => RelayCommand.Invalidate();

        /// <summary>
        /// Details load before the summary; GetStatus and CanDoStatus read both afterwards.
        /// </summary>
        private void SelectedObjectChanged(string id)
        {
            this.ReloadDetails(id);
            this.ReloadSummary(id);
        }

        /// <summary>
        /// When the Summary file is missing or empty, document stays null and LoadNodes receives
        /// null; malformed XML throws inside the try and is shown.
        /// </summary>
        private void ReloadSummary(string id)
        {
            try
            {
                XmlDocument document = null;
                byte[] xmlFile = this.DatabaseAccess.GetXmlFile(id, XmlFileType.Summary);
                if (xmlFile != null && xmlFile.Any<byte>())
                {
                    document = new XmlDocument();
                    MemoryStream memoryStream = new MemoryStream(xmlFile);
                    // Rewinds the stream before reading so Load starts at the first byte.
                    memoryStream.Position = 0L;
                    document.Load(memoryStream);
                }
                this.Data.RootNode = this.Data.LoadNodes(document);
            }
            catch (Exception ex)
            {
                MessageBoxExt.Show(ex);
            }
        }

        /// <summary>
        /// detailId lets a caller keep the same detail selected after a reload; without it the
        /// first detail is chosen.
        /// </summary>
        private void ReloadDetails(string id, string detailId = null)
        {
            try
            {
                this.Data.Details = this.DatabaseAccess.GetElmDetails(id).ToObservableCollection<ElmDetail>();
                if (this.Data.Details.Any<ElmDetail>())
                {
                    // An empty detailId makes the predicate true for every row, so the first row
                    // is taken; for example, detailId "7" picks the row with Id "7" if present.
                    this.Data.SelectedDetail = this.Data.Details.FirstOrDefault<ElmDetail>(o => o.Id == detailId || string.IsNullOrEmpty(detailId));
                    // The requested detail no longer exists, so selection falls back to the first
                    // row.
                    if (this.Data.SelectedDetail == null)
                        this.Data.SelectedDetail = this.Data.Details.First<ElmDetail>();
                }
                else
                    this.Data.SelectedDetail = null;
            }
            catch (Exception ex)
            {
                MessageBoxExt.Show(ex);
            }
        }

        /// <summary>
        /// Fetches the list again using Data.IsBvg and selects the item with the given id, else the
        /// first item, else null when the list is empty.
        /// </summary>
        public void Requery(string id)
        {
            try
            {
                // Replacing the collection drops any previous selection, so a new one is set
                // below.
                this.Data.Meldungen = this.DatabaseAccess.GetElmItems(this.Data.IsBvg).ToObservableCollection<ElmItem>();
                ObservableCollection<ElmItem> meldungen = this.Data.Meldungen;
                ElmItem elmItem = meldungen.FirstOrDefault<ElmItem>(o => o.Id == id);
                if (elmItem == null)
                    elmItem = meldungen.FirstOrDefault<ElmItem>();
                this.Data.SelectedObject = elmItem;
            }
            catch (Exception ex)
            {
                MessageBoxExt.Show(ex);
            }
        }

        /// <summary>
        /// Details starts as an empty collection so code that reads Details has something to check
        /// before the first selection.
        /// </summary>
        private VerarbeitungModel InitData(bool isBvg) => new VerarbeitungModel(isBvg, this)
        {
            Details = new ObservableCollection<ElmDetail>(),
            Meldungen = this.DatabaseAccess.GetElmItems(isBvg).ToObservableCollection<ElmItem>()
        };

        /// <summary>
        /// Null-conditional access lets this run even before Data is assigned.
        /// </summary>
        private bool CanDoSave()
        {
            return this.Data?.SelectedObject != null && this.Data?.SelectedDetail != null;
        }

        /// <summary>
        /// Writes ResultStatusType.Unknown together with the detail's current IsFreigegeben flag,
        /// then reloads details with the same ids so the selection is kept.
        /// </summary>
        private void Save()
        {
            if (!this.CanDoSave())
                return;
            try
            {
                using (new WaitCursor())
                    this.DatabaseAccess.UpdateDetailStatus(this.Data.SelectedDetail.Id, ResultStatusType.Unknown, this.Data.SelectedDetail.IsFreigegeben);
            }
            catch (Exception ex)
            {
                // On failure it returns before the reload; the finally block still re-evaluates
                // the commands.
                MessageBoxExt.Show(ex);
                return;
            }
            finally
            {
                RelayCommand.Invalidate();
            }
            this.ReloadDetails(this.Data.SelectedObject.Id, this.Data.SelectedDetail.Id);
        }

        private void GetResult()
        {
            if (!this.CanDoResult())
                return;
            this.OpenResultDialog();
        }

        /// <summary>
        /// Virtual so a subclass can replace the modal Results window, which is sized 700 by 500.
        /// </summary>
        protected virtual void OpenResultDialog() => Controls.ShowDialog<Results>(new Results(this.Data.SelectedObject, this.Data.SelectedDetail), new double?(700.0), new double?(500.0));

        /// <summary>
        /// A missing Data or SelectedDetail yields false.
        /// </summary>
        private bool CanDoResult() => this.Data?.SelectedDetail?.CanRetrieveResult ?? false;

        /// <summary>
        /// A detail whose Url is exactly "Dialog" needs only valid selections, even when already
        /// released; any other detail also needs a non-empty Url and IsFreigegeben false.
        /// </summary>
        private bool CanDoBrowser()
        {
            return this.Data.SelectedDetail?.Url == "Dialog" ? this.Data.IsValidDetailSelected && this.Data.IsValidObjectSelected : this.Data.IsValidDetailSelected && this.Data.IsValidObjectSelected && !string.IsNullOrEmpty(this.Data.SelectedDetail.Url) && !this.Data.SelectedDetail.IsFreigegeben;
        }

        private void OpenBrowseOrFragebogen()
        {
            // Read before the check, and the same reference is used after it.
            ElmDetail selectedDetail = this.Data.SelectedDetail;
            if (!this.CanDoBrowser())
                return;
            if (selectedDetail.Url == "Dialog")
                this.OpenFragebogen(this.Data.SelectedObject, selectedDetail);
            else
                this.OpenBrowser(selectedDetail);
        }

        /// <summary>
        /// Puts key and password first in the query and keeps the detail's own parameters after
        /// them; for example Url "base?x=1" with Key K and Pwd P becomes
        /// "base?key=K&amp;password=P&amp;x=1".
        /// </summary>
        private void OpenBrowser(ElmDetail detail)
        {
            string address = detail.Url;
            string query = "";
            // Only the first "?" splits the Url, so any later "?" stays inside the appended query.
            int queryStart = address.IndexOf("?");
            if (queryStart != -1)
            {
                query = "&" + address.Substring(queryStart + 1);
                address = address.Substring(0, queryStart);
            }
            // EscapeDataString percent-encodes the values so characters such as "&" or "=" in them
            // cannot split the query.
            string url = address + "?key=" + Uri.EscapeDataString(detail.Key) + "&password=" + Uri.EscapeDataString(detail.Pwd) + query;
            try
            {
                // The URL is handed to Process.Start as a shell target; failures are shown, not
                // thrown.
                Process.Start(url);
            }
            catch (Exception ex)
            {
                MessageBoxExt.Show(ex);
            }
        }

        /// <summary>
        /// Picks the dialog to show: a stored successful dialog first, then a poll for a stored
        /// processing dialog, then a fresh dialog message from SalaryDeclarationProcessor.
        /// </summary>
        private cytarel.elm.data.DialogType GetDialog(ElmItem item, ElmDetail detail)
        {
            try
            {
                DialogType dialogFromDatabase = this.GetDialogFromDatabase(detail);
                // A stored dialog already marked successful marks the detail released and is shown
                // without contacting the processor.
                if (DialogTypeHelper.GetIsSuccess(dialogFromDatabase))
                {
                    this.SetFreigegeben(detail);
                    return dialogFromDatabase;
                }
                DialogMessageType[] dialogReplyFromDatabase = this.GetDialogReplyFromDatabase(detail);
                DateTime? resultAvailability;
                // Only a processing dialog is polled; any other stored state falls through to
                // requesting a new dialog message.
                if (DialogTypeHelper.IsProcessing(dialogFromDatabase))
                {
                    // The poll refers to the story id of the stored dialog, or of the stored reply
                    // when the dialog has none.
                    DialogMessageType[] pollDialogMessage = VerarbeitungViewModel.CreatePollDialogMessage(VerarbeitungViewModel.GetStoryId(dialogFromDatabase, dialogReplyFromDatabase));
                    ReplyDialogResponse replyDialogResponse = VerarbeitungViewModel.DoReplyDialog(item, detail, pollDialogMessage);
                    // If the reply gives an expected result availability, a processing dialog
                    // carrying that time is shown instead of polling further.
                    if (replyDialogResponse != null && ReplyDialogResponseHelper.GetExpectedResultAvailability(replyDialogResponse, out resultAvailability))
                        return DialogTypeHelper.CreateProcessingDialog(dialogFromDatabase, resultAvailability);
                    // A successful poll reply marks the detail released, fetches its result, and
                    // shows the reply's dialog.
                    if (replyDialogResponse != null && DialogTypeHelper.GetIsSuccess(replyDialogResponse.Dialog))
                    {
                        this.SetFreigegeben(detail);
                        using (new WaitCursor())
                        {
                            new SalaryDeclarationProcessor(null).GetResult(item, detail);
                            return replyDialogResponse.Dialog;
                        }
                    }
                }
                // Reached when nothing was stored, when the stored dialog is neither successful
                // nor processing, or when the poll gave no usable reply.
                using (new WaitCursor())
                    return new SalaryDeclarationProcessor(null).GetDialogMessage(item, detail)?.Dialog;
            }
            catch (Exception ex)
            {
                MessageBoxExt.Show(ex);
            }
            // Only reached after an exception has been shown; OpenFragebogen then opens nothing.
            return null;
        }

        /// <summary>
        /// ResultStatus is set on the passed detail, while the release fields are set on
        /// Data.SelectedDetail; the shown callers pass the selected detail.
        /// </summary>
        private void SetFreigegeben(ElmDetail detail)
        {
            detail.ResultStatus = ElmDetail.ResultState.ResultatErfolgreichAbgerufen;
            this.Data.SelectedDetail.FreigabeStatus = ElmDetail.ReleaseState.Released;
            this.Data.SelectedDetail.IsFreigegeben = true;
        }

        /// <summary>
        /// Keeps showing dialogs while each answer brings back a new one; it stops when no dialog
        /// comes back or the user declines to continue.
        /// </summary>
        private void OpenFragebogen(ElmItem item, ElmDetail detail)
        {
            cytarel.elm.data.DialogType dialog = this.GetDialog(item, detail);
            while (dialog != null)
            {
                dialog = this.ProcessDialogMessage(item, detail, dialog);
                if (dialog == null)
                    break;
                // A successful reply marks the detail released before asking whether to go on.
                if (DialogTypeHelper.GetIsSuccess(dialog))
                    this.SetFreigegeben(detail);
                if (MessageBoxExt.Show(Resources.DieAntwortWurdeEmpfangen, null, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    break;
            }
        }

        /// <summary>
        /// Builds one polling message whose Previous points to the story id being polled; a blank
        /// id returns null, and DoReplyDialog then sends nothing.
        /// </summary>
        private static DialogMessageType[] CreatePollDialogMessage(string previous)
        {
            if (string.IsNullOrWhiteSpace(previous))
                return null;
            DialogMessageType[] pollDialogMessage = new DialogMessageType[1]
            {
        new DialogMessageType()
            };
            pollDialogMessage[0].Previous = new PreviousType();
            pollDialogMessage[0].Previous.Item = previous;
            pollDialogMessage[0].Creation = DateTime.Now;
            // Each poll gets a new story id of its own, while Previous keeps the polled one.
            pollDialogMessage[0].StoryID = VerarbeitungViewModel.CreateStoryId();
            pollDialogMessage[0].StandardDialogID = "0000.0002.0001-001";
            // GetStoryId recognises a stored poll by this exact title, so both places must use the
            // same text.
            pollDialogMessage[0].Title = "Polling DialogMessage ELM";
            pollDialogMessage[0].Description = "Polling of a DialogMessage in ProcessingState";
            pollDialogMessage[0].Paragraph = new ParagraphType[1];
            pollDialogMessage[0].Paragraph[0] = new ParagraphType();
            pollDialogMessage[0].Paragraph[0].ID = 100;
            pollDialogMessage[0].Paragraph[0].Label = "StoryID of DialogMessage to poll";
            // The value left in Label is the polled story id, which GetStoryId reads back from a
            // stored poll.
            pollDialogMessage[0].Paragraph[0].Label = previous;
            return pollDialogMessage;
        }

        /// <summary>
        /// Prefers the id inside the dialog; otherwise it uses the first stored reply, taking the
        /// paragraph label for a poll and StoryID for any other reply, and returns null when there
        /// is none.
        /// </summary>
        private static string GetStoryId(cytarel.elm.data.DialogType dialog, DialogMessageType[] dialogResult)
        {
            string storyId;
            if (DialogTypeHelper.GetStoryId(dialog, out storyId))
                return storyId;
            if (dialogResult != null && dialogResult.Length != 0)
            {
                if (dialogResult[0].Title == "Polling DialogMessage ELM")
                    return dialogResult[0].Paragraph[0].Label;
                return dialogResult[0].StoryID;
            }
            return null;
        }

        /// <summary>
        /// Format "N" yields 32 hex digits with no hyphens, of which the first 17 are kept.
        /// </summary>
        public static string CreateStoryId() => Guid.NewGuid().ToString("N").Substring(0, 17);

        /// <summary>
        /// A missing or empty stored file yields null rather than a deserialization error.
        /// </summary>
        private cytarel.elm.data.DialogType GetDialogFromDatabase(ElmDetail detail)
        {
            byte[] xmlFile = this.DatabaseAccess.GetXmlFile(detail.Id, XmlFileType.DialogMessageExecutingBodyType);
            return xmlFile == null || !xmlFile.Any<byte>() ? null : Helpers.Deserialize<cytarel.elm.data.DialogType>(xmlFile);
        }

        /// <summary>
        /// Same null rule as GetDialogFromDatabase, for the stored reply messages.
        /// </summary>
        private DialogMessageType[] GetDialogReplyFromDatabase(ElmDetail detail)
        {
            byte[] xmlFile = this.DatabaseAccess.GetXmlFile(detail.Id, XmlFileType.DialogMessageType);
            return xmlFile == null || !xmlFile.Any<byte>() ? null : Helpers.Deserialize<DialogMessageType[]>(xmlFile);
        }

        /// <summary>
        /// Virtual so a subclass can replace the modal 800 by 700 window; cancelling or closing it
        /// returns null, which ends the loop in OpenFragebogen.
        /// </summary>
        protected virtual cytarel.elm.data.DialogType ProcessDialogMessage(
          ElmItem item,
          ElmDetail detail,
          cytarel.elm.data.DialogType dialog)
        {
            DialogMessage dialogMessage = new DialogMessage(dialog);
            bool? dialogResult = Controls.ShowDialog<DialogMessage>(dialogMessage, new double?(800.0), new double?(700.0));
            // Only an explicit true result with a DialogMessageViewModel context sends answers.
            if (dialogResult.HasValue && dialogResult.GetValueOrDefault() && dialogMessage.DataContext is DialogMessageViewModel dataContext)
            {
                DialogMessageType[] answers = dataContext.Data.Answers;
                // The first answer is chained to the dialog it replies to: its old StoryID moves
                // into Previous and it gets a new StoryID; Answers must hold at least one element.
                answers[0].Previous = new PreviousType();
                answers[0].Previous.Item = answers[0].StoryID;
                answers[0].StoryID = VerarbeitungViewModel.CreateStoryId();
                ReplyDialogResponse replyDialogResponse = VerarbeitungViewModel.DoReplyDialog(item, detail, answers);
                return replyDialogResponse?.Dialog;
            }
            return null;
        }

        /// <summary>
        /// Shared by polling and answering; null answers send nothing, and a failed send is shown
        /// and yields null.
        /// </summary>
        public static ReplyDialogResponse DoReplyDialog(
          ElmItem item,
          ElmDetail detail,
          DialogMessageType[] answers)
        {
            if (answers == null)
                return null;
            try
            {
                SalaryDeclarationProcessor declarationProcessor = new SalaryDeclarationProcessor(null);
                using (new WaitCursor())
                    return declarationProcessor.SendReplyDialog(item, detail, answers);
            }
            catch (Exception ex)
            {
                MessageBoxExt.Show(ex);
            }
            return null;
        }

        /// <summary>
        /// Passes the JobStatus of the first summary tree node; GetStatus(item, status) uses it
        /// only when there are no details.
        /// </summary>
        private void GetStatus()
        {
            if (!this.CanDoStatus())
                return;
            this.GetStatus(this.Data.SelectedObject, this.Data.RootNode.First<TreeNode>().JobStatus);
        }

        /// <summary>
        /// With details, results are fetched one by one for every detail not yet Released or
        /// CANCELED; without details, the job status is queried and, if it answers, summary and
        /// details are reloaded and results fetched.
        /// </summary>
        private void GetStatus(ElmItem item, JobStatus status)
        {
            try
            {
                if ((this.Data.Details?.Count ?? 0) > 0)
                {
                    for (int index = 0; index < this.Data.Details.Count; ++index)
                    {
                        ElmDetail detail = this.Data.Details[index];
                        // Finished details are skipped, so repeated status runs only ask for what
                        // is still open.
                        if (detail.FreigabeStatus != ElmDetail.ReleaseState.Released && detail.FreigabeStatus != ElmDetail.ReleaseState.CANCELED)
                        {
                            using (new WaitCursor())
                            {
                                Dictionary<string, GetResultFromDeclareSalaryResponse> results = new SalaryDeclarationProcessor(null).GetResults(item, new ElmDetail[]
                {
                  detail
                });
                                this.ProcessResults(new ElmDetail[]
                {
                  detail
                }, results);
                            }
                        }
                    }
                    // One reload after the loop shows all stored results together.
                    this.ReloadDetails(item.Id);
                }
                else
                {
                    SalaryDeclarationProcessor salaryDeclarationProcessor = new SalaryDeclarationProcessor(null);
                    using (new WaitCursor())
                    {
                        // A null status reply leaves summary and details unchanged.
                        if (salaryDeclarationProcessor.GetStatus(item, status) != null)
                        {
                            this.ReloadSummary(item.Id);
                            this.ReloadDetails(item.Id);
                            ObservableCollection<ElmDetail> details = this.Data.Details;
                            bool hasDetails = details != null && details.Any<ElmDetail>();
                            if (hasDetails)
                            {
                                // Results are fetched only when the reload has produced details,
                                // and the second reload shows the stored results.
                                this.GetResults(salaryDeclarationProcessor, item);
                                this.ReloadDetails(item.Id);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxExt.Show(ex);
            }
            finally
            {
                RelayCommand.Invalidate();
            }
        }

        /// <summary>
        /// Without a detail, results are requested for every loaded detail; with one, only for that
        /// detail.
        /// </summary>
        private void GetResults(
          SalaryDeclarationProcessor sender,
          ElmItem item,
          ElmDetail detail = null)
        {
            IList<ElmDetail> details = detail == null ? this.Data.Details : (IList<ElmDetail>)new List<ElmDetail>()
            {
                detail
            };
            Dictionary<string, GetResultFromDeclareSalaryResponse> results = sender.GetResults(item, details);
            this.ProcessResults(details, results);
        }

        /// <summary>
        /// Only details whose Id appears as a key in results are processed; others are skipped.
        /// </summary>
        private void ProcessResults(
          IList<ElmDetail> details,
          Dictionary<string, GetResultFromDeclareSalaryResponse> results)
        {
            ResultProcessor resultProcessor = new ResultProcessor();
            foreach (ElmDetail detail in details)
            {
                GetResultFromDeclareSalaryResponse declareSalaryResponse;
                if (results.TryGetValue(detail.Id, out declareSalaryResponse))
                    resultProcessor.ProcessResult(this.DatabaseAccess, detail, declareSalaryResponse);
            }
        }

        /// <summary>
        /// With details, the command stays enabled while any detail is neither Released nor
        /// CANCELED; for example 3 details with 2 finished give true. Without details it needs a
        /// valid selection and a summary job status that is online.
        /// </summary>
        private bool CanDoStatus()
        {
            if ((this.Data.Details?.Count ?? 0) > 0)
            {
                int finishedCount = 0;
                for (int index = 0; index < this.Data.Details.Count; ++index)
                {
                    if (this.Data.Details[index].FreigabeStatus == ElmDetail.ReleaseState.Released || this.Data.Details[index].FreigabeStatus == ElmDetail.ReleaseState.CANCELED)
                        ++finishedCount;
                }
                return this.Data.Details.Count != finishedCount;
            }
            if (!this.Data.IsValidObjectSelected)
                return false;
            bool? isOffline = this.Data?.RootNode?.FirstOrDefault<TreeNode>()?.JobStatus?.IsOffline;
            // A missing job status gives a null isOffline, which is not equal to false.
            return isOffline == false;
        }

        /// <summary>
        /// Asks for confirmation, sends the selected data as a substitution using the current
        /// test-run flag, and on success selects the newly created item.
        /// </summary>
        private void DoSubstitution()
        {
            if (!this.CanDoSubstitution())
                return;
            if (MessageBoxExt.Show(Resources.WollenSieDieseMeldungWirklichAlsErsatzmeldungVersenden, null, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            LohnmeldungenModel selectionForSubstitution = this.Data.GetSelectionForSubstitution();
            selectionForSubstitution.IsTestLauf = this._getBaseModel().IsTestLauf;
            KontaktInfoModel substitutionKontactInfo = this.Data.GetKontaktInfoForSubstitution();
            string predecessorDeclarationId = "tododeclarationid";
            SalaryDeclarationProcessor declarationProcessor = new SalaryDeclarationProcessor(selectionForSubstitution);
            SalaryDeclarationProcessor.SendResult sendResult = declarationProcessor.Senden(substitutionKontactInfo, predecessorDeclarationId);
            // A null send result means nothing was sent, so the list is left as it is.
            if (sendResult == null)
                return;
            this.Requery(sendResult.ElmItem.Id);
        }

        /// <summary>
        /// Allowed only for a valid selection whose Monat is 0.
        /// </summary>
        private bool CanDoSubstitution() => this.Data.IsValidObjectSelected && this.Data.SelectedObject.Monat == 0;

        /// <summary>
        /// Response files get the "Status_" prefix; for example XmlPath "a.xml" gives "a.xml" for
        /// ForwardDeclaration and "Status_a.xml" for Response under the data-exchange folder. Any
        /// other type throws ArgumentException.
        /// </summary>
        private string GetFileNameToExtract(ElmItem item, XmlFileType type)
        {
            switch (type)
            {
                case XmlFileType.ForwardDeclaration:
                case XmlFileType.Response:
                    return Path.Combine(this._dataExchange, (type == XmlFileType.Response ? "Status_" : "") + item.XmlPath);
                default:
                    throw new ArgumentException("type");
            }
        }

        /// <summary>
        /// The request file must be extracted or nothing more happens; the response file is
        /// extracted too, but its result is not checked.
        /// </summary>
        private void GetFile()
        {
            if (!this.Data.IsValidObjectSelected)
                return;
            ElmItem selectedObject = this.Data.SelectedObject;
            string requestPath;
            if (!this.GetFileFromDb(selectedObject, XmlFileType.ForwardDeclaration, out requestPath))
                return;
            string statusPath;
            this.GetFileFromDb(selectedObject, XmlFileType.Response, out statusPath);
            MessageBoxExt.Show(Resources.ElmDateiGeladenUndInDatenaustauschAbgelegt, null, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            // Opens the folder that holds the request file.
            VerarbeitungViewModel.OpenDirectory(requestPath);
        }

        /// <summary>
        /// A path with no directory part opens nothing; shell errors are shown.
        /// </summary>
        private static void OpenDirectory(string path)
        {
            try
            {
                string directoryName = Path.GetDirectoryName(path);
                if (string.IsNullOrEmpty(directoryName))
                    return;
                Process.Start(directoryName);
            }
            catch (Exception ex)
            {
                MessageBoxExt.Show(ex);
            }
        }

        /// <summary>
        /// Deletes the target before ReadXmlFile writes it, and returns ReadXmlFile's result; path
        /// is set even when reading fails.
        /// </summary>
        private bool GetFileFromDb(ElmItem item, XmlFileType type, out string path)
        {
            path = this.GetFileNameToExtract(item, type);
            FileApi.DeleteFile(path);
            return FileApi.ReadXmlFile(this.DatabaseAccess, path, item.Id, type);
        }

        /// <summary>
        /// Deletes only after confirmation; Requery with an empty id then selects the first
        /// remaining item.
        /// </summary>
        private void Delete()
        {
            if (!this.Data.IsValidObjectSelected || MessageBoxExt.Show(Resources.DeleteQuestion, null, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            try
            {
                this.DatabaseAccess.DeleteElmItem(this.Data.SelectedObject.Id);
                this.Requery(string.Empty);
            }
            catch (Exception ex)
            {
                MessageBoxExt.Show(ex);
            }
        }
    }
}
