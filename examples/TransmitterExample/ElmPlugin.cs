/*
 * A payroll plug-in for the transmitter that answers all four of its interfaces with the same
 * object, so data provider, database access and configuration share one state. GetSalary builds a
 * fixed demo declaration. The storage methods keep items, details, XML files and detail statuses
 * in public dictionaries rather than a database, so a caller can inspect them afterwards. Item and
 * detail IDs come from one counter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using cytarel.elm.data;
using cytarel.elm.data.data;
using cytarel.elm.data.interfaces;

namespace TransmitterExample
{
    /// <summary>
    /// The payroll program's plug-in: it builds a demo declaration (one AHV compensation office
    /// and the statistics) and keeps what the transmitter stores, in memory.
    /// </summary>
    public class ElmPlugin : IElmPlugin, IElmDataProvider, IDatabaseAccess, IElmConfig
    {
        /// <summary>
        /// Items by their assigned ID.
        /// </summary>
        public readonly Dictionary<string, ElmItem> Items = new Dictionary<string, ElmItem>();
        /// <summary>
        /// Details by the ID of the item they belong to.
        /// </summary>
        public readonly Dictionary<string, List<ElmDetail>> Details = new Dictionary<string, List<ElmDetail>>();
        /// <summary>
        /// One XML file per item ID and file type.
        /// </summary>
        public readonly Dictionary<(string, XmlFileType), byte[]> Files = new Dictionary<(string, XmlFileType), byte[]>();
        /// <summary>
        /// The last status and released flag reported for each detail ID.
        /// </summary>
        public readonly Dictionary<string, (ResultStatusType, bool?)> DetailStatus = new Dictionary<string, (ResultStatusType, bool?)>();
        /// <summary>
        /// Shared by items and details, so no two IDs handed out by one instance are equal; the
        /// first ID is "1".
        /// </summary>
        int _next;

        /// <summary>
        /// Called by the transmitter's PluginFactory with the command line.
        /// </summary>
        public static IElmPlugin Create(string[] args) => new ElmPlugin();

        /// <summary>
        /// Each facet returns this object.
        /// </summary>
        public IElmDataProvider DataProvider => this;
        public IDatabaseAccess DatabaseAccess => this;
        public IElmConfig Config => this;
        public string MonitoringId => "test";
        public string ShortName => "Test AG";
        public bool IsBvgAktiv => false;

        /// <summary>
        /// The request ID carries the year, e.g. year 2025 gives "R-2025". The addressee's
        /// reference "#AK1" matches the institution ID declared under the company, linking the two.
        /// </summary>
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
        /// <summary>
        /// Evaluated once per instance: a new temp folder whose name ends in a GUID of 32 hex
        /// digits, so instances never share it.
        /// </summary>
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
        /// <summary>
        /// Every call takes the next counter value and overwrites the item's ID with it before
        /// storing.
        /// </summary>
        public string SaveElmItem(ElmItem item) { item.Id = (++_next).ToString(); Items[item.Id] = item; return item.Id; }
        public void DeleteElmItem(string id) => Items.Remove(id);
        /// <summary>
        /// An unknown ID yields an empty list, not null.
        /// </summary>
        public IEnumerable<ElmDetail> GetElmDetails(string id) => Details.TryGetValue(id, out var d) ? d : new List<ElmDetail>();
        public void SaveElmDetails(string id, ElmDetail[] details, bool replace)
        {
            // Every detail gets a fresh ID from the shared counter; the stored list then takes the
            // place of any earlier list for the same item.
            foreach (var d in details) d.Id = (++_next).ToString();
            Details[id] = details.ToList();
        }
        /// <summary>
        /// A later report for the same detail overwrites the earlier one.
        /// </summary>
        public void UpdateDetailStatus(string detailId, ResultStatusType status, bool? released) => DetailStatus[detailId] = (status, released);
        /// <summary>
        /// Null when no file of that type was saved for the ID.
        /// </summary>
        public byte[] GetXmlFile(string id, XmlFileType type) => Files.TryGetValue((id, type), out var f) ? f : null;
        public void SaveXmlFile(string id, byte[] xml, XmlFileType type, string requestId) => Files[(id, type)] = xml;
        public void AddTasCorrections(ElmDetail detail, IList<CachedTasCorrection> corrections) { }
        public void ConfirmTasCorrections(string detailId) { }
        public bool HasUnconfirmedTasCorrections(string detailId) => false;
    }
}
