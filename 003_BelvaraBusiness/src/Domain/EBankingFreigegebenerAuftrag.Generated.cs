/*
 * Represents one record of the V_EBanking_FreigegebenerAuftrag table type as a database domain
 * object with eight typed fields. The object can be built empty or filled from a DataRow or an
 * IDataReader. Each constructor registers a nested value provider and a nested validator with the
 * base class, so validation looks up each property by name, pairs its value with rule objects and
 * yields one result per property. Values are reached either through the typed properties, which
 * check for change, mark the object dirty, notify and optionally validate, or through the
 * column-name indexer, which only marks it dirty. The record's ID also serves as its lock
 * identifier.
 */
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Validation;
using Belvara.Components.Validation.Rule;
using Belvara.Components.Utility;
using Belvara.DataModel.DataDictionary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace Belvara.Business.Domain
{
	[DataContract(IsReference = true)]
	public class EBankingFreigegebenerAuftrag : AbstractDatabaseDomainObject, ILockable, IRevisionable
	{
		/// <summary>
		/// Maps a property name to its current value plus the rules that value is checked against;
		/// a fresh rule list is built on every call, so each lookup returns an independent
		/// ValidatableValue.
		/// </summary>
		private class EBankingFreigegebenerAuftragDomainValidatableValueProvider : IValidatableValueProvider
		{
			public EBankingFreigegebenerAuftrag EBankingFreigegebenerAuftrag { get; }
			
			public EBankingFreigegebenerAuftragDomainValidatableValueProvider(EBankingFreigegebenerAuftrag eBankingFreigegebenerAuftrag)
			{
				EBankingFreigegebenerAuftrag = eBankingFreigegebenerAuftrag;
			}
			
			public IValidatableValue GetValidatableValue(string propertyName)
			{
				object value = null;
				List<IValidationRule> valueProviderValidationRules = null;
				
				switch (propertyName)
				{
					case "LngID":
						valueProviderValidationRules = new List<IValidationRule>
						{
							new MinMaxValidationRule(Int32.MinValue, Int32.MaxValue)
						};
						value = EBankingFreigegebenerAuftrag.LngID;
						break;
					case "LngBelegID":
						valueProviderValidationRules = new List<IValidationRule>
						{
							new MinMaxValidationRule(Int32.MinValue, Int32.MaxValue)
						};
						value = EBankingFreigegebenerAuftrag.LngBelegID;
						break;
					case "LngContractRightsID":
						valueProviderValidationRules = new List<IValidationRule>
						{
							new MinMaxValidationRule(Int32.MinValue, Int32.MaxValue)
						};
						value = EBankingFreigegebenerAuftrag.LngContractRightsID;
						break;
					// Both DateTime fields are bounded by Constants.MinimumValueDateTime and
					// Constants.MaximumValueDateTime, while the int fields use the full Int32
					// range as their bounds.
					case "Stampdate":
						valueProviderValidationRules = new List<IValidationRule>
						{
							new MinMaxValidationRule(Constants.MinimumValueDateTime, Constants.MaximumValueDateTime)
						};
						value = EBankingFreigegebenerAuftrag.Stampdate;
						break;
					// Stampid is the only string field and carries three rules: a valid-values
					// rule of type NotNull over a list holding only null, a length range of 0 to
					// 4, and a whitespace rule.
					case "Stampid":
						valueProviderValidationRules = new List<IValidationRule>
						{
							new ValidValuesValidationRule(new List<string>
							{
								null
							}, ValidValuesValidationType.NotNull),
							new StringLengthValidationRule(0, 4),
							new WhitespaceValidationRule()
						};
						value = EBankingFreigegebenerAuftrag.Stampid;
						break;
					case "Revision":
						valueProviderValidationRules = new List<IValidationRule>
						{
							new MinMaxValidationRule(Int32.MinValue, Int32.MaxValue)
						};
						value = EBankingFreigegebenerAuftrag.Revision;
						break;
					case "RevisionTimestampUTC":
						valueProviderValidationRules = new List<IValidationRule>
						{
							new MinMaxValidationRule(Constants.MinimumValueDateTime, Constants.MaximumValueDateTime)
						};
						value = EBankingFreigegebenerAuftrag.RevisionTimestampUTC;
						break;
					case "RevisionInfoID":
						valueProviderValidationRules = new List<IValidationRule>
						{
							new MinMaxValidationRule(Int32.MinValue, Int32.MaxValue)
						};
						value = EBankingFreigegebenerAuftrag.RevisionInfoID;
						break;
					// Names outside the eight handled cases yield null rather than throwing; the
					// validator below turns such a null into a ValidationException, so any name
					// added to its property list needs a matching case here.
					default:
						return null;
				}
				
				return new ValidatableValue(value, valueProviderValidationRules, propertyName);
			}
		}
		
		/// <summary>
		/// Walks a fixed list of property names in order and asks the supplied provider for each
		/// value, validating one property at a time.
		/// </summary>
		private class EBankingFreigegebenerAuftragDomainValidator : IValidator
		{
			private IValidatableValueProvider validatableValueProvider;
			
			public EBankingFreigegebenerAuftragDomainValidator(IValidatableValueProvider validatableValueProvider)
			{
				this.validatableValueProvider = validatableValueProvider;
			}
			
			
			/// <summary>
			/// Holds the eight property names once ValidatorPropertyNames is first read, and is
			/// reused by later Validate calls on the same validator instance.
			/// </summary>
			private List<string> _validatorPropertyNames;
			
			private List<string> ValidatorPropertyNames
			{
				get
				{
					if (_validatorPropertyNames != null)
					{
						return _validatorPropertyNames;
					}
					_validatorPropertyNames = GetValidatorPropertyNames();
					return _validatorPropertyNames;
				}
			}
			
			private List<string> GetValidatorPropertyNames()
			{
				List<string> list = new List<string>();
				list.Add("LngID");
				list.Add("LngBelegID");
				list.Add("LngContractRightsID");
				list.Add("Stampdate");
				list.Add("Stampid");
				list.Add("Revision");
				list.Add("RevisionTimestampUTC");
				list.Add("RevisionInfoID");
				return list;
			}
			
			/// <summary>
			/// Implemented as an iterator, so no lookup or rule runs until the caller enumerates
			/// the result, and enumerating twice validates twice against the values current at that
			/// moment. Results come in the order of GetValidatorPropertyNames, LngID first and
			/// RevisionInfoID last.
			/// </summary>
			public IEnumerable<IValidationResult> Validate(IValidatable validatable)
			{
				foreach (string validatorPropertyName in ValidatorPropertyNames)
				{
					IValidatableValue validatableValue = validatableValueProvider.GetValidatableValue(validatorPropertyName);
					// A name the provider cannot resolve is treated as a hard error rather than
					// skipped.
					if (validatableValue == null)
					{
						throw new ValidationException();
					}
					
					var validationResult = validatableValue.Validate();
					// When the object asks to stop at the first error, the failing result is
					// yielded and enumeration then ends.
					if (!validationResult.IsValid && validatable.StopValidatingAfterFirstError)
					{
						yield return validationResult;
						yield break;
					}
					
					yield return validationResult;
				}
			}
		}
		
		/// <summary>
		/// Ordinals 0 to 7 follow the same order as the validator's property list and the fields
		/// below.
		/// </summary>
		public enum Column
		{
			LngID = 0,
			LngBelegID = 1,
			LngContractRightsID = 2,
			Stampdate = 3,
			Stampid = 4,
			Revision = 5,
			RevisionTimestampUTC = 6,
			RevisionInfoID = 7,
		}
		
		/// <summary>
		/// The three ID fields start at 0; the other fields start from Constants values or
		/// string.Empty.
		/// </summary>
		private int lngID;
		private int lngBelegID;
		private int lngContractRightsID;
		private DateTime stampdate = Constants.MinimumDateTime;
		private string stampid = string.Empty;
		private int revision = Constants.NullRevision;
		private DateTime revisionTimestampUTC = Constants.NullDateTime;
		private int revisionInfoID = Constants.NullRevisionInfoID;
		
		/// <summary>
		/// Every constructor ends with the same four statements; the validator is handed the domain
		/// object itself as its value provider, while the nested provider instance is added to
		/// ValidatableValueProviders.
		/// </summary>
		public EBankingFreigegebenerAuftrag(string[] columnList) : base(columnList)
		{
			var validator = new EBankingFreigegebenerAuftragDomainValidator(this);
			var validatableValueProvider = new EBankingFreigegebenerAuftragDomainValidatableValueProvider(this);
			ValidatableValueProviders.Add(validatableValueProvider);
			Validators.Add(validator);
		}
		
		public EBankingFreigegebenerAuftrag(string[] columnList, DataRow dataRow) : base(columnList)
		{
			// Values are loaded through DomainObjectUtility first, then IsDirty is cleared so an
			// object just read counts as unchanged; the validation objects are attached only after
			// loading.
			DomainObjectUtility.ReadFromDataRow(dataRow, this);
			IsDirty = false;
			var validator = new EBankingFreigegebenerAuftragDomainValidator(this);
			var validatableValueProvider = new EBankingFreigegebenerAuftragDomainValidatableValueProvider(this);
			ValidatableValueProviders.Add(validatableValueProvider);
			Validators.Add(validator);
		}
		
		public EBankingFreigegebenerAuftrag(string[] columnList, IDataReader dataReader) : base(columnList)
		{
			DomainObjectUtility.ReadFromDataReader(dataReader, this);
			IsDirty = false;
			var validator = new EBankingFreigegebenerAuftragDomainValidator(this);
			var validatableValueProvider = new EBankingFreigegebenerAuftragDomainValidatableValueProvider(this);
			ValidatableValueProviders.Add(validatableValueProvider);
			Validators.Add(validator);
		}
		
		/// <summary>
		/// The column mapping supplies both the column list passed to the base class and the
		/// mapping used while reading.
		/// </summary>
		public EBankingFreigegebenerAuftrag(IDbColumnMapping columnMapping, DataRow dataRow) : base(columnMapping.TargetColumnProvider.ColumnList)
		{
			DomainObjectUtility.ReadFromDataRow(dataRow, this, columnMapping);
			IsDirty = false;
			var validator = new EBankingFreigegebenerAuftragDomainValidator(this);
			var validatableValueProvider = new EBankingFreigegebenerAuftragDomainValidatableValueProvider(this);
			ValidatableValueProviders.Add(validatableValueProvider);
			Validators.Add(validator);
		}
		
		public EBankingFreigegebenerAuftrag(IDbColumnMapping columnMapping, IDataReader dataReader) : base(columnMapping.TargetColumnProvider.ColumnList)
		{
			DomainObjectUtility.ReadFromDataReader(dataReader, this, columnMapping);
			IsDirty = false;
			var validator = new EBankingFreigegebenerAuftragDomainValidator(this);
			var validatableValueProvider = new EBankingFreigegebenerAuftragDomainValidatableValueProvider(this);
			ValidatableValueProviders.Add(validatableValueProvider);
			Validators.Add(validator);
		}
		
		/// <summary>
		/// Without a column list, this constructor and the single-argument ones pass every field
		/// name of the table type via ColumnListAlleSpalten.
		/// </summary>
		public EBankingFreigegebenerAuftrag() : base(ColumnListAlleSpalten)
		{
			var validator = new EBankingFreigegebenerAuftragDomainValidator(this);
			var validatableValueProvider = new EBankingFreigegebenerAuftragDomainValidatableValueProvider(this);
			ValidatableValueProviders.Add(validatableValueProvider);
			Validators.Add(validator);
		}
		
		public EBankingFreigegebenerAuftrag(IDataReader dataReader) : base(ColumnListAlleSpalten)
		{
			DomainObjectUtility.ReadFromDataReader(dataReader, this);
			IsDirty = false;
			var validator = new EBankingFreigegebenerAuftragDomainValidator(this);
			var validatableValueProvider = new EBankingFreigegebenerAuftragDomainValidatableValueProvider(this);
			ValidatableValueProviders.Add(validatableValueProvider);
			Validators.Add(validator);
		}
		
		public EBankingFreigegebenerAuftrag(DataRow dataRow) : base(ColumnListAlleSpalten)
		{
			DomainObjectUtility.ReadFromDataRow(dataRow, this);
			IsDirty = false;
			var validator = new EBankingFreigegebenerAuftragDomainValidator(this);
			var validatableValueProvider = new EBankingFreigegebenerAuftragDomainValidatableValueProvider(this);
			ValidatableValueProviders.Add(validatableValueProvider);
			Validators.Add(validator);
		}
		
		private static string[] columnListAlleSpalten;
		
		/// <summary>
		/// Built once from a RecordDataDictionary for the V_EBanking_FreigegebenerAuftrag table
		/// type and kept in a static field, so all instances created without an explicit column
		/// list share the same array.
		/// </summary>
		private static string[] ColumnListAlleSpalten
		{
			get
			{
				if (columnListAlleSpalten == null)
				{
					var recordDataDictionary = new RecordDataDictionary(new DbTableProperties(DbTableType.V_EBanking_FreigegebenerAuftrag));
					columnListAlleSpalten = recordDataDictionary.FieldNames;
				}
				return columnListAlleSpalten;
			}
		}
		
		/// <summary>
		/// Uses database column names, which differ from the property names: "m_lngID" reaches
		/// lngID and "RevisionTimestamp" reaches revisionTimestampUTC. Names are matched exactly,
		/// so "LngID" or "Stampdate" fall to the default case.
		/// </summary>
		public override object this[string columnName]
		{
			get
			{
				switch (columnName)
				{
					case "m_lngID":
						return lngID;
					case "m_lngBelegID":
						return lngBelegID;
					case "m_lngContractRightsID":
						return lngContractRightsID;
					case "stampdate":
						return stampdate;
					case "stampid":
						return stampid;
					case "Revision":
						return revision;
					case "RevisionTimestamp":
						return revisionTimestampUTC;
					case "RevisionInfoID":
						return revisionInfoID;
					default:
						ExceptionUtility.ThrowUnknownColumnName(columnName, this, GetType(), "Item");
						break;
				}
				
				// Reached only when ThrowUnknownColumnName returns instead of throwing.
				return null;
			}
			
			// Writes the field directly, skipping the change check, the property-changed
			// notification and the validation that the typed properties perform. It marks the
			// object dirty even when the new value equals the old one.
			set
			{
				switch (columnName)
				{
					case "m_lngID":
						// The casts unbox exactly, so a boxed value of another type, such as a
						// long for an int column, throws InvalidCastException, and null for a
						// value-type column throws NullReferenceException; only the stampid case
						// accepts null.
						lngID = (int) value;
						break;
					case "m_lngBelegID":
						lngBelegID = (int) value;
						break;
					case "m_lngContractRightsID":
						lngContractRightsID = (int) value;
						break;
					case "stampdate":
						stampdate = (DateTime) value;
						break;
					case "stampid":
						stampid = (string) value;
						break;
					case "Revision":
						revision = (int) value;
						break;
					case "RevisionTimestamp":
						revisionTimestampUTC = (DateTime) value;
						break;
					case "RevisionInfoID":
						revisionInfoID = (int) value;
						break;
					default:
						ExceptionUtility.ThrowUnknownColumnName(columnName, this, GetType(), "Item");
						break;
				}
				
				IsDirty = true;
			}
		}
		
		public override string LockableObjectId
		{
			get
			{
				// The lock identity is the record ID as text, so an object with lngID 42 locks
				// under "42", and two objects with the same ID share one lock key.
				return lngID.ToString();
			}
		}
		
		public override LockableObjectType LockableObjectType
		{
			get
			{
				return LockableObjectType.VEBanking_FreigegebenerAuftrag;
			}
		}
		
		[DataMember()]
		public int LngID
		{
			get
			{
				return lngID;
			}
			set
			{
				// Assigning the current value returns early, so it neither marks the object dirty
				// nor raises a notification.
				if (lngID == value)
				{
					return;
				}
				
				// The field is updated and the change announced before validation, so when
				// ValidateOnSetValue is on and the value fails, the exception leaves the new value
				// in place and the object dirty.
				lngID = value;
				
				IsDirty = true;
				NotifyPropertyChanged("LngID");
				
				if (ValidateOnSetValue)
				{
					// A null from GetValidatableValue skips the check here, whereas the nested
					// validator throws on null.
					var validatableValue = GetValidatableValue("LngID");
					if (validatableValue != null && !validatableValue.Validate().IsValid)
					{
						throw new ValidationException();
					}
				}
			}
		}
		
		[DataMember()]
		public int LngBelegID
		{
			get
			{
				return lngBelegID;
			}
			set
			{
				if (lngBelegID == value)
				{
					return;
				}
				
				lngBelegID = value;
				
				IsDirty = true;
				NotifyPropertyChanged("LngBelegID");
				
				if (ValidateOnSetValue)
				{
					var validatableValue = GetValidatableValue("LngBelegID");
					if (validatableValue != null && !validatableValue.Validate().IsValid)
					{
						throw new ValidationException();
					}
				}
			}
		}
		
		[DataMember()]
		public int LngContractRightsID
		{
			get
			{
				return lngContractRightsID;
			}
			set
			{
				if (lngContractRightsID == value)
				{
					return;
				}
				
				lngContractRightsID = value;
				
				IsDirty = true;
				NotifyPropertyChanged("LngContractRightsID");
				
				if (ValidateOnSetValue)
				{
					var validatableValue = GetValidatableValue("LngContractRightsID");
					if (validatableValue != null && !validatableValue.Validate().IsValid)
					{
						throw new ValidationException();
					}
				}
			}
		}
		
		[DataMember()]
		public DateTime Stampdate
		{
			get
			{
				return stampdate;
			}
			set
			{
				if (stampdate == value)
				{
					return;
				}
				
				stampdate = value;
				
				IsDirty = true;
				NotifyPropertyChanged("Stampdate");
				
				if (ValidateOnSetValue)
				{
					var validatableValue = GetValidatableValue("Stampdate");
					if (validatableValue != null && !validatableValue.Validate().IsValid)
					{
						throw new ValidationException();
					}
				}
			}
		}
		
		[DataMember()]
		public string Stampid
		{
			get
			{
				return stampid;
			}
			set
			{
				// String == compares contents, so assigning an equal but separate string instance
				// counts as no change.
				if (stampid == value)
				{
					return;
				}
				
				stampid = value;
				
				IsDirty = true;
				NotifyPropertyChanged("Stampid");
				
				if (ValidateOnSetValue)
				{
					var validatableValue = GetValidatableValue("Stampid");
					if (validatableValue != null && !validatableValue.Validate().IsValid)
					{
						throw new ValidationException();
					}
				}
			}
		}
		
		[DataMember()]
		public int Revision
		{
			get
			{
				return revision;
			}
			set
			{
				if (revision == value)
				{
					return;
				}
				
				revision = value;
				
				IsDirty = true;
				NotifyPropertyChanged("Revision");
				
				if (ValidateOnSetValue)
				{
					var validatableValue = GetValidatableValue("Revision");
					if (validatableValue != null && !validatableValue.Validate().IsValid)
					{
						throw new ValidationException();
					}
				}
			}
		}
		
		/// <summary>
		/// The indexer exposes this field under the column name RevisionTimestamp, without the UTC
		/// suffix, while notifications and validation use RevisionTimestampUTC.
		/// </summary>
		[DataMember()]
		public DateTime RevisionTimestampUTC
		{
			get
			{
				return revisionTimestampUTC;
			}
			set
			{
				if (revisionTimestampUTC == value)
				{
					return;
				}
				
				revisionTimestampUTC = value;
				
				IsDirty = true;
				NotifyPropertyChanged("RevisionTimestampUTC");
				
				if (ValidateOnSetValue)
				{
					var validatableValue = GetValidatableValue("RevisionTimestampUTC");
					if (validatableValue != null && !validatableValue.Validate().IsValid)
					{
						throw new ValidationException();
					}
				}
			}
		}
		
		[DataMember()]
		public int RevisionInfoID
		{
			get
			{
				return revisionInfoID;
			}
			set
			{
				if (revisionInfoID == value)
				{
					return;
				}
				
				revisionInfoID = value;
				
				IsDirty = true;
				NotifyPropertyChanged("RevisionInfoID");
				
				if (ValidateOnSetValue)
				{
					var validatableValue = GetValidatableValue("RevisionInfoID");
					if (validatableValue != null && !validatableValue.Validate().IsValid)
					{
						throw new ValidationException();
					}
				}
			}
		}
		
		/// <summary>
		/// Builds the copy through the parameterless constructor, so it always carries the full
		/// column list and its own validation objects whatever column list the source had. Fields
		/// are assigned directly, so no setter logic, notification or validation runs during
		/// copying.
		/// </summary>
		private EBankingFreigegebenerAuftrag DeepCopyMemberVariables()
		{
			var returnValue = new EBankingFreigegebenerAuftrag();
			returnValue.RecordId = RecordId;
			returnValue.lngID = lngID;
			returnValue.lngBelegID = lngBelegID;
			returnValue.lngContractRightsID = lngContractRightsID;
			returnValue.stampdate = stampdate;
			// String.Copy gives the copy its own string instance with the same contents.
			returnValue.stampid = String.Copy(stampid);
			returnValue.revision = revision;
			returnValue.revisionTimestampUTC = revisionTimestampUTC;
			returnValue.revisionInfoID = revisionInfoID;
			return returnValue;
		}
	}
}
