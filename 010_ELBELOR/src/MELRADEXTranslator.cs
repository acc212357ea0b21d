using System.Threading;

namespace ELBELOR
{
    /// <summary>
    /// Language of the texts, from the UI culture that SetLanguage sets (de-CH or fr-CH).
    /// </summary>
    public static class MELRADEXTranslator
    {
        public static string TwoLetterLanguageCode
        {
            get { return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName; }
        }
    }
}
