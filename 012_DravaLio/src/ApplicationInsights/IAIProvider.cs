namespace DravaLio.ApplicationInsights
{
    /// <summary>
    /// Interface fuer die Application-Insights-Klasse, welche ueber den AIProvider gecalled wird.
    /// </summary>
    public interface IAIProvider : ITrack
    {
        /// <summary>
        /// Setzt die Applications-Daten.
        /// </summary>
        /// <param name="appName">Applicationname</param>
        /// <param name="appLanguage">Applicationsprache aus dem Database-Objekt oder aktuellen Thread.</param>
        /// <param name="appVersion">Applicationversion.</param>
        /// <param name="appModul">Applicationmodul.</param>
        /// <param name="pcID">Zugehoerigen Identifikationsnummer auf den Pc.</param>
        /// <param name="targetRessource">Anzuspreschendes Telemetry von Application-Insights, per uebergebenem Database-Objekt aus der Umgebungsvariable ermittelt.</param>
        /// <param name="licence">Licence-Typ.</param>
        void SetApplicationInformations(string appName, string appLanguage, string appVersion, Applicationmodul appModul, string pcID, AIRessource targetRessource, Licencetype licence);

        /// <summary>
        /// Leert die Applications-Daten.
        /// </summary>
        void ClearApplicationInformations();

        /// <summary>
        /// Setzt die Mandant-Daten.
        /// </summary>
        /// <param name="dbType">Datenbanktyp</param>
        /// <param name="dbInfo">Datenbankinformationen</param>
        /// <param name="mandantUniqueId">Mandant-Eindeutige-ID</param>
        void SetMandantInformations(Databasetype dbType, string dbInfo, string mandantUniqueId);

        /// <summary>
        /// Leert die Mandant-Daten.
        /// </summary>
        void ClearMandantInformations();
    }
}
