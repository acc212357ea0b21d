namespace WinLohnBrowser
{
    internal static partial class ctree
    {
        /// <summary>
        /// Return codes of the c-tree calls.
        /// </summary>
        public enum eCTRET
        {
            CTRET_NO_ERROR = 0,
            CTRET_FNUM_ERR = 26,
            CTRET_INOT_ERR = 101,
        }
    }
}
