using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Validation.Rule;
using Belvara.Components.Validation;
using Belvara.DataModel.DataDictionary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Belvara.Business.Domain
{
    /// <summary>
    /// IsReference keeps object identity during data contract serialization, so a connection
    /// referenced twice in a graph is written once and restored as a single instance.
    /// </summary>
    [DataContract(IsReference=true)]
    public class BankverbindungDebi: Bankverbindung // NOSONAR!
    {
        private static string[] columnListAlleSpalten;

        /// <summary><para> (Table) Zahlungsart </para><para> (DataDictionary) Zahlungsart des Debitors (ZahlungsartTyp) </para><para> (enum DomainObjectPropertyName) ZahlungsartDebiTyp </para></summary>
        public ZahlungsartDebiTyp ZahlungsartTyp
        {
            // The enum is stored as an int field, so any int read from the database is cast
            // without checking it against the values defined in ZahlungsartDebiTyp.
            get { return (ZahlungsartDebiTyp)zahlungsart; }
            set
            {
                // Assigning the current value returns early, so a record loaded from the database
                // is not marked dirty when the same payment method is set again.
                if (ZahlungsartTyp == value) { return ; }
                zahlungsart = (int)value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// This fixes the subledger to Debitor for every instance of this class.
        /// </summary>
        public override NebenbuecherTyp NebenbuecherTyp => NebenbuecherTyp.Debitoren;

        public override IDomainObject DeepCopy()
        {
            BankverbindungDebi result = DeepCopyMemberVariables();
            // TableProperties is rebuilt for the BankverbindungDebi table instead of being shared
            // with the source object.
            result.TableProperties = new DbTableProperties(DbTableType.BankverbindungDebi);
            result.IstStandardBankverbindung = IstStandardBankverbindung;
            return result;
        }

        public override void AssignZahlungsartFrom(Bankverbindung otherBankverbindung)
        {
            // Only another debtor connection can supply the payment method; any other
            // Bankverbindung type causes an ArgumentException that names that type.
            BankverbindungDebi otherBankverbindungDebi = otherBankverbindung as BankverbindungDebi;
            if (otherBankverbindungDebi == null)
            {
                throw new ArgumentException($"Cannot assign Zahlungsart. This is a debtor Bankverbindung, the specified Bankverbindung object has a different type: {otherBankverbindung.GetType()}");
            }
            // Going through the property keeps the same-value check, so copying an identical
            // payment method does not set IsDirty.
            ZahlungsartTyp = otherBankverbindungDebi.ZahlungsartTyp;
        }

        /// <summary>
        ///   Default constructor
        ///   Use when creating a new record that is not read from database.
        ///   Sets IsDirty=true
        /// </summary>
        /// <param name="columnList">String array of English column names for a specific view, or DbTableProperties.EnglishColumnNameList for a list of all fields in corresponding database table.</param>
        public BankverbindungDebi(string[] columnList): base(columnList)
        {
            // The validator and value provider are registered after the base constructor runs.
            // Validation in the base class therefore cannot use them, and the validator reads
            // values through this object.
            BankverbindungDebiDomainValidator validator                  = new BankverbindungDebiDomainValidator(this);
            BankverbindungDebiDomainValidatableValueProvider vvProvider = new BankverbindungDebiDomainValidatableValueProvider(this);
            ValidatableValueProviders.Add(vvProvider);
            Validators.Add(validator);
        }

        /// <summary>
        ///   Constructor. Use when reading one row from a data row.
        ///   Sets IsDirty=false
        /// </summary>
        /// <param name="columnList">String array of English column names for a specific view, or DbTableProperties.EnglishColumnNameList for a list of all fields in corresponding database table.</param>
        /// <param name="dataRow"></param>
        public BankverbindungDebi(string[] columnList,DataRow dataRow): base(columnList)
        {
            // Fields are read from the row before IsDirty is cleared, so the setters used while
            // reading cannot leave a freshly loaded record marked as changed.
            DomainObjectUtility.ReadFromDataRow(dataRow, this);
            IsDirty = false;
            BankverbindungDebiDomainValidator validator                  = new BankverbindungDebiDomainValidator(this);
            BankverbindungDebiDomainValidatableValueProvider vvProvider = new BankverbindungDebiDomainValidatableValueProvider(this);
            ValidatableValueProviders.Add(vvProvider);
            Validators.Add(validator);
        }

        /// <summary>
        ///   Constructor. Use when reading one row from a datareader.
        ///   Sets IsDirty=false
        /// </summary>
        /// <param name="columnList">String array of English column names for a specific view, or DbTableProperties.EnglishColumnNameList for a list of all fields in corresponding database table.</param>
        /// <param name="dataReader"></param>
        public BankverbindungDebi(string[] columnList,IDataReader dataReader): base(columnList)
        {
            DomainObjectUtility.ReadFromDataReader(dataReader, this);
            IsDirty = false;
            BankverbindungDebiDomainValidator validator                  = new BankverbindungDebiDomainValidator(this);
            BankverbindungDebiDomainValidatableValueProvider vvProvider = new BankverbindungDebiDomainValidatableValueProvider(this);
            ValidatableValueProviders.Add(vvProvider);
            Validators.Add(validator);
        }

         /// <summary>
        ///   Constructor. Use when reading one row from a data row.
        ///   Sets IsDirty=false
        /// </summary>
        /// <param name="columnMapping">mapping for the selected columns</param>
        /// <param name="dataRow"></param>
        public BankverbindungDebi(IDbColumnMapping columnMapping,DataRow dataRow): base(columnMapping.TargetColumnProvider.ColumnList)
        {
            // Only the columns in the mapping are read. The base class receives the mapping's
            // target column list, so the two must describe the same columns.
            DomainObjectUtility.ReadFromDataRow(dataRow, this, columnMapping);
            IsDirty = false;
            BankverbindungDebiDomainValidator validator                  = new BankverbindungDebiDomainValidator(this);
            BankverbindungDebiDomainValidatableValueProvider vvProvider = new BankverbindungDebiDomainValidatableValueProvider(this);
            ValidatableValueProviders.Add(vvProvider);
            Validators.Add(validator);
        }

        /// <summary>
        ///   Constructor. Use when reading one row from a datareader.
        ///   Sets IsDirty=false
        /// </summary>
        /// <param name="columnMapping">mapping for the selected columns</param>
        /// <param name="dataReader"></param>
        public BankverbindungDebi(IDbColumnMapping columnMapping,IDataReader dataReader): base(columnMapping.TargetColumnProvider.ColumnList)
        {
            DomainObjectUtility.ReadFromDataReader(dataReader, this, columnMapping);
            IsDirty = false;
            BankverbindungDebiDomainValidator validator                  = new BankverbindungDebiDomainValidator(this);
            BankverbindungDebiDomainValidatableValueProvider vvProvider = new BankverbindungDebiDomainValidatableValueProvider(this);
            ValidatableValueProviders.Add(vvProvider);
            Validators.Add(validator);
        }
        
        /// <summary> Default Constructor. Use when creating a new record that is not read from database. Sets IsDirty=true </summary>
        public BankverbindungDebi(): base(BankverbindungDebi.ColumnListAlleSpalten)
        {
            BankverbindungDebiDomainValidator validator = new BankverbindungDebiDomainValidator(this);
            BankverbindungDebiDomainValidatableValueProvider vvProvider = new BankverbindungDebiDomainValidatableValueProvider(this);
            ValidatableValueProviders.Add(vvProvider);
            Validators.Add(validator);
        }

        /// <summary> Constructor. Use when reading one row from a datareader. Sets IsDirty=false </summary>
        public BankverbindungDebi(IDataReader dataReader): base(BankverbindungDebi.ColumnListAlleSpalten)
        {
            DomainObjectUtility.ReadFromDataReader(dataReader, this);
            IsDirty = false;
            BankverbindungDebiDomainValidator validator = new BankverbindungDebiDomainValidator(this);
            BankverbindungDebiDomainValidatableValueProvider vvProvider = new BankverbindungDebiDomainValidatableValueProvider(this);
            ValidatableValueProviders.Add(vvProvider);
            Validators.Add(validator);
        }
        /// <summary> Constructor. Use when reading one row from a data row. Sets IsDirty=false  </summary>
        public BankverbindungDebi(DataRow dataRow): base(BankverbindungDebi.ColumnListAlleSpalten)
        {
            DomainObjectUtility.ReadFromDataRow(dataRow, this);
            IsDirty = false;
            BankverbindungDebiDomainValidator validator = new BankverbindungDebiDomainValidator(this);
            BankverbindungDebiDomainValidatableValueProvider vvProvider = new BankverbindungDebiDomainValidatableValueProvider(this);
            ValidatableValueProviders.Add(vvProvider);
            Validators.Add(validator);
        }
        private static string[] ColumnListAlleSpalten
        {
            get
            {
                // The list of all columns is read from the data dictionary only once and then
                // cached in a static field shared by every instance. Callers get the same array
                // each time, so changing its elements affects all later objects.
                if (columnListAlleSpalten == null)
                {
                    DbTableProperties dbTableProperties = new DbTableProperties(DbTableType.BankverbindungDebi);
                    RecordDataDictionary dataDictionary = new RecordDataDictionary(dbTableProperties);
                    columnListAlleSpalten               = dataDictionary.FieldNames;
                }
                return columnListAlleSpalten;
            }
        }
        /// <summary>
        /// The lock id joins pkID and bankverbindungID with the shared separator. For example, pkID
        /// 42 and bankverbindungID "D100" give "42", then the separator, then "D100". Other code
        /// that builds or parses these ids must use the same order and separator.
        /// </summary>
        public override string LockableObjectId => pkID.ToString() + Belvara.Components.Constants.LockableObjectId_Separator + bankverbindungID.ToString();
        public override LockableObjectType LockableObjectType => LockableObjectType.BankverbindungDebi;
        /// <summary>
        /// The value is stored, marked dirty and announced before it is validated. If validation
        /// then fails, ValidationException is thrown but the new value stays in place. Setting the
        /// same value returns early and raises no change notification.
        /// </summary>
        [DataMember] public string ESRTeilnehmerNummerKreditor { get{ return eSRTeilnehmerNummerKreditor; } set { if (eSRTeilnehmerNummerKreditor == value) { return ; } eSRTeilnehmerNummerKreditor = value; IsDirty = true; NotifyPropertyChanged("ESRTeilnehmerNummerKreditor"); if (ValidateOnSetValue) { if (GetValidatableValue("ESRTeilnehmerNummerKreditor") is {} validatableValue && validatableValue.Validate().IsValid == false) { throw new ValidationException(); } } } }
        
        
        private BankverbindungDebi DeepCopyMemberVariables()
        {
            // The parameterless constructor fills the column list with all columns and registers a
            // new validator and value provider. Because of this, the copy does not share
            // validation objects with the source.
            BankverbindungDebi copiedObject = new BankverbindungDebi();
            {
              // IstStandardBankverbindung and TableProperties are not copied here. DeepCopy sets
              // them after this method returns.
              copiedObject.RecordId = this.RecordId;
              copiedObject.pkID = this.pkID;
              // string.Copy gives the copy its own string instance for each text field; value-type
              // fields are assigned directly.
              copiedObject.bankverbindungID = string.Copy(this.bankverbindungID);
              copiedObject.zahlungsart = this.zahlungsart;
              copiedObject.bankId = string.Copy(this.bankId);
              copiedObject.kontoNummerBankPost = string.Copy(this.kontoNummerBankPost);
              copiedObject.kontoNummerIBAN = string.Copy(this.kontoNummerIBAN);
              copiedObject.eSRTeilnehmerNummerKreditor = string.Copy(this.eSRTeilnehmerNummerKreditor);
              copiedObject.reserved = this.reserved;
              copiedObject.lsvPlus = this.lsvPlus;
              copiedObject.reserve = this.reserve;
              copiedObject.stampdate = this.stampdate;
              copiedObject.stampid = string.Copy(this.stampid);
              copiedObject.revision = this.revision;
              copiedObject.revisionTimestampUTC = this.revisionTimestampUTC;
              copiedObject.revisionInfoID = this.revisionInfoID;
            }
          return copiedObject;
        }
        private class BankverbindungDebiDomainValidatableValueProvider : IValidatableValueProvider
        {
            #region Constructors
            public BankverbindungDebiDomainValidatableValueProvider(BankverbindungDebi bankverbindungDebi)
            {
                BankverbindungDebi = bankverbindungDebi;
            }
            #endregion
            #region Properties
            public BankverbindungDebi BankverbindungDebi { get; }
            #endregion
            #region Methods
            public IValidatableValue GetValidatableValue(String propertyName)
            {
                object                    value;
                List<IValidationRule>     validationRules;
                
                switch (propertyName)
                {
                  case "PkID"://Database Table: "BankverbindungDebi", Name: "PkID", DB Column Name: "pkID", DB Column Type: "int", DataDictionary: "Primärschlüssel für die Tabelle. Wird für Fremdschlüssel-Beziehungen benötigt.", Pos: "0"
                  {
                    validationRules = new List<IValidationRule>() { new MinMaxValidationRule(System.Convert.ToInt32(Constants.MinimumPkID), System.Convert.ToInt32(Constants.MaximumPkID)) };
                    value           = BankverbindungDebi.PkID;
                    break;
                  }
                  case "BankverbindungID"://Database Table: "Bankverbindung", Name: "BankverbindungID", DB Column Name: "bankverbindungID", DB Column Type: "varchar(13)", DataDictionary: "Primärschlüssel-Wert (z. B. Konto-Nr.) aus anderer Tabelle (z. B. Debitor.DebitorID).", Pos: "2"
                  {
                    // A null string is rejected by listing null as the only invalid value. An
                    // empty string is still accepted because the minimum length is 0, and the
                    // maximum of 13 matches the varchar(13) column.
                    validationRules = new List<IValidationRule>() { new ValidValuesValidationRule(new List<string>() { null }, ValidValuesValidationType.NotValid), new StringLengthValidationRule(0, 13), new WhitespaceValidationRule() };
                    value           = BankverbindungDebi.BankverbindungID;
                    break;
                  }
                  case "BankId"://Database Table: "Bankverbindung", Name: "BankId", DB Column Name: "bankId", DB Column Type: "varchar(10)", DataDictionary: "Bankcode / Bankleitzahl beim Bankinstitut.", Pos: "4", Year: "1990_a"
                  {
                    // The length bounds come from shared constants rather than the column width of
                    // varchar(10), so changing those constants changes which bank codes are
                    // accepted here.
                    validationRules = new List<IValidationRule>() { new ValidValuesValidationRule(new List<string>() { null }, ValidValuesValidationType.NotValid), new StringLengthValidationRule(Constants.MinimumLengthBankId, Constants.MaximumLengthBankId), new WhitespaceValidationRule() };
                    value           = BankverbindungDebi.BankId;
                    break;
                  }
                  case "KontoNummerBankPost"://Database Table: "Bankverbindung", Name: "KontoNummerBankPost", DB Column Name: "kontoNummerBankPost", DB Column Type: "varchar(25)", DataDictionary: "Bankkontonummer beim Bankinstitut", Pos: "5"
                  {
                    validationRules = new List<IValidationRule>() { new ValidValuesValidationRule(new List<string>() { null }, ValidValuesValidationType.NotValid), new StringLengthValidationRule(0, 25), new WhitespaceValidationRule() };
                    value           = BankverbindungDebi.KontoNummerBankPost;
                    break;
                  }
                  case "KontoNummerIBAN"://Database Table: "Bankverbindung", Name: "KontoNummerIBAN", DB Column Name: "kontoNummerIBAN", DB Column Type: "varchar(35)", DataDictionary: "IBAN-Kontonummer", Pos: "6"
                  {
                    validationRules = new List<IValidationRule>() { new ValidValuesValidationRule(new List<string>() { null }, ValidValuesValidationType.NotValid), new StringLengthValidationRule(0, 35), new WhitespaceValidationRule() };
                    value           = BankverbindungDebi.KontoNummerIBAN;
                    break;
                  }
                  case "ESRTeilnehmerNummerKreditor"://Database Table: "BankverbindungDebi", Name: "ESRTeilnehmerNummerKreditor", DB Column Name: "ESRTeilnehmerNummerKreditor", DB Column Type: "varchar(17)", DataDictionary: "ESR-Zahlungsereignis Teilnehmernummer", Pos: "7", Year: "1997"
                  {
                    validationRules = new List<IValidationRule>() { new ValidValuesValidationRule(new List<string>() { null }, ValidValuesValidationType.NotValid), new StringLengthValidationRule(0, 17), new WhitespaceValidationRule() };
                    value           = BankverbindungDebi.ESRTeilnehmerNummerKreditor;
                    break;
                  }
                  case "Stampdate"://Database Table: "Record", Name: "Stampdate", DB Column Name: "stampdate", DB Column Type: "datetime2", DataDictionary: "Datum und Zeit der letzten Änderung des Datensatzes.", Pos: "11"
                  {
                    // The bounds come from the shared date constants, so a Stampdate outside them
                    // fails validation even though datetime2 can store it.
                    validationRules = new List<IValidationRule>() { new MinMaxValidationRule(Belvara.Components.Constants.MinimumValueDateTime, Belvara.Components.Constants.MaximumValueDateTime) };
                    value           = BankverbindungDebi.Stampdate;
                    break;
                  }
                  case "Revision"://Database Table: "Record", Name: "Revision", DB Column Name: "revision", DB Column Type: "int", DataDictionary: "Wird für die Versionskontrolle verwendet (Optimistic Versioning).", Pos: "13"
                  {
                    // These bounds cover the whole Int32 range, so this rule never rejects a
                    // value; it only gives Revision an entry in the validation results.
                    validationRules = new List<IValidationRule>() { new MinMaxValidationRule(Int32.MinValue, Int32.MaxValue) };
                    value           = BankverbindungDebi.Revision;
                    break;
                  }
                  case "RevisionTimestampUTC"://Database Table: "Record", Name: "RevisionTimestampUTC", DB Column Name: "revisionTimestampUTC", DB Column Type: "datetime2", DataDictionary: "Zeitstempel der letzten Revision", Pos: "14"
                  {
                    validationRules = new List<IValidationRule>() { new MinMaxValidationRule(Belvara.Components.Constants.MinimumValueDateTime, Belvara.Components.Constants.MaximumValueDateTime) };
                    value           = BankverbindungDebi.RevisionTimestampUTC;
                    break;
                  }
                  case "RevisionInfoID"://Database Table: "Record", Name: "RevisionInfoID", DB Column Name: "revisionInfoID", DB Column Type: "int", DataDictionary: "Betriebssystembenutzer", Pos: "15"
                  {
                    validationRules = new List<IValidationRule>() { new MinMaxValidationRule(Int32.MinValue, Int32.MaxValue) };
                    value           = BankverbindungDebi.RevisionInfoID;
                    break;
                  }
                  // Returning null here makes ESRTeilnehmerNummerKreditor's setter skip its check
                  // and makes the domain validator throw, so a name with no case is treated as not
                  // validatable.
                  default:
                  {
                    return null;
                  }
                }
                return new ValidatableValue(value, validationRules, propertyName);
            }
            #endregion
        }
        private class BankverbindungDebiDomainValidator: IValidator
        {
            private IValidatableValueProvider validatableValueProvider;
            private List<string> _validatorPropertyNames;
            #region Constructors
            public BankverbindungDebiDomainValidator(IValidatableValueProvider validatableValueProvider)
            {
                this.validatableValueProvider = validatableValueProvider;
            }
            #endregion
            #region Properties
            /// <summary>
            /// The list is built once per validator on first access and then reused for every later
            /// call to Validate.
            /// </summary>
            private List<string> ValidatorPropertyNames
            {
                get
                {
                    if (this._validatorPropertyNames != null) { return this._validatorPropertyNames; }
                    this._validatorPropertyNames = GetValidatorPropertyNames();
                    return this._validatorPropertyNames;
                }
            }
            #endregion
            #region Methods
            private List<string> GetValidatorPropertyNames()
            {
              // The order here sets the order of the results and decides which error stops
              // validation first. Each name must match a case label in the provider exactly,
              // including case.
              return new List<string>() { "PkID", "BankverbindungID", "BankId", "KontoNummerBankPost", "KontoNummerIBAN", "ESRTeilnehmerNummerKreditor", "Stampdate", "Revision", "RevisionTimestampUTC", "RevisionInfoID" };
            }
            /// <summary>
            /// This is an iterator, so nothing is validated until the caller enumerates the result,
            /// and each enumeration validates again from the first property.
            /// </summary>
            public IEnumerable<IValidationResult> Validate(IValidatable validatable)
            {
              IValidatableValue     validatableValue;
              IValidationResult     validationResult;
              foreach (string propertyName in ValidatorPropertyNames)
              {
                validatableValue = validatableValueProvider.GetValidatableValue(propertyName);
                // Every name in ValidatorPropertyNames must have a matching case in
                // GetValidatableValue; a name that falls to the default branch makes validation
                // throw instead of being skipped.
                if (validatableValue is null)
                {
                  throw new ValidationException();
                }
                validationResult = validatableValue.Validate();
                // When StopValidatingAfterFirstError is set, the loop ends at the first invalid
                // value once that failing result is yielded, so callers see the results that
                // passed before it followed by the first failure.
                if (validationResult.IsValid == false && validatable.StopValidatingAfterFirstError)
                {
                  yield return validationResult;
                  break;
                }
                yield return validationResult;
              }
            }
            #endregion
        }
    }
}
#pragma warning restore 1591
