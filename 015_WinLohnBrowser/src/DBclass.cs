/*
 * Loads the payroll tables this browser reads and answers lookups against them. reload and Init
 * bind each DataForm to a table name, data file and record struct, open raw ctree handles for
 * tables that are read by key, and read the client record. Clean releases those handles. Most
 * readers either filter a form's in-memory m_dt, or write a key into unmanaged memory, fetch a
 * record through a handle and marshal it into a CTStruct type; several reach their record through
 * chains of linked-list entries holding 20 values each. Message methods write into the current
 * grid row GR, so GR and the icons created in Init must exist before any of them runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.IO;
using System.Globalization;

namespace WinLohnBrowser
{
    /// <summary>
    /// analysis class for pofi db
    /// </summary>
    public class DBclass

    {
        #region InitCardNames --> defines
        /// <summary>
        /// Binds every DataForm field to its table name, data file and record struct through
        /// InitCtreeTable. It runs from Init before any handle is opened. Only FirmaPers,
        /// FirmaAnschrift and PersAdresse are declared with variable string data; all others have a
        /// fixed layout. Calling it again replaces each form's descriptor with a new one for the
        /// same file.
        /// </summary>
        public void reload()

            {
                InitCtreeTable(frm_Firma, "FirmaHaupt", "pl_F0000.dat", typeof(CTStruct.FIRMARECSTRU),FileDesc.EVariableRecType.None, 8000);
                InitCtreeTable(frm_FirmaTexte, "FirmaPers", "pl_F0001.dat", typeof(CTStruct.tagMINRECSTRU), FileDesc.EVariableRecType.String, 8000);
                InitCtreeTable(frm_FirmaAdresse, "FirmaAnschrift", "pl_F0003.dat", typeof(CTStruct.tagMINRECSTRU), FileDesc.EVariableRecType.String, 8000);
                
                InitCtreeTable(frm_Arbeitsplatz, "Arbeitsplatz", "pl_FirmaAPL.dat", typeof(CTStruct.ARBEITSPLATZ_RECSTRU), FileDesc.EVariableRecType.None, 8000);
                InitCtreeTable(frm_PersAPL, "PersArbeitsplatz", "pl_persApl.dat", typeof(CTStruct.APL_REC), FileDesc.EVariableRecType.None, 8000);
                
                InitCtreeTable(frm_Person, "PersHaupt", "pl_00000.dat", typeof(CTStruct.WL_RECSTRU), FileDesc.EVariableRecType.None, 8000);
                InitCtreeTable(frm_Laender, "VerzLaender", "pl_iso3166.dat", typeof(CTStruct.ISO_LAENDER_RECSTRU), FileDesc.EVariableRecType.None, 8000);
                InitCtreeTable(frm_PersZus, "PersHauptZus", "pl_perszusatz.dat", typeof(CTStruct.PERS_ZUSATZDATEN_RECSTRU), FileDesc.EVariableRecType.None, 8000);
                InitCtreeTable(frm_Partner, "PersPartner", "pl_00001.dat", typeof(CTStruct.PARTNERNAMERECSTRU), FileDesc.EVariableRecType.None, 8000);
                // Unlike the other variable-string tables, the address table gets a variable
                // length of 80 instead of 8000.
                InitCtreeTable(frm_Adr, "PersAdresse", "pl_00002.dat", typeof(CTStruct.ADRESSRECSTRU), FileDesc.EVariableRecType.String, 80);
                InitCtreeTable(frm_Bewilligung, "PersAufBew", "pl_00010.dat", typeof(CTStruct.AUSLAENDERRECSTRU), FileDesc.EVariableRecType.None, 8000);

                InitCtreeTable(frm_QSTCodes, "QSTCodes2", "pl_qstcodes2.dat", typeof(CTStruct.QST_REC2), FileDesc.EVariableRecType.None, 8000);
                InitCtreeTable(frm_Kinder, "PersKinderAusb", "pl_00032.dat", typeof(CTStruct.KINDERRECSTRU2), FileDesc.EVariableRecType.None, 8000);

                InitCtreeTable(frm_Vers2, "VersRec", "pl_Vers2.dat", typeof(CTStruct.VERSRECSTRUNEU), FileDesc.EVariableRecType.None, 8000);
                InitCtreeTable(frm_Versicherer, "VersRec0", "pl_Versicherer.dat", typeof(CTStruct.VERSICHERER_REC), FileDesc.EVariableRecType.None, 8000);
                InitCtreeTable(frm_Vl2vr2, "Vers", "pl_Vl2vr2.dat", typeof(CTStruct.VL2VG_REC2), FileDesc.EVariableRecType.None, 8000);

                InitCtreeTable(frm_gueltigkeitRec2,"PersLohncodeGuelt", "pl_gueltigkeitRec2.dat", typeof(CTStruct.LCGUELTIGKEITRECSTRU2), FileDesc.EVariableRecType.None, 8000);
                InitCtreeTable(frm_FirmaKonstanten, "FirmaKonstanten", "pl_F0002.dat", typeof(CTStruct.FIRMAKONSTRECSTRU), FileDesc.EVariableRecType.None, 8000);
            }

        #endregion 

        #region OpenTable
        /// <summary>
        /// Combines Mandant with oldName for the main path and, only when Common is given, Common
        /// with oldName for a second path; newName does not take part. Both paths go to
        /// ctree.WL_CreateHandleIndex, whose handle is returned. For example, Mandant "M", Common
        /// "C" and oldName "pl_PlzOrt.dat" give "M/pl_PlzOrt.dat" and "C/pl_PlzOrt.dat" with the
        /// platform's separator. Without Common the second path stays "".
        /// </summary>
        public nint openTable(string Mandant, string newName, string oldName, string Common = null)
        {
            string sdata1 = "";
            string sdata2 = "";
            sdata1 = Path.Combine(Mandant, oldName);
            if (Common != null)
            {
                sdata2 = Path.Combine(Common, oldName);
            }
            return ctree.WL_CreateHandleIndex(sdata1, sdata2);
        }
        #endregion

        #region public void Init(ELM_Global Glob)
        /// <summary>
        /// Startup sequence: keep Glob, bind the forms, open the raw handles, read the client
        /// record, then build the status icons. Every reader that passes a handle and every message
        /// method depends on this having run first.
        /// </summary>
        public void Init(ELM_Global Glob)

        {
            // DoMessage(int), GetMessage and GetTextMsg all fetch their text through this
            // reference, so it must be set before any of them.
            ELM_Glob = Glob;
            // The forms are bound before the handles are opened; the two steps do not depend on
            // each other's results.
            reload();

            // tables
            PLZdataHandle = openTable(Program.m_MandantDir, "VerzPLZ_Ort", "pl_PlzOrt.dat", Program.m_CommonDir);

            // These handles are opened here, used by the raw-record readers below, and released
            // only in Clean. Apart from the postal table, each is opened with the client directory
            // alone.
            LLdataHandle = openTable(Program.m_MandantDir, "LinkedList", "pl_link0.dat");
            LCdataHandle = openTable(Program.m_MandantDir, "PersLohncode", "pl_lohncoderec2.dat");

            SALdataHandle = openTable(Program.m_MandantDir, "PersSalFeld", "pl_00014.dat");
            EAUSdataHandle = openTable(Program.m_MandantDir, "PersEinAusTritt", "pl_00013.dat");

            RESDdataHandle = openTable(Program.m_MandantDir, "PersDatFeld", "pl_00023.dat");
            JAHRdataHandle = openTable(Program.m_MandantDir, "Jahr1", "pl_J0001.dat");

            // The same QSTCodes2 file is also bound as a DataForm in reload; this raw handle is
            // the one UpdateQSTStatus rewrites records through.
            QSTdataHandle = openTable(Program.m_MandantDir, "QSTCodes2", "pl_qstcodes2.dat");

            LOAdataHandle = openTable(Program.m_MandantDir, "LoArtHaupt", "pl_L0000.dat");
            
            // Mandantendaten
            InitMandant();
            
            // Each resource is scaled to 25 by 25 pixels for the grid's icon cell. One instance
            // per level is shared by every row that DoSetStatusLevel writes to.
            info = new Bitmap(Properties.Resources.info, 25, 25);
            error = new Bitmap(Properties.Resources.Error, 25, 25);
            warn = new Bitmap(Properties.Resources.warn, 25, 25);
            ok = new Bitmap(Properties.Resources.ok, 25, 25);
            Stop = new Bitmap(Properties.Resources.Stop, 25, 25);
        } 
        #endregion

        /// <summary>
        /// Cleanup 
        /// </summary>
        public void Clean()
        {
            // Releases each handle that Init opened, in the order they were opened. The DataForms
            // and the bitmaps are left untouched.
            ctree.WL_ReleaseHandle(PLZdataHandle);

            ctree.WL_ReleaseHandle(LLdataHandle);
            ctree.WL_ReleaseHandle(LCdataHandle);

            ctree.WL_ReleaseHandle(SALdataHandle);
            ctree.WL_ReleaseHandle(EAUSdataHandle);

            ctree.WL_ReleaseHandle(RESDdataHandle);
            ctree.WL_ReleaseHandle(JAHRdataHandle);

            ctree.WL_ReleaseHandle(QSTdataHandle);
            ctree.WL_ReleaseHandle(LOAdataHandle);
        }





        #region Message

        #region   DoMessage
        /// <summary>
        /// Ausgabe aller ViewGen--> ELM  Texte
        /// </summary>
        /// <param name="SeverityNr"></param>
        /// <param name="part"></param>
        /// <param name="msg"></param>
        public void DoMessage(Severity SeverityNr, string part = "", string msg = "")
        {
            string sLevelTxt = "";

            // Cell 1 keeps the highest severity seen for the row. It changes only when the new
            // level is greater: a stored 1 and a warn (2) give 2, and a later info (1) leaves the
            // 2. Cell 1 must already hold text that parses as an integer.
            if ((int)SeverityNr > System.Convert.ToInt32(GR.Cells[1].Value.ToString().Trim()))
                GR.Cells[1].Value = System.Convert.ToInt32(SeverityNr).ToString();

            // Icon in Statuszeile darstellen
            DoSetStatusLevel((int)SeverityNr, ref sLevelTxt);

            // Text is appended only when part or msg is non-empty. A call with both empty still
            // raises the severity and sets the icon, but it adds no text and does not count.
            if ((!String.IsNullOrEmpty(part)) || (!String.IsNullOrEmpty(msg)))
            {
                // Messages in cell 9 are separated by a space and a newline, so two calls show as
                // "W: a \nE: b".
                if (GR.Cells[9].Value != null && GR.Cells[9].Value.ToString().Length > 0)
                {
                    GR.Cells[9].Value += " \n";
                }
                // The level prefix is followed directly by part and msg, with no separator of its
                // own between them.
                GR.Cells[9].Value += sLevelTxt + part + msg;
                // Counts only calls that appended text. Nothing in this class resets it, so it
                // keeps running across rows.
                MessageCount++;

            }
        }
        #endregion

        #region   DoMessage(int number, ...)

        /// <summary>
        /// Ausgabe Meldung in Listview / mit vorgegebenem Code
        /// </summary>
        /// <param name="number"></param>
        /// <param name="parameters"></param>
        public void DoMessage(int number, params string[] parameters)
        {
            // Unlike the Severity overload, the severity here comes from the message lookup
            // itself, as a string returned through status.
            string status = "";
            string sLevelTxt = "";
            // parameters are passed on unchanged to ELM_Glob.GetMessage together with the message
            // number.
            string MsgTxt = ELM_Glob.GetMessage(number, ref status, parameters);
            // status must be numeric text; it is parsed before anything else is done with it.
            int nr = Convert.ToInt32(status);
            // Convert.ToInt32 on the cell object reads a null cell as 0, so the first message of a
            // fresh row always sets the cell. The trimmed status string is stored, not a
            // re-formatted number.
            if (nr > System.Convert.ToInt32(GR.Cells[1].Value))
                GR.Cells[1].Value = status.Trim();

            // Icon in Statuszeile darstellen
            DoSetStatusLevel(nr, ref sLevelTxt);

            // Empty or null text from the lookup leaves cell 9 and MessageCount unchanged,
            // although the severity and the icon have already been updated.
            if (!String.IsNullOrEmpty(MsgTxt))
            {
                if (GR.Cells[9].Value != null && GR.Cells[9].Value.ToString().Length > 0)
                {
                    GR.Cells[9].Value += " \n";
                }
                GR.Cells[9].Value += sLevelTxt + MsgTxt;
                MessageCount++;
            }
        }

        #endregion

        #region    DoMessageExt
        /// <summary>
        /// Ausgabe Meldung in Listview / mit vorgegebem Code
        /// </summary>
        /// <param name="SeverityNr"></param>
        /// <param name="MsgTxt"></param>
        public void DoMessageExt(int SeverityNr, string MsgTxt)


        {
            // Same accumulation as the other overloads, for callers that already hold both the
            // severity number and the final text.
            string sLevelTxt = "";

            // A null cell counts as 0 here too, as in the int-number overload.
            if (SeverityNr > System.Convert.ToInt32(GR.Cells[1].Value))
                GR.Cells[1].Value = SeverityNr.ToString().Trim();

            // Icon in Statuszeile darstellen
            DoSetStatusLevel(SeverityNr, ref sLevelTxt);

            if (!String.IsNullOrEmpty(MsgTxt))
            {
                if (GR.Cells[9].Value != null && GR.Cells[9].Value.ToString().Length > 0)
                {
                    GR.Cells[9].Value += " \n";
                }
                GR.Cells[9].Value += sLevelTxt + MsgTxt;
                MessageCount++;
            }
        }
        #endregion

        #region   DoSetStatusLevel
        /// <summary>
        /// Turns a severity number into a one-letter text prefix and writes the matching icon into
        /// cell 0. The numbers follow the Severity enum: 0 ok, 1 info, 2 warn, 3 error, 4 stop.
        /// </summary>
        public void DoSetStatusLevel(int SeverityNr, ref string LevelTxt)
        {
            // Icon in Statuszeile darstellen
            switch (SeverityNr)
            {
                case 0:
                    LevelTxt = "-: ";
                    GR.Cells[0].Value = this.ok;
                    break;
                case 1:
                    LevelTxt = "I: ";
                    GR.Cells[0].Value = this.info;
                    break;
                case 2:
                    LevelTxt = "W: ";
                    GR.Cells[0].Value = this.warn;
                    break;
                case 3:
                    LevelTxt = "E: ";
                    GR.Cells[0].Value = this.error;
                    // Errors and stops clear the row's check box in cell 4. Nothing in this method
                    // sets it again, so a later lower message does not restore it; only
                    // DoSetCheckBoxELM does.
                    GR.Cells[4].Value = false;
                    break;
                case 4:
                    LevelTxt = "S: ";
                    GR.Cells[0].Value = this.Stop;
                    GR.Cells[4].Value = false;
                    break;
                // Any number outside 0 to 4 gets the error icon with a blank prefix, but unlike a
                // real error it leaves cell 4 as it is.
                default:
                    LevelTxt = " : ";
                    GR.Cells[0].Value = this.error;
                    break;
            } // switch        
        }
        #endregion

        #region   Verschiedene Altlasten
        /// <summary>
        /// Writes cell 4 directly. This is the same cell DoSetStatusLevel clears for levels 3 and
        /// 4.
        /// </summary>
        public void DoSetCheckBoxELM(bool Checked)
        {
            GR.Cells[4].Value = Checked;
        }

        /// <summary>
        /// Cell 8 receives the decimal itself rather than a formatted string, so any formatting is
        /// left to the grid column.
        /// </summary>
        public void DoSetCellSumme(decimal Summe)
        {
            GR.Cells[8].Value = Summe;
        }

        public void DoSetCell2Table(string Text)
        {
            GR.Cells[2].Value = Text;

        }
        /// <summary>
        /// CellNr is used as given. An index beyond the row's cell count throws from the
        /// DataGridView cell collection.
        /// </summary>
        public void DoSetCellTextValue(int CellNr, string Text)
        {
            GR.Cells[CellNr].Value = Text;
        }
        #endregion

        #region   GetMessage
        /// <summary>
        /// The severity that the lookup returns through status is thrown away; only the text comes
        /// back.
        /// </summary>
        public string GetMessage(int number, params string[] parameters)
        {
            string status = "";
            return ELM_Glob.GetMessage(number, ref status, parameters);
        }




        /// <summary>
        /// Get Message from lib or defined default
        /// </summary>
        /// <param name="number"></param>
        /// <param name="DefMsg"></param>
        /// <returns></returns>
        public string GetTextMsg(int number, string DefMsg)
        {
            // The lookup is made with no parameters. A status of "-1" means the message was not
            // found and DefMsg is returned; any other status returns the looked-up text as it is.
            string status = "";
            string MsgTxt = ELM_Glob.GetMessage(number, ref status, null);
            if (status != "-1")
                return MsgTxt;
            else
                return DefMsg;
        }

        #endregion
        #endregion

        #region  create Ctree Table
        /// <summary>
        /// Builds a FileDesc from the new table name, file name, record struct, variable-data kind
        /// and length, with an empty fourth argument. It then stores the descriptor in frm.m_fd and
        /// hands it to SetData with false. The lookup methods later filter the form's m_dt and rely
        /// on this binding having happened.
        /// </summary>
        public void InitCtreeTable(DataForm frm, string NewFileName, string FileName, Type StructType, FileDesc.EVariableRecType bIsVariable = FileDesc.EVariableRecType.None, int varlen = 8000)
        {
            FileDesc fd = new FileDesc(NewFileName, FileName, StructType, "", bIsVariable, varlen);
            frm.m_fd = fd;
            frm.SetData(fd, false);
        }
        #endregion  

        #region  getKantonAndEX   --->  matches the number into the enum resolver CantonAndeXType
        /// <summary>
        /// 1-based numbering in code order with EX placed at 7, between BS and FR. 0, negative
        /// numbers and anything above 27 also return EX, so EX doubles as the result for unknown
        /// input.
        /// </summary>
        public CantonAndEXType getKantonAndEx(int nummer)
        {
            switch (nummer)
            {
                case 1:
                    return CantonAndEXType.AG;
                case 2:
                    return CantonAndEXType.AI;
                case 3:
                    return CantonAndEXType.AR;
                case 4:
                    return CantonAndEXType.BE;
                case 5:
                    return CantonAndEXType.BL;
                case 6:
                    return CantonAndEXType.BS;
                case 7:
                    return CantonAndEXType.EX;
                case 8:
                    return CantonAndEXType.FR;
                case 9:
                    return CantonAndEXType.GE;
                case 10:
                    return CantonAndEXType.GL;
                case 11:
                    return CantonAndEXType.GR;
                case 12:
                    return CantonAndEXType.JU;
                case 13:
                    return CantonAndEXType.LU;
                case 14:
                    return CantonAndEXType.NE;
                case 15:
                    return CantonAndEXType.NW;
                case 16:
                    return CantonAndEXType.OW;
                case 17:
                    return CantonAndEXType.SG;
                case 18:
                    return CantonAndEXType.SH;
                case 19:
                    return CantonAndEXType.SO;
                case 20:
                    return CantonAndEXType.SZ;
                case 21:
                    return CantonAndEXType.TG;
                case 22:
                    return CantonAndEXType.TI;
                case 23:
                    return CantonAndEXType.UR;
                case 24:
                    return CantonAndEXType.VD;
                case 25:
                    return CantonAndEXType.VS;
                case 26:
                    return CantonAndEXType.ZG;
                case 27:
                    return CantonAndEXType.ZH;
                default:
                    return CantonAndEXType.EX;
            }

        }
        #endregion

        #region  getKantonAndEX --> string to CantonAndEx
        /// <summary>
        /// Matching is exact and case-sensitive, so "zh" is not found. "EX", "FL", any unknown code
        /// and null all return EX.
        /// </summary>
        public CantonAndEXType getKantonAndEx(string kt)
        {
            switch (kt)
            {

                case "AG":
                    return CantonAndEXType.AG;
                case "AI":
                    return CantonAndEXType.AI;
                case "AR":
                    return CantonAndEXType.AR;
                case "BE":
                    return CantonAndEXType.BE;
                case "BL":
                    return CantonAndEXType.BL;
                case "BS":
                    return CantonAndEXType.BS;
                case "EX":
                    return CantonAndEXType.EX;
                case "FL":
                    return CantonAndEXType.EX;
                case "FR":
                    return CantonAndEXType.FR;
                case "GE":
                    return CantonAndEXType.GE;
                case "GL":
                    return CantonAndEXType.GL;
                case "GR":
                    return CantonAndEXType.GR;
                case "JU":
                    return CantonAndEXType.JU;
                case "LU":
                    return CantonAndEXType.LU;
                case "NE":
                    return CantonAndEXType.NE;
                case "NW":
                    return CantonAndEXType.NW;
                case "OW":
                    return CantonAndEXType.OW;
                case "SG":
                    return CantonAndEXType.SG;
                case "SH":
                    return CantonAndEXType.SH;
                case "SO":
                    return CantonAndEXType.SO;
                case "SZ":
                    return CantonAndEXType.SZ;
                case "TG":
                    return CantonAndEXType.TG;
                case "TI":
                    return CantonAndEXType.TI;
                case "UR":
                    return CantonAndEXType.UR;
                case "VD":
                    return CantonAndEXType.VD;
                case "VS":
                    return CantonAndEXType.VS;
                case "ZG":
                    return CantonAndEXType.ZG;
                case "ZH":
                    return CantonAndEXType.ZH;
                default:
                    return CantonAndEXType.EX;
            }

        }
        #endregion

        #region  getKantonAddresstype --> string to AddressType
        /// <summary>
        /// This address variant has no EX case. Unknown codes, including "EX" and "FL", fall back
        /// to ZH, so a caller cannot tell an unknown code from a real ZH.
        /// </summary>
        public CantonAddressType getKanton(string kt)
        {
            switch (kt)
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
                    return CantonAddressType.ZH;
            }
        }
        #endregion

        #region  getKantonAndex --> int to Cantonandextype
        /// <summary>
        /// 0-based numbering with no EX slot, so it is shifted against getKantonAndEx(int): 5 gives
        /// BS here but BL there. Numbers outside 0 to 25 give EX.
        /// </summary>
        public CantonAndEXType getKanton(int nummer)
        {
            switch (nummer)
            {
                case 0:
                    return CantonAndEXType.AG;
                case 1:
                    return CantonAndEXType.AI;
                case 2:
                    return CantonAndEXType.AR;
                case 3:
                    return CantonAndEXType.BE;
                case 4:
                    return CantonAndEXType.BL;
                case 5:
                    return CantonAndEXType.BS;
                case 6:
                    return CantonAndEXType.FR;
                case 7:
                    return CantonAndEXType.GE;
                case 8:
                    return CantonAndEXType.GL;
                case 9:
                    return CantonAndEXType.GR;
                case 10:
                    return CantonAndEXType.JU;
                case 11:
                    return CantonAndEXType.LU;
                case 12:
                    return CantonAndEXType.NE;
                case 13:
                    return CantonAndEXType.NW;
                case 14:
                    return CantonAndEXType.OW;
                case 15:
                    return CantonAndEXType.SG;
                case 16:
                    return CantonAndEXType.SH;
                case 17:
                    return CantonAndEXType.SO;
                case 18:
                    return CantonAndEXType.SZ;
                case 19:
                    return CantonAndEXType.TG;
                case 20:
                    return CantonAndEXType.TI;
                case 21:
                    return CantonAndEXType.UR;
                case 22:
                    return CantonAndEXType.VD;
                case 23:
                    return CantonAndEXType.VS;
                case 24:
                    return CantonAndEXType.ZG;
                case 25:
                    return CantonAndEXType.ZH;

                default:
                    return CantonAndEXType.EX;
            }
        }
        #endregion

        #region  getKantonstring
        /// <summary>
        /// 0-based list that GetNummerFromKanton_VersStamm inverts exactly. "FL" sits at 6 and "SZ"
        /// at 10, between GL and GR, so the order is not alphabetical. Numbers outside 0 to 26 give
        /// "EX", for which the inverse returns -1.
        /// </summary>
        public string GetTextKanton_VersStamm(int nummer)
        {
            switch (nummer)
            {
                case 0:
                    return "AG";
                case 1:
                    return "AI";
                case 2:
                    return "AR";
                case 3:
                    return "BE";
                case 4:
                    return "BL";
                case 5:
                    return "BS";
                case 6:
                    return "FL";
                case 7:
                    return "FR";
                case 8:
                    return "GE";
                case 9:
                    return "GL";

                case 11:
                    return "GR";
                case 12:
                    return "JU";
                case 13:
                    return "LU";
                case 14:
                    return "NE";
                case 15:
                    return "NW";
                case 16:
                    return "OW";
                case 17:
                    return "SG";
                case 18:
                    return "SH";
                case 19:
                    return "SO";
                case 10:
                    return "SZ";

                case 20:
                    return "TG";
                case 21:
                    return "TI";
                case 22:
                    return "UR";
                case 23:
                    return "VD";
                case 24:
                    return "VS";
                case 25:
                    return "ZG";
                case 26:
                    return "ZH";

                default:
                    return "EX";
            }
        }
        #endregion

        // Applications
        public string Registry = "SOFTWARE\\Belvara Software\\Lohnbuchhaltung\\";
        public const string RegistryPath = "SOFTWARE\\Belvara Software\\Lohnbuchhaltung\\";

        // from XML Data
        public SalaryDeclaration SD = new SalaryDeclaration();
        public Workplace WP = new Workplace();

        // List DeclareSalary 
        public DeclareSalaryRequest _SalaryRequest = null;
        /// <summary>
        /// Both request fields start as null and are not assigned anywhere in this class.
        /// </summary>
        public SynchronizeContractRequest _ContractRequest = null;   // class for reading the declare contract request xml into classes 

        // Data 
        public DataGridViewRow GR;

        public Parameter PR;
        public Verwalten VW;

        public int MessageCount;            // message count
        public ELM_Global ELM_Glob;         // global variables     

        public string ActPersNum;
        public string ActPersNamVorname;
        public int ActPersKey;

        public int m_MonatEMA;

        public const int Versicherung_AHV = 1;
        public const int Versicherung_UVG = 2;
        public const int Versicherung_UVGZ = 3;
        public const int Versicherung_KTG = 4;
        public const int Versicherung_BVG = 5;
        public const int Versicherung_FAK = 6;


        /// <summary>
        /// Holds the client record read by InitMandant. The default value lasts only until Init has
        /// run.
        /// </summary>
        public CTStruct.MANDANTRECSTRU m_Mandant = new CTStruct.MANDANTRECSTRU();
        /// <summary>
        /// Set from buchhaltungs_jahr in InitMandant. InitPeriodesInfos and its period checks build
        /// every date in this year, so it must be at least 1 by then, because DateTime.DaysInMonth
        /// rejects year 0.
        /// </summary>
        public int m_ActualJear = 0;
        /// <summary>
        /// 1-based month. InitMandant replaces it with the month of the last booking when one is
        /// recorded; otherwise it stays 1.
        /// </summary>
        public int m_ActualMonth = 1;
        public int m_QstSelectedMonth = 1;

        /// <summary>
        /// Monat, in welchen verbucht wurde
        /// </summary>
        public int m_VerbuchteMonate = 1;

        public bool m_DoAHV = false;
        public bool m_DoAHV_EMA = false;

        public DateTime m_BvgGeneralValidAsOf  = DateTime.MinValue;

        public bool m_DoBVG = false;
        public bool m_DoBVG_EMA = false;
        public bool m_DoUVG = false;
        public bool m_DoKTG = false;
        public bool m_DoTax = false;
        public bool m_DoFAK = false;
        public bool m_DoUVGZ = false;
        public bool m_DoStatistik = false;
        public bool m_DoQST = false;
        public string[] m_SelQstKanton = null;

        /// <summary>
        /// Stop System 
        /// </summary>
        public bool m_DoStop = false;                   

        public string m_ErsatzmeldungID = "";


        // Firma
        public DataForm frm_Firma = new DataForm();
        /// <summary>
        /// Every form gets its descriptor in reload. Until then its m_fd is unset and the lookups
        /// that filter it should not run.
        /// </summary>
        public DataForm frm_FirmaTexte = new DataForm();
        public DataForm frm_FirmaAdresse = new DataForm();

        // Arbeitsplakz
        public DataForm frm_Arbeitsplatz = new DataForm();
        public DataForm frm_PersAPL = new DataForm();

        // Person
        public DataForm frm_Person = new DataForm();
        public DataForm frm_Laender = new DataForm();

        public DataForm frm_PersZus = new DataForm();

        public DataForm frm_Partner = new DataForm();
        public DataForm frm_Bewilligung = new DataForm();

        public DataForm frm_Adr = new DataForm();

        public DataForm frm_QSTCodes = new DataForm();
        public DataForm frm_Kinder = new DataForm();

        public DataForm frm_Vers2 = new DataForm();
        public DataForm frm_Versicherer = new DataForm();
        public DataForm frm_Vl2vr2 = new DataForm();

        public DataForm frm_gueltigkeitRec2 = new DataForm();
        public DataForm frm_FirmaKonstanten = new DataForm();

        public nint PLZdataHandle = System.IntPtr.Zero;

        /// <summary>
        /// Each handle starts at zero and is assigned in Init. The raw readers pass these handles
        /// straight to ctree without checking them.
        /// </summary>
        public nint LLdataHandle = System.IntPtr.Zero;
        public nint LCdataHandle = System.IntPtr.Zero;

        public nint SALdataHandle = System.IntPtr.Zero;
        public nint EAUSdataHandle = System.IntPtr.Zero;

        public nint RESDdataHandle = System.IntPtr.Zero;
        public nint JAHRdataHandle = System.IntPtr.Zero;

        public nint QSTdataHandle = System.IntPtr.Zero;
        public nint LOAdataHandle = System.IntPtr.Zero;

        /// <summary>
        /// Created in Init and placed into GR cell 0 by DoSetStatusLevel. The same image object is
        /// shared by every row.
        /// </summary>
        public Image info;              // Information
        public Image error;             // Error
        public Image warn;              // Warning
        public Image ok;                // OK
        public Image Stop;              // Stop

        #region enum Severity
        /// <summary>
        /// The integer values must stay in this order. DoMessage compares them numerically against
        /// cell 1 to keep the highest level, and DoSetStatusLevel switches on the same numbers.
        /// </summary>
        public enum Severity : int
        {
            ok = 0,
            info = 1,
            warn = 2,
            error = 3,
            Stop = 4,
        }
        #endregion

        #region class Verbuchung
        /// <summary>
        /// Twelve monthly amounts, with index 0 for the first month. JahrGet fills them, Summe and
        /// SummeD add an inclusive range of indices, and the JahrSumme and JahrClear helpers work
        /// on the same array with 1-based months.
        /// </summary>
        public class Verbuchung
        {
            /// <summary>
            /// Berechnet die Summe von beliebigen Monaten
            /// </summary>
            /// <param name="VonMonat">Beginn der Summierung</param>
            /// <param name="BisMonat">Ende der Summierung (incl)</param>
            /// <returns>Summierung von Monat VonMonat bis BismMonat</returns>
            public decimal Summe(int VonMonat = 0, int BisMonat = 11)
            {
                double tmp = 0.0;
                // Both bounds are 0-based and inclusive, so Summe(0, 11) covers the whole year. A
                // bound outside 0 to 11 throws IndexOutOfRangeException, and a start greater than
                // the end gives 0.
                for (int i = VonMonat; i <= BisMonat; i++)
                {
                    tmp += betrag[i];
                }
                // The double total is formatted to two decimals with the invariant culture and
                // parsed back, which rounds it to cents. For example, 0.1 + 0.2 sums to
                // 0.30000000000000004 and is returned as 0.30.
                return Convert.ToDecimal(tmp.ToString("0.00", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }
            /// <summary>
            /// Same loop without the rounding, for callers that go on calculating in double.
            /// </summary>
            public double SummeD(int VonMonat = 0, int BisMonat = 11)
            {
                double tmp = 0.0;
                for (int i = VonMonat; i <= BisMonat; i++)
                {
                    tmp += betrag[i];
                }
                return tmp;
            }
            /// <summary>
            /// Created with twelve entries and never resized by any method here.
            /// </summary>
            public double[] betrag = new double[12];
        }
        #endregion

        #region class LcPeriodType

        /// <summary>
        /// One Lohncode period within the current year. It holds von and bis dates, their 1-based
        /// months, a summed amount and an Id. InitPeriodesInfos sets Id to -1 for periods taken
        /// from the validity table or from uncovered months, and to the dictionary key for periods
        /// derived from booked months.
        /// </summary>
        public struct LcPeriodType
        {
            public DateTime von;
            public DateTime bis;
            public decimal Summe;
            public int MonatVon;
            public int MonatBis;
            public int Id;
        }
        #endregion

        #region GetAllLohncodePeriode // Liest alle Lohncodeperioden von Pers ein
        /// <summary>
        /// Filters the validity table by person key and Lohncode number, sorted ascending by von.
        /// DataTable.Select returns an array, possibly empty, so results is never null afterwards;
        /// the return value is its length.
        /// </summary>
        public int getAllLohncodePeriode(ref DataRow[] results, string pkey, int Typ)
        {
            // Both columns are compared as quoted text. pkey "17" with Typ 3 gives the filter key
            // ='17' and lc='3'.
            string myfilter = "key ='" + pkey + "' and lc='" + Typ.ToString() + "'";
            results = frm_gueltigkeitRec2.m_dt.Select(myfilter, "von");
            if (results != null && results.Length > 0)
                return results.Length;

            return 0;
        }
        #endregion

        #region GetAlleVersicherungId // Liest die AHV, UVG, BVG, KTG  Daten ein
        /// <summary>
        /// Takes every row of the insurance table in the table's current order and returns how many
        /// there are.
        /// </summary>
        public int getAlleVersicherungId(ref DataRow[] results)
        {
            results = frm_Vers2.m_dt.Select();
            return results.Length;
        }
        #endregion

        #region GetVersStammUvgzKtgBvg
        /// <summary>
        /// Same pattern for the Vl2vr2 table: all rows are returned through results, with their
        /// count.
        /// </summary>
        public int getVersStammUvgzKtgBvg (ref DataRow[] results)
        {
            results = frm_Vl2vr2.m_dt.Select();
            return results.Length;
        }
        #endregion

        #region GetAlleVersIdUvgzKtgBvg
        /// <summary>
        /// Same pattern for the Versicherer table.
        /// </summary>
        public int getAlleVersIdUvgzKtgBvg(ref DataRow[] results)
        {
            results = frm_Versicherer.m_dt.Select();
            return results.Length;

        }
        #endregion

        #region GetFAKVerband
        public int getFAKVerband()
        {
            DataRow[] fr = frm_Firma.m_dt.Select();
            if (fr == null) return 0;

            // k_FAKVerband is read from the first company row and parsed as an integer.
            return Convert.ToInt32(fr[0]["k_FAKVerband"].ToString());


        }
        #endregion

        #region GetFirmaAdresse
        /// <summary>
        /// Two-step lookup. The company record's k_namestrasse value is the key of a row in the
        /// company address table, and that row's variable-length text is returned. "unknown" is
        /// returned when no address row matches.
        /// </summary>
        public string getFirmaAdresse()
        {
            DataRow[] results = frm_Firma.m_dt.Select();
            string nameStrasse = results[0]["k_namestrasse"].ToString();
            string myfilter = "key ='" + nameStrasse + "'";
            results = null;
            results = frm_FirmaAdresse.m_dt.Select(myfilter);
            if (results != null && results.Length > 0)
            {
                var Temp = results[0];
                return Temp["_Variable Data_"].ToString();
            }
            return "unknown";
        }
        #endregion

        #region GetDatefromInt
        /// <summary>
        /// Converts a yyyymmdd number given as text into a date. A day part of 00 stands for the
        /// last day of the previous month: yyyy0300 becomes the 1st of month 03 minus one day,
        /// which is the last day of month 02, in a leap year or not. "0" returns DateTime.MinValue.
        /// </summary>
        public DateTime getDatefromInt(string sDate)
        {
            if (sDate == "0") return DateTime.MinValue;
            string sDate1;
            // Only the two day digits decide the branch; the year and month parts are taken by
            // position, so the text must have at least eight characters.
            if (Convert.ToInt16(sDate.Substring(6, 2)) > 0)
            {
                sDate1 = sDate.Substring(0, 4) + "-" + sDate.Substring(4, 2) + "-" + sDate.Substring(6, 2);
                return DateTime.Parse(sDate1);
            }
            string sDate2 = sDate.Substring(0, 4) + "-" + sDate.Substring(4, 2) + "-01";
            DateTime date1 = DateTime.Parse(sDate2);
            date1 = date1.AddDays(-1);
            return date1;
        }
        #endregion

        #region getFirstDayOfNextMonthfromInt
        /// <summary>
        /// Ignores the day digits and returns the first day of the month after the given yyyymm.
        /// Month 12 of year Y becomes month 01 of Y+1; any other month just adds one.
        /// </summary>
        public DateTime getFirstDayOfNextMonthfromInt(string sDate)
        {
            if (sDate == "0") return DateTime.MinValue;
            int year = Convert.ToInt32(sDate.Substring(0, 4));
            int month = Convert.ToInt32(sDate.Substring(4, 2));
            if (month == 12)
            {
                year++;
                month = 1;

            }
            else
                month++;

            string sDate2 = year.ToString("0000") + "-" + month.ToString("00") + "-01";
            return DateTime.Parse(sDate2);

        }


        #endregion

        #region getLand
        /// <summary>
        /// Looks up the country row by its nat_key and returns the code column. When no row
        /// matches, including for an empty key, "11" is returned.
        /// </summary>
        public string getLand(string sISOCode)
        {
            string myfilter = "nat_key ='" + sISOCode + "'";
            DataRow[] results1 = frm_Laender.m_dt.Select(myfilter);
            if (results1 != null && results1.Length > 0)
            {
                var Temp = results1[0];
                return Temp["code"].ToString();
            }
            return "11"; //CH wenn nichts angegeben wurde
        }
        #endregion

        #region GetLandName
        /// <summary>
        /// The reverse direction of getLand: takes a code and returns its Text. Without a match the
        /// input itself is returned, so the caller always gets something printable.
        /// </summary>
        public string GetLandName(string kurzBez)
        {
            string seekey = "code ='" + kurzBez + "'";
            DataRow[] results1 = frm_Laender.m_dt.Select(seekey);
            if (results1 != null && results1.Length > 0)
            {
                var Temp = results1[0];
                return Temp["Text"].ToString();
            }
            return kurzBez;

        }
        #endregion

        #region getAddress
        /// <summary>
        /// The numeric key is compared as text against the address table. The raw variable data is
        /// returned, or "" when absent; unlike getFirmaTexte, NUL characters are left in.
        /// </summary>
        public string getAddress(int key)
        {
            string myfilter = "key ='" + key.ToString() + "'";
            DataRow[] results1 = frm_Adr.m_dt.Select(myfilter);
            if (results1 != null && results1.Length > 0)
            {
                var Temp = results1[0];
                return Temp["_Variable Data_"].ToString();
            }
            return "";
        }
        #endregion

        #region GetFirmaTexte
        /// <summary>
        /// Returns "unknown" rather than "" when the key has no row, which is the same fallback
        /// getFirmaAdresse uses.
        /// </summary>
        public string getFirmaTexte(string sKey)
        {
            string result = "";
            string myfilter = "key ='" + sKey + "'";
            DataRow[] results1 = frm_FirmaTexte.m_dt.Select(myfilter);
            if (results1 != null && results1.Length > 0)
            {
                var Temp = results1[0];
                result = Temp["_Variable Data_"].ToString();
                // NUL characters inside the variable data are removed, so the result holds only
                // the visible text.
                result = result.Replace("\0", "");
                return result;
            }
            return "unknown";
        }
        #endregion

        #region GetFirmaKonstantne
        /// <summary>
        /// Fetch a company constant from the file FirmaKonstanten.
        /// </summary>
        /// <param name="sKey">Key (1 = Lohnart 900, 2 = Lohnart 901 usw)</param>
        /// <param name="index">-1 to 8</param>
        /// <returns></returns>
        public Double getFirmaKonstante(string sKey, int index)
        {
            // The value column is chosen by position, 5 + index: index -1 reads column 4 and index
            // 8 reads column 13, the range stated in the summary. When no row matches, 0.0 is
            // returned.
            string myfilter = "key ='" + sKey + "'";
            DataRow[] results1 = frm_FirmaKonstanten.m_dt.Select(myfilter);
            if (results1 != null && results1.Length > 0)
            {
                var Temp = results1[0];
                return Convert.ToDouble(Temp[5 + index].ToString());
            }
            return 0.0;
        }
        #endregion

        #region GetVers2
        /// <summary>
        /// Returns the first row whose key matches, or null when there is none, so callers must
        /// check the result before indexing it.
        /// </summary>
        public DataRow get_Vers2(int key)
        {
            string myfilter = "key ='" + key.ToString() + "'";
            DataRow[] results1 = frm_Vers2.m_dt.Select(myfilter);
            if (results1 != null && results1.Length > 0)
            {
                return results1[0];
            }
            return null;
        }

        #endregion

        #region  getLL
        /// <summary>
        /// Reads one linked-list record by key through index 1 of LLdataHandle. The key is written
        /// into the first four bytes of an 8-byte buffer. Both unmanaged buffers are freed on
        /// either path, and true is returned only when WL_GetRecord reports 0.
        /// </summary>
        public bool getLL(int key, ref CTStruct.tagLINKEDLISTRECSTRU LL)
        {
            Type temp1 = typeof(CTStruct.tagLINKEDLISTRECSTRU);
            int templ = Marshal.SizeOf(temp1);
            nint PTemp = IntPtr.Zero;
            nint buffer = IntPtr.Zero;
            PTemp = Marshal.AllocCoTaskMem(templ);
            buffer = Marshal.AllocCoTaskMem(8);
            Marshal.WriteInt32(buffer, 0, key);
            // A result of 0 means the record was found. Every ctree lookup in this class tests for
            // that value.
            if (ctree.WL_GetRecord(LLdataHandle, 1, buffer, PTemp) == 0)
            {
                LL = (CTStruct.tagLINKEDLISTRECSTRU)Marshal.PtrToStructure(PTemp, temp1);
                Marshal.FreeCoTaskMem(PTemp);
                Marshal.FreeCoTaskMem(buffer);
                return true;
            }
            else
            {
                LL = (CTStruct.tagLINKEDLISTRECSTRU)Marshal.PtrToStructure(PTemp, temp1);
                Marshal.FreeCoTaskMem(buffer);
                Marshal.FreeCoTaskMem(PTemp);
                return false;
            }


        }
        #endregion

        #region     getLohncode
        /// <summary>
        /// Lohncode values are stored 20 per record. The loop starts at the person's l_lohncode key
        /// and follows next_key once for each started block. For number 45, it reads three links
        /// (45, 25, 5, then -15), and the +20 leaves offset 5 in the third block, since 45 = 2*20 +
        /// 5.
        /// </summary>
        public bool getLohnCode(int row, int number, ref long value)
        {
            // The person's id becomes the second half of the Lohncode key, and l_lohncode is the
            // head of that person's chain.
            int key = Convert.ToInt32(frm_Person.m_dt.Rows[row]["id"].ToString());
            int akey = Convert.ToInt32(frm_Person.m_dt.Rows[row]["l_lohncode"].ToString());
            CTStruct.tagLINKEDLISTRECSTRU LL = new CTStruct.tagLINKEDLISTRECSTRU();
            while (number >= 0)
            {
                // If any link in the chain is missing, the whole lookup fails and value is left
                // unchanged.
                if (!getLL(akey, ref LL))
                    return false;
                number -= 20;
                akey = LL.next_key;
            }
            number += 20;
            Type type = typeof(CTStruct.LOHNCODERECSTRU2);
            int rwidth = Marshal.SizeOf(type);
            CTStruct.LOHNCODERECSTRU2 LC = new CTStruct.LOHNCODERECSTRU2();
            nint resPtr = IntPtr.Zero;
            nint buffer = IntPtr.Zero;
            resPtr = Marshal.AllocCoTaskMem(rwidth);
            buffer = Marshal.AllocCoTaskMem(8);
            // The Lohncode key is the target_key of the reached link followed by the person id,
            // four bytes each.
            Marshal.WriteInt32(buffer, 0, LL.target_key);
            Marshal.WriteInt32(buffer, 4, key);
            if (ctree.WL_GetRecord(LCdataHandle, 1, buffer, resPtr) == 0)
            {
                LC = (CTStruct.LOHNCODERECSTRU2)Marshal.PtrToStructure(resPtr, type);
                // swert is indexed by the offset from 0 to 19 that remains after the walk.
                value = LC.swert[number];
                Marshal.FreeCoTaskMem(resPtr);
                Marshal.FreeCoTaskMem(buffer);
                return true;
            }
            Marshal.FreeCoTaskMem(buffer);
            Marshal.FreeCoTaskMem(resPtr);
            return false;
        }
        #endregion

        #region        getReswert
        /// <summary>
        /// Same 20-per-block walk as getLohnCode, but the chain starts at the given key, and the
        /// second half of the record key is written as 0 instead of a person id.
        /// </summary>
        public bool getResWertDate(int ReswertDateKey, int number, ref long value)
        {
            int key = ReswertDateKey; // ID ist hier unwichtig
            CTStruct.tagLINKEDLISTRECSTRU LL = new CTStruct.tagLINKEDLISTRECSTRU();
            while (number >= 0)
            {
                if (!getLL(key, ref LL))
                    return false;
                number -= 20;
                key = LL.next_key;
            }
            number += 20;

            Type type = typeof(CTStruct.tagMINRECSTRUL);
            int rwidth = Marshal.SizeOf(type);
            CTStruct.tagMINRECSTRUL MINREC = new CTStruct.tagMINRECSTRUL();
            nint resPtr = IntPtr.Zero;
            nint resPtr1 = IntPtr.Zero;
            resPtr = Marshal.AllocCoTaskMem(rwidth);
            resPtr1 = Marshal.AllocCoTaskMem(8);
            Marshal.WriteInt32(resPtr1, 0, LL.target_key);
            Marshal.WriteInt32(resPtr1, 4, 0);

            if (ctree.WL_GetRecord(RESDdataHandle, 1, resPtr1, resPtr) == 0)
            {
                MINREC = (CTStruct.tagMINRECSTRUL)Marshal.PtrToStructure(resPtr, type);
                // lWert is read at the offset within the last block reached.
                value = MINREC.lWert[number];
                Marshal.FreeCoTaskMem(resPtr);
                Marshal.FreeCoTaskMem(resPtr1);
                return true;
            }
            Marshal.FreeCoTaskMem(resPtr1);
            Marshal.FreeCoTaskMem(resPtr);
            return false;
        }
        #endregion

        #region getSAL-Code
        /// <summary>
        /// Same 20-per-block walk, starting at LLindex. The salary record is read with the
        /// target_key of the last link and 0 as the second key half.
        /// </summary>
        public bool getSALCode(int row, int number, ref double value, int LLindex)
        {
            int key = LLindex;
            CTStruct.tagLINKEDLISTRECSTRU LL = new CTStruct.tagLINKEDLISTRECSTRU();
            while (number >= 0)
            {
                if (!getLL(key, ref LL))
                    return false;
                number -= 20;
                key = LL.next_key;
            }
            number += 20;

            Type type = typeof(CTStruct.tagSALAERRECSTRU);
            int rwidth = Marshal.SizeOf(type);
            CTStruct.tagSALAERRECSTRU SALREC = new CTStruct.tagSALAERRECSTRU();
            nint resPtr = IntPtr.Zero;
            nint resPtr1 = IntPtr.Zero;
            // The read buffer is allocated 80 bytes larger than the struct.
            resPtr = Marshal.AllocCoTaskMem(rwidth + 80);
            resPtr1 = Marshal.AllocCoTaskMem(8);
            Marshal.WriteInt32(resPtr1, 0, LL.target_key);
            Marshal.WriteInt32(resPtr1, 4, 0);



            if (ctree.WL_GetRecord(SALdataHandle, 1, resPtr1, resPtr) == 0)
            {
                // Every EncryptionAttribute on the record struct names a byte range. Each range is
                // decrypted in place in the unmanaged buffer before marshalling, so dWert holds
                // the decrypted bytes. A struct with no such attribute is copied exactly as it was
                // read.
                object[] attrs = type.GetCustomAttributes(typeof(EncryptionAttribute), true);
                if (attrs != null && attrs.Length > 0)
                {
                    foreach (EncryptionAttribute attr in attrs)
                    {
                        ctree.WL_DecryptBuffer(resPtr, attr.BytePosFrom, attr.BytePosTo);
                    }
                }

                SALREC = (CTStruct.tagSALAERRECSTRU)Marshal.PtrToStructure(resPtr, type);
                // dWert is indexed by the same 0 to 19 offset as in the other chain readers.
                value = SALREC.dWert[number];
                Marshal.FreeCoTaskMem(resPtr);
                Marshal.FreeCoTaskMem(resPtr1);
                return true;
            }
            Marshal.FreeCoTaskMem(resPtr1);
            Marshal.FreeCoTaskMem(resPtr);
            return false;
        }
        #endregion

        #region Init Mandant
        /// <summary>
        /// Reads the client record for Program.m_MandantDir into m_Mandant and takes the accounting
        /// year from it. The value returned is the result of WL_GetMandant.
        /// </summary>
        public bool InitMandant()
        {
            nint resPtr;
            resPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf<CTStruct.MANDANTRECSTRU>(m_Mandant));
            bool Ergebnis = ctree.WL_GetMandant(Program.m_MandantDir, resPtr);
            m_Mandant = (CTStruct.MANDANTRECSTRU)Marshal.PtrToStructure(resPtr, typeof(CTStruct.MANDANTRECSTRU));
            m_ActualJear = m_Mandant.buchhaltungs_jahr;

            // jahr_letztermonat_verbuch_am holds its month in the 5th and 6th digits, as in
            // yyyymmdd: yyyy07dd gives 7, which becomes both m_ActualMonth and m_VerbuchteMonate.
            // A value of 0 leaves both at their defaults.
            string sVerb = m_Mandant.jahr_letztermonat_verbuch_am.ToString();
            if (!sVerb.Equals("0"))
                m_ActualMonth = m_VerbuchteMonate = System.Convert.ToInt32(sVerb.Substring(4, 2));

            return Ergebnis;
        }
        #endregion

        #region    getGNr
        /// <summary>
        /// Looks up plz through index 2 of the postal handle with WL_GetGTERecord and returns the
        /// record's Gemeindenummer. The record is marshalled into rec as well.
        /// </summary>
        public bool getGNr(string plz, ref short gemeindenr, ref CTStruct.PLZORTRECSTRU rec)
        {
            Type typ = typeof(CTStruct.PLZORTRECSTRU);
            int totalSize1 = Marshal.SizeOf(typ);
            nint Pint2 = IntPtr.Zero;
            Pint2 = Marshal.AllocCoTaskMem(totalSize1 + 80);
            if (ctree.WL_GetGTERecord(PLZdataHandle, 2, plz, Pint2) == 0)
            {
                int vrecsize;
                // The postal record has variable length. Its length is asked for and the whole
                // record is re-read into the same buffer, which has room for the struct plus 80
                // bytes.
                vrecsize = ctree.WL_VRecordLength(PLZdataHandle);
                ctree.WL_ReReadVRecord(PLZdataHandle, Pint2, vrecsize);
                rec = (CTStruct.PLZORTRECSTRU)Marshal.PtrToStructure(Pint2, typ);

                gemeindenr = rec.Gemeindenummer;
                Marshal.FreeCoTaskMem(Pint2);
                return true;
            }
            Marshal.FreeCoTaskMem(Pint2);
            return false;
        }
        #endregion

        #region   getOrt
        /// <summary>
        /// Same lookup as getGNr, but it returns the place name, which is stored after the fixed
        /// part of the record.
        /// </summary>
        public bool getOrt(string plz, ref string ort, ref CTStruct.PLZORTRECSTRU rec)
        {
            Type typ = typeof(CTStruct.PLZORTRECSTRU);
            int totalSize1 = Marshal.SizeOf(typ);
           nint Pint2 = IntPtr.Zero;
            Pint2 = Marshal.AllocCoTaskMem(totalSize1 + 80);
            if (ctree.WL_GetGTERecord(PLZdataHandle, 2, plz, Pint2) == 0)
            {
                int vrecsize;
                vrecsize = ctree.WL_VRecordLength(PLZdataHandle);
                ctree.WL_ReReadVRecord(PLZdataHandle, Pint2, vrecsize);
                rec = (CTStruct.PLZORTRECSTRU)Marshal.PtrToStructure(Pint2, typ);
                Int64 strPoint = (Int64)Pint2;
                // The name starts totalSize1 bytes into the buffer and runs vrecsize - totalSize1
                // - 1 bytes, leaving out the final byte. A 40-byte struct in a 52-byte record
                // gives 11 characters.
                ort = Marshal.PtrToStringAnsi(new IntPtr(strPoint + totalSize1), vrecsize - totalSize1 - 1);
                Marshal.FreeCoTaskMem(Pint2);
                return true;
            }
            Marshal.FreeCoTaskMem(Pint2);
            return false;
        }
        #endregion

        #region   GetEinAustritt
        /// <summary>
        /// Walks the person's l_einaustritt chain Id+1 links deep, or to its end if the chain is
        /// shorter, then reads the entry and exit record that the reached link points to. Id 0
        /// stops at the first link; Id 2 stops at the third.
        /// </summary>
        public bool GetEinAustrittOfId(int row, ref DateTime Eintritt, ref DateTime Austritt, int Id)
        {
            int Einaustritt_key = Id + 1;

            int key = System.Convert.ToInt32(frm_Person.m_dt.Rows[row]["l_einaustritt"].ToString());
            CTStruct.tagLINKEDLISTRECSTRU LL = new CTStruct.tagLINKEDLISTRECSTRU();
            do
            {
                if (!getLL(key, ref LL))
                    return false;
                key = LL.next_key;
                Einaustritt_key--;
                if (Einaustritt_key == 0)
                    break;
            } while (key != 0);
            Type type = typeof(CTStruct.EINAUSTRITTRECSTRU);
            int rwidth = Marshal.SizeOf(type);
            CTStruct.EINAUSTRITTRECSTRU EAST = new CTStruct.EINAUSTRITTRECSTRU();
            nint resPtr = IntPtr.Zero;
            nint buffer = IntPtr.Zero;
            resPtr = Marshal.AllocCoTaskMem(rwidth);
            buffer = Marshal.AllocCoTaskMem(8);
            Marshal.WriteInt32(buffer, 0, LL.target_key);
            Marshal.WriteInt16(buffer, 4, 0);
            if (ctree.WL_GetRecord(EAUSdataHandle, 1, buffer, resPtr) == 0)
            {
                EAST = (CTStruct.EINAUSTRITTRECSTRU)Marshal.PtrToStructure(resPtr, type);
                // Eintritt is set on every successful read. Austritt changes only when the stored
                // exit is non-zero; otherwise the caller's value is kept.
                Eintritt = getDatefromInt(EAST.eintritt.ToString());
                if (EAST.austritt != 0)
                {
                    Austritt = getDatefromInt(EAST.austritt.ToString());
                }
                Marshal.FreeCoTaskMem(resPtr);
                Marshal.FreeCoTaskMem(buffer);
                return true;

            }
            else
            {
                Marshal.FreeCoTaskMem(buffer);
                Marshal.FreeCoTaskMem(resPtr);
                return false;
            }
        }
        #endregion

        #region    GetEinAustritt
        /// <summary>
        /// Follows the chain to the link whose next_key is 0 and reads the entry and exit pair
        /// stored there.
        /// </summary>
        public bool GetEinAustritt(int row, ref DateTime Eintritt, ref DateTime Austritt)
        {
            int key = Convert.ToInt32(frm_Person.m_dt.Rows[row]["l_einaustritt"].ToString());
            CTStruct.tagLINKEDLISTRECSTRU LL = new CTStruct.tagLINKEDLISTRECSTRU();
            do
            {
                if (!getLL(key, ref LL))
                    return false;
                key = LL.next_key;
            } while (key != 0);
            Type type = typeof(CTStruct.EINAUSTRITTRECSTRU);
            int rwidth = Marshal.SizeOf(type);
            CTStruct.EINAUSTRITTRECSTRU EAST = new CTStruct.EINAUSTRITTRECSTRU();
            nint resPtr = IntPtr.Zero;
            nint buffer = IntPtr.Zero;
            resPtr = Marshal.AllocCoTaskMem(rwidth);
            buffer = Marshal.AllocCoTaskMem(8);
            Marshal.WriteInt32(buffer, 0, LL.target_key);
            Marshal.WriteInt16(buffer, 4, 0);
            if (ctree.WL_GetRecord(EAUSdataHandle, 1, buffer, resPtr) == 0)
            {
                EAST = (CTStruct.EINAUSTRITTRECSTRU)Marshal.PtrToStructure(resPtr, type);
                Eintritt = getDatefromInt(EAST.eintritt.ToString());
                if (EAST.austritt != 0)
                {
                    Austritt = getDatefromInt(EAST.austritt.ToString());
                }
                Marshal.FreeCoTaskMem(resPtr);
                Marshal.FreeCoTaskMem(buffer);
                return true;
            }
            Marshal.FreeCoTaskMem(buffer);
            Marshal.FreeCoTaskMem(resPtr);
            return false;
        }
        #endregion

        #region    getPLZ
        /// <summary>
        /// Reads a postal record by its numeric key, a four-byte key on index 1. Like getOrt, it
        /// returns the trailing place name together with the fixed fields.
        /// </summary>
        public bool getPLZ(int key, ref string ort, ref CTStruct.PLZORTRECSTRU plz)
        {
            Type typ = typeof(CTStruct.PLZORTRECSTRU);
            int totalSize1 = Marshal.SizeOf(typ);
            nint Pint2 = IntPtr.Zero;
            nint Pint1 = IntPtr.Zero;
            Pint2 = Marshal.AllocCoTaskMem(totalSize1 + 80);
            Pint1 = Marshal.AllocCoTaskMem(4);
            Marshal.WriteInt32(Pint1, 0, key);
            if (ctree.WL_GetRecord(PLZdataHandle, 1, Pint1, Pint2) == 0)
            {
                int vrecsize;
                vrecsize = ctree.WL_VRecordLength(PLZdataHandle);
                ctree.WL_ReReadVRecord(PLZdataHandle, Pint2, vrecsize);
                plz = (CTStruct.PLZORTRECSTRU)Marshal.PtrToStructure(Pint2, typ);
                Int64 strPoint = (Int64)Pint2;
                ort = Marshal.PtrToStringAnsi(new System.IntPtr(strPoint + totalSize1), vrecsize - totalSize1 - 1);
                Marshal.FreeCoTaskMem(Pint1);
                Marshal.FreeCoTaskMem(Pint2);
                return true;
            }
            Marshal.FreeCoTaskMem(Pint1);
            Marshal.FreeCoTaskMem(Pint2);
            return false;
        }
        #endregion

        #region     getplz
        /// <summary>
        /// GetPlzOrt
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string getPLZ(int key)
        {
            // A wrapper that returns only the plz field, or "" when the key is not found.
            CTStruct.PLZORTRECSTRU plz;
            plz = new CTStruct.PLZORTRECSTRU();
            string ort = "";
            if (getPLZ(key, ref ort, ref plz))
                return plz.plz;
            return "";
        }
        #endregion

        #region InitPeriodenInfos
        /// <summary>
        /// Appends to PeriodList the periods of one person and Lohncode within m_ActualJear.
        /// Without validity rows, each id in VerbuchungWithId gets one period, from its first to
        /// its last non-zero month. With validity rows, each row that overlaps the year is clipped
        /// to it and summed, and every booked month that no row covers becomes a one-month period.
        /// </summary>
        public void InitPeriodesInfos(int row, ref List<LcPeriodType> PeriodList, Verbuchung JahresDateiBuchungen, Dictionary<int, Verbuchung> VerbuchungWithId,int TypLohncod )
        {
            DataRow[] results = null;
            getAllLohncodePeriode(ref results, frm_Person.m_dt.Rows[row]["key"].ToString(), TypLohncod);
            LcPeriodType lcpl = new LcPeriodType();
            // The whole-year sum serves only the early return: no booking and no validity rows
            // together mean no periods.
            decimal summe = JahresDateiBuchungen.Summe(0, 11);

            if (summe == 0 && results.Length == 0) return;
            // Standard : Monatsverbuchung
            if (results.Length == 0)
            {
                // Example: amounts in months 3 and 7 (indices 2 and 6) give temp1 3 and temp2 7.
                // The period then runs from the 1st of month 3 to the last day of month 7, and the
                // zero months in between do not split it.
                foreach (var d in VerbuchungWithId)
                {
                    int temp1 = 0;
                    int temp2 = 0;
                    for (int y = 0; y < 12; y++)
                    {
                        if (d.Value.betrag[y] != 0)
                        {
                            temp2 = y + 1;
                            if (temp1 == 0)
                                temp1 = y + 1;
                        }
                    }
                    // An id with no nonzero month gets no period.
                    if (temp2 == 0) continue;
                    lcpl.Id = d.Key;
                    // Dates are built as "yyyy-mm-dd" text and parsed. A failed TryParse leaves
                    // DateTime.MinValue in the field.
                    DateTime.TryParse(m_ActualJear.ToString("0000-") + temp1.ToString("00") + "-01", out lcpl.von);
                    DateTime.TryParse(m_ActualJear.ToString("0000-") + temp2.ToString("00") + "-" + System.DateTime.DaysInMonth(m_ActualJear, temp2).ToString("00"), out lcpl.bis);
                    lcpl.MonatVon = lcpl.von.Month;
                    lcpl.MonatBis = lcpl.bis.Month;
                    PeriodList.Add(lcpl);
                }
            }
            else
            // Monate ohne Verbuchung --> aber noch Periode
            {
                // vmonat marks the months covered by any validity period: month m is stored at
                // index m-1, and 0 means the month is not covered.
                int[] vmonat = new int[12];
                int cnt1 = 0;
                while (cnt1 < results.Length)
                {
                    var tempres = results[cnt1];
                    // An open end (bis 0) or an end after this year is clipped to Y*10000+1231 for
                    // year Y. The value is written back into the DataRow, so the form's table
                    // itself changes.
                    if (System.Convert.ToInt32(tempres["bis"].ToString()) == 0 || System.Convert.ToInt32(tempres["bis"].ToString()) > m_ActualJear * 10000 + 1231)
                        tempres["bis"] = m_ActualJear * 10000 + 1231;
                    if (System.Convert.ToInt32(tempres["bis"].ToString()) < m_ActualJear * 10000 + 101)
                    {
                        // Do not count any periods before this year
                    }
                    else if (System.Convert.ToInt32(tempres["von"].ToString()) > m_ActualJear * 10000 + 1231)
                    {
                        // Do not count any periods after this year
                    }
                    else
                    {
                        // A start before this year is moved to Y*10000+101, and that value is
                        // written back into the row as well.
                        if (System.Convert.ToInt32(tempres["von"].ToString()) < m_ActualJear * 10000 + 101)
                            tempres["von"] = (m_ActualJear * 10000 + 101);
                        lcpl.Id = -1;
                        lcpl.von = getDatefromInt(tempres["von"].ToString());
                        lcpl.bis = getDatefromInt(tempres["bis"].ToString());
                        lcpl.MonatVon = lcpl.von.Month;
                        lcpl.MonatBis = lcpl.bis.Month;
                        // Summe takes 0-based indices, hence the -1: a period from month 4 to
                        // month 6 adds betrag[3] to betrag[5].
                        lcpl.Summe = JahresDateiBuchungen.Summe(lcpl.MonatVon - 1, lcpl.MonatBis - 1);
                        for (int i = lcpl.MonatVon; i <= lcpl.MonatBis; i++)
                            vmonat[i - 1] = i;
                        PeriodList.Add(lcpl);
                    }
                    cnt1++;
                } // while
                // Monat zwischen 2 Perioden
                for (int i = 0; i < 12; i++)
                {
                    int sum = i + 1;
                    // A month with a booking but no covering period gets a period of its own. A
                    // booking in month 9 outside all periods yields the 1st to the last day of
                    // month 9 with that month's amount.
                    if (vmonat[i] == 0 && JahresDateiBuchungen.betrag[i] != 0)
                    {
                        lcpl.Id = -1;
                        DateTime.TryParse(m_ActualJear.ToString("0000-") + sum.ToString("00") + "-01", out lcpl.von);
                        DateTime.TryParse(m_ActualJear.ToString("0000-") + sum.ToString("00") + "-" + System.DateTime.DaysInMonth(m_ActualJear, sum).ToString("00"), out lcpl.bis);
                        lcpl.MonatVon = lcpl.von.Month;
                        lcpl.MonatBis = lcpl.bis.Month;
                        lcpl.Summe = JahresDateiBuchungen.Summe(lcpl.MonatVon - 1, lcpl.MonatBis - 1);
                        PeriodList.Add(lcpl);
                    }
                }
            }
        }
        #endregion

        #region Jahr Datei Buchungen


        /// <summary>
        /// Returns true when WL_GetGTERecord1 finds a year record for the search key key - 1, and
        /// false otherwise.
        /// </summary>
        public bool checkJahr(int row)
        {
            int key = System.Convert.ToInt32(frm_Person.m_dt.Rows[row]["key"].ToString());
            nint resPtr2;
            nint PP2;
            // The 12-byte key buffer follows the year key layout used in JahrGet: a 4-byte person
            // key, a 2-byte id and a 4-byte code.
            resPtr2 = Marshal.AllocCoTaskMem(12);
            PP2 = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(CTStruct.JAHRRECSTRU)));
            Marshal.WriteInt32(resPtr2, 0, key - 1);
            if (ctree.WL_GetGTERecord1(JAHRdataHandle, 1, resPtr2, PP2) == 0)
            {
                CTStruct.JAHRRECSTRU Jahr2 = (CTStruct.JAHRRECSTRU)Marshal.PtrToStructure(PP2, typeof(CTStruct.JAHRRECSTRU));
                if (Jahr2.pkey == key)
                    Marshal.FreeCoTaskMem(resPtr2);
                Marshal.FreeCoTaskMem(PP2);
                return true;
            }
            Marshal.FreeCoTaskMem(resPtr2);
            Marshal.FreeCoTaskMem(PP2);
            return false;
        }

        /// <summary>
        /// Clears the values in the JahresDatei
        /// </summary>
        /// <param name="VerbuchungJahr"></param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        public void JahrClear(ref Verbuchung VerbuchungJahr, int von = 1, int bis = 12)
        {
            // von and bis are 1-based inclusive months: JahrClear(ref v, 3, 5) zeroes betrag[2] to
            // betrag[4].
            for (int i = von - 1; i < bis; i++)
                VerbuchungJahr.betrag[i] = 0.0;
        }
        /// <summary>
        /// Liest die Personaldaten für Jahr Datei ab
        /// </summary>
        /// <param name="row"></param>
        /// <param name="lcodes"></param>
        /// <param name="VerbuchungJahr"></param>
        /// <returns></returns>
        public bool JahrGet(int row, string lcodes, ref Verbuchung VerbuchungJahr)
        {
            // Passes an empty label text and "*", so the amounts of all ids of the person are
            // summed.
            string res = "";
            return JahrGet(row, lcodes, ref VerbuchungJahr, ref res, "*");
        }
        public bool JahrGet(int row, string lcodes, Dictionary<int, Verbuchung> verbuchungenDesJahres)
        {
            // Same defaults for the per-id dictionary variant.
            string res = "";
            return JahrGet(row, lcodes, verbuchungenDesJahres, ref res, "*");
        }


        /// <summary>
        /// Liest die Personaldaten für Jahr Datei ab
        /// </summary>
        /// <param name="row"></param>
        /// <param name="lcodes"></param>
        /// <param name="VerbuchungJahr"></param>
        /// <param name="text"></param>
        /// <param name="pid_IN"></param>
        /// <returns></returns>
        public bool JahrGet(int row, string lcodes, ref Verbuchung VerbuchungJahr, ref string text, string pid_IN = "*")
        {

            // Adds the monthly amounts of every listed code into one Verbuchung. With pid_IN "*",
            // it starts at the person's id and reads every id down to 0; otherwise it reads only
            // pid_IN. Returns true if any record was found.
            string key = frm_Person.m_dt.Rows[row]["key"].ToString();
            bool alleIds = true;
            string pid = frm_Person.m_dt.Rows[row]["id"].ToString();
            if (pid_IN != "*")
            {
                pid = pid_IN;
                alleIds = false;
            }
            Type type = typeof(CTStruct.JAHRRECSTRU);
            int rwidth = Marshal.SizeOf(type);
            CTStruct.JAHRRECSTRU JDAT;
            int akey = System.Convert.ToInt32(key);
            nint resPtr = IntPtr.Zero;
            nint buffer = IntPtr.Zero;
            resPtr = Marshal.AllocCoTaskMem(rwidth);
            buffer = Marshal.AllocCoTaskMem(12);
            bool res = false;

            // Verbuchung Loeschen
            for (int mon = 0; mon < 12; mon++)
                VerbuchungJahr.betrag[mon] = 0.0;

            // A null code list returns false with the amounts already cleared.
            if (lcodes == null)
            {
                Marshal.FreeCoTaskMem(buffer);
                Marshal.FreeCoTaskMem(resPtr);
                return res;
            }
            char[] split1 = { ',', ';', '\t' };
            char[] split2 = { ';' };
            // Codes may be separated by comma, semicolon or tab. Empty pieces and a lone space are
            // skipped below, but t still advances for them, so label positions stay aligned with
            // code positions.
            string[] s = lcodes.Split(split1);
            // text comes in as semicolon-separated labels, one per code position. It is rebuilt to
            // hold only the labels of codes that had a non-zero amount, joined by ", ". Codes
            // "10;20" with labels "A;B", where only 20 has amounts, give "B".
            string[] sh = text.Split(split2);
            text = "";
            int t = 0;
            foreach (string f in s)
            {
                if ((f.Length > 0) && (f != " "))
                {
                    // pid must parse as a short. The loop below counts it down to 0, so id 2 reads
                    // ids 2, 1 and 0.
                    short pidint = System.Convert.ToInt16(pid);
                    bool emptyLC = false;
                    while (pidint >= 0)
                    {
                        // Key layout: bytes 0-3 hold the person key, bytes 4-5 the id and bytes
                        // 6-9 the code.
                        Marshal.WriteInt32(buffer, 0, akey);
                        Marshal.WriteInt16(buffer, 4, pidint);
                        Marshal.WriteInt32(buffer, 6, System.Convert.ToInt32(f));
                        // A missing record for one id and code is skipped. res turns true as soon
                        // as any record is found.
                        if (ctree.WL_GetRecord(JAHRdataHandle, 1, buffer, resPtr) == 0)
                        {
                            res = true;
                            JDAT = (CTStruct.JAHRRECSTRU)Marshal.PtrToStructure(resPtr, type);
                            for (int mon = 0; mon < 12; mon++)
                            {
                                VerbuchungJahr.betrag[mon] += JDAT.betrag[mon];
                                // emptyLC is set when any month of the code is non-zero, for any
                                // id, and that is what lets its label through.
                                if (JDAT.betrag[mon] != 0)
                                    emptyLC = true;
                            }

                        }
                        if (alleIds) pidint--;
                        else pidint = -1;
                    }
                    if (emptyLC && t < sh.Length)
                    {
                        // A label already contained in text is not added again. The test is on
                        // substrings, so label "A" is also skipped once "AB" is present.
                        if (!text.Contains(sh[t]))
                        {
                            if (text != "") text += ", ";
                            text += sh[t];
                        }
                    }
                }
                t++;
            }
            Marshal.FreeCoTaskMem(buffer);
            Marshal.FreeCoTaskMem(resPtr);
            return res;
        }

        /// <summary>
        /// Keeps one Verbuchung per id instead of a single total. Each id, from the start id down
        /// to 0 or only pid_IN, is added to the dictionary, filled from all codes, and removed
        /// again if none of its records were found. The dictionary must not already hold these ids,
        /// because Add throws on a duplicate key.
        /// </summary>
        public bool JahrGet(int row, string lcodes, Dictionary<int, Verbuchung> verbuchungenDesJahres, ref string text, string pid_IN = "*")
        {

            bool res = false;
            string key = frm_Person.m_dt.Rows[row]["key"].ToString();
            bool alleIds = true;
            string pid = frm_Person.m_dt.Rows[row]["id"].ToString();
            if (pid_IN != "*")
            {
                pid = pid_IN;
                alleIds = alleIds = false;
            }
            Type type = typeof(CTStruct.JAHRRECSTRU);
            int rwidth = Marshal.SizeOf(type);
            CTStruct.JAHRRECSTRU JDAT;
            int akey = System.Convert.ToInt32(key);
            nint resPtr = IntPtr.Zero;
            nint buffer = IntPtr.Zero;
            resPtr = Marshal.AllocCoTaskMem(rwidth);
            buffer = Marshal.AllocCoTaskMem(12);



            if (lcodes == null)
            {
                Marshal.FreeCoTaskMem(buffer);
                Marshal.FreeCoTaskMem(resPtr);
                return res;
            }
            char[] split1 = { ',', ';', '\t' };
            char[] split2 = { ';' };
            // Here empty pieces are dropped at split time, unlike the single-total overload, which
            // skips them inside its loop.
            string[] s = lcodes.Split(split1, StringSplitOptions.RemoveEmptyEntries);
            string[] sh = text.Split(split2, StringSplitOptions.RemoveEmptyEntries);
            text = "";

            short pidint = System.Convert.ToInt16(pid);
            while (pidint >= 0)
            {
                bool emptyLC = false;
                // Verbuchung Loeschen
                verbuchungenDesJahres.Add(pidint, new Verbuchung());
                for (int i = 0; i < s.Length; i++)
                {
                    Marshal.WriteInt32(buffer, 0, akey);
                    Marshal.WriteInt16(buffer, 4, pidint);
                    Marshal.WriteInt32(buffer, 6, System.Convert.ToInt32(s[i]));
                    if (ctree.WL_GetRecord(JAHRdataHandle, 1, buffer, resPtr) == 0)
                    {
                        // In this variant emptyLC means that a record was found for the id, even
                        // if all of its months are zero.
                        emptyLC = res = true;
                        JDAT = (CTStruct.JAHRRECSTRU)Marshal.PtrToStructure(resPtr, type);
                        for (int mon = 0; mon < 12; mon++)
                            verbuchungenDesJahres[pidint].betrag[mon] += JDAT.betrag[mon];
                    }
                }
                if (!emptyLC) verbuchungenDesJahres.Remove(pidint);
                if (alleIds) pidint--;
                else pidint = -1;
            }

            // The label text is rebuilt from every label, joined by ", ", without filtering by
            // which codes had amounts.
            for (int i = 0; i < sh.Length; i++)
            {
                text += sh[i];
                if (i < sh.Length - 1) text += ", ";
            }

            Marshal.FreeCoTaskMem(buffer);
            Marshal.FreeCoTaskMem(resPtr);

            return res;
        }


        /// <summary>
        /// Jahr Summieren
        /// </summary>
        /// <param name="VerbuchungJahr"></param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <returns></returns>
        public double JahrSumme(ref Verbuchung VerbuchungJahr, DateTime von, DateTime bis)
        {
            // Prorates by days. The start and end months count by the share of their days inside
            // the period, and the months in between count in full. From day 16 of a 30-day month 4
            // to day 10 of a 31-day month 6 gives betrag[3]*15/30 + betrag[4] + betrag[5]*10/31.
            double summe = 0.0;
            // Year
            for (int mon = von.Month; mon < bis.Month - 1; mon++)
            {
                // As a 0-based index, mon = von.Month is the month after von, and the loop stops
                // before bis's index, so only the whole months in between are added here.
                summe += VerbuchungJahr.betrag[mon];
            }
            int dim = System.DateTime.DaysInMonth(von.Year, von.Month);
            if (von.Month == bis.Month)
                return VerbuchungJahr.betrag[von.Month - 1] * (double)(bis.Day - von.Day + 1) / dim;
            double rest = (double)(dim - von.Day + 1) / dim;
            int dim1 = System.DateTime.DaysInMonth(bis.Year, bis.Month);
            double rest1 = (double)bis.Day / dim1;
            summe += VerbuchungJahr.betrag[von.Month - 1] * rest;
            summe += VerbuchungJahr.betrag[bis.Month - 1] * rest1;
            return summe;

        }
        /// <summary>
        /// Summe zwischen Monat von und bis
        /// erster Monat 1
        /// </summary>
        /// <param name="VerbuchungJahr"></param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <returns></returns>
        public double JahrSumme(ref Verbuchung VerbuchungJahr, int von = 1, int bis = 12)
        {
            // 1-based inclusive months; the defaults 1 to 12 add all twelve amounts.
            double summe = 0.0;
            for (int mon = von - 1; mon < bis; mon++)
            {
                summe += VerbuchungJahr.betrag[mon];
            }
            return summe;

        }
        #endregion




        #region  UpdateQSTStatus
        /// <summary>
        /// Reads the Quellensteuer code record by its four-byte key and replaces Typ and/or Status
        /// only where a non-zero char was passed. The struct is written back into the same buffer
        /// and the record is rewritten. Passing neither rewrites it unchanged, a missing record is
        /// skipped, and 0 is returned in every case.
        /// </summary>
        public int UpdateQSTStatus(int key, char NewTyp = (char)0, char NewStatus = (char)0)
        {
            Type type = typeof(CTStruct.QST_REC2);
            int rwidth = Marshal.SizeOf(type);
            nint resPtr = IntPtr.Zero;
            nint buffer = IntPtr.Zero;
            resPtr = Marshal.AllocCoTaskMem(rwidth + 80);
            buffer = Marshal.AllocCoTaskMem(4);
            Marshal.WriteInt32(buffer, 0, key);

            if (ctree.WL_GetRecord(QSTdataHandle, 1, buffer, resPtr) == 0)
            {
                CTStruct.QST_REC2 QST = (CTStruct.QST_REC2)Marshal.PtrToStructure(resPtr, type);
                if (NewTyp != 0)
                    QST.Typ = NewTyp;
                if (NewStatus != 0)
                    QST.Status = NewStatus;
                Marshal.StructureToPtr(QST, resPtr, true);
                ctree.WL_ReWriteRecord(QSTdataHandle, resPtr);
            }

            Marshal.FreeCoTaskMem(resPtr);
            Marshal.FreeCoTaskMem(buffer);
            return 0;
        }
        #endregion

        #region MathTruncateDecimal
        /// <summary>
        /// Converts the value to the desired display format. (Be careful if the target format is more decimals than the original)
        /// Used to convert Qst values to the same values in the ELM.
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="Format"></param>
        /// <returns></returns>
        public decimal MathTruncateDecimal(decimal Value, string Format)
        {
            // The format string decides the rounding: 6.119 with "0.00" gives 6.12, and with "0"
            // gives 6. Formatting and parsing both use the invariant culture, so "." is the
            // separator either way.
            decimal ValueDisplay;
            // Value is formatted with Format and converted back to a decimal.
            ValueDisplay = Convert.ToDecimal(Value.ToString(Format, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            return ValueDisplay;
        }
        #endregion

        #region Math2Display
        /// <summary>
        /// Math.Truncate(..) reduces the value of the more significant primal number
        /// Cvt2DecimalForm hastdas Format korregiert
        /// E.g: 6.119999999999999999999999970 formats to 6.11999999999999999 and Math.Truncate to 6.00 
        /// But should be 6,12 
        /// Like e.g. Excel (When calculated to % you should convert to Math.Round)
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public decimal Cvt2DecimalForm(decimal Value)
        {
            // 6.1199999... formats to "6.12" and parses back to 6.12, so the result is the value
            // rounded to two decimals, not truncated.
            string source = Value.ToString("0.00", CultureInfo.InvariantCulture);
            decimal Value_1 = Convert.ToDecimal(source, CultureInfo.InvariantCulture); // here it is rounded up to the target format
            return Value_1;
        }
        /// <summary>
        /// The double is first cast to decimal, which throws OverflowException for NaN, infinity or
        /// values outside decimal's range.
        /// </summary>
        public decimal Cvt2DecimalForm(double Value) => Cvt2DecimalForm((decimal)Value);
        #endregion



        #region CvtS2I32
        /// <summary>
        /// Returns 0 for blank, non-numeric or out-of-range text, so a result of 0 cannot be told
        /// apart from a failed conversion. SVal must not be null, since Trim runs before the try.
        /// </summary>
        public int CvtS2I32(string SVal)
        {
            int IVal = 0;
            SVal = SVal.Trim();
            if (String.IsNullOrEmpty(SVal))
                return 0;
            try
            {
                IVal = Convert.ToInt32(SVal);
            }
            catch (Exception)
            {
                return 0;
            }
            return IVal;
        }

        #endregion

        #region CvtStr2Decimal
        /// <summary>
        /// Converts a string value to a decimal value. Note: The value is rounded to the second position
        /// </summary>
        /// <param name="SVal">Input Value</param>
        /// <param name="Truncate">Truncate the input value to whole numbers</param>
        /// <returns></returns>
        public decimal CvtStr2Decimal(string SVal, bool Truncate)
        {
            // Parses with the invariant culture, so "." is the decimal separator, then rounds to
            // two places by formatting and re-parsing: "12.346" gives 12.35, and with Truncate
            // 12.00. Any parse failure yields 0.00. SVal must not be null, because Trim runs
            // outside the try.
            decimal dInhalt;
            dInhalt = Convert.ToDecimal("0.00", CultureInfo.InvariantCulture);
            SVal = SVal.Trim();
            try
            {
                dInhalt = Convert.ToDecimal(SVal, CultureInfo.InvariantCulture);
                SVal = dInhalt.ToString("0.00", CultureInfo.InvariantCulture);
                dInhalt = System.Convert.ToDecimal(SVal, CultureInfo.InvariantCulture);
                if (Truncate)
                {
                    dInhalt = System.Math.Truncate(dInhalt);
                    SVal = dInhalt.ToString("0.00", CultureInfo.InvariantCulture);
                    dInhalt = System.Convert.ToDecimal(SVal, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
                dInhalt = Convert.ToDecimal("0.00", CultureInfo.InvariantCulture);
            }
            return dInhalt;
        }
        #endregion

        #region GetNummerFromKanton
        /// <summary>
        /// Exact inverse of GetTextKanton_VersStamm: "SZ" gives 10 and 10 gives "SZ", and "FL"
        /// gives 6. Unknown codes, including "EX" and null, give -1.
        /// </summary>
        public int GetNummerFromKanton_VersStamm(string kanton)
        {
            switch (kanton)
            {
                case "AG":
                    return 0;
                case "AI":
                    return 1;
                case "AR":
                    return 2;
                case "BE":
                    return 3;
                case "BL":
                    return 4;
                case "BS":
                    return 5;
                case "FL":
                    return 6;
                case "FR":
                    return 7;
                case "GE":
                    return 8;
                case "GL":
                    return 9;
                case "SZ":
                    return 10;
                case "GR":
                    return 11;
                case "JU":
                    return 12;
                case "LU":
                    return 13;
                case "NE":
                    return 14;
                case "NW":
                    return 15;
                case "OW":
                    return 16;
                case "SG":
                    return 17;
                case "SH":
                    return 18;
                case "SO":
                    return 19;
                case "TG":
                    return 20;
                case "TI":
                    return 21;
                case "UR":
                    return 22;
                case "VD":
                    return 23;
                case "VS":
                    return 24;
                case "ZG":
                    return 25;
                case "ZH":
                    return 26;
                default:
                    return -1;

            }
        }
        #endregion
    }
}
