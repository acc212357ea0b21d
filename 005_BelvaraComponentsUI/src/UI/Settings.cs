namespace Belvara.Components.UI
{
    /// <summary>The user's UI settings, kept as a UIConfig per user.</summary>
    public class Settings
    {
    }
}
