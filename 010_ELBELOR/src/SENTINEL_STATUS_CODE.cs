/*
 * Status codes with only three named values: -1, success at 0, and 26.
 */
namespace ELBELOR
{
    public enum SENTINEL_STATUS_CODE
    {
        MELRADEX_ERROR = -1,
        LS_SUCCESS = 0,
        VLS_CLK_TAMP_FOUND = 26,
    }
}
