namespace Belvara.DAL.Btrieve.Wrapper
{
    /// <summary>How a Btrieve-style caller opens a table; handed on by number by the native DAL wrapper.</summary>
    public enum DbAccessMode
    {
    }

    public interface IBtrieveWrapperProperties
    {
        DbAccessMode DbAccessMode { get; set; }
    }
}
