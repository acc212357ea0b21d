/*
 * Checks the DBclass helpers behind the salary declaration (day-zero dates, the canton numberings,
 * decimal parsing and rounding, per-id periods) and checks what Erstellen.Erstelle declares after
 * data records are edited. Each test instance generates a fresh demo client in its own temp
 * directory by running CTreeDemoClient.Program.Main through reflection, then points the static
 * Program directory fields at it. Tests that change data write the records through the ctree calls
 * with unmanaged buffers before the Erstellen dialog is created, so the dialog reads the edited
 * client. Dispose cleans DB first and then deletes the whole directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace WinLohnBrowser.Tests
{
    /// <summary>
    /// The rules the salary declaration rests on: dates and periods, entry and exit, canton
    /// numbers, decimal conversion.
    /// </summary>
    [Collection("WinLohnBrowser")]
    public class DeclarationRulesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every fact, so each test gets its own directory name and
        /// its own client.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "wlb-" + Guid.NewGuid().ToString("N"));
        private readonly DBclass DB = new DBclass();

        public DeclarationRulesTests()
        {
            // Main is static and non-public, so it can only be reached through reflection; its
            // single argument array carries the target directory.
            Assembly.Load("CTreeDemoClient").GetType("CTreeDemoClient.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new[] { m_Dir } });
            // Sets the outbox variable to a folder inside m_Dir.
            Environment.SetEnvironmentVariable("SWISSDEC_ELM_OUTBOX", Path.Combine(m_Dir, "outbox"));
            Program.m_MandantDir = m_Dir;
            Program.m_CommonDir = Path.Combine(m_Dir, "common");
            // Program fields are static and outlive a test, so the person filter is reset to null
            // here; otherwise an earlier test's filter would carry over.
            Program.m_PersFilterKeys = null;
        }

        public void Dispose()
        {
            // DB.Clean runs before the directory is removed.
            DB.Clean();
            Directory.Delete(m_Dir, true);
        }

        [Fact]
        public void Dates_DayZeroIsLastDayOfPreviousMonthAndDecemberRollsOver()
        {
            // Day 00 of March 2024 resolves to the last day of February, which is the 29th because
            // 2024 is a leap year; the string "0" maps to DateTime.MinValue.
            Assert.Equal(new DateTime(2024, 2, 29), DB.getDatefromInt("20240300"));
            Assert.Equal(DateTime.MinValue, DB.getDatefromInt("0"));
            // 15 December 2024 moves one month forward, so the year rolls over to 1 January 2025.
            Assert.Equal(new DateTime(2025, 1, 1), DB.getFirstDayOfNextMonthfromInt("20241215"));
        }

        [Fact]
        public void Cantons_NumberingsOfWageCodesAndInsuranceMasterData()
        {
            // Two numberings are checked: as an integer, 7 is EX and 27 is ZH; the text "FL" also
            // gives EX.
            Assert.Equal(CantonAndEXType.EX, DB.getKantonAndEx(7));
            Assert.Equal(CantonAndEXType.ZH, DB.getKantonAndEx(27));
            Assert.Equal(CantonAndEXType.EX, DB.getKantonAndEx("FL"));
            // getKanton uses another numbering, where 0 is AG; an unknown abbreviation such as
            // "XX" falls back to ZH.
            Assert.Equal(CantonAndEXType.AG, DB.getKanton(0));
            Assert.Equal(CantonAddressType.ZH, DB.getKanton("XX"));
            // The insurance master data numbering maps 10 to SZ and back; EX has no number there,
            // so the lookup returns -1.
            Assert.Equal("SZ", DB.GetTextKanton_VersStamm(10));
            Assert.Equal(10, DB.GetNummerFromKanton_VersStamm("SZ"));
            Assert.Equal(-1, DB.GetNummerFromKanton_VersStamm("EX"));
            Assert.Equal(CantonAddressType.GE, SalaryDeclaration.CastCantonAddressType("GE"));
        }

        [Fact]
        public void Decimals_RoundToCentsTruncateOnRequestAndInvalidGivesZero()
        {
            // A double just below 6.12 is rounded to cents and gives 6.12M.
            Assert.Equal(6.12M, DB.Cvt2DecimalForm(6.1199999999999999));
            // Surrounding spaces are accepted, and 12.345 becomes 12.35, so the midpoint rounds up
            // and not to even (to even would give 12.34).
            Assert.Equal(12.35M, DB.CvtStr2Decimal(" 12.345 ", false));
            // With truncation set to true, 12.99 drops its fraction and gives 12.
            Assert.Equal(12M, DB.CvtStr2Decimal("12.99", true));
            // Text that does not parse gives 0 instead of throwing; CvtS2I32 does the same for
            // integers.
            Assert.Equal(0M, DB.CvtStr2Decimal("12,5x", false));
            Assert.Equal(0, DB.CvtS2I32("abc"));
        }

        [Fact]
        public void Periods_OnePerIdWithoutValidityRecordsElseClippedToTheYear()
        {
            // The period helpers read parameters and global state, so a Parameter and Init with an
            // ELM_Global are set up first.
            DB.PR = new Parameter();
            DB.Init(new ELM_Global(new TextBox()));
            // Anna (row 1) has wages under ids 1 and 0 from January to June, no AHV validity records.
            Dictionary<int, DBclass.Verbuchung> perId = new Dictionary<int, DBclass.Verbuchung>();
            DBclass.Verbuchung jahr = new DBclass.Verbuchung();
            // The two JahrGet overloads read the same person and account: the ref overload fills
            // one yearly total, the other fills the dictionary with one Verbuchung per id.
            DB.JahrGet(1, "5000", ref jahr);
            DB.JahrGet(1, "5000", perId);
            List<DBclass.LcPeriodType> periods = new List<DBclass.LcPeriodType>();
            // The last argument selects the validity records that are consulted; with 1 there are
            // none, so one period is built per id with wages.
            DB.InitPeriodesInfos(1, ref periods, jahr, perId, 1);
            Assert.Equal(new[] { 1, 0 }, periods.ConvertAll(p => p.Id));
            // Each period runs from the first to the last month with wages, here 1 January to 30
            // June 2026.
            Assert.All(periods, p => Assert.Equal((new DateTime(2026, 1, 1), new DateTime(2026, 6, 30)), (p.von, p.bis)));

            // Her FAK validity record starts 2019 and is open: clipped to 1 January and 31 December.
            periods.Clear();
            // With 6 the validity record applies, and it gives a single period.
            DB.InitPeriodesInfos(1, ref periods, jahr, perId, 6);
            DBclass.LcPeriodType fak = Assert.Single(periods);
            // A record that starts in 2019 and has no end is clipped to the declared year, 1
            // January to 31 December 2026, and it carries the full 33000.
            Assert.Equal((new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), 33000M), (fak.von, fak.bis, fak.Summe));

            // An id whose twelve months are all zero gets no period.
            periods.Clear();
            // An id whose Verbuchung is all zero adds no period, so the result is still ids 1 and
            // 0 in the same order.
            perId[2] = new DBclass.Verbuchung();
            DB.InitPeriodesInfos(1, ref periods, jahr, perId, 1);
            Assert.Equal(new[] { 1, 0 }, periods.ConvertAll(p => p.Id));
        }

        [Fact]
        public void EntryExit_ExitInTheYearIsDeclaredExitAfterTheYearIsNot()
        {
            // Key 2 leaves on 30 April 2026, inside the declared year; key 1 leaves on 31 January
            // 2027, after it.
            SetAustritt(2, 20260430);
            SetAustritt(1, 20270131);
            using (Erstellen dlg = new Erstellen())
            {
                dlg.Erstelle();
                PersonType[] staff = dlg.DB._SalaryRequest.SalaryDeclaration.Company.Staff;
                // Staff index 0 is key 1, whose exit lies after the year, so no withdrawal date is
                // flagged; index 1 gets the April date.
                Assert.False(staff[0].Work.WithdrawalDateSpecified);
                Assert.True(staff[1].Work.WithdrawalDateSpecified);
                Assert.Equal(new DateTime(2026, 4, 30), staff[1].Work.WithdrawalDate);
                // Grid column 7 shows the exit date as dd.MM.yyyy.
                Assert.Equal("30.04.2026", dlg.dataGridView_Erstellen.Rows[1].Cells[7].Value);
            }
        }

        [Fact]
        public void Insurers_PeriodsEndLikeAhvsAndBvgProjectsTheBookedSalaryToTwelveMonths()
        {
            // The client booked through April: the header's last month and no wages from May.
            nint buffer = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(CTStruct.MANDANTRECSTRU)) + Marshal.SizeOf(typeof(CTStruct.JAHRRECSTRU)));
            Assert.True(ctree.WL_GetMandant(m_Dir, buffer));
            // The last booked month is written straight into the header field at its marshalled
            // offset; 20260400 uses the same day-zero form as the date test and stands for April.
            Marshal.WriteInt32(buffer, Marshal.OffsetOf(typeof(CTStruct.MANDANTRECSTRU), "jahr_letztermonat_verbuch_am").ToInt32(), 20260400);
            Assert.True(ctree.WL_ReWriteMandant(m_Dir, buffer));
            nint handle = ctree.WL_CreateHandle(Path.Combine(m_Dir, "pl_J0001.dat"));
            for (int rc = ctree.WL_FirstRecord(handle, buffer); rc == 0; rc = ctree.WL_NextRecord(handle, buffer))
            {
                CTStruct.JAHRRECSTRU rec = (CTStruct.JAHRRECSTRU)Marshal.PtrToStructure(buffer, typeof(CTStruct.JAHRRECSTRU));
                // Clears betrag entries 4 to 11, so every year record keeps only its first four
                // months.
                Array.Clear(rec.betrag, 4, 8);
                Marshal.StructureToPtr(rec, buffer, false);
                // Every changed record has to be rewritten while the cursor is on it, before
                // WL_NextRecord moves on.
                Assert.Equal(0, ctree.WL_ReWriteRecord(handle, buffer));
            }
            ctree.WL_ReleaseHandle(handle);
            Marshal.FreeCoTaskMem(buffer);
            using (Erstellen dlg = new Erstellen())
            {
                dlg.Erstelle();
                PersonType[] staff = dlg.DB._SalaryRequest.SalaryDeclaration.Company.Staff;
                // Hans 4 x 6500, Anna 4 x (1500 + 4000), Pierre (entered 1 March) 2 x 5800.
                Assert.Equal(new[] { 78000M, 66000M, 69600M }, Array.ConvertAll(staff, p => ((BVGLPPSalaryType)p.BVGLPPSalaries.Items[0]).AnnualSalary));
                foreach (PersonType p in staff)
                {
                    TimePeriodType ahv = p.AHVAVSSalaries[0].AccountingTime;
                    // When KTG or UVGZ salaries are absent, the AHV period is used in their place,
                    // so only the periods that exist are really compared with AHV.
                    Assert.All(new[] { p.UVGLAASalaries[0].AccountingTime, p.KTGAMCSalaries?[0].AccountingTime ?? ahv, p.UVGZLAACSalaries?[0].AccountingTime ?? ahv },
                        t => Assert.Equal((ahv.from, ahv.until), (t.from, t.until)));
                }
            }
        }

        [Fact]
        public void Fak_CantonWithoutFundRowAndCantonChangeNextYear()
        {
            // Hans works in Bern, which has no fund row; Anna moves to Bern on 1 January next year.
            nint handle = ctree.WL_CreateHandle(Path.Combine(m_Dir, "pl_gueltigkeitRec2.dat"));
            nint buffer = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(CTStruct.LCGUELTIGKEITRECSTRU2)));
            // The first validity record is overwritten in place, so the file must already hold at
            // least one record.
            Assert.Equal(0, ctree.WL_FirstRecord(handle, buffer));
            Marshal.StructureToPtr(new CTStruct.LCGUELTIGKEITRECSTRU2 { key = 1, lc = 6, von = 20150101, wert = 4 }, buffer, false);
            Assert.Equal(0, ctree.WL_ReWriteRecord(handle, buffer));
            // A second record for key 2 becomes valid only from 1 January 2027.
            Marshal.StructureToPtr(new CTStruct.LCGUELTIGKEITRECSTRU2 { key = 2, lc = 6, von = 20270101, wert = 4 }, buffer, false);
            Assert.Equal(0, ctree.WL_AddRecord(handle, buffer));
            Marshal.FreeCoTaskMem(buffer);
            ctree.WL_ReleaseHandle(handle);
            using (Erstellen dlg = new Erstellen())
            {
                dlg.Erstelle();
                FAKCAFSalaryType anna = Assert.Single(dlg.DB._SalaryRequest.SalaryDeclaration.Company.Staff[1].FAKCAFSalaries);
                // The 2027 change does not reach the declared year, so key 2 still has a single ZH
                // FAK entry with the full 33000.
                Assert.Equal(("#ZH", 33000M), (anna.institutionIDRef, anna.FAKCAFContributorySalary));
            }
        }

        [Fact]
        public void TaxSalary_DirectPrintOfTheFirstHalfYearStartsAtEntry()
        {
            // These are static Program settings, so the finally block restores 12 months and
            // non-direct printing for the tests that follow.
            Program.m_DirrektDruck = true;
            Program.m_PersMonatBis = 6;
            try
            {
                using (Erstellen dlg = new Erstellen())
                {
                    dlg.Erstelle();
                    // Pierre entered on 1 March.
                    TimePeriodType period = dlg.DB._SalaryRequest.SalaryDeclaration.Company.Staff[2].TaxSalaries.TaxSalary[0].Period;
                    // The tax salary period starts at the entry date, 1 March, and ends on the
                    // last day of month 6, which is m_PersMonatBis.
                    Assert.Equal((new DateTime(2026, 3, 1), new DateTime(2026, 6, 30)), (period.from, period.until));
                }
            }
            finally
            {
                Program.m_DirrektDruck = false;
                Program.m_PersMonatBis = 12;
            }
        }

        /// <summary>
        /// Sets the exit date of one person's entry/exit record: the record is read by key,
        /// austritt is replaced, and the record is rewritten at the position it was read from.
        /// </summary>
        private void SetAustritt(int key, int austritt)
        {
            nint handle = ctree.WL_CreateHandle(Path.Combine(m_Dir, "pl_00013.dat"));
            // The 8-byte key holds the person key as an int at offset 0 and a short 0 at offset 4;
            // WL_GetRecord looks it up through index 1.
            nint keyBuf = Marshal.AllocCoTaskMem(8);
            nint buffer = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(CTStruct.EINAUSTRITTRECSTRU)));
            Marshal.WriteInt32(keyBuf, 0, key);
            Marshal.WriteInt16(keyBuf, 4, 0);
            Assert.Equal(0, ctree.WL_GetRecord(handle, 1, keyBuf, buffer));
            CTStruct.EINAUSTRITTRECSTRU rec = (CTStruct.EINAUSTRITTRECSTRU)Marshal.PtrToStructure(buffer, typeof(CTStruct.EINAUSTRITTRECSTRU));
            rec.austritt = austritt;
            Marshal.StructureToPtr(rec, buffer, false);
            Assert.Equal(0, ctree.WL_ReWriteRecord(handle, buffer));
            Marshal.FreeCoTaskMem(keyBuf);
            Marshal.FreeCoTaskMem(buffer);
            ctree.WL_ReleaseHandle(handle);
        }
    }
}
