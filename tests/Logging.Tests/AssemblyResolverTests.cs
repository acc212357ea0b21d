/*
 * Compiles a one-class assembly into a folder beside the test binaries and then installs the
 * resolver. It checks that a load by full name finds that assembly there, and that a name with no
 * matching file still ends in FileNotFoundException.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using Microsoft.CSharp;
using SqlDbManagement;
using Xunit;

namespace Logging.Tests
{
    public class AssemblyResolverTests
    {
        [Fact]
        public void FindsAnAssemblyInAFolderBesideTheProgramAndGivesUpOnAnUnknownOne()
        {
            // The resolver searches every folder below the parent of its own folder.
            string side = Path.Combine(Path.GetDirectoryName(typeof(AssemblyResolver).Assembly.Location), "..", "side");
            Directory.CreateDirectory(side);
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { OutputAssembly = Path.Combine(side, "resolverprobe.dll") }, "public class Probe {}");
            Assert.Empty(result.Errors);
            AssemblyResolver.Init();

            Assembly found = Assembly.Load("resolverprobe, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null");

            Assert.NotNull(found.GetType("Probe"));
            Assert.Throws<FileNotFoundException>(() => Assembly.Load("NoSuchAssembly, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
        }
    }
}
