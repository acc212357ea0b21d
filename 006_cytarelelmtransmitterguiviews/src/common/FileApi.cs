/*
 * Moves XML file contents between disk and the database through IDatabaseAccess extension methods,
 * and deletes local copies.
 */
using System;
using System.IO;
using System.Linq;

using cytarel.elm.data.data;
using cytarel.elm.data.common;
using cytarel.elm.data.interfaces;

namespace cytarel.elm.transmitter.gui.views.common
{
	public static class FileApi
	{
		public static void WriteXmlFile( this IDatabaseAccess iface, string path, string id, XmlFileType fileType, string requestId ) {
			// The whole file is read into memory before saving; a missing file throws here.
			var file = File.ReadAllBytes( path );
			iface.SaveXmlFile( id, file, fileType, requestId );
		}

		public static bool ReadXmlFile( this IDatabaseAccess iface, string path, string id, XmlFileType fileType ) {
			var file = iface.GetXmlFile( id, fileType );
			// A null or empty result writes nothing and leaves any file at path untouched.
			if ( file?.Any() == true ) {
				File.WriteAllBytes( path, file );
				return true;
			}
			return false;
		}

		public static void DeleteFile( string path ) {
			try {
				if ( File.Exists( path ) ) {
					File.Delete( path );
				}
			}
			catch ( Exception ex ) {
				// The error is shown instead of rethrown, so callers go on as if the delete
				// succeeded.
				MessageBoxExt.ShowError( Properties.Resources.FehlerBeimLoeschenDerXmlDatei + Environment.NewLine + ex.Message );
			}
		}
	}
}
