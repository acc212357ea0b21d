/*
 * Defines the object model that XmlSerializer writes as, and reads from, Swissdec ELM salary
 * declaration XML. The two request roots, DeclareSalary and SynchronizeContract, each carry a
 * request context, job routing to the addressed institutions, a substitution reference and the
 * SalaryDeclaration itself. The declaration types describe the company, its workplaces, staff with
 * their salaries per insurance kind, institutions, totals, counters and statistics. Element names,
 * namespaces, enum spellings and optional elements come from the serialization attributes, and
 * elements are written in field declaration order. Renaming or reordering a field therefore
 * changes the produced XML.
 */
using System;
using System.Xml.Serialization;

// Classes of the Swissdec ELM 4.0 salary declaration schema (SalaryDeclaration, container and
// service types), in the form the XML schema tool generates them, with the members the payroll uses.
namespace WinLohnBrowser
{
    /// <summary>
    /// XmlSerializer takes the namespace of the types and root elements from these constants
    /// through XmlType and XmlRoot, so a class placed under the wrong constant produces XML in
    /// another namespace.
    /// </summary>
    internal static class ElmNs
    {
        public const string SD = "http://www.swissdec.ch/schema/sd/20130514/SalaryDeclaration";
        public const string Container = "http://www.swissdec.ch/schema/sd/20130514/SalaryDeclarationContainer";
        public const string Service = "http://www.swissdec.ch/schema/sd/20130514/SalaryDeclarationServiceTypes";
    }

    /// <summary>
    /// Root element DeclareSalary in the service namespace; members left null are omitted from the
    /// output.
    /// </summary>
    [Serializable, XmlType(Namespace = ElmNs.Service), XmlRoot("DeclareSalary", Namespace = ElmNs.Service)]
    public class DeclareSalaryRequest
    {
        public RequestContextType RequestContext;
        public JobType Job;
        public SubstitutionType Substitution;
        public SalaryDeclarationType SalaryDeclaration;
    }

    /// <summary>
    /// Same four members as DeclareSalaryRequest; only the root element name differs, so the class
    /// that gets serialized decides whether the XML is a DeclareSalary or a SynchronizeContract
    /// request.
    /// </summary>
    [Serializable, XmlType(Namespace = ElmNs.Service), XmlRoot("SynchronizeContract", Namespace = ElmNs.Service)]
    public class SynchronizeContractRequest
    {
        public RequestContextType RequestContext;
        public JobType Job;
        public SubstitutionType Substitution;
        public SalaryDeclarationType SalaryDeclaration;
    }

    [Serializable, XmlType(Namespace = ElmNs.Container)]
    public class RequestContextType
    {
        public UserAgentType UserAgent;
        public CompanyNameType CompanyName;
        public string RequestID;
        public string MonitoringID;
        /// <summary>
        /// Without a DataType, XmlSerializer writes a full xs:dateTime including the time of day,
        /// unlike the fields marked date; an unset value is written as DateTime.MinValue.
        /// </summary>
        public DateTime TransmissionDate;
        public LanguageCodeType LanguageCode;
        /// <summary>
        /// EmptyType carries no data: assigning an instance writes an empty TestCase element and
        /// leaving it null omits it, so the reference works as a yes/no marker.
        /// </summary>
        public EmptyType TestCase;
    }

    [Serializable, XmlType(Namespace = ElmNs.Container)]
    public class UserAgentType
    {
        public string Producer;
        public string Name;
        public string Version;
        /// <summary>
        /// Decimals are written through XmlConvert in invariant form, with a period as decimal
        /// separator whatever the machine culture.
        /// </summary>
        public decimal ELMSalaryStandardVersion;
        public string Certificate;
    }

    [Serializable, XmlType(Namespace = ElmNs.Container)]
    public enum LanguageCodeType { [XmlEnum("de")] D, [XmlEnum("fr")] F, [XmlEnum("it")] I, [XmlEnum("en")] E }

    [Serializable, XmlType(Namespace = ElmNs.Container)]
    public class EmptyType { }

    [Serializable, XmlType(Namespace = ElmNs.Container)]
    public class JobType
    {
        public AddresseeType Addressees;
        public UserNotificationType EndUserNotification;
    }

    [Serializable, XmlType(Namespace = ElmNs.Container)]
    public class AddresseeType
    {
        /// <summary>
        /// With XmlElement on an array, each entry becomes a repeated element such as AHV-AVS
        /// directly inside Addressees, with no wrapper; a null or empty array writes nothing.
        /// </summary>
        [XmlElement("AHV-AVS")] public ControlsMultiType[] AHVAVS;
        [XmlElement("UVG-LAA")] public ControlsMultiType[] UVGLAA;
        [XmlElement("UVGZ-LAAC")] public ControlsMultiType[] UVGZLAAC;
        [XmlElement("KTG-AMC")] public ControlsMultiType[] KTGAMC;
        [XmlElement("BVG-LPP")] public ControlsMultiType[] BVGLPP;
        [XmlElement("FAK-CAF")] public ControlsMultiType[] FAKCAF;
        [XmlElement("TaxAtSource")] public ControlsMultiType[] TaxAtSource;
        /// <summary>
        /// Tax and Statistic are single elements. Because ControlsType lists ControlsMultiType
        /// through XmlInclude, a ControlsMultiType may be assigned here and is then written with an
        /// xsi:type attribute.
        /// </summary>
        public ControlsType Tax;
        public ControlsType Statistic;
    }

    [Serializable, XmlType(Namespace = ElmNs.Container), XmlInclude(typeof(ControlsMultiType))]
    public class ControlsType
    {
        /// <summary>
        /// A bool without a Specified partner is written in every case, as false when never set.
        /// </summary>
        public bool ProcessByDistributor;
    }

    [Serializable, XmlType(Namespace = ElmNs.Container)]
    public class ControlsMultiType : ControlsType
    {
        /// <summary>
        /// Written as an attribute of the element rather than a child; null leaves the attribute
        /// out.
        /// </summary>
        [XmlAttribute] public string institutionIDRef;
    }

    [Serializable, XmlType(Namespace = ElmNs.Container)]
    public class UserNotificationType
    {
        public string Name;
        public string EmailAddress;
        public string PhoneNumber;
    }

    [Serializable, XmlType(Namespace = ElmNs.Container)]
    public class SubstitutionType
    {
        public string PredecessorDeclarationIDWithAcceptedState;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class SalaryDeclarationType
    {
        public CompanyType Company;
        public GeneralSalaryDeclarationDescriptionType GeneralSalaryDeclarationDescription;
        /// <summary>
        /// schemaVersion is an attribute of the SalaryDeclaration element and, as a decimal without
        /// a Specified flag, it is written even while still 0.
        /// </summary>
        [XmlAttribute] public decimal schemaVersion;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class GeneralSalaryDeclarationDescriptionType
    {
        public DateTime CreationDate;
        /// <summary>
        /// The year is held as a string, so the serializer does not build it from a number; the
        /// caller must supply text already in gYear form.
        /// </summary>
        [XmlElement(DataType = "gYear")] public string AccountingPeriod;
        public ContactPersonType ContactPerson;
        /// <summary>
        /// Each entry becomes its own Comment element, with no wrapper.
        /// </summary>
        [XmlElement("Comment")] public NotificationType[] Comment;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class ContactPersonType
    {
        public string Name;
        public string EmailAddress;
        public string PhoneNumber;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class NotificationType
    {
        /// <summary>
        /// A QualityLevel that was never set writes confirmed, the first member.
        /// </summary>
        public QualityLevelType QualityLevel;
        public string DescriptionCode;
        public string Description;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public enum QualityLevelType { confirmed, proposal, unknown }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class EmptyType1 { }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class CompanyType
    {
        public CompanyDescriptionType CompanyDescription;
        /// <summary>
        /// XmlArrayItem without XmlArray gives a wrapper named after the field (Workplaces, Staff)
        /// holding Workplace or Person children; IsNullable = false skips null entries instead of
        /// writing them as nil.
        /// </summary>
        [XmlArrayItem("Workplace", IsNullable = false)] public WorkplaceType[] Workplaces;
        [XmlArrayItem("Person", IsNullable = false)] public PersonType[] Staff;
        public CustomerIdentificationType Institutions;
        public SalaryTotalsType SalaryTotals;
        public SalaryCountersType SalaryCounters;
        public StatisticType Statistic;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class CompanyDescriptionType
    {
        public CompanyNameType Name;
        public AddressType Address;
        /// <summary>
        /// Hyphenated element names such as UID-EHRA come only from these attributes, since the C#
        /// names drop the hyphens.
        /// </summary>
        [XmlElement("UID-EHRA")] public string UIDEHRA;
        [XmlElement("UID-BFS")] public string UIDBFS;
        public DelegateType Delegate;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class CompanyNameType
    {
        public string HRRCName;
        /// <summary>
        /// Each string in the array becomes its own ComplementaryLine element.
        /// </summary>
        [XmlElement("ComplementaryLine")] public string[] ComplementaryLine;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class DelegateType
    {
        public CompanyNameType Name;
        public AddressType Address;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class AddressType
    {
        public string Street;
        public string Postbox;
        public string Locality;
        public string ZIPCode;
        public string City;
        public string Country;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class WorkplaceType
    {
        [XmlElement("BUR-REE-Number")] public string BURREENumber;
        public AddressType CompanyWorkingPlace;
        public CantonAndEXType Canton;
        /// <summary>
        /// workplaceID is an attribute of Workplace; WorkType.workplaceIDRef holds a string of the
        /// same kind, and nothing in these classes checks that the two match.
        /// </summary>
        [XmlAttribute] public string workplaceID;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class PersonType
    {
        public ParticularsType Particulars;
        public WorkType Work;
        /// <summary>
        /// XmlArray names the wrapper and XmlArrayItem the children: two entries write one
        /// AHV-AVS-Salaries element containing two AHV-AVS-Salary elements. A null array omits the
        /// wrapper, while an empty array still writes it empty.
        /// </summary>
        [XmlArray("AHV-AVS-Salaries"), XmlArrayItem("AHV-AVS-Salary", IsNullable = false)] public AHVAVSSalaryType[] AHVAVSSalaries;
        [XmlArray("UVG-LAA-Salaries"), XmlArrayItem("UVG-LAA-Salary", IsNullable = false)] public UVGLAASalaryType[] UVGLAASalaries;
        [XmlArray("UVGZ-LAAC-Salaries"), XmlArrayItem("UVGZ-LAAC-Salary", IsNullable = false)] public UVGZLAACSalaryType[] UVGZLAACSalaries;
        [XmlArray("KTG-AMC-Salaries"), XmlArrayItem("KTG-AMC-Salary", IsNullable = false)] public KTGAMCSalaryType[] KTGAMCSalaries;
        /// <summary>
        /// BVG works differently: a single BVGLPPSalariesType object whose Items array supplies the
        /// BVG-LPP-Salary children.
        /// </summary>
        [XmlElement("BVG-LPP-Salaries")] public BVGLPPSalariesType BVGLPPSalaries;
        [XmlArray("FAK-CAF-Salaries"), XmlArrayItem("FAK-CAF-Salary", IsNullable = false)] public FAKCAFSalaryType[] FAKCAFSalaries;
        [XmlArrayItem("TaxAtSourceSalary", IsNullable = false)] public TaxAtSourceSalaryType[] TaxAtSourceSalaries;
        public TaxSalariesType TaxSalaries;
        [XmlArrayItem("StatisticSalary", IsNullable = false)] public StatisticSalaryType[] StatisticSalaries;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class ParticularsType
    {
        public SocialInsuranceIdentificationType SocialInsuranceIdentification;
        public string EmployeeNumber;
        public string Lastname;
        public string Firstname;
        public SexType Sex;
        /// <summary>
        /// DataType date writes only the date part; DateOfBirth has no Specified flag, so it is
        /// written even if never set.
        /// </summary>
        [XmlElement(DataType = "date")] public DateTime DateOfBirth;
        public string Nationality;
        public CivilStatusAndDateType CivilStatus;
        /// <summary>
        /// Written as an empty element when an EmptyType1 instance is assigned, and absent when
        /// null.
        /// </summary>
        public EmptyType1 SingleParent;
        public LanguageCodeType1 LanguageCode;
        /// <summary>
        /// XmlSerializer pairs a bool named after a field plus Specified with that field. False
        /// leaves LanguageCode out of the XML and true writes it; on reading, the flag is set when
        /// the element is present.
        /// </summary>
        [XmlIgnore] public bool LanguageCodeSpecified;
        public AddressType Address;
        public CantonAndEXType ResidenceCanton;
        public int MunicipalityID;
        [XmlIgnore] public bool MunicipalityIDSpecified;
        public ResidenceCategoryType ResidenceCategory;
        /// <summary>
        /// With the flag false the element is left out; with it true and the field never set, the
        /// first member is written, which serializes as shortTerm-L.
        /// </summary>
        [XmlIgnore] public bool ResidenceCategorySpecified;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class SocialInsuranceIdentificationType
    {
        /// <summary>
        /// The runtime type of Item picks the element name: a string writes SV-AS-Number and an
        /// EmptyType1 writes an empty unknown element. Any other type makes serialization fail.
        /// </summary>
        [XmlElement("SV-AS-Number", typeof(string)), XmlElement("unknown", typeof(EmptyType1))]
        public object Item;
    }

    /// <summary>
    /// XmlEnum maps femenine to F and masculine to M; only the XmlEnum value reaches the XML.
    /// </summary>
    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public enum SexType { [XmlEnum("F")] femenine, [XmlEnum("M")] masculine }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public enum LanguageCodeType1 { [XmlEnum("de")] D, [XmlEnum("fr")] F, [XmlEnum("it")] I, [XmlEnum("en")] E }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class CivilStatusAndDateType
    {
        public CivilStatusType Status;
        [XmlElement(DataType = "date")] public DateTime ValidAsOf;
        /// <summary>
        /// ValidAsOf is written only when ValidAsOfSpecified is true; Status has no flag and
        /// defaults to unknown, its first member.
        /// </summary>
        [XmlIgnore] public bool ValidAsOfSpecified;
    }

    /// <summary>
    /// Without XmlEnum the member names are written verbatim, so renaming a member changes the XML.
    /// </summary>
    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public enum CivilStatusType { unknown, single, married, widowed, divorced, separated, seizure, partnershipDissolved, suspensionLifted, cohabit }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public enum ResidenceCategoryType
    {
        /// <summary>
        /// Each XmlEnum string, not the member name, is written; for example _2Permit serializes as
        /// annual-B.
        /// </summary>
        [XmlEnum("shortTerm-L")] _0Permit,
        [XmlEnum("settled-C")] _1Permit,
        [XmlEnum("annual-B")] _2Permit,
        [XmlEnum("asylumSeeker-N")] _3Permit,
        [XmlEnum("crossBorder-G")] G,
    }

    /// <summary>
    /// 27 members: the cantons plus EX. A field of this type with no Specified flag is written in
    /// every case, as AG when never set.
    /// </summary>
    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public enum CantonAndEXType { AG, AI, AR, BE, BL, BS, FR, GE, GL, GR, JU, LU, NE, NW, OW, SG, SH, SO, SZ, TG, TI, UR, VD, VS, ZG, ZH, EX }

    /// <summary>
    /// The same cantons without EX, so fields built on this type cannot express EX.
    /// </summary>
    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public enum CantonAddressType { AG, AI, AR, BE, BL, BS, FR, GE, GL, GR, JU, LU, NE, NW, OW, SG, SH, SO, SZ, TG, TI, UR, VD, VS, ZG, ZH }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class WorkType
    {
        [XmlAttribute] public string workplaceIDRef;
        [XmlElement(DataType = "date")] public DateTime EntryDate;
        [XmlElement(DataType = "date")] public DateTime WithdrawalDate;
        /// <summary>
        /// WithdrawalDate is left out unless WithdrawalDateSpecified is true, while EntryDate has
        /// no flag and is written in every case.
        /// </summary>
        [XmlIgnore] public bool WithdrawalDateSpecified;
        public WorkingTimeType WorkingTime;
        /// <summary>
        /// ActivityRate and LeaveEntitlement are strings, so their text is written unchanged and a
        /// null omits them.
        /// </summary>
        public string ActivityRate;
        public string LeaveEntitlement;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class WorkingTimeType
    {
        /// <summary>
        /// Item must hold a boxed decimal to be written as WeeklyHours; no other type is declared
        /// for this choice.
        /// </summary>
        [XmlElement("WeeklyHours", typeof(decimal))] public object Item;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class TimePeriodType
    {
        /// <summary>
        /// from and until are date-only elements and both are written whenever the period is.
        /// </summary>
        [XmlElement(DataType = "date")] public DateTime from;
        [XmlElement(DataType = "date")] public DateTime until;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class DeclarationCategoryDetailBaseType
    {
        [XmlElement(DataType = "date")] public DateTime ValidAsOf;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class AHVAVSDeclarationCategoryType
    {
        public DeclarationCategoryDetailBaseType Entry;
        public DeclarationCategoryDetailBaseType Withdrawal;
    }

    [Serializable, XmlType("AHV-AVS-SalaryType", Namespace = ElmNs.SD)]
    public class AHVAVSSalaryType
    {
        [XmlAttribute] public string institutionIDRef;
        public TimePeriodType AccountingTime;
        public AHVAVSDeclarationCategoryType DeclarationCategory;
        /// <summary>
        /// AHV-AVS-Income and ALV-AC-Income have no flag and are written in every entry, even as 0;
        /// AHV-AVS-Open, ALVZ-ACS-Income and ALV-AC-Open appear only when their Specified flags are
        /// true.
        /// </summary>
        [XmlElement("AHV-AVS-Income")] public decimal AHVAVSIncome;
        [XmlElement("AHV-AVS-Open")] public decimal AHVAVSOpen;
        [XmlIgnore] public bool AHVAVSOpenSpecified;
        [XmlElement("ALV-AC-Income")] public decimal ALVACIncome;
        [XmlElement("ALVZ-ACS-Income")] public decimal ALVZACSIncome;
        [XmlIgnore] public bool ALVZACSIncomeSpecified;
        [XmlElement("ALV-AC-Open")] public decimal ALVACOpen;
        [XmlIgnore] public bool ALVACOpenSpecified;
    }

    [Serializable, XmlType("UVG-LAA-SalaryType", Namespace = ElmNs.SD)]
    public class UVGLAASalaryType
    {
        [XmlAttribute] public string institutionIDRef;
        public TimePeriodType AccountingTime;
        /// <summary>
        /// The code is a string written as given; the two salary amounts follow it in every entry.
        /// </summary>
        [XmlElement("UVG-LAA-Code")] public string UVGLAACode;
        [XmlElement("UVG-LAA-GrossSalary")] public decimal UVGLAAGrossSalary;
        [XmlElement("UVG-LAA-ContributorySalary")] public decimal UVGLAAContributorySalary;
    }

    [Serializable, XmlType("UVGZ-LAAC-SalaryType", Namespace = ElmNs.SD)]
    public class UVGZLAACSalaryType
    {
        [XmlAttribute] public string institutionIDRef;
        public TimePeriodType AccountingTime;
        [XmlElement("UVGZ-LAAC-Code")] public string UVGZLAACCode;
        [XmlElement("UVGZ-LAAC-ContributorySalary")] public decimal UVGZLAACContributorySalary;
    }

    [Serializable, XmlType("KTG-AMC-SalaryType", Namespace = ElmNs.SD)]
    public class KTGAMCSalaryType
    {
        [XmlAttribute] public string institutionIDRef;
        public TimePeriodType AccountingTime;
        [XmlElement("KTG-AMC-Code")] public string KTGAMCCode;
        [XmlElement("KTG-AMC-ContributorySalary")] public decimal KTGAMCContributorySalary;
    }

    [Serializable, XmlType("BVG-LPP-SalariesType", Namespace = ElmNs.SD)]
    public class BVGLPPSalariesType
    {
        /// <summary>
        /// Declared as object[] with a single allowed type: every entry must be a BVGLPPSalaryType,
        /// which is written as BVG-LPP-Salary.
        /// </summary>
        [XmlElement("BVG-LPP-Salary", typeof(BVGLPPSalaryType))] public object[] Items;
    }

    [Serializable, XmlType("BVG-LPP-SalaryType", Namespace = ElmNs.SD)]
    public class BVGLPPSalaryType
    {
        [XmlAttribute] public string institutionIDRef;
        /// <summary>
        /// Unlike the other insurance entries, a BVG entry has one ValidAsOf date instead of an
        /// AccountingTime period.
        /// </summary>
        [XmlElement(DataType = "date")] public DateTime ValidAsOf;
        [XmlElement("BVG-LPP-Code")] public string BVGLPPCode;
        public decimal AnnualSalary;
        public decimal ContributionEmployee;
        public decimal ContributionEmployer;
    }

    [Serializable, XmlType("FAK-CAF-SalaryType", Namespace = ElmNs.SD)]
    public class FAKCAFSalaryType
    {
        [XmlAttribute] public string institutionIDRef;
        [XmlElement("FAK-CAF-Period")] public TimePeriodType FAKCAFPeriod;
        [XmlElement("FAK-CAF-ContributorySalary")] public decimal FAKCAFContributorySalary;
        [XmlElement("FAK-CAF-FamilyIncomeSupplement")] public FAKCAFFamilyIncomeSupplementType FAKCAFFamilyIncomeSupplement;
        /// <summary>
        /// An enum without a flag, so it is written as AG when not set.
        /// </summary>
        [XmlElement("FAK-CAF-WorkplaceCanton")] public CantonAndEXType FAKCAFWorkplaceCanton;
    }

    [Serializable, XmlType("FAK-CAF-FamilyIncomeSupplementType", Namespace = ElmNs.SD)]
    public class FAKCAFFamilyIncomeSupplementType
    {
        /// <summary>
        /// The runtime type decides the choice: a boxed decimal writes FamilyIncomeSupplementTotal,
        /// and a detail object writes FamilyIncomeSupplementDetail with its per-child entries.
        /// </summary>
        [XmlElement("FamilyIncomeSupplementTotal", typeof(decimal)), XmlElement("FamilyIncomeSupplementDetail", typeof(FAKCAFFamilyIncomeSupplementDetailType))]
        public object Item;
    }

    [Serializable, XmlType("FAK-CAF-FamilyIncomeSupplementDetailType", Namespace = ElmNs.SD)]
    public class FAKCAFFamilyIncomeSupplementDetailType
    {
        [XmlElement("FamilyIncomePerChild")] public FamilyIncomePerChildType[] FamilyIncomePerChildren;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class FamilyIncomePerChildType
    {
        public string Lastname;
        public string Firstname;
        /// <summary>
        /// Within a child entry, DateOfBirth, Sex and FamilyIncomeSupplementSingular are optional
        /// through their Specified flags, while FamilyIncome is written in every entry.
        /// </summary>
        [XmlElement("SV-AS-Number")] public string SVASNumber;
        [XmlElement(DataType = "date")] public DateTime DateOfBirth;
        [XmlIgnore] public bool DateOfBirthSpecified;
        public SexType Sex;
        [XmlIgnore] public bool SexSpecified;
        public TimePeriodType FamilyIncomePerChildPeriod;
        public decimal FamilyIncome;
        public decimal FamilyIncomeSupplementSingular;
        [XmlIgnore] public bool FamilyIncomeSupplementSingularSpecified;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class TaxAtSourceSalaryType
    {
        [XmlAttribute] public string institutionIDRef;
        /// <summary>
        /// Uses CantonAddressType, the list without EX.
        /// </summary>
        public CantonAddressType TaxAtSourceCanton;
        public TimePeriodType CurrentMonth;
        public string TaxAtSourceCode;
        public decimal TaxableEarning;
        public decimal TaxAtSource;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class TaxSalariesType
    {
        /// <summary>
        /// TaxSalary and TaxAnnuity each repeat directly inside TaxSalaries, one element per array
        /// entry.
        /// </summary>
        [XmlElement("TaxSalary")] public TaxSalaryType[] TaxSalary;
        [XmlElement("TaxAnnuity")] public TaxAnnuityType[] TaxAnnuity;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class TaxSalaryType
    {
        public TimePeriodType Period;
        public decimal Income;
        /// <summary>
        /// Income appears only with IncomeSpecified; GrossIncome and NetIncome have no flag and are
        /// written in every TaxSalary.
        /// </summary>
        [XmlIgnore] public bool IncomeSpecified;
        public FringeBenefitsType FringeBenefits;
        public SortSumType SporadicBenefits;
        public SortSumType CapitalPayment;
        public decimal OwnershipRight;
        [XmlIgnore] public bool OwnershipRightSpecified;
        public decimal BoardOfDirectorsRemuneration;
        [XmlIgnore] public bool BoardOfDirectorsRemunerationSpecified;
        public SortSumType OtherBenefits;
        public decimal GrossIncome;
        [XmlElement("AHV-ALV-NBUV-AVS-AC-AANP-Contribution")] public decimal AHVALVNBUVAVSACAANPContribution;
        [XmlIgnore] public bool AHVALVNBUVAVSACAANPContributionSpecified;
        /// <summary>
        /// Reference-typed parts such as FringeBenefits, the SortSum blocks, BVGLPPContribution,
        /// Charges, ChargesRule and StandardRemark are omitted while null.
        /// </summary>
        [XmlElement("BVG-LPP-Contribution")] public TaxBVGLPPContributionType BVGLPPContribution;
        public decimal NetIncome;
        public decimal DeductionAtSource;
        [XmlIgnore] public bool DeductionAtSourceSpecified;
        public ChargesType Charges;
        public string OtherFringeBenefits;
        public ChargesRuleType ChargesRule;
        public StandardRemarkType StandardRemark;
        /// <summary>
        /// CanteenLunchCheck and FreeTransport are yes/no markers: an assigned EmptyType1 writes an
        /// empty element, and null writes nothing.
        /// </summary>
        public EmptyType1 CanteenLunchCheck;
        public EmptyType1 FreeTransport;
        public string Remark;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class TaxAnnuityType
    {
        public TimePeriodType Period;
        public decimal Income;
        public decimal GrossIncome;
        public decimal NetIncome;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class FringeBenefitsType
    {
        public decimal FoodLodging;
        [XmlIgnore] public bool FoodLodgingSpecified;
        public decimal CompanyCar;
        [XmlIgnore] public bool CompanyCarSpecified;
        public SortSumType Other;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class SortSumType
    {
        public string Text;
        /// <summary>
        /// Sum has no flag here, so a SortSum block writes its Sum in every case;
        /// SortSumOptionalType adds SumSpecified so the sum can be left out.
        /// </summary>
        public decimal Sum;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class SortSumOptionalType
    {
        public string Text;
        public decimal Sum;
        [XmlIgnore] public bool SumSpecified;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class TaxBVGLPPContributionType
    {
        public decimal Regular;
        [XmlIgnore] public bool RegularSpecified;
        public decimal Purchase;
        [XmlIgnore] public bool PurchaseSpecified;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class ChargesType
    {
        public EffectiveType Effective;
        public LumpSumType LumpSum;
        public decimal Education;
        [XmlIgnore] public bool EducationSpecified;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class EffectiveType
    {
        public decimal TravelFoodAccommodation;
        [XmlIgnore] public bool TravelFoodAccommodationSpecified;
        public SortSumOptionalType Other;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class LumpSumType
    {
        public decimal Representation;
        [XmlIgnore] public bool RepresentationSpecified;
        public decimal Car;
        [XmlIgnore] public bool CarSpecified;
        public SortSumType Other;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class ChargesRuleType
    {
        /// <summary>
        /// A GrantType writes ChargesAllowed with its date and canton, and an EmptyType1 writes an
        /// empty TravelRule.
        /// </summary>
        [XmlElement("ChargesAllowed", typeof(GrantType)), XmlElement("TravelRule", typeof(EmptyType1))]
        public object Item;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class GrantType
    {
        [XmlElement(DataType = "date")] public DateTime Allowed;
        public CantonAndEXType Canton;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class StandardRemarkType
    {
        public EmptyType1 TaxAtSourcePeriodForObjection;
        public GrantType StaffShareMarketValue;
        public string StaffShareWithoutTaxableIncome;
        public string StaffShareThirdCompany;
        public GrantType PrivatePartCompanyCar;
        public EmptyType1 MinimalEmployeeCarPartPercentage;
        public EmptyType1 CompanyCarClarify;
        /// <summary>
        /// The element name keeps its hyphen; inside, FamilyIncome is written only when its flag is
        /// set.
        /// </summary>
        [XmlElement("ChildAllowancePerAHV-AVS")] public ChildAllowancePerAHVAVSType ChildAllowancePerAHVAVS;
        public decimal RelocationCosts;
        [XmlIgnore] public bool RelocationCostsSpecified;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class ChildAllowancePerAHVAVSType
    {
        public decimal FamilyIncome;
        [XmlIgnore] public bool FamilyIncomeSpecified;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class StatisticSalaryType
    {
        public TimePeriodType Period;
        public decimal GrossSalary;
        /// <summary>
        /// The three statistic amounts have no flags and are written in every entry.
        /// </summary>
        public decimal ThirteenthMonthSalary;
        public decimal Overtime;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class CustomerIdentificationType
    {
        /// <summary>
        /// Repeated elements, one per institution and each with its institutionID attribute, placed
        /// directly inside Institutions.
        /// </summary>
        [XmlElement("AHV-AVS")] public AHVAVSCustomerIdentificationType[] AHVAVS;
        [XmlElement("UVG-LAA")] public UVGLAACustomerIdentificationType[] UVGLAA;
        [XmlElement("UVGZ-LAAC")] public InsuranceCustomerIdentificationType[] UVGZLAAC;
        [XmlElement("KTG-AMC")] public InsuranceCustomerIdentificationType[] KTGAMC;
        [XmlElement("BVG-LPP")] public InsuranceCustomerIdentificationType[] BVGLPP;
        [XmlElement("FAK-CAF")] public FAKCAFCustomerIdentificationType[] FAKCAF;
        [XmlElement("TaxAtSource")] public TaxAtSourceCustomerIdentificationType[] TaxAtSource;
    }

    [Serializable, XmlType("AHV-AVS-CustomerIdentificationType", Namespace = ElmNs.SD)]
    public class AHVAVSCustomerIdentificationType
    {
        [XmlAttribute] public string institutionID;
        [XmlElement("AK-CC-BranchNumber")] public string AKCCBranchNumber;
        [XmlElement("AK-CC-CustomerNumber")] public string AKCCCustomerNumber;
    }

    [Serializable, XmlType("UVG-LAA-CustomerIdentificationType", Namespace = ElmNs.SD)]
    public class UVGLAACustomerIdentificationType
    {
        [XmlAttribute] public string institutionID;
        public string InsuranceID;
        public string CustomerIdentity;
        public string ContractIdentity;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class InsuranceCustomerIdentificationType
    {
        [XmlAttribute] public string institutionID;
        public string InsuranceID;
        public string CustomerIdentity;
        public string ContractIdentity;
    }

    [Serializable, XmlType("FAK-CAF-CustomerIdentificationType", Namespace = ElmNs.SD)]
    public class FAKCAFCustomerIdentificationType
    {
        [XmlAttribute] public string institutionID;
        [XmlElement("FAK-CAF-BranchNumber")] public string FAKCAFBranchNumber;
        [XmlElement("FAK-CAF-CustomerNumber")] public string FAKCAFCustomerNumber;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class TaxAtSourceCustomerIdentificationType
    {
        [XmlAttribute] public string institutionID;
        /// <summary>
        /// The canton is a CantonAddressType, so EX cannot be given here either.
        /// </summary>
        public CantonAddressType TaxAtSourceCanton;
        public string CustomerIdentity;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class SalaryTotalsType
    {
        /// <summary>
        /// Totals repeat per institution directly inside SalaryTotals; this type has no BVG totals
        /// list.
        /// </summary>
        [XmlElement("AHV-AVS-Totals")] public AHVAVSTotalsType[] AHVAVSTotals;
        [XmlElement("UVG-LAA-Totals")] public InsuranceTotalsType[] UVGLAATotals;
        [XmlElement("UVGZ-LAAC-Totals")] public InsuranceTotalsType[] UVGZLAACTotals;
        [XmlElement("KTG-AMC-Totals")] public InsuranceTotalsType[] KTGAMCTotals;
        [XmlElement("FAK-CAF-Totals")] public FAKCAFTotalsType[] FAKCAFTotals;
        [XmlElement("TaxAtSourceTotals")] public TaxAtSourceTotalsType[] TaxAtSourceTotals;
    }

    [Serializable, XmlType("AHV-AVS-TotalsType", Namespace = ElmNs.SD)]
    public class AHVAVSTotalsType
    {
        [XmlAttribute] public string institutionIDRef;
        /// <summary>
        /// All five AHV totals are written in every entry, including the open amounts that are
        /// optional per person.
        /// </summary>
        [XmlElement("Total-AHV-AVS-Incomes")] public decimal TotalAHVAVSIncomes;
        [XmlElement("Total-AHV-AVS-Open")] public decimal TotalAHVAVSOpen;
        [XmlElement("Total-ALV-AC-Incomes")] public decimal TotalALVACIncomes;
        [XmlElement("Total-ALV-AC-Open")] public decimal TotalALVACOpen;
        [XmlElement("Total-ALVZ-ACS-Incomes")] public decimal TotalALVZACSIncomes;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class InsuranceTotalsType
    {
        [XmlAttribute] public string institutionIDRef;
        public decimal TotalContributorySalary;
    }

    [Serializable, XmlType("FAK-CAF-TotalsType", Namespace = ElmNs.SD)]
    public class FAKCAFTotalsType
    {
        [XmlAttribute] public string institutionIDRef;
        /// <summary>
        /// One repeated entry per canton inside each FAK totals element.
        /// </summary>
        [XmlElement("Total-FAK-CAF-PerCanton")] public TotalFAKCAFPerCantonType[] TotalFAKCAFPerCanton;
    }

    [Serializable, XmlType("Total-FAK-CAF-PerCantonType", Namespace = ElmNs.SD)]
    public class TotalFAKCAFPerCantonType
    {
        public CantonAndEXType Canton;
        [XmlElement("Total-FAK-CAF-ContributorySalary")] public decimal TotalFAKCAFContributorySalary;
        [XmlElement("Total-FAK-CAF-FamilyIncomeSupplement")] public decimal TotalFAKCAFFamilyIncomeSupplement;
        /// <summary>
        /// The family income supplement total is written only with its flag; the contributory
        /// salary total is written in every case.
        /// </summary>
        [XmlIgnore] public bool TotalFAKCAFFamilyIncomeSupplementSpecified;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class TaxAtSourceTotalsType
    {
        [XmlAttribute] public string institutionIDRef;
        public decimal TotalTaxableEarning;
        public decimal TotalTaxAtSource;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class SalaryCountersType
    {
        /// <summary>
        /// Each counter is a uint written only when its Specified flag is true, so setting a count
        /// without its flag leaves the element out.
        /// </summary>
        [XmlElement("NumberOf-AHV-AVS-SalaryTags")] public uint NumberOfAHVAVSSalaryTags;
        [XmlIgnore] public bool NumberOfAHVAVSSalaryTagsSpecified;
        [XmlElement("NumberOf-UVG-LAA-SalaryTags")] public uint NumberOfUVGLAASalaryTags;
        [XmlIgnore] public bool NumberOfUVGLAASalaryTagsSpecified;
        [XmlElement("NumberOf-UVGZ-LAAC-SalaryTags")] public uint NumberOfUVGZLAACSalaryTags;
        [XmlIgnore] public bool NumberOfUVGZLAACSalaryTagsSpecified;
        [XmlElement("NumberOf-KTG-AMC-SalaryTags")] public uint NumberOfKTGAMCSalaryTags;
        [XmlIgnore] public bool NumberOfKTGAMCSalaryTagsSpecified;
        [XmlElement("NumberOf-BVG-LPP-SalaryTags")] public uint NumberOfBVGLPPSalaryTags;
        [XmlIgnore] public bool NumberOfBVGLPPSalaryTagsSpecified;
        [XmlElement("NumberOf-FAK-CAF-SalaryTags")] public uint NumberOfFAKCAFSalaryTags;
        [XmlIgnore] public bool NumberOfFAKCAFSalaryTagsSpecified;
        public uint NumberOfTaxSalaryTags;
        [XmlIgnore] public bool NumberOfTaxSalaryTagsSpecified;
        public uint NumberOfTaxAnnuityTags;
        [XmlIgnore] public bool NumberOfTaxAnnuityTagsSpecified;
        public uint NumberOfTaxAtSourceSalaryTags;
        [XmlIgnore] public bool NumberOfTaxAtSourceSalaryTagsSpecified;
        public uint NumberOfStatisticSalaryTags;
        [XmlIgnore] public bool NumberOfStatisticSalaryTagsSpecified;
    }

    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public class StatisticType
    {
        public PayAgreementType PayAgreement;
    }

    /// <summary>
    /// XmlEnum writes the digits 0 to 3 as element text; the ItemN names never appear, and a
    /// PayAgreement never set writes 0.
    /// </summary>
    [Serializable, XmlType(Namespace = ElmNs.SD)]
    public enum PayAgreementType { [XmlEnum("0")] Item0, [XmlEnum("1")] Item1, [XmlEnum("2")] Item2, [XmlEnum("3")] Item3 }
}
