using Belvara.Components;
using Belvara.Components.Configuration.Mandate;
using System;

namespace Belvara.DAL.DbAccess
{
    /// <summary>Outcome of opening a database session for a mandate.</summary>
    public enum OpenSessionResult
    {
        OpenSessionSuccessful,
        OpenSessionFailed,
    }

    /// <summary>
    /// Access to the database of one mandate. The session itself (connection, transactions) is
    /// opened by the SQL Server data access.
    /// </summary>
    public class DbAccess : IDisposable
    {
        public DbAccess(MandateConfiguration mandateConfiguration)
        {
            MandateConfiguration = mandateConfiguration;
        }

        public MandateConfiguration MandateConfiguration { get; private set; }

        public DbmsType DbmsType
        {
            get { return MandateConfiguration.DbmsType; }
        }

        public virtual OpenSessionResult TryOpenSessionIfNotOpen()
        {
            throw new NotSupportedException("No database session: the SQL Server data access is not part of this build.");
        }

        public virtual void Dispose()
        {
        }
    }

    public static class DbAccessFactory
    {
        public static DbAccess CreateDbAccess(MandateConfiguration mandateConfiguration)
        {
            return new DbAccess(mandateConfiguration);
        }
    }
}
