/*
 * Deserialises hand-written distributor answers from XML with the transmitter's
 * Helpers.Deserialize. It feeds them to the parsers and tree builders that turn them into receiver
 * states, result statuses and display trees. The XML uses the container and common namespaces from
 * ElmNamespaces, so element names must match what the serializer expects. Trees are checked
 * through Flatten, which lists every node's text, and labels come from Resources so the checks
 * follow the resource wording. The last test reads and writes files in a unique temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.common.response;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// The answers of the distributor, read back from XML as the transmitter stores them.
    /// </summary>
    public class ResponseTests
    {
        const string Sdc = ElmNamespaces.Container;
        const string Cmn = ElmNamespaces.Common;

        /// <summary>
        /// Encodes the XML as UTF-8 bytes, since Deserialize takes bytes.
        /// </summary>
        static T Read<T>(string xml) => Helpers.Deserialize<T>(Encoding.UTF8.GetBytes(xml));

        /// <summary>
        /// Two AHV receivers whose Idref values match the institutionIDRef attributes "#AK1" and
        /// "#AK2" in the status answer.
        /// </summary>
        static JobStatus TwoAhvReceivers()
        {
            var status = new JobStatus();
            status.Institutions.ReceiverStates.Add(new ReceiverStatus { Typ = ElmDetail.InstitutionType.AHV, Idref = "#AK1" });
            status.Institutions.ReceiverStates.Add(new ReceiverStatus { Typ = ElmDetail.InstitutionType.AHV, Idref = "#AK2" });
            return status;
        }

        [Fact]
        public void Status_response_marks_each_receiver_from_its_working_state()
        {
            var response = Read<GetStatusFromDeclareSalaryResponse>($@"
<GetStatusFromDeclareSalaryResponse xmlns=""{Sdc}"" xmlns:c=""{Cmn}"">
  <JobFinished>true</JobFinished>
  <PlausibilityState><PlausibleNotifications>
    <JobState>
      <AHV-AVS institutionIDRef=""#AK1""><Success>
        <AddresseeContext><InstitutionName>AK 1</InstitutionName><RequestID>r1</RequestID><ResponseID>a1</ResponseID><TransmissionDate>2024-02-01T10:00:00</TransmissionDate></AddresseeContext>
        <ResponseState><Code>OKWaCo</Code><Warning><c:Description>Lohn fehlt</c:Description><c:DescriptionCode>W1</c:DescriptionCode><c:QualityLevel>Info</c:QualityLevel></Warning></ResponseState>
        <CompletionAndResult><Completion><Url>https://portal</Url><ExpiryDate>2024-03-01T00:00:00</ExpiryDate></Completion><Credentials><Key>k</Key><Password>p</Password></Credentials></CompletionAndResult>
      </Success></AHV-AVS>
      <AHV-AVS institutionIDRef=""#AK2""><Error><EndUserInformation>abgelehnt</EndUserInformation></Error></AHV-AVS>
    </JobState>
    <Info><c:Description>Job ok</c:Description><c:DescriptionCode>I1</c:DescriptionCode><c:QualityLevel>Info</c:QualityLevel></Info>
  </PlausibleNotifications></PlausibilityState>
</GetStatusFromDeclareSalaryResponse>");

            // The receivers are matched to the answer by their references and read back in list
            // order; the overall success comes through the out parameter.
            var status = new ResponseParser().ParseResponseStatus(TwoAhvReceivers(), response.PlausibilityState, out var success);

            // One receiver answered with Error, and the overall result is expected to be false.
            Assert.False(success);
            var ok = status.Institutions.ReceiverStates[0];
            Assert.Equal(ElmDetail.ResponseState.Accepted, ok.Status);
            // The first receiver takes its response id from AddresseeContext and the completion
            // URL, key and password from CompletionAndResult.
            Assert.Equal(("a1", "https://portal", "k", "p"), (ok.ResponseId, ok.Compurl, ok.Compkey, ok.Comppwd));
            // Warnings are kept as description code, a space and the description: "W1" and "Lohn
            // fehlt" give "W1 Lohn fehlt".
            Assert.Equal(new[] { "W1 Lohn fehlt" }, ok.Warnings);
            var bad = status.Institutions.ReceiverStates[1];
            // The Error branch sets the state to Error and keeps EndUserInformation as the
            // message.
            Assert.Equal((ElmDetail.ResponseState.Error, "abgelehnt"), (bad.Status, bad.ErrorMessage));
            // Job-level Info entries use the same format in status.Infos.
            Assert.Equal(new[] { "I1 Job ok" }, status.Infos);
        }

        [Fact]
        public void Result_status_follows_the_receivers_answer()
        {
            // Wraps one institution's answer in a result envelope and maps it to a ReceiverResult.
            ReceiverResult Parse(string inner) => new ResultProcessor().ParseResponse(Read<GetResultFromDeclareSalaryResponse>(
                $@"<GetResultFromDeclareSalaryResponse xmlns=""{Sdc}""><SalaryResult>{inner}</SalaryResult></GetResultFromDeclareSalaryResponse>"));

            // The child element decides the status: Success gives DataPlausible, Error gives Error
            // with its DetailInformation, and Processing gives Processing.
            Assert.Equal(ResultStatusType.DataPlausible, Parse("<UVG-LAA><Success/></UVG-LAA>").ResultStatus);
            var error = Parse("<KTG-AMC><Error><DetailInformation>Detail</DetailInformation></Error></KTG-AMC>");
            Assert.Equal((ResultStatusType.Error, "Detail"), (error.ResultStatus, error.Errormsg));
            Assert.Equal(ResultStatusType.Processing, Parse("<TaxAtSource><Processing/></TaxAtSource>").ResultStatus);
            // FAK tells a sent declaration from one that waits for a dialog by the element name.
            Assert.Equal(ResultStatusType.Send, Parse("<FAK-CAF><MinimalResultState/></FAK-CAF>").ResultStatus);
            Assert.Equal(ResultStatusType.Dialog, Parse("<FAK-CAF><NotSupported/></FAK-CAF>").ResultStatus);
        }

        [Fact]
        public void Tax_at_source_result_tree_caches_the_reversal_corrections()
        {
            var response = Read<GetResultFromDeclareSalaryResponse>($@"
<GetResultFromDeclareSalaryResponse xmlns=""{Sdc}"">
  <ResponseContext><TransmissionDate>2024-02-02T08:00:00</TransmissionDate></ResponseContext>
  <SalaryResult><TaxAtSource><Success>
    <AddresseeContext><InstitutionName>KSTA ZH</InstitutionName></AddresseeContext>
    <Summary><NumberOfTaxAtSourceSalaryTags>3</NumberOfTaxAtSourceSalaryTags></Summary>
    <Staff><Person><EmployeeNumber>17</EmployeeNumber><Lastname>Muster</Lastname>
      <TaxAtSourceSalary><TaxAtSourceCanton>ZH</TaxAtSourceCanton><TaxAtSourceMunicipalityID>261</TaxAtSourceMunicipalityID><CurrentMonth>2024-01</CurrentMonth>
        <Correction><Reversal><Month>2023-12</Month><New><TaxAtSourceCategory><TaxAtSourceCode>A0N</TaxAtSourceCode></TaxAtSourceCategory><TaxAtSource>12.50</TaxAtSource></New></Reversal></Correction>
      </TaxAtSourceSalary></Person></Staff>
  </Success></TaxAtSource></SalaryResult>
</GetResultFromDeclareSalaryResponse>");

            // LoadNodes returns the answer's summary along with the tree: institution, number of
            // reports, transmission date and corrections.
            var info = new ResponseTreeNodeBuilder().LoadNodes(response);

            Assert.Equal("KSTA ZH", info.Institution);
            // The count from NumberOfTaxAtSourceSalaryTags is unsigned, hence 3u.
            Assert.Equal(3u, info.AnzahlMeldungen);
            // DateTime equality compares ticks only, so the expected value without a kind matches
            // whatever kind the parser gives.
            Assert.Equal(new DateTime(2024, 2, 2, 8, 0, 0), info.TransmissionDate);
            // Assert.Single checks that exactly one reversal was cached and returns it.
            var correction = Assert.Single(info.Corrections);
            // The correction keeps the person's employee number as text and the new tax amount
            // 12.50 as a decimal.
            Assert.Equal(("17", 12.50m), (correction.EmployeeNumber, correction.Correction.New.TaxAtSource));
        }

        [Fact]
        public void Result_tree_shows_an_error_with_its_fault_state()
        {
            var response = Read<GetResultFromDeclareSalaryResponse>($@"
<GetResultFromDeclareSalaryResponse xmlns=""{Sdc}"" xmlns:c=""{Cmn}""><SalaryResult><AHV-AVS><Error>
  <EndUserInformation>Abgelehnt</EndUserInformation>
  <FaultInformation><c:FaultState><c:Code>42</c:Code><c:Error><c:Description>Falsche AHV-Nr</c:Description></c:Error></c:FaultState></FaultInformation>
</Error></AHV-AVS></SalaryResult></GetResultFromDeclareSalaryResponse>");

            // Only the tree matters here; Root is its top node.
            var root = new ResponseTreeNodeBuilder().LoadNodes(response).Root;

            var texts = Flatten(root).Select(n => n.Text).ToList();
            Assert.Contains("Abgelehnt", texts);
            // The fault code follows a label and ": ", so only the suffix is checked.
            Assert.Contains(texts, t => t.EndsWith(": 42"));
            Assert.Contains("Falsche AHV-Nr", texts);
        }

        /// <summary>
        /// Lists a node and then every node below it, depth first, each child's whole subtree
        /// before the next child.
        /// </summary>
        static System.Collections.Generic.IEnumerable<TreeNode> Flatten(TreeNode n) => new[] { n }.Concat(n.Items.SelectMany(Flatten));

        [Fact]
        public void Success_result_trees_tell_each_total_by_its_label_canton_and_branch()
        {
            // Builds the tree for one institution's answer and returns the text of every node in
            // Flatten's order.
            System.Collections.Generic.List<string> Texts(string inner) => Flatten(new ResponseTreeNodeBuilder().LoadNodes(Read<GetResultFromDeclareSalaryResponse>(
                $@"<GetResultFromDeclareSalaryResponse xmlns=""{Sdc}""><SalaryResult>{inner}</SalaryResult></GetResultFromDeclareSalaryResponse>")).Root).Select(n => n.Text).ToList();

            var ahv = Texts(@"<AHV-AVS><Success><AHV-AVS-QuittanceWithoutCompletion>
  <TotalAHVAVSIncomes>100</TotalAHVAVSIncomes><TotalAHVAVSOpen>10</TotalAHVAVSOpen><TotalALVACIncomes>90</TotalALVACIncomes><TotalALVZACSIncomes>0</TotalALVZACSIncomes><TotalALVACOpen>20</TotalALVACOpen>
</AHV-AVS-QuittanceWithoutCompletion></Success></AHV-AVS>");
            // Exactly one node each for the AHV and the ALV totals, recognised by the resource
            // label followed by ": ".
            Assert.Single(ahv, t => t.StartsWith(Resources.TotalAhvFreieLohnsummen + ": "));
            Assert.Single(ahv, t => t.StartsWith(Resources.TotalAlvFreieLohnsummen + ": "));

            var fak = Texts(@"<FAK-CAF><Success><FAK-CAF-QuittanceWithoutCompletion>
  <TotalFAK-CAF-PerCanton><Canton>ZH</Canton><TotalFAKCAFContributorySalary>100</TotalFAKCAFContributorySalary></TotalFAK-CAF-PerCanton>
  <TotalFAK-CAF-PerCanton><Canton>BE</Canton><TotalFAKCAFContributorySalary>50</TotalFAKCAFContributorySalary></TotalFAK-CAF-PerCanton>
</FAK-CAF-QuittanceWithoutCompletion></Success></FAK-CAF>");
            // The FAK totals are split per canton, with one node labelled for each canton.
            Assert.Contains(Resources.Kanton + ": ZH", fak);
            Assert.Contains(Resources.Kanton + ": BE", fak);

            var uvg = Texts(@"<UVG-LAA><Success><UVGLAAQuittanceWithoutCompletion>
  <UVG-LAA-BranchTotals><UVG-LAA-Code>A1</UVG-LAA-Code><MaleTotals><BUAPTotal>5</BUAPTotal></MaleTotals></UVG-LAA-BranchTotals>
</UVGLAAQuittanceWithoutCompletion></Success></UVG-LAA>");
            // UVG totals are shown per branch code, and UVGZ totals per category code.
            Assert.Contains(Resources.UvgCode + ": A1", uvg);
            var uvgz = Texts(@"<UVGZ-LAAC><Success><UVGZLAACQuittanceWithoutCompletion>
  <UVGZ-LAAC-CategoryTotals><CategoryCode>B2</CategoryCode><FemaleTotal>7</FemaleTotal></UVGZ-LAAC-CategoryTotals>
</UVGZLAACQuittanceWithoutCompletion></Success></UVGZ-LAAC>");
            Assert.Contains(Resources.KategorieCode + ": B2", uvgz);
        }

        [Fact]
        public void Analyser_summarises_plausibility_and_fault_texts()
        {
            // A fresh folder per run, named from a GUID, keeps parallel or repeated runs apart.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "elm" + Guid.NewGuid().ToString("N"))).FullName;
            var file = Path.Combine(dir, "response_status_1.xml");
            // The description inside JobState must be left out; the description before it, fault
            // descriptions and end-user error texts are listed.
            File.WriteAllText(file, $@"<Envelope xmlns:sdc=""{Sdc}"" xmlns:c=""{Cmn}""><sdc:PlausibilityState>
  <c:Description>Vor dem JobState</c:Description><sdc:JobState><c:Description>nicht gelistet</c:Description></sdc:JobState>
  <c:FaultState><c:Description>Fault</c:Description></c:FaultState><sdc:Error><sdc:EndUserInformation>Fehler A</sdc:EndUserInformation></sdc:Error>
</sdc:PlausibilityState></Envelope>");

            // AnalyseResponse writes its summary into the given folder and returns the summary
            // file's path.
            var summary = XmlResponseAnalyser.AnalyseResponse(file, true, dir);

            // The expected lines follow document order: the description before JobState, then the
            // fault, then the error text.
            Assert.Equal(new[] { "Vor dem JobState", "Fault", "Fehler A" }, File.ReadAllLines(summary));
            // Removes the folder with the response and the summary.
            Directory.Delete(dir, true);
        }
    }
}
