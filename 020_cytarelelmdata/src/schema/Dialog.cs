/*
 * Declares the XML shapes for reading and answering a receiver's dialog, plus the ping and
 * interoperability checks. A dialog request sends a DomainIdentificationType login; the response's
 * DialogType wraps one receiver's dialog, whose Item is an Error, NotSupported, Processing or
 * Success object. A Success holds DialogMessages made of Sections and Paragraphs, and a Paragraph
 * either shows a text or asks for a ParagraphAnswerType. A reply sends those messages back with
 * answers filled in, and IValidator lets a caller check each answer before sending. Answer classes
 * for value types track whether a value was given through ValueSpecified, which both XmlSerializer
 * and IsValid read.
 */
using System;
using System.Xml.Serialization;

namespace cytarel.elm.data
{
    /// <summary>
    /// Asks for the current dialog of the receiver chosen by Domain; the response returns it as a
    /// DialogType.
    /// </summary>
    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class GetDialogRequest
    {
        public RequestContextType RequestContext { get; set; }
        /// <summary>
        /// Choose the element through ItemElementName, which must match Item before serialising.
        /// </summary>
        public DomainIdentificationType Domain { get; set; }
    }

    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class GetDialogResponse
    {
        public ResponseContextType ResponseContext { get; set; }
        public DialogType Dialog { get; set; }
    }

    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class ReplyDialogRequest
    {
        public RequestContextType RequestContext { get; set; }
        public DomainIdentificationType Domain { get; set; }
        /// <summary>
        /// The answered messages, written as bare repeated DialogMessage elements; null writes
        /// none.
        /// </summary>
        [XmlElement("DialogMessage")] public DialogMessageType[] DialogMessages { get; set; }
    }

    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class ReplyDialogResponse
    {
        public ResponseContextType ResponseContext { get; set; }
        /// <summary>
        /// The receiver's dialog after the reply, in the same shape as a GetDialogResponse.
        /// </summary>
        public DialogType Dialog { get; set; }
    }

    public enum ItemChoiceType26
    {
        /// <summary>
        /// Element names for DialogType.Item. XmlSerializer matches each member by its name or its
        /// XmlEnum value.
        /// </summary>
        [XmlEnum("AHV-AVS")] AHVAVS, [XmlEnum("BVG-LPP")] BVGLPP, [XmlEnum("FAK-CAF")] FAKCAF, [XmlEnum("KTG-AMC")] KTGAMC, Statistic, Tax,
        /// <summary>
        /// The tax-at-source member is named taxAtSourceDialogDE, but its XmlEnum value maps it to
        /// the TaxAtSource element; code has to use that member to write TaxAtSource.
        /// </summary>
        [XmlEnum("TaxAtSource")] taxAtSourceDialogDE, TaxCrossborder, [XmlEnum("UVG-LAA")] UVGLAA, [XmlEnum("UVGZ-LAAC")] UVGZLAAC
    }

    /// <summary>
    /// The dialog of one receiver. Tax at source and cross-border tax share one type and are told
    /// apart by ItemElementName.
    /// </summary>
    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class DialogType
    {
        /// <summary>
        /// Ten element names but nine types: TaxAtSource and TaxCrossborder both read into
        /// TaxAtSourceDialogType, so ItemElementName decides which of the two is written.
        /// </summary>
        [XmlElement("AHV-AVS", typeof(AHVAVSDialogType))]
        [XmlElement("BVG-LPP", typeof(BVGLPPDialogType))]
        [XmlElement("FAK-CAF", typeof(FAKCAFDialogType))]
        [XmlElement("KTG-AMC", typeof(KTGAMCDialogType))]
        [XmlElement("Statistic", typeof(StatisticDialogType))]
        [XmlElement("Tax", typeof(TaxDialogType))]
        [XmlElement("TaxAtSource", typeof(TaxAtSourceDialogType))]
        [XmlElement("TaxCrossborder", typeof(TaxAtSourceDialogType))]
        [XmlElement("UVG-LAA", typeof(UVGLAADialogType))]
        [XmlElement("UVGZ-LAAC", typeof(UVGZLAACDialogType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item
        {
            get => _item;
            set
            {
                // The eight branches cover each type that maps to exactly one element, so the
                // setter's choice always agrees with the element XmlSerializer reads. For a
                // TaxAtSourceDialogType or null, ItemElementName keeps its earlier value (AHVAVS
                // by default), and the caller must set it after Item. Setting ItemElementName
                // first and Item second for any other type has it overwritten.
                _item = value;
                // A dialog built in code names its element from the receiver type; only tax at
                // source and cross-border tax need ItemElementName set as well.
                if (value is AHVAVSDialogType) ItemElementName = ItemChoiceType26.AHVAVS;
                else if (value is BVGLPPDialogType) ItemElementName = ItemChoiceType26.BVGLPP;
                else if (value is FAKCAFDialogType) ItemElementName = ItemChoiceType26.FAKCAF;
                else if (value is KTGAMCDialogType) ItemElementName = ItemChoiceType26.KTGAMC;
                else if (value is StatisticDialogType) ItemElementName = ItemChoiceType26.Statistic;
                else if (value is TaxDialogType) ItemElementName = ItemChoiceType26.Tax;
                else if (value is UVGLAADialogType) ItemElementName = ItemChoiceType26.UVGLAA;
                else if (value is UVGZLAACDialogType) ItemElementName = ItemChoiceType26.UVGZLAAC;
            }
        }
        /// <summary>
        /// Backing field, so that the setter above can run on every assignment.
        /// </summary>
        private object _item;

        /// <summary>
        /// Read by XmlSerializer to name Item's element, and set by it when reading.
        /// </summary>
        [XmlIgnore] public ItemChoiceType26 ItemElementName { get; set; }
    }

    /// <summary>
    /// Every success dialog inherits the IHasInstitution marker through this base, whatever
    /// institution member, if any, it declares.
    /// </summary>
    public abstract class SuccessDialogTypeBase : IHasInstitution
    {
        public AddresseeContextType AddresseeContext { get; set; }
    }

    public class AHVAVSSuccessDialogType : SuccessDialogTypeBase
    {
        public AHVAVSCustomerIdentificationConsumerType Institution { get; set; }
        [XmlElement("DialogMessage")] public DialogMessageType[] DialogMessages { get; set; }
    }

    public class FAKCAFSuccessDialogType : SuccessDialogTypeBase
    {
        public FAKCAFCustomerIdentificationConsumerType Institution { get; set; }
        [XmlElement("DialogMessage")] public DialogMessageType[] DialogMessages { get; set; }
    }

    public class BVGLPPSuccessDialogType : SuccessDialogTypeBase
    {
        public BaseCustomerIdentificationMultiConsumerType Institution { get; set; }
        [XmlElement("DialogMessage")] public DialogMessageType[] DialogMessages { get; set; }
    }

    public class KTGAMCSuccessDialogType : SuccessDialogTypeBase
    {
        public BaseCustomerIdentificationMultiConsumerType Institution { get; set; }
        [XmlElement("DialogMessage")] public DialogMessageType[] DialogMessages { get; set; }
    }

    public class UVGLAASuccessDialogType : SuccessDialogTypeBase
    {
        public BaseCustomerIdentificationMultiConsumerType Institution { get; set; }
        [XmlElement("DialogMessage")] public DialogMessageType[] DialogMessages { get; set; }
    }

    public class UVGZLAACSuccessDialogType : SuccessDialogTypeBase
    {
        public BaseCustomerIdentificationMultiConsumerType Institution { get; set; }
        [XmlElement("DialogMessage")] public DialogMessageType[] DialogMessages { get; set; }
    }

    public class TaxAtSourceSuccessDialogType : SuccessDialogTypeBase
    {
        public TaxAtSourceCustomerIdentificationConsumerType Institution { get; set; }
        [XmlElement("DialogMessage")] public DialogMessageType[] DialogMessages { get; set; }
    }

    public class TaxSuccessDialogType : SuccessDialogTypeBase
    {
        /// <summary>
        /// Tax names its institution by canton only, under the InstitutionCantonID element.
        /// </summary>
        public CantonAddressType InstitutionCantonID { get; set; }
        [XmlElement("DialogMessage")] public DialogMessageType[] DialogMessages { get; set; }
    }

    public class StatisticSuccessDialogType : SuccessDialogTypeBase
    {
        /// <summary>
        /// Statistic success has no institution member, only messages.
        /// </summary>
        [XmlElement("DialogMessage")] public DialogMessageType[] DialogMessages { get; set; }
    }

    public class AHVAVSDialogType
    {
        /// <summary>
        /// The four outcome types differ, so XmlSerializer picks the element from Item's runtime
        /// type with no choice identifier. An object of any other type cannot be written.
        /// </summary>
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(AHVAVSMinimalResultStateType))]
        [XmlElement("Processing", typeof(AHVAVSProcessingType))]
        [XmlElement("Success", typeof(AHVAVSSuccessDialogType))]
        public object Item { get; set; }
    }

    public class FAKCAFDialogType
    {
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(FAKCAFMinimalResultStateType))]
        [XmlElement("Processing", typeof(FAKCAFProcessingType))]
        [XmlElement("Success", typeof(FAKCAFSuccessDialogType))]
        public object Item { get; set; }
    }

    public class BVGLPPDialogType
    {
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(BVGLPPMinimalResultStateType))]
        [XmlElement("Processing", typeof(BVGLPPProcessingType))]
        [XmlElement("Success", typeof(BVGLPPSuccessDialogType))]
        public object Item { get; set; }
    }

    public class KTGAMCDialogType
    {
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(KTGAMCMinimalResultStateType))]
        [XmlElement("Processing", typeof(KTGAMCProcessingType))]
        [XmlElement("Success", typeof(KTGAMCSuccessDialogType))]
        public object Item { get; set; }
    }

    public class UVGLAADialogType
    {
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(UVGLAAMinimalResultStateType))]
        [XmlElement("Processing", typeof(UVGLAAProcessingType))]
        [XmlElement("Success", typeof(UVGLAASuccessDialogType))]
        public object Item { get; set; }
    }

    public class UVGZLAACDialogType
    {
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(UVGZLAACMinimalResultStateType))]
        [XmlElement("Processing", typeof(UVGZLAACProcessingType))]
        [XmlElement("Success", typeof(UVGZLAACSuccessDialogType))]
        public object Item { get; set; }
    }

    public class TaxAtSourceDialogType
    {
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(TaxAtSourceMinimalResultStateType))]
        [XmlElement("Processing", typeof(TaxAtSourceProcessingType))]
        [XmlElement("Success", typeof(TaxAtSourceSuccessDialogType))]
        public object Item { get; set; }
    }

    public class TaxDialogType
    {
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(TaxNotSupportedType))]
        [XmlElement("Processing", typeof(TaxProcessingType))]
        [XmlElement("Success", typeof(TaxSuccessDialogType))]
        public object Item { get; set; }
    }

    public class StatisticDialogType
    {
        /// <summary>
        /// Statistic reports NotSupported with the plain ResultStateBaseType rather than a
        /// receiver-specific type.
        /// </summary>
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlElement("NotSupported", typeof(ResultStateBaseType))]
        [XmlElement("Processing", typeof(StatisticProcessingType))]
        [XmlElement("Success", typeof(StatisticSuccessDialogType))]
        public object Item { get; set; }
    }

    public class PreviousType
    {
        /// <summary>
        /// The StoryID element is declared without a type, so Item holds whatever object the
        /// serializer reads for it.
        /// </summary>
        [XmlElement("StoryID")] public object Item { get; set; }
    }

    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class DialogMessageType
    {
        public string StoryID { get; set; }
        public PreviousType Previous { get; set; }
        /// <summary>
        /// A DateTime with no Specified companion, so it is always written, as DateTime.MinValue
        /// when never set.
        /// </summary>
        public DateTime Creation { get; set; }
        public string StandardDialogID { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Sections and paragraphs are flat sibling lists; a paragraph joins a section only through
        /// its sectionIDRef attribute.
        /// </summary>
        [XmlElement("Section")] public SectionType[] Section { get; set; }
        [XmlElement("Paragraph")] public ParagraphType[] Paragraph { get; set; }
    }

    public class SectionType
    {
        [XmlAttribute] public string sectionID { get; set; }
        public string Title { get; set; }
    }

    public class ParagraphType
    {
        /// <summary>
        /// Paragraph number as a short, so values above 32767 cannot be read.
        /// </summary>
        public short ID { get; set; }
        public string Label { get; set; }
        /// <summary>
        /// Text paragraphs hold a string, and answer paragraphs hold a ParagraphAnswerType;
        /// IsAnswerType tests which of the two Item holds.
        /// </summary>
        [XmlElement("Answer", typeof(ParagraphAnswerType))]
        [XmlElement("Text", typeof(string))]
        public object Item { get; set; }
        [XmlAttribute] public string sectionIDRef { get; set; }

        /// <summary>
        /// True when the paragraph asks for an answer rather than only showing a text.
        /// </summary>
        [XmlIgnore] public bool IsAnswerType => Item is ParagraphAnswerType;
    }

    /// <summary>
    /// Checks that a dialog answer holds a value.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// True when the answer holds a value; each answer class defines what that means.
        /// </summary>
        bool IsValid();
    }

    /// <summary>
    /// An answer whose value is a value type, so it must be marked as given.
    /// </summary>
    public interface IHasValueSpecified
    {
        /// <summary>
        /// Follows XmlSerializer's Specified convention: when false, Value is left out of the XML.
        /// </summary>
        bool ValueSpecified { get; set; }
    }

    public class ParagraphAnswerType : IValidator
    {
        /// <summary>
        /// Exactly one of eight answer kinds, chosen by the runtime type of Item.
        /// </summary>
        [XmlElement("Amount", typeof(AnswerAmountType))]
        [XmlElement("Boolean", typeof(AnswerBooleanType))]
        [XmlElement("Date", typeof(AnswerDateType))]
        [XmlElement("DateTime", typeof(AnswerDateTimeType))]
        [XmlElement("Double", typeof(AnswerDoubleType))]
        [XmlElement("Integer", typeof(AnswerIntegerType))]
        [XmlElement("String", typeof(AnswerStringType))]
        [XmlElement("YesNoUnknown", typeof(AnswerYesNoUnknownType))]
        public object Item { get; set; }

        /// <summary>
        /// Written only when optionalSpecified is true; when reading, the serializer sets
        /// optionalSpecified to show whether the attribute was present.
        /// </summary>
        [XmlAttribute] public bool optional { get; set; }
        [XmlIgnore] public bool optionalSpecified { get; set; }

        /// <summary>
        /// Checks only that an answer kind is present, not that it holds a value: Item = new
        /// AnswerStringType() gives true here while the inner IsValid() is false.
        /// </summary>
        public bool IsValid() => Item != null;
    }

    /// <summary>
    /// Shared base for answers whose value is a struct, where a default value such as 0 or false
    /// cannot show that nothing was given.
    /// </summary>
    public abstract class AnswerValueType<T> : IValidator, IHasValueSpecified where T : struct
    {
        public T Default { get; set; }
        /// <summary>
        /// Default is written only when this is true; nothing in this class sets it, so callers or
        /// the serializer do.
        /// </summary>
        [XmlIgnore] public bool DefaultSpecified { get; set; }
        /// <summary>
        /// The setter marks the value as given, so both XmlSerializer's own assignment and code
        /// assigning an answer make ValueSpecified true.
        /// </summary>
        public T Value { get => _value; set { _value = value; ValueSpecified = true; } }
        private T _value;
        /// <summary>
        /// Stays false on a new answer, so an unanswered value is neither serialised nor counted as
        /// valid.
        /// </summary>
        [XmlIgnore] public bool ValueSpecified { get; set; }

        /// <summary>
        /// Valid once Value has been assigned, even to its default: new AnswerBooleanType() is
        /// invalid, but after Value = false it is valid.
        /// </summary>
        public bool IsValid() => ValueSpecified;
    }

    public class AnswerAmountType : AnswerValueType<decimal> { }
    public class AnswerBooleanType : AnswerValueType<bool> { }
    public class AnswerDateType : AnswerValueType<DateTime> { }
    /// <summary>
    /// Date and DateTime answers both hold a DateTime; only their element names, Date and DateTime,
    /// set them apart.
    /// </summary>
    public class AnswerDateTimeType : AnswerValueType<DateTime> { }
    public class AnswerDoubleType : AnswerValueType<double> { }

    /// <summary>
    /// Lower-case member names are the XML values themselves, since XmlSerializer writes enum
    /// member names as text.
    /// </summary>
    public enum YesNoUnknownType { yes, no, unknown }

    public class AnswerYesNoUnknownType : AnswerValueType<YesNoUnknownType> { }

    public class AnswerIntegerType : IValidator
    {
        /// <summary>
        /// XSD integer has no bounds, so Default and Value are kept as strings rather than being
        /// narrowed to a fixed-width number.
        /// </summary>
        [XmlElement(DataType = "integer")] public string Default { get; set; }
        [XmlElement(DataType = "integer")] public string Value { get; set; }
        /// <summary>
        /// Any non-empty text counts, so "0" is valid and "" or null is not; the digits are not
        /// checked here.
        /// </summary>
        public bool IsValid() => !string.IsNullOrEmpty(Value);
    }

    public class AnswerStringType : IValidator
    {
        public string Default { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Null and "" are invalid, but a value of spaces counts as given.
        /// </summary>
        public bool IsValid() => !string.IsNullOrEmpty(Value);
    }

    /// <summary>
    /// Data-template key for the answers that name their institution.
    /// </summary>
    public interface IHasInstitution { }

    /// <summary>
    /// Data-template key for the answers that carry a summary text.
    /// </summary>
    public interface IHasSummaryText { }

    // Connection checks

    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class PingRequest
    {
        /// <summary>
        /// A ping sends its user agent, a monitoring ID and the sender's clock; the response
        /// returns a SystemDateTime.
        /// </summary>
        public UserAgentType UserAgent { get; set; }
        public string MonitoringID { get; set; }
        public DateTime SystemDateTime { get; set; }
    }

    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class PingResponse
    {
        public DateTime SystemDateTime { get; set; }
    }

    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class CheckInteroperabilityRequest
    {
        public UserAgentType UserAgent { get; set; }
        public string MonitoringID { get; set; }
        /// <summary>
        /// Decimals go through the XML decimal format in base 10, so operands such as 0.1 keep
        /// their exact value.
        /// </summary>
        public decimal FirstOperand { get; set; }
        public decimal SecondOperand { get; set; }
        public string UmlautString { get; set; }
        public DateTime SystemDateTime { get; set; }
    }

    [XmlRoot(Namespace = ElmNamespaces.Container)]
    public class CheckInteroperabilityResponse
    {
        /// <summary>
        /// The response has two decimal results and its own UmlautString and SystemDateTime
        /// elements.
        /// </summary>
        public decimal AdditionResult { get; set; }
        public decimal SubtractionResult { get; set; }
        public string UmlautString { get; set; }
        public DateTime SystemDateTime { get; set; }
    }
}
