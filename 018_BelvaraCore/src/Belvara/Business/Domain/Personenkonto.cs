/*
 * Models the personal accounts of the subledgers. The abstract base carries the master data, the
 * link to the general-ledger collective account and the denormalized totals. The debtor and
 * creditor subclasses each add their own list of bank connections, and the debtor adds dunning
 * flags. Both subclasses lock with the same lock type and use PkID as the lock key, so a debtor
 * and a creditor with the same PkID produce the same lock.
 */
using Belvara.Components;
using Belvara.Components.Database;
using System;
using System.Collections.Generic;

namespace Belvara.Business.Domain
{
    /// <summary>
    /// A personal account (debtor or creditor) with its master data and the totals kept
    /// denormalized on it (counts, turnover and balances of its bookings and open items).
    /// </summary>
    public abstract partial class Personenkonto : AbstractDatabaseDomainObject
    {
        /// <summary>
        /// Every string field starts empty rather than null, and the base gets an empty column
        /// list. The parameterless constructors of the debtor and creditor classes run this
        /// constructor first.
        /// </summary>
        protected Personenkonto() : base(new string[0])
        {
            AdresseID = string.Empty;
            Kurzname = string.Empty;
            Bezeichnung = string.Empty;
            BezeichnungObsolet = string.Empty;
            Kontaktperson = string.Empty;
            TelefonKontaktperson = string.Empty;
            UnsereKundennummer = string.Empty;
            UmsatzsteuerIdentifikation = string.Empty;
            Code = string.Empty;
            KontoID = string.Empty;
            InterneBankID = string.Empty;
            EBPPNummer = string.Empty;
        }

        public int PkID { get; set; }
        public NebenbuecherTyp NebenbuecherTyp { get; set; }
        public string AdresseID { get; set; }
        public string Kurzname { get; set; }
        public string Bezeichnung { get; set; }
        public string BezeichnungObsolet { get; set; }
        public string Kontaktperson { get; set; }
        public string TelefonKontaktperson { get; set; }
        public string UnsereKundennummer { get; set; }
        public string UmsatzsteuerIdentifikation { get; set; }
        public string Code { get; set; }

        /// <summary>The collective account in the general ledger.</summary>
        public string KontoID { get; set; }
        /// <summary>
        /// This holds the loaded account object for the collective account. Setting it does not
        /// change KontoID, and setting KontoID does not change it.
        /// </summary>
        public Konto FibuKonto { get; set; }

        /// <summary>True when the collective account lies on the credit side.</summary>
        public bool KontoIsHaben { get; set; }

        /// <summary>True when the account has a foreign currency.</summary>
        public bool HasCurrency { get; set; }
        public bool IstFremdwaehrungsPK { get; set; }
        public int ZahlungsbedingungID { get; set; }
        public string InterneBankID { get; set; }
        public decimal BudgetierterUmsatz { get; set; }
        public decimal Kreditlimite { get; set; }
        public int RechnungsartTyp { get; set; }
        public bool IstInaktiv { get; set; }
        public bool IstEinmalPersonenkonto { get; set; }
        public string EBPPNummer { get; set; }

        /// <summary>
        /// The counts are short values, so each can hold at most 32767.
        /// </summary>
        public short AnzahlOffenePosten { get; set; }
        public short AnzahlSollBuchungen { get; set; }
        public short AnzahlHabenBuchungen { get; set; }
        public decimal UmsatzAktuellesJahrLeitwaehrung { get; set; }
        public decimal TotalSollBuchungenLeitwaehrung { get; set; }
        public decimal TotalHabenBuchungenLeitwaehrung { get; set; }
        public decimal TotalSollBuchungenFremdwaehrung { get; set; }
        public decimal TotalHabenBuchungenFremdwaehrung { get; set; }
        public decimal SaldoVortragLeitwaehrung { get; set; }
        public decimal SaldoVortragFremdwaehrung { get; set; }
        public DateTime TimestampDatumZeitUTC { get; set; }

        /// <summary>
        /// PkID is written as decimal text, so 1042 gives "1042". Debtors and creditors also report
        /// the same lock type, so an equal number means an equal lock.
        /// </summary>
        public override string LockableObjectId => PkID.ToString();

        public override LockableObjectType LockableObjectType => LockableObjectType.Personenkonto;
    }

    /// <summary>A debtor (customer) account with its bank connections and dunning flags.</summary>
    public class PersonenkontoDebi : Personenkonto
    {
        public PersonenkontoDebi()
        {
            // The list starts empty, never null, so bank connections can be added right away. The
            // setter can still replace the whole list.
            Bankverbindungen = new List<BankverbindungDebi>();
        }

        public List<BankverbindungDebi> Bankverbindungen { get; set; }
        public bool IstKeineMahngebuehr { get; set; }
        public bool IstKeineMahnungen { get; set; }
        public bool IstMahnungPerEMail { get; set; }
    }

    /// <summary>A creditor (supplier) account with its bank connections.</summary>
    public class PersonenkontoKredi : Personenkonto
    {
        public PersonenkontoKredi()
        {
            // The list starts empty, never null, and the setter can replace it.
            Bankverbindungen = new List<BankverbindungKredi>();
        }

        public List<BankverbindungKredi> Bankverbindungen { get; set; }
    }
}
