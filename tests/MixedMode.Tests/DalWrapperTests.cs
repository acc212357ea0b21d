using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using Microsoft.CSharp;
using Xunit;

namespace MixedMode.Tests
{
    // The DAL wrapper is a DLL that a native program loads from its own folder, outside the
    // program's probing path. The tests load a copy of it from such a folder, with the companion
    // assemblies it resolves placed beside it.
    public class DalWrapperTests
    {
        private static readonly Lazy<Type> interop = new Lazy<Type>(() =>
        {
            string bin = Path.GetDirectoryName(typeof(DalWrapperTests).Assembly.Location);
            string host = Path.Combine(bin, "..", "wrapperhost");
            Directory.CreateDirectory(host);
            File.Copy(Path.Combine(bin, "Belvara.DAL.Wrapper.dll"), Path.Combine(host, "Belvara.DAL.Wrapper.dll"), true);
            foreach (string name in new[] { "Belvara.DataModel", "Belvara.Components", "Belvara.DAL", "Belvara.Business" })
            {
                var result = new CSharpCodeProvider().CompileAssemblyFromSource(
                    new CompilerParameters { OutputAssembly = Path.Combine(host, name + ".dll") }, "public class Probe {}");
                Assert.Empty(result.Errors);
            }
            return Assembly.LoadFrom(Path.Combine(host, "Belvara.DAL.Wrapper.dll")).GetType("DalWrapperInterop", true);
        });

        private static object Call(string method, params object[] args)
        {
            return interop.Value.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
        }

        private static string HostFolder => Path.GetDirectoryName(interop.Value.Assembly.Location);

        [Fact]
        public void ResolveAssemblyLoadsOnlyTheFourCompanionsFromBesideTheWrapper()
        {
            var found = (Assembly)Call("ResolveAssembly", null, new ResolveEventArgs("Belvara.DataModel, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null"));
            Assert.Equal("Belvara.DataModel", found.GetName().Name);
            Assert.Equal(HostFolder, Path.GetDirectoryName(found.Location));

            // A companion whose file is missing, and an assembly beside it that is not a companion.
            Assert.Null(Call("ResolveAssembly", null, new ResolveEventArgs("Belvara.Components.Wrapper")));
            Assert.Null(Call("ResolveAssembly", null, new ResolveEventArgs("Belvara.Business")));
        }

        [Fact]
        public void InitInstanceJoinsTheResolverToTheDomainAndExitInstanceRemovesIt()
        {
            Assert.Equal(1, Call("App_InitInstance", new object[] { null }));
            Assembly components = Assembly.Load("Belvara.Components");
            Assert.Equal(HostFolder, Path.GetDirectoryName(components.Location));

            // The handler goes first; the MFC base ExitInstance that follows is native and not here.
            var exit = Assert.Throws<TargetInvocationException>(() => Call("App_ExitInstance", new object[] { null }));
            Assert.IsType<DllNotFoundException>(exit.InnerException);
            Assert.Throws<FileNotFoundException>(() => Assembly.Load("Belvara.DAL"));
        }
    }
}
