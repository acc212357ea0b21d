namespace WinLohnBrowser
{
    /// <summary>
    /// Salaries for the Federal Statistical Office: gross salary, 13th month salary and overtime
    /// of the person's months in the year.
    /// </summary>
    class StatisticSalary
    {
        private DBclass DB = null;
        private SalaryDeclarationType sd = null;

        public string LC_Brutto;
        public string LC_13Monat;
        public string LC_Ueberstunden;

        public uint Total_StatisticSalaryTags = 0;

        public void Init(DBclass DBIn, SalaryDeclarationType sdIn)
        {
            DB = DBIn;
            sd = sdIn;
            Total_StatisticSalaryTags = 0;
            LC_Brutto = DB.PR.getValue("11601", "");
            LC_13Monat = DB.PR.getValue("11602", "");
            LC_Ueberstunden = DB.PR.getValue("11603", "");
        }

        public void DoStatisticSalaries(int row)
        {
            DBclass.Verbuchung ver = new DBclass.Verbuchung();
            DB.JahrGet(row, LC_Brutto, ref ver);
            if (ver.Summe(0, 11) == 0) return;

            // The period runs from the first to the last month with a gross salary.
            int first = System.Array.FindIndex(ver.betrag, b => b != 0);
            int last = System.Array.FindLastIndex(ver.betrag, b => b != 0);
            StatisticSalaryType s = new StatisticSalaryType();
            s.Period = new TimePeriodType();
            s.Period.from = new System.DateTime(DB.m_ActualJear, first + 1, 1);
            s.Period.until = new System.DateTime(DB.m_ActualJear, last + 1, System.DateTime.DaysInMonth(DB.m_ActualJear, last + 1));
            s.GrossSalary = ver.Summe(0, 11);
            DB.JahrGet(row, LC_13Monat, ref ver);
            s.ThirteenthMonthSalary = ver.Summe(0, 11);
            DB.JahrGet(row, LC_Ueberstunden, ref ver);
            s.Overtime = ver.Summe(0, 11);
            sd.Company.Staff[row].StatisticSalaries = new StatisticSalaryType[] { s };
            Total_StatisticSalaryTags++;
        }
    }
}
