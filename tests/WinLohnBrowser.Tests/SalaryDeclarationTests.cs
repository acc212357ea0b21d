/*
 * Builds the Swissdec salary declaration for a freshly generated demo client through the Erstellen
 * dialog, sends it, and checks the resulting XML, then checks that a filter selecting nobody
 * leaves the staff empty. Erstelle fills the grid and the request object; Sende returns the path
 * of the XML file that the tests load. The outbox path and the static language and filter fields
 * are set before each test, and the filter is reset again in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace WinLohnBrowser.Tests
{
    /// <summary>
    /// The salary declaration on a fresh demo client, built through the dialog's DoSwissdec and
    /// handed to the transmitter stand-in; needs libCTreeISAM.so and a display.
    /// </summary>
    [Collection("WinLohnBrowser")]
    public class SalaryDeclarationTests : IDisposable
    {
        /// <summary>
        /// Every element lookup uses this salary declaration namespace.
        /// </summary>
        private static readonly XNamespace Sd = "http://www.swissdec.ch/schema/sd/20130514/SalaryDeclaration";
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "wlb-" + Guid.NewGuid().ToString("N"));

        public SalaryDeclarationTests()
        {
            Assembly.Load("CTreeDemoClient").GetType("CTreeDemoClient.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new[] { m_Dir } });
            // Sets the outbox to a folder inside m_Dir.
            Environment.SetEnvironmentVariable("SWISSDEC_ELM_OUTBOX", Path.Combine(m_Dir, "outbox"));
            Program.m_MandantDir = m_Dir;
            Program.m_CommonDir = Path.Combine(m_Dir, "common");
            Program.m_Language = "D";
            Program.m_PersFilterKeys = null;
        }

        public void Dispose()
        {
            Program.m_PersFilterKeys = null;
            Directory.Delete(m_Dir, true);
        }

        [Fact]
        public void DoSwissdec_DeclaresCompanyPersonsAndTheirAhvFakAndTaxSalaries()
        {
            XDocument doc;
            using (Erstellen dlg = new Erstellen())
            {
                dlg.Erstelle();
                // One grid row per person, three in the demo client.
                Assert.Equal(3, dlg.dataGridView_Erstellen.Rows.Count);
                doc = XDocument.Load(dlg.Sende());
            }
            Assert.Equal("Muster Treuhand AG", doc.Descendants(Sd + "CompanyDescription").Single().Element(Sd + "Name").Element(Sd + "HRRCName").Value);
            XElement[] staff = doc.Descendants(Sd + "Person").ToArray();
            Assert.Equal(new[] { "101", "102", "103" }, staff.Select(p => p.Descendants(Sd + "EmployeeNumber").Single().Value));
            XElement hans = staff[0];
            Assert.Equal("39000.00", hans.Descendants(Sd + "AHV-AVS-Income").Single().Value);
            Assert.Equal("39000.00", hans.Descendants(Sd + "FAK-CAF-ContributorySalary").Single().Value);
            Assert.Equal("ZH", hans.Descendants(Sd + "FAK-CAF-WorkplaceCanton").Single().Value);
            Assert.Equal("1200.00", hans.Descendants(Sd + "FamilyIncomeSupplementTotal").Single().Value);
            // Income of the salary certificate: wage and family allowances, less 6.4% AHV/ALV and 5% BVG.
            XElement tax = hans.Descendants(Sd + "TaxSalary").Single();
            // Gross income is the wage plus family allowances, 39000 + 1200 = 40200.
            Assert.Equal("40200.00", tax.Element(Sd + "GrossIncome").Value);
            // The deductions are taken from the 39000 wage only: 6.4% is 2496 and 5% is 1950, so
            // 40200 - 4446 = 35754.
            Assert.Equal("35754.00", tax.Element(Sd + "NetIncome").Value);
            // Anna's two employments (ids 0 and 1) are summed; Pierre entered in March.
            Assert.Equal("33000.00", staff[1].Descendants(Sd + "AHV-AVS-Income").Sum(e => decimal.Parse(e.Value)).ToString("0.00"));
            Assert.Equal("2026-03-01", staff[2].Descendants(Sd + "EntryDate").Single().Value);
            Assert.Equal("23200.00", staff[2].Descendants(Sd + "AHV-AVS-Income").Single().Value);
            // The company total is 39000 + 33000 + 23200 = 95200.
            Assert.Equal("95200.00", doc.Descendants(Sd + "Total-AHV-AVS-Incomes").Single().Value);
        }

        [Fact]
        public void DoSwissdec_PersonFilterSelectingNobodyDeclaresNoPersons()
        {
            // A filter holding only key 99 selects nobody, so the grid is empty and every Staff
            // entry stays null.
            Program.m_PersFilterKeys = new System.Collections.Generic.List<int> { 99 };
            using (Erstellen dlg = new Erstellen())
            {
                dlg.Erstelle();
                Assert.Equal(0, dlg.dataGridView_Erstellen.Rows.Count);
                Assert.All(dlg.DB._SalaryRequest.SalaryDeclaration.Company.Staff, p => Assert.Null(p));
            }
        }
    }
}
