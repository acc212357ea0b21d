using System;
using System.Collections.Generic;
using System.Data;

namespace WinLohnBrowser
{
    /// <summary>
    /// Tax at source (QST) salaries of the declared month, per selected canton, from the person's
    /// tax-at-source records (pl_qstcodes2.dat).
    /// </summary>
    class TaxAtSource
    {
        private DBclass DB = null;
        private SalaryDeclarationType sd = null;

        public uint Total_QSTSalaryTags = 0;

        /// <summary>
        /// Taxable earning and tax per canton, in the order of the selected cantons.
        /// </summary>
        public decimal[] m_TotalBasis;
        public decimal[] m_TotalSteuer;

        public void Init(DBclass DBIn, SalaryDeclarationType sdIn)
        {
            DB = DBIn;
            sd = sdIn;
            Total_QSTSalaryTags = 0;
            m_TotalBasis = new decimal[DB.m_SelQstKanton.Length];
            m_TotalSteuer = new decimal[DB.m_SelQstKanton.Length];
        }

        private DataRow[] QstRecords(string pkey, int month)
        {
            return DB.frm_QSTCodes.m_dt.Select("pkey ='" + pkey + "' and M_Monat = " + month.ToString(), "vonDatum");
        }

        /// <summary>
        /// One entry per selected canton (null where the person has no tax at source there); the
        /// row's amount cell gets the person's tax of the month.
        /// </summary>
        public void DoTaxAtSource_Salaries(int row)
        {
            string pkey = DB.frm_Person.m_dt.Rows[row]["key"].ToString();
            TaxAtSourceSalaryType[] ret = new TaxAtSourceSalaryType[DB.m_SelQstKanton.Length];
            decimal steuer = 0;
            foreach (DataRow qst in QstRecords(pkey, DB.m_ActualMonth))
            {
                string kanton = qst["QSTCode"].ToString().Substring(0, 2);
                int i = Array.IndexOf(DB.m_SelQstKanton, kanton);
                if (i < 0)
                    continue;
                if (ret[i] == null)
                {
                    ret[i] = new TaxAtSourceSalaryType();
                    ret[i].institutionIDRef = "#Kanton" + kanton;
                    ret[i].TaxAtSourceCanton = SalaryDeclaration.CastCantonAddressType(kanton);
                    ret[i].CurrentMonth = new TimePeriodType();
                    ret[i].CurrentMonth.from = new DateTime(DB.m_ActualJear, DB.m_ActualMonth, 1);
                    ret[i].CurrentMonth.until = ret[i].CurrentMonth.from.AddMonths(1).AddDays(-1);
                    Total_QSTSalaryTags++;
                }
                // The code holds the canton at 0, the tariff at 4 and the church tax flag at 5.
                ret[i].TaxAtSourceCode = qst["QSTCode"].ToString().Substring(4, 1) + qst["Kinder"].ToString() + qst["QSTCode"].ToString().Substring(5, 1);
                ret[i].TaxableEarning += DB.Cvt2DecimalForm(Convert.ToDouble(qst["QSTBasis"]));
                ret[i].TaxAtSource += DB.Cvt2DecimalForm(Convert.ToDouble(qst["QSTBetrag"]));
                m_TotalBasis[i] += DB.Cvt2DecimalForm(Convert.ToDouble(qst["QSTBasis"]));
                m_TotalSteuer[i] += DB.Cvt2DecimalForm(Convert.ToDouble(qst["QSTBetrag"]));
                steuer += DB.Cvt2DecimalForm(Convert.ToDouble(qst["QSTBetrag"]));
            }
            sd.Company.Staff[row].TaxAtSourceSalaries = ret;
            DB.DoSetCellSumme(steuer);
        }

        public TaxAtSourceCustomerIdentificationType[] DoQSTInstitutions()
        {
            List<TaxAtSourceCustomerIdentificationType> ret = new List<TaxAtSourceCustomerIdentificationType>();
            foreach (string kanton in DB.m_SelQstKanton)
            {
                if (string.IsNullOrEmpty(kanton)) continue;
                TaxAtSourceCustomerIdentificationType i = new TaxAtSourceCustomerIdentificationType();
                i.institutionID = "#Kanton" + kanton;
                i.TaxAtSourceCanton = SalaryDeclaration.CastCantonAddressType(kanton);
                ret.Add(i);
            }
            return ret.ToArray();
        }

        public void DoTaxAtSourceTotals()
        {
            List<TaxAtSourceTotalsType> ret = new List<TaxAtSourceTotalsType>();
            for (int i = 0; i < DB.m_SelQstKanton.Length; i++)
            {
                if (string.IsNullOrEmpty(DB.m_SelQstKanton[i])) continue;
                TaxAtSourceTotalsType t = new TaxAtSourceTotalsType();
                t.institutionIDRef = "#Kanton" + DB.m_SelQstKanton[i];
                t.TotalTaxableEarning = m_TotalBasis[i];
                t.TotalTaxAtSource = m_TotalSteuer[i];
                ret.Add(t);
            }
            sd.Company.SalaryTotals.TaxAtSourceTotals = ret.ToArray();
        }

        /// <summary>
        /// Sets type and status of the person's tax-at-source records of the month (e.g. 'L' for
        /// declared, 'G' for delivered).
        /// </summary>
        public void SetQSTStatus(string pnr, int month, char Typ, char Status)
        {
            foreach (DataRow pers in DB.frm_Person.m_dt.Select("pnr ='" + pnr + "'"))
                foreach (DataRow qst in QstRecords(pers["key"].ToString(), month))
                    DB.UpdateQSTStatus(Convert.ToInt32(qst["key"]), Typ, Status);
        }
    }
}
