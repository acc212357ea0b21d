using DravaLio;
using System;
using System.Windows;
using System.Xml.Serialization;

namespace Belvara.Components.UI.Config
{
    /// <summary>
    /// kapselt persistente Daten wie z.B. die verwendeten Filter.
    /// </summary>
    [Serializable]
    public class UIPersistentData
    {
        /// <summary>
        /// Holds the XML produced by XmlSerializer for the property value, stored as the element
        /// text.
        /// </summary>
        private string data;
        private string name = string.Empty;
        /// <summary>
        /// Empty when the property is not client-specific.
        /// </summary>
        private string mandantGUID = string.Empty;
        public UIPersistentData()
        {
        }

        /// <summary>
        /// Name of the property
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Mandant GUID of the property
        /// </summary>
        [XmlAttribute]
        public string MandantGUID
        {
            get { return mandantGUID; }
            set { mandantGUID = value; }
        }

        /// <summary>
        /// Stored as element text, so the nested XML ends up escaped inside the settings file.
        /// </summary>
        [XmlText]
        public string Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
