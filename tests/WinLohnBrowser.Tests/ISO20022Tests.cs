/*
 * Runs the ISO20022 form's payment export against a freshly generated demo client and checks the
 * pain.001 XML it writes, the copy placed in the pool folder and the text list. The constructor
 * generates the client, then sets the pool path, debit account 1, the filter ";" that selects
 * everyone, and German. Export returns the path of the file it wrote, or null when there is
 * nothing to write, and in that case no ISO20022 folder is created. Some tests change the client
 * header or the static filter and account before they construct the form.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Xunit;

namespace WinLohnBrowser.Tests
{
    /// <summary>
    /// The payment export on a fresh demo client (written by the demo generator through the c-tree
    /// stand-in); needs libCTreeISAM.so, FibuSDK.dll and a display (stubs/*/setup.sh).
    /// </summary>
    [Collection("WinLohnBrowser")]
    public class ISO20022Tests : IDisposable
    {
        /// <summary>
        /// Every element lookup must use this pain.001.001.09 namespace; names without it find
        /// nothing.
        /// </summary>
        private static readonly XNamespace Ns = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.09";
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "wlb-" + Guid.NewGuid().ToString("N"));

        public ISO20022Tests()
        {
            Assembly.Load("CTreeDemoClient").GetType("CTreeDemoClient.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new[] { m_Dir } });
            // Sets the pool folder to a directory inside m_Dir.
            Environment.SetEnvironmentVariable("FIBUSDK_POOLPFAD", Path.Combine(m_Dir, "pool"));
            Program.m_MandantDir = m_Dir;
            Program.m_CommonDir = Path.Combine(m_Dir, "common");
            Program.m_Konto = 1;
            Program.m_FilterKeys = ";";
            Program.m_Language = "D";
        }

        public void Dispose()
        {
            Directory.Delete(m_Dir, true);
        }

        [Fact]
        public void Export_WritesPain001WithTheBookedMonthsPaymentsFromTheDebitAccount()
        {
            string file;
            using (ISO20022 form = new ISO20022())
                file = form.Export();

            Assert.Equal(Path.Combine(m_Dir, "ISO20022"), Path.GetDirectoryName(file));
            XDocument doc = XDocument.Load(file);
            // Four transactions whose control sum is 5234.55 + 4300.40 + 4876.10 + 120.00 =
            // 14531.05.
            Assert.Equal("4", doc.Descendants(Ns + "GrpHdr").Single().Element(Ns + "NbOfTxs").Value);
            Assert.Equal("14531.05", doc.Descendants(Ns + "GrpHdr").Single().Element(Ns + "CtrlSum").Value);
            // Every debit account block must carry the IBAN of account 1.
            Assert.All(doc.Descendants(Ns + "DbtrAcct"), a => Assert.Equal("CH9300762011623852957", a.Descendants(Ns + "IBAN").Single().Value));
            // Each transaction becomes the last dash-separated part of its parent's PmtInfId, then
            // the creditor IBAN, then the amount; the debtor IBAN is not inside CdtTrfTxInf, so
            // Single finds only the creditor's.
            var payments = doc.Descendants(Ns + "CdtTrfTxInf")
                .Select(t => t.Parent.Element(Ns + "PmtInfId").Value.Split('-').Last() + " " + t.Descendants(Ns + "IBAN").Single().Value + " " + t.Descendants(Ns + "InstdAmt").Single().Value)
                .ToArray();
            // Salary (6) of June: person 2 summed over both ids; expenses (7) only for person 1.
            Assert.Equal(new[] {
                "6 CH3908704016075473007 5234.55", "6 CH4808401000012345678 4300.40", "6 CH2100767000S52083219 4876.10",
                "7 CH3908704016075473007 120.00" }, payments);
            // The first payment block, the salaries, has the category purpose code SALA.
            Assert.Equal("SALA", doc.Descendants(Ns + "PmtInf").First().Descendants(Ns + "Cd").Single().Value);
            Assert.True(File.Exists(Path.Combine(m_Dir, "pool", Path.GetFileName(file))));
            // The list is named after the export file, with a .txt extension, and is stored under
            // LISTEN.
            string list = File.ReadAllText(Path.Combine(m_Dir, "LISTEN", Path.GetFileNameWithoutExtension(file) + ".txt"));
            Assert.Contains("Anna Beispiel", list);
            Assert.Contains("14531.05", list);
        }

        [Fact]
        public void Export_FilterSelectingNobodyListsNothingAndWritesNoFile()
        {
            // ";99" selects only key 99, which does not exist, so the payment list is already
            // empty when the form is built.
            Program.m_FilterKeys = ";99";
            using (ISO20022 form = new ISO20022())
            {
                Assert.Empty(form.m_Zahlungen);
                Assert.Null(form.Export());
            }
            Assert.False(Directory.Exists(Path.Combine(m_Dir, "ISO20022")));
        }

        [Fact]
        public void Export_UnknownDebitAccountWritesNoFile()
        {
            // There is no debit account 9, so Export gives null and creates no folder.
            Program.m_Konto = 9;
            using (ISO20022 form = new ISO20022())
                Assert.Null(form.Export());
            Assert.False(Directory.Exists(Path.Combine(m_Dir, "ISO20022")));
        }

        [Fact]
        public void Payments_NoneWhenNoMonthIsBooked()
        {
            CTStruct.MANDANTRECSTRU mandant = new CTStruct.MANDANTRECSTRU();
            nint buffer = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(CTStruct.MANDANTRECSTRU)));
            Assert.True(ctree.WL_GetMandant(m_Dir, buffer));
            mandant = (CTStruct.MANDANTRECSTRU)Marshal.PtrToStructure(buffer, typeof(CTStruct.MANDANTRECSTRU));
            // Setting the last booked month to zero means no month is booked, so no payments are
            // collected.
            mandant.jahr_letztermonat_verbuch_am = 0;
            Marshal.StructureToPtr(mandant, buffer, false);
            Assert.True(ctree.WL_ReWriteMandant(m_Dir, buffer));
            Marshal.FreeCoTaskMem(buffer);

            using (ISO20022 form = new ISO20022())
                Assert.Empty(form.m_Zahlungen);
        }
    }
}
