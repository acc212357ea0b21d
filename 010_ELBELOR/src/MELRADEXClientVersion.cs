using System.Linq;

namespace ELBELOR
{
    /// <summary>
    /// Client version string "yyyy.x.x.x[.type]" as the product programs pass it to MELRADEXSplash:
    /// four numbers and an optional client type (i, S, A, L, Anbu, Kore).
    /// </summary>
    public class MELRADEXClientVersion
    {
        public MELRADEXClientVersion(string clientVersion, bool isMelradexLsModeEnabled)
        {
            string version = (clientVersion ?? string.Empty).Trim();
            string[] parts = version.Split('.');
            int number;
            ClientVersionIsValid = (parts.Length == 4 || parts.Length == 5)
                && parts.Take(4).All(part => int.TryParse(part, out number))
                && (parts.Length == 4 || parts[4].Length > 0);
            RewrittenClientVersion = ClientVersionIsValid ? version : string.Empty;
        }

        public bool ClientVersionIsValid { get; }

        public string RewrittenClientVersion { get; }
    }
}
