/*
 * Declares the XmlSerializer classes for asking a receiver's result of a salary declaration and
 * for reading the answer. The request and response roots live in ElmNamespaces.Container. The
 * response's SalaryResult holds one receiver result in Item, and its class follows from the
 * element name. Each receiver result holds one state element in Item, with ItemElementName telling
 * which, and a Success state carries that receiver's totals, staff and notifications. The classes
 * hold only auto properties and no logic, so the XML shape rests on the attributes and on the
 * property and enum names: optional value-typed elements are paired with an XxxSpecified flag, and
 * reference-typed ones stay null when absent.
 */
using System;
using System.Xml.Serialization;

namespace cytarel.elm.data
{
    /// <summary>
    /// Puts the root element in the container namespace; serialized with
    /// GetXmlSerializerNamespaces, the root has no prefix because that maps Container to the empty
    /// prefix.
    /// </summary>
    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class GetResultFromDeclareSalaryRequest
    {
        /// <summary>
        /// Without XmlElement attributes the child elements are named exactly like the properties,
        /// RequestContext and Domain.
        /// </summary>
        public RequestContextType RequestContext { get; set; }
        public DomainIdentificationType Domain { get; set; }
    }

    /// <summary>
    /// Deserializing throws InvalidOperationException when the root's name or namespace differs
    /// from GetResultFromDeclareSalaryResponse in the container namespace.
    /// </summary>
    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class GetResultFromDeclareSalaryResponse
    {
        public ResponseContextType ResponseContext { get; set; }
        /// <summary>
        /// Stays null when the response has no SalaryResult element, so test it before reading
        /// Item.
        /// </summary>
        public SalaryResultType SalaryResult { get; set; }
    }

    public class SalaryResultType
    {
        /// <summary>
        /// A choice by type: each element name maps to its own class, so on reading the name picks
        /// the class and on writing the runtime type picks the name. A Tax element arrives as
        /// TaxSalaryResultType; callers test Item with is or a type switch, and assigning an
        /// unlisted type makes serialization throw.
        /// </summary>
        [XmlElement("AHV-AVS", typeof(AHVAVSSalaryResultType))]
        [XmlElement("BVG-LPP", typeof(BVGLPPSalaryResultType))]
        [XmlElement("FAK-CAF", typeof(FAKCAFSalaryResultType))]
        [XmlElement("KTG-AMC", typeof(KTGAMCSalaryResultType))]
        [XmlElement("Statistic", typeof(StatisticSalaryResultType))]
        [XmlElement("Tax", typeof(TaxSalaryResultType))]
        [XmlElement("TaxAtSource", typeof(TaxAtSourceSalaryResultType))]
        [XmlElement("TaxCrossborder", typeof(TaxCrossborderSalaryResultType))]
        [XmlElement("UVG-LAA", typeof(UVGLAASalaryResultType))]
        [XmlElement("UVGZ-LAAC", typeof(UVGZLAACSalaryResultType))]
        public object Item { get; set; }
    }

    /// <summary>
    /// Notifications that every receiver's result carries beside its state.
    /// </summary>
    public abstract class SalaryResultBaseType
    {
        /// <summary>
        /// As base class members, Info and Warning are written before the derived class's Item.
        /// XmlElement on an array drops the wrapper, so each Info element is one entry: two sibling
        /// Info elements give an array of length 2.
        /// </summary>
        [XmlElement("Info")] public NotificationType[] Info { get; set; }
        [XmlElement("Warning")] public NotificationType[] Warning { get; set; }
    }

    /// <summary>
    /// Each enum lists the state element names of one receiver result class. The serializer matches
    /// the members to the XmlElement names by name, not by numeric value, so a renamed member
    /// breaks reading and writing. An unset selector is member 0, here CompletionRequired.
    /// </summary>
    public enum ItemChoiceType14 { CompletionRequired, Error, NotSupported, Processing, Success }
    /// <summary>
    /// FAK-CAF names its incomplete state MinimalResultState, so this enum has no Completion
    /// member.
    /// </summary>
    public enum ItemChoiceType15 { Error, MinimalResultState, NotSupported, Processing, Success }
    public enum ItemChoiceType16 { Completion, Error, NotSupported, Processing, Success }
    public enum ItemChoiceType17 { Completion, Error, NotSupported, Processing, Success }
    public enum ItemChoiceType18 { CompletionMissing, Error, NotSupported, Processing, Success }
    public enum ItemChoiceType19 { CompletionMissing, Error, NotSupported, Processing, Success }
    public enum ItemChoiceType20 { CompletionMissing, Error, NotSupported, Processing, Success }
    public enum ItemChoiceType21 { CompletionMissing, Error, NotSupported, Processing, Success }
    public enum ItemChoiceType22 { CompletionMissing, Error, NotSupported, Processing, Success }
    public enum ItemChoiceType23 { CompletionRequired, Error, NotSupported, Processing, Success }

    public class AHVAVSSalaryResultType : SalaryResultBaseType
    {
        /// <summary>
        /// CompletionRequired and NotSupported both carry AHVAVSMinimalResultStateType, so the type
        /// alone cannot tell them apart. XmlChoiceIdentifier makes the serializer store the element
        /// name read in ItemElementName and write the name it gives. To send NotSupported, set Item
        /// to an AHVAVSMinimalResultStateType and ItemElementName to NotSupported; left at its
        /// default, the same item is written as CompletionRequired.
        /// </summary>
        [XmlElement("CompletionRequired", typeof(AHVAVSMinimalResultStateType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(AHVAVSMinimalResultStateType))]
        [XmlElement("Processing", typeof(AHVAVSProcessingType))]
        [XmlElement("Success", typeof(AHVAVSSuccessType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }
        /// <summary>
        /// XmlIgnore keeps the selector out of the XML. Read it together with Item, since Item
        /// alone cannot show whether a minimal state came as CompletionRequired or NotSupported.
        /// </summary>
        [XmlIgnore] public ItemChoiceType14 ItemElementName { get; set; }
    }

    public class FAKCAFSalaryResultType : SalaryResultBaseType
    {
        /// <summary>
        /// The same pattern as AHV-AVS, but the incomplete state element is MinimalResultState, and
        /// like NotSupported it maps to FAKCAFMinimalResultStateType.
        /// </summary>
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("MinimalResultState", typeof(FAKCAFMinimalResultStateType))]
        [XmlElement("NotSupported", typeof(FAKCAFMinimalResultStateType))]
        [XmlElement("Processing", typeof(FAKCAFProcessingType))]
        [XmlElement("Success", typeof(FAKCAFSuccessType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }
        [XmlIgnore] public ItemChoiceType15 ItemElementName { get; set; }
    }

    public class UVGLAASalaryResultType : SalaryResultBaseType
    {
        /// <summary>
        /// Here the incomplete state is Completion; it shares UVGLAAMinimalResultStateType with
        /// NotSupported, so ItemChoiceType16 separates them.
        /// </summary>
        [XmlElement("Completion", typeof(UVGLAAMinimalResultStateType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(UVGLAAMinimalResultStateType))]
        [XmlElement("Processing", typeof(UVGLAAProcessingType))]
        [XmlElement("Success", typeof(UVGLAASuccessType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }
        [XmlIgnore] public ItemChoiceType16 ItemElementName { get; set; }
    }

    public class UVGZLAACSalaryResultType : SalaryResultBaseType
    {
        /// <summary>
        /// Mirrors UVG-LAA with its own classes and its own enum, ItemChoiceType17.
        /// </summary>
        [XmlElement("Completion", typeof(UVGZLAACMinimalResultStateType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(UVGZLAACMinimalResultStateType))]
        [XmlElement("Processing", typeof(UVGZLAACProcessingType))]
        [XmlElement("Success", typeof(UVGZLAACSuccessType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }
        [XmlIgnore] public ItemChoiceType17 ItemElementName { get; set; }
    }

    public class KTGAMCSalaryResultType : SalaryResultBaseType
    {
        /// <summary>
        /// From KTG-AMC on, the incomplete state element is CompletionMissing, sharing its class
        /// with NotSupported.
        /// </summary>
        [XmlElement("CompletionMissing", typeof(KTGAMCMinimalResultStateType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(KTGAMCMinimalResultStateType))]
        [XmlElement("Processing", typeof(KTGAMCProcessingType))]
        [XmlElement("Success", typeof(KTGAMCSuccessType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }
        [XmlIgnore] public ItemChoiceType18 ItemElementName { get; set; }
    }

    public class BVGLPPSalaryResultType : SalaryResultBaseType
    {
        [XmlElement("CompletionMissing", typeof(BVGLPPMinimalResultStateType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(BVGLPPMinimalResultStateType))]
        [XmlElement("Processing", typeof(BVGLPPProcessingType))]
        [XmlElement("Success", typeof(BVGLPPSuccessType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }
        [XmlIgnore] public ItemChoiceType19 ItemElementName { get; set; }
    }

    public class TaxSalaryResultType : SalaryResultBaseType
    {
        /// <summary>
        /// Both CompletionMissing and NotSupported carry TaxNotSupportedType, so a Tax result in
        /// either state deserializes to the same class and only ItemElementName tells which.
        /// </summary>
        [XmlElement("CompletionMissing", typeof(TaxNotSupportedType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(TaxNotSupportedType))]
        [XmlElement("Processing", typeof(TaxProcessingType))]
        [XmlElement("Success", typeof(TaxResultSuccessType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }
        [XmlIgnore] public ItemChoiceType20 ItemElementName { get; set; }
    }

    public class TaxAtSourceSalaryResultType : SalaryResultBaseType
    {
        [XmlElement("CompletionMissing", typeof(TaxAtSourceMinimalResultStateType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(TaxAtSourceMinimalResultStateType))]
        [XmlElement("Processing", typeof(TaxAtSourceProcessingType))]
        [XmlElement("Success", typeof(TaxAtSourceResultSuccessType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }
        [XmlIgnore] public ItemChoiceType21 ItemElementName { get; set; }
    }

    public class TaxCrossborderSalaryResultType : SalaryResultBaseType
    {
        /// <summary>
        /// Cross-border results reuse the tax-at-source minimal and processing classes, and only
        /// Success has its own class. A CompletionMissing item here is a
        /// TaxAtSourceMinimalResultStateType, as in TaxAtSourceSalaryResultType, but its selector
        /// is ItemChoiceType22.
        /// </summary>
        [XmlElement("CompletionMissing", typeof(TaxAtSourceMinimalResultStateType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(TaxAtSourceMinimalResultStateType))]
        [XmlElement("Processing", typeof(TaxAtSourceProcessingType))]
        [XmlElement("Success", typeof(TaxCrossborderResultSuccessType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }
        [XmlIgnore] public ItemChoiceType22 ItemElementName { get; set; }
    }

    public class StatisticSalaryResultType : SalaryResultBaseType
    {
        /// <summary>
        /// Statistic uses CompletionRequired, and it and NotSupported both map to
        /// StatisticReducedSalaryResultType.
        /// </summary>
        [XmlElement("CompletionRequired", typeof(StatisticReducedSalaryResultType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(StatisticReducedSalaryResultType))]
        [XmlElement("Processing", typeof(StatisticProcessingType))]
        [XmlElement("Success", typeof(StatisticSuccessType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }
        [XmlIgnore] public ItemChoiceType23 ItemElementName { get; set; }
    }

    // AHV-AVS and FAK-CAF

    public class AHVAVSSuccessType
    {
        public AddresseeContextType AddresseeContext { get; set; }
        /// <summary>
        /// Items is a choice by type without a selector: each of the four names has its own class,
        /// so the elements may come in any order or repeat, and each becomes one array entry.
        /// MutationsConsideredUpTo arrives as a boxed DateTime holding only a date, so a loop over
        /// Items tests each entry with is DateTime, is AHVAVSSummaryType and so on.
        /// </summary>
        [XmlElement("MutationsConsideredUpTo", typeof(DateTime), DataType = "date")]
        [XmlElement("Summary", typeof(AHVAVSSummaryType))]
        [XmlElement("AHV-AVS-QuittanceWithoutCompletion", typeof(AHVAVSTotalsConsumerType))]
        [XmlElement("Staff", typeof(AHVAVSPersonsType))]
        public object[] Items { get; set; }
    }

    public class FAKCAFSuccessType
    {
        public AddresseeContextType AddresseeContext { get; set; }
        /// <summary>
        /// Shares the summary and staff classes with AHV-AVS; only the quittance element and its
        /// class differ.
        /// </summary>
        [XmlElement("MutationsConsideredUpTo", typeof(DateTime), DataType = "date")]
        [XmlElement("Summary", typeof(AHVAVSSummaryType))]
        [XmlElement("Staff", typeof(AHVAVSPersonsType))]
        [XmlElement("FAK-CAF-QuittanceWithoutCompletion", typeof(FAKCAFTotalsConsumerType))]
        public object[] Items { get; set; }
    }

    public class AHVAVSSummaryType
    {
        /// <summary>
        /// A uint cannot be negative, so a negative count in the XML makes deserializing throw
        /// instead of giving a value.
        /// </summary>
        public uint NumberOfPersonTags { get; set; }
    }

    public class AHVAVSTotalsConsumerType
    {
        /// <summary>
        /// The first six totals have no Specified flag: they are always written, as 0 when unset,
        /// and a missing element also leaves 0 on reading, so absent and zero look the same.
        /// </summary>
        public decimal TotalAHVAVSIncomes { get; set; }
        public decimal TotalAHVAVSOpen { get; set; }
        public decimal TotalALVACIncomes { get; set; }
        public decimal TotalALVZACSIncomes { get; set; }
        public decimal TotalALVACOpen { get; set; }
        public decimal TotalFLGLFAIncomes { get; set; }
        /// <summary>
        /// When the flag is false the serializer omits TotalFLGLFAIncomes on writing; on reading it
        /// is set true only if the element was there. With the flag false, the amount stays 0 and
        /// is no real value.
        /// </summary>
        [XmlIgnore] public bool TotalFLGLFAIncomesSpecified { get; set; }
        public decimal TotalFLGLFAFamilyIncomeSupplement { get; set; }
        [XmlIgnore] public bool TotalFLGLFAFamilyIncomeSupplementSpecified { get; set; }
    }

    public class AHVAVSPersonsType
    {
        /// <summary>
        /// Staff is the wrapper element, and each Person element inside it is one entry.
        /// </summary>
        [XmlElement("Person")] public AHVAVSPersonType[] Person { get; set; }
    }

    /// <summary>
    /// Enum values are written as their member names, e.g. InsuranceMutation, so renaming a member
    /// changes the XML.
    /// </summary>
    public enum ProcessType { InsuranceEntry, InsuranceMutation, InsuranceWithdrawal }

    public class AHVAVSPersonType
    {
        public ProcessType Process { get; set; }
        public string EmployeeNumber { get; set; }
        public string SocialInsuranceIdentification { get; set; }
        public string Lastname { get; set; }
        public string Firstname { get; set; }
        [XmlElement(DataType = "date")] public DateTime DateOfBirth { get; set; }
        /// <summary>
        /// With DateOfBirthSpecified false no DateOfBirth element is written, and after reading
        /// DateOfBirth holds DateTime.MinValue.
        /// </summary>
        [XmlIgnore] public bool DateOfBirthSpecified { get; set; }
        public SexType Sex { get; set; }
        [XmlIgnore] public bool SexSpecified { get; set; }
        public string Nationality { get; set; }
        public AHVAVSDeclarationCategoryType DeclarationCategory { get; set; }
        [XmlElement("Info")] public NotificationType[] Info { get; set; }
        [XmlElement("Warning")] public NotificationType[] Warning { get; set; }
    }

    public class AHVAVSDeclarationCategoryType
    {
        /// <summary>
        /// Entry and Withdrawal occur at most once and stay null when absent, while Mutation may
        /// repeat.
        /// </summary>
        public DeclarationCategoryDetailBaseType Entry { get; set; }
        [XmlElement("Mutation")] public DeclarationCategoryDetailBaseType[] Mutation { get; set; }
        public DeclarationCategoryDetailBaseType Withdrawal { get; set; }
    }

    public class DeclarationCategoryDetailBaseType
    {
        /// <summary>
        /// Without a Specified flag ValidAsOf is always written, with DataType date as
        /// year-month-day; an unset value gives 0001-01-01.
        /// </summary>
        [XmlElement(DataType = "date")] public DateTime ValidAsOf { get; set; }
    }

    public class FAKCAFTotalsConsumerType
    {
        /// <summary>
        /// Hyphens cannot be part of a C# name, so XmlElement maps the hyphenated element name to
        /// this property; the other hyphenated names below use the same mapping.
        /// </summary>
        [XmlElement("TotalFAK-CAF-PerCanton")] public FAKCAFTotalPerCantonType[] TotalFAKCAFPerCanton { get; set; }
    }

    public class FAKCAFTotalPerCantonType
    {
        public string Canton { get; set; }
        public decimal TotalFAKCAFContributorySalary { get; set; }
        public decimal TotalFAKCAFFamilyIncomeSupplement { get; set; }
    }

    // UVG-LAA, UVGZ-LAAC, KTG-AMC

    public class UVGLAASuccessType
    {
        public AddresseeContextType AddresseeContext { get; set; }
        /// <summary>
        /// This element is named exactly like the property, with no hyphens, unlike the AHV-AVS
        /// quittance element.
        /// </summary>
        public UVGLAATotalsConsumerType UVGLAAQuittanceWithoutCompletion { get; set; }
    }

    public class UVGLAATotalsConsumerType
    {
        [XmlElement("UVG-LAA-BranchTotals")] public UVGLAABranchTotalType[] UVGLAABranchTotals { get; set; }
        public decimal UVGLAAMasterTotal { get; set; }
        /// <summary>
        /// The counts of persons are strings, so the serializer copies their text without parsing
        /// it as a number.
        /// </summary>
        public string NumberOfFemalePersons { get; set; }
        public string NumberOfMalePersons { get; set; }
    }

    public class UVGLAABranchTotalType
    {
        [XmlElement("UVG-LAA-Code")] public string UVGLAACode { get; set; }
        /// <summary>
        /// Each gender's totals are a single element; the property is null when that element is
        /// missing.
        /// </summary>
        public UVGLAAGenericTotalType FemaleTotals { get; set; }
        public UVGLAAGenericTotalType MaleTotals { get; set; }
    }

    public class UVGLAAGenericTotalType
    {
        public decimal NBUBUANPAPTotal { get; set; }
        public decimal BUAPTotal { get; set; }
    }

    public class UVGZLAACSuccessType
    {
        public AddresseeContextType AddresseeContext { get; set; }
        public UVGZLAACTotalsConsumerType UVGZLAACQuittanceWithoutCompletion { get; set; }
    }

    public class UVGZLAACTotalsConsumerType
    {
        /// <summary>
        /// GenericCategoryTotalType serves both UVGZ-LAAC and KTG-AMC category totals.
        /// </summary>
        [XmlElement("UVGZ-LAAC-CategoryTotals")] public GenericCategoryTotalType[] UVGZLAACCategoryTotals { get; set; }
        public decimal UVGZLAACMasterTotal { get; set; }
    }

    public class GenericCategoryTotalType
    {
        public string CategoryCode { get; set; }
        public decimal FemaleTotal { get; set; }
        public decimal MaleTotal { get; set; }
    }

    public class KTGAMCSuccessType
    {
        public AddresseeContextType AddresseeContext { get; set; }
        public KTGAMCTotalsConsumerType KTGAMCQuittanceWithoutCompletion { get; set; }
    }

    public class KTGAMCTotalsConsumerType
    {
        [XmlElement("KTG-AMC-CategoryTotals")] public GenericCategoryTotalType[] KTGAMCCategoryTotals { get; set; }
        public decimal KTGAMCMasterTotal { get; set; }
    }

    // BVG-LPP

    public enum BVGLPPProcessType { Accepted, Declined }

    /// <summary>
    /// The members are written in this lowercase spelling, e.g. registeredPartnership, so the names
    /// must stay as they are.
    /// </summary>
    public enum CivilStatusType { unknown, single, married, widowed, divorced, separated, registeredPartnership }

    public class CivilStatusAndDateType
    {
        public CivilStatusType Status { get; set; }
        [XmlElement(DataType = "date")] public DateTime ValidAsOf { get; set; }
        /// <summary>
        /// ValidAsOf is optional: the flag decides whether it is written, and on reading it shows
        /// whether it was present.
        /// </summary>
        [XmlIgnore] public bool ValidAsOfSpecified { get; set; }
    }

    public class BVGLPPSuccessType
    {
        public AddresseeContextType AddresseeContext { get; set; }
        /// <summary>
        /// ChangesConsideredUpTo has no flag and is always written. Unlike AHV-AVS, Staff has no
        /// wrapper here: each Staff element is one ContributionsPersonType.
        /// </summary>
        [XmlElement(DataType = "date")] public DateTime ChangesConsideredUpTo { get; set; }
        [XmlElement("Staff")] public ContributionsPersonType[] Staff { get; set; }
        [XmlElement("Info")] public NotificationType[] Info { get; set; }
        [XmlElement("Warning")] public NotificationType[] Warning { get; set; }
    }

    public class ContributionsPersonType
    {
        /// <summary>
        /// Written as the text Accepted or Declined.
        /// </summary>
        public BVGLPPProcessType Process { get; set; }
        public string SocialInsuranceIdentification { get; set; }
        public string Lastname { get; set; }
        public string Firstname { get; set; }
        /// <summary>
        /// Unlike AHVAVSPersonType, DateOfBirth and Sex have no Specified flag here, so both are
        /// always written.
        /// </summary>
        [XmlElement(DataType = "date")] public DateTime DateOfBirth { get; set; }
        public SexType Sex { get; set; }
        public CivilStatusAndDateType CivilStatus { get; set; }
        [XmlElement("Contributions")] public BVGLPPContributionType[] Contributions { get; set; }
        [XmlElement("Info")] public NotificationType[] Info { get; set; }
        [XmlElement("Warning")] public NotificationType[] Warning { get; set; }
    }

    public class BVGLPPContributionType
    {
        [XmlElement("BVG-LPP-Code")] public string BVGLPPCode { get; set; }
        [XmlElement(DataType = "date")] public DateTime ValidAsOf { get; set; }
        [XmlIgnore] public bool ValidAsOfSpecified { get; set; }
        /// <summary>
        /// Each amount is written only when its flag is true: with EmployeeContributionSpecified
        /// true and EmployerContributionSpecified false, only EmployeeContribution appears and
        /// EmployerContribution stays 0 on reading.
        /// </summary>
        public decimal EmployeeContribution { get; set; }
        [XmlIgnore] public bool EmployeeContributionSpecified { get; set; }
        public decimal EmployerContribution { get; set; }
        [XmlIgnore] public bool EmployerContributionSpecified { get; set; }
        public decimal ThirdPartyContribution { get; set; }
        [XmlIgnore] public bool ThirdPartyContributionSpecified { get; set; }
        [XmlElement("Info")] public NotificationType[] Info { get; set; }
        [XmlElement("Warning")] public NotificationType[] Warning { get; set; }
    }

    // Tax at source and cross-border tax

    public enum ItemsChoiceType3 { Correction, MutationsConsideredUpTo, Quittance, Staff, Summary }

    public class TaxAtSourceResultSuccessType
    {
        public AddresseeContextType AddresseeContext { get; set; }
        /// <summary>
        /// Correction and Quittance share TaxAtSourceTotalsConsumerType, so unlike the AHV-AVS
        /// Items a selector array is needed to tell them apart.
        /// </summary>
        [XmlElement("Correction", typeof(TaxAtSourceTotalsConsumerType))]
        [XmlElement("MutationsConsideredUpTo", typeof(DateTime), DataType = "date")]
        [XmlElement("Quittance", typeof(TaxAtSourceTotalsConsumerType))]
        [XmlElement("Staff", typeof(TaxAtSourcePersonsType))]
        [XmlElement("Summary", typeof(TaxAtSourceSummaryType))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }
        /// <summary>
        /// ItemsElementName[i] names Items[i], so both arrays need the same length and order. With
        /// Items holding a date and a totals object, and ItemsElementName holding
        /// MutationsConsideredUpTo and Quittance, the totals are written as Quittance; setting
        /// Correction instead relabels the same object.
        /// </summary>
        [XmlIgnore] public ItemsChoiceType3[] ItemsElementName { get; set; }
    }

    public class TaxAtSourceSummaryType
    {
        public uint NumberOfTaxAtSourceSalaryTags { get; set; }
    }

    public class TaxAtSourceTotalsConsumerType
    {
        public TaxAtSourceTotalsMonthType TotalMonth { get; set; }
        /// <summary>
        /// TotalMonth is a single element and CorrectionMonth may repeat; the months are kept as
        /// strings and are not parsed.
        /// </summary>
        [XmlElement("CorrectionMonth")] public TaxAtSourceTotalsCorrectionMonthType[] CorrectionMonth { get; set; }
    }

    public class TaxAtSourceTotalsMonthType
    {
        public string CurrentMonth { get; set; }
        public decimal TotalTaxableEarning { get; set; }
        public decimal TotalTaxAtSource { get; set; }
        public decimal TotalCommission { get; set; }
    }

    public class TaxAtSourceTotalsCorrectionMonthType
    {
        public string Month { get; set; }
        public decimal TotalTaxableEarning { get; set; }
        public decimal TotalTaxAtSource { get; set; }
        public decimal TotalCommission { get; set; }
    }

    public class TaxAtSourcePersonsType
    {
        [XmlElement("Person")] public TaxAtSourcePersonType[] Person { get; set; }
    }

    public class SocialInsuranceIdentificationType
    {
        /// <summary>
        /// The SV-AS-Number text lands in Item, wrapped in its own element, whereas
        /// AHVAVSPersonType holds SocialInsuranceIdentification as a plain string.
        /// </summary>
        [XmlElement("SV-AS-Number")] public string Item { get; set; }
    }

    public class TaxAtSourcePersonType
    {
        public SocialInsuranceIdentificationType SocialInsuranceIdentification { get; set; }
        public string EmployeeNumber { get; set; }
        public string Lastname { get; set; }
        public string Firstname { get; set; }
        public SexType Sex { get; set; }
        [XmlIgnore] public bool SexSpecified { get; set; }
        [XmlElement(DataType = "date")] public DateTime DateOfBirth { get; set; }
        [XmlIgnore] public bool DateOfBirthSpecified { get; set; }
        public CivilStatusAndDateType CivilStatus { get; set; }
        /// <summary>
        /// The element is TaxAtSourceSalary, singular, and each occurrence is one array entry.
        /// </summary>
        [XmlElement("TaxAtSourceSalary")] public TaxAtSourceSalaryConsumerType[] TaxAtSourceSalaries { get; set; }
    }

    public class TaxAtSourceSalaryConsumerType
    {
        public CantonType TaxAtSourceCanton { get; set; }
        /// <summary>
        /// An int without a Specified flag, so it is always written and reads as 0 when missing.
        /// </summary>
        public int TaxAtSourceMunicipalityID { get; set; }
        public string CurrentMonth { get; set; }
        public EmptyType CurrentConfirmed { get; set; }
        [XmlElement("Correction")] public CorrectionResultType[] Correction { get; set; }
    }

    public class CorrectionResultType
    {
        /// <summary>
        /// Reversal and AwaitCorrectionFromCompany map to different classes, so the runtime type of
        /// Item shows which one came.
        /// </summary>
        [XmlElement("Reversal", typeof(ReversalResultType))]
        [XmlElement("AwaitCorrectionFromCompany", typeof(AwaitCorrectionFromCompanyType))]
        public object Item { get; set; }
    }

    public class TaxAtSourceCategoryType
    {
        [XmlElement("TaxAtSourceCode")] public string Item { get; set; }
    }

    public class ReversalResultType
    {
        public string Month { get; set; }
        /// <summary>
        /// Old and New are the two versions of the same month's tax-at-source data, each null when
        /// its element is absent.
        /// </summary>
        public TaxAtSourceBaseType Old { get; set; }
        public TaxAtSourceBaseType New { get; set; }
        [XmlElement("Comment")] public NotificationType[] Comment { get; set; }
    }

    public class AwaitCorrectionFromCompanyType
    {
        /// <summary>
        /// ValidAsOf is a string, not a date, so its text is kept without date parsing.
        /// </summary>
        public string ValidAsOf { get; set; }
        public TaxAtSourceCategoryType TaxAtSourceCategory { get; set; }
        [XmlElement("Comment")] public NotificationType[] Comment { get; set; }
    }

    public class TaxAtSourceBaseType
    {
        public TaxAtSourceCategoryType TaxAtSourceCategory { get; set; }
        public EmptyType GrantTaxAtSourceCode { get; set; }
        public decimal TaxableEarning { get; set; }
        public decimal AscertainedTaxableEarning { get; set; }
        public decimal SporadicBenefits { get; set; }
        /// <summary>
        /// SporadicBenefits is optional and written only when SporadicBenefitsSpecified is true;
        /// the other amounts are always written.
        /// </summary>
        [XmlIgnore] public bool SporadicBenefitsSpecified { get; set; }
        public decimal TaxAtSource { get; set; }
    }

    public class TaxCrossborderResultSuccessType
    {
        public AddresseeContextType AddresseeContext { get; set; }
        public TaxCrossborderTotalsConsumerType TaxCrossborderQuittanceWithoutCompletion { get; set; }
    }

    public class TaxCrossborderTotalsConsumerType
    {
        public CantonType TaxAtSourceCanton { get; set; }
        /// <summary>
        /// Period holds the two dates of PeriodType; it is null when the element is absent.
        /// </summary>
        public PeriodType Period { get; set; }
        public decimal TaxableEarning { get; set; }
    }

    public class PeriodType
    {
        /// <summary>
        /// The lowercase property names are the element names from and until.
        /// </summary>
        [XmlElement(DataType = "date")] public DateTime from { get; set; }
        [XmlElement(DataType = "date")] public DateTime until { get; set; }
    }

    // Tax (salary certificates)

    public class TaxResultSuccessType
    {
        public AddresseeContextType AddresseeContext { get; set; }
        public TaxQuittanceType TaxQuittance { get; set; }
    }

    public class TaxQuittanceType
    {
        /// <summary>
        /// The three counts have no flags and are always written, 0 when unset.
        /// </summary>
        public uint NumberOfTaxSalaryTags { get; set; }
        public uint NumberOfTaxAnnuityTags { get; set; }
        public uint NumberOfOwnershipRightDetailTags { get; set; }
    }

    // Statistic

    public enum StatisticProcessType { Created, Cancelled }

    public class StatisticSuccessType
    {
        public AddresseeContextType AddresseeContext { get; set; }
        /// <summary>
        /// Written as the text Created or Cancelled.
        /// </summary>
        public StatisticProcessType Process { get; set; }
        public StatisticNotification ProcessDescriptions { get; set; }
        public CompanyDescriptionType CompanyDescription { get; set; }
        public StatisticPersonsType Staff { get; set; }
    }

    public class StatisticNotification
    {
        /// <summary>
        /// Three separate lists without wrappers, each null or empty when no element of its name
        /// appears.
        /// </summary>
        [XmlElement("Finished")] public NotificationType[] Finished { get; set; }
        [XmlElement("Reject")] public NotificationType[] Reject { get; set; }
        [XmlElement("Info")] public NotificationType[] Info { get; set; }
    }

    public class StatisticPersonsType
    {
        public StatisticNotification Descriptions { get; set; }
        [XmlElement("Person")] public StatisticPersonType[] Person { get; set; }
    }

    public class StatisticPersonType
    {
        public string EmployeeNumber { get; set; }
        public string SocialInsuranceIdentification { get; set; }
        /// <summary>
        /// Each DescriptionCode element adds one string to the array.
        /// </summary>
        [XmlElement("DescriptionCode")] public string[] DescriptionCode { get; set; }
    }

    public class CompanyDescriptionType
    {
        public CompanyNameType Name { get; set; }
        public AddressType Address { get; set; }
        public CompanyOwnerType Owner { get; set; }
        public DelegateType Delegate { get; set; }
        [XmlElement("Workplace")] public WorkplaceType[] Workplace { get; set; }
    }

    public class CompanyNameType
    {
        public string HRRCName { get; set; }
        /// <summary>
        /// HRRCName occurs once, and ComplementaryLine may repeat.
        /// </summary>
        [XmlElement("ComplementaryLine")] public string[] ComplementaryLine { get; set; }
    }

    public class CompanyOwnerType
    {
        public string Lastname { get; set; }
        public string Firstname { get; set; }
    }

    public class AddressType
    {
        public string ComplementaryLine { get; set; }
        public string Street { get; set; }
        public string Postbox { get; set; }
        public string Locality { get; set; }
        public string ZIPCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
    }

    /// <summary>
    /// Like AddressType but without Postbox and with an optional Canton.
    /// </summary>
    public class AddressExtensionType
    {
        public string ComplementaryLine { get; set; }
        public string Street { get; set; }
        public string Locality { get; set; }
        public string ZIPCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public CantonType Canton { get; set; }
        /// <summary>
        /// Canton is written only when CantonSpecified is true; on reading, false means no Canton
        /// element was present.
        /// </summary>
        [XmlIgnore] public bool CantonSpecified { get; set; }
    }

    public class DelegateType
    {
        /// <summary>
        /// UIDBFS receives the text of the UID-BFS element.
        /// </summary>
        [XmlElement("UID-BFS")] public string UIDBFS { get; set; }
        public CompanyNameType Name { get; set; }
        public AddressType Address { get; set; }
        public CompanyOwnerType Owner { get; set; }
    }

    public class WorkplaceType
    {
        /// <summary>
        /// XmlAttribute writes workplaceID as an attribute of the Workplace element, not as a child
        /// element.
        /// </summary>
        [XmlAttribute] public string workplaceID { get; set; }
        /// <summary>
        /// Item receives the text of the BUR-REE-Number element.
        /// </summary>
        [XmlElement("BUR-REE-Number")] public string Item { get; set; }
        public AddressExtensionType AddressExtended { get; set; }
        [XmlElement("CompanyWorkingTime")] public CompanyWorkingTimeIDType[] CompanyWorkingTime { get; set; }
    }

    public class CompanyWorkingTimeIDType
    {
        /// <summary>
        /// A choice by type among three distinct classes, so the element name alone sets the class
        /// of Item.
        /// </summary>
        [XmlElement("WeeklyHours", typeof(WeeklyHoursIDType))]
        [XmlElement("WeeklyHoursAndLessons", typeof(WeeklyHoursAndLessonsIDType))]
        [XmlElement("WeeklyLessons", typeof(WeeklyLessonsIDType))]
        public object Item { get; set; }
    }

    public class WeeklyHoursIDType
    {
        [XmlAttribute] public string companyWeeklyHoursID { get; set; }
        /// <summary>
        /// XmlText makes the decimal the element's text: a WeeklyHours element with
        /// companyWeeklyHoursID a and text 42 gives that ID and Value 42.
        /// </summary>
        [XmlText] public decimal Value { get; set; }
    }

    public class WeeklyHoursAndLessonsIDType
    {
        /// <summary>
        /// Unlike the other two, this element holds its numbers as WeeklyHours and WeeklyLessons
        /// child elements.
        /// </summary>
        [XmlAttribute] public string companyWeeklyHoursAndLessonsID { get; set; }
        public decimal WeeklyHours { get; set; }
        public decimal WeeklyLessons { get; set; }
    }

    public class WeeklyLessonsIDType
    {
        [XmlAttribute] public string companyWeeklyLessonsID { get; set; }
        /// <summary>
        /// As with WeeklyHoursIDType, the decimal is the element's text and the ID is an attribute.
        /// </summary>
        [XmlText] public decimal Value { get; set; }
    }
}
