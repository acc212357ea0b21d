/*
 * Loads the assembly named by the ElmPlugin app setting and calls the static Create method of its
 * ElmPlugin type.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

using cytarel.elm.data.interfaces;

namespace cytarel.elm.transmitter.gui.views.common
{
	public static class PluginFactory
	{
		public static IElmPlugin Plugin { get; set; }

		public static IElmPlugin Create( string[] parameters ) {
			try {
				// The array is wrapped in object[] so it arrives as Create's single string[]
				// argument. A missing type or method, a non-IElmPlugin result, or any thrown error
				// gives null.
				return
					Assembly.LoadFrom( ConfigurationManager.AppSettings[ "ElmPlugin" ] )
					        .GetTypes()
					        .FirstOrDefault( o => o.Name == "ElmPlugin" )
					?.GetMethod( "Create", BindingFlags.Static | BindingFlags.Public )
					?.Invoke( null, new object[] {parameters} ) as IElmPlugin;
			}
			catch ( Exception ex ) {
				Trace.TraceError( "Create threw " + ex.Message );
			}
			return null;
		}
	}
}
