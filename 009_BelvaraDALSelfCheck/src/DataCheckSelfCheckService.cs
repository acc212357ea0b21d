/*
 * Finds a yearly mandate folder under a machine-wide root and tries to open a database session
 * from that folder's configuration. It then turns the outcome, or the exception raised, into an
 * immutable exit-code result and records that result in the Windows Application event log.
 * RunCheck() resolves the folder first and reports a missing folder as a disk error without
 * calling the probe. RunCheck(string) calls the probe and sorts exceptions by type. Both paths
 * finish in TryWriteEventLog, which marks the result with whether the log write worked. Run wires
 * the default probe and writer, and the constructor accepts substitutes.
 */
using System;
using System.Diagnostics;
using System.IO;
using Belvara.Components.Configuration;
using Belvara.Components.Configuration.Mandate;
using Belvara.DAL.DbAccess;

namespace Belvara.DAL.SelfCheck
{
    /// <summary>
    /// Instances never change after construction, and the event-log fields can only be changed by
    /// making a copy.
    /// </summary>
    public sealed class DataCheckResult
    {
        /// <summary>
        /// Null strings become empty so that consumers can format the fields without null checks.
        /// </summary>
        private DataCheckResult(DataCheckExitCode resultCode, string category, string message, string detail, bool eventLogWriteAttempted, bool eventLogWritten, string eventLogError)
        {
            ResultCode = resultCode;
            Category = category ?? string.Empty;
            Message = message ?? string.Empty;
            Detail = detail ?? string.Empty;
            EventLogWriteAttempted = eventLogWriteAttempted;
            EventLogWritten = eventLogWritten;
            EventLogError = eventLogError ?? string.Empty;
        }

        public DataCheckExitCode ResultCode { get; private set; }
        /// <summary>
        /// Numeric value of the enum member, which is the exitCode value written into the event log
        /// entry.
        /// </summary>
        public int ExitCode { get { return (int)ResultCode; } }
        public string Category { get; private set; }
        public string Message { get; private set; }
        public string Detail { get; private set; }
        public bool EventLogWriteAttempted { get; private set; }
        public bool EventLogWritten { get; private set; }
        public string EventLogError { get; private set; }

        /// <summary>
        /// A success carries an empty detail, and each factory stamps a fixed category label.
        /// </summary>
        public static DataCheckResult Success(string message)
        {
            return Create(DataCheckExitCode.Success, "Success", message, string.Empty);
        }

        public static DataCheckResult DatabaseError(string message, string detail)
        {
            return Create(DataCheckExitCode.DatabaseError, "Database", message, detail);
        }

        public static DataCheckResult DiskError(string message, string detail)
        {
            return Create(DataCheckExitCode.DiskError, "Disk", message, detail);
        }

        public static DataCheckResult UnexpectedError(string message, string detail)
        {
            return Create(DataCheckExitCode.UnexpectedError, "Unexpected", message, detail);
        }

        /// <summary>
        /// Copies code, category, message and detail into a new instance and leaves the receiver
        /// unchanged.
        /// </summary>
        public DataCheckResult WithEventLogResult(bool attempted, bool written, string error)
        {
            return new DataCheckResult(ResultCode, Category, Message, Detail, attempted, written, error);
        }

        /// <summary>
        /// Both event-log flags start false, meaning no write has been attempted yet.
        /// </summary>
        private static DataCheckResult Create(DataCheckExitCode resultCode, string category, string message, string detail)
        {
            return new DataCheckResult(resultCode, category, message, detail, false, false, string.Empty);
        }
    }

    /// <summary>
    /// Raised when the mandate folder or its configuration file cannot be found, and reported as a
    /// DiskError.
    /// </summary>
    public sealed class DataCheckConfigurationException : Exception
    {
        public DataCheckConfigurationException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Wraps any exception from creating database access or opening the session, and reported as a
    /// DatabaseError.
    /// </summary>
    public sealed class DataCheckDatabaseException : Exception
    {
        public DataCheckDatabaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public sealed class DataCheckSelfCheckService
    {
        public const string EnvironmentVariableName = "PRIVOLIA_ENVIRONMENT";
        public const string AvdEnvironmentValue = "AVD";
        /// <summary>
        /// Both roots end with a backslash because the folder name is appended by plain
        /// concatenation.
        /// </summary>
        public const string DefaultRoot = @"C:\ProgramData\Sage\Data\Rewe\";
        public const string AvdRoot = @"S:\Rewe\";
        public const string MandateFolderPrefix = "DemoAG";

        private readonly IDataCheckMandateProbe mandateProbe;
        private readonly IDataCheckEventLogWriter eventLogWriter;

        /// <summary>
        /// Rejects null collaborators so that later calls can use both fields without checks.
        /// </summary>
        public DataCheckSelfCheckService(IDataCheckMandateProbe mandateProbe, IDataCheckEventLogWriter eventLogWriter)
        {
            if (mandateProbe == null)
            {
                throw new ArgumentNullException("mandateProbe");
            }

            if (eventLogWriter == null)
            {
                throw new ArgumentNullException("eventLogWriter");
            }

            this.mandateProbe = mandateProbe;
            this.eventLogWriter = eventLogWriter;
        }

        public static DataCheckResult Run()
        {
            var service = new DataCheckSelfCheckService(
                new DefaultDataCheckMandateProbe(),
                new WindowsApplicationEventLogWriter());

            return service.RunCheck();
        }

        public DataCheckResult RunCheck()
        {
            string mandateFolder;
            try
            {
                mandateFolder = ResolveMandateFolder();
            }
            catch (DataCheckConfigurationException exception)
            {
                // The probe is not called, but the failure is still logged.
                DataCheckResult configurationFailure = DataCheckResult.DiskError(exception.Message, exception.ToString());
                return TryWriteEventLog(configurationFailure);
            }

            return RunCheck(mandateFolder);
        }

        public DataCheckResult RunCheck(string mandateFolder)
        {
            DataCheckResult result;
            try
            {
                // The catch clauses run from specific to general, so the final catch-all only sees
                // exceptions not mapped above it.
                OpenSessionResult openSessionResult = mandateProbe.OpenSession(mandateFolder);
                result = MapOpenSessionResult(openSessionResult, mandateFolder);
            }
            catch (DataCheckConfigurationException exception)
            {
                result = DataCheckResult.DiskError(exception.Message, exception.ToString());
            }
            catch (Belvara.Components.Exception.InvalidConfigurationException exception)
            {
                // Reports the error type from the configuration exception in the message and its
                // full text in the detail.
                result = DataCheckResult.DiskError(
                    "DATACHECK mandate configuration is invalid: " + exception.ConfigurationErrorTyp.ToString(),
                    exception.ToString());
            }
            catch (DataCheckDatabaseException exception)
            {
                result = DataCheckResult.DatabaseError(exception.Message, exception.ToString());
            }
            catch (Exception exception)
            {
                // Any other exception becomes UnexpectedError, and its full text goes into the
                // detail.
                result = DataCheckResult.UnexpectedError("DATACHECK failed unexpectedly.", exception.ToString());
            }

            // A log write is attempted for every outcome, including success.
            return TryWriteEventLog(result);
        }

        public static string ResolveMandateFolder()
        {
            string root = GetMandateRoot();
            // Uses the local clock's year.
            int currentYear = DateTime.Now.Year;

            // Checks three candidates, newest first, and returns the first one that exists. For
            // current year Y with the default root, it tries root+prefix+Y, then Y-1, then Y-2.
            for (int offset = 0; offset <= 2; offset++)
            {
                string candidateFolder = root + MandateFolderPrefix + (currentYear - offset).ToString();
                if (Directory.Exists(candidateFolder))
                {
                    return candidateFolder;
                }
            }

            // The message lists all three paths it searched, in the same order.
            throw new DataCheckConfigurationException(
                "DATACHECK demo mandate folder not found. Searched: " +
                root + MandateFolderPrefix + currentYear.ToString() + ", " +
                root + MandateFolderPrefix + (currentYear - 1).ToString() + ", " +
                root + MandateFolderPrefix + (currentYear - 2).ToString() + ".");
        }

        public static string GetMandateRoot()
        {
            // Reads only the machine-level variable, not the process or user value.
            string environment = Environment.GetEnvironmentVariable(EnvironmentVariableName, EnvironmentVariableTarget.Machine);
            return MapEnvironmentToRoot(environment);
        }

        public static string MapEnvironmentToRoot(string sage50EnvironmentValue)
        {
            // The comparison ignores case, so "avd" also selects the AVD root. Null or any other
            // value falls back to the default root.
            if (string.Equals(sage50EnvironmentValue, AvdEnvironmentValue, StringComparison.OrdinalIgnoreCase))
            {
                return AvdRoot;
            }

            return DefaultRoot;
        }

        private static DataCheckResult MapOpenSessionResult(OpenSessionResult openSessionResult, string mandateFolder)
        {
            // Only OpenSessionSuccessful counts as success. Any other enum value becomes a
            // DatabaseError, with its name in both message and detail.
            if (openSessionResult == OpenSessionResult.OpenSessionSuccessful)
            {
                return DataCheckResult.Success("DATACHECK succeeded for mandate folder " + mandateFolder + ".");
            }

            return DataCheckResult.DatabaseError(
                "DATACHECK database session open failed: " + openSessionResult.ToString(),
                "OpenSessionResult=" + openSessionResult.ToString());
        }

        private DataCheckResult TryWriteEventLog(DataCheckResult result)
        {
            try
            {
                eventLogWriter.Write(result);
                // Both flags are set true and the error text stays empty.
                return result.WithEventLogResult(true, true, string.Empty);
            }
            catch (Exception exception)
            {
                // A failed write only changes the event-log fields, so the result code stays the
                // same. For example, a successful check remains a success with EventLogWritten
                // false and the exception message in EventLogError.
                var logger = DravaLio.DravaLio.GetLogger(typeof(DataCheckSelfCheckService));
                logger.Warn("DATACHECK failed to write Windows Application Event Log entry.", exception);
                return result.WithEventLogResult(true, false, exception.Message);
            }
        }

        private sealed class DefaultDataCheckMandateProbe : IDataCheckMandateProbe
        {
            public OpenSessionResult OpenSession(string mandateFolder)
            {
                // A null configuration is treated as a missing file. This exception is raised
                // outside the try below, so it is not wrapped and ends up as a DiskError.
                MandateConfiguration mandateConfiguration = ConfigurationFactoryRegistry.ConfigurationFactory.TryCreateMandateConfiguration(mandateFolder);
                if (mandateConfiguration == null)
                {
                    throw new DataCheckConfigurationException("DATACHECK mandate configuration file was not found in folder " + mandateFolder + ".");
                }

                try
                {
                    // The using block disposes the database access after the attempt, so the
                    // session is only tested, not kept.
                    using (DbAccess.DbAccess dbAccess = DbAccessFactory.CreateDbAccess(mandateConfiguration))
                    {
                        return dbAccess.TryOpenSessionIfNotOpen();
                    }
                }
                catch (Exception exception)
                {
                    // Wrapping here makes every failure from creating or opening the database map
                    // to DatabaseError rather than UnexpectedError.
                    throw new DataCheckDatabaseException("DATACHECK database session open threw an exception.", exception);
                }
            }
        }

        private sealed class WindowsApplicationEventLogWriter : IDataCheckEventLogWriter
        {
            public void Write(DataCheckResult result)
            {
                // Writes to the Application log under the source "Belvara" on the local machine.
                // Any exception raised by EventLog propagates to TryWriteEventLog.
                using (EventLog eventLog = new EventLog("Application", ".", "Belvara"))
                {
                    // Success writes an Information entry, and every other code writes an Error
                    // entry.
                    EventLogEntryType entryType = result.ResultCode == DataCheckExitCode.Success
                        ? EventLogEntryType.Information
                        : EventLogEntryType.Error;

                    // All four fields go into one entry, with the detail (possibly a full
                    // exception text) last.
                    eventLog.WriteEntry(
                        string.Format(
                            "DATACHECK result: category={0}; exitCode={1}; message={2}; detail={3}",
                            result.Category,
                            result.ExitCode,
                            result.Message,
                            result.Detail),
                        entryType);
                }
            }
        }
    }
}
