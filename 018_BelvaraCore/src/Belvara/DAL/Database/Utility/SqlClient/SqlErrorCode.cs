namespace Belvara.DAL.Database.Utility.SqlClient
{
    /// <summary>SQL Server error numbers (SqlException.Number) the DAL tells apart.</summary>
    public enum SqlErrorCode
    {
        /// <summary>A number not listed here.</summary>
        Unknown = -1,
        /// <summary>Number 0: no server error number, as when the client cancels a command.</summary>
        UnknownError = 0,
    }
}
