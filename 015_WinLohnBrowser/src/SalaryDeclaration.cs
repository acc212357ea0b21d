/*
 * Builds a salary declaration request for the Swissdec.Elm.Transmitter types from the data held in
 * DB, and fills the dialog's result grid with one row per reported person. Each public entry point
 * stores DB, the dialog and its grid, then calls DoSalaryDeclaration. That method creates the
 * request, initialises the enabled insurance and tax modules with it and runs DoCompany. DoCompany
 * walks the filtered persons through DoStaff and DoPerson, then sets totals and counters.
 * Afterwards empty persons are pruned and the request context, job, substitution and general
 * description are added. All steps share the sd field, the grid and the module objects, so
 * DoCompany must run before the job and description steps that read its company data.
 */
using System;
using Swissdec.Elm.Transmitter;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using System.Globalization;
using Microsoft.Win32;
using System.Linq;

namespace WinLohnBrowser
{
    public class SalaryDeclaration
    {
        /// <summary>
        /// Points at the SalaryDeclaration inside DB._SalaryRequest; every Do* helper writes into
        /// this object, so it is only valid after DoSalaryDeclaration has assigned it.
        /// </summary>
        SalaryDeclarationType sd;
        public DBclass DB;

        /// <summary>
        /// Reset to 0 at each entry point and passed to DLG.UpdateGrid after each person;
        /// DoEinAustritt also resets it and m_ChkWarning when the record read fails.
        /// </summary>
        public int m_ChkError = 0;
        public int m_ChkWarning = 0;
        /// <summary>
        /// The dialog's result grid. It is cleared on entry, new rows are cloned from its row 0,
        /// and its cells are read back for the withholding-tax checks and the final sort.
        /// </summary>
        private DataGridView m_Grid;
        /// <summary>
        /// Optional progress bar; every use is guarded by a null check, and no code here assigns
        /// it.
        /// </summary>
        ProgressBar PB;
        Erstellen DLG;

        /// <summary>
        /// One object per declaration part, created once with this instance and reused across runs;
        /// each is initialised with DB and sd only when its DB.m_Do* flag is set, and their tag
        /// counters feed SalaryCounters in DoCompany.
        /// </summary>
        TaxAtSource QST = new TaxAtSource();
        AHV_Salary AHV = new AHV_Salary();
        Tax_Salaries Tax = new Tax_Salaries();
        BVG_Salary BVG = new BVG_Salary();
        FAK_Salary FAK = new FAK_Salary();
        UVG_Salary UVG = new UVG_Salary();
        UVGZ_Salary UVGZ = new UVGZ_Salary();
        KTG_Salary KTG = new KTG_Salary();
        StatisticSalary Statistic = new StatisticSalary();

        /// <summary>
        /// Main entry point: stores the context, clears the grid and error count, reads the checked
        /// cantons for withholding tax, then builds the whole declaration.
        /// </summary>
        public void DoSwissdec(DBclass DBin, Erstellen Dialog, bool DatenVorabgleich )
        {
            DB = DBin;
            DLG = Dialog;
            m_Grid = Dialog.dataGridView_Erstellen;
            m_Grid.Rows.Clear();
            m_ChkError = 0;
            // The dialog returns the cantons as one ';'-separated string; RemoveEmptyEntries drops
            // empty parts, so "ZH;BE;" becomes {"ZH","BE"}, and DoInitJob later makes one
            // TaxAtSource addressee per element.
            DB.m_SelQstKanton = DLG.GetKantonCheckedBox().Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Ersetze leere Elemente mit null
            if (DB.m_SelQstKanton != null && DB.m_SelQstKanton.Length > 1)
            {
                for (int i = 0; i < DB.m_SelQstKanton.Length; i++)
                {
                    if (string.IsNullOrEmpty(DB.m_SelQstKanton[i]))
                        DB.m_SelQstKanton[i] = null;
                }
            }
            DoSalaryDeclaration(DatenVorabgleich);
        }

        // ##V1.0.5
        public void DoSwissdec_Ersatzmeldung(DBclass DBin, Erstellen Dialog, bool DatenVorabgleich)
        {
            DB = DBin;
            DLG = Dialog;
            m_Grid = Dialog.dataGridView_Erstellen;
            m_Grid.Rows.Clear();
            m_ChkError = 0;
            DoSalaryDeclaration(DatenVorabgleich);
        }

        /// <summary>
        /// Body identical to DoSwissdec_Ersatzmeldung: context set, grid cleared, declaration
        /// built, and the canton selection is not reread.
        /// </summary>
        public void DoSwissdec_ListenPDF(DBclass DBin, Erstellen Dialog, bool DatenVorabgleich)
        {
            DB = DBin;
            DLG = Dialog;
            m_Grid = Dialog.dataGridView_Erstellen;
            m_Grid.Rows.Clear();
            m_ChkError = 0;
            DoSalaryDeclaration(DatenVorabgleich);
        }

        /// <summary>
        /// Fills EntryDate and, when it falls within the accounting year, WithdrawalDate for the
        /// person at this row. Returns false if the linked list or the entry/exit record cannot be
        /// read; Work must already exist.
        /// </summary>
        private bool DoEinAustritt( int row ) 
        {
            // l_einaustritt is the key of the first node of a linked list; only the last node's
            // target is used, so the newest entry/exit record wins.
            int LL_key = Convert.ToInt32( DB.frm_Person.m_dt.Rows[row]["l_einaustritt"].ToString() );
            CTStruct.tagLINKEDLISTRECSTRU LLRecord = new CTStruct.tagLINKEDLISTRECSTRU(); ;
            // Get last LL
            do
            {
                // A broken chain ends the method before any date is set.
                if( DB.getLL(LL_key, ref LLRecord) == false )
                {
                    return false;
                }
                // A next_key of 0 marks the end of the list.
                LL_key = LLRecord.next_key;
            }
            while( LL_key != 0 );

            Type type = typeof(CTStruct.EINAUSTRITTRECSTRU);
            int size = Marshal.SizeOf( type );
            CTStruct.EINAUSTRITTRECSTRU Eintritt = new CTStruct.EINAUSTRITTRECSTRU();
            IntPtr destStrPtr = IntPtr.Zero;
            IntPtr posStrPtr = IntPtr.Zero;
            // Unmanaged buffers: one sized for the record structure as the read target, and an
            // 8-byte position block. Both are freed on each of the two return paths below.
            destStrPtr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(size);
            posStrPtr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(8);

            // The position block holds the target key as a 32-bit int at offset 0, followed by a
            // 16-bit zero at offset 4.
            System.Runtime.InteropServices.Marshal.WriteInt32( posStrPtr, 0, LLRecord.target_key );
            System.Runtime.InteropServices.Marshal.WriteInt16( posStrPtr, 4, 0 );
            if( ctree.WL_GetRecord(DB.EAUSdataHandle, 1, posStrPtr, destStrPtr) == 0 )
            {
                Eintritt = (CTStruct.EINAUSTRITTRECSTRU)System.Runtime.InteropServices.Marshal.PtrToStructure(destStrPtr, type);
                sd.Company.Staff[row].Work.EntryDate = DB.getDatefromInt( Eintritt.eintritt.ToString() );
                // An austritt of 0 means no exit is stored, so WithdrawalDate stays unspecified.
                if( Eintritt.austritt != 0 )
                {
                    // The bound is year*10000+1231, e.g. 2024 gives 20241231, so an exit stored as
                    // 20250115 is not reported in the 2024 declaration.
                    if (Eintritt.austritt <= (DB.m_ActualJear * 10000 + 1231))
                    {
                        sd.Company.Staff[row].Work.WithdrawalDate = DB.getDatefromInt(Eintritt.austritt.ToString());
                        sd.Company.Staff[row].Work.WithdrawalDateSpecified = true;
                    }
                }
                Marshal.FreeCoTaskMem(destStrPtr);
                Marshal.FreeCoTaskMem(posStrPtr);
                return true;
            }
            else
            {
                Marshal.FreeCoTaskMem(posStrPtr);
                Marshal.FreeCoTaskMem(destStrPtr);
                m_ChkError = 0;
                m_ChkWarning = 0;
                return false;
            }
        }

        /// <summary>
        /// Sets WorkingTime from the yearly value, then the weekly value, then the workplace hours
        /// per week, taking the first that yields a non-zero number. It is skipped for persons
        /// whose lohn code 1 equals 1, and then WorkingTime stays null.
        /// </summary>
        private void DoWorkingTime( int row ) 
        {
            Int64 LohnStatus = 0;
            DB.getLohnCode( row, 1 , ref LohnStatus ); // Austritt vor der Erfassungsperiode
            if( LohnStatus == 1 )
            {
                return;
            }
            sd.Company.Staff[row].Work.WorkingTime = new WorkingTimeType();
            double Wert = 0;
            // getSALCode reports success as its result and fills Wert; l_reswert supplies its last
            // argument.
            if (DB.getSALCode( row, DB.PR.getIntValue( "10005" ), ref Wert, Convert.ToInt32( DB.frm_Person.m_dt.Rows[row]["l_reswert"].ToString() ) ) ) // Jahr geplant
            {
                // A stored yearly value of 0 is treated as absent and falls through to the weekly
                // lookup.
                if( Wert != 0 )
                {
                    sd.Company.Staff[row].Work.WorkingTime.Item = DB.CvtStr2Decimal( Wert.ToString(), false );
                    return;
                }
            }
            // The weekly value is written even when it is 0; the check below can still replace it.
            if( DB.getSALCode(row, DB.PR.getIntValue( "10004" ), ref Wert, Convert.ToInt32( DB.frm_Person.m_dt.Rows[row]["l_reswert"].ToString() ) ) ) // Woche geplant
            {
                sd.Company.Staff[row].Work.WorkingTime.Item = DB.CvtStr2Decimal( Wert.ToString(), false );
            }

            // Wert is still 0 if neither lookup gave a number, so the hours per week are read from
            // the workplace data keyed by the person's key.
            if( Wert == 0 ) // Std pro Woche
            {
                String m_NewValue = DB.WP.getAPLFeld(DB.frm_Person.m_dt.Rows[row]["key"].ToString(), "std_pro_woche", 0, 0); // Std pro Woche
                // An empty workplace value raises message 10002; Wert stays 0 and WorkingTime.Item
                // is written as 0.
                if (m_NewValue == "")
                {
                    DB.DoMessage( 10002 );
                }
                else
                {
                    Wert = Convert.ToDouble(m_NewValue);
                }
                sd.Company.Staff[row].Work.WorkingTime.Item = DB.CvtStr2Decimal( Wert.ToString(), false );
            }
        }

        /// <summary>
        /// Creates Work and fills working time, activity rate, entry/exit dates and leave
        /// entitlement. Leave is skipped for persons whose lohn code 1 equals 1, but their dates
        /// are still set.
        /// </summary>
        private void DoWork( int row ) 
        {
            Int64 LohnStatus = 0;
            DB.getLohnCode( row, 1, ref LohnStatus ); // Austritt vor der Erfassungsperiode
            // Work is created here before DoWorkingTime and DoEinAustritt, which both write into
            // it.
            sd.Company.Staff[row].Work = new WorkType();
            DoWorkingTime( row );

            double Wert = 0;
            // Formatting with "0" rounds to a whole number, e.g. 80.4 gives "80".
            if( DB.getSALCode(row, DB.PR.getIntValue( "10002" ), ref Wert, Convert.ToInt32( DB.frm_Person.m_dt.Rows[row]["l_salaer"].ToString() ) ) )
                sd.Company.Staff[row].Work.ActivityRate = Wert.ToString( "0" );
            else
                DB.DoMessage( 10003 );
            // A rate of 0 is replaced by "100"; a failed lookup leaves ActivityRate null, so this
            // branch does not apply then.
            if( sd.Company.Staff[row].Work.ActivityRate == "0" ) // kann im SAL abgelegt werden
            {
                sd.Company.Staff[row].Work.ActivityRate = "100";
            }

            // Called before the status check so that persons who left before the period still
            // carry their entry and exit dates.
            DoEinAustritt( row );
            if( LohnStatus == 1 ) // Austritt vor der Erfassungsperiode
            {
                return;
            }

            // Leave entitlement
            double Ferien = 0;
            DB.getSALCode( row, DB.PR.getIntValue( "10003" ), ref Ferien, Convert.ToInt32( DB.frm_Person.m_dt.Rows[row]["l_reswert"].ToString() ) );
            // Only 1 to 365 days are accepted; 0, negative or larger values raise message 10004
            // and LeaveEntitlement stays unset.
            if( Ferien < 1 || Ferien > 365 )
            {
                DB.DoMessage( 10004 );
            }
            else
            {
                sd.Company.Staff[row].Work.LeaveEntitlement = Ferien.ToString();
            }
        }

        /// <summary>
        /// Sets the social insurance number from the first extra-data row whose perskey matches the
        /// person's key; with no match the identification object stays without an item.
        /// </summary>
        private void DoSocialInsuranceIdentification( int row ) 
        {
            sd.Company.Staff[row].Particulars.SocialInsuranceIdentification = new SocialInsuranceIdentificationType();

            // ##V1.0.0018
            string filter = "perskey ='" + DB.frm_Person.m_dt.Rows[row]["key"].ToString() + "'";
            DataRow[] foundRows = DB.frm_PersZus.m_dt.Select( filter );
            if( foundRows != null )
            {
                if( foundRows.Length >= 1 )
                {
                    int ResWertDate = Convert.ToInt32( DB.frm_Person.m_dt.Rows[row]["l_reswertdate"].ToString() );
                    Int64 value = -1;
                    // value starts at -1, so if getResWertDate does not set it the missing-number
                    // message below is not raised.
                    DB.getResWertDate( ResWertDate, 199, ref value );

                    DataRow dr = foundRows[0];
                    string AHVNumber = dr["soznr"].ToString().Trim();
                    // A blank field or the unfilled input mask "___.____.____.__" both count as no
                    // number and are reported with an empty element.
                    if( String.IsNullOrEmpty( AHVNumber ) || AHVNumber == "___.____.____.__" )
                    {
                        sd.Company.Staff[row].Particulars.SocialInsuranceIdentification.Item = new EmptyType1();
                        if( value == 0 )
                        {
                            DB.DoMessage( 10001 );
                        }
                    }
                    else
                    {
                        sd.Company.Staff[row].Particulars.SocialInsuranceIdentification.Item = AHVNumber;
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the address country is written. It returns true when any of the listed
        /// declaration flags is set, when tax is off, or when the country code is neither "CH" nor
        /// "FL"; so false needs tax on, every other listed flag off and a CH or FL address.
        /// </summary>
        private bool checkLand( string Land )
        {
            if (DB.m_DoAHV) return true;
            if (DB.m_DoAHV_EMA) return true;
            if (DB.m_DoBVG) return true;
            if (DB.m_DoBVG_EMA) return true;
            if (DB.m_DoUVG) return true;
            if (DB.m_DoKTG) return true;
            if (DB.m_DoTax == false) return true;
            if (DB.m_DoFAK) return true;
            if (DB.m_DoUVGZ) return true;
            if (DB.m_DoStatistik) return true;
            if (DB.m_DoQST) return true;
            if (Land != "CH" && Land != "FL") return true;
            return false;
        }

        /// <summary>
        /// Fills the residence address from two linked lists: l_wohnort leads to the postcode/place
        /// record, l_adr to the address lines. Nothing is filled unless the l_wohnort node can be
        /// read.
        /// </summary>
        private void DoAdress(int row )
        {
            sd.Company.Staff[row].Particulars.Address = new AddressType();
            CTStruct.tagLINKEDLISTRECSTRU LLRecord = new CTStruct.tagLINKEDLISTRECSTRU();
            if (DB.getLL(  Convert.ToInt32(DB.frm_Person.m_dt.Rows[row]["l_wohnort"].ToString()), ref LLRecord) == true)
            {
                string PLZ = "";
                CTStruct.PLZORTRECSTRU POrt = new CTStruct.PLZORTRECSTRU();
                // getPLZ fills the string PLZ and the record POrt; the string goes to City and the
                // record's plz field to ZIPCode.
                if (DB.getPLZ( LLRecord.target_key, ref PLZ, ref POrt) == true)
                {
                    sd.Company.Staff[row].Particulars.Address.City = PLZ;
                    sd.Company.Staff[row].Particulars.Address.ZIPCode = POrt.plz;

                    if( checkLand(POrt.land) )
                    {
                        sd.Company.Staff[row].Particulars.Address.Country = DB.GetLandName(POrt.land);
                    }
                    // The canton comes from the postcode record; municipality data is only added
                    // when the canton is not EX.
                    sd.Company.Staff[row].Particulars.ResidenceCanton = DB.getKantonAndEx(POrt.kt);
                    if (sd.Company.Staff[row].Particulars.ResidenceCanton != CantonAndEXType.EX ) // EX wird gesetzt, wenn kein Kanton in der PLZ enthalten ist
                    {
                        // V1.0.0017
                        Int16 nr = 0;
                        if (DB.getGNr(POrt.plz, ref nr, ref POrt)) sd.Company.Staff[row].Particulars.MunicipalityID = nr;
                        sd.Company.Staff[row].Particulars.MunicipalityIDSpecified = true;
                    }
                } 
                else
                {
                    DB.DoMessage( 10005 );
                }

                // The l_adr chain is read node by node: the first node's target gives Street, the
                // second is passed over, and the third node's target gives Locality.
                if (DB.getLL(  Convert.ToInt32(DB.frm_Person.m_dt.Rows[row]["l_adr"].ToString()), ref LLRecord) == true)
                {
                  sd.Company.Staff[row].Particulars.Address.Street = DB.getAddress( LLRecord.target_key );
                  if (DB.getLL(  LLRecord.next_key, ref LLRecord) == true)
                  {
                     if (DB.getLL(  LLRecord.next_key, ref LLRecord) == true)
                     {
                       sd.Company.Staff[row].Particulars.Address.Locality = DB.getAddress( LLRecord.target_key ).Trim();
                       // An empty Locality is set to null so the element is left out rather than
                       // sent empty.
                       if( sd.Company.Staff[row].Particulars.Address.Locality == "" )
                       {
                           sd.Company.Staff[row].Particulars.Address.Locality = null;
                       }
                    }
                  }
                }
                else
                {
                    sd.Company.Staff[row].Particulars.Address.Street = ""; // wird benötigt
                }
           }
        }

        /// <summary>
        /// Creates Particulars and fills names, sex, birth date, nationality and the single-parent
        /// flag, then the helpers below, which all write into the object created here.
        /// </summary>
        private void DoParticulars( int row ) 
        {
            sd.Company.Staff[row].Particulars = new ParticularsType();

            sd.Company.Staff[row].Particulars.EmployeeNumber = DB.frm_Person.m_dt.Rows[row]["pnr"].ToString().Trim();
            sd.Company.Staff[row].Particulars.Lastname = DB.frm_Person.m_dt.Rows[row]["name"].ToString().Trim();
            sd.Company.Staff[row].Particulars.Firstname = DB.frm_Person.m_dt.Rows[row]["vorname"].ToString().Trim();

            // Only salutation code "2" maps to femenine; every other value, including empty, gives
            // masculine.
            if( DB.frm_Person.m_dt.Rows[row]["c_anrede"].ToString() == "2" )
                sd.Company.Staff[row].Particulars.Sex = SexType.femenine;
            else
                sd.Company.Staff[row].Particulars.Sex = SexType.masculine;

            sd.Company.Staff[row].Particulars.DateOfBirth = DB.getDatefromInt( DB.frm_Person.m_dt.Rows[row]["gebdat"].ToString() );
            sd.Company.Staff[row].Particulars.Nationality = DB.getLand(DB.frm_Person.m_dt.Rows[row]["k_Landsmann"].ToString());
            
            Int64 OstWert = 0;
            int ResWertDate = Convert.ToInt32( DB.frm_Person.m_dt.Rows[row]["l_reswertdate"].ToString() );
            // The single-parent marker is added only when the lookup succeeds and returns a value
            // above 0.
            if( DB.getResWertDate( ResWertDate, 198, ref OstWert ) ) // ##V1.0.015-11 Alleinerziehend nur einmal melden ##V1.0.016-11
            {
                if( OstWert > 0 ) // Alleinerziehend
                    sd.Company.Staff[row].Particulars.SingleParent = new EmptyType1();
            }

            DoAdress( row );
            DoCivilStatus( row );
            DoResidenceCategory( row );
            DoLanguageCode( row );
            DoSocialInsuranceIdentification( row );
        }

        /// <summary>
        /// Builds one person's declaration data and its grid row. Persons whose c_status has
        /// neither bit 1 nor bit 4 set are skipped, e.g. status 2 gives 2&amp;5 = 0 and is skipped,
        /// status 4 gives 4 and is processed.
        /// </summary>
        private void DoPerson( int row ) 
        {
            int Status = Convert.ToInt32( DB.frm_Person.m_dt.Rows[row]["c_status"].ToString() );
            if( ( Status & ( 1 + 4 ) ) == 0 ) // aktiv
            {
                return;
            }

            DateTime EDat = DateTime.MinValue;
            DateTime ADat = DateTime.MinValue;
            DB.GetEinAustritt( row, ref EDat, ref ADat );
            // With AllowUserToAddRows on, the grid keeps its new-row placeholder, so Rows[0]
            // exists to be cloned even right after Rows.Clear; each exit from this method switches
            // it off again.
            m_Grid.AllowUserToAddRows = true;

            DataGridViewRow Zeile = (DataGridViewRow)m_Grid.Rows[0].Clone();
            // DB.GR is set to this row before any DB.DoMessage call for the person, and cells 1
            // and 8 are read back from the row after it is inserted.
            DB.GR = Zeile;

            // Cell layout: 0 status image, 1 severity number, 3 personnel number, 4 selected flag,
            // 5 name, 6 entry date, 7 exit date, 8 amount, 9 text.
            Zeile.Cells[0].Value = DB.ok;
            Zeile.Cells[1].Value = Convert.ToInt32(DBclass.Severity.ok).ToString();
            Zeile.Cells[2].Value = "";

            Zeile.Cells[3].Value = DB.frm_Person.m_dt.Rows[row]["pnr"].ToString();
            Zeile.Cells[4].Value = true;
            Zeile.Cells[5].Value = DB.frm_Person.m_dt.Rows[row]["name"].ToString() + " " + DB.frm_Person.m_dt.Rows[row]["vorname"].ToString();
            Zeile.Cells[6].Value = EDat.ToString("dd.MM.yyyy");
            // DateTime.MinValue means GetEinAustritt gave no exit date, so the exit cell stays
            // empty.
            if( ADat > DateTime.MinValue )
                Zeile.Cells[7].Value = ADat.ToString("dd.MM.yyyy");
            else
                Zeile.Cells[7].Value = "";
            Zeile.Cells[8].Value = 0;
            Zeile.Cells[9].Value = "";

            DB.MessageCount = 0;
            // A fresh PersonType replaces any earlier one at this index, so a rerun does not keep
            // salary groups from before.
            sd.Company.Staff[row] = null;
            sd.Company.Staff[row] = new PersonType();
            // DoParticulars and DoWork must run before the salary modules, which are called only
            // for the declaration parts whose DB.m_Do* flag is set.
            DoParticulars( row );
            DoWork( row );

            if (DB.m_DoAHV )
            {
                AHV.DoAHVASVSaleries( row );
            }
            if (DB.m_DoAHV_EMA)
            {
                AHV.DoAHVASVEinAustritte( row );
            }

            if (DB.m_DoUVG)
            {
                UVG.DoUVGSalaries( row );
            }

            if (DB.m_DoUVGZ)
            {
                UVGZ.DoUVGZSalaries( row );
            }

            if (DB.m_DoKTG)
            {
                KTG.DoKTGSalaries( row );
            }

            if (DB.m_DoFAK)
            {
                FAK.DoFAKSalaries( row );
            }

            if ( DB.m_DoBVG )
            {
                // The second argument separates the plain BVG salaries from the entry/exit
                // variant; with both flags set, DoBVGSalaries runs twice.
                BVG.DoBVGSalaries( row, false );
            }
            if ( DB.m_DoBVG_EMA )
            {
                BVG.DoBVGSalaries(row, true);
            }

            if (DB.m_DoTax)
            {
                Tax.DoTaxSalaries( row );
            }

            if (DB.m_DoStatistik)
            {
                Statistic.DoStatisticSalaries( row );
            }

            if (DB.m_DoQST)
            {
                QST.DoTaxAtSource_Salaries( row );
            }

            // Leere Mitarbeiter werden nicht eingefügt
            if( IfEmptyStaff( row ) )
            {
                m_Grid.AllowUserToAddRows = false;
                return; // Die Person wird nicht in der Erfassungsoberfläche angezeigt.
            }

            // Inserted at index 0, so Rows[0] below always refers to this person's row.
            m_Grid.Rows.Insert( 0, Zeile );

            if( DB.m_DoQST )
            {
                // If every withholding-tax entry is null, the person is deselected, the row amount
                // is set to 0 and an info message shows both zero totals.
                bool alle_leer = true;
                for (int qq = 0; qq < sd.Company.Staff[row].TaxAtSourceSalaries.Length; qq++)
                {
                    if (sd.Company.Staff[row].TaxAtSourceSalaries[qq] != null) alle_leer = false;
                }
                if( alle_leer == true )
                {
                   m_Grid.Rows[0].Cells[4].Value = false;
                   DB.DoSetCellSumme( 0.0M );
                   string Msg = DB.GetTextMsg( 30400, "QST-Lohn" ) + " = 0.00";
                   Msg = Msg + " # " + DB.GetTextMsg( 30401, "QST-Betrag" ) + " = 0.00";
                   DB.DoMessage( DBclass.Severity.info, Msg );
                }

                // Cell 8 holds the withholding-tax amount for the row; with 0 and an entry before
                // the current month the person is deselected and stopped. E.g. period 2024/5:
                // entry in 2024/3 or 2023 triggers it, entry in 2024/5 does not.
                Decimal QSTTaxBetrag = Convert.ToDecimal(m_Grid.Rows[0].Cells[8].Value);
                if (EDat > DateTime.MinValue)
                {
                    if (QSTTaxBetrag == 0.0M)
                    {
                        if (EDat.Year < DB.m_ActualJear || (EDat.Year == DB.m_ActualJear && EDat.Month < DB.m_ActualMonth ))
                        {
                            m_Grid.Rows[0].Cells[4].Value = false;
                            m_Grid.Rows[0].Cells[7].Style.ForeColor = System.Drawing.Color.DarkOrange;
                            DB.DoMessage(DBclass.Severity.Stop);
                        }
                    }
                }

                // Severity values 2, 3 and 4 in cell 1 also deselect the person.
                if( Convert.ToInt32( m_Grid.Rows[0].Cells[1].Value ) == 2 || Convert.ToInt32( m_Grid.Rows[0].Cells[1].Value ) == 3
                  || Convert.ToInt32( m_Grid.Rows[0].Cells[1].Value ) == 4 )
                  m_Grid.Rows[0].Cells[4].Value = false;
            }
            DLG.UpdateGrid( m_ChkError );
            m_Grid.AllowUserToAddRows = false;
        }

        /// <summary>
        /// Processes the persons in name or number order, applying the key filter, the range filter
        /// and the dialog's number list, and compacts the built persons into a new Staff array.
        /// Returns false as soon as the user stops the run.
        /// </summary>
        private bool DoStaff()
        {
            if( PB != null )
            {
                // The maximum is the row count plus 10, and the value advances only for persons
                // that pass the filters, so the bar does not normally reach its end.
                PB.Maximum = DB.frm_Person.m_dt.Rows.Count + 10;
                PB.Value = 0;
            }

            m_Grid.Rows.Clear();
            // Staff is first sized to the full person table and indexed by row; m_Staff receives
            // only the persons that were built, in processing order.
            sd.Company.Staff = new PersonType[DB.frm_Person.m_dt.Rows.Count];
            PersonType[] m_Staff = new PersonType[DB.frm_Person.m_dt.Rows.Count];

            int Key = 0;
            Int16 PSort = 2;
            if (Program.m_Language == "F")
                DB.Registry = @"SOFTWARE\Belvara Software\GestionDesSalaires\";
            else
                DB.Registry = @"SOFTWARE\Belvara Software\Lohnbuchhaltung\";

            RegistryKey Settings = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(DB.Registry + @"Settings");
            if (Settings != null)
            {
                // Convert.ToInt16 turns a missing value (null) into 0, so without a stored setting
                // the persons are sorted by number; 2 sorts by name.
                PSort = Convert.ToInt16(Settings.GetValue("PSort")); // 1 PersNr, 2 PersName
            }

            DataRow[] foundRows;
            if( PSort == 2 )
                foundRows = DB.frm_Person.m_dt.Select( "", "name" );
            else
                foundRows = DB.frm_Person.m_dt.Select( "", "pnr" );
            int iii = 0;
            foreach( DataRow result in foundRows )
           {
               DB.ActPersKey = Convert.ToInt32(result["key"].ToString());
               DB.ActPersNum = result["pnr"].ToString();
               DB.ActPersNamVorname = result["name"].ToString() + " - " + result["vorname"].ToString();
               DB.ELM_Glob.textBox_Info.Text = "Key:" + DB.ActPersKey.ToString() + "; PersNr:" + DB.ActPersNum + "; " + DB.ActPersNamVorname;

               // ##V1.0.054 Vorrang vor Persondilter
               if (Program.m_PersFilterKeys != null )
               {
                   int key = Convert.ToInt32(result["key"].ToString());
                   if (Program.m_PersFilterKeys.Contains(key) == false)
                   {
                       continue;
                   }
               }
               if (CheckPersFilter( result ) )
               {
                  // ActivPNR is matched as " pnr,", e.g. " 12, 15," selects numbers 12 and 15 but
                  // not 1 or 125; an empty string selects all.
                  if (DLG.ActivPNR != "") 
                    if( DLG.ActivPNR.Contains( " " + result["pnr"].ToString() + "," ) == false ) // ##V1.0.023-01
                      continue;
                  // The value of the first column is used as the row index into frm_Person.m_dt
                  // and Staff, so the code relies on it matching each row's position.
                  Key = Convert.ToInt32(result[0].ToString());
                  if( PB != null ) PB.Value += 1;
                  DLG.button_Stop.Select();
                  // DoEvents lets the grid repaint and the Stop button be handled between persons;
                  // when it sets DB.m_DoStop, the method returns false and DoCompany skips totals
                  // and institutions.
                  Application.DoEvents();
                  if( DB.m_DoStop ) return false;
                  DoPerson( Key );
                  // Empty persons are still copied here; RemoveEmptyStaff nulls them later in the
                  // compacted array.
                  if( sd.Company.Staff[Key] != null )
                     m_Staff[iii++] = sd.Company.Staff[Key];
              }
            }
            // After this, Staff is ordered by processing order, and its trailing entries are null.
            sd.Company.Staff = m_Staff;
            DB.ELM_Glob.textBox_Info.Text = Program.m_MandantDir + "; " + Program.m_CommonDir;
            return true;
        }


        /// <summary>
        /// Tests a person against the optional from/to bounds for number and name. Each bound
        /// compares only as many characters as the bound has, case-insensitively, so bounds act as
        /// inclusive prefixes: with from "10" and to "20", "105" and "2050" pass, while "1" and
        /// "21" fail.
        /// </summary>
        private bool CheckPersFilter( DataRow result )
        {
           int x1 = 0, x2 = 0, x3 = 0, x4 = 0;
           string persnr = result["pnr"].ToString();
           string pers_name = result["name"].ToString();
           if( Program.m_PersNrVon != null && string.IsNullOrEmpty( Program.m_PersNrVon ) == false )
              x1 = string.Compare( persnr, 0, Program.m_PersNrVon, 0, Program.m_PersNrVon.Length, true, System.Globalization.CultureInfo.InvariantCulture );

           if( Program.m_PersNrBis != null && string.IsNullOrEmpty( Program.m_PersNrBis ) == false )
              x2 = string.Compare( persnr, 0, Program.m_PersNrBis, 0, Program.m_PersNrBis.Length, true, System.Globalization.CultureInfo.InvariantCulture );

           if( Program.m_PersNameVon != null && string.IsNullOrEmpty( Program.m_PersNameVon ) == false )
              x3 = string.Compare( pers_name, 0, Program.m_PersNameVon, 0, Program.m_PersNameVon.Length, true, System.Globalization.CultureInfo.InvariantCulture );

           if( Program.m_PersNameBis != null && string.IsNullOrEmpty( Program.m_PersNameBis ) == false )
              x4 = string.Compare( pers_name, 0, Program.m_PersNameBis, 0, Program.m_PersNameBis.Length, true, System.Globalization.CultureInfo.InvariantCulture );

           // An unset bound leaves its result at 0, which passes both the >= 0 and the <= 0 test.
           if( x1 >= 0 && x2 <= 0 && x3 >=0 && x4 <= 0 )
              return true;
           else
              return false;
        }

       /// <summary>
       /// Sets the language from lohn code 0; with no code found, LanguageCodeSpecified stays false
       /// and no language is sent.
       /// </summary>
       private void DoLanguageCode( int row )
       {
          Int64 values = 0;
          if( DB.getLohnCode( row, 0, ref values ) )
          {
             // Werte 0-3 sind schon richtig voreingestellt!
             switch (values)
             {
                // Codes 0 and 1 are read relative to the program language: when it is "F", 0 gives
                // F and 1 gives D, otherwise 0 gives D and 1 gives F.
                case 0: // DE
                   if (Program.m_Language == "F") sd.Company.Staff[row].Particulars.LanguageCode = LanguageCodeType1.F;
                   else sd.Company.Staff[row].Particulars.LanguageCode = LanguageCodeType1.D;
                   break;
                case 1: // FR
                   if (Program.m_Language == "F") sd.Company.Staff[row].Particulars.LanguageCode = LanguageCodeType1.D;
                   else sd.Company.Staff[row].Particulars.LanguageCode = LanguageCodeType1.F;
                   break;
                case 2: // IT
                   sd.Company.Staff[row].Particulars.LanguageCode = LanguageCodeType1.I;
                   break;
                case 3: // EN
                   sd.Company.Staff[row].Particulars.LanguageCode = LanguageCodeType1.E;
                   break;
                // Any code above 3 gives D.
                default:
                   sd.Company.Staff[row].Particulars.LanguageCode = LanguageCodeType1.D;
                break;
             }
             sd.Company.Staff[row].Particulars.LanguageCodeSpecified = true;
           }
        }

        /// <summary>
        /// Maps the foreign permit referenced by k_auslbewilligung to the residence category; when
        /// no permit row matches, ResidenceCategorySpecified stays unset.
        /// </summary>
        private void DoResidenceCategory( int row ) // Aufenthaltsbewilligung1 bis Aufenthaltsbewilligung14 ## V0.2.16
        {
          string filter = "key ='" + DB.frm_Person.m_dt.Rows[row]["k_auslbewilligung"].ToString() + "'";
          DataRow[] foundRows = DB.frm_Bewilligung.m_dt.Select( filter );
           if( foundRows != null )
           {
               if( foundRows.Length >= 1 )
               {
                  sd.Company.Staff[row].Particulars.ResidenceCategorySpecified = true;
                  DataRow dr = foundRows[0];
                  switch (Convert.ToInt32(dr["aufenhaltsbew"].ToString()))
                  {
                     case 1: // Aufenthaltsbewilligung1 (B)
                        sd.Company.Staff[row].Particulars.ResidenceCategory = ResidenceCategoryType._2Permit;
                        break;
                     case 2: // Aufenthaltsbewilligung2 (C)
                        sd.Company.Staff[row].Particulars.ResidenceCategory = ResidenceCategoryType._1Permit;
                        break;
                     case 3: // Aufenthaltsbewilligung3 (L)
                        sd.Company.Staff[row].Particulars.ResidenceCategory = ResidenceCategoryType._0Permit;
                        break;
                     case 5: // Aufenthaltsbewilligung5 (N:Asylsuchende; 
                     case 8: //                          S:Schutzbefohlden; 
                     case 9: //                          F: Flüchtling; 
                     case 10://                          F mit VA: vorläufig aufgenommener Flüchtling;
                     case 11://                        S mit VA: vorläufig aufgenommene Schutzbefohlene
                        sd.Company.Staff[row].Particulars.ResidenceCategory = ResidenceCategoryType._3Permit;
                        break;
                     case 14: // Aufenthaltsbewilligung14 GEWA: Grenzgänger aus Einsatzbetrieb
                        sd.Company.Staff[row].Particulars.ResidenceCategory = ResidenceCategoryType.G;
                        break;
                     // Permit codes without a case here, such as 4, 6, 7, 12 or 13, clear the
                     // Specified flag set above, so no category is sent.
                     default:
                        sd.Company.Staff[row].Particulars.ResidenceCategorySpecified = false;
                        break;
                  }
               }
           }
        }

        /// <summary>
        /// Sets civil status from c_zivilstand. ValidAsOf defaults to the birth date and is
        /// replaced by the marriage date of the partner row when k_ehe_partner is above 0 and
        /// found.
        /// </summary>
        private void DoCivilStatus( int row )
        {
            sd.Company.Staff[row].Particulars.CivilStatus = new CivilStatusAndDateType();
            switch( Convert.ToInt32(DB.frm_Person.m_dt.Rows[row]["c_zivilstand"].ToString()) )
            {
               case 0: // ledig
                  sd.Company.Staff[row].Particulars.CivilStatus.Status = CivilStatusType.single;
                  break;
               case 1: // verheiratet
                  sd.Company.Staff[row].Particulars.CivilStatus.Status = CivilStatusType.married;
                  break;
               case 2: // geschieden
                  sd.Company.Staff[row].Particulars.CivilStatus.Status = CivilStatusType.divorced;
                  break;
               case 3: // verwitwet
                  sd.Company.Staff[row].Particulars.CivilStatus.Status = CivilStatusType.widowed;
                  break;
               case 4: // getrennt lebend
                  sd.Company.Staff[row].Particulars.CivilStatus.Status = CivilStatusType.separated;
                  break;
               case 5:
                  sd.Company.Staff[row].Particulars.CivilStatus.Status = CivilStatusType.unknown;
                  break;
               case 6: // eingetragen
                  sd.Company.Staff[row].Particulars.CivilStatus.Status = CivilStatusType.seizure;
                  break;
               case 7: // aufgelöst
                  sd.Company.Staff[row].Particulars.CivilStatus.Status = CivilStatusType.partnershipDissolved;
                  break;
               case 8: // Einstellung aufgehoben
                  sd.Company.Staff[row].Particulars.CivilStatus.Status = CivilStatusType.suspensionLifted;
                  break;
               case 9: // Konkubinat
                  sd.Company.Staff[row].Particulars.CivilStatus.Status = CivilStatusType.cohabit;
                  break;
               // Codes outside 0 to 9 are sent as unknown, the same as code 5.
               default:
                  sd.Company.Staff[row].Particulars.CivilStatus.Status = CivilStatusType.unknown;
                  break;
            }
            sd.Company.Staff[row].Particulars.CivilStatus.ValidAsOf = DB.getDatefromInt( DB.frm_Person.m_dt.Rows[row]["gebdat"].ToString() );
            sd.Company.Staff[row].Particulars.CivilStatus.ValidAsOfSpecified = true;
            // Convert.ToInt32 on the column text means an empty partner column throws a
            // FormatException rather than giving 0.
            Int32 PartnerKey = Convert.ToInt32( DB.frm_Person.m_dt.Rows[row]["k_ehe_partner"].ToString() );
            if( PartnerKey > 0 )
            {
               string filter = "key ='" + PartnerKey.ToString() + "'";
               DataRow[] foundRows = DB.frm_Partner.m_dt.Select( filter );
               if( foundRows != null )
               {
                  if( foundRows.Length >= 1 )
                  {
                      DataRow dr = foundRows[0];
                      sd.Company.Staff[row].Particulars.CivilStatus.ValidAsOf = DB.getDatefromInt( dr["ehedat"].ToString() );
                  }
               }
            }
        }

       /// <summary>
       /// Returns true when none of the nine salary groups is set for the person. It first drops a
       /// tax salary whose first entry has zero income, gross and net and no charges, and
       /// decrements the tax tag counter.
       /// </summary>
       private bool IfEmptyStaff( int row )
       {
         if( sd.Company.Staff[row].TaxSalaries != null )
         {
            if( sd.Company.Staff[row].TaxSalaries.TaxSalary != null )
            {
               // Only entry 0 of TaxSalary is inspected; later entries do not keep the group
               // alive.
               if( sd.Company.Staff[row].TaxSalaries.TaxSalary[0].Income == 0.0M && sd.Company.Staff[row].TaxSalaries.TaxSalary[0].GrossIncome == 0.0M 
                    && sd.Company.Staff[row].TaxSalaries.TaxSalary[0].NetIncome == 0.0M && sd.Company.Staff[row].TaxSalaries.TaxSalary[0].Charges == null )
               {
                   // Once TaxSalaries is null, later calls skip this block, so DoPerson and
                   // RemoveEmptyStaff together decrement the counter at most once per person.
                   sd.Company.Staff[row].TaxSalaries = null;
                   Tax.Total_TaxSalaryTags--;
               }
            }
         }
         // The non-short-circuit & evaluates all nine tests; the result is the same as with &&.
         if( sd.Company.Staff[row].AHVAVSSalaries == null
           & sd.Company.Staff[row].BVGLPPSalaries == null
           & sd.Company.Staff[row].FAKCAFSalaries == null
           & sd.Company.Staff[row].KTGAMCSalaries == null
           & sd.Company.Staff[row].StatisticSalaries == null
           & sd.Company.Staff[row].TaxAtSourceSalaries == null
           & sd.Company.Staff[row].TaxSalaries == null
           & sd.Company.Staff[row].UVGLAASalaries == null
           & sd.Company.Staff[row].UVGZLAACSalaries == null )
         {
            return true;}
         else return false;
       }

       /// <summary>
       /// For each BVG institution of the company, searches every person's BVG salary items for a
       /// reference to its ID. If none refers to it, the first matching BVG job addressee and the
       /// institution entry are both set to null; nothing is done when the request, declaration or
       /// job is missing.
       /// </summary>
       private void RemoveEmptyJobsInstitutions( DeclareSalaryRequest SalReq )
       {
          PersonType[] _Staff = null;
          ControlsMultiType[] _BVGLPP = null;
          if( SalReq == null ) return;
          if( SalReq.SalaryDeclaration == null ) return;
          if( SalReq.Job == null ) return;

          if( SalReq.SalaryDeclaration.Company != null && SalReq.Job.Addressees.BVGLPP != null )
          {
             _Staff = SalReq.SalaryDeclaration.Company.Staff;
             _BVGLPP = SalReq.Job.Addressees.BVGLPP;
             for( int j = 0; SalReq.SalaryDeclaration.Company.Institutions.BVGLPP != null && j < SalReq.SalaryDeclaration.Company.Institutions.BVGLPP.Length; j++ )
             {
                  bool institution_ok = false;
                  for( int i = 0; i < _Staff.Length; i++ )
                  {
                     if( _Staff[i] != null && _Staff[i].BVGLPPSalaries != null && _Staff[i].BVGLPPSalaries.Items.Length > 0 )
                     {
                        for( int k = 0; k < _Staff[i].BVGLPPSalaries.Items.Length; k++ )
                        {
                            // Each item is cast to BVGLPPSalaryType, so an item of another type
                            // throws InvalidCastException.
                            BVGLPPSalaryType BVGLPPSalary = (BVGLPPSalaryType)_Staff[i].BVGLPPSalaries.Items[k];
                            if( BVGLPPSalary.institutionIDRef == SalReq.SalaryDeclaration.Company.Institutions.BVGLPP[j].institutionID )
                            {
                               institution_ok = true;
                               break;
                            }
                        }
                     }
                  }
                  if( institution_ok == false )
                  {
                     for( int l = 0; l < _BVGLPP.Length; l++ )
                     {
                        if( _BVGLPP[l].institutionIDRef == SalReq.SalaryDeclaration.Company.Institutions.BVGLPP[j].institutionID )
                        {
                          _BVGLPP[l] = null;
                          break;
                        }
                     }
                     SalReq.SalaryDeclaration.Company.Institutions.BVGLPP[j] = null;
                  }
             }
          }
       }

       /// <summary>
       /// Nulls every person left without salary groups. The loop bound is the person row count,
       /// which matches the length of the compacted Staff array set in DoStaff.
       /// </summary>
       private void RemoveEmptyStaff()
       {
          for (int row = 0; row < DB.frm_Person.m_dt.Rows.Count; row++)
          {
             if( sd.Company.Staff[row] != null )
             {
                 if (IfEmptyStaff( row ) )
                 {
                     sd.Company.Staff[row] = null; // Der Mitarbeiter wird in der Meldung entfernt wie z.B. bei QST
                 }
             }
          }
       }


       /// <summary>
       /// Creates Institutions and lets each enabled module supply its own list; tax and statistic
       /// declarations add none here.
       /// </summary>
       private void DoInitInstitutions()
       {
          sd.Company.Institutions = new CustomerIdentificationType();
          if( DB.m_DoAHV || DB.m_DoAHV_EMA )
          {
             sd.Company.Institutions.AHVAVS = AHV.DoAHVInstitutions();
          }

          if( DB.m_DoBVG || DB.m_DoBVG_EMA )
          {
             sd.Company.Institutions.BVGLPP = BVG.DoBVGInstitutions();
          }

          if( DB.m_DoFAK )
          {
             sd.Company.Institutions.FAKCAF = FAK.DoFAKInstitutions();
          }

          if( DB.m_DoUVG )
          {
             sd.Company.Institutions.UVGLAA = UVG.DoUVGInstitutions();
          }

          if( DB.m_DoUVGZ )
          {
             sd.Company.Institutions.UVGZLAAC = UVGZ.DoUVGZInstitutions();
          }

          if( DB.m_DoKTG )
          {
             sd.Company.Institutions.KTGAMC = KTG.DoKTGInstitutions();
          }

          if( DB.m_DoQST )
          {
             sd.Company.Institutions.TaxAtSource = QST.DoQSTInstitutions();
          }
       }


        /// <summary>
        /// Fills the company name and address, builds the workplaces, then the persons. Totals and
        /// counters are added only when DoStaff completes without a stop.
        /// </summary>
        private void DoCompany()
        {
            sd.Company = new CompanyType();

            sd.Company.CompanyDescription = new CompanyDescriptionType();
            sd.Company.CompanyDescription.Name = new CompanyNameType();

            // The company header is tab-separated: element 0 is the name and element 1 the street,
            // which is read below only in the own-address branch.
            string[] header_arry = DB.getFirmaAdresse().Split( '\t' );
            sd.Company.CompanyDescription.Name.HRRCName = header_arry[0].Trim();
            sd.Company.CompanyDescription.Address = new AddressType();
            DataRow[] tb=  DB.frm_Firma.m_dt.Select();
            CTStruct.PLZORTRECSTRU pOrt = new CTStruct.PLZORTRECSTRU();
            String ort = "";

            // Stellvertretung 0 uses the company's own street and place; any other value fills a
            // Delegate from the company texts and takes the place from k_STV_ORT.
            if (Convert.ToInt32(tb[0]["Stellvertretung"].ToString()) == 0)
            {
                sd.Company.CompanyDescription.Address.Street = header_arry[1].Trim();
                DB.getPLZ(Convert.ToInt32(tb[0]["k_ort"].ToString()), ref ort, ref pOrt); 
            }
            else
            {
                sd.Company.CompanyDescription.Address.Postbox = DB.getFirmaTexte("10087");
                sd.Company.CompanyDescription.Address.Street = DB.getFirmaTexte("10088");
                DB.getPLZ(Convert.ToInt32(tb[0]["k_STV_ORT"].ToString()), ref ort, ref pOrt); 
                sd.Company.CompanyDescription.Delegate = new DelegateType();
                sd.Company.CompanyDescription.Delegate.Name = new CompanyNameType();
                sd.Company.CompanyDescription.Delegate.Name.HRRCName = DB.getFirmaTexte("10085");
                sd.Company.CompanyDescription.Delegate.Name.ComplementaryLine = new string[1];
                sd.Company.CompanyDescription.Delegate.Name.ComplementaryLine[0] = DB.getFirmaTexte("10086");
                sd.Company.CompanyDescription.Delegate.Address = new AddressType();
                sd.Company.CompanyDescription.Delegate.Address.ZIPCode = pOrt.plz;
                sd.Company.CompanyDescription.Delegate.Address.City = ort;
                sd.Company.CompanyDescription.Delegate.Address.Country = DB.GetLandName(pOrt.land);
            }
            // These lines run in both branches, so with a delegate the company address also
            // carries the delegate's postcode, city and country.
            sd.Company.CompanyDescription.Address.ZIPCode = pOrt.plz;
            sd.Company.CompanyDescription.Address.City = ort;
            sd.Company.CompanyDescription.Address.Country = DB.GetLandName(pOrt.land);

            sd.Company.CompanyDescription.UIDEHRA = DB.getFirmaTexte("10081"); // ##V1.0.036-0
            sd.Company.CompanyDescription.UIDBFS = DB.getFirmaTexte("10080"); // ##V1.0.017 

            // Workplaces are built before the persons are processed.
            DB.WP.DoWorkplace( sd, DB );

            // On a stop, SalaryTotals and SalaryCounters stay null and no institutions are added.
            if( DoStaff() == false )
            {
            }
            else
            {
                sd.Company.SalaryTotals = new SalaryTotalsType();

                sd.Company.SalaryCounters = new SalaryCountersType();
                DoInitInstitutions();

                if( DB.m_DoQST )
                {
                    QST.DoTaxAtSourceTotals();
                    sd.Company.SalaryCounters.NumberOfTaxAtSourceSalaryTags = QST.Total_QSTSalaryTags;
                    sd.Company.SalaryCounters.NumberOfTaxAtSourceSalaryTagsSpecified = true;
                }

                if( DB.m_DoAHV || DB.m_DoAHV_EMA )
                {
                    AHV.DoAHVASVTotals();
                    sd.Company.SalaryCounters.NumberOfAHVAVSSalaryTags = AHV.Total_AHVSalaryTags;
                    sd.Company.SalaryCounters.NumberOfAHVAVSSalaryTagsSpecified = true;
                }

                // BVG, tax and statistic counters are read straight from the module counters; the
                // other parts first call their Totals method.
                if( DB.m_DoBVG || DB.m_DoBVG_EMA )
                {
                   sd.Company.SalaryCounters.NumberOfBVGLPPSalaryTags = BVG.m_Total_BVGSalaryTags;
                    sd.Company.SalaryCounters.NumberOfBVGLPPSalaryTagsSpecified = true;
                }

                if( DB.m_DoTax )
                {
                   sd.Company.SalaryCounters.NumberOfTaxAnnuityTags = Tax.Total_TaxAnnuityTags;
                   sd.Company.SalaryCounters.NumberOfTaxAnnuityTagsSpecified = true;
                   sd.Company.SalaryCounters.NumberOfTaxSalaryTags = Tax.Total_TaxSalaryTags;
                   sd.Company.SalaryCounters.NumberOfTaxSalaryTagsSpecified = true;
                }

                if( DB.m_DoFAK )
                {
                    FAK.DoFAKTotals();
                    sd.Company.SalaryCounters.NumberOfFAKCAFSalaryTags = FAK.Total_FAKSalaryTags;
                    sd.Company.SalaryCounters.NumberOfFAKCAFSalaryTagsSpecified = true;
                }

                if( DB.m_DoKTG )
                {
                    KTG.DoKTGTotals();
                    sd.Company.SalaryCounters.NumberOfKTGAMCSalaryTags = KTG.m_Total_KTGSalaryTags;
                    sd.Company.SalaryCounters.NumberOfKTGAMCSalaryTagsSpecified = true;
                }

                if( DB.m_DoUVG )
                {
                    UVG.DoUVGTotals();
                    sd.Company.SalaryCounters.NumberOfUVGLAASalaryTags = UVG.m_Total_UVGSalaryTags;
                    sd.Company.SalaryCounters.NumberOfUVGLAASalaryTagsSpecified = true;
                }

                if( DB.m_DoUVGZ )
                {
                    UVGZ.DoUVGZTotals();
                    sd.Company.SalaryCounters.NumberOfUVGZLAACSalaryTags = UVGZ.m_Total_UVGZSalaryTags;
                    sd.Company.SalaryCounters.NumberOfUVGZLAACSalaryTagsSpecified = true;
                }

                if( DB.m_DoStatistik )
                {
                    sd.Company.SalaryCounters.NumberOfStatisticSalaryTags = Statistic.Total_StatisticSalaryTags;
                    sd.Company.SalaryCounters.NumberOfStatisticSalaryTagsSpecified = true;

                    // PayAgreement comes from company text 10084: "0" to "3" choose the matching
                    // item, and any other value, including empty, gives Item3.
                    sd.Company.Statistic = new StatisticType();
                    sd.Company.Statistic.PayAgreement = PayAgreementType.Item3;

                    // ##V2011-1 PayAgreement im SAL auslagern für Firmen mit mehreren Standorten
                    switch (DB.getFirmaTexte("10084"))
                    {
                        case "0":
                            sd.Company.Statistic.PayAgreement = PayAgreementType.Item0;
                            break;
                        case "1":
                            sd.Company.Statistic.PayAgreement = PayAgreementType.Item1;
                            break;
                        case "2":
                            sd.Company.Statistic.PayAgreement = PayAgreementType.Item2;
                            break;
                        case "3":
                            sd.Company.Statistic.PayAgreement = PayAgreementType.Item3;
                            break;
                        default:
                            sd.Company.Statistic.PayAgreement = PayAgreementType.Item3;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the whole build in a fixed order: new request, module initialisation, company and
        /// persons, pruning, request context, job, substitution and description, then the SUVA
        /// notice and the grid sort. With DatenVorabgleich, a contract request is also created and
        /// filled from the same parts at the end.
        /// </summary>
        private void DoSalaryDeclaration(bool DatenVorabgleich)
        {
            DB._SalaryRequest = new DeclareSalaryRequest();
            DB._SalaryRequest.SalaryDeclaration = new SalaryDeclarationType();
            if( DatenVorabgleich ) DB._ContractRequest = new SynchronizeContractRequest();
            sd = DB._SalaryRequest.SalaryDeclaration;

            sd.schemaVersion = Convert.ToDecimal("0.0", CultureInfo.InvariantCulture);

            // Each enabled module receives DB and sd before DoCompany, which calls their
            // per-person and totals methods; disabled modules are left untouched.
            if( DB.m_DoQST ) QST.Init( DB, sd );
            if( DB.m_DoAHV || DB.m_DoAHV_EMA ) AHV.Init( DB, sd );
            if( DB.m_DoBVG || DB.m_DoBVG_EMA ) BVG.Init( DB, sd );
            if( DB.m_DoFAK ) FAK.Init( DB, sd );
            if( DB.m_DoUVG ) UVG.Init( DB, sd );
            if( DB.m_DoUVGZ ) UVGZ.Init( DB, sd );
            if( DB.m_DoKTG ) KTG.Init( DB, sd );
            if (DB.m_DoTax ) Tax.Init( DB, sd );
            if( DB.m_DoStatistik ) Statistic.Init( DB, sd );

            Program.m_DebugELMCounter = 0;

            DoCompany();
            RemoveEmptyStaff();
            // These run after DoCompany because DoInitJob and the description read
            // CompanyDescription.Delegate.
            DoInitRequestContext();
            DoInitJob();
            DoInitSubstitution();

            DoInitGeneralSalaryDeclarationDescription();

            // Looks for the UVG institution with the ID "#UVG-LAA-SUVA" and an empty InsuranceID;
            // only then are the persons with UVG salaries for it searched.
            if (DB.m_DoUVG && sd.Company.Institutions != null && sd.Company.Institutions.UVGLAA != null)
            {
                bool uvg_suva = false;
                string lookfor_suva = "#UVG-LAA-SUVA";
                for (int j = 0; j < sd.Company.Institutions.UVGLAA.Length; j++)
                {
                    if (sd.Company.Institutions.UVGLAA[j].institutionID == lookfor_suva)
                    {
                        if (string.IsNullOrEmpty(sd.Company.Institutions.UVGLAA[j].InsuranceID))
                        {
                            uvg_suva = true; // nur wenn der UVGLAA-Kassenschlüssel für die Suva mitsendet, kommt der Hinweis. dies wird in doUVGJobs eingelesen.
                            break;
                        }
                    }
                }

                for (int i = 0; uvg_suva && i < sd.Company.Staff.Length; i++)
                {
                    if (sd.Company.Staff[i] != null && sd.Company.Staff[i].UVGLAASalaries != null)
                    {
                        for (int j = 0; j < sd.Company.Staff[i].UVGLAASalaries.Length; j++)
                        {
                            if (sd.Company.Staff[i].UVGLAASalaries[j].institutionIDRef == lookfor_suva)
                            {
                                // The person's grid row is found by matching cell 3 to the
                                // employee number; DB.GR is pointed at it so message 10801 is
                                // shown on that row.
                                for (int rr = 0; rr < m_Grid.RowCount; rr++)
                                {
                                    DB.GR = m_Grid.Rows[rr];
                                    if (DB.GR.Cells[3].Value.ToString().Trim() == sd.Company.Staff[i].Particulars.EmployeeNumber)
                                    {
                                        // Im Feld UVGLAASalaryType.InsuranceID ist die Versichertennummer (UVGInsuranceId) von DB.frm_PersZus.m_dt.Table zu übergeben. 
                                        DB.DoMessage(10801);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The grid is sorted by cell 4, then by cell 1 in descending order, so the last sort,
            // by severity, decides the final row order.
            m_Grid.Sort(m_Grid.Columns[4], System.ComponentModel.ListSortDirection.Ascending);
            m_Grid.Sort(m_Grid.Columns[1], System.ComponentModel.ListSortDirection.Descending);
            m_Grid.Update();

            if (DatenVorabgleich)
            {
                // The contract request receives the same context, job, substitution and
                // declaration as the salary request.
                DB._ContractRequest.RequestContext = DB._SalaryRequest.RequestContext;
                DB._ContractRequest.Job = DB._SalaryRequest.Job;
                DB._ContractRequest.Substitution = DB._SalaryRequest.Substitution;
                DB._ContractRequest.SalaryDeclaration = DB._SalaryRequest.SalaryDeclaration;
            }
        }

        /// <summary>
        /// Fills the request context: company name lines, monitoring and random request IDs,
        /// language, time, the optional test marker and the user agent data.
        /// </summary>
        private void DoInitRequestContext()
        {
            DB._SalaryRequest.RequestContext = new RequestContextType();

            DB._SalaryRequest.RequestContext.CompanyName = new CompanyNameType();

            string[] header_arry = DB.getFirmaAdresse().Split( '\t' );
            DB._SalaryRequest.RequestContext.CompanyName.HRRCName = header_arry[0].Trim();
            DB._SalaryRequest.RequestContext.CompanyName.ComplementaryLine = new string[2];
            DB._SalaryRequest.RequestContext.CompanyName.ComplementaryLine[0] = header_arry[0].Trim();
            if( header_arry.Length > 1 )
               DB._SalaryRequest.RequestContext.CompanyName.ComplementaryLine[1] = header_arry[1].Trim();

            DB._SalaryRequest.RequestContext.MonitoringID = DLG.EST.GetMonitoringID();
            DB._SalaryRequest.RequestContext.RequestID = ElmUtils.GetRandomRequestID();

            // Program language "F", "I" and "E" map directly; every other value, including "D",
            // gives D.
            if (Program.m_Language == "F") DB._SalaryRequest.RequestContext.LanguageCode = LanguageCodeType.F;
            else if (Program.m_Language == "I") DB._SalaryRequest.RequestContext.LanguageCode = LanguageCodeType.I;
            else if (Program.m_Language == "E") DB._SalaryRequest.RequestContext.LanguageCode = LanguageCodeType.E;
            else DB._SalaryRequest.RequestContext.LanguageCode = LanguageCodeType.D;

            DB._SalaryRequest.RequestContext.TransmissionDate = DateTime.Now;

            // The TestCase element is only added when the dialog marks the run as a test;
            // otherwise it stays null.
            if( DLG.GetIsTestCase() ) DB._SalaryRequest.RequestContext.TestCase = new EmptyType();

            DB._SalaryRequest.RequestContext.UserAgent = new UserAgentType();
            DB._SalaryRequest.RequestContext.UserAgent.Producer = "Cytarel Schweiz AG";

            DB._SalaryRequest.RequestContext.UserAgent.Name = "Cytarel ONE 50 Lohn"; // ##V1.0.017

            // ##V1.8 
            DB._SalaryRequest.RequestContext.UserAgent.Version = "V2026.0"; // Versions-Nr!

            DB._SalaryRequest.RequestContext.UserAgent.Certificate = "None";
            DB._SalaryRequest.RequestContext.UserAgent.ELMSalaryStandardVersion = Convert.ToDecimal("4.0", CultureInfo.InvariantCulture); // V1.8 ACHTUNG: dieses Tag und den Wert nicht ändern!
        }

        /// <summary>
        /// Lists one addressee entry per enabled declaration part and fills the end-user
        /// notification contact from the company texts.
        /// </summary>
        private void DoInitJob()
        {
            DB._SalaryRequest.Job = new JobType();
            DB._SalaryRequest.Job.Addressees = new AddresseeType();

            if (DB.m_DoAHV || DB.m_DoAHV_EMA) // ##V1.0.0016
            {
                DB._SalaryRequest.Job.Addressees.AHVAVS = AHV.DoAHVJobs();
            }

            if (DB.m_DoUVG)
            {
                DB._SalaryRequest.Job.Addressees.UVGLAA = UVG.DoUVGJobs();
            }

            if (DB.m_DoUVGZ)
            {
                DB._SalaryRequest.Job.Addressees.UVGZLAAC = UVGZ.DoUVGZJobs();
            }

            if (DB.m_DoKTG)
            {
                DB._SalaryRequest.Job.Addressees.KTGAMC = KTG.DoKTGJobs();
            }

            if (DB.m_DoBVG || DB.m_DoBVG_EMA) // ##V1.0.0016
            {
                DB._SalaryRequest.Job.Addressees.BVGLPP = BVG.DoBVGJobs();
            }

            if (DB.m_DoFAK)
            {
                DB._SalaryRequest.Job.Addressees.FAKCAF = FAK.DoFAKJobs();
            }

            if (DB.m_DoQST)
            {
                // One slot per selected canton; slots with empty codes stay null, and each other
                // slot refers to "#Kanton" plus the code, e.g. "ZH" gives "#KantonZH".
                DB._SalaryRequest.Job.Addressees.TaxAtSource = new ControlsMultiType[DB.m_SelQstKanton.Length];
                for (int i = 0; i < DB.m_SelQstKanton.Length; i++)
                {
                    if (!string.IsNullOrEmpty( DB.m_SelQstKanton[i] ))
                    {
                        DB._SalaryRequest.Job.Addressees.TaxAtSource[i] = new ControlsMultiType();
                        DB._SalaryRequest.Job.Addressees.TaxAtSource[i].institutionIDRef = "#Kanton" + DB.m_SelQstKanton[i];
                        DB._SalaryRequest.Job.Addressees.TaxAtSource[i].ProcessByDistributor = true;
                    }
                }
            }

            if (DB.m_DoStatistik)
            {
                DB._SalaryRequest.Job.Addressees.Statistic = new ControlsType();
                DB._SalaryRequest.Job.Addressees.Statistic.ProcessByDistributor = true;
            }

            if (DB.m_DoTax)
            {
                DB._SalaryRequest.Job.Addressees.Tax = new ControlsType();
                DB._SalaryRequest.Job.Addressees.Tax.ProcessByDistributor = true;
            }

            DB._SalaryRequest.Job.EndUserNotification = new UserNotificationType();
            DB._SalaryRequest.Job.EndUserNotification.EmailAddress = DB.getFirmaTexte("10083"); //14.12.2010 ##V1.0.008-0
            DB._SalaryRequest.Job.EndUserNotification.PhoneNumber = DB.getFirmaTexte("10082");

            // Without a delegate the name joins texts 5001 and 5000 with a space; with a delegate
            // only 5001 is used.
            if( sd.Company.CompanyDescription.Delegate == null )
                DB._SalaryRequest.Job.EndUserNotification.Name = DB.getFirmaTexte( "5001" ) + " " + DB.getFirmaTexte( "5000" );
            else
                DB._SalaryRequest.Job.EndUserNotification.Name = DB.getFirmaTexte( "5001" );
        }

   /// <summary>
   /// Adds a substitution pointing at the earlier declaration only when DB.m_ErsatzmeldungID is
   /// neither null nor empty.
   /// </summary>
   private void DoInitSubstitution()
   {
      if( DB.m_ErsatzmeldungID != "" && DB.m_ErsatzmeldungID != null ) // ##V1.0.5
      {
         DB._SalaryRequest.Substitution = new SubstitutionType();
         DB._SalaryRequest.Substitution.PredecessorDeclarationIDWithAcceptedState = DB.m_ErsatzmeldungID;
      }

   }


        /// <summary>
        /// Sets creation date, accounting year, contact person and one confirmed comment built from
        /// the dialog's label and the current tab's note, separated by a newline.
        /// </summary>
        private void DoInitGeneralSalaryDeclarationDescription()
        {
            sd.GeneralSalaryDeclarationDescription = new GeneralSalaryDeclarationDescriptionType();

            sd.GeneralSalaryDeclarationDescription.CreationDate = DateTime.Now;
            sd.GeneralSalaryDeclarationDescription.AccountingPeriod = DB.m_ActualJear.ToString();

            sd.GeneralSalaryDeclarationDescription.ContactPerson = new ContactPersonType();

            // With a delegate the contact is the delegate name from text 10085 instead of the two
            // name texts.
            if( sd.Company.CompanyDescription.Delegate == null )
                sd.GeneralSalaryDeclarationDescription.ContactPerson.Name = DB.getFirmaTexte("5001") + " " + DB.getFirmaTexte("5000");
            else
                sd.GeneralSalaryDeclarationDescription.ContactPerson.Name = DB.getFirmaTexte( "10085" );

            sd.GeneralSalaryDeclarationDescription.ContactPerson.EmailAddress = DB.getFirmaTexte("10083");
            sd.GeneralSalaryDeclarationDescription.ContactPerson.PhoneNumber = DB.getFirmaTexte("10082");

            sd.GeneralSalaryDeclarationDescription.Comment = new NotificationType[1];
            sd.GeneralSalaryDeclarationDescription.Comment[0] = new NotificationType();
            sd.GeneralSalaryDeclarationDescription.Comment[0].QualityLevel = QualityLevelType.confirmed;
            sd.GeneralSalaryDeclarationDescription.Comment[0].DescriptionCode = "1";
            sd.GeneralSalaryDeclarationDescription.Comment[0].Description = DLG.GetTextBoxBezeichnung() + "\n" + DLG.GetTextBoxNoteOfActuelTab();
        }

    /// <summary>
    /// For every person in the last built declaration with withholding-tax salaries, logs the
    /// person and month, then calls QST.SetQSTStatus for the current month. It relies on a
    /// completed DoSwissdec run; with DB unset it returns at once.
    /// </summary>
    public void SetAllStati()
       {
            if (DB == null) return;
            for (int row = 0; row < DB.frm_Person.m_dt.Rows.Count; row++)
            {
                if (sd.Company.Staff[row] != null)
                {
                    if( sd.Company.Staff[row].TaxAtSourceSalaries != null )
                    {
                        Console.WriteLine("Mitarbeiter:" + sd.Company.Staff[row].Particulars.EmployeeNumber.ToString() + "Monat:" + DB.m_ActualMonth.ToString());
                        QST.SetQSTStatus(sd.Company.Staff[row].Particulars.EmployeeNumber.ToString(), DB.m_ActualMonth, 'L', 'G');
                    }
                }
            }
        }

        /// <summary>
        /// Converts a two-letter canton code to CantonAddressType by exact, case-sensitive match
        /// over 26 cases. Any other input, such as "zh" or null, shows an error box and returns ZH.
        /// </summary>
        public static CantonAddressType CastCantonAddressType( string KantonId)
        {
            switch (KantonId)
            {
                case "AG":
                    return CantonAddressType.AG;
                case "AI":
                    return CantonAddressType.AI;
                case "AR":
                    return CantonAddressType.AR;
                case "BE":
                    return CantonAddressType.BE;
                case "BL":
                    return CantonAddressType.BL;
                case "BS":
                    return CantonAddressType.BS;
                case "FR":
                    return CantonAddressType.FR;
                case "GE":
                    return CantonAddressType.GE;
                case "GL":
                    return CantonAddressType.GL;
                case "GR":
                    return CantonAddressType.GR;
                case "JU":
                    return CantonAddressType.JU;
                case "LU":
                    return CantonAddressType.LU;
                case "NE":
                    return CantonAddressType.NE;
                case "NW":
                    return CantonAddressType.NW;
                case "OW":
                    return CantonAddressType.OW;
                case "SG":
                    return CantonAddressType.SG;
                case "SH":
                    return CantonAddressType.SH;
                case "SO":
                    return CantonAddressType.SO;
                case "SZ":
                    return CantonAddressType.SZ;
                case "TG":
                    return CantonAddressType.TG;
                case "TI":
                    return CantonAddressType.TI;
                case "UR":
                    return CantonAddressType.UR;
                case "VD":
                    return CantonAddressType.VD;
                case "VS":
                    return CantonAddressType.VS;
                case "ZG":
                    return CantonAddressType.ZG;
                case "ZH":
                    return CantonAddressType.ZH;
                default:
                    MessageBox.Show("CantonAddressType ERROR", "Validation Exception",
                             MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return CantonAddressType.ZH;
            }            
        }
    }
}
