/*
 * Message box kinds, with a single member, AutoLogin, which is implicitly zero.
 */
namespace ELBELOR
{
    public enum MELRADEXTranslatedMessageBox
    {
        AutoLogin,
    }
}
