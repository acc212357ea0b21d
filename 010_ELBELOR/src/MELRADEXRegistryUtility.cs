using Microsoft.Win32;

namespace ELBELOR
{
    public static class MELRADEXRegistryUtility
    {
        /// <summary>
        /// Program folder of the installation, as the setup registers it.
        /// </summary>
        public static string GetSage50FolderBin()
        {
            return (Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\Belvara Software\\5.0\\BELVARA\\InstallDir", "ProgDir", "") ?? "").ToString();
        }
    }
}
