/*
 * Configure only records a file name and folder, which all repositories share. A repository itself
 * is created on the first GetLogger call for its name. Each GetLogger call creates the repository
 * if absent, sets process-wide context properties on the very first call of all, then re-applies
 * the repository's config file whenever that file exists. A repository's file path is fixed the
 * first time it is configured, so later changes to the shared name or folder affect only
 * repositories not yet configured.
 */
namespace WelreTro
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using log4net;
    using log4net.Config;
    using log4net.Repository;

    /// <summary>
    /// Static hub that owns one log4net repository per name and loads its XML config from a file.
    /// By default that file is WelreTro.config in the executable's folder.
    /// </summary>
    public class WelreTro
    {
        #region Constants

        private static string defaultConfigurationFileName = "WelreTro.config";

        private static string defaultRepositoryName = "defaultRepository";
        #endregion

        /// <summary>
        /// Write-only. The value reaches log4net's global context only during the first GetLogger
        /// call, so setting it afterwards leaves the CustomContextId property unchanged.
        /// </summary>
        public static string CustomContextId
        {
            set { customContextId = value; }
        }

        public static string DefaultRepositoryName
        {
            get { return defaultRepositoryName; }
        }

        #region Static Fields

        /// <summary>
        /// Empty means the executable's folder, and the first configuration pass replaces the empty
        /// value with that folder for good.
        /// </summary>
        private static string configurationFolderPath = string.Empty;

        private static string configurationFileName = defaultConfigurationFileName;

        private static Dictionary<string, ILoggerRepository> repositories = new Dictionary<string, ILoggerRepository>();

        /// <summary>
        /// Caches each repository's config file the first time that repository is configured, so
        /// later Configure calls cannot move it.
        /// </summary>
        private static Dictionary<string, FileInfo> repositoriesConfigurationFiles = new Dictionary<string, FileInfo>();

        /// <summary>
        /// Global, not per repository: only the first GetLogger call in the process sets the
        /// context properties.
        /// </summary>
        private static bool initialized = false;

        private static string customContextId = "";
        #endregion

        #region Public Methods

        public static bool IsConfigured()
        {
            return IsConfigured(DefaultRepositoryName);
        }

        /// <summary>
        /// A repository counts as configured once GetLogger has created it, whether or not its
        /// config file exists.
        /// </summary>
        public static bool IsConfigured(string repositoryName)
        {
            if (repositories.ContainsKey(repositoryName))
                return true;

            return false;
        }

        public static void Configure()
        {
            Configure(defaultConfigurationFileName, string.Empty);
        }

        public static void Configure(string configurationFileName, string configurationFolderPath)
        {
            Configure(configurationFileName, configurationFolderPath, defaultRepositoryName);
        }

        /// <summary>
        /// Does nothing for a repository that already exists. Otherwise it stores the name and
        /// folder in the shared fields and calls GetLogger, which creates the repository and loads
        /// the file. Example: Configure("app.config", "", "jobs") loads app.config from the
        /// executable's folder into repository jobs.
        /// </summary>
        public static void Configure(string configurationFileName, string configurationFolderPath, string repositoryName)
        {
            if (IsConfigured(repositoryName))
                return;

            WelreTro.configurationFolderPath = configurationFolderPath;
            WelreTro.configurationFileName = configurationFileName;

            string template = "Repository {0} with Configuration File {1} and Configuration Folder {2} successfully registred";
            string message = string.Format(template, repositoryName, configurationFileName, configurationFolderPath);
            GetLogger(repositoryName, typeof(WelreTro)).Debug(message);
        }

        public static ILog GetLogger(string loggerName)
        {
            AddRepositoryIfNotExist(defaultRepositoryName);

            if (!initialized)
                Initialize(defaultRepositoryName);
            else
                ConfigureRepository(defaultRepositoryName);

            return LogManager.GetLogger(defaultRepositoryName, loggerName);
        }

        public static ILog GetLogger(Type type)
        {
            AddRepositoryIfNotExist(defaultRepositoryName);

            if (!initialized)
                Initialize(defaultRepositoryName);
            else
                ConfigureRepository(defaultRepositoryName);

            return LogManager.GetLogger(defaultRepositoryName, type);
        }

        public static ILog GetLogger(string repositoryName, string loggerName)
        {
            AddRepositoryIfNotExist(repositoryName);

            if (!initialized)
                Initialize(repositoryName);
            else
                ConfigureRepository(repositoryName);

            return LogManager.GetLogger(repositoryName, loggerName);
        }

        public static ILog GetLogger(string repositoryName, Type type)
        {
            AddRepositoryIfNotExist(repositoryName);

            if (!initialized)
                Initialize(repositoryName);
            else
                ConfigureRepository(repositoryName);

            return LogManager.GetLogger(repositoryName, type);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The dictionary check ensures LogManager.CreateRepository runs at most once for each
        /// name.
        /// </summary>
        private static void AddRepositoryIfNotExist(string repositoryName)
        {
            if (!repositories.ContainsKey(repositoryName))
            {
                ILoggerRepository repository = LogManager.CreateRepository(repositoryName);
                repositories.Add(repositoryName, repository);
            }
        }

        /// <summary>
        /// Runs once per process, on whichever repository is requested first. Later repositories
        /// skip the context properties and are only configured.
        /// </summary>
        private static void Initialize(string repositoryName)
        {
            SetGlobalContextProperties();
            ConfigureRepository(repositoryName);
            initialized = true;
        }

        private static void SetGlobalContextProperties()
        {
            log4net.GlobalContext.Properties["ProcessName"] = Process.GetCurrentProcess().ProcessName;
            log4net.GlobalContext.Properties["ProcessId"] = Process.GetCurrentProcess().Id;
            log4net.GlobalContext.Properties["MachineName"] = Environment.MachineName;
            log4net.GlobalContext.Properties["UserName"] = Environment.UserName;
            log4net.GlobalContext.Properties["CustomContextId"] = customContextId;
        }

        private static void ConfigureRepository(string repositoryName)
        {
            if (string.IsNullOrEmpty(configurationFolderPath))
                configurationFolderPath = GetExecutableFolder();

            LoadConfigurationIfExists(configurationFolderPath, repositoryName);
        }

        private static string GetExecutableFolder()
        {
            // Uses the main module's file, so the folder is that of the process executable.
            string path = Process.GetCurrentProcess().MainModule.FileName;
            FileInfo fileInfo = new FileInfo(path);
            string folder = fileInfo.Directory.FullName;
            return folder;
        }

        private static void LoadConfigurationIfExists(string configurationFolder, string repositoryName)
        {
            if (!repositoriesConfigurationFiles.ContainsKey(repositoryName))
            {
                // Joins the folder with the shared file name, e.g. folder App plus WelreTro.config
                // gives App\WelreTro.config.
                string path = Path.Combine(configurationFolder, configurationFileName);
                FileInfo fileInfo = new FileInfo(path);
                repositoriesConfigurationFiles.Add(repositoryName, fileInfo);
            }

            // When the file is missing, the repository is left unconfigured. When present,
            // XmlConfigurator applies it again on every GetLogger call for this repository.
            if (repositoriesConfigurationFiles[repositoryName].Exists)
            {
                XmlConfigurator.Configure(repositories[repositoryName], repositoriesConfigurationFiles[repositoryName]);
            }
        }
        #endregion
    }
}
