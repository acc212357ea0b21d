namespace Belvara.DAL.Migration
{
    /// <summary>What a write does with a string longer than its field; handed on by number by the native DAL wrapper.</summary>
    public enum StringFieldTooLongBehaviour
    {
    }

    /// <summary>Settings of a migration of Btrieve data into the mandate database.</summary>
    public interface IDbMigrationProperties
    {
        bool MigratingFromBtrieve { get; set; }

        StringFieldTooLongBehaviour StringFieldTooLongBehaviour { get; set; }
    }
}
