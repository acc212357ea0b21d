using Belvara.Components.Configuration.Mandate;
using Belvara.DAL.DbAccess;
using System;

namespace Belvara.Business.Transaction
{
    /// <summary>A unit of business work that is executed as a whole.</summary>
    public interface IBusinessTransaction
    {
        TransactionContext TransactionContext { get; }

        void Execute();
    }

    /// <summary>What a transaction and its child transactions share: the database session and the protocol.</summary>
    public class TransactionContext
    {
        public TransactionContext(DbAccess dbAccess, ProtocolComposer protocolComposer)
        {
            DbAccess = dbAccess;
            ProtocolComposer = protocolComposer;
        }

        public DbAccess DbAccess { get; private set; }

        public ProtocolComposer ProtocolComposer { get; private set; }
    }

    /// <summary>Thrown when a transaction is aborted; its message is the reason.</summary>
    public class BusinessTransactionAbortedException : Exception
    {
        public BusinessTransactionAbortedException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Base of the business transactions. A top-level transaction opens its own session on the
    /// mandate and runs in one database transaction (Begin ... Commit); a child transaction runs
    /// on its parent's session and protocol, so its writes commit or roll back with the parent's.
    /// </summary>
    public abstract class AbstractBusinessTransaction : IBusinessTransaction, IDisposable
    {
        private readonly bool eigeneSitzung;

        protected AbstractBusinessTransaction()
        {
        }

        protected AbstractBusinessTransaction(MandateConfiguration mandateConfiguration)
        {
            TransactionContext = new TransactionContext(DbAccessFactory.CreateDbAccess(mandateConfiguration), new ProtocolComposer());
            eigeneSitzung = true;
        }

        protected AbstractBusinessTransaction(IBusinessTransaction parentTransaction, DbAccess dbAccess)
        {
            ParentTransaction = parentTransaction;
            TransactionContext = new TransactionContext(dbAccess, parentTransaction.TransactionContext.ProtocolComposer);
        }

        public TransactionContext TransactionContext { get; private set; }

        public IBusinessTransaction ParentTransaction { get; private set; }

        public abstract void Execute();

        /// <summary>Starts the database transaction; a child joins its parent's.</summary>
        protected void Begin()
        {
            if (ParentTransaction == null)
            {
                TransactionContext.DbAccess.BeginTransaction();
            }
        }

        /// <summary>Commits the database transaction; a child leaves that to its parent.</summary>
        protected void Commit()
        {
            if (ParentTransaction == null)
            {
                TransactionContext.DbAccess.CommitTransaction();
            }
        }

        /// <summary>Records the reason as an error, rolls back what was written and throws BusinessTransactionAbortedException.</summary>
        protected void AbortAndThrow(string message)
        {
            BusinessTransactionHelper.ProtocolAddProtocolItem(TransactionContext.ProtocolComposer, message, ProtocolLevel.Fehler);
            TransactionContext.DbAccess.RollbackTransaction();
            throw new BusinessTransactionAbortedException(message);
        }

        protected void ExecuteChildTransaction(IBusinessTransaction childTransaction)
        {
            childTransaction.Execute();
        }

        public virtual void Dispose()
        {
            if (eigeneSitzung)
            {
                TransactionContext.DbAccess.Dispose();
            }
        }
    }
}
