namespace Belvara.Business.Validation
{
    /// <summary>What a business object is validated for.</summary>
    public enum ValidationType
    {
        Update,
        Delete,
    }

    /// <summary>Validates a business object; ErrorCode tells why the last Validate call failed.</summary>
    public interface IBusinessObjectValidator<TErrorCode>
    {
        TErrorCode ErrorCode { get; }
        bool Validate(object businessObject, ValidationType validationType);
    }

    /// <summary>Told when a validation before writing fails.</summary>
    public interface IBusinessObjectValidatorDelegate<TErrorCode>
    {
        void ValidationFailed(object businessObject, ValidationType validationType, TErrorCode errorCode);
    }

    public enum BudgetEintragValidatorErrorCode
    {
        KeinError,
        Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich,
    }

    public enum BudgetValidatorErrorCode
    {
        KeinError,
        Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich,
    }

    public enum BudgetKontenplanEintragValidatorErrorCode
    {
        KeinError,
        Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich,
    }

    public enum BudgetKontenplanValidatorErrorCode
    {
        KeinError,
        Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich,
    }
}
