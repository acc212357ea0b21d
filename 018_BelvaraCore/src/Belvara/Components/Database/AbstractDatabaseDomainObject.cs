using Belvara.Components.Utility;
using Belvara.Components.Validation;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Components.Database
{
    /// <summary>
    /// Base of the domain objects stored as table rows: the columns the object holds, access to
    /// them by column name, the record ID, and validation through the registered value providers
    /// and validators.
    /// </summary>
    public abstract class AbstractDatabaseDomainObject : AbstractDomainObject, IValidatable, IValidatableValueProvider
    {
        protected AbstractDatabaseDomainObject(string[] columnList)
        {
            ColumnList = columnList;
            RecordId = Constants.InvalidRecordID;
            ValidatableValueProviders = new List<IValidatableValueProvider>();
            Validators = new List<IValidator>();
        }

        /// <summary>The stored column names this object was read with.</summary>
        public string[] ColumnList { get; protected set; }

        public long RecordId { get; set; }

        public IDbTableProperties TableProperties { get; set; }

        public List<IValidatableValueProvider> ValidatableValueProviders { get; private set; }

        public List<IValidator> Validators { get; private set; }

        /// <summary>When true, a property setter validates the new value and throws ValidationException if it is invalid.</summary>
        public bool ValidateOnSetValue { get; set; }

        public bool StopValidatingAfterFirstError { get; set; }

        /// <summary>Value of a stored column, by its column name.</summary>
        public virtual object this[string columnName]
        {
            get
            {
                ExceptionUtility.ThrowUnknownColumnName(columnName, this, GetType(), "Item");
                return null;
            }
            set
            {
                ExceptionUtility.ThrowUnknownColumnName(columnName, this, GetType(), "Item");
            }
        }

        /// <summary>The value of a property with its rules, from the first provider that knows the property; null if none does.</summary>
        public IValidatableValue GetValidatableValue(string propertyName)
        {
            return ValidatableValueProviders
                .Select(provider => provider.GetValidatableValue(propertyName))
                .FirstOrDefault(validatableValue => validatableValue != null);
        }

        /// <summary>Runs every validator and returns all results.</summary>
        public List<IValidationResult> Validate()
        {
            return Validators.SelectMany(validator => validator.Validate(this)).ToList();
        }

        /// <summary>True when no validator reports an invalid value.</summary>
        public bool IsValid
        {
            get { return Validate().All(result => result.IsValid); }
        }
    }
}
