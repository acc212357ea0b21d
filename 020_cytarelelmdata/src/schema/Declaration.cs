/*
 * Declares the XML shapes, read and written by XmlSerializer, for handing in a salary declaration
 * and for polling its job. A DeclareSalaryRequest combines the addressees, the company's customer
 * identifications per receiver and the declaration itself. Its response returns a JobKey string,
 * and GetStatusFromDeclareSalaryRequest sends a JobKey to get JobFinished and a working state per
 * receiver. The same eight repeatable receiver element names recur in AddresseeType,
 * CustomerIdentificationType and JobStateType, while Tax and Statistic are kept as separate
 * members. Where one object member can take several elements, an XmlChoiceIdentifier enum names
 * the element and must agree with the object's type before serialising.
 */
using System;
using System.Xml.Serialization;

namespace cytarel.elm.data
{
    /// <summary>
    /// Root of the declaration call. Child elements carry no namespace of their own, so
    /// XmlSerializer writes them in the root's Container namespace.
    /// </summary>
    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class DeclareSalaryRequest
    {
        public RequestContextType RequestContext { get; set; }
        public JobType Job { get; set; }
        public SalaryDeclarationType SalaryDeclaration { get; set; }
        /// <summary>
        /// Left null, the Substitution element is omitted, and the request stands as a new
        /// declaration rather than replacing a predecessor.
        /// </summary>
        public SubstitutionType Substitution { get; set; }
    }

    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class DeclareSalaryResponse
    {
        public ResponseContextType ResponseContext { get; set; }
        /// <summary>
        /// Opaque key of the job started by the declaration; it is the value a status request later
        /// sends in its own JobKey.
        /// </summary>
        public string JobKey { get; set; }
    }

    public class SubstitutionType
    {
        public string PredecessorDeclarationIDWithAcceptedState { get; set; }
    }

    public class JobType
    {
        public AddresseeType Addressees { get; set; }
        public UserNotificationType EndUserNotification { get; set; }
    }

    public class ControlsMultiType
    {
        /// <summary>
        /// Written as an XML attribute on the receiver element, not as a child element.
        /// </summary>
        [XmlAttribute] public string institutionIDRef { get; set; }
    }

    public class AddresseeType
    {
        /// <summary>
        /// XmlElement on an array writes one bare element per entry with no wrapper, so null and an
        /// empty array both produce no AHV-AVS element at all.
        /// </summary>
        [XmlElement("AHV-AVS")] public ControlsMultiType[] AHVAVS { get; set; }
        [XmlElement("FAK-CAF")] public ControlsMultiType[] FAKCAF { get; set; }
        [XmlElement("UVG-LAA")] public ControlsMultiType[] UVGLAA { get; set; }
        [XmlElement("UVGZ-LAAC")] public ControlsMultiType[] UVGZLAAC { get; set; }
        [XmlElement("KTG-AMC")] public ControlsMultiType[] KTGAMC { get; set; }
        [XmlElement("BVG-LPP")] public ControlsMultiType[] BVGLPP { get; set; }
        [XmlElement("TaxAtSource")] public ControlsMultiType[] TaxAtSource { get; set; }
        [XmlElement("TaxCrossborder")] public ControlsMultiType[] TaxCrossborder { get; set; }
        /// <summary>
        /// Tax and Statistic are single presence markers: an EmptyType instance writes the element,
        /// null leaves it out.
        /// </summary>
        public EmptyType Tax { get; set; }
        public EmptyType Statistic { get; set; }
    }

    public class UserNotificationType
    {
        public string Name { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
    }

    public class SalaryDeclarationType
    {
        public CompanyType Company { get; set; }
        public GeneralSalaryDeclarationDescriptionType GeneralSalaryDeclarationDescription { get; set; }
    }

    public class CompanyType
    {
        public CustomerIdentificationType Institutions { get; set; }
    }

    public class GeneralSalaryDeclarationDescriptionType
    {
        public ContactPersonType ContactPerson { get; set; }
        /// <summary>
        /// Repeatable Comment elements written side by side without a wrapper; null writes none.
        /// </summary>
        [XmlElement("Comment")] public NotificationType[] Comment { get; set; }
    }

    public class ContactPersonType
    {
        public string Name { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string MobilePhoneNumber { get; set; }
    }

    public class CustomerIdentificationType
    {
        /// <summary>
        /// Uses the same eight element names as AddresseeType's arrays, but each carries the
        /// identification fields that receiver kind needs.
        /// </summary>
        [XmlElement("AHV-AVS")] public AHVAVSCustomerIdentificationType[] AHVAVS { get; set; }
        [XmlElement("FAK-CAF")] public FAKCAFCustomerIdentificationType[] FAKCAF { get; set; }
        [XmlElement("UVG-LAA")] public BaseCustomerIdentificationMultiType[] UVGLAA { get; set; }
        [XmlElement("UVGZ-LAAC")] public BaseCustomerIdentificationMultiType[] UVGZLAAC { get; set; }
        [XmlElement("KTG-AMC")] public BaseCustomerIdentificationMultiType[] KTGAMC { get; set; }
        /// <summary>
        /// Typed as the derived class, so BVG-LPP entries can carry PayrollUnit while UVG-LAA,
        /// UVGZ-LAAC and KTG-AMC use the base shape.
        /// </summary>
        [XmlElement("BVG-LPP")] public BVGLPPCustomerIdentificationMultiType[] BVGLPP { get; set; }
        [XmlElement("TaxAtSource")] public TaxAtSourceCustomerIdentificationType[] TaxAtSource { get; set; }
        /// <summary>
        /// Cross-border tax reuses the tax-at-source shape; the two are told apart only by their
        /// property and element name.
        /// </summary>
        [XmlElement("TaxCrossborder")] public TaxAtSourceCustomerIdentificationType[] TaxCrossborder { get; set; }
        /// <summary>
        /// Statistic has no fields, so a set instance writes an empty element and null omits it.
        /// </summary>
        public StatisticCustomerIdentificationType Statistic { get; set; }
    }

    public class AHVAVSCustomerIdentificationType
    {
        [XmlAttribute] public string institutionID { get; set; }
        public string AKCCBranchNumber { get; set; }
        public string AKCCCustomerNumber { get; set; }
        public string AKCCSubNumber { get; set; }
    }

    public class FAKCAFCustomerIdentificationType
    {
        [XmlAttribute] public string institutionID { get; set; }
        public string FAKCAFBranchNumber { get; set; }
        public string FAKCAFCustomerNumber { get; set; }
        public string FAKCAFSubNumber { get; set; }
    }

    /// <summary>
    /// XmlInclude lets a BVGLPP instance stand where the base type is declared; XmlSerializer then
    /// marks it with xsi:type.
    /// </summary>
    [XmlInclude(typeof(BVGLPPCustomerIdentificationMultiType))]
    public class BaseCustomerIdentificationMultiType
    {
        [XmlAttribute] public string institutionID { get; set; }
        public string InsuranceID { get; set; }
        public string InsuranceCompanyName { get; set; }
        public string CustomerIdentity { get; set; }
        public string ContractIdentity { get; set; }
    }

    public class BVGLPPCustomerIdentificationMultiType : BaseCustomerIdentificationMultiType
    {
        public string PayrollUnit { get; set; }
    }

    public class TaxAtSourceCustomerIdentificationType
    {
        [XmlAttribute] public string institutionID { get; set; }
        /// <summary>
        /// Canton of the tax office, as a CantonType, unlike the Tax consumer type, which uses
        /// CantonAddressType.
        /// </summary>
        public CantonType CantonID { get; set; }
        public string CustomerIdentity { get; set; }
        public string PayrollUnit { get; set; }
    }

    public class StatisticCustomerIdentificationType { }

    // The login identifications of one institution, sent with result and dialog requests.

    public enum ItemChoiceType11
    {
        /// <summary>
        /// Member names, or their XmlEnum values, must equal the element names on
        /// DomainIdentificationType.Item, because XmlSerializer matches them by that text.
        /// </summary>
        [XmlEnum("AHV-AVS")] AHVAVS, [XmlEnum("BVG-LPP")] BVGLPP, [XmlEnum("FAK-CAF")] FAKCAF, [XmlEnum("KTG-AMC")] KTGAMC, Statistic, Tax,
        TaxAtSource, TaxCrossborder, [XmlEnum("UVG-LAA")] UVGLAA, [XmlEnum("UVGZ-LAAC")] UVGZLAAC
    }

    public class DomainIdentificationType
    {
        /// <summary>
        /// One login per request: Item holds one identification object, and ItemElementName picks
        /// its element. TaxAtSource and TaxCrossborder share TaxAtSourceIdentificationType, so the
        /// type alone cannot choose between them.
        /// </summary>
        [XmlElement("AHV-AVS", typeof(AHVAVSIdentificationType))]
        [XmlElement("BVG-LPP", typeof(BVGLPPIdentificationType))]
        [XmlElement("FAK-CAF", typeof(FAKCAFIdentificationType))]
        [XmlElement("KTG-AMC", typeof(KTGAMCIdentificationType))]
        [XmlElement("Statistic", typeof(RequestIdentificationBaseType))]
        [XmlElement("Tax", typeof(TaxIdentificationType))]
        [XmlElement("TaxAtSource", typeof(TaxAtSourceIdentificationType))]
        [XmlElement("TaxCrossborder", typeof(TaxAtSourceIdentificationType))]
        [XmlElement("UVG-LAA", typeof(UVGLAAIdentificationType))]
        [XmlElement("UVGZ-LAAC", typeof(UVGZLAACIdentificationType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        /// <summary>
        /// Defaults to the enum's first member, AHVAVS, so code building a domain identification
        /// has to set it to match Item before serialising.
        /// </summary>
        [XmlIgnore] public ItemChoiceType11 ItemElementName { get; set; }
    }

    public class RequestIdentificationBaseType
    {
        /// <summary>
        /// Credentials common to every receiver; the Statistic element uses this base alone, with
        /// no Institution member.
        /// </summary>
        public string Key { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Each receiver's identification adds an Institution of its consumer shape; BVG-LPP, KTG-AMC,
    /// UVG-LAA and UVGZ-LAAC share one shape.
    /// </summary>
    public class AHVAVSIdentificationType : RequestIdentificationBaseType { public AHVAVSCustomerIdentificationConsumerType Institution { get; set; } }
    public class FAKCAFIdentificationType : RequestIdentificationBaseType { public FAKCAFCustomerIdentificationConsumerType Institution { get; set; } }
    public class BVGLPPIdentificationType : RequestIdentificationBaseType { public BaseCustomerIdentificationMultiConsumerType Institution { get; set; } }
    public class KTGAMCIdentificationType : RequestIdentificationBaseType { public BaseCustomerIdentificationMultiConsumerType Institution { get; set; } }
    public class UVGLAAIdentificationType : RequestIdentificationBaseType { public BaseCustomerIdentificationMultiConsumerType Institution { get; set; } }
    public class UVGZLAACIdentificationType : RequestIdentificationBaseType { public BaseCustomerIdentificationMultiConsumerType Institution { get; set; } }
    public class TaxAtSourceIdentificationType : RequestIdentificationBaseType { public TaxAtSourceCustomerIdentificationConsumerType Institution { get; set; } }
    public class TaxIdentificationType : RequestIdentificationBaseType { public TaxCustomerIdentificationConsumerType Institution { get; set; } }

    /// <summary>
    /// Consumer shapes drop the institutionID attribute of the declaration-side types; AHV-AVS,
    /// FAK-CAF and tax at source add a Comment.
    /// </summary>
    public class AHVAVSCustomerIdentificationConsumerType
    {
        public string AKCCBranchNumber { get; set; }
        public string AKCCCustomerNumber { get; set; }
        public string AKCCSubNumber { get; set; }
        public string Comment { get; set; }
    }

    public class FAKCAFCustomerIdentificationConsumerType
    {
        public string FAKCAFBranchNumber { get; set; }
        public string FAKCAFCustomerNumber { get; set; }
        public string FAKCAFSubNumber { get; set; }
        public string Comment { get; set; }
    }

    public class BaseCustomerIdentificationMultiConsumerType
    {
        public string InsuranceID { get; set; }
        public string InsuranceCompanyName { get; set; }
        public string CustomerIdentity { get; set; }
        public string ContractIdentity { get; set; }
    }

    public class TaxAtSourceCustomerIdentificationConsumerType
    {
        public CantonType CantonID { get; set; }
        public string CustomerIdentity { get; set; }
        public string PayrollUnit { get; set; }
        public string Comment { get; set; }
    }

    public class TaxCustomerIdentificationConsumerType
    {
        /// <summary>
        /// Tax names only a canton, as a CantonAddressType rather than the CantonType used for tax
        /// at source.
        /// </summary>
        public CantonAddressType CantonID { get; set; }
    }

    // Status of a declaration job.

    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class GetStatusFromDeclareSalaryRequest
    {
        /// <summary>
        /// Sends back the JobKey returned by the declaration to ask for that job's progress.
        /// </summary>
        public RequestContextType RequestContext { get; set; }
        public string JobKey { get; set; }
    }

    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class GetStatusFromDeclareSalaryResponse
    {
        public ResponseContextType ResponseContext { get; set; }
        /// <summary>
        /// A bool with no Specified companion, so XmlSerializer writes it on every response, false
        /// included.
        /// </summary>
        public bool JobFinished { get; set; }
        /// <summary>
        /// Left null until a plausibility result is present; its Item holds the notifications.
        /// </summary>
        public PlausibilityStateType PlausibilityState { get; set; }
    }

    public class PlausibilityStateType
    {
        /// <summary>
        /// Only one element kind is declared, so Item is either null or a
        /// PlausibleNotificationsType; any other object cannot be serialised.
        /// </summary>
        [XmlElement("PlausibleNotifications", typeof(PlausibleNotificationsType))]
        public object Item { get; set; }
    }

    public class PlausibleNotificationsType
    {
        public JobStateType JobState { get; set; }
        /// <summary>
        /// Warnings and infos are bare repeated elements; an absent list reads back as null, not as
        /// an empty array.
        /// </summary>
        [XmlElement("Warning")] public NotificationType[] Warning { get; set; }
        [XmlElement("Info")] public NotificationType[] Info { get; set; }
    }

    public class JobStateType
    {
        /// <summary>
        /// States of the eight repeatable receiver kinds, one entry per institution, each tagged by
        /// its institutionIDRef attribute.
        /// </summary>
        [XmlElement("AHV-AVS")] public WorkingStateMultiType[] AHVAVS { get; set; }
        [XmlElement("FAK-CAF")] public WorkingStateMultiType[] FAKCAF { get; set; }
        [XmlElement("UVG-LAA")] public WorkingStateMultiType[] UVGLAA { get; set; }
        [XmlElement("UVGZ-LAAC")] public WorkingStateMultiType[] UVGZLAAC { get; set; }
        [XmlElement("KTG-AMC")] public WorkingStateMultiType[] KTGAMC { get; set; }
        [XmlElement("BVG-LPP")] public WorkingStateMultiType[] BVGLPP { get; set; }
        [XmlElement("TaxAtSource")] public WorkingStateMultiType[] TaxAtSource { get; set; }
        [XmlElement("TaxCrossborder")] public WorkingStateMultiType[] TaxCrossborder { get; set; }
        /// <summary>
        /// Tax states use TaxWorkingStateType, whose Success element has a shape of its own.
        /// </summary>
        [XmlElement("Tax")] public TaxWorkingStateType[] Tax { get; set; }
        /// <summary>
        /// A single Statistic state with no institution reference, hence the base WorkingStateType.
        /// </summary>
        public WorkingStateType Statistic { get; set; }
    }

    /// <summary>
    /// The two enums have identical members but each belongs to one state type, so they cannot be
    /// swapped for one another.
    /// </summary>
    public enum ItemChoiceType9 { Error, MinimalResponseState, Processing, Success }

    public enum ItemChoiceType10 { Error, MinimalResponseState, Processing, Success }

    /// <summary>
    /// Lets WorkingStateMultiType stand where a WorkingStateType is declared.
    /// </summary>
    [XmlInclude(typeof(WorkingStateMultiType))]
    public class WorkingStateType
    {
        /// <summary>
        /// The four outcomes of one receiver. On reading, XmlSerializer sets ItemElementName to the
        /// element it found; code that builds a state must set it to match Item.
        /// </summary>
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("MinimalResponseState", typeof(ResultStateBaseType))]
        [XmlElement("Processing", typeof(ProcessingStateType))]
        [XmlElement("Success", typeof(SuccessResponseType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        /// <summary>
        /// Defaults to Error, the first member, until it is set or read.
        /// </summary>
        [XmlIgnore] public ItemChoiceType9 ItemElementName { get; set; }
    }

    public class WorkingStateMultiType : WorkingStateType
    {
        /// <summary>
        /// Attribute naming the institution this state belongs to.
        /// </summary>
        [XmlAttribute] public string institutionIDRef { get; set; }
    }

    public class ProcessingStateType : ProcessingTypeBase { }

    public class TaxWorkingStateType
    {
        /// <summary>
        /// Same four outcomes as WorkingStateType, except that Success reads into
        /// TaxStateSuccessType.
        /// </summary>
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("MinimalResponseState", typeof(ResultStateBaseType))]
        [XmlElement("Processing", typeof(ProcessingStateType))]
        [XmlElement("Success", typeof(TaxStateSuccessType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        [XmlIgnore] public ItemChoiceType10 ItemElementName { get; set; }
    }

    public class SuccessResponseType
    {
        public AddresseeContextType AddresseeContext { get; set; }
        public ResponseStateType ResponseState { get; set; }
        public CompletionAndResultType CompletionAndResult { get; set; }
        /// <summary>
        /// Three members of one type under different element names; which of them is filled tells
        /// the result apart.
        /// </summary>
        public CompletionAndResultType Result { get; set; }
        public CompletionAndResultType DialogAndResult { get; set; }
    }

    /// <summary>
    /// Tax success carries only the addressee context and the response state, with no result
    /// members.
    /// </summary>
    public class TaxStateSuccessType
    {
        public AddresseeContextType AddresseeContext { get; set; }
        public ResponseStateType ResponseState { get; set; }
    }
}
