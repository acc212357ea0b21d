using Belvara.DAL.DbAccess;

namespace Belvara.DAL.SelfCheck
{
    /// <summary>Process exit codes of the DATACHECK mode.</summary>
    public enum DataCheckExitCode
    {
        Success = 0,
        DatabaseError = 1,
        DiskError = 2,
        UnexpectedError = 3,
    }

    /// <summary>Opens a database session on the mandate in a folder.</summary>
    public interface IDataCheckMandateProbe
    {
        OpenSessionResult OpenSession(string mandateFolder);
    }

    /// <summary>Records a check result in the system's event log.</summary>
    public interface IDataCheckEventLogWriter
    {
        void Write(DataCheckResult result);
    }
}
