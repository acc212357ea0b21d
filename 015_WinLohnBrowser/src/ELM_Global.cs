using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace WinLohnBrowser
{
    /// <summary>
    /// Global state of the salary declaration window: its info line and the message texts
    /// (ELMMeldungen.xml beside the program: number, severity 0-4, German and French text).
    /// </summary>
    public class ELM_Global
    {
        public TextBox textBox_Info;

        private readonly Dictionary<int, XElement> m_Meldungen = new Dictionary<int, XElement>();

        public ELM_Global(TextBox Info)
        {
            textBox_Info = Info;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ELMMeldungen.xml");
            foreach (XElement m in XDocument.Load(file).Root.Elements("Meldung"))
                m_Meldungen[(int)m.Attribute("nr")] = m;
        }

        /// <summary>
        /// Text of message number in the program language with the parameters filled in ({0}, {1}
        /// ...); status is its severity, or "-1" with an empty text for an unknown number.
        /// </summary>
        public string GetMessage(int number, ref string status, params string[] parameters)
        {
            XElement m;
            if (!m_Meldungen.TryGetValue(number, out m))
            {
                status = "-1";
                return "";
            }
            status = (string)m.Attribute("status");
            string text = (string)m.Attribute(Program.m_Language == "F" ? "f" : "d");
            return parameters == null ? text : string.Format(text, parameters);
        }
    }
}
