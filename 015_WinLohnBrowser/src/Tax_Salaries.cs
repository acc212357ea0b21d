/*
 * Fills the tax section of one staff entry in a SalaryDeclarationType. For each person row it
 * produces either a TaxSalaryType (income, deductions, fringe benefits, charges, period and
 * remarks) or a TaxAnnuityType, and counts how many of each it has built. Amounts come from
 * numbered form fields ("Ziffer"); a c-tree table maps each field to one or more wage codes, whose
 * yearly postings are summed through DBclass and cached per field in m_SummeZiffer for the gross
 * and net figures. Init must run first. DoTaxSalaries is the per-row entry point and calls
 * DoTaxSalary before DoNLAH, because the header overlay reads what the salary pass leaves behind.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace WinLohnBrowser
{
    /// <summary>
    /// Holds state shared by all rows: the two counters accumulate across calls, while
    /// m_SummeZiffer, m_Sprache and m_TextBemerkung are overwritten for each row, so one instance
    /// must not process two rows at the same time.
    /// </summary>
    class Tax_Salaries
    {
        private DBclass DB = null;
        private SalaryDeclarationType sd = null;

        /// <summary>
        /// Maps form field numbers (feld_id) to wage codes (loa_key), each with a label text;
        /// getZiffer selects from its m_dt.
        /// </summary>
        public DataForm frm_NLA_Zuordnung = new DataForm();
        /// <summary>
        /// Holds the alternative French (text2) and Italian (text3) labels, matched to mapping rows
        /// by key.
        /// </summary>
        public DataForm frm_NLA_Language = new DataForm();
        /// <summary>
        /// Holds per-person header settings matched by pkey; in getNLAH a row with pkey '0' serves
        /// as the company default.
        /// </summary>
        public DataForm frm_NLAH_Table = new DataForm();
        /// <summary>
        /// Holds the flags for staff shares without taxable income, matched in DoNLAH by the header
        /// row's key rather than the person key.
        /// </summary>
        public DataForm frm_NLAH1_Table = new DataForm();

        /// <summary>
        /// These are running counts over all rows processed since Init, and only Init resets them.
        /// </summary>
        public uint Total_TaxSalaryTags = 0;
        public uint Total_TaxAnnuityTags = 0;

        /// <summary>
        /// Holds the totals per form field, indexed by Ziffer 0 to 20; getZiffer writes the slot of
        /// the field it computes, and the gross and net figures read slots 0 to 11.
        /// </summary>
        public decimal[] m_SummeZiffer = new decimal[21];
        /// <summary>
        /// Sets the output language for labels: 0 German, 1 French, 2 Italian; DoTaxSalaries sets
        /// it again for each row.
        /// </summary>
        public long m_Sprache = 0;


        /// <summary>
        /// Must run before any other member, because the other methods dereference DB and sd
        /// without checks.
        /// </summary>
        public void Init(DBclass DBIn, SalaryDeclarationType sdIn)
        {
            DB = DBIn;
            sd = sdIn;

            Total_TaxSalaryTags = 0;
            Total_TaxAnnuityTags = 0;

            // Each call binds a DataForm to its data file and record layout; later lookups run
            // DataTable.Select on the form's m_dt.
            DB.InitCtreeTable(frm_NLA_Zuordnung, "FirmaNLA", "pl_nla2.dat", typeof(CTStruct.NLA_ZUORD_RECSTRU2), FileDesc.EVariableRecType.None, 8000);
            DB.InitCtreeTable(frm_NLA_Language, "FirmaNLALang", "pl_nlal.dat", typeof(CTStruct.NLA_ZUORD_LANG_RECSTRU), FileDesc.EVariableRecType.None, 8000);
            DB.InitCtreeTable(frm_NLAH_Table, "FirmaNLAInf", "pl_nlah.dat", typeof(CTStruct.NLA_HEADER_RECSTRU), FileDesc.EVariableRecType.None, 8000);
            DB.InitCtreeTable(frm_NLAH1_Table, "FirmaNLAnoTaxInf", "pl_noincsharereason.dat", typeof(CTStruct.SHARE_NOINCOME_REASON_RECSTRU), FileDesc.EVariableRecType.None, 8000);

            // Runs last, because it reads through DB.LOAdataHandle and therefore needs DB to be
            // set.
            InitLohncodeFlags();
        }

        /// <summary>
        /// Walks every wage-code record with the c-tree first/next cursor. It collects the keys
        /// flagged by nla_checkboxG and nla_checkboxF as lists such as "120, 135, ". DoTaxSalary
        /// passes these strings as wage-code lists to SummeLohncodes, to decide on the canteen and
        /// free-transport markers.
        /// </summary>
        public void InitLohncodeFlags()
        {
            CTStruct.LOA_RECSTRU retStruc;
            IntPtr BufferStruct = new IntPtr();
            // Both lists are reset first so that a repeated call does not append to the previous
            // lists.
            m_LohncodesG = "";
		    m_LohncodesF = "";
                try
                {
                    //alloc a buffer
                    Type tINBufferType = typeof(CTStruct.LOA_RECSTRU);
                    int nINSize = Marshal.SizeOf(tINBufferType);

                    //Buffer for one record
                    int iMemSize = nINSize;
                    // One record-sized unmanaged buffer is reused for every read; each record is
                    // copied into a managed struct right after it is fetched.
                    BufferStruct = Marshal.AllocCoTaskMem(iMemSize);

                    // The loop stops at the first return code other than no-error, which includes
                    // reaching the end of the file; an empty file leaves both lists empty.
                    if (ctree.WL_FirstRecord(DB.LOAdataHandle, BufferStruct) == (int)ctree.eCTRET.CTRET_NO_ERROR)
                    {
                        do
                        {
                            retStruc = (CTStruct.LOA_RECSTRU)Marshal.PtrToStructure(BufferStruct, typeof(CTStruct.LOA_RECSTRU));
                            if (retStruc.nla_checkboxG == 1)
                                m_LohncodesG += retStruc.key.ToString() + ", ";
                            if (retStruc.nla_checkboxF == 1)
                                m_LohncodesF += retStruc.key.ToString() + ", ";
                        }
                        while (ctree.WL_NextRecord(DB.LOAdataHandle, BufferStruct) == (int)ctree.eCTRET.CTRET_NO_ERROR);
                    }
                }
                catch
                {
                }
            // The buffer is freed outside the try, so this also runs after an exception; any
            // exception is swallowed and the lists built so far are kept. FreeCoTaskMem ignores
            // IntPtr.Zero if the allocation never happened.
            Marshal.FreeCoTaskMem(BufferStruct);

        }

        /// <summary>
        /// Sums the yearly postings of the given wage codes for the person in row, and returns 0
        /// when DB.JahrGet reports failure. vJahr holds one amount per month, from index 0
        /// (January) to 11. In direct-print mode the person's 1-based month range narrows the
        /// summed indices: with m_PersMonatVon 3 and m_PersMonatBis 6, indices 2 to 5 are summed.
        /// </summary>
        private decimal SummeLohncodes(int row, string Lohncodes, ref string text)
        {
            DBclass.Verbuchung vJahr = new DBclass.Verbuchung();

            if (DB.JahrGet(row, Lohncodes, ref vJahr, ref text, "*") == true)
            {
                int von = 0;
                int bis = 11;

                if (Program.m_DirrektDruck == true)
                {
                    // With a from-month of 1 or more the first test already holds, so the range
                    // comes from the person settings; months 1 to 12 give back indices 0 to 11.
                    if ((Program.m_PersMonatVon > von) || (Program.m_PersMonatBis < bis))
                    {
                        von = Program.m_PersMonatVon - 1;
                        bis = Program.m_PersMonatBis - 1;
                    }
                }
                return vJahr.Summe(von, bis);
            }
            return 0m;
        }

        /// <summary>
        /// Returns the first day of the first month with a nonzero amount in the accounting year: 1
        /// April when indices 0 to 2 are zero and index 3 is not. An all-zero year yields 1
        /// January.
        /// </summary>
        private DateTime Von(DBclass.Verbuchung vJahr)
        {
            DateTime von = new DateTime(DB.m_ActualJear, 1, 1);
            for (int y = 0; y < 12; y++)
            {
                if (vJahr.betrag[y] != 0)
                {
                    return von.AddMonths(y);
                }
            }
            return von;
        }

        /// <summary>
        /// Scans indices 11 down to 1 and returns the last day of the latest month with a nonzero
        /// amount. AddMonths keeps the day inside the target month, so for index 5, 31 December
        /// shifted by 5 - 11 = -6 months gives 30 June. If none of these indices is nonzero, it
        /// returns 31 December.
        /// </summary>
        private DateTime Bis(DBclass.Verbuchung vJahr)
        {
            DateTime bis = new DateTime(DB.m_ActualJear, 12, 31);
            for (int y = 11; y > 0; y--)
            {
                if (vJahr.betrag[y] != 0)
                {
                    return bis.AddMonths(y - 11);
                }
            }
            return bis;
        }

        /// <summary>
        /// The G and F lists are the comma-separated wage-code lists that InitLohncodeFlags builds.
        /// </summary>
        public string m_LohncodesG;
        public string m_LohncodesF;
        /// <summary>
        /// Holds the text of field 20, taken during DoSpesen and copied into TaxSalary.Remark by
        /// DoNLAH.
        /// </summary>
        public string m_TextBemerkung;

        /// <summary>
        /// Returns the total for form field ziffer and builds its display text. Each mapping row of
        /// the field adds its wage code to a ';'-separated list and adds one label, in the chosen
        /// language, to text, with "; " between labels. The field total is then taken once over the
        /// whole code list and cached in m_SummeZiffer[ziffer], which the gross and net
        /// calculations read later.
        /// </summary>
        public decimal getZiffer(int row, int ziffer, ref string text)
        {
            string Lohncodes = "";
            // text is cleared on entry, so callers can reuse one text variable across calls
            // without labels from one field leaking into the next.
            text = "";
            string temp = "";

            // feld_id is compared as a string in the DataTable filter expression.
            string filter = "feld_id ='" + ziffer.ToString() + "'";
            DataRow[] foundRow1;
            foundRow1 = frm_NLA_Zuordnung.m_dt.Select(filter);
            foreach (DataRow Row in foundRow1)
            {
                Lohncodes += Row["loa_key"].ToString() + ";";

                // This per-code sum only fills the #B and #-B placeholders in this row's label;
                // temp takes the text argument of the call, so text is not touched here.
                decimal summe = SummeLohncodes(row, Row["loa_key"].ToString(), ref temp);        

                if (text != "")
                    text += "; ";

                string textp = Row["text"].ToString();

                // Languages 1 and 2 replace the German label with text2 or text3 from the language
                // row with the mapping row's key, but only when that text is non-empty; any other
                // value keeps the German label.
                switch (m_Sprache)
                {
                    case 0: break; // de
                    case 1:
                        {
                            // get Text2
                            string filterLang = "key ='" + Row["key"].ToString() + "'";
                            DataRow[] row2;
                            row2 = frm_NLA_Language.m_dt.Select(filterLang);
                            if (row2.Length != 0)
                                if (row2[0] != null)
                                    if (row2[0]["text2"].ToString() != "")
                                        textp = row2[0]["text2"].ToString();
                        }
                        break; // french
                    case 2:
                        {
                            // get Text3
                            string filterLang = "key ='" + Row["key"].ToString() + "'";
                            DataRow[] row3;
                            row3 = frm_NLA_Language.m_dt.Select(filterLang);
                            if (row3.Length != 0)
                                if (row3[0] != null)
                                    if (row3[0]["text3"].ToString() != "")
                                        textp = row3[0]["text3"].ToString();
                        }
                        break; // italy
                }

                // Semicolons inside a label become commas, because "; " separates the labels of
                // different codes.
                textp = textp.Replace(";", ",");

                // An empty label becomes a single space so that text counts as non-empty when the
                // next row adds its separator.
                if (textp == "")
                    textp = " ";

                text += textp;

                // The replacement runs over the whole accumulated text, but earlier rows'
                // placeholders are already gone, so each label gets its own code's sum. For
                // example, labels "Car #B" (100) and "Bonus #-B" (50) give "Car 100; Bonus -50".
                text = text.Replace("#B", summe.ToString());
                text = text.Replace("#-B", (-summe).ToString());
            }
            // The field total covers all codes together, for example the list "120;135;" built
            // from two mapping rows; text is passed to this call as its text argument.
            m_SummeZiffer[ziffer] = SummeLohncodes(row, Lohncodes, ref text);
            return m_SummeZiffer[ziffer];
        }

        /// <summary>
        /// Builds the expense block from fields 13 to 18 and stores the text of field 20 as the
        /// remark. Fields 14 and 17 get their own text variables because their labels become the
        /// Text of the 'Other' entries; the remaining fields share one text, which each getZiffer
        /// call clears. Returns null when fields 13 to 18 are all zero, so no empty expense element
        /// is produced.
        /// </summary>
        public ChargesType DoSpesen(int row)
        {
            ChargesType charges = null;

            string text = "";

            decimal z13 = getZiffer(row, 13, ref text);

		    string text14 = "";
            decimal z14 = getZiffer(row, 14, ref text14);		    
		    decimal z15 = getZiffer(row, 15, ref text);
		    decimal z16 = getZiffer(row, 16, ref text);
		    
            string text17 = "";
		    decimal z17 = getZiffer(row, 17, ref text17);
		    
		    decimal z18 = getZiffer(row, 18, ref text);
		    
            // This call must happen for every salary row, because DoNLAH copies m_TextBemerkung
            // into the remark; getZiffer clears the variable first, so it is never null
            // afterwards.
            getZiffer(row, 20, ref m_TextBemerkung);


            if (z13 != 0 || z14 != 0 || z15 != 0 || z16 != 0 || z17 != 0 || z18 != 0)
            {
                charges = new ChargesType();

                // Each sub-block is created only when one of its fields is nonzero, and each
                // Specified flag is set only for a nonzero value, so zero amounts stay marked as
                // not specified.
                if (z13 != 0 || z14 != 0)
                {
                    charges.Effective = new EffectiveType();

                    charges.Effective.TravelFoodAccommodation = z13;
                    if (z13 != 0)
                        charges.Effective.TravelFoodAccommodationSpecified = true;

                    if (z14 != 0)
                    {
                        charges.Effective.Other = new SortSumOptionalType();
                        charges.Effective.Other.Sum = z14;
                        charges.Effective.Other.Text = text14;
                        charges.Effective.Other.SumSpecified = true;
                    }
                }

                if (z15 != 0 || z16 != 0 || z17 != 0)
                {
                    charges.LumpSum = new LumpSumType();

                    charges.LumpSum.Representation = z15;
                    if (z15 != 0)
                        charges.LumpSum.RepresentationSpecified = true;

                    charges.LumpSum.Car = z16;
                    if (z16 != 0)
                        charges.LumpSum.CarSpecified = true;

                    if (z17 != 0)
                    {
                        charges.LumpSum.Other = new SortSumType();
                        charges.LumpSum.Other.Sum = z17;
                        charges.LumpSum.Other.Text = text17;
                    }
                }

                if (z18 != 0)
                {
                    charges.Education = z18;
                    charges.EducationSpecified = true;
                }
            }
            return charges;
        }

        /// <summary>
        /// Builds the fringe-benefit block from fields 1, 2 and 3, where field 3 also carries its
        /// label text, and returns null when all three are zero. The call also fills m_SummeZiffer
        /// slots 1 to 3, which DoTaxSalary needs before it sums the gross income.
        /// </summary>
        public FringeBenefitsType DoNebenleistungen(int row)
        {
            FringeBenefitsType fringeBenefits = new FringeBenefitsType();
            decimal z;
            z = 0;
            string text = "";
            bool fringeBenefitsInUse = false;

            fringeBenefits.FoodLodging = getZiffer(row, 1, ref text);
            if (fringeBenefits.FoodLodging != 0)
            {
                fringeBenefits.FoodLodgingSpecified = true;
                fringeBenefitsInUse = true;
            }

            // The assignment inside the condition keeps the field total in z for use in the block
            // body.
            if ((z = getZiffer(row, 2, ref text)) != 0)
            {
                fringeBenefits.CompanyCar = z;
                fringeBenefits.CompanyCarSpecified = true;
                fringeBenefitsInUse = true;
            }

            if ((z = getZiffer(row, 3, ref text)) != 0)
            {
                fringeBenefits.Other = new SortSumType();
                fringeBenefits.Other.Sum = z;
                fringeBenefits.Other.Text = text;
                fringeBenefitsInUse = true;
            }
            if (fringeBenefitsInUse)
                return fringeBenefits;

            return null;
        }

        /// <summary>
        /// Assembles the salary record for one row and returns null when no period can be built.
        /// Fields 0 to 12 are read in turn, and their cached totals then give the gross income
        /// (slots 0 to 8) and the net income; the expense fields follow last. The G and F wage-code
        /// lists only switch on the canteen and free-transport markers when their sums are nonzero.
        /// </summary>
        public TaxSalaryType DoTaxSalary(int row)
        {
            TaxSalaryType TaxSalary = new TaxSalaryType();

            if ((TaxSalary.Period = DoPeriod(row)) == null)
                return null;


            string text = "";
            decimal z;


            // The totals are cleared for each row, so a previous person's values cannot remain in
            // slots that this row does not recompute.
            for (int i = 0; i < m_SummeZiffer.Length; i++)
            {
                m_SummeZiffer[i] = 0;
            }

            string codes ="";
            // codes only takes the text argument; the sums alone decide whether the empty marker
            // elements are set.
            if(SummeLohncodes(row, m_LohncodesG, ref codes) != 0)
            {
                TaxSalary.CanteenLunchCheck = new EmptyType1();
            }
            if (SummeLohncodes(row, m_LohncodesF, ref codes) != 0)
            {
                TaxSalary.FreeTransport = new EmptyType1();
            }

            // Field 0 is the main income; its total also lands in slot 0 for the gross sum.
            TaxSalary.Income = DB.Cvt2DecimalForm(getZiffer(row, 0, ref text));
            TaxSalary.IncomeSpecified = true;

            // FringeBenefits - Money value of the perquisites as reported in the tax voucher
            TaxSalary.FringeBenefits = DoNebenleistungen(row);


            // Services special income - Lumpsum compensation as bonuses, gratifications, tips, etc.
            if ((z = getZiffer(row, 4, ref text)) != 0)
            {
                TaxSalary.SporadicBenefits = new SortSumType();
                TaxSalary.SporadicBenefits.Sum = z;
                TaxSalary.SporadicBenefits.Text = text.Trim();
            }

            // AMOUNT OF CAPITAL PAYMENT  - Money value of the pension capital as reported in the tax voucher.
            if ((z = getZiffer(row, 5, ref text)) != 0)
            {
                TaxSalary.CapitalPayment = new SortSumType();
                TaxSalary.CapitalPayment.Sum = z;
                TaxSalary.CapitalPayment.Text = text.Trim();
            }

            // Beteiligungsrechte Ra 13c) 
            if ((z = getZiffer(row, 6, ref text)) != 0)
            {
                TaxSalary.OwnershipRight = z;
                TaxSalary.OwnershipRightSpecified = true;
            }

            // Board of Directors Remuneration
            if ((z = getZiffer(row, 7, ref text)) != 0)
            {
                TaxSalary.BoardOfDirectorsRemuneration = z;
                TaxSalary.BoardOfDirectorsRemunerationSpecified = true;
            }

            // Other benefits
            if ((z = getZiffer(row, 8, ref text)) != 0)
            {
                TaxSalary.OtherBenefits = new SortSumType();
                TaxSalary.OtherBenefits.Sum = z;
                TaxSalary.OtherBenefits.Text = text;
            }

            // Fields 9 to 11 are negated before they are reported: a field total of -5000 gives a
            // contribution of 5000, while the slot keeps -5000.
            decimal AL = -getZiffer(row, 9, ref text);

            // Deduction for AVS, UV, etc. as reported in the tax voucher.
            TaxSalary.AHVALVNBUVAVSACAANPContribution = AL;
            if (AL != 0)
                TaxSalary.AHVALVNBUVAVSACAANPContributionSpecified = true;

            decimal BU = -getZiffer(row, 10, ref text);
            decimal nBU = -getZiffer(row, 11, ref text);
            if (BU != 0 || nBU != 0)
            {
                TaxSalary.BVGLPPContribution = new TaxBVGLPPContributionType();

                TaxSalary.BVGLPPContribution.Regular = BU;
                if (BU != 0)
                    TaxSalary.BVGLPPContribution.RegularSpecified = true;

                TaxSalary.BVGLPPContribution.Purchase = nBU;
                if (nBU != 0)
                    TaxSalary.BVGLPPContribution.PurchaseSpecified = true;
            }

            // Slots 0 to 8 are summed only after every income field has run, including fields 1 to
            // 3 filled inside DoNebenleistungen; moving this loop earlier would miss them.
            decimal roh = 0;

            for (int k = 0; k < 9; k++)
                roh += m_SummeZiffer[k];

            // GROSSINCOME Income subject to tax.
            TaxSalary.GrossIncome = DB.Cvt2DecimalForm(roh);

            // NETINCOME - Net salary.
            TaxSalary.NetIncome = roh - (AL + BU + nBU);
            // Subtracting the negated deductions equals adding the raw field totals: a gross of
            // 80000 with field 9 at -5000, field 10 at -2000 and field 11 at 0 gives 80000 - 7000
            // = 73000. Cvt2DecimalForm is applied to that final value.
            TaxSalary.NetIncome = DB.Cvt2DecimalForm(TaxSalary.NetIncome);

            // DEDUCTIONATSOURCE - Deduction for withholding taxes as reported in the tax voucher.
            TaxSalary.DeductionAtSource = -getZiffer(row, 12, ref text);
            // Field 12 is negated like the other deductions; the Specified flag set here is what
            // DoNLAH later checks before adding the objection-period marker.
            if (TaxSalary.DeductionAtSource != 0)
                TaxSalary.DeductionAtSourceSpecified = true;

            // Spesen
            TaxSalary.Charges = DoSpesen(row);

            // Charges come last, and the DoSpesen call before this return also leaves the field 20
            // remark in m_TextBemerkung for DoNLAH.
            return TaxSalary;
        }

        /// <summary>
        /// Builds the annuity record. After the period check it evaluates fields 0 to 11 only for
        /// their cached totals. It then takes income from slot 0, gross from slots 0 to 8, and net
        /// from gross plus slots 9 to 11, here without negating them.
        /// </summary>
        public TaxAnnuityType DoTaxAnnuity(int row)
        {
            TaxAnnuityType TaxAnnuity = new TaxAnnuityType();

            if ((TaxAnnuity.Period = DoPeriod(row)) == null)
                return null;

            string text = "";
            decimal z;
            // The return value is not needed; each call overwrites its m_SummeZiffer slot, so
            // every slot read below holds this row's value.
            for (int i = 0; i < 12; i++)
            {
                z = getZiffer(row, i, ref text);
            }

            // INCOME - Taxable Income of the Affiliate for the current calendar year.
            TaxAnnuity.Income = DB.Cvt2DecimalForm(m_SummeZiffer[0]);


            decimal roh = 0;

            for (int k = 0; k < 9; k++)
                roh += m_SummeZiffer[k];

            TaxAnnuity.GrossIncome = DB.Cvt2DecimalForm(roh);

            // Example: a gross of 30000 with slot 9 at -1500 and slots 10 and 11 at 0 gives a net
            // of 28500.
            TaxAnnuity.NetIncome = roh + m_SummeZiffer[9] + m_SummeZiffer[10] + m_SummeZiffer[11];
            TaxAnnuity.NetIncome = DB.Cvt2DecimalForm(TaxAnnuity.NetIncome);

            return TaxAnnuity;
        }

        /// <summary>
        /// Finds the header row for the person in row by the person's key, falling back to the
        /// company default row with pkey '0'. If neither exists, it raises a DB message and returns
        /// null, and DoTaxSalaries then leaves the person's tax element empty.
        /// </summary>
        public DataRow getNLAH(int row)
        {
            string gesucht = "pkey ='" + DB.frm_Person.m_dt.Rows[row]["key"].ToString() + "'";
            DataRow[] foundRow;
            foundRow = frm_NLAH_Table.m_dt.Select(gesucht);
            if (foundRow.Length != 0)
            {
                return foundRow[0];
            }
            else
            {
                // Fallback auf die Standardwerte der Firma
                foundRow = frm_NLAH_Table.m_dt.Select("pkey ='0'");
                if (foundRow.Length != 0)
                {
                    return foundRow[0];
                }
                else
                {
                    DB.DoMessage(10601, new string[0] { });
                    return null;
                }
            }
        }

        /// <summary>
        /// Overlays the header settings on an already built salary record: forced canteen and
        /// transport markers, the expense rule, the standard remarks and the remark text. It relies
        /// on DoTaxSalary having run, since it reads Charges, DeductionAtSourceSpecified and
        /// m_TextBemerkung. Numeric header columns go through Convert.ToInt16 or Convert.ToDecimal,
        /// which throw on empty or non-numeric text.
        /// </summary>
        public void DoNLAH(int row, DataRow NLAH, ref TaxSalaryType TaxSalary)
        {
            int kt = 0;
            string s;
            TaxSalary.OtherFringeBenefits = NLAH["OtherFringeBenefits"].ToString().Trim();

            // A "1" sets the marker even when the wage-code sums in DoTaxSalary did not; other
            // values keep whatever DoTaxSalary set.
            if (NLAH["Code_G"].ToString() == "1")
                TaxSalary.CanteenLunchCheck = new EmptyType1();

            if (NLAH["Code_F"].ToString() == "1")
                TaxSalary.FreeTransport = new EmptyType1();

            kt = Convert.ToInt16(NLAH["spesen_Kt"].ToString());                                       //Spesen
            // When Rz52einhalten is "1", the rule element becomes the empty marker and the
            // effective travel amount is flagged as not specified. Otherwise, a canton above 0
            // together with SpesenReglementNichtAnwenden "0" yields a GrantType with approval date
            // and canton, and again hides the effective travel amount. With neither, ChargesRule
            // stays as it was.
            if (NLAH["Rz52einhalten"].ToString() == "1")
            {
                if (TaxSalary.Charges != null)
                    if (TaxSalary.Charges.Effective != null)
                        TaxSalary.Charges.Effective.TravelFoodAccommodationSpecified = false;

                if (TaxSalary.ChargesRule == null)
                    TaxSalary.ChargesRule = new ChargesRuleType();

                TaxSalary.ChargesRule.Item = new EmptyType1();
            }
            else
            {
                if (kt > 0 && NLAH["SpesenReglementNichtAnwenden"].ToString() == "0")
                {
                    if (TaxSalary.ChargesRule == null)
                        TaxSalary.ChargesRule = new ChargesRuleType();

                    GrantType spes = new GrantType();
                    spes.Allowed = DB.getDatefromInt(NLAH["spesen_Datum"].ToString());
                    spes.Canton = DB.getKantonAndEx(kt);

                    TaxSalary.ChargesRule.Item = (object)spes;

                    // bei abweichender Bewilligung den gesetzlichen Spesenanteil entfernen
                    if (TaxSalary.Charges != null)
                        if (TaxSalary.Charges.Effective != null)
                            TaxSalary.Charges.Effective.TravelFoodAccommodationSpecified = false;
                }
            }

            // The same kt variable is reused for each canton column; a value of 0 or less means
            // there is no approval, so no GrantType is built.
            kt = Convert.ToInt16(NLAH["PrivatePartCompanyCar_Kt"].ToString());                         //% Nutzungspreis des Geschäftsautos durch den Arbeitgeber festgelegt 
            if (kt > 0)
            {
                // StandardRemark is created by whichever remark needs it first, so it stays null
                // when no remark applies.
                if (TaxSalary.StandardRemark == null)
                    TaxSalary.StandardRemark = new StandardRemarkType();

                GrantType privCar = new GrantType();
                privCar.Allowed = DB.getDatefromInt(NLAH["PrivatePartCompanyCar_Datum"].ToString());
                privCar.Canton = DB.getKantonAndEx(kt);

                TaxSalary.StandardRemark.PrivatePartCompanyCar = privCar;
            }

            if (NLAH["CompanyCarClarify"].ToString() == "1")                                          //Angabe im Feld D.: «Das (unentgeltlich) zur Verfügung gestellte Geschäftsfahrzeug wird für Privatfahrten zur Verfügung gestellt.
            {
                if (TaxSalary.StandardRemark == null)
                    TaxSalary.StandardRemark = new StandardRemarkType();

                TaxSalary.StandardRemark.CompanyCarClarify = new EmptyType1();
            }

            if (NLAH["Auto08Proz"].ToString() == "1")                                                 //% 8-Prozentige Pauschale auf dem Benützungsanteil des Arbeitnehmers 
            {
                if (TaxSalary.StandardRemark == null)
                    TaxSalary.StandardRemark = new StandardRemarkType();

                TaxSalary.StandardRemark.MinimalEmployeeCarPartPercentage = new EmptyType1();
            }

            // Any non-empty text is copied unchanged.
            if (NLAH["StaffShareThirdCompany"].ToString() != "")                                      //% mitarbeiterbeteiligungen von zum Konzern gehörender Gesellschaft
            {
                if (TaxSalary.StandardRemark == null)
                    TaxSalary.StandardRemark = new StandardRemarkType();

                TaxSalary.StandardRemark.StaffShareThirdCompany = NLAH["StaffShareThirdCompany"].ToString();
            }

            // The amount is converted and flagged as specified only when it is nonzero; zero
            // leaves the remark field absent.
            decimal EK = Convert.ToDecimal(NLAH["Kinderzulagen"].ToString());                         //% Kinderzulagen mit AHV/AVS/UV/UVG-Aufrechnung 
            if (EK != 0)
            {
                if (TaxSalary.StandardRemark == null)
                    TaxSalary.StandardRemark = new StandardRemarkType();

                TaxSalary.StandardRemark.ChildAllowancePerAHVAVS = new ChildAllowancePerAHVAVSType();
                TaxSalary.StandardRemark.ChildAllowancePerAHVAVS.FamilyIncome = DB.Cvt2DecimalForm(EK);
                TaxSalary.StandardRemark.ChildAllowancePerAHVAVS.FamilyIncomeSpecified = true;
            }

            decimal RK = Convert.ToDecimal(NLAH["RelocationCosts"].ToString());                       //% Übernahme von Umzugskosten
            if (RK != 0)
            {
                if (TaxSalary.StandardRemark == null)
                    TaxSalary.StandardRemark = new StandardRemarkType();

                TaxSalary.StandardRemark.RelocationCosts = DB.Cvt2DecimalForm(RK);
                TaxSalary.StandardRemark.RelocationCostsSpecified = true;
            }

            // This follows the same GrantType pattern as the company-car approval: the date comes
            // from the _Datum column and the canton from the code.
            kt = Convert.ToInt16(NLAH["StaffShareMarketValue_Kt"].ToString());                        //% Den bezahlten Marktpreis gewährt (vergünstigt) der Arbeitgeber seinen Arbeitnehmern für den Erwerb von Aktien, Genuss- oder Partizipationsscheinen einer mit dem Arbeitgeber konzernmässig verbundenen Gesellschaft. 
            if (kt > 0)
            {
                if (TaxSalary.StandardRemark == null)
                    TaxSalary.StandardRemark = new StandardRemarkType();

                GrantType marketValue = new GrantType();
                marketValue.Allowed = DB.getDatefromInt(NLAH["StaffShareMarketValue_Datum"].ToString());
                marketValue.Canton = DB.getKantonAndEx(kt);

                TaxSalary.StandardRemark.StaffShareMarketValue = marketValue;
            }

            // Mitarbeiterbeteiligungen ohne steuerbares Einkommen° 
            string[] strings = new string[4];

            // The four fixed labels follow m_Sprache; for any other value they stay null, and
            // appending null adds nothing, so no share text is produced.
            switch (m_Sprache)
            {
                case 0: // german
                    strings[0] = "Anwartschaftliche Optionen (Rückgabeverpflichtung)";
                    strings[1] = "Veräusserungssperre mehr als 10 Jahre";
                    strings[2] = "Bei der Ausgabe nicht bewertbare Optionen";
                    strings[3] = "Nicht börsenkotierte oder gesperrte Mitarbeiteroptionen";
                    break;
                case 1: // french
                    strings[0] = "Options en expectative (obligation de restitution)";
                    strings[1] = "Interdiction d’aliénation de plus de 10 ans";
                    strings[2] = "Options non évaluables objectivement à l’émission";
                    strings[3] = "Options de collaborateurs non cotées en Bourse ou bloquées";
                    break;
                case 2: // italian
                    strings[0] = "Diritti in aspettativa (Opzioni, azioni ecc.)";
                    strings[1] = "Interdizione d’alienazione di più di 10 anni";
                    strings[2] = "Opzioni non valutabili all’emissione";
                    strings[3] = "Opzioni di dipendenti non quotate in borsa o bloccate";
                    break;
            }

            s = "";

            // The share flags are looked up by the header row's key, and only the first matching
            // row counts.
            string s2 = "key ='" + NLAH["key"].ToString() + "'";
            DataRow[] foundRow;
            foundRow = frm_NLAH1_Table.m_dt.Select(s2);
            if (foundRow.Length != 0)
            {
                // Each flag equal to 1 appends its label, with ", " between labels; with the first
                // and third flags set, labels 0 and 2 are joined by a comma.
                if (Convert.ToInt16(foundRow[0]["AnwartschaftlicheRechte"].ToString()) == 1)
                {
                    s += strings[0];
                }
                if (Convert.ToInt16(foundRow[0]["Verausserungssperre"].ToString()) == 1)
                {
                    if (s.Length > 0)
                        s += ", ";
                    s += strings[1];
                }
                if (Convert.ToInt16(foundRow[0]["NichtBewertbareOptionen"].ToString()) == 1)
                {
                    if (s.Length > 0)
                        s += ", ";
                    s += strings[2];
                }
                if (Convert.ToInt16(foundRow[0]["GesperrteMitarbeiteroptionen"].ToString()) == 1)
                {
                    if (s.Length > 0)
                        s += ", ";
                    s += strings[3];
                }
            }

            if (s.Length > 0)
            {
                if (TaxSalary.StandardRemark == null)
                    TaxSalary.StandardRemark = new StandardRemarkType();

                TaxSalary.StandardRemark.StaffShareWithoutTaxableIncome = s.Trim();
            }

            // Unless NoQSTQuittung is "1", a record with a withholding deduction gets the
            // objection-period marker.
            if (NLAH["NoQSTQuittung"].ToString() != "1")
            {
                if (TaxSalary.DeductionAtSourceSpecified)
                {
                    if (TaxSalary.StandardRemark == null)
                        TaxSalary.StandardRemark = new StandardRemarkType();
                    TaxSalary.StandardRemark.TaxAtSourcePeriodForObjection = new EmptyType1();
                }
            }

            // The field 20 text from DoSpesen comes first; the header remarks follow, with "; "
            // only when that first part is non-empty.
            TaxSalary.Remark = m_TextBemerkung.Trim();

            // NLAH > Bemerkungen
            // Restschulden, Skonto, ... 
            // wird am Schluss eingefügt (wenn überhaupt Daten drin stehen)

            if (NLAH["Bemerkungen"].ToString() != "")
            {
                if (TaxSalary.Remark != "")
                    TaxSalary.Remark += "; ";
                TaxSalary.Remark += NLAH["Bemerkungen"].ToString();
            }

            // The KommentareGenf output starts with "; " and is appended directly, and Trim then
            // drops the outer whitespace.
            if (NLAH["NoQSTQuittung"].ToString() != "1")
            {
                TaxSalary.Remark += KommentareGenf(row);
                TaxSalary.Remark = TaxSalary.Remark.Trim();
            }
        }

        /// <summary>
        /// Formats a yyyymmdd integer as dd.MM.yyyy: 20230315 gives day 15, month 3 and year 2023,
        /// that is "15.03.2023"; zero gives "00.00.0000".
        /// </summary>
        public string getDatum(int dat)
        {
            int t = 0;
            int m = 0;
            int j = 0;
            t = dat % 100;
            m = (dat / 100) % 100;
            j = dat / 10000;
            return t.ToString("00") + "." + m.ToString("00") + "." + j.ToString("0000");
        }

        /// <summary>
        /// Builds the withholding-tax remark for the person in row from the person's QST code rows
        /// that have status 'V', overlap the accounting year and are sorted by vonDatum. Only when
        /// at least one code starts with "GE" does it add the numbers from frm_Vers2, the date
        /// ranges of the flagged months, the accumulated QST basis, and the tariff code and tax
        /// rate of the last row. It returns "" when no row matches, when a code is shorter than 6
        /// characters, or when no GE code occurs.
        /// </summary>
        public string KommentareGenf(int row)
        {
            string s = "";
            DataRow[] foundRows;

            // The year bounds are yyyymmdd integers, for example 20230101 and 20231231.
            int vonDatum = DB.m_ActualJear * 10000 + 101;
            int bisDatum = DB.m_ActualJear * 10000 + 1200 + 31; //immer den Dezember des Jahres suchen grundlich qst bis immer mit 999999 berechnet wird

            // A row overlaps the year when it is open-ended (bisDatum 0) or ends on or after 1
            // January, and it also starts before 31 December.
            string filter = "Status = 'V' and pkey ='" + DB.frm_Person.m_dt.Rows[row]["key"].ToString() + "' and (bisDatum = 0 or bisDatum >= " + vonDatum.ToString() + ") and vonDatum < " + bisDatum.ToString();
            foundRows = DB.frm_QSTCodes.m_dt.Select(filter, "vonDatum");
            if (foundRows == null)
                return "";

            if (foundRows.Length < 1)
                return "";

            bool[] bKantonWechsel = new bool[12];
            int[] vMonth = new int[12];
            int[] bMonth = new int[12];
            double dLastTax;
            double dQSTBasis;
            string sTarifCode;
            bool bisActiv = false;

            for (int i = 0; i < 12; i++)
            {
                bKantonWechsel[i] = false;
                vMonth[i] = 0;
                bMonth[i] = 0;
            }
            dLastTax = 0;
            dQSTBasis = 0;
            sTarifCode = "";

            bisActiv = false;

            foreach (DataRow foundRow in foundRows)
            {
                // Six characters are needed for the Substring calls below at positions 0, 4 and 5;
                // a shorter code aborts the whole remark with an error message.
                if (foundRow["QSTCode"].ToString().Length < 6)
                {
                    DB.DoMessage(DBclass.Severity.error, "Tax", "check QST-Codes!");
                    return "";
                }

                Console.WriteLine("Code: " + foundRow["QSTCode"].ToString() + " PLZ:" + foundRow["k_QSTOrt"].ToString() + " von:" + foundRow["vonDatum"].ToString() + " bis:" + foundRow["bisDatum"].ToString());

                // M_Monat is the row's 1-based month and selects the array slot; a later row for
                // the same month overwrites the earlier dates.
                if (foundRow["QSTCode"].ToString().Substring(0, 2) == "GE")
                {
                    bKantonWechsel[Convert.ToInt32(foundRow["M_Monat"]) - 1] = true;
                    vMonth[Convert.ToInt32(foundRow["M_Monat"]) - 1] = Convert.ToInt32(foundRow["vonDatum"]);
                    bMonth[Convert.ToInt32(foundRow["M_Monat"]) - 1] = Convert.ToInt32(foundRow["bisDatum"]);
                    bisActiv = true;
                }


                // These three values are updated from every row, GE or not: the rate and tariff
                // end up taken from the last row in vonDatum order, while the basis accumulates.
                // The tariff is character 4, then the Kinder value, then character 5, so a code
                // "ABCDEF" with Kinder 2 gives "E2F".
                dLastTax = Convert.ToDouble(foundRow["LastTax"]);
                sTarifCode = foundRow["QSTCode"].ToString().Substring(4, 1) + foundRow["Kinder"].ToString() + foundRow["QSTCode"].ToString().Substring(5, 1);
                dQSTBasis += Convert.ToDouble(foundRow["QSTBasis"]);
            }

            if (bisActiv)
            {
                DataRow[] foundRows1;
                // Each matching row appends its number; an empty number raises an error message
                // but is still appended, and the messages are the only reaction to missing rows.
                foundRows1 = DB.frm_Vers2.m_dt.Select("key = '48'", "");
                if (foundRows1 == null)
                {
                    DB.DoMessage(DBclass.Severity.error, "Tax", "Fehlende SSL Nummer (Kanton Genf)");
                }
                if (foundRows1.Length < 1)
                {
                    DB.DoMessage(DBclass.Severity.error, "Tax", "Fehlende SSL Nummer (Kanton Genf)");
                }

                foreach (DataRow dr in foundRows1)
                {
                    if (dr["kunden_nr"].ToString().Trim() == "")
                        DB.DoMessage(DBclass.Severity.error, "Tax", "Fehlende SSL Nummer (Kanton Genf)");
                    // Only language 0 gets the German labels; French and Italian both use the
                    // French wording.
                    if(m_Sprache == 0)
                        s += "; SSL-Nummer: " + dr["kunden_nr"].ToString();
                    else
                        s += "; Numéro DPI: " + dr["kunden_nr"].ToString();
                }

                // Merges consecutive flagged months into ranges that run from the first month's
                // vonDatum to the last month's bisDatum, and an unflagged month closes a range.
                // With months 2 to 4 and 7 flagged, this gives two ranges separated by ",  ".
                int vmin = 0;
                int vmax = 0;
                string svdt ="";
                for (int i = 0; i < 12; i++)
                {
                    if (bKantonWechsel[i])
                    {
                        if(vmin == 0)
                        {
                            vmin = vMonth[i];
                        }
                        vmax = bMonth[i];
                    }
                    else
                    {
                        if(vmin != 0)
                        {
                            if (svdt != "")
                                svdt += ",  ";
                            svdt += getDatum(vmin) + " - " + getDatum(vmax);
                            vmin = 0;
                            vmax = 0;
                        }
                    }
                }

                // This closes a range that is still open after December.
                if(vmin > 0 && vmax != 0) 
                {
                    if (svdt != "")
                        svdt += ",  ";
                    svdt += getDatum(vmin) + " - " + getDatum(vmax);
                }


                if (svdt != "")
                    if(m_Sprache == 0)
                        s += "; Steuerperiode im Kanton Genf: " + svdt;
                    else
                        s += "; Période d'imposition dans le canton Genève: " + svdt;

                // Basis and rate are printed with two decimals through ToString("0.00"), which
                // uses the current culture's decimal separator.
                if (m_Sprache == 0)
                    s += "; Kumulierter QST-Lohn: " + dQSTBasis.ToString("0.00");
                else
                    s += "; Cumul des prestations soumises à la source: " + dQSTBasis.ToString("0.00");
                
                if (m_Sprache == 0)
                    s += "; letzter angewendete TarifCode: " + sTarifCode;
                else
                    s += "; Dernier barème appliqué: " + sTarifCode;
                
                if (m_Sprache == 0)
                    s += "; letzter angewendeter Steuersatz: " + dLastTax.ToString("0.00") + "%";
                else
                    s += ";  Dernier taux d'imposition appliqué: " + dLastTax.ToString("0.00") + "%";

            }
            return s;
        }

        /// <summary>
        /// Reads the entry/exit record for key from the c-tree file at DB.EAUSdataHandle. The key
        /// buffer holds the 32-bit key followed by a 16-bit zero. On a failed read it returns a
        /// default struct with eintritt 0, and both unmanaged buffers are freed on either path.
        /// </summary>
        private CTStruct.EINAUSTRITTRECSTRU GetEinAustritt(int key)
        {
            // Holt die EAUS-Daten.
            Type tEaType = typeof(CTStruct.EINAUSTRITTRECSTRU);
            int iSize = Marshal.SizeOf(tEaType);
            CTStruct.EINAUSTRITTRECSTRU eaStruct = new CTStruct.EINAUSTRITTRECSTRU();
            eaStruct = new CTStruct.EINAUSTRITTRECSTRU();

            // Allocate unmanaged memory to hold one structure and the key.
            IntPtr Buffer = new IntPtr();
            IntPtr pKeyBuffer = new IntPtr();

            Buffer = Marshal.AllocCoTaskMem(iSize); // give the buffer for the record

            pKeyBuffer = Marshal.AllocCoTaskMem(8); // give the buffer for the key
            Marshal.WriteInt32(pKeyBuffer, 0, key);
            Marshal.WriteInt16(pKeyBuffer, 0 + 4, 0);

            if (ctree.WL_GetRecord(DB.EAUSdataHandle, 1, pKeyBuffer, Buffer) !=
                (int)ctree.eCTRET.CTRET_NO_ERROR)
            {
                eaStruct.eintritt = 0;
            }
            else
                eaStruct = (CTStruct.EINAUSTRITTRECSTRU)Marshal.PtrToStructure(Buffer, tEaType);

            Marshal.FreeCoTaskMem(Buffer);
            Marshal.FreeCoTaskMem(pKeyBuffer);

            return eaStruct;
        }

        /// <summary>
        /// Works out the employment period within the accounting year for the person in row. It
        /// returns null when DB.checkJahr fails or when the linked list of entry/exit records
        /// cannot be read. Dates stay yyyymmdd integers until the end, where DB.getDatefromInt
        /// converts them.
        /// </summary>
        private TimePeriodType DoPeriod(int row)
        {
            if (DB.checkJahr(row) == false)
                return null;

            TimePeriodType TimePeriod = new TimePeriodType();

            //*****************************************************************

            int keyEaus = Convert.ToInt32(DB.frm_Person.m_dt.Rows[row]["l_einaustritt"].ToString());
            CTStruct.tagLINKEDLISTRECSTRU linkedStruct = new CTStruct.tagLINKEDLISTRECSTRU();
            linkedStruct = new CTStruct.tagLINKEDLISTRECSTRU();
            // from starts at the latest date of the year and until at the earliest, so that the
            // comparisons below can replace them.
            int from = DB.m_ActualJear * 10000 + 1231; // Max from (31.12.)
            int until = DB.m_ActualJear * 10000 + 101; // Min until (01.01.)

            CTStruct.EINAUSTRITTRECSTRU einaustritt;
            
            // The loop follows next_key from the person's first link; the node with next_key 0 is
            // handled as the current entry, and all earlier nodes as past ones.
            do
            {
                if (DB.getLL(keyEaus, ref linkedStruct) == false)
                {
                    // Defekt!
                    return null;
                }

                einaustritt = GetEinAustritt(linkedStruct.target_key);
                if (linkedStruct.next_key == 0)
                {
                    // Hier werden eintritt, austritt, From, Until abgeglichen
                    // Aktueller Eintritt ist vor dem 31.12. des aktuellen Jahres
                    if (einaustritt.eintritt < (DB.m_ActualJear * 10000 + 1231))
                    {
                        // Eintrittsdatum nach vorn verlegen wenn notwendig
                        if (einaustritt.eintritt < from)
                            from = einaustritt.eintritt;

                        // Austrittsdatum setzen
                        if (einaustritt.austritt == 0)
                            until = DB.m_ActualJear * 10000 + 1231; // im Aktuellen Jahr
                        else
                            until = einaustritt.austritt;
                    }
                }
                else
                {
                    // Austrittsdatum nach dem 01.01. des aktuellen Jahres
                    if (einaustritt.austritt > (DB.m_ActualJear * 10000 + 101))
                    {
                        // A past entry counts only if it ended after 1 January and began before
                        // the current from; only then may its exit also raise until.
                        if (einaustritt.eintritt < from)
                        {
                            from = einaustritt.eintritt;
                            if (einaustritt.austritt > until)
                                until = einaustritt.austritt;
                        }
                    }
                }
                keyEaus = linkedStruct.next_key;
            } while (keyEaus != 0);

            // Clamps the period to the year: until is never after 31 December, and from is never
            // before 1 January of until's year. For 2023, an entry on 20190301 with no exit gives
            // from 20190301 and until 20231231, after which from becomes 20230101.
            if (until > (DB.m_ActualJear * 10000 + 1231))
                until = (DB.m_ActualJear * 10000 + 1231);

            if (from < (until / 10000 * 10000 + 101))
                from = until / 10000 * 10000 + 101;

            DateTime dFrom = new DateTime();
            DateTime dUntil = new DateTime();

            // TryParseExact leaves DateTime.MinValue when the integer is not a valid yyyyMMdd
            // date; the results are used only for the direct-print month comparison.
            DateTime.TryParseExact(from.ToString(), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out dFrom);
            DateTime.TryParseExact(until.ToString(), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out dUntil);
            // In direct-print mode the period is intersected with the person's month range: months
            // 3 to 6 in 2023 give 20230301 to 20230630, where the end is 1 July minus one day.
            // December is handled separately because month 13 does not exist.
            if (Program.m_DirrektDruck == true)
            {
                if ((Program.m_PersMonatVon > dFrom.Month) || (Program.m_PersMonatBis < dUntil.Month))
                {
                    dFrom = new DateTime(DB.m_ActualJear, Program.m_PersMonatVon, 1);
                    dUntil = new DateTime();

                    if (Program.m_PersMonatBis == 12)
                    {
                        dUntil = new DateTime(DB.m_ActualJear, Program.m_PersMonatBis, 31);
                    }
                    else
                    {
                        dUntil = new DateTime(DB.m_ActualJear, Program.m_PersMonatBis + 1, 1);
                        dUntil = dUntil.AddDays(-1);
                    }
                    from = Math.Max(from, dFrom.Year * 10000 + dFrom.Month * 100 + dFrom.Day);
                    until = Math.Min(until, dUntil.Year * 10000 + dUntil.Month * 100 + dUntil.Day);
                }
            }

            TimePeriod.from = DB.getDatefromInt(from.ToString());
            TimePeriod.until = DB.getDatefromInt(until.ToString());

            return TimePeriod;
        }

        /// <summary>
        /// Entry point for each staff row: it reads the header, sets the output language, and
        /// stores either one TaxSalary or one TaxAnnuity in sd.Company.Staff[row].TaxSalaries. The
        /// row index addresses both the person table and the Staff array, so the two must be
        /// aligned.
        /// </summary>
        public void DoTaxSalaries(int row)
        {
            // Lohnempfänger

            DataRow NLAH = getNLAH(row);

            // The language comes from the person's wage code 0; with the program language "F",
            // values 0 and 1 are swapped, while 2 is kept.
            m_Sprache = 0;
            DB.getLohnCode(row, 0, ref m_Sprache);
            if (Program.m_Language == "F")
            {
                switch (m_Sprache)
                {
                    case 0:
                        m_Sprache = 1;
                        break;
                    case 1:
                        m_Sprache = 0;
                        break;
                    default: break;
                }
            }

            // TaxSalaries is created before the header check, so a missing header leaves an empty
            // TaxSalaries element.
            sd.Company.Staff[row].TaxSalaries = new TaxSalariesType();
            if (NLAH != null)
            {
                // Code_A "1" selects the salary form; any other value selects the annuity form.
                if (NLAH["Code_A"].ToString() == "1")                                           // AHV-Pflicht ja
                {
                    sd.Company.Staff[row].TaxSalaries.TaxSalary = new TaxSalaryType[1];
                    // DoNLAH must follow DoTaxSalary; a null salary (no period) removes the whole
                    // TaxSalaries element and is not counted.
                    if ((sd.Company.Staff[row].TaxSalaries.TaxSalary[0] = DoTaxSalary(row)) != null)
                    {
                        Total_TaxSalaryTags++;
                        DoNLAH(row, NLAH, ref sd.Company.Staff[row].TaxSalaries.TaxSalary[0]);
                    }
                    else
                    {
                        sd.Company.Staff[row].TaxSalaries = null;
                    }
                }
                else
                {
                    Total_TaxAnnuityTags++;
                    sd.Company.Staff[row].TaxSalaries.TaxAnnuity = new TaxAnnuityType[1];
                    sd.Company.Staff[row].TaxSalaries.TaxAnnuity[0] = DoTaxAnnuity(row);
                }
            }
        }
    }
}
