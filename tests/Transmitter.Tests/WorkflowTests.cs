using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using cytarel.elm.data;
using cytarel.elm.data.data;
using cytarel.elm.data.interfaces;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.models;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// The payroll program's part: its plug-in builds the declaration and keeps what the
    /// transmitter stores, here in memory.
    /// </summary>
    class PayrollPlugin : IElmPlugin, IElmDataProvider, IDatabaseAccess, IElmConfig
    {
        public readonly Dictionary<string, ElmItem> Items = new Dictionary<string, ElmItem>();
        public readonly Dictionary<string, List<ElmDetail>> Details = new Dictionary<string, List<ElmDetail>>();
        public readonly Dictionary<(string, XmlFileType), byte[]> Files = new Dictionary<(string, XmlFileType), byte[]>();
        public readonly Dictionary<string, (ResultStatusType, bool?)> DetailStatus = new Dictionary<string, (ResultStatusType, bool?)>();
        int _next;

        public IElmDataProvider DataProvider => this;
        public IDatabaseAccess DatabaseAccess => this;
        public IElmConfig Config => this;
        public string MonitoringId => "test";
        public string ShortName => "Test AG";
        public bool IsBvgAktiv => false;

        public DeclareSalaryRequest GetSalary(SalarySelectionParameter selection) => new DeclareSalaryRequest
        {
            RequestContext = GetRequestContext("R-" + selection.Year),
            Job = new JobType { Addressees = new AddresseeType { AHVAVS = new[] { new ControlsMultiType { institutionIDRef = "#AK1" } }, Statistic = new EmptyType() } },
            SalaryDeclaration = new SalaryDeclarationType
            {
                Company = new CompanyType { Institutions = new CustomerIdentificationType { AHVAVS = new[] { new AHVAVSCustomerIdentificationType { institutionID = "#AK1", AKCCBranchNumber = "12" } } } },
                GeneralSalaryDeclarationDescription = new GeneralSalaryDeclarationDescriptionType()
            }
        };

        public RequestContextType GetRequestContext(string requestId) => new RequestContextType { RequestID = requestId };

        public string MandantId => "m1";
        public string DataExchange { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "elm" + Guid.NewGuid().ToString("N"))).FullName;
        public bool IsGeschaeftBereich => false;
        public ElmUrl TransferMode { get; set; }
        public bool CanModifyTransferMode => true;
        public IEnumerable<SimpleItem> GetBereiche() => new SimpleItem[0];
        public SimpleItem GetBereichInfo(string bereichId) => new SimpleItem { Id = "L", Text = "Lohn" };
        public KontaktInfo GetKontaktInfo(string bereichId) => null;
        public Institution GetInstitutionInfo(string id, Institution.Search search) => null;
        public IEnumerable<SimpleItem> GetBvgInstitutionen() => new SimpleItem[0];
        public IEnumerable<SimpleItem> GetBvgBuchungskreise() => new SimpleItem[0];
        public IEnumerable<BvgBerechnung> GetBvgCalculations() => new BvgBerechnung[0];
        public IEnumerable<Person> GetAhvEmaPersons(string bereichId, DateTime period) => new Person[0];
        public IEnumerable<ElmItem> GetElmItems(bool isBvg) => Items.Values;
        public string SaveElmItem(ElmItem item) { item.Id = (++_next).ToString(); Items[item.Id] = item; return item.Id; }
        public void DeleteElmItem(string id) => Items.Remove(id);
        public IEnumerable<ElmDetail> GetElmDetails(string id) => Details.TryGetValue(id, out var d) ? d : new List<ElmDetail>();
        public void SaveElmDetails(string id, ElmDetail[] details, bool replace)
        {
            foreach (var d in details) d.Id = (++_next).ToString();
            Details[id] = details.ToList();
        }
        public void UpdateDetailStatus(string detailId, ResultStatusType status, bool? released) => DetailStatus[detailId] = (status, released);
        public byte[] GetXmlFile(string id, XmlFileType type) => Files.TryGetValue((id, type), out var f) ? f : null;
        public void SaveXmlFile(string id, byte[] xml, XmlFileType type, string requestId) => Files[(id, type)] = xml;
        public void AddTasCorrections(ElmDetail detail, IList<CachedTasCorrection> corrections) { }
        public void ConfirmTasCorrections(string detailId) { }
        public bool HasUnconfirmedTasCorrections(string detailId) => false;
    }

    public class WorkflowTests
    {
        [Fact]
        public void Send_poll_status_and_fetch_results_through_the_distributor()
        {
            var plugin = new PayrollPlugin();
            PluginFactory.Plugin = plugin;
            var contact = new KontaktInfoModel { Name = "Muster", EMail = "m@example.ch", Phone = "044" };

            var sent = new SalaryDeclarationProcessor(new LohnmeldungenModel { Year = 2024 }).Senden(contact);

            Assert.NotNull(sent);
            Assert.Equal(("Muster", "R-2024"), (sent.ElmItem.Name, sent.ElmItem.RequestId));
            foreach (var t in new[] { XmlFileType.ForwardDeclaration, XmlFileType.Summary, XmlFileType.Response, XmlFileType.Institutions })
                Assert.True(plugin.Files.ContainsKey((sent.ElmItem.Id, t)), t.ToString());
            // Only the stored request remains of the files written into the exchange folder.
            Assert.Empty(Directory.GetFiles(plugin.DataExchange, "*.xml"));

            var processor = new SalaryDeclarationProcessor((BaseModel)null);
            var status = processor.GetStatus(sent.ElmItem, sent.JobStatus);

            Assert.True(status.JobFinished);
            var details = plugin.GetElmDetails(sent.ElmItem.Id).ToList();
            Assert.Equal(new[] { ElmDetail.InstitutionType.AHV, ElmDetail.InstitutionType.Statistik }, details.Select(d => d.InstitutionTyp).ToArray());
            Assert.All(details, d => Assert.Equal(ElmDetail.ResponseState.Accepted, d.ResponseStatus));

            var results = processor.GetResults(sent.ElmItem, details);
            var ahv = details[0];
            new ResultProcessor().ProcessResult(plugin, ahv, results[ahv.Id]);

            Assert.IsType<AHVAVSSalaryResultType>(results[ahv.Id].SalaryResult.Item);
            Assert.Equal((ResultStatusType.DataPlausible, (bool?)true), plugin.DetailStatus[ahv.Id]);
            Directory.Delete(plugin.DataExchange, true);
        }
    }
}
