using System;
using System.IO;
using System.Reflection;

namespace LoggingExample
{
    /// <summary>
    /// Does what a host program does with the logging libraries: hooks up the assembly resolver
    /// (WelreTro.dll lies in the side folder bin/lib, where only the resolver finds it), configures
    /// both logging facades from the config files beside the program, logs through them, shows
    /// what landed in the log files, and finally asks the resolver for a name it can't find.
    /// </summary>
    internal static class Program
    {
        private static readonly string folder = AppDomain.CurrentDomain.BaseDirectory;

        private static int Main()
        {
            SqlDbManagement.AssemblyResolver.Init();
            foreach (string log in new[] { "DravaLio.log", "WelreTro.log" })
                File.Delete(Path.Combine(folder, log));

            Console.WriteLine("--- AssemblyResolver");
            LogThroughDravaLio();
            LogThroughWelreTro();

            foreach (string log in new[] { "DravaLio.log", "WelreTro.log" })
            {
                Console.WriteLine("--- " + log);
                Console.Write(File.ReadAllText(Path.Combine(folder, log)));
            }

                        try
            {
                Assembly.Load("NoSuchAssembly, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            }
            catch (IOException ex)
            {
                Console.WriteLine("NoSuchAssembly: " + ex.GetType().Name);
            }
            return 0;
        }

        private static void LogThroughDravaLio()
        {
            DravaLio.DravaLio.Configure("DravaLio.config", folder);
            DravaLio.DravaLio.GetLogger(typeof(Program)).Info("DravaLio configured: " + DravaLio.DravaLio.IsConfigured());
            DravaLio.LoggingUtility.WriteMessage("Warning through LoggingUtility", DravaLio.LogLevel.Warn);
            DravaLio.LoggingUtility.WriteMessage(typeof(Program), "Debug is below the configured level", DravaLio.LogLevel.Debug);
            DravaLio.LoggingUtility.LogProcessMemory(typeof(Program));
            Console.WriteLine("DravaLio debug enabled: " + DravaLio.LogLevelUtility.IsLogLevelEnabled(DravaLio.LogLevel.Debug));
        }

        private static void LogThroughWelreTro()
        {
            WelreTro.WelreTro.Configure("WelreTro.config", folder);
            WelreTro.WelreTro.GetLogger(typeof(Program)).Info("WelreTro configured: " + WelreTro.WelreTro.IsConfigured());
            WelreTro.LoggingUtility.WriteMessage("WelreTro", "Error through LoggingUtility", new InvalidOperationException("sample"));
            Console.WriteLine("WelreTro loaded from: " + typeof(WelreTro.WelreTro).Assembly.Location);
        }
    }
}
