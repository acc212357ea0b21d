/*
 * Splash modes: three negative values and two positive ones, 1000 and 2000.
 */
namespace ELBELOR
{
    public enum MELRADEXSplashMode
    {
        Show = -1,
        Hide = -2,
        Core = -3,
        Sage = 1000,
        Timed = 2000,
    }
}
