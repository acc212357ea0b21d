// Stand-in for the Swissdec ELM transmitter (Swissdec.Elm.Transmitter): request IDs, the monitoring
// ID, and the hand-over of a declaration, which it writes as serialized request XML into its
// outbox folder (SWISSDEC_ELM_OUTBOX, else a folder in the user's local application data) instead
// of sending it to the distributor.
using System;
using System.IO;
using System.Xml.Serialization;

namespace Swissdec.Elm.Transmitter
{
    public static class ElmUtils
    {
        public static string GetRandomRequestID()
        {
            return Guid.NewGuid().ToString();
        }
    }

    public class ElmTransmitter
    {
        private readonly string m_MonitoringID = Guid.NewGuid().ToString();

        public string Outbox
        {
            get
            {
                string pfad = Environment.GetEnvironmentVariable("SWISSDEC_ELM_OUTBOX");
                if (string.IsNullOrEmpty(pfad))
                    pfad = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Swissdec", "Outbox");
                Directory.CreateDirectory(pfad);
                return pfad;
            }
        }

        public string GetMonitoringID()
        {
            return m_MonitoringID;
        }

        /// <summary>
        /// Writes the request as XML into the outbox; returns the file.
        /// </summary>
        public string DeclareSalary(object request)
        {
            string file = Path.Combine(Outbox, "DeclareSalary_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".xml");
            using (StreamWriter writer = new StreamWriter(file))
                new XmlSerializer(request.GetType()).Serialize(writer, request);
            return file;
        }
    }
}
