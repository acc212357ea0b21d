/*
 * Static entry point for plugin code: each method forwards unchanged to the single AIProvider, so
 * the first call to any of them creates that provider and its telemetry client. Callers set
 * application details first, which also picks the instrumentation key, then mandant details, and
 * only after that track report, command or mandant-open events. Each event carries whatever
 * application and mandant values are stored at that moment. The Clear methods empty those stored
 * values without touching the chosen key or the enabled flag.
 */
using DravaLio.ApplicationInsights;

namespace DravaLio
{
    /// <summary>  
    /// Connection from plugin to 'Microsoft Application Insights' (AI), formerly 'Azure Application Insights'  
    /// thru .NET-api library.  
    /// </summary>  
    /// <seealso cref="https://azure.microsoft.com/de-de/services/application-insights/" />  
    public class AILogger
    {
        /// <summary>
        /// Switches the process-wide DisableTelemetry setting of the active Application Insights
        /// configuration; the provider's constructor turns telemetry on, so passing false here is
        /// what makes later Track calls return without sending.
        /// </summary>
        public static void EnableTelemetry(bool enable)
        {
            AIProvider.Instance.EnableTelemetry(enable);
        }

        /// <summary>  
        /// setting properties for Application Insights TelemetryClient        
        /// method SetApplicationInformations will be used, normally.
        /// </summary>
        /// <param name="appName">Short name of plugin, 'Hinweispruefung', 'Mahnwesen' or 'ZipExport' (not the executable's name, e.g. 'Mahnwesen.addin');</param>
        /// <param name="appLanguage">Plugin or application's current UI language</param>
        /// <param name="appVersion">Exe's file version, e.g. assembly version of 'ZipExport.dll'</param>
        /// <param name="appModul">Plugin-specific sub-modul, e.g. 'Kontoauszug' or 'Rechnungsmarkierungen' vor 'ZipExport'</param>
        /// <param name="pcID">none, yet, can be hashcode</param>
        /// <param name="targetRessource">AI-telemetry's instrumentation key: pointless = 0, Devel = 1, Testing = 2, Production = 3</param>
        public static void SetApplicationInformations(string appName,
                                                      string appLanguage,
                                                      string appVersion,
                                                      Applicationmodul appModul,
                                                      string pcID,
                                                      AIRessource targetRessource,
                                                      Licencetype licence)
        {
            // Besides storing the values, the provider then chooses the instrumentation key and
            // developer mode from targetRessource, so calling this again with another resource
            // redirects all later events.
            AIProvider.Instance.SetApplicationInformations(appName,
                                                              appLanguage,
                                                              appVersion,
                                                              appModul,
                                                              pcID,
                                                              targetRessource,
                                                              licence);
        }

        /// <summary>
        /// Stores database and mandant identity that every later event includes among its base
        /// properties; the mandant id also forms the name of mandant-open events.
        /// </summary>
        public static void SetMandantInformations(Databasetype dbType,
                                                  string dbInfo,
                                                  string mandantUniqueId)
        {
            AIProvider.Instance.SetMandantInformations(dbType,
                                                          dbInfo,
                                                          mandantUniqueId);
        }

        /// <summary>
        /// Empties the stored application values; the instrumentation key chosen earlier stays on
        /// the client.
        /// </summary>
        public static void ClearApplicationInformations()
        {
            AIProvider.Instance.ClearApplicationInformations();
        }
        /// <summary>
        /// Empties the stored mandant values, so later events and the name of a mandant-open event
        /// carry the cleared values.
        /// </summary>
        public static void ClearMandantInformations()
        {
            AIProvider.Instance.ClearMandantInformations();
        }

        /// <summary>
        /// Ignored by the provider when eventName is null, empty or whitespace, and by the
        /// telemetry layer when telemetry is disabled; otherwise sent and flushed at once.
        /// </summary>
        public static void TrackReportEvent(string eventName,
                                            Reporttype reporttype,
                                            Reportformat reportformat)
        {
            AIProvider.Instance.TrackReportEvent(eventName,
                                                    reporttype,
                                                    reportformat);
        }

        /// <summary>
        /// A null or whitespace commandName is dropped; commandArea is passed on even when empty,
        /// and the command name doubles as the event name.
        /// </summary>
        public static void TrackCommandEvent(string commandName,
                                             string commandArea)
        {
            AIProvider.Instance.TrackCommandEvent(commandName,
                                                     commandArea);
        }

        /// <summary>
        /// The date strings are parsed by the telemetry layer, which substitutes DateTime.MinValue
        /// for text it cannot parse instead of failing; the counts go out unchanged.
        /// </summary>
        public static void TrackMandantOpenEvent(string financialYearBeginDate,
                                                 string financialYearEndDate,
                                                 int countOfBookings,
                                                 int countOfDebtors,
                                                 int countOfCreditors,
                                                 int countOfDebtorPayments,
                                                 int countOfCreditorPayments)
        {
            AIProvider.Instance.TrackMandantOpenEvent(financialYearBeginDate,
                                                         financialYearEndDate,
                                                         countOfBookings,
                                                         countOfDebtors,
                                                         countOfCreditors,
                                                         countOfDebtorPayments,
                                                         countOfCreditorPayments);
        }
    }
}
