// Stand-in for WSE 2.0 (Web Services Enhancements, not on NuGet): only the exception types the
// transmitter tests for when a signed answer fails its checks. Nothing here throws them.
using System;

namespace Microsoft.Web.Services2
{
    /// <summary>
    /// Base of the WSE faults.
    /// </summary>
    public class WseException : Exception { }
}

namespace Microsoft.Web.Services2.Policy
{
    public class PolicyVerificationException : Microsoft.Web.Services2.WseException { }
}

namespace Microsoft.Web.Services2.Security
{
    public class SecurityFault : Microsoft.Web.Services2.WseException { }
}
