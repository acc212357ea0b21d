using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;

namespace DravaLio.ApplicationInsights
{
    /// <summary>  
    /// Specific "AITelemetryInitializer", so the default SDK-generated 'Operation.Name' will be overwritten by the
    /// name of the report/command/extension. Instead AITelemetryInitializer's "Initialize()" copies 'Property.Name'
    /// to property 'Opeartion.Name', which is appended to property 'RequestName', which is then used as "DisplayName"
    /// within the application insights portal.
    /// </summary>  
    /// <seealso cref="https://azure.microsoft.com/de-de/services/application-insights/" />  
    internal class AITelemetryInitializer : ITelemetryInitializer
    {
        public AITelemetryInitializer()
        {
        }

        /// <summary>
        /// This runs for every telemetry item sent through the Active configuration, including
        /// items from other code in the process. Only events are changed.
        /// </summary>
        public void Initialize(ITelemetry telemetry)
        {
            var track = telemetry as EventTelemetry;
            if (track == null)
            {
                return;
            }

            // Operation.Name becomes the event name, for example a command name or MandantOpen =
            // '4711'.
            telemetry.Context.Operation.Name = track.Name;
        }
    }
}
