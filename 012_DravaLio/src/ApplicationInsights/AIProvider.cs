/*
 * Holds the one provider instance and its AITelemetry, sitting between the static facade and the
 * telemetry layer. Setters pass values into the shared TelemetryProperties object, which the
 * telemetry layer reads when building each event, so state set by one call is seen by every later
 * Track call. Report and command Track calls are screened for a usable name before reaching the
 * telemetry layer.
 */
namespace DravaLio.ApplicationInsights
{
    /// <summary>  
    /// Application Insight Provider class. Provides all application telemetries; uses class 'AITelemetry'.
    /// </summary>  
    /// <seealso cref="https://azure.microsoft.com/de-de/services/application-insights/" />  
    public sealed class AIProvider : IAIProvider
                                    , ITrack
    {
        /// <summary>
        /// Created lazily by Instance and never replaced, so all callers share one AITelemetry and
        /// one set of stored properties.
        /// </summary>
        private static IAIProvider instance = null;
        private static readonly object padlock = new object();
        private readonly IAITelemetry aiTelemetry;

        /// <summary>
        /// Every read takes padlock; the null check and the construction both happen inside it, so
        /// two threads arriving first cannot each build a provider and register a second telemetry
        /// initializer.
        /// </summary>
        public static IAIProvider Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new AIProvider();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Private so that Instance is the sole way to obtain a provider; building AITelemetry here
        /// registers its initializer globally and enables telemetry.
        /// </summary>
        private AIProvider()
        {
            this.aiTelemetry = new AITelemetry();
        }

        /// <summary>
        /// True only when the client reports itself enabled and the global configuration is not
        /// disabled.
        /// </summary>
        public bool IsTelemetryEnabled
        {
            get
            {
                bool isEnabled = this.aiTelemetry.IsTelemetryEnabled;

                return isEnabled;
            }
        }

        public void EnableTelemetry(bool enable)
        {
            this.aiTelemetry.EnableTelemetry(enable);
        }

        public void SetApplicationInformations(string appName,
                                               string appLanguage,
                                               string appVersion,
                                               Applicationmodul appModul,
                                               string pcID,
                                               AIRessource targetRessource,
                                               Licencetype licence)
        {
            this.aiTelemetry.TelemetryProperties.SetApplicationInformations(appName,
                                                                            appLanguage,
                                                                            appVersion,
                                                                            appModul,
                                                                            pcID,
                                                                            targetRessource,
                                                                            licence);

            // Must follow the store above, because the key is picked from the AIRessource just
            // saved; for example Production selects the production key with developer mode off.
            this.aiTelemetry.SetInstrumentationKey();
        }

        /// <summary>
        /// Does not reset the instrumentation key chosen by SetApplicationInformations.
        /// </summary>
        public void ClearApplicationInformations()
        {
            this.aiTelemetry.TelemetryProperties.ClearApplicationInformations();
        }

        public void SetMandantInformations(Databasetype dbType,
                                           string dbInfo,
                                           string mandantUniqueId)
        {
            this.aiTelemetry.TelemetryProperties.SetMandantInformations(dbType,
                                                                        dbInfo,
                                                                        mandantUniqueId);
        }

        public void ClearMandantInformations()
        {
            this.aiTelemetry.TelemetryProperties.ClearMandantInformations();
        }

        public void TrackReportEvent(string eventName,
                                     Reporttype reporttype,
                                     Reportformat reportformat)
        {
            // Null, empty or whitespace names return silently, so nothing is logged, stored or
            // sent for them.
            if (string.IsNullOrWhiteSpace(eventName))
            {
                return;
            }

            this.aiTelemetry.TrackReportEvent(eventName,
                                              reporttype,
                                              reportformat);
        }

        public void TrackCommandEvent(string commandName,
                                      string commandArea)
        {
            // Same screening on the command name, which later becomes the event name; commandArea
            // is not checked.
            if (string.IsNullOrWhiteSpace(commandName))
            {
                return;
            }

            this.aiTelemetry.TrackCommandEvent(commandName,
                                               commandArea);
        }

        public void TrackMandantOpenEvent(string financialYearBeginDate,
                                          string financialYearEndDate,
                                          int countOfBookings,
                                          int countOfDebtors,
                                          int countOfCreditors,
                                          int countOfDebtorPayments,
                                          int countOfCreditorPayments)
        {
            // No screening here: the event name comes from the stored mandant id, and the date
            // strings are parsed downstream.
            this.aiTelemetry.TrackMandantOpenEvent(financialYearBeginDate,
                                                   financialYearEndDate,
                                                   countOfBookings,
                                                   countOfDebtors,
                                                   countOfCreditors,
                                                   countOfDebtorPayments,
                                                   countOfCreditorPayments);
        }
    }
}
