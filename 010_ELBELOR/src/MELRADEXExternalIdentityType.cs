/*
 * External identity kinds, with zero meaning none; MELRADEXGetExternalIdentityForUserName fills a
 * value of this type through an out parameter.
 */
namespace ELBELOR
{
    public enum MELRADEXExternalIdentityType
    {
        MELRADEXExternalIdentityTypeNone = 0,
        MELRADEXExternalIdentitySageCloudIdentity = 1,
        MELRADEXExternalIdentityJalnevelCloudIdentity = 2,
    }
}
