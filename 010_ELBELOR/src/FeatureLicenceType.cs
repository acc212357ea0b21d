/*
 * Licence states for a feature; Unknown is -1, below Demo's 0.
 */
namespace ELBELOR;

public enum FeatureLicenceType
{
    Unknown = -1,
    Demo = 0,
    Normal = 1,
    Grace = 2,
    Rent = 3,
}
