/*
 * Maps the Swissdec messages to classes the XmlSerializer reads and writes. Element names come
 * from the property names, arrays marked XmlElement appear as repeated elements without a wrapper,
 * and types marked with the Common namespace are written with the "common" prefix from
 * ElmNamespaces. ResultStateBaseType lists its derived types by XmlInclude so that a base-typed
 * property can hold any of them, written with xsi:type. The processing answers share
 * ProcessingTypeBase, so code can read the expected date of any receiver through
 * IHasExpectedAvailability without knowing its type.
 */
using System;
using System.Xml.Serialization;

namespace cytarel.elm.data
{
    // Swissdec ELM 5.x message classes in the xsd.exe style, with only the members the transmitter
    // uses. Types without an XmlType namespace take the serializer's default namespace, the
    // SalaryDeclarationContainer one (see ElmNamespaces and Helpers).

    public class EmptyType { }

    public enum QualityLevelType { Info }

    public enum ResponseCodeType { OK, OKWaCo, NoError, Info }

    public enum SexType { M, F }

    public enum CantonType { AG, AI, AR, BE, BL, BS, FR, GE, GL, GR, JU, LU, NE, NW, OW, SG, SH, SO, SZ, TG, TI, UR, VD, VS, ZG, ZH }

    /// <summary>
    /// XmlEnum makes the serializer write and read the text "11" for Item11, as an enum member name
    /// cannot start with a digit.
    /// </summary>
    public enum CantonAddressType { [XmlEnum("11")] Item11 }

    /// <summary>
    /// The Common namespace overrides the default container namespace for this type's elements.
    /// </summary>
    [XmlType(Namespace = ElmNamespaces.Common)]
    public class NotificationType
    {
        public string Description { get; set; }
        public string DescriptionCode { get; set; }
        public QualityLevelType QualityLevel { get; set; }
    }

    [XmlType(Namespace = ElmNamespaces.Common)]
    public class FaultStateType
    {
        public string Code { get; set; }
        /// <summary>
        /// Each array is written as repeated Error, Warning or Info elements; an empty message
        /// leaves the array null.
        /// </summary>
        [XmlElement("Error")] public NotificationType[] Error { get; set; }
        [XmlElement("Warning")] public NotificationType[] Warning { get; set; }
        [XmlElement("Info")] public NotificationType[] Info { get; set; }
    }

    [XmlType(Namespace = ElmNamespaces.Common)]
    public class FaultInformationType
    {
        public FaultStateType FaultState { get; set; }
    }

    /// <summary>
    /// Has no XmlType namespace, so it takes the container namespace although it holds the same
    /// FaultStateType.
    /// </summary>
    public class SalaryDeclarationFaultType
    {
        public FaultStateType FaultState { get; set; }
    }

    public class ErrorResponseType
    {
        public string EndUserInformation { get; set; }
        public string DetailInformation { get; set; }
        public FaultInformationType FaultInformation { get; set; }
    }

    public class UserAgentType
    {
        public string Producer { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// Decimal, so a standard version such as 5.0 keeps its decimal digit when written.
        /// </summary>
        public decimal ELMSalaryStandardVersion { get; set; }
    }

    public class RequestContextType
    {
        public UserAgentType UserAgent { get; set; }
        public string RequestID { get; set; }
        /// <summary>
        /// Set to an EmptyType instance to mark the request as a test case; null sends a normal
        /// request.
        /// </summary>
        public EmptyType TestCase { get; set; }
    }

    public class ResponseContextType
    {
        public string DeclarationID { get; set; }
        public string ResponseID { get; set; }
        /// <summary>
        /// Not nullable: a missing element reads as DateTime.MinValue.
        /// </summary>
        public DateTime TransmissionDate { get; set; }
    }

    public class AddresseeContextType
    {
        public string InstitutionName { get; set; }
        public string RequestID { get; set; }
        public string ResponseID { get; set; }
        public DateTime TransmissionDate { get; set; }
    }

    public class CredentialsType
    {
        public string Key { get; set; }
        public string Password { get; set; }
    }

    public class CompletionType
    {
        public string Url { get; set; }
        public DateTime ExpiryDate { get; set; }
    }

    public class CompletionAndResultType
    {
        public CompletionType Completion { get; set; }
        public CredentialsType Credentials { get; set; }
    }

    public class ResponseStateType
    {
        public ResponseCodeType Code { get; set; }
        [XmlElement("Warning")] public NotificationType[] Warning { get; set; }
        [XmlElement("Info")] public NotificationType[] Info { get; set; }
    }

    /// <summary>
    /// Base of the minimal result states (sent, not supported, completion missing).
    /// </summary>
    [XmlInclude(typeof(AHVAVSMinimalResultStateType)), XmlInclude(typeof(BVGLPPMinimalResultStateType)),
     XmlInclude(typeof(FAKCAFMinimalResultStateType)), XmlInclude(typeof(KTGAMCMinimalResultStateType)),
     XmlInclude(typeof(UVGLAAMinimalResultStateType)), XmlInclude(typeof(UVGZLAACMinimalResultStateType)),
     XmlInclude(typeof(TaxAtSourceMinimalResultStateType)), XmlInclude(typeof(TaxNotSupportedType)),
     XmlInclude(typeof(StatisticReducedSalaryResultType))]
    public class ResultStateBaseType
    {
        /// <summary>
        /// Only the addressee context is read from a minimal result; the derived types add nothing
        /// and exist so that the xsi:type tells which receiver answered.
        /// </summary>
        public AddresseeContextType AddresseeContext { get; set; }
    }

    public class AHVAVSMinimalResultStateType : ResultStateBaseType { }
    public class BVGLPPMinimalResultStateType : ResultStateBaseType { }
    public class FAKCAFMinimalResultStateType : ResultStateBaseType { }
    public class KTGAMCMinimalResultStateType : ResultStateBaseType { }
    public class UVGLAAMinimalResultStateType : ResultStateBaseType { }
    public class UVGZLAACMinimalResultStateType : ResultStateBaseType { }
    public class TaxAtSourceMinimalResultStateType : ResultStateBaseType { }
    public class TaxNotSupportedType : ResultStateBaseType { }
    public class StatisticReducedSalaryResultType : ResultStateBaseType { }

    /// <summary>
    /// The processing answers of all receivers: the result is expected at a later date.
    /// </summary>
    public interface IHasExpectedAvailability
    {
        AddresseeContextType AddresseeContext { get; }
        /// <summary>
        /// Valid only when ExpectedAvailabilitySpecified is true.
        /// </summary>
        DateTime ExpectedAvailability { get; }
        bool ExpectedAvailabilitySpecified { get; }
    }

    public abstract class ProcessingTypeBase : IHasExpectedAvailability, IHasInstitution
    {
        public AddresseeContextType AddresseeContext { get; set; }
        public DateTime ExpectedAvailability { get; set; }
        /// <summary>
        /// The XmlSerializer pairs this flag with ExpectedAvailability by its name: on reading it
        /// is true only if the element was present, and on writing the date is left out while it is
        /// false. XmlIgnore keeps the flag itself out of the XML.
        /// </summary>
        [XmlIgnore] public bool ExpectedAvailabilitySpecified { get; set; }
    }

    public class AHVAVSProcessingType : ProcessingTypeBase { public AHVAVSCustomerIdentificationConsumerType Institution { get; set; } }
    public class FAKCAFProcessingType : ProcessingTypeBase { public FAKCAFCustomerIdentificationConsumerType Institution { get; set; } }
    public class BVGLPPProcessingType : ProcessingTypeBase { public BaseCustomerIdentificationMultiConsumerType Institution { get; set; } }
    public class KTGAMCProcessingType : ProcessingTypeBase { public BaseCustomerIdentificationMultiConsumerType Institution { get; set; } }
    public class UVGLAAProcessingType : ProcessingTypeBase { public BaseCustomerIdentificationMultiConsumerType Institution { get; set; } }
    public class UVGZLAACProcessingType : ProcessingTypeBase { public BaseCustomerIdentificationMultiConsumerType Institution { get; set; } }
    public class TaxAtSourceProcessingType : ProcessingTypeBase { public TaxAtSourceCustomerIdentificationConsumerType Institution { get; set; } }
    /// <summary>
    /// Tax receivers are named by a canton code instead of an Institution element.
    /// </summary>
    public class TaxProcessingType : ProcessingTypeBase { public CantonAddressType InstitutionCantonID { get; set; } }
    /// <summary>
    /// Statistic answers carry no institution, only the members of the base.
    /// </summary>
    public class StatisticProcessingType : ProcessingTypeBase { }
}
