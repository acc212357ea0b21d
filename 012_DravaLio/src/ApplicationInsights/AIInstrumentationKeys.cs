namespace DravaLio.ApplicationInsights
{
    // *************************************************************************
    // https://portal.azure.com
    // Instrumentation Keys: is in each external JSON-message; but JSON-content is readonly, 'only read'
    //
    // also accessible as ApplicationId and 
    // further access key(s), but not really used
    // *************************************************************************
    internal static class AIInstrumentationKeys
    {
        /// <summary>
        /// AITelemetry.SetInstrumentationKey selects one of these keys from the stored AIRessource.
        /// Any other value leaves the client with an empty key.
        /// </summary>
        internal static string Development = "<development-instrumentation-key>";
        internal static string Testing = "<testing-instrumentation-key>";
        internal static string Production = "<production-instrumentation-key>";
    }
}
