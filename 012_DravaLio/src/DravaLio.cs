using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using log4net;
using log4net.Config;
using log4net.Repository;
using log4net.Repository.Hierarchy;

[assembly: log4net.Config.XmlConfigurator(ConfigFile = "DravaLio.config", ConfigFileExtension = "ilog", Watch = false)]

namespace DravaLio
{
    /// <summary>
    /// Keeps log4net repositories by name in static dictionaries. Any GetLogger call creates the
    /// repository if it is missing, then loads an XML configuration from the stored folder and file
    /// name. The folder defaults to the host executable's folder. Folder and file name are single
    /// static fields shared by all repositories.
    /// </summary>
    public class DravaLio
    {
        #region Variables
        /// <summary>
        /// Standard-Name der Konfigurationsdatei für das Logging
        /// </summary>
        private static string defaultConfigurationFileName = "DravaLio.config";
        /// <summary>
        /// Name des standardmäßig zu nutzenden Repositories
        /// </summary>
        private static string defaultRepositoryName = "DravaLio";
        /// <summary>
        /// Pfad Unterordner mit der gewünschten Konfiguration
        /// (Wird nur benötigt, falls Methode 'ConfigureRepositories' direkt aufgerufen wird!)
        /// </summary>
        private static string configurationFolderPath = string.Empty;
        /// <summary>
        /// Name der Konfigurationsdatei des standardmäßig zu nutzenden Repositories
        /// </summary>
        private static string configurationFileName = defaultConfigurationFileName;
        /// <summary>
        /// Dictionary der vorkonfigurierten Repositories
        /// </summary>
        private static IDictionary<string, ILoggerRepository> repositories = new Dictionary<string, ILoggerRepository>();
        /// <summary>
        /// Dictionary der Konfigurationsdateien der Repositories
        /// </summary>
        private static IDictionary<string, FileInfo> repositoriesConfigurationFiles = new Dictionary<string, FileInfo>();
        /// <summary>
        /// Marker, ob der Logger initialisiert wurde
        /// </summary>
        private static bool initialized = false;
        #endregion

        #region Properties
        /// <summary>
        /// Sets a custom context id.
        /// </summary>
        /// <value>
        /// The custom context id.
        /// </value>
        public static string CustomContextId
        {
            // This value is copied into log4net's GlobalContext only once, on the very first
            // GetLogger call. A value set after that never reaches the log output.
            set { customContextId = value; }
        }
        private static string customContextId = "";

        /// <summary>
        /// Name des standardmäßig zu nutzenden Repositories
        /// </summary>
        public static string DefaultRepositoryName
        {
            get { return defaultRepositoryName; }
        }
        #endregion

        #region Configure
        /// <summary>
        /// Prüft, ob das standardmäßig zu nutzende Repository konfiguriert ist
        /// </summary>
        /// <returns></returns>
        public static bool IsConfigured()
        {
            // check for default repository (returns true, if default repository by 'Configure()' was configured)
            return IsConfigured(DefaultRepositoryName);
        }

        /// <summary>
        /// Prüft, ob das übergebene Repository konfiguriert ist
        /// </summary>
        /// <param name="repositoryName"></param>
        /// <returns></returns>
        public static bool IsConfigured(string repositoryName)
        {
            // This returns true as soon as any GetLogger call has created the repository, whether
            // or not a configuration file was found and loaded.
            return (repositories.ContainsKey(repositoryName));
        }

        /// <summary>
        /// Mit dieser Funktion wird das standardmäßig zu nutzende Repository konfiguriert.
        /// </summary>
        public static void Configure()
        {
            // configure default repoitory
            Configure(defaultConfigurationFileName, string.Empty);
        }

        /// <summary>
        /// Mit dieser Funktion wird das standardmäßig zu nutzende Repository konfiguriert.
        /// </summary>
        /// <param name="configurationFileName">Der Name der Konfigurationsdatei (Standard-Name 'DravaLio.config', Standard-Extension 'ilog')</param>
        /// <param name="configurationFolderPath">Der Pfad des Ordners mit der Konfigurationsdatei</param>
        public static void Configure(string configurationFileName, string configurationFolderPath)
        {
            // configure default repoitory
            Configure(configurationFileName, configurationFolderPath, defaultRepositoryName);
        }

        /// <summary>
        /// Mit dieser Funktion kann die Konfiguration mehrerer log4net-Repositories genutzt werden.
        /// 
        /// HINWEIS: Diese Funktion findet keine Verwendung, wenn die Zulässigkeit der Konfiguration anhand von Metadaten der Assembly
        ///          separat genutzt wird!
        /// </summary>
        /// <param name="configurationFileName">Der Name der Konfigurationsdatei (Standard-Name 'DravaLio.config', Standard-Extension 'ilog')</param>
        /// <param name="configurationFolderPath">Der Pfad des Ordners mit der Konfigurationsdatei</param>
        /// <param name="repositoryName">Der Name des Repositories, das mit der Konfiguration arbeitet</param>
        public static void Configure(string configurationFileName, string configurationFolderPath, string repositoryName)
        {
            // does the repository already exist?
            if (IsConfigured(repositoryName))
                return;

            // save configuration folder path
            DravaLio.configurationFolderPath = configurationFolderPath;
            // save configuration file name
            DravaLio.configurationFileName = configurationFileName;
            // write debug information
            string loggerDebugInformation = @"Repository {0} with Configuration File {1} and Configuration Folder {2} successfully registred";
            // A repository that already exists, including one created by an earlier plain
            // GetLogger, returns above before the folder and file name are stored. So Configure
            // must run before the first logger for that repository is requested.
            loggerDebugInformation = string.Format(loggerDebugInformation, repositoryName, configurationFileName, configurationFolderPath);
            // This GetLogger call actually creates the repository and loads the file stored above.
            // The debug line is written either way and appears only if the loaded configuration
            // enables Debug.
            GetLogger(repositoryName, typeof(DravaLio)).Debug(loggerDebugInformation);
        }
        #endregion

        #region GetLogger
        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <param name="loggerName">Name of the logger</param>
        /// <returns></returns>
        public static ILog GetLogger(string loggerName)
        {
            // All four overloads follow the same steps. First the repository is created if needed.
            // On the very first call of any overload, the one-time initialization runs; on every
            // later call the configuration is checked again. The initialized flag is global, not
            // per repository.
            AddRepositoryIfNotExist(defaultRepositoryName);

            // check if logging is already initialized
            if (!initialized)
                // initialize logger
                Initialize(defaultRepositoryName);
            else
                // (re-)configure logger
                ConfigureRepository(defaultRepositoryName);

            return LogManager.GetLogger(defaultRepositoryName, loggerName);
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <param name="type">Type of the class</param>
        /// <returns></returns>
        public static ILog GetLogger(Type type)
        {
            AddRepositoryIfNotExist(defaultRepositoryName);

            // check if logging is already initialized
            if (!initialized)
                // initialize logger
                Initialize(defaultRepositoryName);
            else
                // (re-)configure logger
                ConfigureRepository(defaultRepositoryName);

            return LogManager.GetLogger(defaultRepositoryName, type);
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <param name="repositoryName">Name of the repository</param>
        /// <param name="loggerName">Name of the logger</param>
        /// <returns></returns>
        public static ILog GetLogger(string repositoryName, string loggerName)
        {
            // Here the first string is the repository name. With a single string argument, the
            // string would instead be a logger name in the default repository.
            AddRepositoryIfNotExist(repositoryName);

            // check if logging is already initialized
            if (!initialized)
                // initialize logger
                Initialize(repositoryName);
            else
                // (re-)configure logger
                ConfigureRepository(repositoryName);

            return LogManager.GetLogger(repositoryName, loggerName);
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <param name="repositoryName">Name of the repository</param>
        /// <param name="type">Type of the class</param>
        /// <returns></returns>
        public static ILog GetLogger(string repositoryName, Type type)
        {
            AddRepositoryIfNotExist(repositoryName);

            // check if logging is already initialized
            if (!initialized)
                // initialize logger
                Initialize(repositoryName);
            else
                // (re-)configure logger
                ConfigureRepository(repositoryName);

            return LogManager.GetLogger(repositoryName, type);
        }
        #endregion

        #region Logger initialization
        /// <summary>
        /// Creates a new Repository if none exists
        /// </summary>
        /// <param name="repositoryName"></param>
        private static void AddRepositoryIfNotExist(string repositoryName)
        {
            // check if repository already exists
            if (!repositories.ContainsKey(repositoryName))
            {
                // CreateRepository throws a LogException when log4net already holds a repository
                // with this name, for example one created outside this class. The name is then not
                // added to repositories. Every later call repeats the attempt and the warnings,
                // and LoadConfigurationIfExists never configures that repository.
                try
                {
                    ILoggerRepository repository = LogManager.CreateRepository(repositoryName);
                    repositories.Add(repositoryName, repository);
                }
                catch (log4net.Core.LogException caught)
                {
                    // Writing the warning is best effort. Any failure is swallowed, so GetLogger
                    // still returns a logger.
                    try
                    {
                        // Writes a warning into it's own log if possible ...
                        ILog warningLogger = log4net.LogManager.GetLogger(repositoryName, typeof(DravaLio));
                        warningLogger.Warn("DravaLio tried to create already existing repository" + repositoryName + "\n" + caught.StackTrace);
                        warningLogger.Warn("DravaLio will be logging here, too.");

                    }
                    catch (Exception)
                    {
                        // No need to do anything here, if set-up does not work ...
                    }

                }
            }
        }

        /// <summary>
        /// Initialize the specified repository name.
        /// </summary>
        /// <param name="repositoryName">Name of the repository</param>
        private static void Initialize(string repositoryName)
        {
            // This runs only for the first repository ever requested. Repositories requested later
            // share the global properties set here.
            SetGlobalContextProperties();
            
            ConfigureRepository(repositoryName);

            // set initialized flag
            initialized = true;
        }

        /// <summary>
        /// Sets global properties used in the logging context
        /// </summary>
        private static void SetGlobalContextProperties()
        {
            // get current process context
            Process currentProcess = Process.GetCurrentProcess();
            
            // log4net's GlobalContext is process-wide, so these values are visible to every
            // repository and to other assemblies logging in the same process.
            log4net.GlobalContext.Properties["ProcessName"] = currentProcess.ProcessName;
            log4net.GlobalContext.Properties["ProcessId"] = currentProcess.Id;
            log4net.GlobalContext.Properties["MachineName"] = Environment.MachineName;
            log4net.GlobalContext.Properties["UserName"] = Environment.UserName;
            log4net.GlobalContext.Properties["CustomContextId"] = customContextId;

        }

        /// <summary>
        /// Configures the repository.
        /// </summary>
        /// <param name="repositoryName">Name of the repository</param>
        private static void ConfigureRepository(string repositoryName)
        {
            // check if folder path is supplied
            if (String.IsNullOrEmpty(configurationFolderPath))
                // use folder of executable
                configurationFolderPath = GetExecutableFolder();

            // The XML is loaded only while the repository's ConfigurationMessages list is empty. A
            // name missing from repositories, or a configuration file that does not exist, leaves
            // the repository unconfigured.
            LoadConfigurationIfExists(configurationFolderPath, repositoryName);
        }

        /// <summary>
        /// Gets the executable folder.
        /// </summary>
        /// <returns></returns>
        private static string GetExecutableFolder()
        {
            // get main module of process
            string fileName = Process.GetCurrentProcess().MainModule.FileName;
            // MainModule is the host process's executable. For an add-in, the default folder is
            // therefore the host's folder, not the folder of the add-in assembly.
            FileInfo executableFile = new FileInfo(fileName);

            // return folder of executable
            return executableFile.Directory.FullName;
        }

        /// <summary>
        /// Loads the configuration if it exists.
        /// </summary>
        /// <param name="configurationFolder">Folder of the configuration</param>
        /// <param name="repositoryName">Name of the repository</param>
        private static void LoadConfigurationIfExists(string configurationFolder, string repositoryName)
        {
            // is the info about the configuration file even existing in the repositoriesConfigurationFiles?
            if (!repositoriesConfigurationFiles.ContainsKey(repositoryName))
            {
                // load referenced log4net configuration file            
                string configurationPath = Path.Combine(configurationFolder, configurationFileName);
                // The path is built once per repository, using whatever file name and folder are
                // stored at that moment, and then cached. The cached FileInfo keeps the existence
                // state read on first access, so a file created later is not noticed.
                FileInfo configurationFile = new FileInfo(configurationPath);

                // save it, 
                repositoriesConfigurationFiles.Add(repositoryName, configurationFile);
            }

            // check if it exists
            if (repositoriesConfigurationFiles[repositoryName].Exists)
            {
                // does repository exist?
                if (repositories.ContainsKey(repositoryName))
                {
                    // is repository instance not null?
                    if (repositories[repositoryName] != null)
                    {
                        // are configuration messages not null?
                        if (repositories[repositoryName].ConfigurationMessages != null)
                        {
                            // is it not already configured?
                            if (repositories[repositoryName].ConfigurationMessages.Count == 0)
                                // configure it
                                XmlConfigurator.Configure(repositories[repositoryName], repositoriesConfigurationFiles[repositoryName]);
                        }
                    }
                }


                
            }
        }
        #endregion
    }
}
