// Stand-in for the accounting's e-banking COM server (ProgId FibuSDK.EBanking): keeps the payment
// pool folder and its sequence numbers and builds the pool file names.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace FibuSDK
{
    [ProgId("FibuSDK.EBanking")]
    [ComVisible(true)]
    public class EBankingServer : Interop.FibuSDK.EBanking
    {
        /// <summary>
        /// The pool folder: FIBUSDK_POOLPFAD, else a folder in the user's local application data.
        /// </summary>
        public string PoolPfad
        {
            get
            {
                string pfad = Environment.GetEnvironmentVariable("FIBUSDK_POOLPFAD");
                if (string.IsNullOrEmpty(pfad))
                    pfad = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FibuSDK", "Pool");
                Directory.CreateDirectory(pfad);
                return pfad;
            }
        }

        public string PoolnamenErstellen(string DateiName, int Typ, int SequenzNummer)
        {
            return string.Format("{0}_{1:00}_{2:000000}.xml", DateiName, Typ, SequenzNummer);
        }

        /// <summary>
        /// Next number of the pool, never below SequenzBasis + 1; the last one is kept in the pool.
        /// </summary>
        public int SequenzNummerErstellen(int SequenzBasis)
        {
            string datei = Path.Combine(PoolPfad, "sequenz.txt");
            int letzte = File.Exists(datei) ? int.Parse(File.ReadAllText(datei).Trim()) : 0;
            int nummer = Math.Max(letzte, SequenzBasis) + 1;
            File.WriteAllText(datei, nummer.ToString());
            return nummer;
        }
    }
}
