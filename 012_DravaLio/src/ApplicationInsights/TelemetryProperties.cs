using System;
using System.Collections.Generic;
using System.Globalization;

namespace DravaLio.ApplicationInsights
{
    /// <summary>
    /// Klasse stellt alle Properties bereit welche in Application-Insigts gelogt werden koennen.
    /// </summary>
    internal class TelemetryProperties
    {
        #region Properties

        /// <summary>
        /// Namen für NONE-Property
        /// </summary>
        private static readonly string WINDOWSVERSIONKEY = "WindowsVersion";
        /// <summary>
        /// The key strings are the property names sent to Application Insights, so renaming one
        /// splits existing telemetry under a new name.
        /// </summary>
        private static readonly string WINDOWSLANGUAGEKEY = "WindowsLanguage";
        private static readonly string APPLICATIONNAMEKEY = "ApplicationName";
        private static readonly string APPLICATIONLANGUAGEKEY = "ApplicationsLanguage";
        private static readonly string APPLICATIONVERSIONKEY = "ApplicationVersion";
        private static readonly string APPLICATOINMODULKEY = "ApplicationModul";
        private static readonly string COMPUTERIDKEY = "ComputerID";
        private static readonly string LICENCETYPEKEY = "LicenceType";
        private static readonly string DATABASETYPEKEY = "DatabaseType";
        private static readonly string DATABASEINFORMATIONKEY = "DatabaseInformation";
        private static readonly string MANDANTUNIQUEIDKEY = "MandantUniqueId";
        private static readonly string SCOPETYPEKEY = "Scope";
        private static readonly string MANDANTACTIONKEY = "MandantAction";
        private static readonly string REPORTTYPEKEY = "ReportType";
        private static readonly string REPORTORIENTATIONKEY = "ReportOrientation";
        private static readonly string FINANCIALYEARBEGINDATEKEY = "FinancialYearBeginDate";
        private static readonly string FINANCIALYEARENDDATEKEY = "FinancialYearEndDate";
        private static readonly string COUNTOFBOOKINGSKEY = "CountOfBookings";
        private static readonly string COUNTOFDEBTORSKEY = "CountOfDebtors";
        private static readonly string COUNTOFCREDITORSKEY = "CountOfCreditors";
        private static readonly string COUNTOFDEBTORPAYMENTSKEY = "CountOfDebtorPayments";
        private static readonly string COUNTOFCREDITORPAYMENTSKEY = "CountOfCreditorPayments";
        private static readonly string COMMANDNAMEKEY = "CommandName";
        private static readonly string COMMANDAREAKEY = "CommandArea";

        /// <summary>
        /// Zu tracken Ressource (DEV, TEST, PROD).
        /// </summary>
        private AIRessource aiRessource = AIRessource.Undefiniert;

        // Properties für NONE
        private readonly string windowsversion = string.Empty;
        private readonly string windowslanguage = string.Empty;

        private string applicationname = string.Empty;
        private string applicationlanguage = string.Empty;
        private string applicationversion = string.Empty;
        private Applicationmodul applicationmodul = Applicationmodul.Undefiniert;
        private string computerid = string.Empty;
        private Licencetype licencetype = Licencetype.Undefiniert;
        private Databasetype databasetype = Databasetype.Undefiniert;
        private string databaseinformation = string.Empty;
        private string mandantUniqueID = string.Empty;
        private ScopeType scope = ScopeType.Undefiniert;
        private MandantActionType mandantAction = MandantActionType.Undefiniert;
        private Reporttype reporttype = Reporttype.Undefiniert;
        private Reportformat reportformat = Reportformat.Undefiniert;
        /// <summary>
        /// MaxValue marks "no year set"; the date getters then report 31.12.9999.
        /// </summary>
        private DateTime financialYearBeginDate = DateTime.MaxValue;
        private DateTime financialYearEndDate = DateTime.MaxValue;
        /// <summary>
        /// Counts are reported as they are and are not checked for negative values.
        /// </summary>
        private int countOfBookings = 0;
        private int countOfDebtors = 0;
        private int countOfCreditors = 0;
        private int countOfDebtorPayments = 0;
        private int countOfCreditorPayments = 0;
        private string commandName = string.Empty;
        private string commandArea = string.Empty;

        /// <summary>
        /// Ermittelt aktuelle zu tracken Ressource (DEV, TEST, PROD).
        /// </summary>
        public AIRessource AIRessource
        {
            get { return this.aiRessource; }
        }

        #region None-Properties

        /// <summary>
        /// Gibt Value-Pair für Windows-Version zurück.
        /// </summary>
        public KeyValuePair<string, string> WindowsVersion
        {
            get
            {
                // The value is captured once in the constructor and is never cleared.
                return new KeyValuePair<string, string>(WINDOWSVERSIONKEY, this.windowsversion);
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Windows-Language zurück.
        /// </summary>
        public KeyValuePair<string, string> WindowsLanguage
        {
            get
            {
                return new KeyValuePair<string, string>(WINDOWSLANGUAGEKEY, this.windowslanguage);
            }
        }

        /// <summary>
        /// Gibt Value-Pair für ComputerID zurück.
        /// </summary>
        public KeyValuePair<string, string> ComputerID
        {
            get
            {
                // The ComputerID is set with the application data, not with the OS values, so
                // clearing the application data empties it.
                return new KeyValuePair<string, string>(COMPUTERIDKEY, this.computerid);
            }
        }

        #endregion

        #region Application-Properties

        /// <summary>
        /// Gibt Value-Pair für Applicationname zurück.
        /// </summary>
        public KeyValuePair<string, string> ApplicationName
        {
            get
            {
                return new KeyValuePair<string, string>(APPLICATIONNAMEKEY, this.applicationname);
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Applicationsprache zurück.
        /// </summary>
        public KeyValuePair<string, string> ApplicationLanguage
        {
            get
            {
                return new KeyValuePair<string, string>(APPLICATIONLANGUAGEKEY, this.applicationlanguage);
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Applicationversion zurück.
        /// </summary>
        public KeyValuePair<string, string> ApplicationVersion
        {
            get
            {
                return new KeyValuePair<string, string>(APPLICATIONVERSIONKEY, this.applicationversion);
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Applicationmodul zurück.
        /// </summary>
        public KeyValuePair<string, string> ApplicationModul
        {
            get
            {
                // This throws ArgumentOutOfRangeException while the module is Undefiniert, which
                // is the default and the state after a clear.
                return new KeyValuePair<string, string>(APPLICATOINMODULKEY, this.applicationmodul.ToStringAIValue());
            }
        }

        #endregion

        #region Licence-Properties

        /// <summary>
        /// Gibt Value-Pair für Licencetyp zurück.
        /// </summary>
        public KeyValuePair<string, string> LicenceType
        {
            get
            {
                // Undefiniert maps to "Unknown", so this getter does not throw in the default
                // state.
                return new KeyValuePair<string, string>(LICENCETYPEKEY, this.licencetype.ToStringAIValue());
            }
        }

        #endregion

        #region Mandant-Properties

        /// <summary>
        /// Gibt Value-Pair für Datenbanktyp zurück.
        /// </summary>
        public KeyValuePair<string, string> DatabaseType
        {
            get
            {
                // This throws while the type is Undefiniert, which is the default and the state
                // after ClearMandantInformations.
                return new KeyValuePair<string, string>(DATABASETYPEKEY, this.databasetype.ToStringAIValue());
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Datenbankinformation zurück.
        /// </summary>
        public KeyValuePair<string, string> DatabaseInformation
        {
            get
            {
                return new KeyValuePair<string, string>(DATABASEINFORMATIONKEY, this.databaseinformation);
            }
        }

        /// <summary>
        /// Gibt Value-Pair für MandantUniqueID zurück.
        /// </summary>
        public KeyValuePair<string, string> MandantUniqueID
        {
            get
            {
                return new KeyValuePair<string, string>(MANDANTUNIQUEIDKEY, this.mandantUniqueID);
            }
        }

        #endregion

        #region Command-Properties

        /// <summary>
        /// Gibt Value-Pair für Scope zurück.
        /// </summary>
        public KeyValuePair<string, string> Scope
        {
            get
            {
                // This throws unless a Set method for report, client opening or command ran last,
                // because every Clear method resets the scope to Undefiniert.
                return new KeyValuePair<string, string>(SCOPETYPEKEY, this.scope.ToStringAIValue());
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Mandantaction zurück.
        /// </summary>
        public KeyValuePair<string, string> MandantAction
        {
            get
            {
                // This throws until SetMandantOpenInformations has run, and again after
                // ClearMandantOpenInformations.
                return new KeyValuePair<string, string>(MANDANTACTIONKEY, this.mandantAction.ToStringAIValue());
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Reporttype zurück.
        /// </summary>
        public KeyValuePair<string, string> ReportType
        {
            get
            {
                // This throws while the type is Undefiniert, which is the default and the state
                // after ClearReportInformations.
                return new KeyValuePair<string, string>(REPORTTYPEKEY, this.reporttype.ToStringAIValue());
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Reportformat zurück.
        /// </summary>
        public KeyValuePair<string, string> ReportFormat
        {
            get
            {
                // The key is "ReportOrientation" although the property is named ReportFormat.
                return new KeyValuePair<string, string>(REPORTORIENTATIONKEY, this.reportformat.ToStringAIValue());
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Wirtschaftsjahr-Beginn-Datum zurück.
        /// </summary>
        public KeyValuePair<string, string> FinancialYearBeginDate
        {
            get
            {
                // The date is rebuilt from its year, month and day to drop the time of day; for
                // example 01.01.2024 14:30 is reported as "01.01.2024".
                DateTime yearBeginDate = new DateTime(this.financialYearBeginDate.Year, this.financialYearBeginDate.Month, this.financialYearBeginDate.Day);
                // In a date format the dots are literal characters, but the digits follow the
                // current culture's calendar.
                return new KeyValuePair<string, string>(FINANCIALYEARBEGINDATEKEY, yearBeginDate.ToString("dd.MM.yyyy"));
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Wirtschaftsjahr-Ende-Datum zurück.
        /// </summary>
        public KeyValuePair<string, string> FinancialYearEndDate
        {
            get
            {
                DateTime yearEndDate = new DateTime(this.financialYearEndDate.Year, this.financialYearEndDate.Month, this.financialYearEndDate.Day);
                return new KeyValuePair<string, string>(FINANCIALYEARENDDATEKEY, yearEndDate.ToString("dd.MM.yyyy"));
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Anzahl von Buchungen zurück.
        /// </summary>
        public KeyValuePair<string, string> CountOfBookings
        {
            get
            {
                // InvariantCulture keeps the number free of culture-specific formatting, so 1234
                // is always sent as "1234".
                return new KeyValuePair<string, string>(COUNTOFBOOKINGSKEY, this.countOfBookings.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Anzahl von Debitoren zurück.
        /// </summary>
        public KeyValuePair<string, string> CountOfDebtors
        {
            get
            {
                return new KeyValuePair<string, string>(COUNTOFDEBTORSKEY, this.countOfDebtors.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Anzahl von Kreditoren zurück.
        /// </summary>
        public KeyValuePair<string, string> CountOfCreditors
        {
            get
            {
                return new KeyValuePair<string, string>(COUNTOFCREDITORSKEY, this.countOfCreditors.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Anzahl von Debitorenzahlungen zurück.
        /// </summary>
        public KeyValuePair<string, string> CountOfDebtorPayments
        {
            get
            {
                return new KeyValuePair<string, string>(COUNTOFDEBTORPAYMENTSKEY, this.countOfDebtorPayments.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Anzahl von Kreditorenzahlungen zurück.
        /// </summary>
        public KeyValuePair<string, string> CountOfCreditorPayments
        {
            get
            {
                return new KeyValuePair<string, string>(COUNTOFCREDITORPAYMENTSKEY, this.countOfCreditorPayments.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Command Name zurück.
        /// </summary>
        public KeyValuePair<string, string> CommandName
        {
            get
            {
                return new KeyValuePair<string, string>(COMMANDNAMEKEY, this.commandName);
            }
        }

        /// <summary>
        /// Gibt Value-Pair für Command Area zurück.
        /// </summary>
        public KeyValuePair<string, string> CommandArea
        {
            get
            {
                return new KeyValuePair<string, string>(COMMANDAREAKEY, this.commandArea);
            }
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor initiiert die Werte für das None-Properties.
        /// </summary>
        public TelemetryProperties()
        {
            // Read once per instance; a later change to the thread culture is not reflected.
            this.windowsversion = Environment.OSVersion.VersionString;
            this.windowslanguage = CultureInfo.CurrentCulture.Name;
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Setzt die Applications-Daten, welche dann pro Log-Event verwendet werden können.
        /// </summary>
        /// <param name="appName">Applicationname</param>
        /// <param name="appLanguage">Applicationsprache aus dem Database-Objekt oder aktuellen Thread.</param>
        /// <param name="appVersion">Applicationversion.</param>
        /// <param name="appModul">Applicationmodul.</param>
        /// <param name="pcID">Zugehoerigen Identifikationsnummer auf den Pc.</param>
        /// <param name="targetRessource">Anzuspreschendes Telemetry von Application-Insights, per uebergebenem Database-Objekt aus der Umgebungsvariable ermittelt.</param>
        /// <param name="licence">Licence-Typ.</param>
        public void SetApplicationInformations(string appName, string appLanguage, string appVersion, Applicationmodul appModul, string pcID, AIRessource targetRessource, Licencetype licence)
        {
            // The whole application context, including the computer ID, is written to the debug
            // log.
            string message = string.Format("SetApplicationInformations: appName = '{0}', appLanguage = '{1}', appVersion = '{2}', appModul = '{3}', pcID = '{4}', targetRessource = '{5}', licence = '{6}'", appName, appLanguage, appVersion, appModul, pcID, targetRessource, licence);
            DravaLio.GetLogger(this.GetType()).Debug(message);

            this.applicationname = appName;
            this.applicationlanguage = appLanguage;
            this.applicationversion = appVersion;
            this.applicationmodul = appModul;
            this.computerid = pcID;
            // The resource is stored together with the other application data, so a clear also
            // resets it to Undefiniert.
            this.aiRessource = targetRessource;
            this.licencetype = licence;
        }

        /// <summary>
        /// Leert die Applications-Daten, welche dann pro Log-Event verwendet werden können.
        /// </summary>
        public void ClearApplicationInformations()
        {
            DravaLio.GetLogger(this.GetType()).Debug("ClearApplicationInformations");
            // This resets every application field, including the computer ID and the resource,
            // through the same setter, so the reset is logged twice.
            SetApplicationInformations(string.Empty, string.Empty, string.Empty, Applicationmodul.Undefiniert, string.Empty, AIRessource.Undefiniert, Licencetype.Undefiniert);
        }

        /// <summary>
        /// Setzt die Mandant-Daten, welche dann pro Log-Event verwendet werden können.
        /// </summary>
        /// <param name="dbType">Datenbanktyp</param>
        /// <param name="dbInfo">Datenbankinformationen</param>
        /// <param name="mandantUniqueId">Mandant-Eindeutige-ID</param>
        public void SetMandantInformations(Databasetype dbType, string dbInfo, string mandantUniqueId)
        {
            string message = $"SetMandantInformations: dbType = '{dbType}', dbInfo = '{dbInfo}', MandantUniqueId = '{mandantUniqueId}'";
            DravaLio.GetLogger(this.GetType()).Debug(message);

            this.databasetype = dbType;
            // dbInfo is stored as given; unlike the command setter, null is not replaced by an
            // empty string.
            this.databaseinformation = dbInfo;
            this.mandantUniqueID = mandantUniqueId;
        }

        /// <summary>
        /// Leert die Mandant-Daten, welche dann pro Log-Event verwendet werden können.
        /// </summary>
        public void ClearMandantInformations()
        {
            DravaLio.GetLogger(this.GetType()).Debug("ClearMandantInformations");
            // Empty strings, not null, are used as the cleared values.
            SetMandantInformations(Databasetype.Undefiniert, string.Empty, string.Empty);
        }

        /// <summary>
        /// Setzt die Report-Daten, welche dann pro Log-Event verwendet werden können.
        /// </summary>
        /// <param name="reporttype">Aktuelle Reporttype(ListLabel, Write, Papyrus)</param>
        /// <param name="reportformat">Aktuelles Reportformat (Hoch/Quer)</param>
        internal void SetReportInformations(Reporttype reporttype, Reportformat reportformat)
        {
            string message = string.Format("SetReportInformations: reporttype = '{0}', reportformat = '{1}'", reporttype, reportformat);
            DravaLio.GetLogger(this.GetType()).Debug(message);

            // Setting report data also claims the scope, replacing any client-opening or command
            // scope.
            this.scope = ScopeType.Report;
            this.reporttype = reporttype;
            this.reportformat = reportformat;
        }

        /// <summary>
        /// Leert die Report-Daten, welche dann pro Log-Event verwendet werden können.
        /// </summary>
        internal void ClearReportInformations()
        {
            DravaLio.GetLogger(GetType()).Debug("ClearReportInformations");
            // The setter sets the scope to Report, so the scope has to be reset after this call;
            // reordering these lines would leave the scope set to Report.
            this.SetReportInformations(Reporttype.Undefiniert, Reportformat.Undefiniert);
            this.scope = ScopeType.Undefiniert;
        }

        /// <summary>
        /// Setzt die Mandant-Open-Daten, welche dann pro Log-Event verwendet werden können.
        /// </summary>
        /// <param name="financialYearBeginDate">Aktueller Wirtschaftsjahr-Beginn-Datum.</param>
        /// <param name="financialYearEndDate">Aktueller Wirtschaftsjahr-Ende-Datum</param>
        /// <param name="countOfBookings">Anzahl von Buchungen.</param>
        /// <param name="countOfDebtors">Anzahl von Debitoren.</param>
        /// <param name="countOfCreditors">Anzahl von Kreditoren.</param>
        /// <param name="countOfDebtorPayments">Anzahl von Debitorenzahlungen</param>
        /// <param name="countOfCreditorPayments">Anzahl von Kreditorenzahlungen</param>
        internal void SetMandantOpenInformations(DateTime financialYearBeginDate, DateTime financialYearEndDate, int countOfBookings, int countOfDebtors, int countOfCreditors, int countOfDebtorPayments, int countOfCreditorPayments)
        {
            // The dates are logged with the culture-dependent DateTime.ToString, unlike the
            // dd.MM.yyyy form used for the telemetry values.
            string message = string.Format("SetMandantOpenInformations: financialYearBeginDate = '{0}', financialYearEndDate = '{1}', countOfBookings = '{2}', countOfDebtors = '{3}', countOfCreditors = '{4}', countOfDebtorPayments = '{5}', countOfCreditorPayments = '{6}'",
                financialYearBeginDate.ToString(), financialYearEndDate.ToString(), countOfBookings, countOfDebtors, countOfCreditors, countOfDebtorPayments, countOfCreditorPayments);
            DravaLio.GetLogger(this.GetType()).Debug(message);

            // Only this setter sets MandantAction to Open.
            this.scope = ScopeType.Mandant;
            this.mandantAction = MandantActionType.Open;
            this.financialYearBeginDate = financialYearBeginDate;
            this.financialYearEndDate = financialYearEndDate;
            this.countOfBookings = countOfBookings;
            this.countOfDebtors = countOfDebtors;
            this.countOfCreditors = countOfCreditors;
            this.countOfDebtorPayments = countOfDebtorPayments;
            this.countOfCreditorPayments = countOfCreditorPayments;
        }

        /// <summary>
        /// Leert die Mandant-Open-Daten, welche dann pro Log-Event verwendet werden können.
        /// </summary>
        internal void ClearMandantOpenInformations()
        {
            DravaLio.GetLogger(GetType()).Debug("ClearMandantOpenInformations");
            // MaxValue dates and zero counts restore the field defaults.
            this.SetMandantOpenInformations(DateTime.MaxValue, DateTime.MaxValue, 0, 0, 0, 0, 0);
            // These resets must follow the setter call, because the setter sets the scope to
            // Mandant and the action to Open.
            this.scope = ScopeType.Undefiniert;
            this.mandantAction = MandantActionType.Undefiniert;
        }

        /// <summary>
        /// Setzt die Command-Daten, welche dann pro Log-Event verwendet werden können.
        /// </summary>
        /// <param name="commandName">Aktueller Command-Name.</param>
        /// <param name="commandArea">Aktueller Command-Bereich.</param>
        internal void SetCommandInformations(string commandName, string commandArea)
        {
            string message = string.Format("SetCommandInformations: commandName = '{0}', commandArea = '{1}'", commandName, commandArea);
            DravaLio.GetLogger(this.GetType()).Debug(message);

            this.scope = ScopeType.Command;
            // Null is stored as an empty string, so the command getters never return a null value.
            this.commandName = commandName ?? string.Empty;
            this.commandArea = commandArea ?? string.Empty;
        }

        /// <summary>
        /// Leert die Command-Daten, welche dann pro Log-Event verwendet werden können.
        /// </summary>
        internal void ClearCommandInformations()
        {
            DravaLio.GetLogger(GetType()).Debug("ClearCommandInformations");
            // The setter sets the scope to Command, so the scope is reset afterwards.
            this.SetCommandInformations(string.Empty, string.Empty);
            this.scope = ScopeType.Undefiniert;
        }

        #endregion
    }
}
