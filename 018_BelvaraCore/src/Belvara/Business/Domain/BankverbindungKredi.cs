/*
 * Specializes the bank connection for the creditor side. It builds its column list once from the
 * data dictionary of the creditor bank table, reads the int payment type as ZahlungsartKrediTyp
 * and exposes the ESR participant number. For locking it identifies itself by account and
 * connection ID.
 */
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.DataModel.DataDictionary;
using System;
using System.Data;

namespace Belvara.Business.Domain
{
    /// <summary>A creditor's bank connection; it carries the creditor's ESR participant number.</summary>
    public class BankverbindungKredi : Bankverbindung
    {
        /// <summary>
        /// Filled on first use of ColumnListAlleSpalten and then shared by all instances made with
        /// the parameterless constructor.
        /// </summary>
        private static string[] columnListAlleSpalten;

        public BankverbindungKredi() : base(ColumnListAlleSpalten)
        {
        }

        public BankverbindungKredi(string[] columnList, DataRow dataRow) : base(columnList)
        {
            DomainObjectUtility.ReadFromDataRow(dataRow, this);
            // Clearing IsDirty after the fill makes a freshly read connection count as unchanged,
            // whatever the fill set.
            IsDirty = false;
        }

        private static string[] ColumnListAlleSpalten
        {
            get
            {
                if (columnListAlleSpalten == null)
                {
                    columnListAlleSpalten = new RecordDataDictionary(new DbTableProperties(DbTableType.BankverbindungKredi)).FieldNames;
                }
                return columnListAlleSpalten;
            }
        }

        public ZahlungsartKrediTyp ZahlungsartTyp
        {
            get { return (ZahlungsartKrediTyp)zahlungsart; }
            set { if (ZahlungsartTyp != value) { zahlungsart = (int)value; IsDirty = true; } }
        }

        public string ESRTeilnehmerNummerKreditor
        {
            get { return eSRTeilnehmerNummerKreditor; }
            set { if (eSRTeilnehmerNummerKreditor != value) { eSRTeilnehmerNummerKreditor = value; IsDirty = true; } }
        }

        public override NebenbuecherTyp NebenbuecherTyp => NebenbuecherTyp.Kreditoren;

        /// <summary>
        /// For pkID 42 and bankverbindungID "B1" this gives "42", then the separator, then "B1".
        /// </summary>
        public override string LockableObjectId => pkID.ToString() + Constants.LockableObjectId_Separator + bankverbindungID;

        public override LockableObjectType LockableObjectType => LockableObjectType.BankverbindungKredi;

        public override IDomainObject DeepCopy()
        {
            var result = (BankverbindungKredi)MemberwiseClone();
            // MemberwiseClone copies every field, so the copy is given its own DbTableProperties
            // instead of sharing the one of the source.
            result.TableProperties = new DbTableProperties(DbTableType.BankverbindungKredi);
            return result;
        }

        public override void AssignZahlungsartFrom(Bankverbindung otherBankverbindung)
        {
            // Only a creditor connection can supply its payment type; a debtor connection raises
            // ArgumentException, and an equal payment type leaves IsDirty unchanged.
            var otherBankverbindungKredi = otherBankverbindung as BankverbindungKredi;
            if (otherBankverbindungKredi == null)
            {
                throw new ArgumentException($"Cannot assign Zahlungsart. This is a creditor Bankverbindung, the specified Bankverbindung object has a different type: {otherBankverbindung.GetType()}");
            }
            ZahlungsartTyp = otherBankverbindungKredi.ZahlungsartTyp;
        }
    }
}
