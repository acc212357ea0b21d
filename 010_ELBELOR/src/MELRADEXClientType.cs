/*
 * Client kinds numbered 0 to 6, with Undefined as zero; the TypeIdentifier scope GUID and name
 * must stay unchanged for type equivalence to work.
 */
namespace ELBELOR
{
    [global::System.Runtime.InteropServices.TypeIdentifier("ACAA0076-6CD2-4F1F-A0C1-C6BFAD9E81E6", "ELBELOR.MELRADEXClientType")]
    public enum MELRADEXClientType
    {
        MELRADEXClientTypeUndefined = 0,
        MELRADEXClientTypeOther = 1,
        MELRADEXClientTypeRewe = 2,
        MELRADEXClientTypeAuftrag = 3,
        MELRADEXClientTypeLohn = 4,
        MELRADEXClientTypeAnbu = 5,
        MELRADEXClientTypeKore = 6,
    }
}
