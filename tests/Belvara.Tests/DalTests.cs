/*
 * Tests the data access helpers: how SQL Server exceptions are classified and turned into
 * cancellations, which SQL generator each database system gets, and the self-check service.
 * SqlException instances are built by reflection, since the client library offers no public way to
 * create them. The self-check tests replace the mandate probe and the event log writer with small
 * fakes whose behaviour each step switches. One service instance is therefore run through success,
 * a failed session, a configuration error, an unexpected error and a failing event log in turn.
 */
using Belvara.Components;
using Belvara.Components.Configuration.Mandate;
using Belvara.Components.Exception;
using Belvara.DAL.Database.SqlGenerator;
using Belvara.DAL.Database.SqlGenerator.SqlClient;
using Belvara.DAL.Database.Utility.SqlClient;
using Belvara.DAL.DbAccess;
using Belvara.DAL.SelfCheck;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Belvara.Tests
{
    public class DalTests
    {
        /// <summary>SqlException has no public constructor; this builds one with the error number as the server would send it.</summary>
        private static SqlException SqlException(int number)
        {
            // Takes the non-public SqlError constructor with the fewest parameters and fills it by
            // position. The first argument is the error number, strings get "error", other value
            // types their default and reference types null.
            var errorConstructor = typeof(SqlError).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)
                .OrderBy(constructor => constructor.GetParameters().Length).First();
            var arguments = errorConstructor.GetParameters()
                .Select((parameter, index) => index == 0 ? number : parameter.ParameterType == typeof(string) ? "error" : parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null)
                .ToArray();
            var error = (SqlError)errorConstructor.Invoke(arguments);
            // The collection's constructor and its Add method are non-public, hence the nonPublic
            // flag and the reflective Invoke.
            var errors = (SqlErrorCollection)Activator.CreateInstance(typeof(SqlErrorCollection), true);
            typeof(SqlErrorCollection).GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(errors, new object[] { error });
            // CreateException is looked up by its exact parameter list, so the overload taking an
            // error collection and a server version string is chosen; "15.0" is passed as that
            // version.
            var create = typeof(SqlException).GetMethod("CreateException", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(SqlErrorCollection), typeof(string) }, null);
            return (SqlException)create.Invoke(null, new object[] { errors, "15.0" });
        }

        [Fact]
        public void SqlExceptionClassification()
        {
            // Error number 0 maps to UnknownError, while another number such as 1205 maps to
            // Unknown, a different member.
            Assert.Equal(SqlErrorCode.UnknownError, SqlExceptionHelper.GetErrorCode(SqlException(0)));
            Assert.Equal(SqlErrorCode.Unknown, SqlExceptionHelper.GetErrorCode(SqlException(1205)));

            // A token created with true is already cancelled, so only the exception decides
            // whether the helper throws.
            var cancelled = new CancellationToken(true);
            // A cancelled command fails with error number 0, also inside an AggregateException.
            Assert.Throws<OperationCanceledException>(() => SqlExceptionHelper.ThrowIfSqlClientCancellationRequested(cancelled, SqlException(0), "Query", GetType()));
            // The helper also finds the SqlException when it is wrapped in an AggregateException.
            Assert.Throws<OperationCanceledException>(() => SqlExceptionHelper.ThrowIfSqlClientCancellationRequested(cancelled, new AggregateException(SqlException(0)), "Query", GetType()));
            // Other errors, and errors without a cancellation, are left to the caller.
            SqlExceptionHelper.ThrowIfSqlClientCancellationRequested(cancelled, SqlException(1205), "Query", GetType());
            SqlExceptionHelper.ThrowIfSqlClientCancellationRequested(CancellationToken.None, SqlException(0), "Query", GetType());
        }

        [Fact]
        public void SqlDialectByDbms()
        {
            var factory = new DatabaseSqlGeneratorFactory();
            var configuration = new MandateConfiguration { DbmsType = DbmsType.MsSqlServer, MandateFiscalYear = 2024, SharedDataTables = true };
            // The MS SQL Server configuration yields the SqlClient generator, whose table-name
            // manager takes the mandate's fiscal year.
            var generator = Assert.IsType<SqlSqlGenerator>(factory.CreateSqlGenerator(configuration));
            Assert.Equal(2024, generator.TableNameManager.FiscalYear);
            // The overload taking a DbAccess gives the same generator type.
            Assert.IsType<SqlSqlGenerator>(factory.CreateSqlGenerator(new DbAccess(configuration)));

            // Unbekannt has no generator and is reported as NotSupportedException.
            Assert.Throws<NotSupportedException>(() => factory.CreateSqlGenerator(new MandateConfiguration { DbmsType = DbmsType.Unbekannt }));
        }

        /// <summary>
        /// Fake probe whose result each test step sets through OpenSessionFunc; it must be assigned
        /// before a check runs, or invoking the null delegate throws NullReferenceException.
        /// </summary>
        private class Probe : IDataCheckMandateProbe
        {
            public Func<string, OpenSessionResult> OpenSessionFunc;

            public OpenSessionResult OpenSession(string mandateFolder)
            {
                return OpenSessionFunc(mandateFolder);
            }
        }

        /// <summary>
        /// Fake event log that keeps the last written result, or throws instead while Fail is set,
        /// so the service's handling of a failing writer can be checked.
        /// </summary>
        private class EventLog : IDataCheckEventLogWriter
        {
            public DataCheckResult Written;
            public bool Fail;

            public void Write(DataCheckResult result)
            {
                if (Fail)
                {
                    throw new InvalidOperationException("event log closed");
                }
                Written = result;
            }
        }

        [Fact]
        public void SelfCheckResults()
        {
            var eventLog = new EventLog();
            var probe = new Probe { OpenSessionFunc = folder => OpenSessionResult.OpenSessionSuccessful };
            var service = new DataCheckSelfCheckService(probe, eventLog);

            // A successful session gives exit code 0, and the very message object of the result is
            // the one that reached the event log.
            var result = service.RunCheck("DemoAG2024");
            Assert.Equal(0, result.ExitCode);
            Assert.Same(result.Message, eventLog.Written.Message);
            Assert.True(result.EventLogWritten);

            probe.OpenSessionFunc = folder => OpenSessionResult.OpenSessionFailed;
            // A failed session result maps to DatabaseError.
            Assert.Equal(DataCheckExitCode.DatabaseError, service.RunCheck("DemoAG2024").ResultCode);

            // A configuration exception maps to DiskError, and the message names the configuration
            // error type.
            probe.OpenSessionFunc = folder => throw new InvalidConfigurationException(ConfigurationErrorTyp.DateiUngueltig, "bad file");
            result = service.RunCheck("DemoAG2024");
            Assert.Equal(DataCheckExitCode.DiskError, result.ResultCode);
            Assert.Contains("DateiUngueltig", result.Message);

            // Any other exception maps to UnexpectedError.
            probe.OpenSessionFunc = folder => throw new InvalidOperationException();
            Assert.Equal(DataCheckExitCode.UnexpectedError, service.RunCheck("DemoAG2024").ResultCode);

            // A failing event log does not hide the result.
            eventLog.Fail = true;
            // The probe still throws InvalidOperationException from the previous step, hence
            // UnexpectedError. The flags and EventLogError record that writing was tried and
            // failed with the writer's message.
            result = service.RunCheck("DemoAG2024");
            Assert.Equal(DataCheckExitCode.UnexpectedError, result.ResultCode);
            Assert.True(result.EventLogWriteAttempted);
            Assert.False(result.EventLogWritten);
            Assert.Equal("event log closed", result.EventLogError);
        }

        [Fact]
        public void SelfCheckRoot()
        {
            // The environment name "avd" selects AvdRoot, and null falls back to DefaultRoot.
            Assert.Equal(DataCheckSelfCheckService.AvdRoot, DataCheckSelfCheckService.MapEnvironmentToRoot("avd"));
            Assert.Equal(DataCheckSelfCheckService.DefaultRoot, DataCheckSelfCheckService.MapEnvironmentToRoot(null));
        }
    }
}
