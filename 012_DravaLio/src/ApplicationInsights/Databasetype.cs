/*
 * Database type reported as DatabaseType; Undefiniert has no telemetry string and throws when
 * converted.
 */
namespace DravaLio.ApplicationInsights
{
    public enum Databasetype
    {
        Undefiniert,
        MSSQL,
        Actian,
        Ctree
    }
}
