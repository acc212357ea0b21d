// Stand-in for the Swissdec distributor and the signed SOAP transport to it (WSE 2.0 message
// security with an X.509 certificate): it can't be reached or run here. SwissdecConnector and
// ElmProxy keep the members the transmitter calls and answer each call locally from what was sent
// to them before; they write the request and response files the transmitter reads back.
using System;
using System.Net.Security;
using cytarel.elm.data.data;
using cytarel.elm.data.interfaces;
using cytarel.elm.data.proxy;

namespace cytarel.elm.data.service
{
    public class SwissdecConnector
    {
        private readonly ElmUrl _url;

        public SwissdecConnector(IElmPlugin plugin) : this(plugin, plugin.DatabaseAccess.TransferMode) { }

        public SwissdecConnector(IElmPlugin plugin, ElmUrl url)
        {
            _url = url;
            DataExchange = plugin.DatabaseAccess.DataExchange;
        }

        /// <summary>
        /// The folder where requests and responses are written.
        /// </summary>
        public string DataExchange { get; }

        public ElmProxy GetProxy(ProtectionLevel protection, bool online = true) =>
            new ElmProxy(DataExchange, _url) { Online = online };

        public UserAgentType GetUserAgent() =>
            new UserAgentType { Producer = "Cytarel", Name = "ELM Transmitter", Version = "2024.0.3", ELMSalaryStandardVersion = 5.0m };
    }
}
