/*
 * Hooks the current AppDomain's AssemblyResolve event so that assemblies the runtime cannot find
 * are looked up by file name and loaded from disk. Init must run before those loads happen. After
 * that, ResolveAssembly handles each failed load. It first returns an already loaded assembly with
 * the same full name, and otherwise searches a fixed order of folders. Found paths, and misses
 * stored as null, are kept in a static dictionary keyed by lower-case file name, so later requests
 * for the same name skip the search.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace SqlDbManagement
{
    public class AssemblyResolver
    {
        /// <summary>
        /// Maps a lower-case file name such as "mylib.dll" to the path found for it, or to null
        /// when the search failed; shared by every resolve call.
        /// </summary>
        private static readonly Dictionary<string, string> _dictionaryOfAssemblies = new Dictionary<string, string>();

        /// <summary>
        /// Each call adds another handler, so call it once, before any type from an assembly
        /// outside the normal probing paths is used.
        /// </summary>
        public static void Init()
        {
            System.AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(ResolveAssembly);
        }

        private static Assembly ResolveAssembly(object? sender, System.ResolveEventArgs args)
        {
            Debug.WriteLine($"AssemblyResolver.ResolveAssembly '{args.Name}' aus Assemblies '{Assembly.GetExecutingAssembly().FullName}', {((Assembly.GetEntryAssembly() != null) ? Assembly.GetEntryAssembly().FullName : "")}");

            // Satellite resource assemblies are not handled; returning null leaves them
            // unresolved.
            if ((args.Name.Contains(".resources")))
                return null;

            // Only full display names are handled, since the simple name is taken from the text
            // before the first comma.
            if (!args.Name.Contains(","))
                return null;

            /**
             * MyNamespaceName, Version= 1.2.3.4, Culture = neutral, PublicKeyToken = null
             */
            Assembly? existing = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(o => o.FullName == args.Name);
            if (existing != null)
                return existing;

            /**
             * MyNamespaceName.dll
             */
            string filename = args.Name.Split(',')[0] + ".dll".ToLower();
            Console.WriteLine($"AssemblyResolver.ResolveAssembly '{args.Name}'");

            string cacheKey = Path.GetFileName(filename).ToLower();
            if (!_dictionaryOfAssemblies.TryGetValue(cacheKey, out string? fullname))
            {
                // For a process whose friendly name contains ".gui." and ends in ".exe", the
                // shared common-files folder is tried first; otherwise filename is still a bare
                // name, which File.Exists checks against the current directory.
                if ((sender is AppDomain ad) && (ad.FriendlyName.ToLower().Contains(".gui.")) && (ad.FriendlyName.ToLower().EndsWith(".exe")))
                {
                    filename = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFilesX86), "Fabrikam Common", cacheKey);
                }

                if (!File.Exists(filename))
                {
                    // Next comes the folder of this assembly, then a recursive search under the
                    // full path built from that folder plus a parent-directory segment.
                    filename = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) ?? "", cacheKey);
                    if (!File.Exists(filename))
                    {
                        string path = Path.GetFullPath(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @".\..\");
                        filename = FindFile(path, cacheKey);
                    }
                }

                // A failed search leaves null here, and caching it makes later requests for the
                // name return null at once.
                fullname = filename;
                _dictionaryOfAssemblies.Add(cacheKey, fullname);
            }

            if (String.IsNullOrWhiteSpace(fullname))
                return null;

            /**
             * a. Von fullpath laden
             */
            try
            {
                _dictionaryOfAssemblies.Remove(cacheKey);
                _dictionaryOfAssemblies.Add(cacheKey, fullname);
                // LoadFrom loads by path; any load failure is written to debug output and null is
                // returned.
                return Assembly.LoadFrom(fullname);
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine($"AssemblyResolver.ResolveAssembly '{args.Name}'. Exception: {ex.Message}");
            }

            return null;
        }

        /// <summary>
        /// First file of that name in the folder or below it; folders that cannot be read are skipped.
        /// </summary>
        private static string? FindFile(string folder, string fileName)
        {
            try
            {
                // Files directly in the folder win over subfolders; subfolders are searched
                // depth-first and the search stops at the first hit because Select is evaluated
                // lazily.
                return Directory.GetFiles(folder, fileName).FirstOrDefault()
                    ?? Directory.GetDirectories(folder).Select(subfolder => FindFile(subfolder, fileName)).FirstOrDefault(found => found != null);
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }
    }
}
