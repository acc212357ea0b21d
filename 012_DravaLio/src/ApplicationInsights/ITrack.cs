namespace DravaLio.ApplicationInsights
{
    /// <summary>
    /// Interface fuer die Application-Insights-Klasse, welche ueber den AIProvider gecalled wird.
    /// </summary>
    public interface ITrack
    {
        /// <summary>
        /// Liefert den aktuellen Status des Trackings.
        /// </summary>
        bool IsTelemetryEnabled { get; }

        /// <summary>
        /// Aktiviert/deaktviert das AI-Telemetry-Logging.
        /// </summary>
        /// <param name="enable">Status des Trackings.</param>
        void EnableTelemetry(bool enable);

        /// <summary>
        /// Trackt Event fuer Report-Ausdruck (mit Parameter).
        /// Ist AI-Telemetry nicht positiv gesetzt, dann wird das Telemetry nicht getrackt!
        /// </summary>
        /// <param name="eventName">Gewuenschter Event-Name.</param>
        /// <param name="reporttype">Aktuelle Reporttype(ListLabel, Write, Papyrus)</param>
        /// <param name="reportformat">Aktuelles Reportformat (Hoch/Quer)</param>
        void TrackReportEvent(string eventName, Reporttype reporttype, Reportformat reportformat);

        /// <summary>
        /// Trackt Event fuer ausgefuehrten Command (mit Parameter).
        /// Ist AI-Telemetry nicht positiv gesetzt, dann wird das Telemetry nicht getrackt!
        /// </summary>
        /// <param name="commandName">Aktueller Command-Name.</param>
        /// <param name="commandArea">Aktueller Command-Bereich.</param>
        void TrackCommandEvent(string commandName, string commandArea);

        /// <summary>
        /// Trackt Event fuer geoeffneten Mandanten (mit Parameter).
        /// Ist AI-Telemetry nicht positiv gesetzt, dann wird das Telemetry nicht getrackt!
        /// </summary>
        /// <param name="financialYearBeginDate">Aktueller Wirtschaftsjahr-Beginn-Datum.</param>
        /// <param name="financialYearEndDate">Aktueller Wirtschaftsjahr-Ende-Datum</param>
        /// <param name="countOfBookings">Anzahl von Buchungen.</param>
        /// <param name="countOfDebtors">Anzahl von Debitoren.</param>
        /// <param name="countOfCreditors">Anzahl von Kreditoren.</param>
        /// <param name="countOfDebtorPayments">Anzahl von Debitorenzahlungen</param>
        /// <param name="countOfCreditorPayments">Anzahl von Kreditorenzahlungen</param>
        void TrackMandantOpenEvent(string financialYearBeginDate, string financialYearEndDate, int countOfBookings, int countOfDebtors, int countOfCreditors, int countOfDebtorPayments, int countOfCreditorPayments);
    }
}
