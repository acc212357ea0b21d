/*
 * Builds the per-person insurance salaries of the UVG, UVGZ, KTG and BVG domains and the insurer
 * lists and totals that go with them. Each subclass fixes its insurer type and id prefix in the
 * base constructor, and its Init reads the domain's wage code from a parameter key and clears the
 * shared m_Totals. For each staff row, the Do*Salaries method calls PersonLoehne, which matches
 * the person's insurance assignments to insurers of that type, works out period and salary, and
 * adds each salary to m_Totals. The Do*Institutions, Do*Jobs and Do*Totals methods read m_Totals,
 * so they only list what earlier salary calls used and must run after all rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WinLohnBrowser
{
    /// <summary>
    /// Common part of the insurance domains UVG, UVGZ, KTG and BVG: the insurers of one kind
    /// (pl_Versicherer.dat, typ = DBclass.Versicherung_*), the persons' insurance codes
    /// (pl_Vl2vr2.dat) and the contributory salary of the domain's wage codes over the person's
    /// employment in the accounting year.
    /// </summary>
    abstract class VersicherungSalary
    {
        /// <summary>
        /// One declared insurance of a person: the institution id, the trimmed code of the
        /// assignment, the period within the year and the salary summed over that period's months.
        /// </summary>
        public struct VersLohn
        {
            public string InstitutionId;
            public string Code;
            public TimePeriodType Period;
            public decimal Lohn;
        }

        protected DBclass DB = null;
        protected SalaryDeclarationType sd = null;
        /// <summary>
        /// Insurer type that Versicherer and PersonLoehne compare with the typ column of the
        /// insurer rows.
        /// </summary>
        private readonly int m_Typ;
        /// <summary>
        /// Start of every institution id of this domain, for example "#UVG-LAA-", followed by SUVA
        /// or the insurer key.
        /// </summary>
        private readonly string m_Prefix;
        /// <summary>
        /// Wage code whose yearly amounts make up the contributory salary; empty when the parameter
        /// is missing from the parameter file.
        /// </summary>
        protected string LC_Basis;

        /// <summary>
        /// Contributory salary per institution, in the order the institutions were first used.
        /// </summary>
        public List<InsuranceTotalsType> m_Totals = new List<InsuranceTotalsType>();

        protected VersicherungSalary(int Typ, string Prefix)
        {
            m_Typ = Typ;
            m_Prefix = Prefix;
        }

        protected void InitVers(DBclass DBIn, SalaryDeclarationType sdIn, string ParamBasis)
        {
            DB = DBIn;
            sd = sdIn;
            // The list is an instance field that lives across declarations, so without clearing it
            // the totals of an earlier run would be added to the new one.
            m_Totals.Clear();
            LC_Basis = DB.PR.getValue(ParamBasis, "");
        }

        /// <summary>
        /// "#SUVA" style id: the prefix and SUVA for the Suva, else the prefix and the insurer key.
        /// </summary>
        protected string InstitutionId(DataRow Versicherer)
        {
            // The name is upper-cased before the test, so a name such as "Suva Luzern" also yields
            // "#UVG-LAA-SUVA"; every insurer matched this way shares that one id, and their
            // salaries fall into one entry of m_Totals.
            if (Versicherer["name"].ToString().ToUpper().Contains("SUVA"))
                return m_Prefix + "SUVA";
            return m_Prefix + Versicherer["key"].ToString();
        }

        protected DataRow[] Versicherer()
        {
            DataRow[] rows = null;
            DB.getAlleVersIdUvgzKtgBvg(ref rows);
            // Keeps only the insurers whose typ equals this domain's type; the other domains'
            // insurers come from the same rows.
            return Array.FindAll(rows, r => Convert.ToInt32(r["typ"]) == m_Typ);
        }

        /// <summary>
        /// One entry per insurance of the person with this domain's insurers: the period of the
        /// employment within the year's booked months and the salary of the wage codes over its months.
        /// </summary>
        protected List<VersLohn> PersonLoehne(int row)
        {
            List<VersLohn> ret = new List<VersLohn>();
            DataRow[] zuordnung = null;
            // All assignments of all persons are loaded; the loop keeps only those whose pkey
            // matches the key of this staff row.
            DB.getVersStammUvgzKtgBvg(ref zuordnung);
            string pkey = DB.frm_Person.m_dt.Rows[row]["key"].ToString();
            foreach (DataRow z in zuordnung)
            {
                if (z["pkey"].ToString() != pkey)
                    continue;
                DataRow[] alle = null;
                DB.getAlleVersIdUvgzKtgBvg(ref alle);
                // Array.Find gives null when no insurer has the assignment's vers_key.
                DataRow vers = Array.Find(alle, r => r["key"].ToString() == z["vers_key"].ToString());
                if (vers == null)
                {
                    // An assignment with an unknown insurer is reported with message 10201 and its
                    // key, then skipped rather than failing the declaration.
                    DB.DoMessage(10201, new string[] { z["vers_key"].ToString() });
                    continue;
                }
                // Assignments to insurers of another type are handled by the matching domain
                // subclass.
                if (Convert.ToInt32(vers["typ"]) != m_Typ)
                    continue;
                DBclass.Verbuchung ver = new DBclass.Verbuchung();
                // ver is filled with the year's monthly amounts of LC_Basis for this row.
                DB.JahrGet(row, LC_Basis, ref ver);
                // The period ends, as AHV's, with the person's last booked month (or the exit).
                List<DBclass.LcPeriodType> gebucht = new List<DBclass.LcPeriodType>();
                DB.InitPeriodesInfos(row, ref gebucht, ver, new Dictionary<int, DBclass.Verbuchung> { { -1, ver } }, 1);
                // Without any booked period the person gets no entry for this insurance.
                if (gebucht.Count == 0) continue;
                // The period starts on 1 January and ends with the latest booked period; a later
                // entry moves the start and an earlier exit moves the end. Example: entry 15
                // March, booked up to 31 August, exit 20 June gives 15 March to 20 June.
                DateTime von = new DateTime(DB.m_ActualJear, 1, 1);
                DateTime bis = gebucht.Max(p => p.bis);
                DateTime eintritt = DateTime.MinValue;
                DateTime austritt = DateTime.MinValue;
                if (DB.GetEinAustritt(row, ref eintritt, ref austritt))
                {
                    if (eintritt > von) von = eintritt;
                    if (austritt > DateTime.MinValue && austritt < bis) bis = austritt;
                }
                // An entry after the last booked month, such as entry in November with bookings up
                // to September, leaves an empty period and no entry.
                if (von > bis)
                    continue;
                VersLohn l = new VersLohn();
                l.InstitutionId = InstitutionId(vers);
                l.Code = z["code"].ToString().Trim();
                l.Period = new TimePeriodType();
                l.Period.from = von;
                l.Period.until = bis;
                // The start and end months of the period, 3 and 6 in the example above, are passed
                // to JahrSumme.
                l.Lohn = DB.Cvt2DecimalForm(DB.JahrSumme(ref ver, von.Month, bis.Month));
                // A zero salary creates neither an entry nor a total for the institution.
                if (l.Lohn == 0)
                    continue;
                // Totals are keyed by institution id; a new id is appended, so the list keeps the
                // order of first use.
                InsuranceTotalsType total = m_Totals.Find(t => t.institutionIDRef == l.InstitutionId);
                if (total == null)
                {
                    total = new InsuranceTotalsType();
                    total.institutionIDRef = l.InstitutionId;
                    m_Totals.Add(total);
                }
                total.TotalContributorySalary += l.Lohn;
                ret.Add(l);
            }
            return ret;
        }

        /// <summary>
        /// The insurers of this domain that the declared salaries refer to.
        /// </summary>
        protected List<DataRow> Institutionen()
        {
            // Only insurers of this type whose id got a salary in m_Totals are returned, so this
            // is empty before any Do*Salaries call.
            List<DataRow> ret = new List<DataRow>();
            foreach (DataRow vers in Versicherer())
                if (m_Totals.Exists(t => t.institutionIDRef == InstitutionId(vers)))
                    ret.Add(vers);
            return ret;
        }

        /// <summary>
        /// One identification per used insurer, with insurer number, customer number and contract
        /// number trimmed of blanks.
        /// </summary>
        protected InsuranceCustomerIdentificationType[] DoInstitutions()
        {
            List<InsuranceCustomerIdentificationType> ret = new List<InsuranceCustomerIdentificationType>();
            foreach (DataRow vers in Institutionen())
            {
                InsuranceCustomerIdentificationType i = new InsuranceCustomerIdentificationType();
                i.institutionID = InstitutionId(vers);
                i.InsuranceID = vers["nummer"].ToString().Trim();
                i.CustomerIdentity = vers["kunden_nr"].ToString().Trim();
                i.ContractIdentity = vers["vertrag_nr"].ToString().Trim();
                ret.Add(i);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// One control entry per used insurer, each marked for processing by the distributor.
        /// </summary>
        protected ControlsMultiType[] DoJobs()
        {
            List<ControlsMultiType> ret = new List<ControlsMultiType>();
            foreach (DataRow vers in Institutionen())
            {
                ControlsMultiType job = new ControlsMultiType();
                job.institutionIDRef = InstitutionId(vers);
                job.ProcessByDistributor = true;
                ret.Add(job);
            }
            return ret.ToArray();
        }
    }

    /// <summary>
    /// UVG-LAA (accident insurance) salaries.
    /// </summary>
    class UVG_Salary : VersicherungSalary
    {
        public uint m_Total_UVGSalaryTags = 0;

        public UVG_Salary() : base(DBclass.Versicherung_UVG, "#UVG-LAA-") { }

        public void Init(DBclass DBIn, SalaryDeclarationType sdIn)
        {
            // Parameter 11201 names the UVG wage code.
            InitVers(DBIn, sdIn, "11201");
            m_Total_UVGSalaryTags = 0;
        }

        public void DoUVGSalaries(int row)
        {
            List<VersLohn> loehne = PersonLoehne(row);
            if (loehne.Count == 0) return;
            // The same period salary is declared as both gross and contributory salary.
            sd.Company.Staff[row].UVGLAASalaries = loehne.ConvertAll(l => new UVGLAASalaryType
            {
                institutionIDRef = l.InstitutionId, AccountingTime = l.Period, UVGLAACode = l.Code,
                UVGLAAGrossSalary = l.Lohn, UVGLAAContributorySalary = l.Lohn
            }).ToArray();
            // Counts one tag per declared insurance, not per person.
            m_Total_UVGSalaryTags += (uint)loehne.Count;
        }

        public UVGLAACustomerIdentificationType[] DoUVGInstitutions()
        {
            // Copies each generic identification into the UVG-specific type field by field.
            return Array.ConvertAll(DoInstitutions(), i => new UVGLAACustomerIdentificationType
            {
                institutionID = i.institutionID, InsuranceID = i.InsuranceID, CustomerIdentity = i.CustomerIdentity, ContractIdentity = i.ContractIdentity
            });
        }

        public ControlsMultiType[] DoUVGJobs()
        {
            return DoJobs();
        }

        public void DoUVGTotals()
        {
            // The totals keep the order in which the institutions were first used.
            sd.Company.SalaryTotals.UVGLAATotals = m_Totals.ToArray();
        }
    }

    /// <summary>
    /// UVGZ-LAAC (supplementary accident insurance) salaries.
    /// </summary>
    class UVGZ_Salary : VersicherungSalary
    {
        public uint m_Total_UVGZSalaryTags = 0;

        public UVGZ_Salary() : base(DBclass.Versicherung_UVGZ, "#UVGZ-LAAC-") { }

        public void Init(DBclass DBIn, SalaryDeclarationType sdIn)
        {
            // Parameter 11301 names the UVGZ wage code.
            InitVers(DBIn, sdIn, "11301");
            m_Total_UVGZSalaryTags = 0;
        }

        public void DoUVGZSalaries(int row)
        {
            List<VersLohn> loehne = PersonLoehne(row);
            if (loehne.Count == 0) return;
            sd.Company.Staff[row].UVGZLAACSalaries = loehne.ConvertAll(l => new UVGZLAACSalaryType
            {
                institutionIDRef = l.InstitutionId, AccountingTime = l.Period, UVGZLAACCode = l.Code, UVGZLAACContributorySalary = l.Lohn
            }).ToArray();
            m_Total_UVGZSalaryTags += (uint)loehne.Count;
        }

        public InsuranceCustomerIdentificationType[] DoUVGZInstitutions()
        {
            return DoInstitutions();
        }

        public ControlsMultiType[] DoUVGZJobs()
        {
            return DoJobs();
        }

        public void DoUVGZTotals()
        {
            sd.Company.SalaryTotals.UVGZLAACTotals = m_Totals.ToArray();
        }
    }

    /// <summary>
    /// KTG-AMC (daily sickness allowance insurance) salaries.
    /// </summary>
    class KTG_Salary : VersicherungSalary
    {
        public uint m_Total_KTGSalaryTags = 0;

        public KTG_Salary() : base(DBclass.Versicherung_KTG, "#KTG-AMC-") { }

        public void Init(DBclass DBIn, SalaryDeclarationType sdIn)
        {
            // Parameter 11351 names the KTG wage code.
            InitVers(DBIn, sdIn, "11351");
            m_Total_KTGSalaryTags = 0;
        }

        public void DoKTGSalaries(int row)
        {
            List<VersLohn> loehne = PersonLoehne(row);
            if (loehne.Count == 0) return;
            sd.Company.Staff[row].KTGAMCSalaries = loehne.ConvertAll(l => new KTGAMCSalaryType
            {
                institutionIDRef = l.InstitutionId, AccountingTime = l.Period, KTGAMCCode = l.Code, KTGAMCContributorySalary = l.Lohn
            }).ToArray();
            m_Total_KTGSalaryTags += (uint)loehne.Count;
        }

        public InsuranceCustomerIdentificationType[] DoKTGInstitutions()
        {
            return DoInstitutions();
        }

        public ControlsMultiType[] DoKTGJobs()
        {
            return DoJobs();
        }

        public void DoKTGTotals()
        {
            sd.Company.SalaryTotals.KTGAMCTotals = m_Totals.ToArray();
        }
    }

    /// <summary>
    /// BVG-LPP (pension fund) salaries: the declared annual salary and the contributions of the
    /// year; for entries and exits (EMA) only the persons entering or leaving in the declared month.
    /// </summary>
    class BVG_Salary : VersicherungSalary
    {
        public uint m_Total_BVGSalaryTags = 0;
        public string LC_BVG_AN;
        public string LC_BVG_AG;

        public BVG_Salary() : base(DBclass.Versicherung_BVG, "#BVG-LPP-") { }

        public void Init(DBclass DBIn, SalaryDeclarationType sdIn)
        {
            // Parameter 11401 names the BVG salary wage code; 11402 and 11403 name the employee
            // and employer contribution codes.
            InitVers(DBIn, sdIn, "11401");
            LC_BVG_AN = DB.PR.getValue("11402", "");
            LC_BVG_AG = DB.PR.getValue("11403", "");
            m_Total_BVGSalaryTags = 0;
        }

        public void DoBVGSalaries(int row, bool EinAustritte)
        {
            // In entry/exit mode only persons whose entry or exit falls in month m_MonatEMA of the
            // accounting year are declared; a date left at DateTime.MinValue has year 1 and does
            // not match a real accounting year.
            if (EinAustritte)
            {
                DateTime eintritt = DateTime.MinValue;
                DateTime austritt = DateTime.MinValue;
                DB.GetEinAustritt(row, ref eintritt, ref austritt);
                bool eintrittImMonat = eintritt.Year == DB.m_ActualJear && eintritt.Month == DB.m_MonatEMA;
                bool austrittImMonat = austritt.Year == DB.m_ActualJear && austritt.Month == DB.m_MonatEMA;
                if (!eintrittImMonat && !austrittImMonat) return;
            }
            // PersonLoehne adds to m_Totals here as well, also for persons declared only for an
            // entry or exit.
            List<VersLohn> loehne = PersonLoehne(row);
            if (loehne.Count == 0) return;
            // The same buffer is refilled by each JahrGet call below, first with the employee and
            // then with the employer code.
            DBclass.Verbuchung ver = new DBclass.Verbuchung();
            List<object> items = new List<object>();
            foreach (VersLohn l in loehne)
            {
                BVGLPPSalaryType s = new BVGLPPSalaryType();
                s.institutionIDRef = l.InstitutionId;
                // ValidAsOf is the period start; with the period March to August and a salary of
                // 30000, the annual salary below is 30000 * 12 / 6 = 60000.
                s.ValidAsOf = l.Period.from;
                s.BVGLPPCode = l.Code;
                // The declared annual salary: the salary of the period projected to twelve months.
                s.AnnualSalary = DB.Cvt2DecimalForm(l.Lohn * 12 / (l.Period.until.Month - l.Period.from.Month + 1));
                DB.JahrGet(row, LC_BVG_AN, ref ver);
                // The employee sum is negated, so a sum of -1200 over the period is declared as
                // 1200; the employer sum is taken as it is.
                s.ContributionEmployee = -DB.Cvt2DecimalForm(DB.JahrSumme(ref ver, l.Period.from.Month, l.Period.until.Month));
                DB.JahrGet(row, LC_BVG_AG, ref ver);
                s.ContributionEmployer = DB.Cvt2DecimalForm(DB.JahrSumme(ref ver, l.Period.from.Month, l.Period.until.Month));
                items.Add(s);
            }
            // The entries go in as an object array because Items of the salaries type is typed
            // that way.
            sd.Company.Staff[row].BVGLPPSalaries = new BVGLPPSalariesType();
            sd.Company.Staff[row].BVGLPPSalaries.Items = items.ToArray();
            m_Total_BVGSalaryTags += (uint)items.Count;
        }

        public InsuranceCustomerIdentificationType[] DoBVGInstitutions()
        {
            return DoInstitutions();
        }

        public ControlsMultiType[] DoBVGJobs()
        {
            return DoJobs();
        }
    }
}
