namespace WinLohnBrowser
{
    /// <summary>
    /// Administration of the declarations (DBclass.VW); the declaration itself calls none of it.
    /// </summary>
    public class Verwalten
    {
    }
}
