using System.IO;

namespace ELBELOR
{
    /// <summary>
    /// The rights trees (UTF-8 XML) merged into the user database: German and French.
    /// </summary>
    internal static class ResXML
    {
        internal static byte[] MELRADEXSecurity_cache
        {
            get { return Read("ELBELOR.MELRADEXSecurity_cache.xml"); }
        }

        internal static byte[] MELRADEXSecurityCHF_cache
        {
            get { return Read("ELBELOR.MELRADEXSecurityCHF_cache.xml"); }
        }

        private static byte[] Read(string name)
        {
            using (Stream stream = typeof(ResXML).Assembly.GetManifestResourceStream(name))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
