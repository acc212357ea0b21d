/*
 * Builds the AHV-AVS part of a salary declaration, one person row at a time. For each row it sums
 * that year's bookings of the configured wage-type codes over a period's months and fills the
 * staff entry's AHVAVSSalaries array; each entry made is also added into a per-institution running
 * total. Init must run first, because it sets the database and declaration objects and reads the
 * wage-type codes the other methods use. DoAHVASVSaleries derives periods and calls the id-aware
 * DoAHVASVSalery for each one, while DoAHVASVEinAustritte writes zero-amount entry and withdrawal
 * records for the export month; both replace the row's array. After the rows, DoAHVASVTotals
 * copies the running totals into the declaration, and DoAHVInstitutions and DoAHVJobs supply the
 * matching '#AHV-AVS' institution and control records.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace WinLohnBrowser
{
    class AHV_Salary
    {
        /// <summary>
        /// A date range plus the month numbers passed on to JahrSumme. When AddAHVPeriods splits a
        /// period, it keeps MonatVon and MonatBis equal to the Month of von and bis, and the second
        /// part it creates gets Id 0.
        /// </summary>
        public struct AHVPeriodType
        {
            public DateTime von;
            public DateTime bis;
            public int MonatVon;
            public int MonatBis;
            public int Id;
        }
        /// <summary>
        /// Pairs an institution id with its running totals. Being a struct, an entry read from
        /// m_TotalAHV is a copy, so additions have to go through the Total object it holds rather
        /// than through the entry's own fields.
        /// </summary>
        public struct AHVTotalType
        {
            public string InstitutionId;
            public AHVAVSTotalsType Total;
        }
        /// <summary>
        /// Running totals keyed by institutionIDRef, filled by addTotalAHV, cleared by Init and
        /// copied out in list order by DoAHVASVTotals.
        /// </summary>
        public List<AHVTotalType> m_TotalAHV = new List<AHVTotalType>();

        /// <summary>
        /// Set by Init; every other method dereferences DB or sd, so Init has to be called before
        /// them.
        /// </summary>
        private DBclass DB = null;
        private SalaryDeclarationType sd = null;

        // Konstante lohnarten
        public string LC_AHV_Basis;
        public string LC_AHV_Frei;
        public string LC_ALV_Basis;
        public string LC_ALV2_Basis;
        public string LC_ALV_Frei;
        public string LC_AHV_checkNachzahlung;
        //*****************

        public uint Total_AHVSalaryTags = 0;

        /// <summary>
        /// Resets the running totals and the entry counter so a new declaration starts from zero.
        /// It then looks up each wage-type code from DB.PR by its fixed key, with an empty string
        /// as the default.
        /// </summary>
        public void Init(DBclass DBIn, SalaryDeclarationType sdIn)
        {
            DB = DBIn;
            sd = sdIn;
            m_TotalAHV.Clear();

            Total_AHVSalaryTags = 0;

            // Init konstante lohnarten
            LC_AHV_Basis = DB.PR.getValue("11001", "");
            LC_AHV_Frei = DB.PR.getValue("11002", "");
            LC_ALV_Basis = DB.PR.getValue("11003", "");
            LC_ALV2_Basis = DB.PR.getValue("11004", "");
            LC_ALV_Frei = DB.PR.getValue("11005", "");
            LC_AHV_checkNachzahlung = DB.PR.getValue("11006", "");
            //****************************
        }

        /// <summary>
        /// Each amount passes through Cvt2DecimalForm before it is added. institutionIDRef is
        /// rewritten on every call, so the total carries the id it was matched under.
        /// </summary>
        private void sumTotalAHV(AHVTotalType tot, AHVAVSSalaryType total)
        {
            tot.Total.institutionIDRef = tot.InstitutionId;
            tot.Total.TotalAHVAVSIncomes += DB.Cvt2DecimalForm(total.AHVAVSIncome);
            tot.Total.TotalAHVAVSOpen += DB.Cvt2DecimalForm(total.AHVAVSOpen);
            tot.Total.TotalALVACIncomes += DB.Cvt2DecimalForm(total.ALVACIncome);
            tot.Total.TotalALVACOpen += DB.Cvt2DecimalForm(total.ALVACOpen);
            tot.Total.TotalALVZACSIncomes += DB.Cvt2DecimalForm(total.ALVZACSIncome);
        }

        /// <summary>
        /// Linear search by institution id: the first match receives the amounts and the method
        /// returns. With no match, a new entry with fresh totals is appended and then summed, so
        /// this method never adds a second entry for an id already present. All three callers here
        /// pass '#AHV-AVS'.
        /// </summary>
        private void addTotalAHV(AHVAVSSalaryType total)
        {
            foreach (AHVTotalType a in m_TotalAHV)
            {
                if (a.InstitutionId == total.institutionIDRef)
                {
                    sumTotalAHV(a, total);
                    return;
                }
            }
            AHVTotalType b;
            b.Total = new AHVAVSTotalsType();
            b.InstitutionId = total.institutionIDRef;
            m_TotalAHV.Add(b);
            sumTotalAHV(b, total);
        }

        /// <summary>
        /// Sums months MonatVon to MonatBis of each wage-type code for the row into one entry. The
        /// same Verbuchung is refilled by each JahrGet call, so each JahrSumme sees only the code
        /// just loaded. Unlike the id-aware overload, it passes no id and does not count the entry
        /// in Total_AHVSalaryTags.
        /// </summary>
        public AHVAVSSalaryType DoAHVASVSalery(Int32 row, AHVPeriodType period)
        {
            AHVAVSSalaryType ret = new AHVAVSSalaryType();

            ret.institutionIDRef = "#AHV-AVS";
            ret.AccountingTime = new TimePeriodType();
            ret.AccountingTime.from = period.von;
            ret.AccountingTime.until = period.bis;

            DBclass.Verbuchung ver = new DBclass.Verbuchung();

            int von = period.MonatVon;
            int bis = period.MonatBis;

            DB.JahrGet(row, LC_AHV_Basis, ref ver);
            ret.AHVAVSIncome = DB.Cvt2DecimalForm(DB.JahrSumme(ref ver, von, bis));

            DB.JahrGet(row, LC_AHV_Frei, ref ver);
            ret.AHVAVSOpen = DB.Cvt2DecimalForm(DB.JahrSumme(ref ver, von, bis));
            // Open and second-ALV amounts are flagged as specified only when non-zero, so a zero
            // is left out of the serialized entry. AHVAVSIncome and ALVACIncome get no such flag
            // here and are written as they are.
            if (ret.AHVAVSOpen != (decimal)0) ret.AHVAVSOpenSpecified = true;

            DB.JahrGet(row, LC_ALV_Basis, ref ver);
            ret.ALVACIncome = DB.Cvt2DecimalForm(DB.JahrSumme(ref ver, von, bis));

            DB.JahrGet(row, LC_ALV2_Basis, ref ver);
            ret.ALVZACSIncome = DB.Cvt2DecimalForm(DB.JahrSumme(ref ver, von, bis));
            if (ret.ALVZACSIncome != (decimal)0) ret.ALVZACSIncomeSpecified = true;

            DB.JahrGet(row, LC_ALV_Frei, ref ver);
            ret.ALVACOpen = DB.Cvt2DecimalForm(DB.JahrSumme(ref ver, von, bis));
            if (ret.ALVACOpen != (decimal)0) ret.ALVACOpenSpecified = true;

            // Each computed entry also feeds the running institution totals before it is returned.
            addTotalAHV(ret);
            return ret;
        }

        /// <summary>
        /// Does the same as the other overload, but for a period from InitPeriodesInfos with the
        /// amounts of its id, and counts the entry in Total_AHVSalaryTags.
        /// </summary>
        public AHVAVSSalaryType DoAHVASVSalery(Int32 row, DBclass.LcPeriodType period, Int32 id, ref bool isAnyDataAssignedToId)
        {
            AHVAVSSalaryType ret = new AHVAVSSalaryType();
            // Counted before any amount is read, so an entry whose amounts all come out zero still
            // counts.
            Total_AHVSalaryTags++;

            ret.institutionIDRef = "#AHV-AVS";
            ret.AccountingTime = new TimePeriodType();
            ret.AccountingTime.from = period.von;
            ret.AccountingTime.until = period.bis;

            int von = period.MonatVon;
            int bis = period.MonatBis;

            DBclass.Verbuchung ver = new DBclass.Verbuchung();
            // The amounts of the period's id only (all ids for a period from validity records).
            string pid = id < 0 ? "*" : id.ToString();
            string text = "";

            DB.JahrGet(row, LC_AHV_Basis, ref ver, ref text, pid);
            ret.AHVAVSIncome = DB.Cvt2DecimalForm(DB.JahrSumme(ref ver, von, bis));

            DB.JahrGet(row, LC_AHV_Frei, ref ver, ref text, pid);
            ret.AHVAVSOpen = DB.Cvt2DecimalForm(DB.JahrSumme(ref ver, von, bis));
            if (ret.AHVAVSOpen != (decimal)0) ret.AHVAVSOpenSpecified = true;

            DB.JahrGet(row, LC_ALV_Basis, ref ver, ref text, pid);
            ret.ALVACIncome = DB.Cvt2DecimalForm(DB.JahrSumme(ref ver, von, bis));

            DB.JahrGet(row, LC_ALV2_Basis, ref ver, ref text, pid);
            ret.ALVZACSIncome = DB.Cvt2DecimalForm(DB.JahrSumme(ref ver, von, bis));
            if (ret.ALVZACSIncome != (decimal)0) ret.ALVZACSIncomeSpecified = true;

            DB.JahrGet(row, LC_ALV_Frei, ref ver, ref text, pid);
            ret.ALVACOpen = DB.Cvt2DecimalForm(DB.JahrSumme(ref ver, von, bis));
            if (ret.ALVACOpen != (decimal)0) ret.ALVACOpenSpecified = true;

            addTotalAHV(ret);
            return ret;
        }

        /// <summary>
        /// Appends the period to AHVPeriodList, splitting it in two when a cut-off date falls
        /// strictly inside it. The cut-off is the person's birth date plus a company constant
        /// number of years. A c_anrede value of '2' selects constant ('2', 2); any other value
        /// selects ('2', 3).
        /// </summary>
        public void AddAHVPeriods(int row, List<AHVPeriodType> AHVPeriodList, AHVPeriodType AHVperiod)
        {
            DateTime birthDate = DB.getDatefromInt(DB.frm_Person.m_dt.Rows[row]["gebdat"].ToString());
            DateTime relevantDate;

            if (DB.frm_Person.m_dt.Rows[row]["c_anrede"].ToString() == "2")
            {
                relevantDate = birthDate.AddYears(Convert.ToInt16(DB.getFirmaKonstante("2", 2)));
            }
            else 
            {
                relevantDate = birthDate.AddYears(Convert.ToInt16(DB.getFirmaKonstante("2", 3)));
            }

            // A December date never splits the period, which is added whole; a split would start
            // in month 13, which the DateTime constructor below rejects.
            if (relevantDate.Month == 12)
            {
                AHVPeriodList.Add(AHVperiod);
            }
            else
            {
                // Strict comparisons: a date equal to von or bis leaves the period whole. Example:
                // date 2023-05-14 with period 2023-01-01 to 2023-12-31 gives 2023-01-01 to
                // 2023-05-31 (months 1 to 5) and 2023-06-01 to 2023-12-31 (months 6 to 12).
                if (AHVperiod.von < relevantDate && AHVperiod.bis > relevantDate)
                {
                    AHVPeriodType p = new AHVPeriodType();
                    // The second part runs to the bis of the original period.
                    p.bis = AHVperiod.bis;
                    p.MonatBis = p.bis.Month;
                    p.von = new DateTime(relevantDate.Year, relevantDate.Month + 1, 1, 0, 0, 0, relevantDate.Kind);
                    p.MonatVon = p.von.Month;

                    // The first part ends the day before the second starts, that is, on the last
                    // day of the cut-off month. AHVperiod is a by-value copy, so the caller's
                    // value is not changed.
                    AHVperiod.bis = p.von.AddDays(-1);
                    AHVperiod.MonatBis = AHVperiod.bis.Month;

                    AHVPeriodList.Add(AHVperiod);
                    AHVPeriodList.Add(p);
                }
                else AHVPeriodList.Add(AHVperiod);
            }
        }

        /// <summary>
        /// Scans the person's period records for those starting in the export month m_MonatEMA of
        /// m_ActualJear that either have no end or end in that same month. It writes one
        /// zero-amount entry per match, carrying Entry and, where it ends there, Withdrawal.
        /// </summary>
        public void DoAHVASVEinAustritte(Int32 row)
        {
            List<AHVPeriodType> Plist = new List<AHVPeriodType>();

            // teste mutationsdaten für ein und austritte
            DataRow[] rows = null;
            DB.getAllLohncodePeriode(ref rows, DB.frm_Person.m_dt.Rows[row]["key"].ToString(), 1);
            foreach (DataRow dr in rows)
            {
                // Ends past the year are clamped to its 31 December in yyyymmdd form, e.g. 2023 *
                // 10000 + 1231 = 20231231. This writes into the DataRow itself, and an end stored
                // as 0 is left as it is.
                if (Convert.ToInt32(dr["bis"].ToString()) > (DB.m_ActualJear * 10000) + 1231) dr["bis"] = (DB.m_ActualJear * 10000) + 1231;

                DateTime von = DB.getDatefromInt(dr["von"].ToString());
                DateTime bis = DB.getDatefromInt(dr["bis"].ToString());

                if (von.Year < DB.m_ActualJear || von.Year > DB.m_ActualJear)
                {
                    continue;
                }
                if (!(von.Month == DB.m_MonatEMA))
                {
                    continue;
                }
                // An end at or below DateTime.MinValue counts as no exit and passes; an end in any
                // month other than the export month drops the record.
                if (!(bis <= DateTime.MinValue || bis.Month == DB.m_MonatEMA))
                {
                    continue;
                }

                AHVPeriodType p = new AHVPeriodType();
                p.von = von;
                p.bis = bis;
                Plist.Add(p);
            }
            // ******Versuche Ein und Austrittslohn einzufügen
            if (Plist.Count > 0)
            {
                int newrow = 0;
                // Replaces any AHVAVSSalaries array already set for the row, as DoAHVASVSaleries
                // also does, so whichever runs last for a row decides its entries. With no
                // matching record the array is left untouched.
                sd.Company.Staff[row].AHVAVSSalaries = new AHVAVSSalaryType[Plist.Count];
                foreach (AHVPeriodType p in Plist)
                {
                    Total_AHVSalaryTags++;

                    AHVAVSSalaryType n = new AHVAVSSalaryType();
                    n.institutionIDRef = "#AHV-AVS";
                    n.AccountingTime = new TimePeriodType();

                    // Amounts are zero because these entries carry only dates and categories. They
                    // still go through addTotalAHV, which creates the '#AHV-AVS' total if it does
                    // not exist yet.
                    n.AHVAVSIncome = DB.Cvt2DecimalForm(0M);
                    n.ALVACIncome = DB.Cvt2DecimalForm(0M);
                    n.DeclarationCategory = new AHVAVSDeclarationCategoryType();

                    DateTime bis = p.bis;

                    // With no exit, the accounting time runs to the end of the entry month; e.g. a
                    // start of 2023-03-10 gives until 2023-03-31.
                    if (bis == DateTime.MinValue)
                    {
                        //Austritt gibt es nicht .. setze also den eintritt monat .. wenn der eintritt monat der wie der export monat ist..
                        bis = new DateTime(p.von.Year, p.von.Month, DateTime.DaysInMonth(p.von.Year, p.von.Month));
                    }

                    // Withdrawal is set only for a real end in the export month, and until is then
                    // that end date itself.
                    if (p.bis > DateTime.MinValue && p.bis.Month == DB.m_MonatEMA)
                    {
                        n.DeclarationCategory.Withdrawal = new DeclarationCategoryDetailBaseType();
                        n.DeclarationCategory.Withdrawal.ValidAsOf = new DateTime();
                        n.DeclarationCategory.Withdrawal.ValidAsOf = p.bis;

                        n.AccountingTime.from = p.von;
                        n.AccountingTime.until = bis; // Austritte müssen immer auf Monatsende kommen
                    }
                    // Every listed record passed the start-month filter above, so this branch runs
                    // for each one, setting Entry and the accounting time. A record that starts
                    // and ends in the month gets both categories.
                    if (p.von.Month == DB.m_MonatEMA)
                    {
                        n.DeclarationCategory.Entry = new DeclarationCategoryDetailBaseType();
                        n.DeclarationCategory.Entry.ValidAsOf = new DateTime();
                        n.DeclarationCategory.Entry.ValidAsOf = p.von;

                        n.AccountingTime.from = p.von;
                        n.AccountingTime.until = bis; // Eintritte müssen immer auf Monatsende kommen
                    }

                    addTotalAHV(n);
                    sd.Company.Staff[row].AHVAVSSalaries[newrow] = n;
                    newrow++;
                }
            }
            // ** end Ein und Austrittslohn
        }
        /// <summary>
        /// Builds the row's regular AHV-AVS entries from the periods InitPeriodesInfos derives from
        /// its AHV basis and free bookings. It then reports the sum of their AHV incomes through
        /// DoSetCellSumme.
        /// </summary>
        public void DoAHVASVSaleries(Int32 row)
        {
            int persid;
            int.TryParse(DB.frm_Person.m_dt.Rows[row]["id"].ToString(), out persid);

            string pnr = DB.frm_Person.m_dt.Rows[row]["pnr"].ToString();
            string name = DB.frm_Person.m_dt.Rows[row]["name"].ToString();
            string vorname = DB.frm_Person.m_dt.Rows[row]["vorname"].ToString();

            decimal intAHVCheck = 0;

            //***AHV Totalwerte für eventuelle Fehlermeldungen und MessageToControlMessage
            decimal totalAHV = 0;
            decimal totalAHV_Frei = 0;
            decimal totalALV = 0;
            decimal totalALV_Frei = 0;
            //****

            string Lohnarten = LC_AHV_Basis + ";" + LC_AHV_Frei;

            DBclass.Verbuchung ver = new DBclass.Verbuchung();
            DB.JahrGet(row, Lohnarten, ref ver);
            // Summe(0, 11) covers the whole year of both codes together. When it is zero, the
            // method returns before touching the row's array or the cell sum.
            if (ver.Summe(0, 11) == 0) return;

            Dictionary<Int32, DBclass.Verbuchung> MDicAHV = new Dictionary<Int32, DBclass.Verbuchung>();
            // A second JahrGet overload loads the same two codes into MDicAHV; together with ver,
            // it is what InitPeriodesInfos derives the periods from.
            DB.JahrGet(row, Lohnarten, MDicAHV);

            DBclass.Verbuchung p = new DBclass.Verbuchung();
            List<DBclass.LcPeriodType> periodes = new List<DBclass.LcPeriodType>();
            DB.InitPeriodesInfos(row, ref periodes, ver, MDicAHV, 1);
            // One entry per period; this replaces any array DoAHVASVEinAustritte set for the row.
            sd.Company.Staff[row].AHVAVSSalaries = new AHVAVSSalaryType[periodes.Count];

            for (int i = 0; i < periodes.Count; i++)
            {
                bool isAnyDataAssignedToId = false;
                // Each period's own Id selects which bookings are summed; a negative Id takes all
                // of them.
                sd.Company.Staff[row].AHVAVSSalaries[i] = DoAHVASVSalery(row, periodes[i], periodes[i].Id, ref isAnyDataAssignedToId);
                if (sd.Company.Staff[row].AHVAVSSalaries[i] != null)
                {
                    intAHVCheck += sd.Company.Staff[row].AHVAVSSalaries[i].AHVAVSIncome;
                }
            }

            // hole die Totale wegen persistenz prüfung im Localen dictionary
            DB.JahrGet(row, LC_AHV_Basis, ref p);
            // Full-year totals per code, with p refilled for each code; they are read only by the
            // debug comparison below.
            totalAHV = p.Summe(0, 11);

            DB.JahrGet(row, LC_AHV_Frei, ref p);
            totalAHV_Frei = p.Summe(0, 11);

            DB.JahrGet(row, LC_ALV_Basis, ref p);
            totalALV = p.Summe(0, 11);

            DB.JahrGet(row, LC_ALV_Frei, ref p);
            totalALV_Frei = p.Summe(0, 11);
            //******

            //Totalwerte für mögliche Differenzen
            decimal totalAHV_Betraege = 0;
            decimal totalAHV_Frei_Betraege = 0;
            decimal totalALV_Betraege = 0;
            decimal totalALV_Frei_Betraege = 0;
            decimal totalCheck_Betraege = 0;
            //************************************

            for (int samn = 0; samn < sd.Company.Staff[row].AHVAVSSalaries.Length; samn++)
            {
                totalAHV_Betraege += sd.Company.Staff[row].AHVAVSSalaries[samn].AHVAVSIncome;
                totalAHV_Frei_Betraege += sd.Company.Staff[row].AHVAVSSalaries[samn].AHVAVSOpen;
                totalALV_Betraege += sd.Company.Staff[row].AHVAVSSalaries[samn].ALVACIncome;
                totalALV_Frei_Betraege += sd.Company.Staff[row].AHVAVSSalaries[samn].ALVACOpen;
            }

            // In debug mode the per-entry sums are rebuilt and compared with the full-year totals,
            // and each mismatching code adds a note. Any note goes both to DoMessage 30301 and,
            // with the person number and name, to Program.m_StreamWriter.
            if (Program.m_DebugELM)
            {
                string addMsgToConsole = "";

                totalALV_Frei_Betraege = 0;
                totalALV_Betraege = 0;
                totalAHV_Frei_Betraege = 0;
                totalAHV_Betraege = 0;

                for (int samn = 0; samn < sd.Company.Staff[row].AHVAVSSalaries.Length; samn++)
                {
                    totalAHV_Betraege += sd.Company.Staff[row].AHVAVSSalaries[samn].AHVAVSIncome;
                    totalAHV_Frei_Betraege += sd.Company.Staff[row].AHVAVSSalaries[samn].AHVAVSOpen;
                    totalALV_Betraege += sd.Company.Staff[row].AHVAVSSalaries[samn].ALVACIncome;
                    totalALV_Frei_Betraege += sd.Company.Staff[row].AHVAVSSalaries[samn].ALVACOpen;

                    // The zero note is added once per entry for as long as the running sum of all
                    // four amounts stays zero, so three all-zero entries add it three times.
                    if ((totalAHV_Betraege + totalAHV_Frei_Betraege + totalALV_Betraege + totalALV_Frei_Betraege) == 0) addMsgToConsole += " - AHV-AVS-Salaries: Total = 0.00";
                }

                if (totalAHV != totalAHV_Betraege) addMsgToConsole += " - LC_AHV_Basis: " + totalAHV_Betraege.ToString() + " # " + totalCheck_Betraege.ToString();
                if (totalAHV_Frei != totalAHV_Frei_Betraege) addMsgToConsole += " - LC_AHV_Frei: " + totalAHV_Frei_Betraege.ToString() + " # " + totalCheck_Betraege.ToString();
                if (totalALV != totalALV_Betraege) addMsgToConsole += " - LC_ALV_Basis: " + totalALV_Betraege.ToString() + " # " + totalCheck_Betraege.ToString();
                if (totalALV_Frei != totalALV_Frei_Betraege) addMsgToConsole += " - LC_ALV_Frei: " + totalALV_Frei_Betraege.ToString() + " # " + totalCheck_Betraege.ToString();

                if (addMsgToConsole.Length > 0)
                {
                    Program.m_DebugELMCounter++;
                    DB.DoMessage(30301, new string[] { "", addMsgToConsole });
                    Program.m_StreamWriter.WriteLine("\nPersNr:"  + pnr + ";" + name + ";" + vorname + addMsgToConsole);
                }
            }
            // Reached whenever the early return was not taken, with the AHV income summed over all
            // entries.
            DB.DoSetCellSumme(intAHVCheck);
        }

        /// <summary>
        /// The totals reflect only entries built before the call, so this belongs after all rows
        /// are processed. Each total is copied in list order into a new array that replaces the
        /// declaration's AHVAVSTotals.
        /// </summary>
        public void DoAHVASVTotals()
        {
            sd.Company.SalaryTotals.AHVAVSTotals = new AHVAVSTotalsType[m_TotalAHV.Count];
            for (int i = 0; i < m_TotalAHV.Count; i++)
            {
                sd.Company.SalaryTotals.AHVAVSTotals[i] = m_TotalAHV[i].Total;
            }
        }

        /// <summary>
        /// Returns one institution whose id '#AHV-AVS' is the institutionIDRef set on each entry
        /// built here. Its branch and customer numbers come from the row that get_Vers2(0) returns.
        /// </summary>
        public AHVAVSCustomerIdentificationType[] DoAHVInstitutions()
        {
            AHVAVSCustomerIdentificationType[] ret = new AHVAVSCustomerIdentificationType[1];
            ret[0] = new AHVAVSCustomerIdentificationType();
            ret[0].institutionID = "#AHV-AVS";

            System.Data.DataRow rp = DB.get_Vers2(0);

            // With no such row, DoMessage 10101 is raised and the numbers stay unset, but the
            // array is still returned.
            if (rp == null) DB.DoMessage(10101);
            else
            {
                ret[0].AKCCBranchNumber = rp["kunden_nr"].ToString();
                ret[0].AKCCCustomerNumber = rp["nummer"].ToString();
            }

            return ret;
        }
        /// <summary>
        /// One control record for the same '#AHV-AVS' institution, with ProcessByDistributor set
        /// through its ControlsType view.
        /// </summary>
        public ControlsMultiType[] DoAHVJobs()
        {
            ControlsMultiType[] ret = new ControlsMultiType[1];
            ret[0] = new ControlsMultiType();
            ret[0].institutionIDRef = "#AHV-AVS";
            ((ControlsType)ret[0]).ProcessByDistributor = true;
            return ret;
        }

    }
}
