/*
 * Licensing and authorization object exposed to COM: it reads a local XML configuration, connects
 * to a license server, loads a user database, authenticates users and answers rights, product and
 * license-status queries. MELRADEXSplash has to run first, because it sets the server connection
 * handle, the user database and the main path. MELRADEXLogin then picks the XPath of the node
 * whose rights apply, and MELRADEXHasRights, MELRADEXGetInfo and the external-identity methods
 * read that shared state. MELRADEXIsProduct acquires product licences and records each one in a
 * list and in a semicolon-delimited code cache, which MELRADEXGetInfo and MELRADEXLicenseExists
 * reuse. After ForceLicRelease has released the licences and disconnected, whether called directly
 * or from the finalizer, the entry points that check the release flag refuse further work.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using ELBELOR.Auth0;
using ELBELOR.Auth0.View;
using ELBELOR.Auth0.ViewModel;
using Microsoft.Win32;

namespace ELBELOR
{
	/// <summary>
	/// Registered with COM under a fixed class ID and ProgID. With ClassInterfaceType.None, COM
	/// clients see only the members of ISPISecurity and no generated class interface. The same
	/// class ID string is kept in ELBELOR_CLSID for the registration functions at the end of the
	/// class.
	/// </summary>
	[Guid("4EABE692-98A1-4301-AC5A-C1781D0297A1")]
	[ProgId("MELRADEXSecurity.ElbeLor")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class MELRADEXSecurity : ISPISecurity
	{
		/// <summary>
		/// Win32 shell call that writes the path of a known folder, chosen by its numeric ID, into
		/// the supplied StringBuilder. Only SetDefaultMELRADEXSecurityConfigPath uses it.
		/// </summary>
		[DllImport("shell32.dll")]
		static extern Int64 SHGetFolderPath(IntPtr hwndOwner, int nFolder, IntPtr hToken, uint dwFlags, StringBuilder pszPath);

		/// <summary>
		/// Win32 call that maps a local drive name such as "S:" to the remote name it is connected
		/// to. A return value of 0 means success, and cbRemoteName carries the buffer size in
		/// characters. MELRADEXSplash uses it to find the license server host when the database
		/// path is on a mapped drive.
		/// </summary>
		[DllImport("mpr.dll", EntryPoint = "WNetGetConnection")]
		public static extern int WNetGetConnectionA(
			string lpszLocalName,
			StringBuilder lpszRemoteName,
			ref int cbRemoteName);
		
		/// <summary>
		/// Full path of the user database file, built in MELRADEXSplash from the FileSharing
		/// licence source. The external-identity methods reload and save the database at this path.
		/// </summary>
		private string userDatabaseFilePath;

		/// <summary>
		/// Loaded in MELRADEXSplash. The login, rights, info and external-identity methods all read
		/// its XmlDocument, so they need MELRADEXSplash to have run first.
		/// </summary>
		private MELRADEXUserDatabase melradexUserDatabase;

		/// <summary>
		/// Per-user rights file (a .Lic file in the main path), loaded lazily by MELRADEXHasRights.
		/// MELRADEXLogin and MELRADEXGetAllUserExternalIdentities set it to null so that it is
		/// reloaded for a new rights path.
		/// </summary>
		private XmlDocument xmlContents;
		/// <summary>
		/// Identity of the user from the last password match, set by ConfigureExternalIdentity.
		/// </summary>
		private MELRADEXExternalIdentity melradexExternalIdentity;
		/// <summary>
		/// Cache of function IDs that MELRADEXHasRights has already granted through the rights
		/// file; key and value are the same ID. It is cleared together with xmlContents whenever
		/// the rights path changes.
		/// </summary>
		private 	ListDictionary chechRights=new ListDictionary();
		/// <summary>
		/// Splash form, kept while a modeless splash is shown so that a later MELRADEXSplash call
		/// in another mode can close it.
		/// </summary>
		private frmsplash	frmmain;
		/// <summary>
		/// Product code table built in the constructor. Each entry is
		/// "weight;line;name;description;code;pid", with the weight zero-padded to 10 digits, and
		/// the table is sorted so that the header row ends up last.
		/// </summary>
		private string[] vtCodes;
		/// <summary>
		/// XPath of the node whose rights apply to the current user, chosen by
		/// ConfigureAuthorizationTree. When it is empty, MELRADEXHasRights checks only the
		/// licence-wide rights list.
		/// </summary>
		private string m_xsltRightsPath;
		/// <summary>
		/// Set only after MELRADEXLogin finds both a password match and a rights node. The
		/// external-identity methods require it through ThrowIfNotAuthenticated.
		/// </summary>
		private ISPICredentials m_authenticatedCredentials = null;
		private string sLang = null;
		/// <summary>
		/// Directory of the FileSharing licence source. Per-user .Lic files and the Assistent
		/// warning pages are resolved against it.
		/// </summary>
		private string sMainPath = null;
		/// <summary>
		/// Product codes already licensed, kept wrapped in semicolons, e.g. ";12;15;", so that a
		/// code can be tested with IndexOf(";" + code + ";") without matching part of another code.
		/// </summary>
		private string sCodesCatched = ";";
		/// <summary>
		/// Records of held licences as strings with fields separated by "~". On connecting,
		/// MELRADEXSplash adds "handle~group~OK", and MELRADEXIsProduct adds "value~feature" for
		/// each acquired product. ForceLicRelease passes the leading number to ReleaseLicence, and
		/// the refresher receives this list.
		/// </summary>
		private ArrayList vect = new ArrayList();
		private string xmlCfgPath = string.Empty;
		/// <summary>
		/// RSA key XML taken from the configuration and passed to MELRADEXUserDatabase for reading
		/// the database.
		/// </summary>
		private string RSAEnc = null;
		/// <summary>
		/// iApp identifies the calling application from the version suffix (0 when the suffix is
		/// unknown, 1 to 5 for known ones). hSafenet is the license server connection handle and
		/// stays 0 while not connected.
		/// </summary>
		private int iApp = 0, hSafenet = 0;
		/// <summary>
		/// Set by ForceLicRelease. Once it is true, the splash, login, rights, product and info
		/// entry points return failure values.
		/// </summary>
		private bool bForceLicRelease = false;
		/// <summary>
		/// Result of the virtual-environment check in the constructor. MELRADEXGetInfo clears it
		/// when the licence allows virtual environments.
		/// </summary>
		private bool bIsVirtualizied = false;
		private bool bIsCitrixEnvironment = false;
		private const string ELBELOR_CLSID = "{4EABE692-98A1-4301-AC5A-C1781D0297A1}";
		private const string ELBELOR_TypeLib = "{C510F6CB-F60D-4C4B-8EE2-754E63F16582}";
		/// <summary>
		/// Background component given the licence list; MELRADEXIsProduct starts it, and
		/// ForceLicRelease stops it and drops it.
		/// </summary>
		private frmRefresher fRefresher = new frmRefresher();

		private MELRADEXCredentialsGetter m_credentialsGetter = new MELRADEXCredentialsGetter();

		private string melradexAuthorizationUserName = string.Empty;
		/// <summary>
		/// Rent licences with this many remaining days or fewer trigger the warning dialog in
		/// MELRADEXGetInfo with Idx1 2.
		/// </summary>
		private static readonly int AnzahlTageVorAblaufMietlizenzWarnen = 40;

		/// <summary>
		/// License server host. It starts as localhost, and MELRADEXSplash replaces it with the
		/// host of the database path or with the configured host override.
		/// </summary>
		private string sUserServer = "localhost";

		/// <summary>
		/// Reads the configuration from the default path, so construction fails if that file is
		/// missing or is not valid XML. Logging is switched on only when an enabled MELRADEXLog
		/// node has non-empty text, and that text becomes the log path. The constructor then sets
		/// the thread culture, records the virtual-environment check and builds vtCodes from the
		/// embedded product list.
		/// </summary>
		public MELRADEXSecurity()
		{

			this.SetDefaultMELRADEXSecurityConfigPath();
			var p = new XmlDocument();
			p.Load(this.xmlCfgPath);
			// The XPath filter [@Enabled='True'] is case-sensitive, so any other spelling of the
			// attribute value leaves logging off.
			Log.LogPath = p.SelectSingleNode("/MELRADEXSecurity/MELRADEXLog[@Enabled='True']") is null ? "" : p.SelectSingleNode("/MELRADEXSecurity/MELRADEXLog[@Enabled='True']").InnerText;

			if (string.IsNullOrEmpty(Log.LogPath) == false)
			{
				Log.ConsoleOutputEnabled = false;
				Log.FileOutputEnabled = true;
				Log.InfoLogEnabled = true;
				Log.ErrorLogEnabled = true;
				Log.TraceLogEnabled = true;
			}
			else
			{
				Log.ConsoleOutputEnabled = false;
				Log.FileOutputEnabled = false;
				Log.InfoLogEnabled = false;
				Log.ErrorLogEnabled = false;
				Log.TraceLogEnabled = false;
			}

			// SetLanguage changes the culture of the constructing thread only; other threads keep
			// their own culture.
			this.SetLanguage();
			this.bIsVirtualizied = ElbeLorToolsWrapper.IsVirtualEnvironment();
			this.bIsCitrixEnvironment = false;
			this.melradexAuthorizationUserName = string.Empty;

			Log.Info("New MELRADEXSecurity instance created.");
			sLang = MELRADEXTranslator.TwoLetterLanguageCode;
			Log.Info("Language: " + sLang);

			// get codes from txt
			XmlDocument xmlSite = new XmlDocument();
			// Only products whose licensing child element has a non-empty Group attribute become
			// rows. A selected product missing any of the six child elements makes
			// SelectSingleNode return null, and the constructor throws.
			xmlSite.LoadXml(GeneralRes.Codes_txt);
			// Header row. It is row 0 here and is skipped by the padding loop; after sorting it is
			// the last entry, which the code-scanning loops leave out.
			string sContenut = "Wertigkeit;Lines_Name;Products_Name;Description;Code;PidNr\r\n";
			foreach (XmlNode nod in xmlSite.SelectNodes("/Products/Product[Safenet[@Group!='']]"))
			{
				sContenut += nod.SelectSingleNode("Wertigkeit").InnerText + ";"
					+ nod.SelectSingleNode("Linie").InnerText + ";"
					+ nod.SelectSingleNode("Name").InnerText + ";"
					+ nod.SelectSingleNode("Typ").InnerText + ";"
					+ nod.SelectSingleNode("Code").InnerText + ";"
					+ nod.SelectSingleNode("Pid").InnerText + "\r\n";
			}
			vtCodes = sContenut.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
			// Left-pads the weight column to 10 digits so that the string sort orders rows by
			// numeric weight. Example: "25;Line;Name;Typ;12;7" gives sTemp "000000000025", whose
			// last 10 characters are "0000000025", and the row becomes
			// "0000000025;Line;Name;Typ;12;7". A weight longer than 10 digits keeps only its last
			// 10.
			for (int i = 1; i < vtCodes.Length; i++)
			{
				string	sBackup = vtCodes[i].Substring(vtCodes[i].IndexOf(";"));
				string	sTemp = "0000000000" + vtCodes[i].Split(';')[0];
				vtCodes[i] = sTemp.Substring(sTemp.Length - 10) + sBackup;
			}
			// Rows starting with digits sort before the header, which starts with a letter.
			// vtCodes therefore runs from the lowest to the highest weight and ends with the
			// header.
			Array.Sort(vtCodes);
			Log.Info("Codes loaded: {0}", vtCodes.Length);

		}
		
		/// <summary>
		/// Finalizer: releases licences and disconnects unless the lower-cased process command line
		/// contains the given definition file name. It runs on the finalizer thread, at a time the
		/// garbage collector chooses.
		/// </summary>
		~MELRADEXSecurity()
		{
			if (!Environment.CommandLine.ToLower().Contains("pexport_peopleplus.def"))
			{
				this.ForceLicRelease();
			}
		}

		#region ISPISecurity Members

		/// <summary>
		/// Builds the default configuration path from the shell folder with ID 35 plus a fixed
		/// relative path. MELRADEXSecurityConfigPath can replace it afterwards.
		/// </summary>
		private void SetDefaultMELRADEXSecurityConfigPath()
		{
			var sb = new StringBuilder(256);
			SHGetFolderPath(IntPtr.Zero, 35, IntPtr.Zero, 0, sb);
			this.xmlCfgPath = sb.ToString() + "\\Sage\\Data\\Config\\MELRADEXSecurity.config";
		}

		/*[Tool corect session client server]*
		 * @param sVersion: version and divider 
		 */
		public bool MELRADEXSplash(string sVersion, MELRADEXLicenceMode lm, MELRADEXSplashMode sm)
		{
			// Validates the version, loads the configuration, connects to the license server once
			// and loads the user database. It then shows, times or closes the splash form
			// according to sm. After ForceLicRelease it only logs and returns false.
			if (this.bForceLicRelease)
			{
				Log.Error("While on splash, connection to License Server was already closed.");
				return false;
			}

			// MELRADEXSecurity needs to know where to get default config - backwards
			// compatibility for scenarios where this was not handled by EXEs.
			if (string.IsNullOrEmpty(this.xmlCfgPath))
			{
				// The path can be empty here only if MELRADEXSecurityConfigPath was set to null or
				// empty, because the constructor always fills it.
				this.SetDefaultMELRADEXSecurityConfigPath();
			}

			const bool isMelradexLsModeEnabled = false;
			// The client version object validates sVersion and may rewrite it. The rewritten
			// string is split into dot-separated parts below; an optional fifth part names the
			// calling application.
			var clientVersion = new MELRADEXClientVersion(sVersion, isMelradexLsModeEnabled);

			if (!clientVersion.ClientVersionIsValid)
			{
				Log.Error("Client version is invalid!");
				return false;
			}

			sVersion = clientVersion.RewrittenClientVersion;

			string[] info = sVersion.Split('.');

			// Every mode except Core needs at least four dot-separated parts. For example, "1.2.3"
			// with Show throws here, while "1.2.3.4.A" passes and its fifth part "A" selects the
			// application below.
			if (sm != MELRADEXSplashMode.Core && info.Length < 4)
			{
				throw new InvalidOperationException("The flag is not supported.");
			}

			// Only FileSharing is handled; any other licence mode throws ArgumentException before
			// anything is loaded.
			switch (lm)
			{				
				case MELRADEXLicenceMode.FileSharing:
					// read configuration file
					XmlDocument xmlCfg = new XmlDocument();
					try
					{
						xmlCfg.Load(this.xmlCfgPath);
						
						// Database path = the text of the FileSharing LicenceSource node (a
						// directory) combined with its File attribute. A missing node or attribute
						// throws, and the catch below reports it.
						this.userDatabaseFilePath = Path.Combine(xmlCfg.SelectSingleNode("/MELRADEXSecurity/LicenceSource[@Type='FileSharing']").InnerText, xmlCfg.SelectSingleNode("/MELRADEXSecurity/LicenceSource[@Type='FileSharing']").Attributes.GetNamedItem("File").InnerText);
						Log.Info("License file location: {0}", userDatabaseFilePath);
						
						// logon specific
						int nBufferAllocateForName = 510;
						// nBufferAllocateForName is passed by reference so that WNetGetConnection
						// can report the size it needs when the buffer is too small.
						var sbServerName = new StringBuilder(nBufferAllocateForName);
						var uri = new Uri(userDatabaseFilePath);
						if (uri.Host.Length == 0)
						{
							var di = new DirectoryInfo(userDatabaseFilePath);
							if (WNetGetConnectionA(di.Root.ToString().TrimEnd('\\'), sbServerName, ref nBufferAllocateForName) == 0)
							{
								uri = new Uri(sbServerName.ToString());
								this.sUserServer = uri.Host;
							}
						}
						else
						{
							this.sUserServer = uri.Host;
						}

						// A non-blank host override in the configuration takes precedence over the
						// host derived from the path.
						var sentinelHost = xmlCfg.SelectSingleNode("/MELRADEXSecurity/SentinelHost")?.InnerText;

						if (!string.IsNullOrWhiteSpace(sentinelHost))
						{
							this.sUserServer = sentinelHost;
						}

						Log.Info("User server / Sentinel host: {0}", sUserServer);
						// logon specific

						this.RSAEnc = xmlCfg.SelectSingleNode("/MELRADEXSecurity/RSAKeyValue").OuterXml;

						// backward compatiblility
						if (sm == MELRADEXSplashMode.Core && info.Length == 5 && info[4] == "i")
						{
							sm = MELRADEXSplashMode.Hide;
						}
						
						// backward compatiblility
						if (sm != MELRADEXSplashMode.Core && this.hSafenet == 0)
						{
							// The fifth version part chooses the licence group passed to
							// ConnectToServer and sets iApp. "i" and "S" share a group and iApp 1.
							// "Anbu" and "Kore" set iApp 4 and 5 but keep the group "unknown". Any
							// other or missing suffix gives iApp 0.
							var uType = info.Length == 5 ? info[4] : string.Empty;
							var  @group = "unknown";

							// logon specific
							switch (uType)
							{
								case "i":
									@group = "S50_R_ACT";
									this.iApp = 1;
									break;
								case "S":
									@group = "S50_R_ACT";
									this.iApp = 1;
									break;
								case "A":
									@group = "S50_A_ACT";
									this.iApp = 2;
									break;
								case "L":
									@group = "S50_L_ACT";
									this.iApp = 3;
									break;
								case "Anbu":
									this.iApp = 4;
									break;
								case "Kore":
									this.iApp = 5;
									break;
								default:
									this.iApp = 0;
									break;
							}
							// logon specific

							this.hSafenet = ElbeLorToolsWrapper.ConnectToServer(@group, this.sUserServer, "");
							
							// While the licence is in the Grace state, the date the grace period
							// was first seen is stored in the Grace attribute as yyyyMMdd and
							// written back to the configuration file. Later starts keep that date,
							// and the attribute is removed once the licence leaves Grace.
							// MELRADEXGetInfo with Idx1 2 reads this date to count grace days.
							FeatureLicenceType licenceType;
							SENTINEL_STATUS_CODE licenceTypeStatusCode = ElbeLorToolsWrapper.GetFeatureLicenceType(out licenceType);
							Log.Info("License type check: {0}; Feature license type: {1}", licenceTypeStatusCode.ToString(), licenceType.ToString());
							if (FeatureLicenceType.Grace == licenceType)
							{
								var sGrace = DateTime.Now.ToString("yyyyMMdd");
								if (xmlCfg.SelectSingleNode("/MELRADEXSecurity/LicenceSource").Attributes.GetNamedItem("Grace") is not null)
								{
									sGrace = xmlCfg.SelectSingleNode("/MELRADEXSecurity/LicenceSource").Attributes.GetNamedItem("Grace").Value;
								}
								else
								{
									// Both lookups return the first LicenceSource element: the
									// first adds the empty attribute, the second sets its value,
									// and the whole file is then saved.
									xmlCfg.SelectSingleNode("/MELRADEXSecurity/LicenceSource").Attributes.Append(xmlCfg.SelectSingleNode("/MELRADEXSecurity/LicenceSource").OwnerDocument.CreateAttribute("Grace"));
									xmlCfg.SelectSingleNode("/MELRADEXSecurity/LicenceSource").Attributes.GetNamedItem("Grace").Value = sGrace;
									xmlCfg.Save(this.xmlCfgPath);
								}
							}
							else if (xmlCfg.SelectSingleNode("/MELRADEXSecurity/LicenceSource").Attributes.GetNamedItem("Grace") is not null)
							{
								xmlCfg.SelectSingleNode("/MELRADEXSecurity/LicenceSource").Attributes.RemoveNamedItem("Grace");
								xmlCfg.Save(this.xmlCfgPath);
							}
							// logon specific
							
							this.vect.Add(this.hSafenet + "~" + @group + "~OK");

							// backward compatiblility
							if (sm == MELRADEXSplashMode.Hide && info.Length == 5 && info[4] == "i")
							{
								// Restores Core for the "i" suffix, so such a call connects but
								// shows no splash form and returns true at the end.
								sm = MELRADEXSplashMode.Core;
							}
						}

						
					}
					catch (Exception ex)
					{
						// Any exception from the block above, such as a missing XML node or a
						// failed connection step, is logged and rethrown as this single
						// ApplicationException. The original exception is not attached to it.
						Log.Error("The configuration file was not found.");
						Log.Error("Exception: {0}", ex.Message);
						if (ex.InnerException != null)
							Log.Error("Inner: {0}", ex.InnerException.Message);

						throw new ApplicationException("The configuration file was not found.");
					}
					if (xmlCfg.OuterXml == "")
					{
						Log.Error("The configuration file is invalid.");
						throw new ApplicationException("The configuration file is invalid.");
					}
					try
					{
						byte[] resmgr;
						// A French UI culture selects a different embedded resource for the
						// database reader; every other language uses the default one.
						if (Application.CurrentCulture.TwoLetterISOLanguageName.ToLower() == "fr")
						{
							resmgr = ResXML.MELRADEXSecurityCHF_cache;
						}
						else
						{
							resmgr = ResXML.MELRADEXSecurity_cache;
						}
						this.melradexUserDatabase = new MELRADEXUserDatabase(this.RSAEnc, resmgr);
						this.sMainPath = xmlCfg.SelectSingleNode("/MELRADEXSecurity/LicenceSource[@Type='FileSharing']").InnerText;
						this.userDatabaseFilePath = Path.Combine(this.sMainPath, xmlCfg.SelectSingleNode("/MELRADEXSecurity/LicenceSource").Attributes.GetNamedItem("File").Value);
						this.melradexUserDatabase.LoadUserDatabase(this.userDatabaseFilePath);
					}
					catch (Exception ex)
					{
						Log.Error("The licence file was not found.");
						Log.Error("Exception: {0}", ex.Message);
						if (ex.InnerException != null)
							Log.Error("Inner: {0}", ex.InnerException.Message);
						// Any failure while creating or loading the database, such as an
						// unreadable file, surfaces as this ApplicationException.
						throw new ApplicationException("The licence file was not found.");
					}
					break;
				default:
					throw new ArgumentException("The Licence Mode is not supported.");
			}
			// create the splash screen
			try
			{
				ResourceManager rm=null;
				rm=new ResourceManager("ELBELOR.GeneralRes", typeof(GeneralRes).Assembly);
				ResourceManager rmRF=new ResourceManager("ELBELOR.Properties.Resources", typeof(GeneralRes).Assembly);
				// Core shows nothing and falls through to return true. Sage, Show and Timed build
				// the splash form. Every other mode, such as Hide, closes a splash left open by an
				// earlier call and returns true.
				if (sm != MELRADEXSplashMode.Core)
				{
					if (MELRADEXSplashMode.Sage == sm || MELRADEXSplashMode.Show == sm || MELRADEXSplashMode.Timed == sm)
					{

						// iApp 3 selects the alternative splash image; every other value uses the
						// default one.
						Image img = this.iApp == 3 ? (Image)rm.GetObject("Splash_Privolia_Lohn") : (Image)rm.GetObject("Splash_Privolia");
						this.frmmain = new frmsplash();
						this.frmmain.pbsplash.Image = img;
						this.frmmain.Size = frmmain.pbsplash.Size;

						XmlDocument xmlSage = new XmlDocument();
						xmlSage.Load(this.xmlCfgPath);
						FeatureLicenceType licenceType;
						SENTINEL_STATUS_CODE licenceTypeStatusCode = ElbeLorToolsWrapper.GetFeatureLicenceType(out licenceType);
						Log.Info("License type check: {0}; Feature license type: {1}", licenceTypeStatusCode.ToString(), licenceType.ToString());
						// The licence type's integer value selects the second text line: values 0
						// and 2 use the resource ending in App1, and all others use the one ending
						// in App2.
						var licensenUsage = ((int)licenceType).ToString();

						// NOTE: Splash message is no longer updated dynamically, still displaying "Demo" when started in grace or by Activate.
						this.frmmain.SetLine2(rmRF.GetString("frmsplash_lblline2_App" + ((licensenUsage == "0" || licensenUsage == "2") ? "1" : "2")));
						// iApp 0 gets an empty first line. Otherwise the resource key is
						// frmsplash_lblline1_App plus iApp, e.g. App3 for the suffix "L".
						if (this.iApp == 0)
						{
							this.frmmain.SetLine1(string.Empty);
						}
						else
						{
							this.frmmain.SetLine1(rmRF.GetString("frmsplash_lblline1_App" + this.iApp.ToString()));
						}

						if (MELRADEXSplashMode.Sage == sm) 
						{	//.B2 Client (Core mit Splash) 1 Sec anzeigen für ganze B2
							// The interval is set on the form's timer before ShowDialog.
							// ShowDialog blocks this call until the form closes, and frmmain is
							// then cleared so that a later Hide call has nothing to close.
							this.frmmain.timersplash.Interval = 1000;
							this.frmmain.timersplash.Enabled = true;
							this.frmmain.ShowDialog();
							this.frmmain = null;
						}
						else 
						{ 
							if (MELRADEXSplashMode.Timed == sm) 
							{	//.Rewe/.Build (Core mit Splash) 2 Sec anzeigen für Rewe und Build-Web-Ini
								// Timed shows the form modelessly with a 2000 ms timer interval,
								// so MELRADEXSplash returns while the splash is still visible.
								// Refresh paints it immediately.
								this.frmmain.timersplash.Interval = 2000;
								this.frmmain.timersplash.Enabled = true;
								this.frmmain.Show();
								this.frmmain.Refresh();
							}
							else
							{	
								// Show mode uses no timer. The form stays in frmmain until a later
								// call in another mode, such as Hide, closes it.
								this.frmmain.Show();
								this.frmmain.Refresh();     //mit Show() zeigt er den Splash immer am Schluss an
							}							//.Vom Splash kann man immer nur 1x gleichzeitig eine Instanz ausführen! Macht kein Probleme,
						}						//..weil er auch sofort wieder geschlossen wird.						
					}
					else
					{
						if (frmmain is not null)
						{
							frmmain.Close();
						}
						frmmain = null;
						return true;
					}
				}
				rm=null;
			}
			catch (Exception ex)
			{
				// Any exception while loading resources or building or showing the splash is
				// logged and rethrown as this ArgumentException.
				Log.Error("The Version is incorrect.");
				Log.Error("Exception: {0}", ex.Message);
				if (ex.InnerException != null)
					Log.Error("Inner: {0}", ex.InnerException.Message);
				throw new ArgumentException("The Version is incorrect.");
			}
			return true;
		}

		/*[Tool corect session client server]*
		 * @param smathMand
		 * @param sUser
		 * @param sPwd
		 * @param am: aplicatie
		 * @param bPwSafe:do you want to save the password ?
		 */
		public string MELRADEXLogin(string sPathMand, string sUser, string sPwd, MELRADEXApplication am, bool bSavePwd)
		{
			// Returns the user's id from the database on success and an empty string on every
			// failure; it throws only when the database XML is empty. The user name is matched
			// without regard to case, while the password must match exactly.
			Log.Info("Login in...");
			if (this.bForceLicRelease)
			{
				Log.Error("While trying to log in, connection to License Server was already closed.");
				return "";
			}
			
			// reinitialize result xslt
			this.m_xsltRightsPath = "";
			
			// init result xml
			this.xmlContents = null;
			// State from an earlier login is cleared before any check, so a failed login leaves no
			// rights path and no cached rights behind.
			this.chechRights.Clear();

			if (sPathMand==null)
				sPathMand = "";
			if (sUser==null)
				sUser = "";
			if (sPwd==null)
				sPwd = "";

			// The company path is upper-cased. For Rewe, a non-empty path without SFBINI.DAT gets
			// it appended, e.g. "C:\MAND1" becomes "C:\MAND1\SFBINI.DAT". The result is later
			// compared with the firmsElement text in the database.
			sPathMand = sPathMand.ToUpper();
			switch (am)
			{
				case MELRADEXApplication.Rewe:
					if (sPathMand.LastIndexOf("SFBINI.DAT")==-1 && sPathMand != "")
						sPathMand = sPathMand + "\\" + "SFBINI.DAT";
					break;
				case MELRADEXApplication.Auftrag:
					break;
				case MELRADEXApplication.Lohn:
					break;
			}
			if (this.melradexUserDatabase.XmlDocument.OuterXml == "")
			{
				Log.Error("The Licence file is invalid.");
				throw new ApplicationException("The Licence file is invalid.");
			}

			// Replaces the typed name with the stored spelling of an enabled, visible user, e.g.
			// "admin" becomes "Admin". Unknown, disabled or hidden users end the login here.
			sUser = GetPersistedUserNameForCaselessUserName(sUser);
			if (sUser == null)
			{
				Log.Info("User login does not exists in the license file.");
				return "";
			}
			// nu accepta login windows
			if (this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[@name=" + XPathLiteral(sUser) + "]/windowsLogin").InnerText == "1")
			{
				Log.Info("Login is Windows Login");
				// A user flagged windowsLogin=1 may log in only under their own Windows account.
				// The domain prefix is cut off, e.g. "CORP\jdoe" becomes "jdoe", and the result is
				// compared with the stored name without regard to case.
				string winLogin = WindowsIdentity.GetCurrent().Name;
				if (winLogin.IndexOf("\\")>0)
					winLogin = winLogin.Substring(winLogin.IndexOf("\\") + 1);
				int iCompare = String.Compare(sUser,winLogin, true);
				if (iCompare != 0)
				{
					Log.Error("Provided login does not match Windows Identity.");
					return "";
				}
			}
			// nu accepta login windows
			
			XmlNode loginUserNode = this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[@name=" + XPathLiteral(sUser) + " and @enabled='yes' and @visibility='true']");
			// A user may have several pwd elements, and any one that equals sPwd exactly is
			// accepted.
			if (loginUserNode is not null && loginUserNode.SelectNodes("pwd").Cast<XmlNode>().Any(pwdNode => pwdNode.InnerText == sPwd))
			{
				// Credentials and the authorization user name are stored only when
				// ConfigureAuthorizationTree finds a rights node; otherwise the empty result is
				// returned.
				var result = this.ConfigureAuthorizationTree(sPathMand, sUser, sPwd, am);

				if (string.IsNullOrEmpty(result) == false)
				{
					MELRADEXCredentials newCredentials = new MELRADEXCredentials();
					newCredentials.UserName = sUser;
					newCredentials.SetPasswordPlainText(sPwd);

					this.m_authenticatedCredentials = newCredentials;
					this.melradexAuthorizationUserName = sUser;
				}

				// The external identity is read after any password match, whether or not a rights
				// node was found.
				this.ConfigureExternalIdentity(sUser);
				return result;
			}
			Log.Error("Password does not match.");
			return ""; 				
		}

		/*[Tool corect session client server]*/
		public bool MELRADEXHasRights(string sIDFunction)
		{
			// Checks in this order: a licence component with this id, then the cached grants, then
			// the user's rights file together with the licence-wide list. When there is no rights
			// path, only the licence-wide list is consulted.
			if (this.bForceLicRelease)
			{
				Log.Error("While checking rights, connection to License Server was already closed.");
				return false;
			}

			// A matching licence Component grants the function to everyone, with no login needed.
			if (this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/Components/Component[@id=" + XPathLiteral(sIDFunction) + "]") is not null)
			{
				return true;
			}
			if (this.m_xsltRightsPath!="" && this.m_xsltRightsPath!=null)
			{
				if (this.melradexUserDatabase.XmlDocument.SelectSingleNode(this.m_xsltRightsPath) is not null)
				{
					// The rights file is read once per rights path. MELRADEXLogin and
					// MELRADEXGetAllUserExternalIdentities reset xmlContents so that the next call
					// reloads it.
					if (this.xmlContents==null)
					{
						this.xmlContents=new XmlDocument();
						string sRights="";
						// For a firm node, the file name comes from the rgts Ref template: %USER%
						// and %GROUP% both become the id two levels up, and %FIRM% becomes the
						// firm's name. Example: Ref "%USER%_%FIRM%.Lic" with id "7" and firm "M1"
						// gives "7_M1.Lic". Other nodes use their own id plus ".Lic", e.g.
						// "7.Lic".
						if (this.m_xsltRightsPath.IndexOf("firms/firm")>0)
						{
							sRights = this.melradexUserDatabase.XmlDocument.SelectSingleNode(this.m_xsltRightsPath).SelectSingleNode("rgts").Attributes.GetNamedItem("Ref").Value;
							sRights = sRights.Replace("%USER%",this.melradexUserDatabase.XmlDocument.SelectSingleNode(this.m_xsltRightsPath).SelectSingleNode("../../id").InnerText);
							sRights = sRights.Replace("%GROUP%",this.melradexUserDatabase.XmlDocument.SelectSingleNode(this.m_xsltRightsPath).SelectSingleNode("../../id").InnerText);
							sRights = sRights.Replace("%FIRM%",this.melradexUserDatabase.XmlDocument.SelectSingleNode(this.m_xsltRightsPath).Attributes.GetNamedItem("name").Value);
						} 
						else
						{
							sRights = this.melradexUserDatabase.XmlDocument.SelectSingleNode(this.m_xsltRightsPath).SelectSingleNode("id").InnerText + ".Lic";
						}
						sRights = Path.Combine(this.sMainPath, sRights);
						// A missing file leaves xmlContents as an empty document. The rgts lookup
						// below is then null, and every function not already cached is refused.
						if (File.Exists(sRights))
						{
							this.xmlContents.Load(sRights);
						}
					}
					// A grant needs the id to occur, ignoring case, inside both the user's rgts
					// element and the licence's rgt element with id '0'. This is a text search of
					// their XML, not a match on an id attribute. Positive results are cached in
					// chechRights.
					if (chechRights.Contains(sIDFunction))
					{
						return true;
					}
					else if (this.xmlContents.SelectSingleNode("/rgts")?.OuterXml.IndexOf(sIDFunction, StringComparison.OrdinalIgnoreCase) >0
                             && this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/rgts/rgt[@id='0']").OuterXml.IndexOf(sIDFunction, StringComparison.OrdinalIgnoreCase) > 0)
					{
						chechRights.Add(sIDFunction,sIDFunction);
						return true;
					}
					else
					{
						return false;
					}
				}
				// The rights path no longer selects a node, so nothing is granted.
				return false;
			} 
			else 
			{
				// Without a rights path, only descendants of the licence-wide rgt with id '0' that
				// carry this id count.
				return this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/rgts/rgt[@id='0']//rgt[@id=" + XPathLiteral(sIDFunction) + "]") is not null;
			}
		}

		/*[Tool corect session client server]*/
		public bool MELRADEXIsProduct(ref MELRADEXLicense lm, string sProducts, ref short sProduct)
		{
			// In Calculate mode, picks the requested code with the highest weight and tries to
			// acquire its licence feature. On failure it drops that code and retries with the next
			// best, and it returns true with sProduct set to the licensed code. Every other mode
			// only answers true for Professional or Fix.
			if (this.bForceLicRelease)
			{
				Log.Error("While checking if it's a product, connection to License Server was already closed.");
				return false;
			}

			// sProduct == -2 marks an internal recursive call. Such a call only recomputes the
			// best remaining code into sProduct and returns false without acquiring anything.
			bool bRecursiv = sProduct == -2;
			var xmlCfg = new XmlDocument();
			xmlCfg.Load(this.xmlCfgPath);
			var sCodesCfg = "";
			// The configured product list takes precedence over the embedded one. Otherwise the
			// codes come from every embedded product with a licensing group except code 53, e.g.
			// "12;15;20" once the trailing semicolon is removed.
			if (xmlCfg.SelectSingleNode("/MELRADEXSecurity/Products/Product") is not null)
				sCodesCfg = xmlCfg.SelectSingleNode("/MELRADEXSecurity/Products/Product").InnerText; //LicenceMode.MELRADEXLicence_CheckOut
				
			XmlDocument xmlSite = new XmlDocument();
			xmlSite.LoadXml(GeneralRes.Codes_txt);
			
			if (sCodesCfg=="")
			{
				// get       codes from txt
				foreach ( XmlNode nod in xmlSite.SelectNodes("/Products/Product[Safenet[@Group!='']]/Code"))
				{
					if (nod.InnerText!="53")
						sCodesCfg+= nod.InnerText + ";";
				}
				if (sCodesCfg!="" && sCodesCfg.Substring(sCodesCfg.Length-1)==";")
					sCodesCfg = sCodesCfg.Substring(0, sCodesCfg.Length-1);
			}

			// remember codes
			if (sProducts=="-3")
				sCodesCatched=";"+sCodesCfg+";";
			// The "-3" line above resets sCodesCatched to all configured codes, e.g. ";12;15;20;".
			// "-1" requests exactly the remembered codes, so ";12;15;" becomes "/12/15/".
			if (sProducts=="-1")
				sProducts = sCodesCatched.Replace(';','/');
			
			if (lm==MELRADEXLicense.Calculate)
			{
				var iMax = 0;
				var product = sProducts.Split('/');
				var iAux = 0;
				var sLines = ";" + sCodesCfg + ";";
				sProduct = 0;
				bool ok, no;

				// For each requested code that is configured ('?' characters are ignored), the
				// scan walks vtCodes in ascending weight and takes the first row for that code
				// whose weight beats iMax. Example: requests "12/15" with weights 30 and 50 give
				// sProduct 15 and iMax 50. The header row at the end is not scanned.
				for (var i = 0; i < product.Length; i++)
					// luam codurile care sunt in works
					if (sLines.IndexOf(";" + product[i].Replace("?", "") + ";") > -1)
						for (var j = 0; j < vtCodes.Length - 1; j++)
						{
							// These replacements change the shared vtCodes entries in place, so
							// they persist for later calls and for GetProductName.
							vtCodes[j] = vtCodes[j].Replace("&amp;", "");
							vtCodes[j] = vtCodes[j].Replace("amp;", "");
							int iCode = int.Parse(vtCodes[j].Split(';')[4]);
							iAux = int.Parse(vtCodes[j].Split(';')[0]);
							if (iCode == int.Parse(product[i].Replace("?", "")) && iMax < iAux)
							{
								iMax = iAux;
								sProduct = (short)iCode;
								break;
							}
						}
				if (bRecursiv)
					return false;
				// luam codurile care sunt in works
				ok = false;
				no = false;
				// Loops until a licence is held (ok) or no candidate is left (no). A code already
				// in sCodesCatched counts as held, and no licence is acquired again.
				while (!ok && !no)
				{
					//daca multiple produkte des subprodukte une in lista de produsele cautate am nevoie de nici unul
					if (sCodesCatched.IndexOf(";" + sProduct.ToString() + ";") < 0)
					{
						string sCTemp = sProduct.ToString();
						//important pentru cazuri cand sProducts e gol pentru ca nu mai am nici produkte
						if (sProducts.Length == 0)
						{
							sProduct = 0;
							no = true;
						}
						else if (xmlSite.SelectSingleNode("/Products/Product[Safenet[@Group!='']" +
							" and Code/.='" + sCTemp + "']/Safenet") is not null)
						{
							// pledez pe producte si cauit gradul
							string sFct = xmlSite.SelectSingleNode("/Products/Product[Safenet[@Group!='']" +
								" and Code/.='" + sCTemp + "']/Safenet").Attributes.GetNamedItem("Feature").Value.ToString();
							int iQuantity = 0;
							// When the request contains a '?', no licence is acquired. If the
							// wrapper reports the feature, the search stops with the current code;
							// otherwise iQuantity stays 0 and the code is dropped like a failed
							// acquisition.
							if (sProducts.IndexOf('?') >= 0)
							{
								if (ElbeLorToolsWrapper.FeatureWithUnknownPurposeExists())
								{
									ok = true;
									no = true;
									break;
								}
							}
							else
							{
								// A non-zero result is recorded in vect and later passed to
								// ReleaseLicence by ForceLicRelease; 0 means the feature could not
								// be acquired.
								iQuantity = ElbeLorToolsWrapper.AcquireLicence(sFct);
							}

							if (iQuantity == 0)
							{
								// Drops the failed code from the slash list and recomputes.
								// Example: "12/15" with 15 failing becomes "/12/15/", then "/12/",
								// then "12", and the recursive call sets sProduct to 12. When a
								// '?' is present the pattern removed is "/?15/". If only slashes
								// remain, the search ends with sProduct 0.
								sProducts = "/" + sProducts + "/";
								sProducts = sProducts.Replace("/" + ((sProducts.IndexOf('?') > 0) ? "?" : "")
									+ sProduct.ToString() + "/", "/");
								if (sProducts.Length > 2)
								{
									sProducts = sProducts.Substring(1, sProducts.Length - 2);
									sProduct = -2;
									ok = MELRADEXIsProduct(ref lm, sProducts, ref sProduct);
								}
								else
								{
									sProducts = "";
									sProduct = 0;
									no = true;
								}
							}
							else
							{
								// tin cont de licente
								this.vect.Add(iQuantity.ToString() + "~" + sFct);
								// tin cont de produkte pentru a nu ma mai intoarce in calculul produselor
								sCodesCatched = sCodesCatched + sProduct.ToString() + ";";
								// On success the code joins sCodesCatched, so later calls treat it
								// as held. The refresher receives vect if it has none loaded yet
								// and is started if it is not running.
								ok = true;
								if (!this.fRefresher.IsLicenseUploaderActive())
								{
									this.fRefresher.LoadLicenseToUpdate(this.vect);
								}
								// nu e pornit o pornesc
								if (!this.fRefresher.IsLicenseUploaderRunning())
								{
									this.fRefresher.Start();
								}
							}
						}
						else
						{
							// de fiecare data calculez retin sProducts si caut in sites parcurgand de la capat
							sProducts = "/" + sProducts + "/";
							// A code with no licensing feature in the embedded list is dropped the
							// same way. When sProduct is 0, meaning no configured code matched,
							// the search ends.
							sProducts = sProducts.Replace("/" + sProduct.ToString() + "/", "/");
							if (sProducts.Length > 2 && sProduct > 0)
							{
								sProducts = sProducts.Substring(1, sProducts.Length - 2);
								sProduct = -2;
								ok = MELRADEXIsProduct(ref lm, sProducts, ref sProduct);
							}
							else
							{
								sProducts = "";
								sProduct = 0;
								no = true;
							}
						}
					}
					else
					{
						ok = true;
					}
				}
				// True when a code is licensed or already held. After the '?' early exit, the
				// current code is returned unchanged.
				return sProduct != 0;
			}
			else
			{
				// Professional and Fix are accepted as they are; every other mode except Calculate
				// returns false.
				if (lm == MELRADEXLicense.Professional)
				{
					return true;
				}
				else
				{
					if (lm == MELRADEXLicense.Fix)
					{
						lm = MELRADEXLicense.Fix;
						return true; 
					}
					else
					{
						return false;
					}
				}
			}
		}

		/*[Tool corect session client server]*
		 * @param Idx1
		 * @param Idx2
		 * @param Idx3
		 * */
		public string MELRADEXGetInfo(int Idx1, int Idx2, int Idx3)
		{
			// Dispatches on Idx1 and returns a string: user lists, recovered credentials, licence
			// data or dialog results. Unknown Idx1 values return "".
			if (this.bForceLicRelease)
			{
				Log.Error("While getting info, connection to License Server was already closed.");
				return "";
			}

			string sRz = "";
			var rm = new ResourceManager("ELBELOR.Properties.Resources", typeof(GeneralRes).Assembly);
			switch (Idx1)
			{
				// Returns the names of enabled, visible users joined by tab characters, with the
				// trailing tab removed, e.g. "anna", tab, "bob". With Idx2 1000, only users whose
				// .Lic file contains the given GUID text are kept.
				case -3:
					// all users list
					foreach (XmlNode nod in this.melradexUserDatabase.XmlDocument.SelectNodes("/Licences/Licence/users/user[@enabled='yes' and @visibility='true']"))
					{
						if (Idx2 == 1000)
						{
							var xmlUser = new XmlDocument();
							var sUserRights = Path.Combine(this.sMainPath, nod.SelectSingleNode("id").InnerText + ".Lic");
							if (File.Exists(sUserRights))
								xmlUser.Load(sUserRights);
							if (xmlUser.OuterXml.IndexOf("{AF90352A-9BA3-42AD-8A45-96EA6BAF7D01}") > 0)
							{
								sRz = sRz + nod.Attributes.GetNamedItem("name").Value + "\t";
							}
						}
						else
						{
							sRz = sRz + nod.Attributes.GetNamedItem("name").Value + "\t";
						}
					}
					if (sRz.EndsWith("\t"))
						sRz = sRz.Substring(0, sRz.Length - 1);
					break;
				case -2:
					// Idx3 -1 logs in with stored or entered credentials, and bit 0 of Idx2 forces
					// the login dialog. The result is "@" on success or "~" on failure, followed
					// by "user/password", e.g. "@anna/secret". When no password can be recovered
					// it is "~anna/". Empty credentials return "".
					if (Idx3 == -1)
					{
						bool forceInteractive = (Idx2 & 1) == 1;
						const bool allowCredentialsPersistence = true;

						var credentials = this.AcquireCredentials(forceInteractive, allowCredentialsPersistence);
						if (credentials.IsEmpty)
						{
							Log.Error("Empty credentials acquired.");
						}
						else
						{
							var passwordPlainText = this.GetPasswordPlainText(credentials);
							if (passwordPlainText is null)
							{
								sRz = "~"; // Fehler, wenn das Passwort nicht richtig ist oder NULL
							}
							else if (this.MELRADEXLogin(string.Empty, credentials.UserName, passwordPlainText, MELRADEXApplication.Rewe, false) != string.Empty)
							{
								sRz = "@";
								// Only a successful login starts the migration check, whose
								// network work runs on its own thread.
								this.SwissCloudMigration(); //.[Swiss Cloud Migration]
							}
							else
							{
								sRz = "~"; // Fehler, wenn das Passwort nicht richtig ist oder NULL
							}

							sRz = sRz + credentials.UserName + '/' + passwordPlainText;
						}
					}
					break;
				case -1:
					// Returns "user@password" for the logged-in user, with a whitespace-only
					// password reduced to "", e.g. "anna@". Without a login the result is "".
					if (Idx2 == -1 && Idx3 == -1)
					{
						sRz = "";
						if (this.m_authenticatedCredentials is not null)
						{
							sRz = this.m_authenticatedCredentials.UserName;
							var sPwd = this.GetPasswordPlainText(this.m_authenticatedCredentials);
							if (sPwd.Trim() == "")
							{
								sPwd = sPwd.Trim();
							}
							sRz = sRz + "@" + sPwd;
						}
					}
					break;
				case 0:
					// Company name - Idx2=0 
					// Vendor  Info - Idx2=1 
					// Server	Ls  - Idx2=2 
					// credits		- Idx2=3 - not implemented
					// manual number - Idx2>=100 include also index data about product
					// Idx3 = 0 - check if it's a base line-1/product-0 
					// Idx3 = 1 - export access and import access
					// Idx3 = 2 - localization access
					// Idx3 = 3 - import definitions
					// Idx3 = 4 - set personal access
					string sXsltValue = "";
					// Idx2 0 returns the first single-quoted name after "[@name='" in the rights
					// path: the group name for group paths and the user name for user paths.
					// Example: "...group[@name='Sales' and ...]/firms/firm[@name='M1' ...]" gives
					// "Sales". Names that XPathLiteral wrote in double quotes or as concat(...)
					// give "".
					if (Idx2==0)
					{
						string sLocaRight = "[@name='";
						if (this.m_xsltRightsPath.IndexOf(sLocaRight)>0)
						{
							sXsltValue=this.m_xsltRightsPath.Substring(this.m_xsltRightsPath.IndexOf(sLocaRight)+sLocaRight.Length);
							sXsltValue = sXsltValue.Substring(0,sXsltValue.IndexOf("'"));
						}
					}

					if (Idx2 == 1)
					{
						sXsltValue = ElbeLorToolsWrapper.GetLicenceVendorInfo();
					}
					if (Idx2 == 2)
					{
						sXsltValue = ElbeLorToolsWrapper.GetLicenceServerLockingInfo();
					}
					if (Idx2 == 3)
					{
						sXsltValue = "1";
						sXsltValue = "1";
					}
					// Idx2 of 100 or more returns fixed values chosen by Idx3; other Idx3 values
					// give "".
					if (Idx2 >= 100)
					{
						if (Idx3 == 0) sXsltValue = "9";
						if (Idx3 == 1) sXsltValue = "0";
						if (Idx3 == 2) sXsltValue = "0";
						if (Idx3 == 3) sXsltValue = "0";
						if (Idx3 == 4) sXsltValue = "0";
						if (Idx3 == 10) sXsltValue = "Line";
						if (Idx3 == 11) sXsltValue = "Subline";
						if (Idx3 == 12) sXsltValue = "ProductName";
						if (Idx3 == 13) sXsltValue = "ProductType";
						if (Idx3 == 14) sXsltValue = "Version";
					}
					sRz = sXsltValue;
					break;
				case 1:
					// logon specific
					var xmlCfg = new XmlDocument();
					xmlCfg.Load(this.xmlCfgPath);

					// This is a cheeky hack - ocxfake calls GetInfo, but uninitialized 
					if (this.hSafenet == 0)
					{
						// If not yet connected, calls MELRADEXSplash with a five-part version
						// ending in "i". That call connects with the group of the "i" suffix and
						// iApp 1, loads the user database and shows no splash form.
						MELRADEXSplash("2027.0.0.0.i", MELRADEXLicenceMode.FileSharing, MELRADEXSplashMode.Hide);
					}

					// VMware - 666
					if (ElbeLorToolsWrapper.HasLicenceForVirtualEnvironment())
					{
						this.bIsVirtualizied = false;
					}
					if (this.bIsVirtualizied)
					{
						Log.Error("No license for virtualized environment.");
						MessageBox.Show("S50_A_666 - " + rm.GetString("frmVirtualized_Text"), rm.GetString("frmVirtualized_Title"));
						return "0";
					}

					// Citrix - 777
					if (ElbeLorToolsWrapper.HasLicenceForRemoteEnvironment())
					{
						this.bIsCitrixEnvironment = false;
					}
					if (this.bIsCitrixEnvironment)
					{
						Log.Error("No license for remote environment.");
						MessageBox.Show("S50_A_777 - " + rm.GetString("frmVirtualized_Text"), rm.GetString("frmVirtualized_Title"));
						return "0";
					}

					FeatureLicenceType licenceType;
					SENTINEL_STATUS_CODE licenceTypeStatusCode = ElbeLorToolsWrapper.GetFeatureLicenceType(out licenceType);
					Log.Info("License type check: {0}; Feature license type: {1}", licenceTypeStatusCode.ToString(), licenceType.ToString());

					// On success this returns the licence type as an integer; on failure it
					// returns the status code as an integer. A clock-tamper status also shows a
					// message box.
					if (licenceTypeStatusCode == SENTINEL_STATUS_CODE.LS_SUCCESS)
					{
						var iAux = (int)licenceType;
						sRz = iAux.ToString();
					}
					else
					{
						var iAux = (int)licenceTypeStatusCode;
						sRz = iAux.ToString();
						if (SENTINEL_STATUS_CODE.VLS_CLK_TAMP_FOUND == licenceTypeStatusCode)
						{
							MessageBox.Show(rm.GetString("frmTampered_Text"), rm.GetString("frmTampered_Title"));
						}
					}
					break;
				case 2:
					// Idx1 2 builds the expiry or trial notice, shows the warning dialog when
					// required and returns the chosen button. "-1" means expired and not
					// continued, "0" means a virtualized run or clock tampering blocked it, and
					// any other result is the selection's integer value.
					FeatureLicenceType licenceType2;
					SENTINEL_STATUS_CODE licenceType2StatusCode = ElbeLorToolsWrapper.GetFeatureLicenceType(out licenceType2);
					Log.Info("License type check: {0}; Feature license type: {1}", licenceType2StatusCode.ToString(), licenceType2.ToString());

					// VMware - 666
					if (ElbeLorToolsWrapper.HasLicenceForVirtualEnvironment())
					{
						this.bIsVirtualizied = false;
					}
					// Clock tampering, or a virtualized run without a licence for it, returns "0"
					// without showing any dialog.
					if (this.bIsVirtualizied || SENTINEL_STATUS_CODE.VLS_CLK_TAMP_FOUND == licenceType2StatusCode)
					{
						Log.Error("No license for virtualized environment.");
						return "0";
					}

					var sMainPathConfig = this.sMainPath + @"\Assistent\Warning.html";
					var sMainPathSt = this.sMainPath + @"\Assistent\WarningUp.html";
					// Remaining days default to the trial days, or to the rent days for Rent
					// licences.
					var iDiasRemain = ElbeLorToolsWrapper.GetNumberOfRemainingTrialCalendarDays();
					if (FeatureLicenceType.Rent == licenceType2)
					{
						iDiasRemain = ElbeLorToolsWrapper.GetNumberOfRemainingRentDays();
					}

					// Grace Period
					var iDiasRemainGrace = ElbeLorToolsWrapper.GetNumberOfRemainingGraceCalendarDays();

					XmlDocument xmlCfgGrace = new XmlDocument();
					xmlCfgGrace.Load(this.xmlCfgPath);
					// With a stored grace start date (parsed as yyyyMMdd), grace days = days since
					// that date + the wrapper's remaining grace days, e.g. 3 + 10 = 13, and the
					// normal remaining days become -1. Without the attribute, grace days are -1.
					if (xmlCfgGrace.SelectSingleNode("/MELRADEXSecurity/LicenceSource").Attributes.GetNamedItem("Grace") is not null)
					{
						string sGrace = xmlCfgGrace.SelectSingleNode("/MELRADEXSecurity/LicenceSource").Attributes.GetNamedItem("Grace").Value;
						DateTime dtGrace = new DateTime(int.Parse(sGrace.Substring(0, 4)), int.Parse(sGrace.Substring(4, 2)), int.Parse(sGrace.Substring(6, 2)));
						TimeSpan ts = DateTime.Now.Subtract(dtGrace);
						iDiasRemainGrace = ts.Days + iDiasRemainGrace;
						iDiasRemain = -1;
					}
					else
					{
						iDiasRemainGrace = -1;
					}

					// Client/Server - 333
					var sc = ServiceController.GetServices();
					// Lists all installed services and looks up the license manager by its exact
					// service name. null means it is not installed on this machine; that selects
					// the client variant of the demo text and disables Activate.
					var sr = sc.FirstOrDefault(o => o.ServiceName == "Sentinel RMS License Manager");

					var sMsg = string.Empty;
					// Message choice: Grace with days left uses the grace section and shows the
					// grace days. Otherwise, no days left uses expire; with days left, Demo uses
					// demo-client or demo, and Rent uses rent. Any other type with days left gets
					// no section and falls back to the built-in page.
					if (FeatureLicenceType.Grace == licenceType2 && iDiasRemainGrace > 0)
					{
						sMsg = this.GetMessageFromFile(sMainPathConfig, "grace");
						// Set expiring days in case of Grace, maybe better introduce a new variable
						iDiasRemain = iDiasRemainGrace;
					}
					else
					{
						// Expired
						if (iDiasRemain <= 0)
						{
							sMsg = this.GetMessageFromFile(sMainPathConfig, "expire");
						}
						else
						{
							if (licenceType2 == FeatureLicenceType.Demo)
							{
								// Client/Server - 333
								if (sr == null)
								{
									sMsg = this.GetMessageFromFile(sMainPathConfig, "demo-client");
								}
								else
								{
									sMsg = this.GetMessageFromFile(sMainPathConfig, "demo");
								}
							}
							if (FeatureLicenceType.Rent == licenceType2) sMsg = this.GetMessageFromFile(sMainPathConfig, "rent");
						}
					}
					// %1% in the chosen section is replaced by the day count, e.g. "%1% days left"
					// with 12 becomes "12 days left".
					sMsg = sMsg?.Replace("%1%", iDiasRemain.ToString());
					if (string.IsNullOrWhiteSpace(sMsg))
					{
						// Fallback page with a single version-error text, used when no section was
						// chosen or Warning.html lacks the requested one.
						sMsg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
						  "\r\n<html>" +
						  "\r\n<head>" +
						  "\r\n<meta charset=\"UTF-8\" />" +
						  "\r\n<style type=\"text/css\">" +
						  "\r\ntd{font-size:12px;font-family:Microsoft Sans Serif}" +
						  "\r\np{display:list-item}" +
						  "\r\n</style>" +
						  "\r\n</head>" +
						  "\r\n<body>" +
						  "\r\n<table border=\"0\">" +
						  "\r\n<tr>" +
						  "\r\n<td valign=\"top\"><img src=\"info.jpg\"></td>" +
						  "\r\n<td>" +
						  "\r\n\t<table border=\"0\">" +
						  "\r\n\t<tr>" +
						  "\r\n\t<td style=\"padding:0 8px 0 5px\">" + rm.GetString("Incorrect_Version") + "</td>" +
						  "\r\n\t</tr>" +
						  "\r\n\t</table>" +
						  "\r\n</td>" +
						  "\r\n</tr>" +
						  "\r\n</table>" +
						  "\r\n</body>" +
						  "\r\n</html>";
					}

					// The dialog appears for Rent licences with at most
					// AnzahlTageVorAblaufMietlizenzWarnen (40) days left and for every type other
					// than Rent and Normal. It never appears for Normal.
					var frmWarning = false;
					var frmSelect = Selection.StartOrCancel;

					// Handlelt sich um Miet- oder Netzwerk-Lizenz.
					if (licenceType2 == FeatureLicenceType.Rent || licenceType2 == FeatureLicenceType.Normal)
					{
						// Gucken, ob der Benutzer die A50 in naher Zukunft starten könnte.
						if (licenceType2 == FeatureLicenceType.Rent && iDiasRemain <= AnzahlTageVorAblaufMietlizenzWarnen)
						{
							// Ja => Zeige Warnung bzw. Meldung an.
							frmWarning = true;
						}
					}
					else
					{
						// Handelt sich nicht um Miet- oder Netzwerk-Lizenz => Bei jedem Programmstart zeigen.
						frmWarning = true;
					}

					if (frmWarning)
					{
						Log.Info("Display warning dialog...");

						// The message page is written to WarningUp.html under the main path,
						// replacing any earlier content, and the dialog loads it from there.
						System.IO.File.WriteAllText(sMainPathSt, sMsg);
						// Formular anzeigen.
						var frm = new frmsell();
						frm.SetUrl(sMainPathSt);
						var xmlBtn = new XmlDocument();
						xmlBtn.Load(this.xmlCfgPath);
						// Darf man die A50 noch benutzen ? (ansonsten schreiben: "Schliessen")
						frm.btnstart.Text = rm.GetString("frmsell_btnstart_condition" + (iDiasRemain <= 0 ? "1" : "0"));
						// Noch darf man die A50 im Berichtsmodus benutzen => Berichte-Knopf einblenden.
						if (iDiasRemain > 0)
						{
							// The start button text uses condition1 when no days remain and
							// condition0 otherwise. The report-mode button is hidden while days
							// remain.
							frm.btnreportmode.Visible = false;
						}

						// If there is no Sage 50 Sentinel Server, disable 'Activate' button
						if (sr == null)
						{
							frm.DisableActivateButton();
						}

						// Dialog anzeigen.
						frm.ShowDialog();
						// Ermitteln, welcher Knopf gedrückt wurde.
						frmSelect = frm.GetSelection();
						Log.Info("Dialog result: {0}", frmSelect.ToString());

						// Knopf behandeln.
						var p = new Process();
						// Buy opens the text of the Buy entry whose id equals Idx2 in the
						// configuration and does nothing if there is no such entry. Activate
						// starts the activation tool from the program's bin folder with the
						// argument /v1.1. The other selections need no action here.
						switch (frmSelect)
						{
							case Selection.StartOrCancel:
								break;
							case Selection.ReportMode:
								break;
							case Selection.Buy:
								var docURLSBuy = new XmlDocument();
								docURLSBuy.Load(this.xmlCfgPath);
								var sURLToOpen = "/MELRADEXSecurity/Buys/Buy[@id='" + Idx2.ToString() + "']";
								if (docURLSBuy.SelectSingleNode(sURLToOpen) is null)
									break;
								p.StartInfo.FileName = docURLSBuy.SelectSingleNode(sURLToOpen).InnerText;
								p.Start();
								break;
							case Selection.Activate:
								p.StartInfo.UseShellExecute = true;
								p.StartInfo.FileName = MELRADEXRegistryUtility.GetSage50FolderBin() + @"\LicRequirer\bin\LicRequirer.exe";
								p.StartInfo.Arguments = "/v1.1";
								p.Start();
								break;
						}
					}

					// Wenn die Lizenz abgelaufen ist und der Anwender nicht weiter im Berichtsmodus benutzen will,
					// dann das Programm beim Start sofort schließen.
					if (frmSelect == Selection.StartOrCancel && iDiasRemain <= 0)
					{
						// Expired with the start/cancel selection returns "-1". Start/cancel is
						// also the value when no dialog was shown.
						sRz = "-1";
					}
					else
					{
						sRz = ((int)frmSelect).ToString();
					}

					break;
				case 3:
					// Product name from vtCodes for code Idx2, or "" when the code is unknown.
					int productCode = Idx2;
					string productName = this.GetProductName(productCode);
					string unknownProduct = "";
					if (string.IsNullOrEmpty(productName))
					{
						sRz = unknownProduct;
					}
					else
					{
						sRz = productName;
					}
					Log.Info("Product name: {0}", sRz);
					break;

				case 4:
					// Held codes without the surrounding semicolons, e.g. ";12;15;" becomes
					// "12;15". When nothing is held the result is "".
					sRz = this.sCodesCatched;
					sRz = Regex.Replace(sRz, "^;+", "");
					sRz = Regex.Replace(sRz, ";+$", "");
					break;

				case 5:
					// Daten über die Lizenz holen.
					FeatureLicenceType licenceType3;
					SENTINEL_STATUS_CODE licenceTypeStatusCode3 = ElbeLorToolsWrapper.GetFeatureLicenceType(out licenceType3);
					Log.Info("License type check: {0}; Feature license type: {1}", licenceTypeStatusCode3.ToString(), licenceType3.ToString());
					int nDaysRemaining;
					// Remaining days for the current licence type: trial, grace or rent days; -1
					// for Normal and 0 for any other type.
					switch (licenceType3)
					{
						case FeatureLicenceType.Demo: 
							nDaysRemaining = ElbeLorToolsWrapper.GetNumberOfRemainingTrialCalendarDays();
							break;
						case FeatureLicenceType.Grace: 
							nDaysRemaining = ElbeLorToolsWrapper.GetNumberOfRemainingGraceCalendarDays();
							break;
						case FeatureLicenceType.Rent: 
							nDaysRemaining = ElbeLorToolsWrapper.GetNumberOfRemainingRentDays();
							break;
						case FeatureLicenceType.Normal: 
							nDaysRemaining = -1;
							break;
						default:
							nDaysRemaining = 0;
							break;
					}
					sRz = nDaysRemaining.ToString();
					Log.Info("Days remaining: {0}", nDaysRemaining);
					break;
			}
			return sRz;
		}

		#endregion
		
		#region [Swiss Cloud Migration]
		
		/*[SwissCloudMigration]*/
		private void SwissCloudMigration()
		{
			// Checks whether drive S: is mapped to a share path containing the given segment. If
			// it is, a new thread reads the migration tool's encrypted settings, asks the web
			// service for this client's migration date and shows the migration status form when a
			// date comes back. Handled failures are logged and end the check.
			var isSwissCloudInstallation = false;

			// Check for Swiss-Cloud installation, inspired by:
			// https://stackoverflow.com/questions/12449538/get-a-downloaded-drive-as-a-unc-path-with-net/12449660#12449660
			var networkPath = NetworkPathHelper.GetUncPath(@"S:\");
			
			// null means S: is not a network drive or its UNC path cannot be resolved, and nothing
			// else is checked.
			if (networkPath == null)
			{
				Log.Info("Could not detect Client Number - failed to get UNC path. Not network drive?");
				return;
			}
			
			if (networkPath.Contains(@"\apps$\Privolia\SSA\"))
			{
				isSwissCloudInstallation = true;
				Log.Info("Network drive recognised as SwissCloud.");
			}

			// If the user is a Swiss-Cloud customer, a call to the service is made.
			if (isSwissCloudInstallation)
			{
				Log.Info("Is SwissCloud. Checking migration status");
				new Thread(async param =>
				{
					string sMainPath;
					try
					{
						// A missing registry key makes GetValue return null, so ToString throws
						// and the error is logged. A missing value gives the default "".
						sMainPath = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\Belvara Software\\5.0\\BELVARA\\InstallDir", "ProgDir", "").ToString();
					}
					catch (Exception exception)
					{
						Log.Error("Error while reading installation dir from registry.");
						Log.Error("Exception: {0}", exception.Message);
						if (exception.InnerException != null)
							Log.Error("Inner: {0}", exception.InnerException.Message);
						return;
					}

					// The lookahead matches only the last "Prog", so "C:\App\Prog" becomes
					// "C:\App\MigrationWizard", the folder expected to hold the wizard executable
					// and its config.
					sMainPath = Regex.Replace(sMainPath, "Prog(?!.*Prog)", "MigrationWizard");
					var sMainPathConfig = Path.Combine(sMainPath, "One50Migrator.MigrationWizard.App.dll.config");
					var wizardAppExePath = Path.Combine(sMainPath, "One50Migrator.MigrationWizard.App.exe");

					if (!File.Exists(wizardAppExePath) || !File.Exists(sMainPathConfig))
					{
						Log.Error("Required files don't exists.");
						Log.Error("Migration Wizard exe file exists: {0}", File.Exists(wizardAppExePath));
						Log.Error("Migration Wizard config file exists: {0}", File.Exists(sMainPathConfig));
						return;
					}

					Log.Info("Migration configuration file: {0}", sMainPathConfig);

					var xmlDoc = new XmlDocument();
					xmlDoc.Load(sMainPathConfig);

					var functionUrl = xmlDoc.SelectSingleNode("/configuration/userSettings/One50Migrator.MigrationWizard.App.Properties.Settings/setting[@name='MigrationServiceUrl']")?.InnerText;
					if (string.IsNullOrEmpty(functionUrl))
					{
						Log.Error("Unable to read service url");
						return;
					}
					var functionCode = xmlDoc.SelectSingleNode("/configuration/userSettings/One50Migrator.MigrationWizard.App.Properties.Settings/setting[@name='MigrationServiceCode']")?.InnerText;
					try
					{
						// Both settings are stored encrypted; an empty code stays "" and is not
						// decrypted.
						functionUrl = ConfigurationEncryption.DecryptString(functionUrl);
						functionCode = string.IsNullOrEmpty(functionCode) ? "" : ConfigurationEncryption.DecryptString(functionCode);
					}
					catch (Exception exception)
					{
						Log.Error("Error while decrypting service configuration.");
						Log.Error("Exception: {0}", exception.Message);
						if (exception.InnerException != null)
							Log.Error("Inner: {0}", exception.InnerException.Message);
						return;
					}

					var clientId = "";
					var clientNumber = 0;
					try
					{
						// The client number is the path segment right after the share marker, e.g.
						// "...\marker\1234\data" gives 1234. A non-numeric segment ends the check.
						clientId = networkPath.Split(new []{@"apps$\Privolia\SSA\"}, StringSplitOptions.RemoveEmptyEntries)[1].Split('\\')[0];
						if (!int.TryParse(clientId, out clientNumber))
						{
							Log.Error("Could not detect Client Number - failed to extract Id.");
							return;
						}
					}
					catch (Exception exception)
					{
						Log.Error("Error while validating user's migration date.");
						Log.Error("Exception: {0}", exception.Message);
						if (exception.InnerException != null)
							Log.Error("Inner: {0}", exception.InnerException.Message);
					}
					
					DateTime? dateOfMigrationStart = null;
					try
					{
						var client = new HttpClient();
						// The code is URL-encoded into the query string, and a non-success status
						// throws and is logged.
						var response = await client.GetAsync($"{functionUrl}/GetClientInformationByClientNumber?code={HttpUtility.UrlEncode(functionCode)}&number={clientNumber}");
						response.EnsureSuccessStatusCode();
						var content = await response.Content.ReadAsStringAsync();
						// The JSON is read by splitting text: the value after
						// "readyForMigrationDate": up to the next comma, with the quotes removed,
						// is parsed by DateTime.Parse using the current culture.
						var readyForMigrationDate = content.Split(new []{"\"readyForMigrationDate\":"}, StringSplitOptions.RemoveEmptyEntries)[1].Split(',')[0].Replace("\"", "");
						dateOfMigrationStart = DateTime.Parse(readyForMigrationDate);
					}
					catch (Exception exception)
					{
						Log.Error("Error while validating user's migration date.");
						Log.Error("Exception: {0}", exception.Message);
						if (exception.InnerException != null)
							Log.Error("Inner: {0}", exception.InnerException.Message);
					}

					if (dateOfMigrationStart.HasValue)
					{
						// The form is shown modally, and only when a date was obtained.
						new MigrationStatusForm(dateOfMigrationStart.Value, wizardAppExePath).ShowDialog();
					}
				}).Start();
			}
		}

		#endregion

		#region [Help functions]

		/// <summary>
		/// Builds an XPath string literal for any value, since XPath 1.0 has no escape character.
		/// Examples: abc gives 'abc'; O'Neil gives "O'Neil"; a'b"c gives concat('a',"'",'b"c'). A
		/// null value is treated as "".
		/// </summary>
		private static string XPathLiteral(string value)
		{
			value = value ?? string.Empty;
			if (value.IndexOf('\'') < 0)
				return "'" + value + "'";
			if (value.IndexOf('"') < 0)
				return "\"" + value + "\"";
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}

		/// <summary>
		/// Returns the text between [identifier] and [/identifier] in the file, matched without
		/// regard to case and across line breaks, or null when there is none; a missing file
		/// throws. The greedy group runs to the last closing tag, so a repeated section spans from
		/// the first opening tag to the last closing one.
		/// </summary>
		private string GetMessageFromFile(string fileName, string identifier)
		{
			var fileContents = File.ReadAllText(fileName);

			var messageMatch = Regex.Match(fileContents, "\\[" + identifier + "\\](.+)\\[/" + identifier + "\\]", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (!messageMatch.Success)
			{
				return null;
			}
			return messageMatch.Groups[1].Value;
		}

		/*[ForceLicRelease]
		 */
		public void ForceLicRelease()
		{
			// The flag is set first, so the guarded entry points refuse work even when no
			// connection was open.
			this.bForceLicRelease = true;
			if (this.hSafenet != 0)
			{
				if (this.fRefresher.IsLicenseUploaderRunning())
				{
					this.fRefresher.Stop();
				}
				if (this.fRefresher.IsLicenseUploaderActive())
				{
					this.fRefresher.UnLoadLicenseToUpdate();
				}
				// With the refresher dropped and hSafenet reset to 0 below, this block runs only
				// once per instance.
				this.fRefresher = null;
				// eliberez licentele
				int i;
				// Releases licences from the newest record down to index 1 and removes each
				// record. When MELRADEXSplash connected before any product was acquired, record 0
				// is its connection entry, which DisconnectFromServer covers.
				for (i = this.vect.Count - 1; i > 0; i--)
				{
					ElbeLorToolsWrapper.ReleaseLicence(int.Parse(this.vect[i].ToString().Split('~')[0]));
					this.vect.RemoveAt(i);
				}
				ElbeLorToolsWrapper.DisconnectFromServer(this.hSafenet);
				this.hSafenet = 0;
			}
		}

		/*[Tool corect session client server]*
		 * @param productCode
		 */
		public bool MELRADEXLicenseExists(short productCode)
		{
			// A code counts when it is among the held codes, compared as whole entries between
			// semicolons. Otherwise the wrapper checks whether the product's licensing feature
			// exists, and a code absent from the embedded list gives false. Nothing is acquired.
			var productCodeAsString = productCode.ToString();
			var cachedCodes = this.sCodesCatched.Split(';');

			var results = cachedCodes.Where(cachedCode => cachedCode == productCodeAsString);
			if (results.Any())
			{
				return true;
			}

			var xmlDocSite = new XmlDocument();
			xmlDocSite.LoadXml(GeneralRes.Codes_txt);

			// get codes from txt
			var node = xmlDocSite.SelectSingleNode("/Products/Product[Safenet[@Group!='']" + " and Code/.='" + productCodeAsString + "']/Safenet");
			if (node == null)
			{
				return false;
			}
			var feature = node.Attributes.GetNamedItem("Feature").Value;

			return ElbeLorToolsWrapper.LicenseExists(feature);
		}

		/* Returns or sets user name of currently authenticated user
		 * authorization */
		public string MELRADEXAuthorizationUserName
		{
			get
			{
				return this.melradexAuthorizationUserName;
			}
			// Setting the name selects the rights path again through the one-argument
			// ConfigureAuthorizationTree, which covers only users with firmRight='no'. If no
			// rights node is found, the name becomes "" and the rights path is cleared.
			set
			{
				var result = this.ConfigureAuthorizationTree(value);

				if (string.IsNullOrEmpty(result) == false)
				{
					this.melradexAuthorizationUserName = value;
					return;
				}
				this.melradexAuthorizationUserName = string.Empty;
				return;
			}
		}

		/* Checks whether specified userName is linked with an external identity
		@userName */
		public bool MELRADEXIsUserNameLinkedWithExternalIdentity(string userName)
		{
			Log.Info("Is user '{0}' linked with external identity?", userName);
			
			// Unknown users give false instead of the exception that GetExternalIdentity would
			// throw.
			var userExists = this.melradexUserDatabase.DoesUserExist(userName);
			if (userExists == false)
			{
				Log.Error("User does not exists!");
				return false;
			}

			var externalIdentity = this.GetExternalIdentity(userName);
			Log.Info("Result of external ID validation: {0}", externalIdentity.HasExternalIdentity.ToString());

			return externalIdentity.HasExternalIdentity;
		}

		/* Returns external identity for specified user
		 @userName
		 @externalIdentity
		 @externalIdentityType */
		public bool MELRADEXGetExternalIdentityForUserName(string userName, out string externalIdentity, out MELRADEXExternalIdentityType externalIdentityType)
		{
			Log.Info("Get external identity for user: {0}", userName);
			
			// For an existing user this returns true even when no identity is linked; the type is
			// then None and the identity "".
			var userExists = this.melradexUserDatabase.DoesUserExist(userName);
			if (userExists == true)
			{
				var externalId = this.GetExternalIdentity(userName);
				externalIdentity = externalId.ExternalIdentity;
				externalIdentityType = externalId.ExternalIdentityType;
				Log.Info("External Identity found.");
				return true;
			}

			externalIdentity = null;
			externalIdentityType = MELRADEXExternalIdentityType.MELRADEXExternalIdentityTypeNone;
			Log.Error("User does not exists!");
			return false;
		}

		/* Returns user name for specified external identity
		 @externalIdentity */
		public bool MELRADEXGetUserNameForExternalIdentity(string externalIdentity, out string userName)
		{
			Log.Info("Find user name by external identity...");
			
			// Scans all users in order; the first whose identity equals externalIdentity exactly,
			// case-sensitively, is returned.
			var allUserNames = this.melradexUserDatabase.GetAllUserNames();
			foreach (var currentUserName in allUserNames)
			{
				var currentExternalIdentity = this.GetExternalIdentity(currentUserName);
				if (currentExternalIdentity.HasExternalIdentity == false) continue;
				if (currentExternalIdentity.ExternalIdentity != externalIdentity) continue;

				Log.Info("User name found: '{0}'", currentUserName);
				userName = currentUserName;
				return true;
			}

			Log.Error("User name not found.");
			userName = string.Empty;
			return false;
		}

		/* Links authenticated user with external identity */
		public bool MELRADEXLinkAuthenticatedUserWithExternalIdentity()
		{
			// Requires a logged-in user who is not yet linked, otherwise it throws
			// InvalidOperationException. The dialog's view model receives this instance and
			// reports whether an identity was saved. The environment is fixed to Production.
			this.ThrowIfNotAuthenticated();
			this.ThrowIfAuthenticatedUserIsAlreadyLinkedWithExternalIdentity();

			var authenticatedUserName = this.m_authenticatedCredentials.UserName;

			const MELRADEXAuth0EnvironmentType environmentType = MELRADEXAuth0EnvironmentType.Production;

			var viewModel = new LinkExternalIdentityViewModel(authenticatedUserName, MELRADEXExternalIdentityType.MELRADEXExternalIdentityJalnevelCloudIdentity/*Desired format*/, environmentType, this);
			var view = new LinkExternalIdentity(viewModel);
			view.ShowDialog();

			return viewModel.ExternalIdentitySaved;
		}

		/* Saves specified external identity form Sage Ident
		 @newExternalIdentity */
		public bool MELRADEXSaveExternalIdentity(string newExternalIdentity)
		{
			// The database is reloaded from disk first, so the save below writes the file's
			// current content plus this change rather than the copy loaded at splash time.
			this.ThrowIfNotAuthenticated();

			this.melradexUserDatabase.LoadUserDatabase(this.userDatabaseFilePath);

			string oldExternalIdentity;
			MELRADEXExternalIdentityType oldExternalIdentityType;
			// The current identity is looked up under melradexAuthorizationUserName. If it equals
			// the new one, true is returned without saving.
			this.MELRADEXGetExternalIdentityForUserName(this.melradexAuthorizationUserName, out oldExternalIdentity, out oldExternalIdentityType);

			// Check if current user already has an external identity.
			if (string.IsNullOrWhiteSpace(oldExternalIdentity) == false)
			{
				// No change.
				if (string.Equals(oldExternalIdentity, newExternalIdentity))
				{
					return true;
				}
			}

			string outUserName;
			// An identity that any user already holds blocks the link with a warning and a false
			// result.
			var isAlreadyLinked = this.MELRADEXGetUserNameForExternalIdentity(newExternalIdentity, out outUserName);
			if (isAlreadyLinked)
			{
				var text = string.Format(Properties.Resources.ExternalIdentityLinkFailed_AlreadyLinked, outUserName);
				MessageBox.Show(text, Properties.Resources.ExternalIdentityLinkFailed_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			// Written to the logged-in user's entry in memory, after which the whole database file
			// is saved.
			var melradexExternalId = new MELRADEXExternalIdentity(newExternalIdentity);
			this.SetExternalIdentity(this.m_authenticatedCredentials.UserName, melradexExternalId);
			this.melradexUserDatabase.SaveUserDatabase(this.userDatabaseFilePath);

			return true;
		}

		/* Unlinks authenticated user from external identity */
		public bool MELRADEXUnlinkAuthenticatedUserFromExternalIdentity()
		{
			// Requires a logged-in user. The dialog's view model receives the current identity and
			// this instance and reports whether the identity was deleted.
			this.ThrowIfNotAuthenticated();

			var authenticatedUserName = this.m_authenticatedCredentials.UserName;
			var userEmailAddress = string.Empty;
			var melradexExternalId = this.GetExternalIdentity(this.m_authenticatedCredentials.UserName);
			if (melradexExternalId.HasExternalIdentity)
			{
				userEmailAddress = melradexExternalId.ExternalIdentity;
			}

			var viewModel = new UnLinkExternalIdentityViewModel(authenticatedUserName, melradexExternalId, this);
			var view = new UnLinkExternalIdentity(viewModel);
			view.ShowDialog();

			return viewModel.ExternalIdentityDeleted;
		}

		/* Deletes external identity */
		public bool MELRADEXDeleteExternalIdentity()
		{
			// Reloads the database, resets the logged-in user's identity to type "none" with empty
			// text and saves. It returns true when the save does not throw.
			this.ThrowIfNotAuthenticated();

			this.melradexUserDatabase.LoadUserDatabase(this.userDatabaseFilePath);

			this.RemoveExternalIdentity(this.m_authenticatedCredentials.UserName);
			this.melradexUserDatabase.SaveUserDatabase(this.userDatabaseFilePath);

			return true;
		}

		/* Returns all user ExternalIdentities */
		public void MELRADEXGetAllUserExternalIdentities(out string allUserExternalIdentitiesWithDelimiter)
		{
			// Collects the identities of users who have one and hold a specific right, joined by
			// "<%>". Each user's right is checked by switching the rights path and clearing the
			// caches for that user.
			allUserExternalIdentitiesWithDelimiter = string.Empty;

			var userNames = this.melradexUserDatabase.GetAllUserNames();

			string userExternalIdentity;
			MELRADEXExternalIdentityType userExternalIdentityType;
			var authenticatedRightsPath = this.m_xsltRightsPath;

			foreach (var userName in userNames)
			{
				var result = this.MELRADEXGetExternalIdentityForUserName(userName, out userExternalIdentity, out userExternalIdentityType);
				if (result == false) continue;
				if (userExternalIdentityType == MELRADEXExternalIdentityType.MELRADEXExternalIdentityTypeNone) continue;

				this.xmlContents = null;
				this.chechRights.Clear();
				// When no rights node is found for a user, the rights path is "" and
				// MELRADEXHasRights falls back to the licence-wide list.
				this.ConfigureAuthorizationTree(userName);
				var hasRight = this.MELRADEXHasRights("{709091CB-17BD-437D-B075-65C955C2101D}");
				if (!hasRight)
				{
					continue;
				}

				allUserExternalIdentitiesWithDelimiter += userExternalIdentity;
				allUserExternalIdentitiesWithDelimiter += "<%>";
			}

			// Afterwards the caches are cleared and the logged-in user's rights path is restored.
			// The TrimEnd below removes any trailing run of '<', '%' and '>' characters, e.g.
			// "a<%>b<%>" becomes "a<%>b".
			this.xmlContents = null;
			this.chechRights.Clear();
			this.m_xsltRightsPath = authenticatedRightsPath;

			// Remove trailing delimiter.
			allUserExternalIdentitiesWithDelimiter = allUserExternalIdentitiesWithDelimiter.TrimEnd("<%>".ToCharArray());
		}

		public string MELRADEXSecurityConfigPath
		{
			set
			{
				// Affects later reads only. The constructor has already read the default path, so
				// setting this does not redo the logging setup or the code table.
				this.xmlCfgPath = value;
			}

			get
			{
				return this.xmlCfgPath;
			}
		}

		private void SetLanguage()
		{	
			var keyPath = Path.Combine("Software", "Sage Belvara", "Setup");
			// Path.Combine followed by the separator replacement builds a full key name under
			// HKEY_LOCAL_MACHINE, which is the form Registry.GetValue expects.
			var key = Path.Combine(Registry.LocalMachine.Name, keyPath).Replace(Path.DirectorySeparatorChar, '\\');
			const string entryName = "Sprache";
			var val = (string)Registry.GetValue(key, entryName, string.Empty);

			var cultureName = string.Empty;
			// CHF gives fr-CH; CHD, any other value or a missing key (GetValue returns null) gives
			// de-CH. The read-only culture is applied to the current thread only.
			if (val == "CHD")
			{
				cultureName = "de-CH";
			}
			else if (val == "CHF")
			{
				cultureName = "fr-CH";
			}
			else
			{
				cultureName = "de-CH";
			}

			Log.Info("Set culture: {0}", cultureName);

			var userConfiguredCulture = CultureInfo.ReadOnly(new CultureInfo(cultureName));
			Thread.CurrentThread.CurrentCulture = userConfiguredCulture;
			Thread.CurrentThread.CurrentUICulture = userConfiguredCulture;
		}

		private ISPICredentials AcquireCredentials(bool forceInteractive, bool allowCredentialsPersistence)
		{
			// The source is the login dialog when forced or when auto-login is off or cannot be
			// used; otherwise it is auto-login.
			var source = MELRADEXCredentialsSource.Unknown;
			if (forceInteractive)
			{
				//Forced
				source = MELRADEXCredentialsSource.LoginDialog;
			}
			else if (this.m_credentialsGetter.IsAutoLoginEnabled() && this.m_credentialsGetter.CanUseAutoLogin())
			{
				source = MELRADEXCredentialsSource.AutoLogin;
			}
			else
			{
				source = MELRADEXCredentialsSource.LoginDialog;
			}

			Log.Info("Acquire credentials. Source: {0}", source.ToString());
			ISPICredentials credentials = this.m_credentialsGetter.GetCredentials(source, allowCredentialsPersistence);
			if (source == MELRADEXCredentialsSource.AutoLogin)
			{
				// Only auto-login results are adjusted here; empty dialog credentials are returned
				// unchanged.
				if (credentials.IsEmpty)
				{
					MELRADEXCredentials.MakeCredentialsNonEmpty((MELRADEXCredentials)credentials);
				}
			}
			Log.Info("Acquire credentials is empty: {0}", credentials.IsEmpty);
			return credentials;
		}

		private string GetPasswordPlainText(ISPICredentials credentials)
		{
			// Recovers the stored plain password for credentials that carry only a hash: the first
			// pwd of the matching user is hashed and must equal credentials.PasswordHash. It
			// returns null for empty credentials, an unknown user, a missing pwd or a hash
			// mismatch.
			if (credentials is null || credentials.IsEmpty)
			{
				// Nothing to do for empty credentials
				return null;
			}

			// Try get persisted user name for username in credentials object
			string persistedUserName = this.GetPersistedUserNameForCaselessUserName(credentials.UserName);
			if (persistedUserName is null)
			{
				return null;
			}

			// Try find password for user name in user database
			string xpath = string.Format("/Licences/Licence/users/user[@name={0}]/pwd", XPathLiteral(persistedUserName));
			XmlNode xmlNodePassword = this.melradexUserDatabase.XmlDocument.SelectSingleNode(xpath);
			if (xmlNodePassword == null)
			{
				return null;
			}
			var passwordPlainText = xmlNodePassword.InnerText;

			// Verify that the password matches the hash in credentials object
			string computedPasswordHash = MELRADEXCredentials.ComputeHash(passwordPlainText);
			if (computedPasswordHash.Equals(credentials.PasswordHash))
			{
				Log.Info("Password retrieved.");
				return passwordPlainText;
			}
			else
			{
				Log.Error("Failed to retrieve password!");
				return null;
			}
		}

		private string GetPersistedUserNameForCaselessUserName(string caselessUserName)
		{
			Log.Info("Get persistent user name...");
			
			// Searches enabled, visible users without regard to case, using ToLower with the
			// current culture. It returns the first stored spelling that matches, or null for
			// empty input or no match.
			if (string.IsNullOrEmpty(caselessUserName))
			{
				Log.Error("Caseless user name is empty!");
				return null;
			}

			string caselessUserNameLowerCase = caselessUserName.ToLower();
			string xpath = "/Licences/Licence/users/user[@enabled='yes' and @visibility='true']";
			string attributeName = "name";
			var nodes = this.melradexUserDatabase.XmlDocument.SelectNodes(xpath); ;
			foreach (XmlNode node in nodes)
			{
				string persistentUserName = node.Attributes.GetNamedItem(attributeName).Value;
				if (persistentUserName.ToLower() == caselessUserNameLowerCase)
				{
					Log.Info("Persistent user name found.");
					return persistentUserName;
				}
			}

			Log.Error("Failed to find user name!");
			return null;
		}

		private string GetProductName(int code)
		{
			Log.Info("Get product name...");
			
			// The header line sorts last and has no code.
			for (int i = 0; i < vtCodes.Length - 1; i++)
			{
				// Returns the name column of the first row, in ascending weight order, whose code
				// column equals code.
				string[] vCode = vtCodes[i].Split(';');
				int iCode = int.Parse(vCode[4]);
				if (iCode == code)
				{
					Log.Info("product name found!");
					return vCode[2];
				}
			}

			Log.Error("Failed to find product name!");
			return null;
		}

		private string ConfigureAuthorizationTree(string sPathMand, string sUser, string sPwd, MELRADEXApplication am)
		{
			// Chooses the rights node for a user whose password was already checked and returns
			// the user's id, or "" with an empty rights path. Four cases are tried in order: group
			// with company rights, group without them, own company rights, own rights without
			// companies. A case that does not match falls through to the next.
			string authenticatedUserId = "";
			string sApps = "";
			string sUserFilter = "@name=" + XPathLiteral(sUser) + " and pwd/.=" + XPathLiteral(sPwd) + " and @enabled='yes' and @visibility='true'";
			// Throws if no enabled, visible user has this name and password; MELRADEXLogin calls
			// this only after finding such a match.
			authenticatedUserId = this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[" + sUserFilter + "]/id").InnerText;

			// With no company path, the user node becomes the provisional rights node. Any later
			// case that matches replaces it, and the end of the method clears it.
			if (sPathMand == "")
				this.m_xsltRightsPath = "/Licences/Licence/users/user[" + sUserFilter + "]";
			// Atreferirea la lista de drepturi in functie de mand
			if (this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[" + sUserFilter + " and @firmRight='yes' and group/.!='']") is not null)
			{
				// drepturile se iau din group
				//sPathMand = mand-ul cautat
				this.m_xsltRightsPath = this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[" + sUserFilter + " and @firmRight='yes' and group/.!='']/group").InnerText;
				// ia numele setului de magazine din spate - facut pentru magazinizare - iulie 2015
				if (this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/firmsElements/firmsElement[.=" + XPathLiteral(sPathMand) + " and @enabled='yes' and @status='free']") is not null)
				{
					// A free, enabled firmsElement whose text equals the company path supplies the
					// company id, which replaces sPathMand for the firm lookup. It also supplies
					// the comma-separated list of applications allowed there.
					var sPath = this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/firmsElements/firmsElement[.=" + XPathLiteral(sPathMand) + " and @enabled='yes' and @status='free']").Attributes.GetNamedItem("Application").Value;
					var sPathId = this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/firmsElements/firmsElement[.=" + XPathLiteral(sPathMand) + " and @enabled='yes' and @status='free']").Attributes.GetNamedItem("id").Value;
					// ma sustrag de la eroarea daca sunt bgtor
					sPathMand = sPathId;
					sApps = sPath;
				}

				if (this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/groups/group[@name=" + XPathLiteral(m_xsltRightsPath) + " and @enabled='yes' and @visibility='true']/firms/firm[@name=" + XPathLiteral(sPathMand) + " and @enabled='yes']") is not null)
				{
					// The application's enum value must appear in that list. For example,
					// Application "1,3" with value 3 matches through ",1,3,".IndexOf(",3,"), while
					// an empty list never matches.
					if (("," + sApps + ",").IndexOf("," + ((int)am).ToString() + ",") >= 0)
					{
						//drepturile se iau pentru userul curent in mandul curent
						this.m_xsltRightsPath = "/Licences/Licence/groups/group[@name=" + XPathLiteral(this.m_xsltRightsPath) + " and @enabled='yes' and @visibility='true']/firms/firm[@name=" + XPathLiteral(sPathMand) + " and @enabled='yes']";
						return authenticatedUserId;
					}
				}
			}
			// Atreferirea la lista de drepturi in functie de siteuri
			if (this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[" + sUserFilter + " and @firmRight='no' and group/.!='']") is not null)
			{			// nu ai drepturi pt mand sau drepturile trebuie luate din spate
				//sPathMand = nume mand
				this.m_xsltRightsPath = this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[" + sUserFilter + " and @firmRight='no' and group/.!='']/group").InnerText;
				// Group rights without companies: the group itself must also carry firmRight='no'.
				this.m_xsltRightsPath = "/Licences/Licence/groups/group[@name=" + XPathLiteral(this.m_xsltRightsPath) + " and @enabled='yes' and @visibility='true' and @firmRight='no']";
				return authenticatedUserId;
			}
			// Atreferirea la la lista de drepturi in functie de mand,nu mai are nici o importanta cum e userul proiectat
			if (this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[" + sUserFilter + " and @firmRight='yes' and group/.='']") is not null)
			{
				//sPathMand = nume mand
				// ia numele setului de magazine din spate - facut pentru magazinizare - iulie 2015
				if (this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/firmsElements/firmsElement[.=" + XPathLiteral(sPathMand) + " and @enabled='yes' and @status='free']") is not null)
				{
					// Same company lookup as above, for users who hold their own firm list.
					var sPath = this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/firmsElements/firmsElement[.=" + XPathLiteral(sPathMand) + " and @enabled='yes' and @status='free']").Attributes.GetNamedItem("Application").Value;
					var sPathId = this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/firmsElements/firmsElement[.=" + XPathLiteral(sPathMand) + " and @enabled='yes' and @status='free']").Attributes.GetNamedItem("id").Value;
					// ma sustrag de la eroarea daca sunt bgtor
					sPathMand = sPathId;
					sApps = sPath;
				}
				if (this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[" + sUserFilter + " and @firmRight='yes' and group/.='']/firms/firm[@name=" + XPathLiteral(sPathMand) + " and @enabled='yes']") is not null)
				{

					if (("," + sApps + ",").IndexOf("," + ((int)am).ToString() + ",") >= 0)
					{
						//drepturile se iau pentru userul curent in mandul curent
						m_xsltRightsPath = "/Licences/Licence/users/user[" + sUserFilter + " and @firmRight='yes' and group/.='']/firms/firm[@name=" + XPathLiteral(sPathMand) + " and @enabled='yes']";
						return authenticatedUserId;
					}
				}

			}
			// Atreferirea la lista de drepturi in functie de siteuri
			// nu am mAnd, nu am grupe am siteuri
			// nu ai drepturi pt mand sau drepturile trebuie luate din spate
			//sPathMand = nume mand
			if (this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[" + sUserFilter + " and @firmRight='no' and group/.='']") is not null)
			{
				// Last case: the user node itself holds the rights.
				this.m_xsltRightsPath = "/Licences/Licence/users/user[" + sUserFilter + " and @firmRight='no' and group/.='']";
				return authenticatedUserId;
			}
			Log.Error("Configuring Authorization Tree failed.");
			this.m_xsltRightsPath = "";
			return string.Empty;
		}

		private string ConfigureAuthorizationTree(string userName)
		{
			// Variant without a company path or password: only the two firmRight='no' cases are
			// tried. The id lookup throws for a name that is not an enabled, visible user.
			string userNameLiteral = XPathLiteral(userName);
			XmlNode userIdNode = this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[@name=" + userNameLiteral + " and @enabled='yes' and @visibility='true']/id");
			string userId = userIdNode.InnerText;

			// Atreferirea la lista de drepturi in functie de siteuri
			if (this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[@name=" + userNameLiteral + " and @enabled='yes' and @visibility='true' and @firmRight='no' and group/.!='']") is not null)
			{			// nu ai drepturi pt mand sau drepturile trebuie luate din spate
				this.m_xsltRightsPath = this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[@name=" + userNameLiteral + " and @enabled='yes' and @visibility='true' and @firmRight='no' and group/.!='']/group").InnerText;
				this.m_xsltRightsPath = "/Licences/Licence/groups/group[@name=" + XPathLiteral(this.m_xsltRightsPath) + " and @enabled='yes' and @visibility='true' and @firmRight='no']";
				return userId;
			}
			// Atreferirea la la lista de drepturi in functie de mand,nu mai are nici o importanta cum e userul proiectat
			// nu am mAnd, nu am grupe am siteuri
			// nu ai drepturi pt mand sau drepturile trebuie luate din spate
			//sPathMand = nume mand
			if (this.melradexUserDatabase.XmlDocument.SelectSingleNode("/Licences/Licence/users/user[@name=" + userNameLiteral + " and @enabled='yes' and @visibility='true' and @firmRight='no' and group/.='']") is not null)
			{
				this.m_xsltRightsPath = "/Licences/Licence/users/user[@name=" + userNameLiteral + " and @enabled='yes' and @visibility='true' and @firmRight='no' and group/.='']";
				return userId;
			}

			Log.Error("Configuring Authorization Tree failed.");
			this.m_xsltRightsPath = "";
			return string.Empty;
		}

		private void ConfigureExternalIdentity(string userName)
		{
			var melradexExternalId = this.GetExternalIdentity(userName);
			this.melradexExternalIdentity = melradexExternalId;
		}

		private MELRADEXExternalIdentity GetExternalIdentity(string userName)
		{
			// Maps the type attribute. Missing or "none" gives None with ""; "sci" and "ici" give
			// their types with the element text; any other value throws ArgumentException.
			this.ThrowIfUserDoesNotExist(userName);

			XmlNode externalIdentityNode = this.melradexUserDatabase.GetExternalIdentityNode(userName);

			string externalIdentity = string.Empty;
			MELRADEXExternalIdentityType externalIdentityType;

			XmlAttribute typeAttrib = externalIdentityNode.Attributes["type"];
			if (typeAttrib is null)
			{
				externalIdentity = string.Empty;
				externalIdentityType = MELRADEXExternalIdentityType.MELRADEXExternalIdentityTypeNone;
			}
			else
			{
				string typeAttribValue = typeAttrib.Value;
				if (typeAttribValue == "none")
				{
					externalIdentity = string.Empty;
					externalIdentityType = MELRADEXExternalIdentityType.MELRADEXExternalIdentityTypeNone;
				}
				else if (typeAttribValue == "sci")
				{
					externalIdentity = externalIdentityNode.InnerText;
					externalIdentityType = MELRADEXExternalIdentityType.MELRADEXExternalIdentitySageCloudIdentity;
				}
				else if (typeAttribValue == "ici")
				{
					externalIdentity = externalIdentityNode.InnerText;
					externalIdentityType = MELRADEXExternalIdentityType.MELRADEXExternalIdentityJalnevelCloudIdentity;
				}
				else
				{
					Log.Error("Invalid external identity type: {0}", typeAttribValue);
					throw new ArgumentException("Invalid external identity type " + typeAttribValue);
				}
			}

			var melradexExternalIdentity = new MELRADEXExternalIdentity(externalIdentity, externalIdentityType);
			return melradexExternalIdentity;
		}

		private void SetExternalIdentity(string userName, MELRADEXExternalIdentity melradexExternalId)
		{
			this.ThrowIfUserDoesNotExist(userName);

			// Inverse of the mapping in GetExternalIdentity. It changes only the in-memory
			// document, so callers save the database afterwards.
			var externalIdentityNode = this.melradexUserDatabase.GetExternalIdentityNode(userName);

			string typeAttribValue;
			switch (melradexExternalId.ExternalIdentityType)
			{
				case MELRADEXExternalIdentityType.MELRADEXExternalIdentityTypeNone:
					typeAttribValue = "none";
					break;
				case MELRADEXExternalIdentityType.MELRADEXExternalIdentitySageCloudIdentity:
					typeAttribValue = "sci";
					break;
				case MELRADEXExternalIdentityType.MELRADEXExternalIdentityJalnevelCloudIdentity:
					typeAttribValue = "ici";
					break;
				default:
					Log.Error("Invalid external identity type {0}", melradexExternalId.ExternalIdentityType);
					throw new ArgumentException(string.Format("Invalid external identity type {0}", melradexExternalId.ExternalIdentityType));
			}
			var element = (XmlElement)externalIdentityNode;
			element.SetAttribute("type", typeAttribValue);
			externalIdentityNode.InnerText = melradexExternalId.ExternalIdentity;
		}

		private void RemoveExternalIdentity(string userName)
		{
			// Stores type "none" with empty text, which GetExternalIdentity reads back as no
			// identity.
			var melradexExternalId = new MELRADEXExternalIdentity(string.Empty, MELRADEXExternalIdentityType.MELRADEXExternalIdentityTypeNone);
			this.SetExternalIdentity(userName, melradexExternalId);
		}

		private void ThrowIfNotAuthenticated()
		{
			// Credentials exist only after a MELRADEXLogin call that found both a password match
			// and a rights node.
			if (this.m_authenticatedCredentials is null || this.m_authenticatedCredentials.IsEmpty)
			{
				Log.Error("No authenticated user present, please call MELRADEXLogin first");
				throw new InvalidOperationException("No authenticated user present, please call MELRADEXLogin first");
			}
		}

		private void ThrowIfAuthenticatedUserIsAlreadyLinkedWithExternalIdentity()
		{
			// Goes through MELRADEXIsUserNameLinkedWithExternalIdentity, so an unknown user counts
			// as unlinked and raises no exception here.
			if (this.MELRADEXIsUserNameLinkedWithExternalIdentity(this.m_authenticatedCredentials.UserName))
			{
				Log.Error("Authenticated user is already linked with external identity, please call MELRADEXUnlinkAuthenticatedUserFromExternalIdentity first");
				throw new InvalidOperationException("Authenticated user is already linked with external identity, please call MELRADEXUnlinkAuthenticatedUserFromExternalIdentity first");
			}
		}

		private void ThrowIfUserDoesNotExist(string userName)
		{
			if (!this.melradexUserDatabase.DoesUserExist(userName))
			{
				Log.Error("User {0} does not exist", userName);
				throw new ArgumentException(string.Format("User {0} does not exist", userName), nameof(userName));
			}
		}

		[ComRegisterFunction]
		static void RegisterClass(Type t)
		{
			// Runs during COM registration. In both the 32-bit and the 64-bit registry views it
			// creates the AppID key with an empty DllSurrogate value, which lets COM host the
			// class in the default surrogate process for out-of-process clients. In the 32-bit
			// view, an existing CLSID key is linked to that AppID and given TypeLib and Version
			// subkeys; if that key is absent, these steps are skipped.
			using (RegistryKey cr32 = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32))
			using (RegistryKey cr64 = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64))
			{
				// Prepare AppID for DllSurrogate 
				RegistryKey rk = cr32.OpenSubKey($"AppID\\{ELBELOR_CLSID}", true);
				if (rk == null)
				{
					rk = cr32.CreateSubKey($"AppID\\{ELBELOR_CLSID}", true);
				}
				rk.SetValue("DllSurrogate", "");
				rk = cr64.OpenSubKey($"AppID\\{ELBELOR_CLSID}", true);
				if (rk == null)
				{
					rk = cr64.CreateSubKey($"AppID\\{ELBELOR_CLSID}", true);
				}
				rk.SetValue("DllSurrogate", "");

				// Prepare class for registration
				rk = cr32.OpenSubKey($"CLSID\\{ELBELOR_CLSID}", true);
				rk?.SetValue("AppID", ELBELOR_CLSID);

				// Type library
				RegistryKey subKey = rk?.CreateSubKey("TypeLib", true);
				subKey?.SetValue("", ELBELOR_TypeLib);
				subKey = rk?.CreateSubKey("Version", true);
				subKey?.SetValue("", "1.0");
			}
		}

		[ComUnregisterFunction]
		static void UnregisterClass(Type t)
		{
			// Removes the AppID key from both views and the CLSID key from the 32-bit view.
			// Passing false means keys that are already missing are ignored.
			using (var r32 = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32))
			using (var r64 = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64))
			{
				// Cleanup AppID for DllSurrogate 
				r32.DeleteSubKeyTree($"AppID\\{ELBELOR_CLSID}", false);
				r64.DeleteSubKeyTree($"AppID\\{ELBELOR_CLSID}", false);

				// Unregister class
				r32.DeleteSubKeyTree($"CLSID\\{ELBELOR_CLSID}", false);

			}
		}
		#endregion
	}
}
