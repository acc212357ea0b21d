using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace WinLohnBrowser
{
    /// <summary>
    /// Parameters of the salary declaration (wage codes per domain, field numbers of the salary
    /// data), read from ELMParameter.xml beside the program: &lt;Parameter key="11001" value="5000"/&gt;.
    /// </summary>
    public class Parameter
    {
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();

        public Parameter(string file)
        {
            foreach (XElement p in XDocument.Load(file).Root.Elements("Parameter"))
                m_Values[(string)p.Attribute("key")] = (string)p.Attribute("value");
        }

        public Parameter() : this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ELMParameter.xml"))
        {
        }

        public string getValue(string key, string defaultValue)
        {
            string value;
            return m_Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public int getIntValue(string key)
        {
            return Convert.ToInt32(getValue(key, "0"));
        }
    }
}
