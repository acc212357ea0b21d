/*
 * Four choices with implicit values 0 to 3, from Buy first to ReportMode last.
 */
namespace ELBELOR
{
    public enum Selection
    {
        Buy,
        Activate,
        StartOrCancel,
        ReportMode,
    }
}
