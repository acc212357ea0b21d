using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Configuration;
using Belvara.Components.Configuration.Mandate;
using Belvara.Components.Database;
using Belvara.DAL.Database.SqlGenerator;
using Belvara.DAL.SqlGenerator;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;

namespace Belvara.DAL.DbAccess
{
    /// <summary>Outcome of opening a database session for a mandate.</summary>
    public enum OpenSessionResult
    {
        OpenSessionSuccessful,
        OpenSessionFailed,
    }

    /// <summary>
    /// A session on the database of one mandate: its SQL Server connection (System.Data.SqlClient,
    /// opened on first use), the open transaction, and the SQL dialect. Domain objects read in a
    /// transaction can be registered; their changes are written when the transaction commits.
    /// </summary>
    public class DbAccess : IDbAccess, IDisposable
    {
        private SqlConnection connection;
        private ISqlGenerator sqlGenerator;
        private readonly List<AbstractDatabaseDomainObject> registrierteObjekte = new List<AbstractDatabaseDomainObject>();

        public DbAccess(MandateConfiguration mandateConfiguration)
        {
            MandateConfiguration = mandateConfiguration;
        }

        public MandateConfiguration MandateConfiguration { get; private set; }

        public DbmsType DbmsType
        {
            get { return MandateConfiguration.DbmsType; }
        }

        public DalType DalType
        {
            get { return DalType.Sql; }
        }

        public ISqlGenerator SqlGenerator
        {
            get { return sqlGenerator ?? (sqlGenerator = new DatabaseSqlGeneratorFactory().CreateSqlGenerator(this)); }
        }

        /// <summary>The session's connection, opened if it is not open yet.</summary>
        public DbConnection DbConnection
        {
            get
            {
                if (connection == null)
                {
                    connection = new SqlConnection(MandateConfiguration.ConnectionString);
                }
                if (connection.State != System.Data.ConnectionState.Open)
                {
                    connection.Open();
                }
                return connection;
            }
        }

        /// <summary>The open transaction, or null.</summary>
        public DbTransaction DbTransaction { get; private set; }

        public virtual OpenSessionResult TryOpenSessionIfNotOpen()
        {
            try
            {
                return DbConnection.State == System.Data.ConnectionState.Open ? OpenSessionResult.OpenSessionSuccessful : OpenSessionResult.OpenSessionFailed;
            }
            catch (SqlException exception)
            {
                DravaLio.DravaLio.GetLogger(GetType()).Warn("Opening the mandate database failed.", exception);
                return OpenSessionResult.OpenSessionFailed;
            }
        }

        public void BeginTransaction()
        {
            DbTransaction = DbConnection.BeginTransaction();
        }

        /// <summary>Writes the changed registered objects, then commits.</summary>
        public void CommitTransaction()
        {
            var writer = DalObjectFactory.CreateDatabaseDomainObjectWriter(this);
            foreach (var domainObject in registrierteObjekte)
            {
                if (domainObject.IsDirty)
                {
                    writer.Update(domainObject, domainObject.TableProperties);
                }
            }
            registrierteObjekte.Clear();
            DbTransaction.Commit();
            DbTransaction = null;
        }

        public void RollbackTransaction()
        {
            registrierteObjekte.Clear();
            if (DbTransaction != null)
            {
                DbTransaction.Rollback();
                DbTransaction = null;
            }
        }

        /// <summary>Takes the exclusive lock of the type, a row of the table DatabaseLock; false when another session holds it.</summary>
        public bool TryGetExclusiveLock(ExclusiveLockType exclusiveLockType)
        {
            try
            {
                Database.DatabaseObjectFactory.Execute(this, "insert into DatabaseLock (m_LockType) values (@LockType)", "@LockType", (int)exclusiveLockType);
                return true;
            }
            catch (SqlException exception) when (exception.Number == 2627)
            {
                return false;
            }
        }

        public void ReleaseExclusiveLock(ExclusiveLockType exclusiveLockType)
        {
            Database.DatabaseObjectFactory.Execute(this, "delete from DatabaseLock where m_LockType = @LockType", "@LockType", (int)exclusiveLockType);
        }

        /// <summary>The mandate databases are created with the current schema (sql/Mandant.sql), so there is nothing to update.</summary>
        public DatabaseVersionUpdateResult TryUpdateDatabaseVersion()
        {
            return DatabaseVersionUpdateResult.Aktuell;
        }

        /// <summary>Registers an object read in the open transaction, so that its changes are written on commit.</summary>
        public void RegisterForUpdate(AbstractDatabaseDomainObject domainObject)
        {
            registrierteObjekte.Add(domainObject);
        }

        /// <summary>
        /// The session of the previous fiscal year's mandate, named by the setting
        /// VorjahresMandantVerzeichnis; null when there is none or its database cannot be opened.
        /// </summary>
        public DbAccess CreateDbAccessVorjahresMandant(Einstellungen einstellungen)
        {
            if (einstellungen == null || string.IsNullOrEmpty(einstellungen.VorjahresMandantVerzeichnis))
            {
                return null;
            }
            var vorjahresKonfiguration = ConfigurationFactoryRegistry.ConfigurationFactory.TryCreateMandateConfiguration(einstellungen.VorjahresMandantVerzeichnis);
            if (vorjahresKonfiguration == null)
            {
                return null;
            }
            var vorjahresDbAccess = new DbAccess(vorjahresKonfiguration);
            if (vorjahresDbAccess.TryOpenSessionIfNotOpen() != OpenSessionResult.OpenSessionSuccessful)
            {
                vorjahresDbAccess.Dispose();
                return null;
            }
            return vorjahresDbAccess;
        }

        public virtual void Dispose()
        {
            if (DbTransaction != null)
            {
                RollbackTransaction();
            }
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }
    }

    public static class DbAccessFactory
    {
        public static DbAccess CreateDbAccess(MandateConfiguration mandateConfiguration)
        {
            return new DbAccess(mandateConfiguration);
        }

        /// <summary>The session on the mandate in the folder, or null when the folder holds no mandate configuration.</summary>
        public static DbAccess TryCreateDbAccess(string mandatePath)
        {
            var mandateConfiguration = ConfigurationFactoryRegistry.ConfigurationFactory.TryCreateMandateConfiguration(mandatePath);
            return mandateConfiguration == null ? null : new DbAccess(mandateConfiguration);
        }

        /// <summary>
        /// True when the mandate in the folder has a configuration and its server holds the named
        /// database (the server refuses a login to a database it does not have).
        /// </summary>
        public static bool CheckIfExists(string mandatePath, string databaseName)
        {
            var mandateConfiguration = ConfigurationFactoryRegistry.ConfigurationFactory.TryCreateMandateConfiguration(mandatePath);
            if (mandateConfiguration == null)
            {
                return false;
            }
            var builder = new SqlConnectionStringBuilder(mandateConfiguration.ConnectionString) { InitialCatalog = databaseName, ConnectRetryCount = 0 };
            try
            {
                using (var connection = new SqlConnection(builder.ConnectionString))
                {
                    connection.Open();
                    return true;
                }
            }
            catch (SqlException)
            {
                return false;
            }
        }
    }
}
