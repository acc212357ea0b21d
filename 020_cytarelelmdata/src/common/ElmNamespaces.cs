using System.Xml.Serialization;

namespace cytarel.elm.data
{
    /// <summary>
    /// The Swissdec ELM 5.x schema namespaces the messages are written in.
    /// </summary>
    public static class ElmNamespaces
    {
        public const string Container = "http://www.swissdec.ch/schema/sd/20200220/SalaryDeclarationContainer";
        public const string Common = "http://www.swissdec.ch/schema/common/20200220/Common";

        public static XmlSerializerNamespaces GetXmlSerializerNamespaces()
        {
            var ns = new XmlSerializerNamespaces();
            ns.Add("", Container);
            ns.Add("common", Common);
            return ns;
        }
    }
}
