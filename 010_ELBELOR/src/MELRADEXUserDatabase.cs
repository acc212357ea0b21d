using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Xml;

namespace ELBELOR
{
    /// <summary>
    /// Retrieves a list of application user accounts that are defined in an encrypted form in a Xml document.
    /// </summary>
    public class MELRADEXUserDatabase
    {
        private string rsaEncoding;

        private byte[] rechteBaum;

        private XmlDocument xmlDocument;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rsaEncoding">The RSA-Encoding.</param>
        /// <param name="rechteBaum">The rights tree as UTF-8 encoded XML.</param>
        public MELRADEXUserDatabase(string rsaEncoding, byte[] rechteBaum)
        {
            this.rsaEncoding = rsaEncoding;
            this.rechteBaum = rechteBaum;

            this.xmlDocument = null;
        }

        public XmlDocument XmlDocument
        {
            get { return xmlDocument; }
        }

        /// <summary>
        /// Loads and decrypts the user database.
        /// </summary>
        /// <param name="databaseFilePath">File path of encrypted database.</param>
		public void LoadUserDatabase( string databaseFilePath )
		{
			// Keys go to the machine store, so loading does not depend on a user profile.
			RSACryptoServiceProvider.UseMachineKeyStore = true;

			RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider();
			rsaCryptoServiceProvider.FromXmlString( this.rsaEncoding );

			FileStream fileStream = File.OpenRead( databaseFilePath );

			int bytesRead = 0;

			// The first byte of the file holds the size of each encrypted block, as written by
			// SaveUserDatabase. Every block after it is decrypted on its own.
			int rsaBitByteCount = fileStream.ReadByte();

			byte[] decryptedData = new byte[ rsaBitByteCount ];

			string allRead = "";

			do
			{
				bytesRead = fileStream.Read( decryptedData, 0, decryptedData.Length );

				if( bytesRead > 0 )
				{
					// false selects PKCS#1 v1.5 padding, which must match the padding used by
					// Encrypt in SaveUserDatabase.
					byte[] decryptedBytes = rsaCryptoServiceProvider.Decrypt( decryptedData, false );

					if( bytesRead < decryptedData.Length )
					{
						// A short read means the last block was partial, so this ends the loop. A
						// full read keeps the loop going until Read returns a short or zero count.
						bytesRead = 0;
					}

					// Each block holds UTF-16 text, and block edges fall on whole characters
					// because save encrypts whole 50-character pieces.
					allRead += Encoding.Unicode.GetString( decryptedBytes );
				}
			}
			while( bytesRead == rsaBitByteCount );

			fileStream.Close();

			string new_allRead = allRead;
			XmlDocument xdLicence = new XmlDocument();
			string sXml = Encoding.UTF8.GetString(this.rechteBaum);
			// Drops one leading character, such as a byte order mark, so that the rights tree
			// begins with '<'.
			if (sXml[0] != '<')
			{
				sXml = sXml.Substring(1);
			}
			// An optional companion file, for example "A.Lic" -> "AExt.Lic", is spliced into the
			// rights tree just before its last "</rgt>".
			if (File.Exists(databaseFilePath.Replace(".Lic", "Ext.Lic")))
            {
				xdLicence.Load(databaseFilePath.Replace(".Lic", "Ext.Lic"));
				sXml = sXml.Substring(0, sXml.LastIndexOf("</rgt>")) + xdLicence.OuterXml + sXml.Substring(sXml.LastIndexOf("</rgt>"));
            }

			{
				xdLicence.LoadXml(sXml);	// must be valid XML
			}

			// Both inserts go directly after "</users>", so rgts ends up before Components. The
			// merged nodes live only in memory; SaveUserDatabase strips them again.
			new_allRead = new_allRead.Replace("</users>", "</users>" + xdLicence.SelectSingleNode("/Licences/Licence/Components").OuterXml);
			new_allRead = new_allRead.Replace("</users>", "</users>" + xdLicence.SelectSingleNode("/Licences/Licence/rgts").OuterXml);

            xmlDocument = new XmlDocument();
			xmlDocument.LoadXml( new_allRead );

			if( xmlDocument.OuterXml == "" )
			{
				throw new ApplicationException( "The licence file is invalid." );
			}
			// Runs after the merge, so the document seen by callers is always at the current
			// format version.
			UpgradeFormatIfNecessary(this.xmlDocument);

			foreach ( XmlNode node in this.xmlDocument.SelectNodes( "//pwd" ) )
			{
				if ( node.InnerText.Trim() == "" )
				{
					node.InnerText = node.InnerText.Trim();
				}
			}
		}

		/// <summary>
		/// Encrypts and saves the user database.
		/// </summary>
		/// <param name="databaseFilePath">File path of encrypted database.</param>
		public void SaveUserDatabase( string databaseFilePath )
		{
			// Works on a copy, so removing the merged Components and rgts nodes leaves the
			// in-memory document intact for callers.
			XmlDocument xdLicence = new XmlDocument();
			xdLicence.LoadXml(this.xmlDocument.InnerXml);
			xdLicence.SelectSingleNode("/Licences/Licence/Components").ParentNode.RemoveChild(xdLicence.SelectSingleNode("/Licences/Licence/Components"));
			xdLicence.SelectSingleNode("/Licences/Licence/rgts").ParentNode.RemoveChild(xdLicence.SelectSingleNode("/Licences/Licence/rgts"));

			RSACryptoServiceProvider.UseMachineKeyStore = true;

			RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider();
			rsaCryptoServiceProvider.FromXmlString( this.rsaEncoding );

			int dataSequence = 0;

			String allWritten = "";

			// The previous file is kept as ".backup" and overwritten on every save. It is taken
			// before the delete, so a failed write still leaves the old data.
			File.Copy( databaseFilePath, databaseFilePath + ".backup", true );
			File.Delete( databaseFilePath );
			FileStream fileStream = File.OpenWrite( databaseFilePath );

			while( dataSequence < xdLicence.InnerXml.Length )
			{
				// 50 characters become at most 100 bytes in UTF-16, which keeps each piece within
				// one RSA block with PKCS#1 v1.5 padding. For example, 120 characters become
				// pieces of 50, 50 and 20.
				string next = xdLicence.InnerXml.Substring( dataSequence, ( dataSequence + 50 > xdLicence.InnerXml.Length ) ? xdLicence.InnerXml.Length - dataSequence : 50 );

				dataSequence += 50;

				byte[] unencrytedData = Encoding.Unicode.GetBytes( next );
				byte[] encryptedData = rsaCryptoServiceProvider.Encrypt( unencrytedData, false );

				// The block size is written only once, ahead of the first block, where
				// LoadUserDatabase expects it.
				if( fileStream.Length == 0 )
				{
					fileStream.WriteByte( (byte)encryptedData.Length );
				}

				fileStream.Write( encryptedData, 0, encryptedData.Length );

				allWritten += next;
			}

			fileStream.Close();
		}

        /// <summary>
        /// Returns the external identity XmlNode for the a user name.
        /// </summary>
        /// <param name="userName">User name.</param>
        /// <returns>External identity XmlNode.</returns>
        public XmlNode GetExternalIdentityNode(string userName)
        {
            XmlNode userNode = GetUserNode(userName);
            if (userNode == null)
            {
                return null;
            }

            return GetExternalIdentityNode(userNode);
        }

        /// <summary>
        /// Returns the external identity XmlNode for the a user node.
        /// </summary>
        /// <param name="userNode">User node.</param>
        /// <returns>External identity XmlNode.</returns>
        public XmlNode GetExternalIdentityNode(XmlNode userNode)
        {
            string xPath = "externalIdentity";
            XmlNode identityNode = userNode.SelectSingleNode(xPath);

            return identityNode;
        }

        /// <summary>
        /// Does user name exist in database?
        /// </summary>
        /// <param name="userName">User name.</param>
        /// <returns>Does user name exist.</returns>
        public bool DoesUserExist(string userName)
        {
            XmlNode usernode = GetUserNode(userName);

            return (usernode != null);
        }

        /// <summary>
        /// Returns the user XmlNode for the specified user name.
        /// </summary>
        /// <param name="userName">User name.</param>
        /// <returns>User XmlNode.</returns>
        public XmlNode GetUserNode(string userName)
        {
            // Only users that are enabled and visible match, so a disabled user counts as not
            // existing.
            string xPath = "/Licences/Licence/users/user[@name=" + ToXPathLiteral(userName) + " and @enabled='yes' and @visibility='true']";
            XmlNode usernode = xmlDocument.SelectSingleNode(xPath);

            return usernode;
        }

        /// <summary>
        /// Returns the XmlNode array of all the user nodes.
        /// </summary>
        /// <returns>The XmlNode array.</returns>
        public XmlNodeList GetAllUserNodes()
        {
            // Uses the same enabled and visible filter as GetUserNode.
            string xPath = "/Licences/Licence/users/user[@enabled='yes' and @visibility='true']";
            XmlNodeList userNodeList = this.xmlDocument.SelectNodes(xPath);

            return userNodeList;
        }

        /// <summary>
        /// Returns the user names.
        /// </summary>
        /// <returns>User names.</returns>
        public IEnumerable<string> GetAllUserNames()
        {
            List<string> userNames = new List<string>();

            XmlNodeList userNodeList = GetAllUserNodes();
            foreach (XmlNode node in userNodeList)
            {
                // A user without a name attribute is skipped, not returned as null.
                var attr = node.Attributes["name"];
                if (attr != null)
                {
                    string userName = attr.Value;
                    userNames.Add(userName);
                }
            }

            return userNames;
        }

        // Builds an XPath string literal that matches the given value exactly.
        private static string ToXPathLiteral(string value)
        {
            if (value == null)
            {
                // A null name yields an empty literal, which matches only users whose name is
                // empty.
                return "''";
            }
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            // A value that contains both quote kinds is split at each apostrophe. For example,
            // a'b"c becomes concat('a',"'",'b"c').
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

		private void UpgradeFormatIfNecessary(XmlDocument xmlDocument)
		{
			// Upgrades the XML from older formats to the current format.
			// Each version level has a method that describes what is required to upgrade it to the next
			// version level. The methods run in sequence, and each method is only executed
			// if the current document has an older version level.
			XmlNode versionNode = xmlDocument.SelectSingleNode("/Licences");
			if (versionNode == null)
			{
				throw new ArgumentException("Licenses element not found");
			}

			// Read the version number from the node.
			int versionNumber;
			XmlAttribute versionAttr = versionNode.Attributes["version"];
			if (versionAttr == null)
			{
				// Absence of the version attribute implies initial version, i.e. 0.
				versionNumber = 0;
			}
			else
			{
				// A non-numeric version makes Int32.Parse throw a FormatException.
				versionNumber = Int32.Parse(versionAttr.Value);
			}

			// Invoke the method for the next version until we get to the target version level.
			const int TargetVersion = 1;
			int currentVersion = versionNumber;
			// Each pass raises the document by exactly one level. A version above the target skips
			// the loop.
			while (currentVersion < TargetVersion)
			{
				if (currentVersion == 0)
				{
					UpgradeFormatToVersion1(xmlDocument);
				}
				else
				{
					string message = String.Format("Upgrade to version {0} not implemented", currentVersion);
					throw new ArgumentException(message);
				}

				++currentVersion;
			}

			// A document whose version is above TargetVersion ends up here and is rejected.
			if (currentVersion != TargetVersion)
			{
				string message = String.Format("Version upgrade failed, current version {0} not equal to target version {1}",
												 currentVersion, TargetVersion);
				throw new ArgumentException(message);
			}
		}


		// Upgrades to version 1.
		private void UpgradeFormatToVersion1(XmlDocument xmlDocument)
		{
			// The external-identity field is added in version 1.
			XmlNode licencesRootNode = xmlDocument.SelectSingleNode("/Licences/Licence/users");
			// Only element children get the new node, so whitespace and comments under users are
			// ignored.
			foreach (XmlNode userNode in licencesRootNode.ChildNodes)
			{
				if (userNode.NodeType == XmlNodeType.Element)
				{
					// Add the external identity element.
					XmlElement externalIdentityElement = xmlDocument.CreateElement("externalIdentity");
					userNode.AppendChild(externalIdentityElement);

					// Put a declaration of type "none" for each of these; to declare explicitly that this external
					// identity value should not be considered.
					externalIdentityElement.SetAttribute("type", "none");
				}
			}

			// Update the version attribute on the document root.
			SetFormatVersion(xmlDocument, 1);
		}


		private static void SetFormatVersion(XmlDocument xmlDocument, int version)
		{
			XmlNode versionNode = xmlDocument.SelectSingleNode("/Licences");

			// The Licences root is always an element, and its presence was checked in
			// UpgradeFormatIfNecessary.
			XmlElement versionElement = versionNode as XmlElement;
			versionElement.SetAttribute("version", version.ToString());
		}
    }
}
