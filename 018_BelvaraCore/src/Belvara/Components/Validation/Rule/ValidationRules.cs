using System;
using System.Collections.Generic;

namespace Belvara.Components.Validation.Rule
{
    /// <summary>A rule one value must meet.</summary>
    public interface IValidationRule
    {
        bool IsValid(object value);
    }

    /// <summary>The value must lie between minimum and maximum, both included.</summary>
    public class MinMaxValidationRule : IValidationRule
    {
        private readonly IComparable minimum;
        private readonly IComparable maximum;

        public MinMaxValidationRule(IComparable minimum, IComparable maximum)
        {
            this.minimum = minimum;
            this.maximum = maximum;
        }

        public bool IsValid(object value)
        {
            return value != null && minimum.CompareTo(value) <= 0 && maximum.CompareTo(value) >= 0;
        }
    }

    public enum ValidValuesValidationType
    {
        /// <summary>The value must not be null.</summary>
        NotNull,
        /// <summary>The value must not be one of the listed values.</summary>
        NotValid,
    }

    public class ValidValuesValidationRule : IValidationRule
    {
        private readonly List<string> values;
        private readonly ValidValuesValidationType validationType;

        public ValidValuesValidationRule(List<string> values, ValidValuesValidationType validationType)
        {
            this.values = values;
            this.validationType = validationType;
        }

        public bool IsValid(object value)
        {
            if (validationType == ValidValuesValidationType.NotNull)
            {
                return value != null;
            }
            return !values.Contains(value as string);
        }
    }

    /// <summary>A text must have between minimum and maximum characters; other values pass.</summary>
    public class StringLengthValidationRule : IValidationRule
    {
        private readonly int minimumLength;
        private readonly int maximumLength;

        public StringLengthValidationRule(int minimumLength, int maximumLength)
        {
            this.minimumLength = minimumLength;
            this.maximumLength = maximumLength;
        }

        public bool IsValid(object value)
        {
            var text = value as string;
            return text == null || (text.Length >= minimumLength && text.Length <= maximumLength);
        }
    }

    /// <summary>A text must not begin or end with white space.</summary>
    public class WhitespaceValidationRule : IValidationRule
    {
        public bool IsValid(object value)
        {
            var text = value as string;
            return text == null || text == text.Trim();
        }
    }
}
