/*
 * Holds the plain data shapes used to present responses: the XML wrapper for institution
 * identification, a receiver group per institution type, and dialog messages split into sections
 * with their paragraphs.
 */
using cytarel.elm.data;
using cytarel.elm.data.data;
using System.Xml.Serialization;
using static cytarel.elm.data.data.ElmDetail;

namespace cytarel.elm.transmitter.gui.views.data
{
    public class Institutions
    {
        [XmlNamespaceDeclarations] public XmlSerializerNamespaces SerializerNamespaces;

        public CustomerIdentificationType ElmInstitutions { get; set; }

        /// <summary>
        /// The namespace set starts from the shared ElmNamespaces list, and the extra "sd" prefix
        /// is added on top so the serializer writes that declaration on the root element.
        /// </summary>
        public Institutions()
        {
            SerializerNamespaces = ElmNamespaces.GetXmlSerializerNamespaces();
            SerializerNamespaces.Add("sd", "http://www.swissdec.ch/schema/sd/20200220/SalaryDeclaration");
        }
    }



    public class AggregatedReceiver
    {
        public InstitutionType Typ { get; set; }
        public ReceiverStatus[] Items { get; set; }
    }
    public class DialogItem
    {
        public DialogMessageType DialogMessage { get; set; }
        public DialogSection[] Sections { get; set; }
    }

    public class DialogSection
    {
        public SectionType Section { get; set; }
        public ParagraphType[] Paragraphs { get; set; }
    }


}
