/*
 * Wraps an Application Insights TelemetryClient and turns each tracked action into one custom
 * event. Construction registers a custom initializer on the process-wide active configuration and
 * enables telemetry; SetInstrumentationKey must then run after the application resource is stored
 * so events reach the right key. Each Track method follows the same sequence: log, stop if
 * telemetry is disabled, store the per-event values, build a property dictionary from eleven base
 * entries plus event-specific ones, send, flush, and clear the per-event values. The shared
 * TelemetryProperties object is both the input store and the source of every dictionary entry.
 */
using DravaLio;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using System;
using System.Collections.Generic;

namespace DravaLio.ApplicationInsights
{
    /// <summary>  
    /// Packages 'Application Insights SDK' (AI-sdk), also known as 'Analytics API'  
    /// It provides TelemetryClient, which can be used to 'Track()' various Telemetry data
    /// and send it to AI portal in the Azure cloud.  
    /// </summary>  
    /// <seealso cref="https://azure.microsoft.com/de-de/services/application-insights/" />  
    internal class AITelemetry : IAITelemetry
                                    , ITrack
    {
        ///<summary>
        ///TelemetryInitializer, specific one for this library (AITelemetryInitializer)
        ///</summary>
        private readonly ITelemetryInitializer telemetryInitializer;

        ///<summary>
        ///instance of AI's TelemetryClient
        ///</summary>
        private readonly TelemetryClient telemetryClient;

        ///<summary>
        ///content for properties, sent to AI portal
        ///</summary>
        private readonly TelemetryProperties telemetryProperties;

        /// <summary>
        /// The initializer is added to TelemetryConfiguration.Active, which the whole process
        /// shares, so each new AITelemetry adds one more; the closing EnableTelemetry(true) clears
        /// any earlier global disable.
        /// </summary>
        public AITelemetry()
        {
            this.telemetryInitializer = new AITelemetryInitializer();
            this.telemetryClient = new TelemetryClient();
            this.telemetryProperties = new TelemetryProperties();

            TelemetryConfiguration.Active.TelemetryInitializers.Add(this.telemetryInitializer);

            this.EnableTelemetry(true);
        }

        public TelemetryProperties TelemetryProperties
        {
            get
            {
                return this.telemetryProperties;
            }
        }

        public bool IsTelemetryEnabled
        {
            get
            {
                // Combines the client's own enabled state with the global flag; either one being
                // off makes every Track method return early. Each read also writes a debug line,
                // so every Track call logs this check once.
                bool isEnabled = this.telemetryClient.IsEnabled();
                bool isNotDisabled = !TelemetryConfiguration.Active.DisableTelemetry;
                bool isTelemetryEnabled = isNotDisabled && isEnabled;

                string infoMessage = string.Format("IsTelemetryEnabled: {0}",
                                                   isTelemetryEnabled);
                DravaLio.GetLogger(this.GetType()).Debug(infoMessage);

                return isTelemetryEnabled;
            }
        }

        public void EnableTelemetry(bool enable)
        {
            string infoMessage = string.Format("EnableTelemetry: {0}",
                                               enable);
            DravaLio.GetLogger(this.GetType()).Debug(infoMessage);

            // Written on the global configuration rather than on this client, so it affects every
            // TelemetryClient that uses the active configuration.
            TelemetryConfiguration.Active.DisableTelemetry = !enable;
        }

        public void SetInstrumentationKey()
        {
            //InstrumentationKey: *TIP*:
            // *is in each external JSON-message; but JSON-content is readonly, 'only read'
            // *also accessible as ApplicationId and further access key(s), but not really used (normally).
            // https://portal.azure.com

            string infoMessage = string.Format("SetInstrumentationKey: {0}",
                                               telemetryProperties.AIRessource);
            DravaLio.GetLogger(this.GetType()).Debug(infoMessage);

            // Driven by the resource stored through SetApplicationInformations, so calling this
            // first uses whatever value the properties hold initially. Example: Development turns
            // developer mode on for the channel and selects the development key; Testing and
            // Production turn it off.
            switch (telemetryProperties.AIRessource)
            {
                case AIRessource.Development:
                    TelemetryConfiguration.Active.TelemetryChannel.DeveloperMode = true;
                    this.telemetryClient.InstrumentationKey = AIInstrumentationKeys.Development;
                    break;
                case AIRessource.Testing:
                    TelemetryConfiguration.Active.TelemetryChannel.DeveloperMode = false;
                    this.telemetryClient.InstrumentationKey = AIInstrumentationKeys.Testing;
                    break;
                case AIRessource.Production:
                    TelemetryConfiguration.Active.TelemetryChannel.DeveloperMode = false;
                    this.telemetryClient.InstrumentationKey = AIInstrumentationKeys.Production;
                    break;

                // Any other resource value, including ones outside the named cases, switches
                // developer mode off and blanks the key.
                default:
                    TelemetryConfiguration.Active.TelemetryChannel.DeveloperMode = false;
                    // pointless:
                    this.telemetryClient.InstrumentationKey = string.Empty;
                    break;
            }
        }

        public void TrackReportEvent(string eventName,
                                     Reporttype reporttype,
                                     Reportformat reportformat)
        {
            // Logged before the enabled check, so the attempt shows in the debug log even when
            // nothing is sent.
            string infoMessage = string.Format("TrackReportEvent: eventName = '{0}'",
                                               eventName);
            DravaLio.GetLogger(this.GetType()).Debug(infoMessage);

            // Returning here happens before any per-event value is stored, so there is nothing to
            // clear afterwards.
            if (!this.IsTelemetryEnabled)
            {
                return;
            }

            // Stored first because AddTelemetryPropertiesValuesForReport reads report type and
            // format back from the properties object rather than from the parameters.
            this.telemetryProperties.SetReportInformations(reporttype,
                                                           reportformat);

            // Built fresh per event, so entries from one event never leak into the next
            // dictionary.
            IDictionary<string, string> telemetryPropertyValues = this.CreateTelemetryPropertiesWithBaseValues();
            this.AddTelemetryPropertiesValuesForReport(telemetryPropertyValues);

            infoMessage = string.Format("TrackReportEvent: eventName = '{0}', reporttype = '{1}', reportformat = '{2}'",
                                        eventName,
                                        reporttype,
                                        reportformat);
            DravaLio.GetLogger(this.GetType()).Debug(infoMessage);

            // The third argument passes no metrics; the registered initializer then copies
            // eventName into the operation name.
            this.telemetryClient.TrackEvent(eventName,
                                            telemetryPropertyValues,
                                            null);

            infoMessage = "TrackReportEvent: Flush";
            DravaLio.GetLogger(this.GetType()).Debug(infoMessage);

            // Asks the channel to send buffered items now rather than on its own schedule, so each
            // event goes out with its call.
            this.telemetryClient.Flush();

            // clean for next call ...
            this.TelemetryProperties.ClearReportInformations();
        }

        public void TrackCommandEvent(string commandName,
                                      string commandArea)
        {
            string infoMessage = string.Format("TrackCommandEvent: commandName = '{0}'",
                                               commandName);
            DravaLio.GetLogger(this.GetType()).Debug(infoMessage);

            if (!this.IsTelemetryEnabled)
            {
                return;
            }

            // The command name is stored for the properties and also used directly as the event
            // name below.
            this.telemetryProperties.SetCommandInformations(commandName,
                                                            commandArea);

            IDictionary<string, string> telemetryPropertyValues = this.CreateTelemetryPropertiesWithBaseValues();
            this.AddTelemetryPropertiesValuesForCommand(telemetryPropertyValues);

            infoMessage = string.Format("TrackCommandEvent: commandName = '{0}', commandArea = '{1}'",
                                        commandName,
                                        commandArea);
            DravaLio.GetLogger(this.GetType()).Debug(infoMessage);

            this.telemetryClient.TrackEvent(commandName,
                                            telemetryPropertyValues,
                                            null);

            infoMessage = "TrackCommandEvent: Flush";
            DravaLio.GetLogger(this.GetType()).Debug(infoMessage);

            // Same immediate flush as for reports; the command values are cleared afterwards so
            // the next event starts without them.
            this.telemetryClient.Flush();

            // clean for next call ...
            this.TelemetryProperties.ClearCommandInformations();
        }

        public void TrackMandantOpenEvent(string financialYearBeginDateStr,
                                          string financialYearEndDateStr,
                                          int countOfBookings,
                                          int countOfDebtors,
                                          int countOfCreditors,
                                          int countOfDebtorPayments,
                                          int countOfCreditorPayments)
        {
            // Built from the stored mandant id before the enabled check, so SetMandantInformations
            // has to come first; with id 42 the event is named MandantOpen = '42'.
            string eventName = string.Format("MandantOpen = '{0}'",
                                             this.telemetryProperties.MandantUniqueID.Value);

            string infoMessage = string.Format("TrackMandantOpenEvent: eventName = '{0}'",
                                               eventName);
            DravaLio.GetLogger(this.GetType()).Debug(infoMessage);

            if (!this.IsTelemetryEnabled)
            {
                return;
            }

            DateTime financialYearBeginDate;
            // TryParse's result is ignored: null, or text that does not parse under the current
            // culture, leaves the date at DateTime.MinValue, which is then stored and sent like a
            // real date.
            DateTime.TryParse(financialYearBeginDateStr, out financialYearBeginDate);
            DateTime financialYearEndDate;
            DateTime.TryParse(financialYearEndDateStr, out financialYearEndDate);
            this.telemetryProperties.SetMandantOpenInformations(financialYearBeginDate,
                                                                financialYearEndDate,
                                                                countOfBookings,
                                                                countOfDebtors,
                                                                countOfCreditors,
                                                                countOfDebtorPayments,
                                                                countOfCreditorPayments);

            IDictionary<string, string> telemetryPropertyValues = this.CreateTelemetryPropertiesWithBaseValues();
            this.AddTelemetryPropertiesValuesForMandantOpen(telemetryPropertyValues);

            infoMessage = string.Format("TrackMandantOpenEvent: eventName = '{0}', countOfBookings = '{1}', countOfDebtors = '{2}', countOfCreditors = '{3}', countOfDebtorPayments = '{4}', countOfCreditorPayments = '{5}'",
                                        eventName,
                                        countOfBookings,
                                        countOfDebtors,
                                        countOfCreditors,
                                        countOfDebtorPayments,
                                        countOfCreditorPayments);
            DravaLio.GetLogger(this.GetType()).Debug(infoMessage);

            // The event name, not only the properties, varies by mandant, so each mandant yields a
            // distinct event name.
            this.telemetryClient.TrackEvent(eventName,
                                            telemetryPropertyValues,
                                            null);

            infoMessage = "TrackMandantOpenEvent: Flush";
            DravaLio.GetLogger(this.GetType()).Debug(infoMessage);

            this.telemetryClient.Flush();

            // clean for next call ...
            this.TelemetryProperties.ClearMandantOpenInformations();
        }

        /// <summary>
        /// builds a properies content 'Dictionary' for AI-'Track()'
        /// </summary>
        /// <returns></returns>
        private IDictionary<string, string> CreateTelemetryPropertiesWithBaseValues()
        {
            // Eleven fixed entries that every event carries: system, application, licence,
            // database and mandant values, each taken as the Key and Value of a stored property. A
            // collection initializer calls Add, so two properties sharing a key would throw
            // ArgumentException here.
            var properties = new Dictionary<string, string>
            {
                { this.telemetryProperties.WindowsVersion.Key, this.telemetryProperties.WindowsVersion.Value },
                { this.telemetryProperties.WindowsLanguage.Key, this.telemetryProperties.WindowsLanguage.Value },
                { this.telemetryProperties.ApplicationName.Key, this.telemetryProperties.ApplicationName.Value },
                { this.telemetryProperties.ApplicationLanguage.Key, this.telemetryProperties.ApplicationLanguage.Value },
                { this.telemetryProperties.ApplicationVersion.Key, this.telemetryProperties.ApplicationVersion.Value },
                { this.telemetryProperties.ApplicationModul.Key, this.telemetryProperties.ApplicationModul.Value },
                { this.telemetryProperties.ComputerID.Key, this.telemetryProperties.ComputerID.Value },
                { this.telemetryProperties.LicenceType.Key, this.telemetryProperties.LicenceType.Value },
                { this.telemetryProperties.DatabaseType.Key, this.telemetryProperties.DatabaseType.Value },
                { this.telemetryProperties.DatabaseInformation.Key, this.telemetryProperties.DatabaseInformation.Value },
                { this.telemetryProperties.MandantUniqueID.Key, this.telemetryProperties.MandantUniqueID.Value }
            };

            return properties;
        }

        private void AddTelemetryPropertiesValuesForReport(IDictionary<string, string> properties)
        {
            // Adds stored key/value pairs through the dictionary's collection Add; a key already
            // present among the base entries would throw.
            properties.Add(this.telemetryProperties.Scope);
            properties.Add(this.telemetryProperties.ReportType);
            properties.Add(this.telemetryProperties.ReportFormat);
        }

        private void AddTelemetryPropertiesValuesForCommand(IDictionary<string, string> properties)
        {
            // Same three-entry pattern as for reports, with command name and area in place of
            // report type and format.
            properties.Add(this.telemetryProperties.Scope);
            properties.Add(this.telemetryProperties.CommandName);
            properties.Add(this.telemetryProperties.CommandArea);
        }

        private void AddTelemetryPropertiesValuesForMandantOpen(IDictionary<string, string> properties)
        {
            // Nine entries: scope, action, the two parsed dates and the five counts, all read from
            // the properties stored just before.
            properties.Add(this.telemetryProperties.Scope);
            properties.Add(this.telemetryProperties.MandantAction);
            properties.Add(this.telemetryProperties.FinancialYearBeginDate);
            properties.Add(this.telemetryProperties.FinancialYearEndDate);
            properties.Add(this.telemetryProperties.CountOfBookings);
            properties.Add(this.telemetryProperties.CountOfDebtors);
            properties.Add(this.telemetryProperties.CountOfCreditors);
            properties.Add(this.telemetryProperties.CountOfDebtorPayments);
            properties.Add(this.telemetryProperties.CountOfCreditorPayments);
        }
    }
}
