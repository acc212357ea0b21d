/*
 * Licence editions valued from -2 to 6; MELRADEXIsProduct reads and writes a value of this type by
 * reference.
 */
namespace ELBELOR
{
    public enum MELRADEXLicense
    {
        Calculate = -2,
        Fix = -1,
        Unknown = 0,
        Easy = 1,
        Standard = 2,
        Professional = 3,
        Lite = 4,
        Expert = 5,
        ClassRoom = 6,
    }
}
