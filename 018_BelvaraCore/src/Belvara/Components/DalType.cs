namespace Belvara.Components
{
    /// <summary>The kind of data access layer behind a mandate; handed on by number by the native DAL wrapper.</summary>
    public enum DalType
    {
    }
}
