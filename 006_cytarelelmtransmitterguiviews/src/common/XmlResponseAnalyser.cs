using System.IO;
using System.Xml;

namespace cytarel.elm.transmitter.gui.views.common
{
    /// <summary>
    /// Hilfklasse, welche eine XML-Datei nach bestimmten Texten durchsucht und diese in einer neuen Datei speichert.
    /// </summary>
    internal static class XmlResponseAnalyser
    {
        /// <summary>
        /// Diese Methode durchsucht eine XML-Datei nach Fehler- und Hinweistexten
        /// und schreibt diese in eine Zusammenfassung.
        /// </summary>
        /// <param name="fileName">Dateiname</param>
        /// <param name="isStatus">Wird eine statusrequest-Datei des Swissdec-Servers überprüft?</param>
        /// <param name="dataExchange">Dateipfad, wo das Resultat (summary.txt) abgelegt werden soll.</param>
        /// <returns>Pfad der erstellten Zusammenfassung (summary.txt)</returns>
        public static string AnalyseResponse(string fileName, bool isStatus, string dataExchange)
        {
            // Always writes summary.txt in dataExchange, overwriting any earlier summary there.
            string saveNameString = Path.Combine(dataExchange, "summary.txt");
            using (StreamWriter sr = File.CreateText(saveNameString))
            {
                // Status responses are searched for plausibility, fault and error texts in that
                // order, so the summary lists them in that order; other responses only for fault
                // texts.
                if (isStatus)
                {
                    SearchPlausibilityState(fileName, sr);
                    SearchFaultState(fileName, sr);
                    SearchError(fileName, sr);
                }
                else
                {
                    SearchFaultState(fileName, sr);
                }

                // Each search opens the response file on its own, so the file is read up to three
                // times.
                sr.Close();
            }

            return saveNameString;
        }

        /// <summary>
        /// Sucht nach Fehlern im "JobState", welche den Job abgebrochen haben.
        /// </summary>
        /// <param name="filename">Der zu analysierende Dateiname</param>
        /// <param name="sr">Der entsprechende StreamWriter</param>
        private static void SearchFaultState(string filename, StreamWriter sr)
        {
            bool foundTag = false;
            // Create an XML reader for this file.
            using (XmlTextReader reader = new XmlTextReader(filename))
            {
                // A null resolver stops the reader from loading external resources referenced by
                // the document.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    // Moves back from any attribute to its element so the name checks below apply
                    // to the element.
                    reader.MoveToElement();
                    // The flag is never reset, so every Common Description after the first
                    // FaultState is written, including ones outside it.
                    if (reader.LocalName == "FaultState" && reader.NamespaceURI == "http://www.swissdec.ch/schema/common/20200220/Common")
                    {
                        foundTag = true;
                    }

                    if (foundTag && reader.LocalName == "Description" && reader.NamespaceURI == "http://www.swissdec.ch/schema/common/20200220/Common")
                    {
                        sr.WriteLine(reader.ReadString());
                    }
                }
            }
        }

        /// <summary>
        /// Sucht nach Fehlern im XML, welche nicht im "JobState" sind, diese zählen auch als Fehler.
        /// </summary>
        /// <param name="filename">Der zu analysierende Dateiname</param>
        /// <param name="sr">Der entsprechende StreamWriter</param>
        private static void SearchError(string filename, StreamWriter sr)
        {
            bool foundTag = false;
            // Create an XML reader for this file.
            using (XmlTextReader reader = new XmlTextReader(filename))
            {
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    reader.MoveToElement();
                    // Once an Error element is seen, every later EndUserInformation in this
                    // namespace is written, not only those inside the Error.
                    if (reader.LocalName == "Error" && reader.NamespaceURI == "http://www.swissdec.ch/schema/sd/20200220/SalaryDeclarationContainer")
                    {
                        foundTag = true;
                    }

                    if (foundTag && reader.LocalName == "EndUserInformation" && reader.NamespaceURI == "http://www.swissdec.ch/schema/sd/20200220/SalaryDeclarationContainer")
                    {
                        sr.WriteLine(reader.ReadString());
                    }
                }
            }
        }

        /// <summary>
        /// Sucht nach Fehlern, welche nicht gravierend sind. Die Fehler sind aber nicht in der PlausbilityCheck vorhanden.
        /// </summary>
        /// <param name="filename">Der zu analysierende Dateiname</param>
        /// <param name="sr">StreamWriter, welcher mit der Datei arbeitet.</param>
        private static void SearchPlausibilityState(string filename, StreamWriter sr)
        {
            bool foundTag = false;
            // Create an XML reader for this file.
            using (XmlTextReader reader = new XmlTextReader(filename))
            {
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    // Check for the End Node.
                    reader.MoveToElement();
                    // Reading stops at the first JobState, so only Descriptions before it are
                    // collected; fault descriptions there are left to SearchFaultState.
                    if (reader.LocalName == "JobState" && reader.NamespaceURI == "http://www.swissdec.ch/schema/sd/20200220/SalaryDeclarationContainer")
                    {
                        break;
                    }

                    if (reader.LocalName == "PlausibilityState" && reader.NamespaceURI == "http://www.swissdec.ch/schema/sd/20200220/SalaryDeclarationContainer")
                    {
                        foundTag = true;
                    }

                    // Descriptions come from the Common namespace although PlausibilityState is in
                    // the container namespace.
                    if (foundTag && reader.LocalName == "Description" && reader.NamespaceURI == "http://www.swissdec.ch/schema/common/20200220/Common")
                    {
                        sr.WriteLine(reader.ReadString());
                    }
                }
            }
        }
    }
}
