using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using cytarel.elm.data;
using cytarel.elm.data.data;
using cytarel.elm.data.interfaces;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.models;
using TransmitterExample;
using Xunit;

namespace Transmitter.Tests
{
    public class WorkflowTests
    {
        [Fact]
        public void Send_poll_status_and_fetch_results_through_the_distributor()
        {
            var plugin = new ElmPlugin();
            PluginFactory.Plugin = plugin;
            var contact = new KontaktInfoModel { Name = "Muster", EMail = "m@example.ch", Phone = "044" };

            var sent = new SalaryDeclarationProcessor(new LohnmeldungenModel { Year = 2024 }).Senden(contact);

            Assert.NotNull(sent);
            Assert.Equal(("Muster", "R-2024"), (sent.ElmItem.Name, sent.ElmItem.RequestId));
            foreach (var t in new[] { XmlFileType.ForwardDeclaration, XmlFileType.Summary, XmlFileType.Response, XmlFileType.Institutions })
                Assert.True(plugin.Files.ContainsKey((sent.ElmItem.Id, t)), t.ToString());
            // Only the stored request remains of the files written into the exchange folder.
            Assert.Empty(Directory.GetFiles(plugin.DataExchange, "*.xml"));

            var processor = new SalaryDeclarationProcessor((BaseModel)null);
            var status = processor.GetStatus(sent.ElmItem, sent.JobStatus);

            Assert.True(status.JobFinished);
            var details = plugin.GetElmDetails(sent.ElmItem.Id).ToList();
            Assert.Equal(new[] { ElmDetail.InstitutionType.AHV, ElmDetail.InstitutionType.Statistik }, details.Select(d => d.InstitutionTyp).ToArray());
            Assert.All(details, d => Assert.Equal(ElmDetail.ResponseState.Accepted, d.ResponseStatus));

            var results = processor.GetResults(sent.ElmItem, details);
            var ahv = details[0];
            new ResultProcessor().ProcessResult(plugin, ahv, results[ahv.Id]);

            Assert.IsType<AHVAVSSalaryResultType>(results[ahv.Id].SalaryResult.Item);
            Assert.Equal((ResultStatusType.DataPlausible, (bool?)true), plugin.DetailStatus[ahv.Id]);
            Directory.Delete(plugin.DataExchange, true);
        }
    }
}
