/*
 * Covers two checks that need SQL Server. The self-check service takes a mandate folder, returns
 * an exit code and writes a log entry for each of the three runs. The wait command tries the
 * configured server and stores in its options whether it ran out of time. The self-check uses the
 * service's own non-public default probe, created by reflection, with an in-memory log. The wait
 * test rewrites the DBMS configurations in the global service registry before each command run.
 */
using Belvara.Business.Command.MandateBackupRestore;
using Belvara.Business.UI.SqlWaitDialog;
using Belvara.Components.Configuration.Application;
using Belvara.DAL.SelfCheck;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Torrovel.Privolia.Foundation.Service;
using Xunit;

namespace BelvaraData.Tests
{
    /// <summary>J21: the DATACHECK self-check with the program's own mandate probe.</summary>
    public class DataCheckTests : IClassFixture<DemoMandantFixture>
    {
        private readonly DemoMandantFixture fixture;

        public DataCheckTests(DemoMandantFixture fixture)
        {
            this.fixture = fixture;
        }

        private class EventLog : IDataCheckEventLogWriter
        {
            /// <summary>
            /// Collects every result the service writes, so the test can count the runs that
            /// reached the log.
            /// </summary>
            public readonly List<DataCheckResult> Eintraege = new List<DataCheckResult>();

            public void Write(DataCheckResult result)
            {
                Eintraege.Add(result);
            }
        }

        /// <summary>
        /// Finds the default probe by name among the service's non-public nested types. The true
        /// argument lets Activator call its non-public constructor, and renaming that type makes
        /// this helper fail.
        /// </summary>
        private static DataCheckSelfCheckService Service(EventLog eventLog)
        {
            // The probe Run() uses: it reads the mandate folder's configuration and opens a session.
            var probe = (IDataCheckMandateProbe)Activator.CreateInstance(
                typeof(DataCheckSelfCheckService).GetNestedType("DefaultDataCheckMandateProbe", BindingFlags.NonPublic), true);
            return new DataCheckSelfCheckService(probe, eventLog);
        }

        [Fact]
        public void DemoMandate_Succeeds_AFolderWithoutMandate_IsADiskError_AnUnreachableDatabase_IsADatabaseError()
        {
            var eventLog = new EventLog();
            var service = Service(eventLog);

            // The shared demo folder passes, and the run is logged.
            var ok = service.RunCheck(fixture.Mandant.MandateFolder);
            Assert.Equal(DataCheckExitCode.Success, ok.ResultCode);
            Assert.True(ok.EventLogWritten);

            // A folder that exists but holds no mandate counts as a disk error, not a database
            // error.
            string leer = Path.Combine(Path.GetTempPath(), "BelvaraDataTests", "OhneMandant");
            Directory.CreateDirectory(leer);
            Assert.Equal(DataCheckExitCode.DiskError, service.RunCheck(leer).ResultCode);

            string ohneDatenbank = Path.Combine(Path.GetTempPath(), "BelvaraDataTests", "OhneDatenbank");
            Directory.CreateDirectory(ohneDatenbank);
            // Copies the demo configuration with its database name replaced, so the folder reads
            // as a mandate but its database cannot be opened.
            File.WriteAllText(Path.Combine(ohneDatenbank, "Mandant.config"), File.ReadAllText(Path.Combine(fixture.Mandant.MandateFolder, "Mandant.config")).Replace(fixture.Mandant.DatabaseName, "GIBTESNICHT2026"));
            var fehler = service.RunCheck(ohneDatenbank);
            Assert.Equal(DataCheckExitCode.DatabaseError, fehler.ResultCode);
            // All three runs, the failed ones included, were written to the log.
            Assert.Equal(3, eventLog.Eintraege.Count);
        }
    }

    /// <summary>
    /// J17: waiting for SQL Server after a backup or restore. The command shows its WinForms wait
    /// dialog, so these tests need a display (run them under xvfb-run).
    /// </summary>
    public class WaitForSqlAvailabilityTests
    {
        /// <summary>
        /// Points the DBMS configuration at the given data source, runs the wait command and
        /// returns its timeout option. A missing or non-boolean option counts as no timeout,
        /// because only a boxed true compares equal to true.
        /// </summary>
        private static bool Warten(string dataSource)
        {
            Assert.False(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")), "The SQL wait dialog needs a display: run the tests under xvfb-run -a.");
            ServiceRegistry.ConfigurationService.SetValue(ConfigurationConstants.DbmsConfigurations,
                new[] { new DbmsConfiguration { ConnectionString = "Data Source=" + dataSource + ";Initial Catalog=master;User ID=sa;Password=standin" } });
            var command = new WaitForSqlAvailabilityCommand();
            command.Execute();
            return command.CommandOptions.GetValue(WaitForSqlAvailabilityCommand.optionNameSqlAvailabilityTimeout) as bool? == true;
        }

        [Fact]
        public void ServerUp_NoTimeout_ServerDown_TimeoutAfterAllAttempts()
        {
            // The demo server answers, so the command ends without a timeout.
            Assert.False(Warten(Belvara.DemoMandant.DemoMandant.StandardDataSource));
            // The wait dialog is closed when the command returns, and not shown later.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form is SqlWaitDialog);
            // Waiting two seconds and checking again catches a dialog that would appear after the
            // command returned.
            Thread.Sleep(2000);
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form is SqlWaitDialog);
            // Nothing listens on port 1 of this machine: 36 refused attempts, 5 seconds apart.
            Assert.True(Warten("127.0.0.1,1"));
        }
    }
}
