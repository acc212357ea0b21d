/*
 * Maps the environment setting to the cloud environment used for login: Test and QS both go to QS,
 * Production goes to Production, and any other value throws ArgumentOutOfRangeException.
 */
using System;
using Cytarel.Center.Services.Enums;

namespace ELBELOR.Auth0
{
    public static class MELRADEXAuth0EnvironmentTypeExt
    {
        public static CloudEnvironment ToCloudEnvironment(this MELRADEXAuth0EnvironmentType environmentType)
        {
            switch (environmentType)
            {
                case MELRADEXAuth0EnvironmentType.Test:
                    return CloudEnvironment.QS;
                case MELRADEXAuth0EnvironmentType.QS:
                    return CloudEnvironment.QS;
                case MELRADEXAuth0EnvironmentType.Production:
                    return CloudEnvironment.Production;
                default:
                    // This single-string constructor takes the text as the parameter name, so the
                    // type name is reported as the offending parameter.
                    throw new ArgumentOutOfRangeException($"MELRADEXAuth0EnvironmentType");
            }
        }
    }
}
