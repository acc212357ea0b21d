/*
 * Runs the send, status and result workflow of SalaryDeclarationProcessor against the ElmPlugin
 * test double, which is installed through the static PluginFactory.Plugin. Each test therefore
 * sets the plugin before building a processor. Each test deletes the plugin's exchange folder at
 * its end. Sending stores the item and its files in the plugin; a second processor without a model
 * then polls status, fetches results and records them through ResultProcessor.
 */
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

            // Senden returns null on failure, so the NotNull check comes before any use of its
            // fields.
            var sent = new SalaryDeclarationProcessor(new LohnmeldungenModel { Year = 2024 }).Senden(contact);

            Assert.NotNull(sent);
            // The item takes its name from the contact and its request id from the year
            // ("R-2024").
            Assert.Equal(("Muster", "R-2024"), (sent.ElmItem.Name, sent.ElmItem.RequestId));
            // Each of these four file types must be stored under the key (item id, file type).
            foreach (var t in new[] { XmlFileType.ForwardDeclaration, XmlFileType.Summary, XmlFileType.Response, XmlFileType.Institutions })
                Assert.True(plugin.Files.ContainsKey((sent.ElmItem.Id, t)), t.ToString());
            // Only the stored request remains of the files written into the exchange folder.
            Assert.Empty(Directory.GetFiles(plugin.DataExchange, "*.xml"));

            // A processor without a model is enough for status and results, which need only the
            // stored item and job status.
            var processor = new SalaryDeclarationProcessor((BaseModel)null);
            var status = processor.GetStatus(sent.ElmItem, sent.JobStatus);

            Assert.True(status.JobFinished);
            var details = plugin.GetElmDetails(sent.ElmItem.Id).ToList();
            // Only AHV and Statistik details are created, and each must report Accepted.
            Assert.Equal(new[] { ElmDetail.InstitutionType.AHV, ElmDetail.InstitutionType.Statistik }, details.Select(d => d.InstitutionTyp).ToArray());
            Assert.All(details, d => Assert.Equal(ElmDetail.ResponseState.Accepted, d.ResponseStatus));

            var results = processor.GetResults(sent.ElmItem, details);
            var ahv = details[0];
            // ProcessResult writes its outcome to plugin.DetailStatus under the detail's id.
            new ResultProcessor().ProcessResult(plugin, ahv, results[ahv.Id]);

            Assert.IsType<AHVAVSSalaryResultType>(results[ahv.Id].SalaryResult.Item);
            Assert.Equal((ResultStatusType.DataPlausible, (bool?)true), plugin.DetailStatus[ahv.Id]);
            Directory.Delete(plugin.DataExchange, true);
        }

        [Fact]
        public void Send_with_an_empty_pension_institution_list_stores_the_item()
        {
            var plugin = new NoBvgPlugin();
            PluginFactory.Plugin = plugin;

            var sent = new SalaryDeclarationProcessor(new LohnmeldungenModel { Year = 2024 }).Senden(new KontaktInfoModel { Name = "Muster" });

            // An empty BVG institution list leaves contract and circle as empty strings, not null,
            // and the item is still stored.
            Assert.Equal(("", ""), (sent.ElmItem.Vertrag, sent.ElmItem.Kreis));
            Assert.Same(sent.ElmItem, plugin.Items[sent.ElmItem.Id]);
            Directory.Delete(plugin.DataExchange, true);
        }

        /// <summary>
        /// GetSalary is declared with "new", so only the class's restated IElmDataProvider lets
        /// calls through the interface reach this version instead of the base one.
        /// </summary>
        private class NoBvgPlugin : ElmPlugin, IElmDataProvider
        {
            public new DeclareSalaryRequest GetSalary(SalarySelectionParameter selection)
            {
                var request = base.GetSalary(selection);
                request.SalaryDeclaration.Company.Institutions.BVGLPP = new BVGLPPCustomerIdentificationMultiType[0];
                return request;
            }
        }
    }
}
