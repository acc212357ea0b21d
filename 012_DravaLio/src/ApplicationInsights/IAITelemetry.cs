namespace DravaLio.ApplicationInsights
{
    /// <summary>
    /// Interface fuer die Application-Insights-Telemetry-Klasse, welche interne Daten setzt/loescht.
    /// </summary>
    internal interface IAITelemetry : ITrack
    {
        /// <summary>
        /// Telemetry-Properties.
        /// </summary>
        TelemetryProperties TelemetryProperties { get; }

        /// <summary>
        /// Setzt den AI-Instrumentation-Key.
        /// </summary>
        void SetInstrumentationKey();
    }
}
