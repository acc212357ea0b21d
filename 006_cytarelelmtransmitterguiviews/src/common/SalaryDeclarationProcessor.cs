/*
 * Drives a salary declaration through its whole life against the web service proxy. Senden takes
 * the declaration from the data plugin, adds the user's contact details and writes it as an XML
 * file. It then sends it, or only runs the proxy offline, and stores the item, summary, response
 * and institutions in the database. GetStatus, GetResults, GetDialogMessage and SendReplyDialog
 * later query the same job using those stored records, and delete the proxy's generated files
 * through CleanupProxyFiles. Most errors are shown in message boxes and turned into a null result
 * rather than thrown. Fault details are read from the newest response file into two shared fields,
 * which the error handlers read right after filling them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.ServiceModel;
using System.Text;
using System.Web.Services.Protocols;
using System.Windows;
using System.Xml;
using System.Xml.Schema;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.data.interfaces;
using cytarel.elm.data.proxy;
using cytarel.elm.data.service;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.models;
using ElmDetail = cytarel.elm.data.data.ElmDetail;
using MessageBoxExt = cytarel.elm.data.common.MessageBoxExt;
using Microsoft.Web.Services2;
using Microsoft.Web.Services2.Policy;
using Microsoft.Web.Services2.Security;
using Resources = cytarel.elm.transmitter.gui.views.Properties.Resources;


namespace cytarel.elm.transmitter.gui.views.common
{
  public class SalaryDeclarationProcessor
  {
    /// <summary>
    /// The user's selection. It supplies year, month, Bereich, the test and offline flags and the
    /// comment, and is turned into the plugin's selection parameter both when fetching the salary
    /// data and when building the stored item.
    /// </summary>
    private readonly BaseModel _selection;
    /// <summary>
    /// Exchange folder read once from the database settings. Response files are searched, copied
    /// and deleted here, while the request file and the fault files use the connector's
    /// DataExchange instead.
    /// </summary>
    private readonly string _dataExchange;
    /// <summary>
    /// Text collected by FindFaultNodeAndGetMessage from the last parsed response.
    /// HandleErrorOutOfXmlResponse resets it, so a handler must read it only after that call.
    /// </summary>
    private string _errorMessageStatus;
    /// <summary>
    /// Inner text of the faultcode element that was found. A non-empty value is what triggers the
    /// second pass that collects the FaultState details.
    /// </summary>
    private string _faultCodeInnerTextStatus;
    protected IElmDataProvider ElmDataProvider { get; }
    protected IDatabaseAccess DatabaseAccess { get; }


    /// <summary>
    /// Takes the data provider and database access from PluginFactory.Plugin once and fixes the
    /// exchange folder here. Each SwissdecConnector created later reads the plugin again.
    /// </summary>
    public SalaryDeclarationProcessor(BaseModel selection)
    {
      ElmDataProvider = PluginFactory.Plugin.DataProvider;
      DatabaseAccess = PluginFactory.Plugin.DatabaseAccess;
      _selection = selection;
      _dataExchange = DatabaseAccess.DataExchange;
    }

    /// <summary>
    /// Builds the schema-validation message and offers to open the request file that failed, found
    /// in the connector's exchange folder under the generated file name.
    /// </summary>
    private void OnValidationFail(Exception e, string dateiname, SwissdecConnector connector)
    {
      string fullPathXml = Path.Combine(connector.DataExchange, dateiname);
      OpenFile(Resources.FehlerBeimValidierenDesXmlSchemas + Environment.NewLine + Environment.NewLine
        + e.Message + Environment.NewLine + Resources.WollenSieDieBetroffeneXmlDateiOeffnen,
        fullPathXml);
    }

    /// <summary>
    /// Offers Yes/No only when a file name is given; with a blank name only OK is shown, so the Yes
    /// branch cannot run. On Yes, a missing file is reported. An existing file goes to
    /// Process.Start, which opens it with the program associated with its extension, and any
    /// failure there is shown rather than thrown.
    /// </summary>
    private static void OpenFile(string msg, string fileName)
    {
      var buttons = string.IsNullOrWhiteSpace(fileName) ? MessageBoxButton.OK : MessageBoxButton.YesNo;

      if (MessageBoxExt.Show(msg, null, buttons, MessageBoxImage.Information) == MessageBoxResult.Yes)
      {
        if (!File.Exists(fileName))
        {
          MessageBoxExt.ShowError(Resources.DieDateiKonnteNichtGefundenWerden + Environment.NewLine + fileName);
          return;
        }
        try
        {
          Process.Start(fileName);
        }
        catch (Exception e)
        {
          MessageBoxExt.Show(e);
        }
      }
    }

    /// <summary>
    /// Asks the plugin for the request built from the selection and marks it as test or live. A
    /// null from the plugin is passed on as null. If the plugin throws, the exception is shown and
    /// data stays null, so Senden stops in both cases.
    /// </summary>
    private DeclareSalaryRequest GetSalaryFromPlugin()
    {
      DeclareSalaryRequest data = null;

      try
      {
        data = ElmDataProvider.GetSalary(_selection.ToSalarySelectionParameter());
        if (data == null) return null;

        SetTestCase(data, _selection.IsTestLauf);
      }
      catch (Exception e)
      {
        MessageBoxExt.Show(e);
      }
      return data;
    }

    /// <summary>
    /// A present TestCase element marks the request as a test run, and setting it to null removes
    /// the mark. A request without a RequestContext is left unchanged.
    /// </summary>
    private void SetTestCase(DeclareSalaryRequest data, bool isTestLauf)
    {
      if (data?.RequestContext != null)
        data.RequestContext.TestCase = isTestLauf ? new EmptyType() : null;
    }

    /// <summary>
    /// Serializes the request and writes it into the connector's exchange folder under the name
    /// from GetXmlFileName, returning the full path. Only a missing folder is caught: it shows the
    /// settings hint and returns null, and Senden then stops before anything is sent. dateiname and
    /// bezeichnung are already set at that point.
    /// </summary>
    private string PrepareRequestFile(DeclareSalaryRequest top, out string bezeichnung, out string dateiname,
      SwissdecConnector connector)
    {
      var bytes = Helpers.SerializeToBytes(top);
      GetXmlFileInfo(out var auswahl, out bezeichnung);

      dateiname = GetXmlFileName(auswahl, top.RequestContext.RequestID);

      var pfad = Path.Combine(connector.DataExchange, dateiname);

      try
      {
        File.WriteAllBytes(pfad, bytes);
      }
      catch (DirectoryNotFoundException)
      {
        MessageBoxExt.ShowError(Resources.FehlerUnterEinstellungenVerzeichnisElmFalsch);
        return null;
      }

      return pfad;
    }

    /// <summary>
    /// Builds ELM_&lt;MANDANTID&gt;_&lt;auswahl&gt;&lt;year&gt;_&lt;month&gt;_&lt;today as
    /// ddMMyyyy&gt;_&lt;requestId&gt;.xml, leaving out the month part and its underscore when
    /// EffectiveMonth is 0. For example, MandantId "ab", auswahl "L", month 0 and request id "R1"
    /// give ELM_AB_L&lt;year&gt;_&lt;ddMMyyyy&gt;_R1.xml.
    /// </summary>
    private string GetXmlFileName(string auswahl, string requestId)
    {
      string date = DateTime.Today.ToString("ddMMyyyy");

      string fileName = "ELM_" + DatabaseAccess.MandantId.ToUpper() + "_";
      fileName += auswahl;

      fileName += _selection.Year.ToStringExt() + "_";

      if (_selection.EffectiveMonth != 0)
        fileName += _selection.EffectiveMonth.ToStringExt() + "_";

      fileName += date + "_";

      fileName += requestId;
      fileName += ".xml";

      // Slashes are removed so that ids in the name cannot add path segments when it is combined
      // with the exchange folder. A single quote is doubled, not removed.
      fileName = fileName.Replace("\\", "");
      fileName = fileName.Replace("/", "");
      fileName = fileName.Replace("'", "''");

      return fileName;
    }

    /// <summary>
    /// Both outputs come from the Bereich record of the selection: Id becomes part of the file name
    /// and Text the label stored on the item. When no record exists both are null, which the string
    /// concatenation in GetXmlFileName treats as empty.
    /// </summary>
    private void GetXmlFileInfo(out string auswahl, out string bezeichnung)
    {
      var bereichInfo = DatabaseAccess.GetBereichInfo(_selection.BereichId);
      auswahl = bereichInfo != null ? bereichInfo.Id.EmptyIfNull() : null;
      bezeichnung = bereichInfo != null ? bereichInfo.Text.EmptyIfNull() : null;
    }

    /// <summary>
    /// Sends one salary declaration and records it. Returns null when the plugin supplies nothing,
    /// the request file cannot be written, the call throws, the online result is null or has no
    /// ResponseContext, or saving the item fails. Otherwise it returns the stored item together
    /// with the job status. Offline, the proxy is still called, but with Online false, and the item
    /// is stored without a response. A subtitutionId marks the declaration as replacing an earlier
    /// accepted one.
    /// </summary>
    public SendResult Senden(KontaktInfoModel kontakt, string subtitutionId = null)
    {
      var data = GetSalaryFromPlugin();
      if (data == null) return null;
      PreProcessRequest(data, kontakt, subtitutionId);

      // Encrypt-and-sign proxy. The second argument is false here, while the later status, result
      // and dialog calls pass true.
      var connector = new SwissdecConnector(PluginFactory.Plugin);
      var proxy = connector.GetProxy(ProtectionLevel.EncryptAndSign, false);
      proxy.Online = !_selection.IsOffline;

      string pfad, bezeichnung, dateiname;
      pfad = PrepareRequestFile(data, out bezeichnung, out dateiname, connector);
      if (string.IsNullOrEmpty(pfad)) return null;

      proxy.RequestFilename = pfad;

      ResponseContextType rc = null;
      DeclareSalaryResponse result = null;
      try
      {
        // Only the online path checks the result. Offline, result may be null and rc stays null,
        // and the IsOffline test below allows for that.
        result = proxy.DeclareSalary(data);
        if (proxy.Online)
        {
          if (result == null)
          {
            MessageBoxExt.ShowError(Resources.DieDeclareSalaryAnfrageErgibtEinenNullWert);
            return null;
          }
          rc = result.ResponseContext;
        }
      }
      catch (Exception e)
      {
        // HandleException returns true on every branch, so any exception ends the send with null
        // after its message has been shown.
        if (HandleException(e, nameof(Senden), dateiname, connector)) return null;
      }

      // Reached online only with a response context, and offline in every case. ExtractElmItem
      // falls back to "jobKey" and "0" when result is null.
      if (rc != null || _selection.IsOffline)
      {
        var item = ExtractElmItem(data, result, _selection, dateiname, bezeichnung);
        item.IsSubstitution = !string.IsNullOrEmpty(subtitutionId);

        try
        {
          // SaveElmItem first gets the database id, then stores the request file under it. Every
          // write below depends on that id.
          item = SaveElmItem(pfad, item);
        }
        catch (Exception e)
        {
          MessageBoxExt.Show(e);
          return null;
        }

        // The summary is stored in both modes. The response file and the institutions are stored
        // only online; RetrieveInstitutionsFromOriginalRequest later reads the institutions for
        // the result and dialog queries.
        var jobStatus = CompanyTable.ParseJob(data, result);
        WriteSummaryFileToDatabase(item.Id, jobStatus);
        if (proxy.Online)
        {
          WriteResponseFileToDatabase(item, false);
          WriteInstitutionsToDatabase(item.Id, data.SalaryDeclaration.Company.Institutions);
        }

        return new SendResult { ElmItem = item, JobStatus = jobStatus };
      }
      // Reached online when the response carried no ResponseContext. The proxy's generated files
      // are removed before returning null.
      CleanupProxyFiles(proxy);
      return null;
    }

    /// <summary>
    /// Outcome of a successful Senden: the stored item with its database id, and the job status
    /// parsed from the request and the response.
    /// </summary>
    public class SendResult
    {
      public ElmItem ElmItem { get; set; }

      public JobStatus JobStatus { get; set; }
    }

    /// <summary>
    /// Wraps the institutions block of the sent request in Institutions and stores it under the
    /// item id, where the follow-up queries read it back.
    /// </summary>
    private void WriteInstitutionsToDatabase(string id, CustomerIdentificationType institutions)
    {
      var data = new Institutions {ElmInstitutions = institutions};
      var bytes = Helpers.SerializeToBytes(data);
      DatabaseAccess.SaveXmlFile(id, bytes, XmlFileType.Institutions, "0");
    }

    /// <summary>
    /// Moves the newest response file of the given kind into the database. It is copied to
    /// response_&lt;RequestId&gt;.xml, prefixed test_ for test runs, and then the original and the
    /// analyser's output are deleted. The copy is written to the database and deleted too. The last
    /// argument is "0" when finished, otherwise the request id; for example, an unfinished status
    /// for request R1 is saved with R1. Does nothing when GetResponseXmlFile finds no file.
    /// </summary>
    private void WriteResponseFileToDatabase(ElmItem item, bool isStatus, bool finished = true)
    {
      string xmlDatei = GetResponseXmlFile(isStatus);
      if (string.IsNullOrEmpty(xmlDatei)) return;

      string analysedFile = XmlResponseAnalyser.AnalyseResponse(xmlDatei, isStatus, _dataExchange);

      var dateiname = "response_" + item.RequestId + ".xml";
      if (item.IsTestLauf)
        dateiname = "test_" + dateiname;

      var pfadTemp = Path.Combine(_dataExchange, dateiname);
      // Overwriting is allowed, so a repeated query for the same request replaces the earlier
      // copy.
      File.Copy(xmlDatei, pfadTemp, true);
      FileApi.DeleteFile(xmlDatei);
      FileApi.DeleteFile(analysedFile);

      FileApi.WriteXmlFile(DatabaseAccess, pfadTemp, item.Id, XmlFileType.Response, finished ? "0" : item.RequestId);
      FileApi.DeleteFile(pfadTemp);
    }

    /// <summary>
    /// Sends the user's answers to one institution's dialog. It needs the institutions stored at
    /// send time to build the domain and returns null without them. The sent answers and the
    /// returned dialog are both saved under the detail id. Errors are shown and give null, and
    /// finally removes the proxy files in every case.
    /// </summary>
    internal ReplyDialogResponse SendReplyDialog(ElmItem item, ElmDetail detail, DialogMessageType[] answers)
    {
      var institutions = RetrieveInstitutionsFromOriginalRequest(item.Id);
      if (institutions == null) return null;
      var data = new ReplyDialogRequest
      {
        RequestContext = ElmDataProvider.GetRequestContext("0"),
        Domain = DialogMessageProcessor.GetDomain(detail, institutions),
        DialogMessages = answers
      };
      var connector = new SwissdecConnector(PluginFactory.Plugin);
      data.RequestContext.UserAgent = connector.GetUserAgent();
      data.RequestContext.TestCase = item.IsTestLauf ? new EmptyType() : null;

      var proxy = connector.GetProxy(ProtectionLevel.EncryptAndSign, true);
      proxy.Online = true;

      try
      {
        var response = proxy.ReplyDialog(data);
        // Saving happens only after the call succeeded, so a failed reply leaves the stored dialog
        // records unchanged.
        SaveDialogResultToDatabase(detail.Id, data.DialogMessages, XmlFileType.DialogMessageType);
        SaveDialogResultToDatabase(detail.Id, response.Dialog, XmlFileType.DialogMessageExecutingBodyType);
        return response;
      }
      catch (Exception e)
      {
        MessageBoxExt.Show(e);
      }
      finally
      {
        CleanupProxyFiles(proxy);
      }
      return null;
    }

    /// <summary>
    /// Wrapper for a single detail. A detail that cannot retrieve a result has no entry in the
    /// dictionary, so TryGetValue leaves result null.
    /// </summary>
    internal GetResultFromDeclareSalaryResponse GetResult(ElmItem item, ElmDetail detail)
    {
      var results = GetResults(item, new ElmDetail[] { detail });
      if (results == null) return null;
      results.TryGetValue(detail.Id, out var result);
      return result;
    }

    /// <summary>
    /// Queries the result for each detail whose CanRetrieveResult is set, keyed by detail id; a
    /// later detail with the same id overwrites the earlier entry. A failed query stores null for
    /// its id, because the inner GetResult returns null after its error message. The institutions
    /// are read once and shared by all queries.
    /// </summary>
    internal Dictionary<string, GetResultFromDeclareSalaryResponse> GetResults(ElmItem item,
      IList<ElmDetail> details)
    {
      var result = new Dictionary<string, GetResultFromDeclareSalaryResponse>();
      CustomerIdentificationType institutions = RetrieveInstitutionsFromOriginalRequest(item.Id);

      foreach (var lastDetail in details)
      {
        if (lastDetail.CanRetrieveResult)
        {
          var newResult = GetResult(lastDetail, institutions, item.IsTestLauf);
          result[lastDetail.Id] = newResult;
        }
      }
      return result;
    }

    /// <summary>
    /// Builds and sends one result query for a detail, marked as a test when the item was a test
    /// run. Errors are reported by HandleErrorOutOfResult and give null, and finally removes the
    /// proxy files.
    /// </summary>
    private GetResultFromDeclareSalaryResponse GetResult(ElmDetail detail,
      CustomerIdentificationType institutions, bool isTestLauf)
    {
      var request = new GetResultFromDeclareSalaryRequest
      {
        RequestContext = ElmDataProvider.GetRequestContext("0"),
        Domain = DialogMessageProcessor.GetDomain(detail, institutions)
      };

      var connector = new SwissdecConnector(PluginFactory.Plugin);
      request.RequestContext.UserAgent = connector.GetUserAgent();
      request.RequestContext.TestCase = isTestLauf ? new EmptyType() : null;

      var proxy = connector.GetProxy(ProtectionLevel.EncryptAndSign, true);
      proxy.Online = true;

      try
      {
        return proxy.GetResultFromDeclareSalary(request);
      }
      catch (Exception e)
      {
        HandleErrorOutOfResult(connector, e);
      }
      finally
      {
        CleanupProxyFiles(proxy);
      }
      return null;
    }

    /// <summary>
    /// A FaultException leads to reading the newest response_send file for fault details and
    /// offering to open it. If no such file exists, fileCommand is empty and only an OK box
    /// appears. Any other exception gets a plain error message with its text.
    /// </summary>
    private void HandleErrorOutOfResult(SwissdecConnector connector, Exception ex)
    {
      var fultEx = ex as FaultException;
      if (fultEx != null)
      {
        // Must run before the message is built, because it resets and refills _errorMessageStatus.
        var fileCommand = HandleErrorOutOfXmlResponse(connector, "response_send");

        string message = fultEx.Message + Environment.NewLine + _errorMessageStatus;

        OpenFile(
          Resources.DieElmUebermittlungLiefertEinenFehlerZurueck +
          Environment.NewLine + message
          + Environment.NewLine
          + Environment.NewLine + Resources.KompletteAntwortXmlDateiLaden, fileCommand);
      }
      else
        MessageBoxExt.ShowError(Resources.FehlerBeimAnfragenDerResultate + Environment.NewLine + Environment.NewLine +
                                ex.Message);
    }

    /// <summary>
    /// Returns the newest response_status or response_send file by creation time, taking the last
    /// entry after an ascending sort. The pattern also matches longer names such as
    /// response_send_2.xml. With no match, an error naming the kind is shown and null is returned.
    /// </summary>
    private string GetResponseXmlFile(bool isStatus)
    {
      string type = isStatus ? "status" : "send";
      var directoryInfo = new DirectoryInfo(_dataExchange);
      var files = directoryInfo
        .GetFiles("response_" + type + "*.xml", SearchOption.TopDirectoryOnly)
          .OrderBy(f => f.CreationTime).ToList();

      if (files.Count > 0)
        return files[files.Count - 1].FullName;

      MessageBoxExt.ShowError(String.Format(Resources.KeineXmlAntwort, type));
      return null;
    }

    /// <summary>
    /// Stores the serialized job status as the item's summary. Failures are shown, not thrown, so
    /// Senden and GetStatus carry on.
    /// </summary>
    private void WriteSummaryFileToDatabase(string id, JobStatus data)
    {
      try
      {
        var bytes = Helpers.SerializeToBytes(data);
        DatabaseAccess.SaveXmlFile(id, bytes, XmlFileType.Summary, "0");
      }
      catch (Exception e)
      {
        MessageBoxExt.Show(e);
      }
    }

    /// <summary>
    /// The database assigns the id first, and SaveXmlFile needs that id to attach the file, so the
    /// two steps cannot be swapped.
    /// </summary>
    private ElmItem SaveElmItem(string xmlPfad, ElmItem item)
    {
      item.Id = DatabaseAccess.SaveElmItem(item);
      SaveXmlFile(xmlPfad, item, XmlFileType.ForwardDeclaration, "0");
      return item;
    }

    /// <summary>
    /// Deletes the file at path and moves a sibling into its place. The sibling's name starts with
    /// the same base name and has the same extension; files whose six characters before a
    /// four-character extension read UPLOAD are skipped. For example, for ELM_A.xml the file
    /// ELM_A_UPLOAD.xml is skipped and the first other ELM_A*.xml found is moved to ELM_A.xml.
    /// </summary>
    private void ReplaceWithSignedFile(string path)
    {
      var fileInfo = new FileInfo(path);
      var fName = fileInfo.Name;
      var ext = fileInfo.Extension;
      var dir = fileInfo.DirectoryName.EmptyIfNull();
      FileApi.DeleteFile(path);

      try
      {
        var files = new DirectoryInfo(dir)
          .GetFiles(fName.Substring(0, fName.Length - ext.Length) + "*" + ext, SearchOption.TopDirectoryOnly);
        foreach (FileInfo file in files.ToListExt())
        {
          // Substring(Length - 10, 6) takes the six characters just before the last four, which
          // with a .xml extension is the end of the base name.
          if (file.Name.Substring(file.Name.Length - 10, 6).ToUpper() != "UPLOAD")
          {
            File.Move(Path.Combine(dir, file.Name), path);
            break;
          }
        }
      }
      catch (Exception e)
      {
        MessageBoxExt.ShowError(Resources.FehlerBeimUmbenennenDerDatei + Environment.NewLine + e.Message);
      }
    }

    /// <summary>
    /// Only forward declarations are first swapped for the sibling file. Every type is then written
    /// to the database under the item id, and the local file is deleted.
    /// </summary>
    private void SaveXmlFile(string path, ElmItem item, XmlFileType fileType, string requestId)
    {
      if (fileType == XmlFileType.ForwardDeclaration)
        ReplaceWithSignedFile(path);

      FileApi.WriteXmlFile(DatabaseAccess, path, item.Id, fileType, requestId);
      FileApi.DeleteFile(path);
    }

    /// <summary>
    /// Turns an exception from the send into a message and always returns true. Checks run in a
    /// fixed order: schema validation, SOAP fault, connection, I/O, policy verification, security
    /// fault, then anything else. FaultException&lt;SalaryDeclarationFaultType&gt; derives from
    /// FaultException, so it is handled inside the fault branch, which appends its fault code.
    /// </summary>
    private bool HandleException(Exception e, string location, string dateiname, SwissdecConnector connector)
    {
      var vex = e as XmlSchemaValidationException;
      if (vex != null)
      {
        Trace.TraceError(location + " threw " + vex.Message);
        OnValidationFail(vex, dateiname, connector);
        return true;
      }

      var fex = e as FaultException;
      if (fex != null)
      {
        // Fills _errorMessageStatus from the newest response_send file and returns its path, or
        // empty when none exists. In the empty case the hint about loading the complete XML is
        // dropped from the message.
        var fileCommand = HandleErrorOutOfXmlResponse(connector, "response_send");

        string message = fex.Message + Environment.NewLine + _errorMessageStatus;

        var msg =
          Resources.DieStatusAbfrageLiefertEinenFehlerZurueck +
          Environment.NewLine + Environment.NewLine + message + Environment.NewLine + Environment.NewLine +
          Resources.KompletteAntwortXmlDateiLaden;

        if (string.IsNullOrWhiteSpace(fileCommand))
          msg = Resources.DieStatusAbfrageLiefertEinenFehlerZurueck + Environment.NewLine + Environment.NewLine + message;

        var tfex = e as FaultException<SalaryDeclarationFaultType>;
        if (tfex != null)
        {
          msg += Environment.NewLine + tfex.Detail.FaultState.Code;
        }

        OpenFile(msg, fileCommand);
        return true;
      }

      var webEx = e as WebException;
      if (webEx != null)
      {
        MessageBoxExt.ShowError(Resources.FehlerDieVerbindungKonnteNichtHergestelltWerden + Environment.NewLine +
                                Environment.NewLine + webEx.Message);
        return true;
      }

      var ioex = e as IOException;
      if (ioex != null)
      {
        Trace.TraceError(location + " threw " + ioex.Message);
        MessageBoxExt.ShowError(Resources.FehlerUnterEinstellungenVerzeichnisElmFalsch);
        return true;
      }

      var pvex = e as PolicyVerificationException;
      if (pvex != null)
      {
        Trace.TraceError(location + " threw " + pvex.Message);
        MessageBoxExt.ShowError(Resources.FehlerDieAntwortIstNichtSigniert + Environment.NewLine + Environment.NewLine +
                                pvex.Message);
        return true;
      }

      var secEx = e as SecurityFault;
      if (secEx != null)
      {
        Trace.TraceError(location + " threw " + secEx.Message);
        MessageBoxExt.ShowError(Resources.FehlerDieAntwortsignaturIstNichtKorrekt);
        return true;
      }

      MessageBoxExt.ShowError(Resources.FehlerWaehrendDerElmErstellung + Environment.NewLine + Environment.NewLine +
                              e.Message);
      return true;
    }

    /// <summary>
    /// Builds the item to store from the sent request, the response (possibly null offline) and the
    /// selection, with the flags taken from the selection parameter. IsAhv is set when either IsAhv
    /// or IsAhvEma is. Offline, _UPLOAD is removed from the stored file name, the job key, password
    /// and URL become "Offline", and the expiry date becomes today.
    /// </summary>
    private static ElmItem ExtractElmItem(DeclareSalaryRequest data, DeclareSalaryResponse result, BaseModel sel, string dateiname, string bezeichnung)
    {
      string elmBuchKreis, elmVertrag;
      ExtractBvgInfo(data, out elmBuchKreis, out elmVertrag);


      var contact = data.SalaryDeclaration.GeneralSalaryDeclarationDescription.ContactPerson;
      var selectionParameter = sel.ToSalarySelectionParameter();

      if (sel.IsOffline)
        dateiname = dateiname.Replace("_UPLOAD", string.Empty);

      var upload = new ElmItem
      {
        Kreis = elmBuchKreis,
        Vertrag = elmVertrag,
        ErfasstAm = DateTime.Now,
        KeyId = result?.JobKey ?? "jobKey",
        Name = contact.Name,
        Phone = contact.PhoneNumber,
        EMail = contact.EmailAddress,
        Mobile = contact.MobilePhoneNumber,
        Cantons = selectionParameter.QstCantons,
        IsAhv = selectionParameter.IsAhv || selectionParameter.IsAhvEma,
        IsStatistik = selectionParameter.IsStatistik,
        BvgTyp = selectionParameter.BvgTyp,
        IsFak = selectionParameter.IsFak,
        IsQst = selectionParameter.IsQst,
        IsGrenzgang = selectionParameter.IsGrenzgang,
        IsKtg = selectionParameter.IsKtg,
        IsLaw = selectionParameter.IsLaw,
        IsUvg = selectionParameter.IsUvg,
        IsUvgZ = selectionParameter.IsUvgZ,
        IsDienstJahr = sel.IsDienstJahr,
        IsTestLauf = sel.IsTestLauf,
        Jahr = selectionParameter.Year,
        Monat = selectionParameter.Month,
        RequestId = data.RequestContext.RequestID,
        ResponseId = result?.ResponseContext?.ResponseID ?? "0",
        XmlPath = dateiname,
        Bereich = bezeichnung,
        Kommentar = sel.Kommentar
      };

      if (sel.IsOffline)
      {
        upload.JobKeyId = upload.JobPwd = upload.JobUrl = "Offline";
        upload.JobExpDate = DateTime.Today;
      }

      return upload;
    }

    /// <summary>
    /// Applies the contact entered by the user to the plugin's request before it is written: once
    /// as end-user notification and once as contact person, together with the selection comment.
    /// Substitution is set only when an id is given and cleared otherwise.
    /// </summary>
    private void PreProcessRequest(DeclareSalaryRequest data, KontaktInfoModel kontakt, string subtitutionId)
    {
      data.Job.EndUserNotification = GetUserKontaktInfo(kontakt);
      data.Substitution = string.IsNullOrEmpty(subtitutionId) ? null : new SubstitutionType
      {
        PredecessorDeclarationIDWithAcceptedState = subtitutionId
      };
      data.SalaryDeclaration.GeneralSalaryDeclarationDescription.ContactPerson = GetPersonKontaktInfo(kontakt);
      data.SalaryDeclaration.GeneralSalaryDeclarationDescription.Comment = GetComment();
    }

    /// <summary>
    /// Null when the selection has no comment. Otherwise returns one Info notification with
    /// description code 9999 that carries the comment text.
    /// </summary>
    private NotificationType[] GetComment()
    {
      if (string.IsNullOrEmpty(_selection.Kommentar))
        return null;

      return new[]
      {
        new NotificationType
        {
          Description = _selection.Kommentar,
          QualityLevel = QualityLevelType.Info,
          DescriptionCode = "9999"
        }
      };
    }

    private static UserNotificationType GetUserKontaktInfo(KontaktInfoModel kontakt)
    {
      return new UserNotificationType
      {
        EmailAddress = kontakt.EMail,
        Name = kontakt.Name,
        PhoneNumber = kontakt.Phone
      };
    }

    private static ContactPersonType GetPersonKontaktInfo(KontaktInfoModel kontakt)
    {
      return new ContactPersonType
      {
        EmailAddress = kontakt.EMail,
        MobilePhoneNumber = kontakt.Mobile,
        Name = kontakt.Name,
        PhoneNumber = kontakt.Phone
      };
    }

    /// <summary>
    /// Collects the contract identities and payroll units of all BVGLPP entries, each list joined
    /// by single spaces. Both stay empty when there are none.
    /// </summary>
    private static void ExtractBvgInfo(DeclareSalaryRequest data, out string elmBuchKreis,
      out string elmVertrag)
    {
      elmBuchKreis = string.Empty;
      elmVertrag = string.Empty;

      var sdt = data.SalaryDeclaration;

      if (sdt.Company.Institutions.BVGLPP != null)
      {
        foreach (var bvgLppCustomerIdentificationMultiType in sdt.Company.Institutions.BVGLPP)
        {
          elmVertrag += bvgLppCustomerIdentificationMultiType.ContractIdentity + " ";
          elmBuchKreis += bvgLppCustomerIdentificationMultiType.PayrollUnit + " ";
        }
        // Drops the trailing space left by the loop; e.g. contracts "A" and "B" give "A B". An
        // empty BVGLPP array leaves both strings empty.
        if (elmVertrag.Length > 0)
        {
          elmVertrag = elmVertrag.Substring(0, elmVertrag.Length - 1);
          elmBuchKreis = elmBuchKreis.Substring(0, elmBuchKreis.Length - 1);
        }
      }
    }

    /// <summary>
    /// Loads the newest file starting with xmlResponseFilename in the connector's exchange folder
    /// and returns its full path, or empty when there is none. It resets both status fields and
    /// searches for a faultcode element. Only if that element has text does it collect the
    /// FaultState codes and error notifications into _errorMessageStatus.
    /// </summary>
    public string HandleErrorOutOfXmlResponse(SwissdecConnector connector, string xmlResponseFilename)
    {
      _errorMessageStatus = string.Empty;
      _faultCodeInnerTextStatus = string.Empty;

      string filenameStatus;

      var fileInfos = new DirectoryInfo(connector.DataExchange)
        .GetFiles(xmlResponseFilename + "*.xml", SearchOption.TopDirectoryOnly)
          .OrderByDescending(f => f.CreationTime).ToList();

      if (fileInfos.Count > 0)
        filenameStatus = Path.Combine(connector.DataExchange, fileInfos[0].Name);
      else
        return string.Empty;

      // parse relevant Error Infos
      var xmlDocument = new XmlDocument();
      xmlDocument.Load(filenameStatus);

      FindFaultNodeAndGetMessage(xmlDocument.ChildNodes, "faultcode");

      if (!string.IsNullOrEmpty(_faultCodeInnerTextStatus))
        FindFaultNodeAndGetMessage(xmlDocument.ChildNodes, "FaultState");

      return filenameStatus;
    }

    /// <summary>
    /// Depth-first search for elements whose names contain nodeName, so prefixed names such as
    /// env:faultcode also match. The return only leaves the current level and the parent's loop
    /// goes on, so a later match can overwrite the fault code or add more text. Under FaultState,
    /// children named like Code add a Code block, and each child of a Notification inside an Error
    /// element adds an Error block.
    /// </summary>
    private void FindFaultNodeAndGetMessage(XmlNodeList nodeList, string nodeName)
    {
      if (nodeList.Count == 0) return;

      foreach (XmlNode node in nodeList)
      {
        if (node.Name.Contains(nodeName))
        {
          if (nodeName == "faultcode")
          {
            _faultCodeInnerTextStatus = node.InnerText;
            return;
          }

          foreach (XmlNode item in node)
          {
            if (item.Name.Contains("Code"))
            {
              _errorMessageStatus = _errorMessageStatus + "Code: " + Environment.NewLine + item.InnerText +
                                    Environment.NewLine + Environment.NewLine;
            }

            if (item.Name.Contains("Error"))
            {
              foreach (XmlNode xmlNode in item)
              {
                if (xmlNode.Name.Contains("Notification"))
                {
                  foreach (XmlNode innerNode in xmlNode)
                  {
                    string textToDisplay = innerNode.Name;
                    if (innerNode.Name.Contains(":"))
                    {
                      // Drops the namespace prefix for the title; for example, ns:Description
                      // becomes Description.
                      textToDisplay = textToDisplay.Substring(textToDisplay.IndexOf(":", StringComparison.Ordinal) + 1);
                    }

                    _errorMessageStatus = _errorMessageStatus + "Error " + textToDisplay + ": " + Environment.NewLine +
                                          innerNode.InnerText + Environment.NewLine + Environment.NewLine;
                  }
                }
              }
            }
          }
          return;
        }

        if (node.HasChildNodes)
          FindFaultNodeAndGetMessage(node.ChildNodes, nodeName);
      }
    }

    /// <summary>
    /// Queries the job status by the item's job key and merges the plausibility state into status
    /// through ResponseParser. It then stores the summary, the response file and the details. The
    /// handler returns false only for an ApplicationException without the certificate message; the
    /// method then goes on with a null response, so finished is false and the response file is
    /// stored with the request id. Returns the parsed status, or null when the handler stops it.
    /// </summary>
    public JobStatus GetStatus(ElmItem item, JobStatus status)
    {
      var connector = new SwissdecConnector(PluginFactory.Plugin);
      var request = PrepareRequest(connector, item, status);

      var proxy = connector.GetProxy(ProtectionLevel.EncryptAndSign, true);
      proxy.Online = true;

      GetStatusFromDeclareSalaryResponse response = null;
      try
      {
        response = proxy.GetStatusFromDeclareSalary(request);
      }
      catch (Exception e)
      {
        if (HandleExceptionFromStatus(e, nameof(GetStatus), connector))
          return null;
      }

      var rc = response?.ResponseContext;
      var plausibilityStateType = response?.PlausibilityState;
      bool finished = response?.JobFinished ?? false;
      // status is replaced by the parsed result. JobFinished and DeclarationId are set afterwards
      // so that the stored summary contains them.
      status = new ResponseParser().ParseResponseStatus(status, plausibilityStateType, out var _);
      if (status != null)
      {
        status.JobFinished = finished;
        status.DeclarationId = rc != null ? rc.DeclarationID.EmptyIfNull() : null;
      }

      WriteSummaryFileToDatabase(item.Id, status);
      WriteResponseFileToDatabase(item, true, finished);

      try
      {
        WriteElmDetails(item, status);
      }
      catch (Exception e)
      {
        MessageBoxExt.Show(e);
      }
      CleanupProxyFiles(proxy);

      return status;
    }

    /// <summary>
    /// Turns every receiver state into a new detail with id "0" and saves them together for the
    /// item. EventRegion receivers with no error, or with only Info in a test run, are also
    /// collected and passed to DoQstEma.
    /// </summary>
    private void WriteElmDetails(ElmItem elmItem, JobStatus status)
    {
      var dbList = new List<ElmDetail>();
      var emaList = new List<ElmDetail>();

      foreach (var ze in status.Institutions.ReceiverStates)
      {
        var dbItem = new ElmDetail
        {
          Id = "0",
          ExpireDate = ze.ExpDate,
          InstitutionId = ze.InstitutionId,
          Institution = ze.Companyname.EmptyIfNull(),
          InstitutionAbrNbr = GetInstutionAbrNbr(ze),
          InstitutionTyp = ze.Typ,
          Url = ze.Compurl.EmptyIfNull(),
          ResponseId = ze.ResponseId.EmptyIfNull(),
          RequestId = ze.RequestId.EmptyIfNull(),
          TransferredAm = ze.TransDate,
          ResponseStatus = ze.Status,
          Key = ze.Compkey.EmptyIfNull(),
          Pwd = ze.Comppwd.EmptyIfNull()
        };

        dbList.Add(dbItem);

        if (ze.Typ == ElmDetail.InstitutionType.EventRegion)
        {
          if (ze.ResponseState == ResponseCodeType.NoError ||
            (ze.ResponseState == ResponseCodeType.Info && elmItem.IsTestLauf))
            // keep test-lauf without error, they are not transmitted in real mode
            emaList.Add(dbItem);
        }
      }

      if (dbList.Any())
        DatabaseAccess.SaveElmDetails(elmItem.Id, dbList.ToArray(), true);

      if (emaList.Any())
        DoQstEma(elmItem, emaList);
    }

    private void DoQstEma(ElmItem elmItem, List<ElmDetail> emaDetails)
    {
    }

    /// <summary>
    /// Finds the receiver's AbrId: EventRegion receivers by canton, all others by institution id.
    /// Returns null when no institution record is found, and empty when the record has no AbrId.
    /// </summary>
    private string GetInstutionAbrNbr(ReceiverStatus receiver)
    {
      string id;
      Institution.Search type;
      if (receiver.Typ == ElmDetail.InstitutionType.EventRegion)
      {
        id = receiver.Kanton;
        type = Institution.Search.Kanton;
      }
      else
      {
        id = receiver.InstitutionId;
        type = Institution.Search.Id;
      }

      var institutionInfo = DatabaseAccess.GetInstitutionInfo(id, type);
      if (institutionInfo == null) return null;
      return institutionInfo.AbrId.EmptyIfNull();
    }

    /// <summary>
    /// Maps a status-query exception to a message; true tells GetStatus to stop. Only an
    /// ApplicationException whose message differs from the certificate text returns false. The
    /// certificate case stops without showing anything.
    /// </summary>
    private bool HandleExceptionFromStatus(Exception exception, string name, SwissdecConnector connector)
    {
      if (exception is WebException webEx)
      {
        Trace.TraceError(name + " threw " + webEx.Message);
        MessageBoxExt.ShowError(string.Concat(Resources.FehlerDieVerbindungKonnteNichtHergestelltWerden,
          Environment.NewLine, Environment.NewLine, webEx.Message));
        return true;
      }

      var ioex = exception as IOException;
      if (ioex != null)
      {
        Trace.TraceError(name + " threw " + ioex.Message);
        MessageBoxExt.ShowError(Resources.FehlerUnterEinstellungenVerzeichnisElmFalsch);
        return true;
      }

      var pvex = exception as PolicyVerificationException;
      if (pvex != null)
      {
        Trace.TraceError(name + " threw " + pvex.Message);
        MessageBoxExt.ShowError(Resources.FehlerDieAntwortIstNichtSigniert + Environment.NewLine + Environment.NewLine +
                                pvex.Message);
        return true;
      }

      var secEx = exception as SecurityFault;
      if (secEx != null)
      {
        Trace.TraceError(name + " threw " + secEx.Message);
        MessageBoxExt.ShowError(Resources.FehlerDieAntwortsignaturIstNichtKorrekt);
        return true;
      }

      var soapException = exception as SoapException;
      if (soapException != null)
      {
        if (soapException.Detail != null)
        {
          var doc = new XmlDocument();

          // The fault detail is parsed as a document of its own so that ParseErrorDetailXml can
          // look up its elements.
          doc.LoadXml(soapException.Detail.InnerXml);

          MessageBoxExt.ShowError(ParseErrorDetailXml(doc));
        }
        else
        {
          MessageBoxExt.ShowError(soapException.Message);
        }

        return true;
      }

      var appException = exception as ApplicationException;
      if (appException != null)
      {
        Trace.TraceError(name + " threw " + appException.Message);
        if (appException.Message == "no valid certificate selected")
        {
          return true;
        }
        return false;
      }

      // Checked after the other types. A non-generic FaultException does not match here and falls
      // through to the general error message.
      var fex = exception as FaultException<SalaryDeclarationFaultType>;
      if (fex != null)
      {
        MessageBoxExt.ShowError(BuildMessageFrom(fex));
        return true;
      }

      MessageBoxExt.ShowError(Resources.FehlerWaehrendDerElmErstellung + Environment.NewLine + Environment.NewLine +
                              exception.Message);
      return true;
    }

    /// <summary>
    /// Lays out the fault message, a blank line, the fault code, then the Error, Warning and Info
    /// sections. Each section is a label, its descriptions indented by a tab, and a blank line;
    /// null or empty sections are left out.
    /// </summary>
    private string BuildMessageFrom(FaultException<SalaryDeclarationFaultType> fex)
    {
      var state = fex.Detail.FaultState;
      var sb = new StringBuilder();
      sb.Append(fex.Message);
      sb.Append(Environment.NewLine);
      sb.Append(Environment.NewLine);
      sb.Append(state.Code);
      sb.Append(Environment.NewLine);

      BuildMessageFrom(sb, state.Error, Resources.Error);
      BuildMessageFrom(sb, state.Warning, Resources.Warnungen);
      BuildMessageFrom(sb, state.Info, Resources.Information);

      return sb.ToString();
    }

    private void BuildMessageFrom(StringBuilder sb, NotificationType[] texts, string label)
    {
      if (texts == null || !texts.Any()) return;

      sb.Append(label);
      sb.Append(Environment.NewLine);

      foreach (var text in texts)
      {
        sb.Append("\t");
        sb.Append(text.Description);
        sb.Append(Environment.NewLine);
      }
      sb.Append(Environment.NewLine);
    }

    /// <summary>
    /// Takes the namespace from the last child of the document's first node, then the first element
    /// of each listed name in that namespace, one line per field.
    /// </summary>
    private static string ParseErrorDetailXml(XmlDocument xml)
    {
      string message = string.Empty;
      string namespaceUri = xml.FirstChild.LastChild.NamespaceURI;

      message +=
        "DescriptionCode: " + xml.GetElementsByTagName("DescriptionCode", namespaceUri)[0].InnerText +
        "\n" +
        "Description: " + xml.GetElementsByTagName("Description", namespaceUri)[0].InnerText +
        "\n" +
        "QualityLevel: " + xml.GetElementsByTagName("QualityLevel", namespaceUri)[0].InnerText + "\n" +
        "InstitutionName: " + xml.GetElementsByTagName("InstitutionName", namespaceUri)[0].InnerText +
        "\n" +
        "TransmissionDate: " +
        xml.GetElementsByTagName("TransmissionDate", namespaceUri)[0].InnerText + "\n" +
        "ResponseID: " + xml.GetElementsByTagName("ResponseID", namespaceUri)[0].InnerText + "\n" +
        "RequestID: " + xml.GetElementsByTagName("RequestID", namespaceUri)[0].InnerText + "\n" +
        "Code: " +
        xml.GetElementsByTagName("Code", namespaceUri)[0].InnerText + "\n";
      return message;
    }

    /// <summary>
    /// Status request for the job key stored in the summary. TestCase is added only for test runs,
    /// and the user agent comes from the connector.
    /// </summary>
    private GetStatusFromDeclareSalaryRequest PrepareRequest(SwissdecConnector connector, ElmItem item, JobStatus status)
    {
      var request = new GetStatusFromDeclareSalaryRequest
      {
        JobKey = status.JobKey,
        RequestContext = ElmDataProvider.GetRequestContext("0")
      };

      if (item.IsTestLauf)
      {
        request.RequestContext.TestCase = new EmptyType();
      }
      request.RequestContext.UserAgent = connector.GetUserAgent();
      return request;
    }

    /// <summary>
    /// Reads the Institutions record saved by Senden. Missing or empty data gives null, and the
    /// dialog methods then return null without calling the service.
    /// </summary>
    private CustomerIdentificationType RetrieveInstitutionsFromOriginalRequest(string id)
    {
      var xml = DatabaseAccess.GetXmlFile(id, XmlFileType.Institutions);

      if (xml == null || !xml.Any()) return null;

      var institution = Helpers.Deserialize<Institutions>(xml);
      return institution?.ElmInstitutions;
    }

    /// <summary>
    /// Fetches the pending dialog for one institution and stores it under the detail id. Returns
    /// null when no institutions were stored, or after showing an error; finally removes the proxy
    /// files.
    /// </summary>
    public GetDialogResponse GetDialogMessage(ElmItem item, ElmDetail detail)
    {
      var institutions = RetrieveInstitutionsFromOriginalRequest(item.Id);
      if (institutions == null) return null;

      var request = new GetDialogRequest
      {
        RequestContext = ElmDataProvider.GetRequestContext("0"),
        Domain = DialogMessageProcessor.GetDomain(detail, institutions)
      };

      var connector = new SwissdecConnector(PluginFactory.Plugin);
      request.RequestContext.UserAgent = connector.GetUserAgent();
      request.RequestContext.TestCase = item.IsTestLauf ? new EmptyType() : null;

      var proxy = connector.GetProxy(ProtectionLevel.EncryptAndSign, true);
      proxy.Online = true;

      try
      {
        var response = proxy.GetDialog(request);
        SaveDialogResultToDatabase(detail.Id, response.Dialog, XmlFileType.DialogMessageExecutingBodyType);
        return response;
      }
      catch (Exception e)
      {
        MessageBoxExt.Show(e);
      }
      finally
      {
        CleanupProxyFiles(proxy);
      }
      return null;
    }

    /// <summary>
    /// A null result is stored as an empty byte array, so the record is written even when the
    /// service returned no dialog.
    /// </summary>
    private void SaveDialogResultToDatabase(string detailId, object result, XmlFileType type)
    {
      var xmlBytes = result != null ? Helpers.SerializeToBytes(result) : null;
      if (xmlBytes == null) xmlBytes = new byte[] { };

      try
      {
        DatabaseAccess.SaveXmlFile(detailId, xmlBytes, type, "0");
      }
      catch (Exception e)
      {
        MessageBoxExt.Show(e);
      }
    }

    /// <summary>
    /// Deletes the proxy's generated XML files for both flag values, skipping each one for which
    /// the proxy returns no name.
    /// </summary>
    public static void CleanupProxyFiles(ElmProxy proxy)
    {
      var filename = proxy.GetGeneratedXmlFile(false);
      if (!string.IsNullOrEmpty(filename)) FileApi.DeleteFile(filename);

      filename = proxy.GetGeneratedXmlFile(true);
      if (!string.IsNullOrEmpty(filename)) FileApi.DeleteFile(filename);
    }
  }
}
