using Belvara.Components.Validation.Rule;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Components.Validation
{
    /// <summary>An object whose values can be validated.</summary>
    public interface IValidatable
    {
        bool StopValidatingAfterFirstError { get; }
    }

    /// <summary>Outcome of validating one value.</summary>
    public interface IValidationResult
    {
        string PropertyName { get; }
        bool IsValid { get; }
    }

    /// <summary>One value with the rules it must meet.</summary>
    public interface IValidatableValue
    {
        IValidationResult Validate();
    }

    /// <summary>Supplies the value and rules of a property by name; null for an unknown name.</summary>
    public interface IValidatableValueProvider
    {
        IValidatableValue GetValidatableValue(string propertyName);
    }

    public interface IValidator
    {
        IEnumerable<IValidationResult> Validate(IValidatable validatable);
    }

    public class ValidationResult : IValidationResult
    {
        public ValidationResult(string propertyName, bool isValid)
        {
            PropertyName = propertyName;
            IsValid = isValid;
        }

        public string PropertyName { get; private set; }
        public bool IsValid { get; private set; }
    }

    /// <summary>A value is valid when every one of its rules accepts it.</summary>
    public class ValidatableValue : IValidatableValue
    {
        private readonly object value;
        private readonly List<IValidationRule> validationRules;
        private readonly string propertyName;

        public ValidatableValue(object value, List<IValidationRule> validationRules, string propertyName)
        {
            this.value = value;
            this.validationRules = validationRules;
            this.propertyName = propertyName;
        }

        public IValidationResult Validate()
        {
            return new ValidationResult(propertyName, validationRules.All(rule => rule.IsValid(value)));
        }
    }

    public class ValidationException : System.Exception
    {
        public ValidationException()
            : base("Validation failed")
        {
        }
    }
}
