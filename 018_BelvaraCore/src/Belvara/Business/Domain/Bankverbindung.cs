/*
 * Holds one bank connection row of a personal account, shared by the debtor and creditor sides.
 * Each stored column has a protected field with a neutral start value, and subclasses pass their
 * column list to the base constructor and read the int payment type as their own enum. Values
 * reach the fields in two ways: through typed properties, which mark the object dirty only on a
 * real change, and through the column-name indexer, whose setter marks it dirty on every write.
 * Columns without a typed property here, such as stampid or lsvPlus, are reached only through the
 * indexer or subclasses.
 */
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Utility;
using System;

namespace Belvara.Business.Domain
{
    /// <summary>
    /// A bank connection of a personal account. The fields hold the stored columns of the
    /// bank connection tables (see RecordDataDictionary); the subclasses add the payment type of
    /// their side.
    /// </summary>
    public abstract class Bankverbindung : AbstractDatabaseDomainObject, IRevisionable
    {
        protected int pkID;
        /// <summary>
        /// Strings start empty and dates and revision values start at the Constants markers, so a
        /// new connection has no null fields before it is filled.
        /// </summary>
        protected string bankverbindungID = string.Empty;
        /// <summary>
        /// The payment type is kept as a plain int; BankverbindungKredi reads it as
        /// ZahlungsartKrediTyp.
        /// </summary>
        protected int zahlungsart;
        protected string bankId = string.Empty;
        protected string kontoNummerBankPost = string.Empty;
        protected string kontoNummerIBAN = string.Empty;
        protected string eSRTeilnehmerNummerKreditor = string.Empty;
        protected int reserved;
        protected bool lsvPlus;
        protected int reserve;
        protected DateTime stampdate = Constants.MinimumDateTime;
        protected string stampid = string.Empty;
        protected int revision = Constants.NullRevision;
        protected DateTime revisionTimestampUTC = Constants.NullDateTime;
        protected int revisionInfoID = Constants.NullRevisionInfoID;

        /// <summary>
        /// columnList is passed on to the base object; BankverbindungKredi passes every column of
        /// its table.
        /// </summary>
        protected Bankverbindung(string[] columnList) : base(columnList)
        {
        }

        public abstract NebenbuecherTyp NebenbuecherTyp { get; }

        public abstract IDomainObject DeepCopy();

        /// <summary>Takes the payment type from another bank connection of the same side.</summary>
        public abstract void AssignZahlungsartFrom(Bankverbindung otherBankverbindung);

        /// <summary>The personal account's standard bank connection; not a stored column.</summary>
        public bool IstStandardBankverbindung { get; set; }

        /// <summary>
        /// Each typed setter compares first, so assigning the current value, for example PkID = 7
        /// on an account that already has 7, leaves IsDirty as it was.
        /// </summary>
        public int PkID { get { return pkID; } set { if (pkID != value) { pkID = value; IsDirty = true; } } }
        public string BankverbindungID { get { return bankverbindungID; } set { if (bankverbindungID != value) { bankverbindungID = value; IsDirty = true; } } }
        public string BankId { get { return bankId; } set { if (bankId != value) { bankId = value; IsDirty = true; } } }
        public string KontoNummerBankPost { get { return kontoNummerBankPost; } set { if (kontoNummerBankPost != value) { kontoNummerBankPost = value; IsDirty = true; } } }
        public string KontoNummerIBAN { get { return kontoNummerIBAN; } set { if (kontoNummerIBAN != value) { kontoNummerIBAN = value; IsDirty = true; } } }
        public DateTime Stampdate { get { return stampdate; } set { if (stampdate != value) { stampdate = value; IsDirty = true; } } }
        public int Revision { get { return revision; } set { if (revision != value) { revision = value; IsDirty = true; } } }
        public DateTime RevisionTimestampUTC { get { return revisionTimestampUTC; } set { if (revisionTimestampUTC != value) { revisionTimestampUTC = value; IsDirty = true; } } }
        public int RevisionInfoID { get { return revisionInfoID; } set { if (revisionInfoID != value) { revisionInfoID = value; IsDirty = true; } } }

        /// <summary>Stored columns by name; a write marks the object dirty.</summary>
        public override object this[string columnName]
        {
            get
            {
                // Names must match the stored column names exactly and case-sensitively, including
                // the capital E of ESRTeilnehmerNummerKreditor; an unknown name is handed to
                // ExceptionUtility.ThrowUnknownColumnName.
                switch (columnName)
                {
                    case "pkID": return pkID;
                    case "bankverbindungID": return bankverbindungID;
                    case "zahlungsart": return zahlungsart;
                    case "bankId": return bankId;
                    case "kontoNummerBankPost": return kontoNummerBankPost;
                    case "kontoNummerIBAN": return kontoNummerIBAN;
                    case "ESRTeilnehmerNummerKreditor": return eSRTeilnehmerNummerKreditor;
                    case "reserved": return reserved;
                    case "lsvPlus": return lsvPlus;
                    case "reserve": return reserve;
                    case "stampdate": return stampdate;
                    case "stampid": return stampid;
                    case "revision": return revision;
                    case "revisionTimestampUTC": return revisionTimestampUTC;
                    case "revisionInfoID": return revisionInfoID;
                    default:
                        ExceptionUtility.ThrowUnknownColumnName(columnName, this, GetType(), "Item");
                        return null;
                }
            }
            set
            {
                switch (columnName)
                {
                    // Integer and boolean columns go through Convert, so a boxed long or short
                    // from a data row is accepted; string and date columns are cast and must
                    // already have that type.
                    case "pkID": pkID = Convert.ToInt32(value); break;
                    case "bankverbindungID": bankverbindungID = (string)value; break;
                    case "zahlungsart": zahlungsart = Convert.ToInt32(value); break;
                    case "bankId": bankId = (string)value; break;
                    case "kontoNummerBankPost": kontoNummerBankPost = (string)value; break;
                    case "kontoNummerIBAN": kontoNummerIBAN = (string)value; break;
                    case "ESRTeilnehmerNummerKreditor": eSRTeilnehmerNummerKreditor = (string)value; break;
                    case "reserved": reserved = Convert.ToInt32(value); break;
                    case "lsvPlus": lsvPlus = Convert.ToBoolean(value); break;
                    case "reserve": reserve = Convert.ToInt32(value); break;
                    case "stampdate": stampdate = (DateTime)value; break;
                    case "stampid": stampid = (string)value; break;
                    case "revision": revision = Convert.ToInt32(value); break;
                    case "revisionTimestampUTC": revisionTimestampUTC = (DateTime)value; break;
                    case "revisionInfoID": revisionInfoID = Convert.ToInt32(value); break;
                    default:
                        ExceptionUtility.ThrowUnknownColumnName(columnName, this, GetType(), "Item");
                        break;
                }
                // Unlike the typed properties, every indexer write marks the object dirty, even
                // when the value is unchanged.
                IsDirty = true;
            }
        }
    }
}
