/*
 * Builds the family allowance fund (FAKCAF) part of the salary declaration sd: salary entries for
 * each staff row, totals for each canton, the institution list and the job list. Init must run
 * first; it stores the database helper and the declaration and reads from DB.PR the codes that are
 * later passed to DB.JahrGet. DoFAKSalaries is then called once per staff row. It turns the row's
 * canton periods into FAKPeriodType values, and DoFAKSalary sums the monthly amounts for each
 * period. addTotal then accumulates the amounts in m_TotalFAK, keyed by canton, and stamps the
 * institution reference on the salary. After that, DoFAKTotals, DoFAKInstitutions and DoFAKJobs
 * read m_TotalFAK: one shared block when getFAKVerband() is positive, and one block per canton
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace WinLohnBrowser
{
  /// <summary>
  /// Pairs a display text with any value; ToString returns Text, so list controls that show items
  /// through ToString display that text.
  /// </summary>
  public class ComboboxItem
  {
    public string Text { get; set; }
    public object Value { get; set; }
    public override string ToString() { return Text; }
  }
  class FAK_Salary
  {
    /// <summary>
    /// Holds one entry per canton id that addTotal has seen. Entries stay in insertion order until
    /// DoFAKTotals, DoFAKInstitutions or DoFAKJobs sorts the list by InstitutionId. Init clears it.
    /// </summary>
    public List<FAKTotal> m_TotalFAK = new List<FAK_Salary.FAKTotal>();
    DBclass DB = null;
    public string LC_FAK_Datail;
    public string LC_FAK_Basis;
    public string LC_FAK_Famzulage;
    public string LC_FAK_checkNachzahlung;
    /// <summary>
    /// These arrays are paired by index with the first four children in DoKinder. They are filled
    /// only when LC_FAK_Datail is "1", and DoKinder indexes them directly, so DoKinder is only
    /// reached in that mode.
    /// </summary>
    public string[] LC_FAK_KinderZulage = null;
    public string[] LC_FAK_EinmaligeZulage = null;
    SalaryDeclarationType sd = null;

    public void Init(DBclass DBIn, SalaryDeclarationType sdIn)
    {
      DB = DBIn;
      sd = sdIn;
      // Resetting here lets one instance be reused for another declaration without carrying over
      // counts or totals.
      Total_FAKSalaryTags = 0;
      m_TotalFAK.Clear();
      LC_FAK_Datail = DB.PR.getValue("11100", "");
      LC_FAK_Basis = DB.PR.getValue("11101", "");
      LC_FAK_Famzulage = DB.PR.getValue("11102", "");
      LC_FAK_checkNachzahlung = DB.PR.getValue("11103", "");
      // In detail mode DoFAKSalary reports the supplement per child through DoKinder, instead of
      // as a single amount.
      if (LC_FAK_Datail == "1")
      {
        LC_FAK_KinderZulage = new string[4];
        LC_FAK_KinderZulage[0] = DB.PR.getValue("11111", "");
        LC_FAK_KinderZulage[1] = DB.PR.getValue("11112", "");
        LC_FAK_KinderZulage[2] = DB.PR.getValue("11113", "");
        LC_FAK_KinderZulage[3] = DB.PR.getValue("11114", "");

        LC_FAK_EinmaligeZulage = new string[4];
        LC_FAK_EinmaligeZulage[0] = DB.PR.getValue("11121", "");
        LC_FAK_EinmaligeZulage[1] = DB.PR.getValue("11122", "");
        LC_FAK_EinmaligeZulage[2] = DB.PR.getValue("11123", "");
        LC_FAK_EinmaligeZulage[3] = DB.PR.getValue("11124", "");
      }
    }
    /// <summary>
    /// Adds one salary's amounts to its canton's running total, creating the total on first sight
    /// of the canton. Either way it writes the total's institution id and canton back into FAK,
    /// which is why FAK is passed by ref.
    /// </summary>
    public void addTotal(int KantonsId, ref FAKCAFSalaryType FAK, decimal FamilySupplement)
    {
      FAKTotal T;
      foreach (FAKTotal item in m_TotalFAK)
      {
        // The match is on canton id, so with an association fund each canton still gets its own
        // total, and all of them share one InstitutionId.
        if (item.KantonsId == KantonsId)
        {
          item.TotalKanton.TotalFAKCAFContributorySalary += FAK.FAKCAFContributorySalary;
          // DoFAKSalary attaches a supplement only when the amount is nonzero, so zero supplements
          // are never added here.
          if (FAK.FAKCAFFamilyIncomeSupplement != null)
          {
            item.TotalKanton.TotalFAKCAFFamilyIncomeSupplement += FamilySupplement;
          }
          item.TotalKanton.TotalFAKCAFFamilyIncomeSupplementSpecified = true;
          FAK.institutionIDRef = item.InstitutionId;
          FAK.FAKCAFWorkplaceCanton = item.kanton;
          return;
        }
      }
      T = new FAKTotal();
      DataRow FAK_Data = null;
      if (DB.getFAKVerband() > 0)
      {
        // FAK-Verband
        FAK_Data = DB.get_Vers2(37);
      }
      else
      {
        // Kanton FAK
        FAK_Data = DB.get_Vers2(9 + KantonsId);
      }
      // When no fund row exists, message 10301 is raised and InstitutionId stays null. The total
      // is still added, so the salary gets a null reference.
      if (FAK_Data == null)
        DB.DoMessage(10301, new string[] { DB.getKantonAndEx(KantonsId).ToString() });
      else
      {
        // With an association fund, the institution id is built from the fund number; otherwise from
        // the canton. DoFAKTotals and DoFAKJobs build the same ids, so the references match.
        if (DB.getFAKVerband() > 0)
          T.InstitutionId = "#" + FAK_Data["nummer"].ToString();
        else
          T.InstitutionId = "#" + DB.getKantonAndEx(KantonsId);
        T.BranchNumber = FAK_Data["nummer"].ToString();
        T.CustomerNumber = FAK_Data["kunden_nr"].ToString();
        // Empty fund or customer numbers only raise message 10303; the total is still created and
        // used.
        if (string.IsNullOrEmpty(T.InstitutionId) ||
            string.IsNullOrEmpty(T.BranchNumber) ||
            string.IsNullOrEmpty(T.CustomerNumber))
          DB.DoMessage(10303, new string[] { DB.getKantonAndEx(KantonsId).ToString() });
      }
      T.KantonsId = KantonsId;
      T.kanton = DB.getKantonAndEx(KantonsId);
      T.TotalKanton = new TotalFAKCAFPerCantonType();
      T.TotalKanton.Canton = T.kanton;
      T.TotalKanton.TotalFAKCAFContributorySalary = FAK.FAKCAFContributorySalary;
      if (FAK.FAKCAFFamilyIncomeSupplement != null)
        T.TotalKanton.TotalFAKCAFFamilyIncomeSupplement = FamilySupplement;
      else
        T.TotalKanton.TotalFAKCAFFamilyIncomeSupplement = DB.Cvt2DecimalForm(0M);
      T.TotalKanton.TotalFAKCAFFamilyIncomeSupplementSpecified = true;
      FAK.institutionIDRef = T.InstitutionId;
      FAK.FAKCAFWorkplaceCanton = T.kanton;
      m_TotalFAK.Add(T);
    }

    /// <summary>
    /// Copies m_TotalFAK into sd after all staff rows have been processed. It replaces any earlier
    /// FAKCAFTotals array.
    /// </summary>
    public void DoFAKTotals()
    {
      // Sorting by InstitutionId gives the same order here as in DoFAKInstitutions and DoFAKJobs.
      m_TotalFAK.Sort();
      if (DB.getFAKVerband() > 0)
      {
        sd.Company.SalaryTotals.FAKCAFTotals = new FAKCAFTotalsType[1];
        sd.Company.SalaryTotals.FAKCAFTotals[0] = new FAKCAFTotalsType();
        DataRow FAK = DB.get_Vers2(37);
        if (FAK == null)
          DB.DoMessage(10301, new string[] { "Verbandsausgleichskasse" });
        else
        {
          // With an association fund, a single totals block holds every canton. The institution id
          // here is the fund number, the same id that addTotal gives to the salaries.
          sd.Company.SalaryTotals.FAKCAFTotals[0].institutionIDRef = "#" + FAK["nummer"].ToString();
        }
        // One per-canton entry is made for every collected total, all under the single association
        // institution.
        sd.Company.SalaryTotals.FAKCAFTotals[0].TotalFAKCAFPerCanton = new TotalFAKCAFPerCantonType[m_TotalFAK.Count];
        for (int i = 0; i < m_TotalFAK.Count; i++)
        {
          sd.Company.SalaryTotals.FAKCAFTotals[0].TotalFAKCAFPerCanton[i] = m_TotalFAK[i].TotalKanton;
        }
      }
      else
      {
        // One totals block per canton. Each holds exactly one per-canton entry and refers to that
        // canton's institution id.
        sd.Company.SalaryTotals.FAKCAFTotals = new FAKCAFTotalsType[m_TotalFAK.Count];
        for (int i = 0; i < m_TotalFAK.Count; i++)
        {
          sd.Company.SalaryTotals.FAKCAFTotals[i] = new FAKCAFTotalsType();
          sd.Company.SalaryTotals.FAKCAFTotals[i].institutionIDRef = m_TotalFAK[i].InstitutionId;
          sd.Company.SalaryTotals.FAKCAFTotals[i].TotalFAKCAFPerCanton = new TotalFAKCAFPerCantonType[1];
          sd.Company.SalaryTotals.FAKCAFTotals[i].TotalFAKCAFPerCanton[0] = m_TotalFAK[i].TotalKanton;
        }
      }
    }
    /// <summary>
    /// Loads the yearly values for the LC_FAK_Famzulage code and sums the months MonatVon through
    /// MonatBis of the period.
    /// </summary>
    public decimal DoFamilyIncomeSupplement(int row, FAKPeriodType period)
    {
      decimal Summe;
      DBclass.Verbuchung Werte = new DBclass.Verbuchung();
      DB.JahrGet(row, LC_FAK_Famzulage, ref Werte);
      int from = period.MonatVon;
      int bis = period.MonatBis;
      Summe = DB.Cvt2DecimalForm((decimal)DB.JahrSumme(ref Werte, from, bis));
      return Summe;
    }
    /// <summary>
    /// Builds the per-child supplement detail for a staff row. Children are matched by the person's
    /// key; with none, it returns null, and DoFAKSalary stores that null as the supplement item.
    /// </summary>
    public FAKCAFFamilyIncomeSupplementDetailType DoKinder(int row, FAKPeriodType period)
    {
      FAKCAFFamilyIncomeSupplementDetailType Zulage = new FAKCAFFamilyIncomeSupplementDetailType();
      DBclass.Verbuchung Werte = new DBclass.Verbuchung();
      string filter = "key ='" + DB.frm_Person.m_dt.Rows[row]["key"].ToString() + "'";
      DataRow[] kinder = DB.frm_Kinder.m_dt.Select(filter);
      if (kinder.Length == 0)
      {
        return null;
      }
      FamilyIncomePerChildType[] Kinderzulage = new FamilyIncomePerChildType[kinder.Length];
      Zulage.FamilyIncomePerChildren = Kinderzulage;
      char[] delimiterChars = { ',', ';', '\t' };
      // With more than four children, message 10302 is raised and only the first four are filled.
      // The array keeps its full length, so the extra slots stay null.
      if (kinder.Length > 4)
      {
        DB.DoMessage(10302, new string[] { });
      }
      for (int i = 0; i < kinder.Length && i < 4; i++)
      {
        int m_VonMonat = period.MonatVon;
        int m_BisMonat = period.MonatBis;
        Kinderzulage[i] = new FamilyIncomePerChildType();
        string name = kinder[i]["kind_vorname"].ToString();
        // A name split on a comma, semicolon or tab gives first and last name, so "A;B" yields
        // Firstname A and Lastname B. A name without a separator takes the parent's name as the
        // last name.
        string[] words = name.Split(delimiterChars);
        if (words.Length > 1)
        {
          Kinderzulage[i].Firstname = words[0];
          Kinderzulage[i].Lastname = words[1];
        }
        else
        {
          Kinderzulage[i].Firstname = name;
          Kinderzulage[i].Lastname = DB.frm_Person.m_dt.Rows[row]["name"].ToString();
        }
        Kinderzulage[i].DateOfBirth = DB.getDatefromInt(kinder[i]["kind_geb_dat"].ToString());
        Kinderzulage[i].SVASNumber = kinder[i]["soznr"].ToString();
        Kinderzulage[i].DateOfBirthSpecified = true;
        if (kinder[i]["sex"].ToString() == "1")
          Kinderzulage[i].Sex = SexType.masculine;
        else
          Kinderzulage[i].Sex = SexType.femenine;
        Kinderzulage[i].SexSpecified = true;
        // The i-th child uses the i-th code of each array; Werte is reused for both lookups.
        DB.JahrGet(row, LC_FAK_KinderZulage[i], ref Werte);
        Kinderzulage[i].FamilyIncome = DB.Cvt2DecimalForm((decimal)DB.JahrSumme(ref Werte, m_VonMonat, m_BisMonat));
        DB.JahrGet(row, LC_FAK_EinmaligeZulage[i], ref Werte);
        Kinderzulage[i].FamilyIncomeSupplementSingular = DB.Cvt2DecimalForm((decimal)DB.JahrSumme(ref Werte, m_VonMonat, m_BisMonat));
        // The one-off amount is flagged as specified only when it is nonzero, so a zero is not
        // emitted.
        if (Kinderzulage[i].FamilyIncomeSupplementSingular != 0)
          Kinderzulage[i].FamilyIncomeSupplementSingularSpecified = true;
        Kinderzulage[i].FamilyIncomePerChildPeriod = new TimePeriodType();
        DateTime m_von = period.von;
        DateTime m_bis = period.bis;
        DateTime gebdatum = DB.getDatefromInt(kinder[i]["kind_geb_dat"].ToString());
        // A child born after the period ends is left out of the detail; the other children are
        // kept.
        if (gebdatum > m_bis) { Kinderzulage[i] = null; continue; }
        // A birth strictly inside the period moves the start to the first of the birth month. For
        // a January–December period and a birth on 17 May, the start becomes 1 May.
        if (gebdatum > m_von && gebdatum < m_bis)
        {
          m_von = new DateTime(gebdatum.Year, gebdatum.Month, 1);
        }
        DateTime education = DB.getDatefromInt(kinder[i]["kind_az_bezug_bis"].ToString());
        DateTime az_bezug_von = DB.getDatefromInt(kinder[i]["kind_az_bezug_von"].ToString());
        DateTime kindergeld = DB.getDatefromInt(kinder[i]["kind_kg_bezug_bis"].ToString());
        // The end is cut back only when the kind_az_bezug_bis date lies strictly inside the
        // period.
        if (education < m_bis && education > m_von) m_bis = education;
        Kinderzulage[i].FamilyIncomePerChildPeriod.from = m_von;
        Kinderzulage[i].FamilyIncomePerChildPeriod.until = m_bis;
      }
      return Zulage;
    }
    /// <summary>
    /// Builds one salary entry for a period, or returns null when the contributory salary sums to
    /// zero. In the null case, no total is added and Total_FAKSalaryTags is not counted.
    /// </summary>
    public FAKCAFSalaryType DoFAKSalary(int row, FAKPeriodType period)
    {
      FAKCAFSalaryType FAK = new FAKCAFSalaryType();
      FAK.FAKCAFPeriod = new TimePeriodType();
      FAK.FAKCAFPeriod.from = period.von;
      FAK.FAKCAFPeriod.until = period.bis;
      DBclass.Verbuchung Werte = new DBclass.Verbuchung();
      DB.JahrGet(row, LC_FAK_Basis, ref Werte);
      int from = period.MonatVon;
      int bis = period.MonatBis;
      FAK.FAKCAFContributorySalary = DB.Cvt2DecimalForm((decimal)DB.JahrSumme(ref Werte, from, bis));
      if (FAK.FAKCAFContributorySalary == 0) return null;
      decimal FamilySupplement = DoFamilyIncomeSupplement(row, period);
      // A zero supplement leaves FAKCAFFamilyIncomeSupplement null, which addTotal treats as no
      // supplement.
      if (FamilySupplement != 0)
      {
        if (LC_FAK_Datail == "1")
        {
          FAK.FAKCAFFamilyIncomeSupplement = new FAKCAFFamilyIncomeSupplementType();
          FAK.FAKCAFFamilyIncomeSupplement.Item = DoKinder(row, period);
        }
        else
        {
          FAK.FAKCAFFamilyIncomeSupplement = new FAKCAFFamilyIncomeSupplementType();
          FAK.FAKCAFFamilyIncomeSupplement.Item = FamilySupplement;
        }

      }
      // addTotal fills institutionIDRef and FAKCAFWorkplaceCanton on FAK through the ref.
      addTotal(period.kantonsId, ref FAK, FamilySupplement);
      Total_FAKSalaryTags++;
      return FAK;
    }

    /// <summary>
    /// Handles the creation of FAKCAF Salaries
    /// </summary>
    public void DoFAKSalaries(int row)
    {
      // Turns the person's canton rows into periods within m_ActualJear and stores one salary
      // entry per period in sd. Rows with a nonpositive canton id are ignored.
      List<FAKPeriodType> Periode = new List<FAKPeriodType>();
      DataRow[] rows = null;
      // Each returned row has a canton id in wert and von/bis dates as yyyymmdd numbers.
      int count = DB.getAllLohncodePeriode(ref rows, DB.frm_Person.m_dt.Rows[row]["key"].ToString(), 6);
      decimal Summe;
      Summe = default(Decimal);
      sd.Company.Staff[row].FAKCAFSalaries = null;
      for (int i = 0; i < rows.Length; i++)
      {
        DataRow rr = rows[i];
        if (Convert.ToInt32(rr["wert"].ToString()) > 0)
        {
          // An open end (bis 0) is treated as the last day of m_ActualJear, stored as m_ActualJear
          // * 10000 + 1231.
          if (Convert.ToInt32(rr["bis"].ToString()) == 0)
            rr["bis"] = DB.m_ActualJear * 10000 + 1231;
          // These two checks skip rows that end before the year starts or begin after it ends.
          if (Convert.ToInt32(rr["bis"].ToString()) < DB.m_ActualJear * 10000 + 101)
            continue;
          if (Convert.ToInt32(rr["von"].ToString()) > DB.m_ActualJear * 10000 + 1231)
            continue;
          if (Convert.ToInt32(rr["wert"].ToString()) == 0) // Wert == 0 is tested a second time later!
            continue;
          // A start before the year is moved to the first of the year, so the monthly sums begin
          // at January.
          if (Convert.ToInt32(rr["von"].ToString()) < DB.m_ActualJear * 10000 + 101)
            rr["von"] = DB.m_ActualJear * 10000 + 101;
          FAKPeriodType PP = new FAKPeriodType();
          PP.von = DB.getDatefromInt(rr["von"].ToString());	//von
          if ((int)rr["bis"] < DB.m_ActualJear * 10000 + 1231)
            PP.bis = DB.getDatefromInt(rr["bis"].ToString());
          else
            PP.bis = DB.getDatefromInt((DB.m_ActualJear * 10000 + 1231).ToString());
          PP.MonatVon = PP.von.Month;
          PP.MonatBis = 12;
          // The period runs through December unless the next row starts in the same year or
          // earlier. In that case it ends the month before, so a next row starting in July gives
          // MonatBis 6.
          if (i + 1 < rows.Length)
          {
            DataRow rr2 = rows[i + 1];
            DateTime nextVon = DB.getDatefromInt(rr2["von"].ToString());
            if (nextVon.Year <= PP.von.Year)
              PP.MonatBis = nextVon.Month - 1;
          }
          // This handles the first period kept in the year when it starts after January and an
          // earlier row exists. If the LC_FAK_checkNachzahlung code has a nonzero sum for the
          // months before the start, an extra period is added for those months. A start in April
          // gives months 1 to 3.
          if (Periode.Count == 0 && PP.MonatVon > 1 && i > 0)
          {
            DBclass.Verbuchung NachzahlungsbasisWert = new DBclass.Verbuchung();
            if (DB.JahrGet(row, LC_FAK_checkNachzahlung, ref NachzahlungsbasisWert))
              if (DB.Cvt2DecimalForm((decimal)DB.JahrSumme(ref NachzahlungsbasisWert, 1, PP.MonatVon - 1)) != 0)
              {
                FAKPeriodType NPP = new FAKPeriodType();
                DataRow rr2 = rows[i - 1];
                NPP.von = DB.getDatefromInt(rr2["von"].ToString());	//von
                NPP.bis = DB.getDatefromInt(rr2["bis"].ToString());	//bis
                NPP.MonatVon = 1;
                NPP.MonatBis = PP.MonatVon - 1;
                // The extra period takes the dates of the earlier row but the canton of the
                // current row.
                NPP.kantonsId = Convert.ToInt32(rr["wert"].ToString());
                Periode.Add(NPP);
              }
          }
          PP.kantonsId = Convert.ToInt32(rr["wert"].ToString());
          Periode.Add(PP);
        }
      }
      if (Periode.Count > 0)
      {
        bool ok = false;
        count = 0;
        // Slots for periods with a zero contributory salary hold null.
        sd.Company.Staff[row].FAKCAFSalaries = new FAKCAFSalaryType[Periode.Count];
        foreach (FAKPeriodType p in Periode)
        {
          sd.Company.Staff[row].FAKCAFSalaries[count] = DoFAKSalary(row, p);
          if (sd.Company.Staff[row].FAKCAFSalaries[count] != null) ok = true;
          count++;
        }
      }
      else
      {
        // No period falls in the year. If JahrGet finds values for the LC_FAK_checkNachzahlung
        // code, a single January–December entry is built from the last row's canton.
        DBclass.Verbuchung NachzahlungsbasisWert = new DBclass.Verbuchung();
        if (DB.JahrGet(row, LC_FAK_checkNachzahlung, ref NachzahlungsbasisWert))
        {
          {
            count = DB.getAllLohncodePeriode(ref rows, DB.frm_Person.m_dt.Rows[row]["key"].ToString(), 6);
            if (count > 0)
            {
              DataRow rr = rows[count - 1];
              if (Convert.ToInt32(rr["wert"].ToString()) > 0)
              {
                FAKPeriodType PP = new FAKPeriodType();
                PP.bis = DB.getDatefromInt(rr["bis"].ToString());	//bis
                // The start is clipped to the first of the previous year, not the current one.
                if (Convert.ToInt32(rr["von"].ToString()) < (DB.m_ActualJear - 1) * 10000 + 101)
                  PP.von = DB.getDatefromInt(((DB.m_ActualJear - 1) * 10000 + 101).ToString());
                else
                  PP.von = DB.getDatefromInt(rr["von"].ToString());	//von
                int kantonsId = Convert.ToInt32(rr["wert"].ToString());
                PP.MonatVon = 1;
                PP.MonatBis = 12;
                PP.kantonsId = kantonsId;

                sd.Company.Staff[row].FAKCAFSalaries = new FAKCAFSalaryType[1];
                sd.Company.Staff[row].FAKCAFSalaries[0] = DoFAKSalary(row, PP);
                count++;
              }
            }
          }
        }
      }
      DB.DoSetCellSumme(Summe);
      // The canton of the last row is passed to DB.DoSetCell2Table, whether or not that row was
      // used.
      if (rows.Length != 0)
      {
        string str = "";
        int kantonsId = Convert.ToInt32(rows[rows.Length - 1]["wert"].ToString());
        str = DB.getKantonAndEx(kantonsId).ToString();
        DB.DoSetCell2Table(str);
      }
      // The method returns as soon as one entry is non-null; if every entry is null, the array is
      // cleared so that the person has no FAKCAF salaries.
      if (sd.Company.Staff[row].FAKCAFSalaries == null) return;
      for (int i = 0; i < sd.Company.Staff[row].FAKCAFSalaries.Length; i++)
      {
        if (sd.Company.Staff[row].FAKCAFSalaries[i] != null) return;
      }
      sd.Company.Staff[row].FAKCAFSalaries = null;
      return;
    }
    /// <summary>
    /// Builds the institution list that the salaries and totals refer to. It holds one entry for an
    /// association fund, or one per collected canton total.
    /// </summary>
    public FAKCAFCustomerIdentificationType[] DoFAKInstitutions()
    {
      m_TotalFAK.Sort();
      FAKCAFCustomerIdentificationType[] institutions;
      if (DB.getFAKVerband() > 0)
      {
        institutions = new FAKCAFCustomerIdentificationType[1];
        DataRow rr = DB.get_Vers2(37);
        // When the association fund row is missing, the single slot stays null.
        if (rr != null)
        {
          institutions[0] = new FAKCAFCustomerIdentificationType();
          institutions[0].institutionID = "#" + rr["nummer"].ToString().Trim();
          institutions[0].FAKCAFBranchNumber = rr["nummer"].ToString().Trim();
          institutions[0].FAKCAFCustomerNumber = rr["kunden_nr"].ToString().Trim();
        }
      }
      else
      {
        institutions = new FAKCAFCustomerIdentificationType[m_TotalFAK.Count];
        for (int i = 0; i < m_TotalFAK.Count; i++)
        {
          institutions[i] = new FAKCAFCustomerIdentificationType();
          institutions[i].institutionID = m_TotalFAK[i].InstitutionId;
          // Branch and customer numbers come from the canton's fund row; if that row is missing,
          // only the id is set.
          DataRow rr = DB.get_Vers2(9 + m_TotalFAK[i].KantonsId);
          if (rr != null)
          {
            institutions[i].FAKCAFBranchNumber = rr["nummer"].ToString().Trim();
            institutions[i].FAKCAFCustomerNumber = rr["kunden_nr"].ToString().Trim();
          }
        }
      }
      return institutions;
    }
    /// <summary>
    /// Builds one job per institution, marked ProcessByDistributor, in the same order as
    /// DoFAKTotals.
    /// </summary>
    public ControlsMultiType[] DoFAKJobs()
    {
      m_TotalFAK.Sort();
      ControlsMultiType[] jobs;
      if (DB.getFAKVerband() > 0)
      {
        jobs = new ControlsMultiType[1];
        DataRow rr = DB.get_Vers2(37);
        // When the fund row is missing, message 10301 is raised and the single job slot stays
        // null.
        if (rr == null)
          DB.DoMessage(10301, new string[] { "Verbandsausgleichskasse" });
        else
        {
          jobs[0] = new ControlsMultiType();
          jobs[0].institutionIDRef = "#" + rr["nummer"].ToString();
          jobs[0].ProcessByDistributor = true;
        }
      }
      else
      {
        jobs = new ControlsMultiType[m_TotalFAK.Count];
        for (int i = 0; i < m_TotalFAK.Count; i++)
        {
          jobs[i] = new ControlsMultiType();
          // This is the same "#" plus canton id that addTotal assigns when there is no association
          // fund.
          jobs[i].institutionIDRef = "#" + DB.getKantonAndEx(m_TotalFAK[i].KantonsId).ToString();
          jobs[i].ProcessByDistributor = true;
        }
      }
      return jobs;
    }
    /// <summary>
    /// Describes one canton period. The von/bis values are dates used for the reported period.
    /// MonatVon and MonatBis are month numbers, and the monthly values from MonatVon through
    /// MonatBis are summed.
    /// </summary>
    public struct FAKPeriodType
    {
      public DateTime von;
      public DateTime bis;
      public int kantonsId;
      public int MonatVon;
      public int MonatBis;
    }
    /// <summary>
    /// A running total for one canton. Equality and ordering both use InstitutionId, while the hash
    /// code comes from the base object.
    /// </summary>
    public class FAKTotal : IEquatable<FAKTotal>, IComparable<FAKTotal>
    {
      public int KantonsId;
      public string InstitutionId;
      public string BranchNumber;
      public string CustomerNumber;
      public CantonAndEXType kanton;
      public TotalFAKCAFPerCantonType TotalKanton;

      public override string ToString()
      {
        return InstitutionId;
      }
      public override int GetHashCode()
      {
        return base.GetHashCode();
      }

      public bool Equals(FAKTotal tot)
      {
        return tot.InstitutionId == this.InstitutionId;
      }
      public int CompareTo(FAKTotal tot)
      {
        // A null InstitutionId, left when no fund row is found, sorts first.
        return string.Compare(this.InstitutionId, tot.InstitutionId);
      }
    }
    /// <summary>
    /// Counts the salary entries with a nonzero contributory salary since the last Init.
    /// </summary>
    public uint Total_FAKSalaryTags = 0;
  }
}
