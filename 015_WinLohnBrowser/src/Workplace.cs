using System.Data;

namespace WinLohnBrowser
{
    /// <summary>
    /// Workplaces of the company (pl_FirmaAPL.dat) and of the persons (pl_persApl.dat).
    /// </summary>
    public class Workplace
    {
        private DBclass DB;

        /// <summary>
        /// Lists the company's workplaces in the declaration.
        /// </summary>
        public void DoWorkplace(SalaryDeclarationType sd, DBclass DBIn)
        {
            DB = DBIn;
            DataRow[] rows = DB.frm_Arbeitsplatz.m_dt.Select("", "key");
            sd.Company.Workplaces = new WorkplaceType[rows.Length];
            for (int i = 0; i < rows.Length; i++)
            {
                string ort = "";
                CTStruct.PLZORTRECSTRU pOrt = new CTStruct.PLZORTRECSTRU();
                DB.getPLZ(System.Convert.ToInt32(rows[i]["k_ort"].ToString()), ref ort, ref pOrt);
                sd.Company.Workplaces[i] = new WorkplaceType();
                sd.Company.Workplaces[i].workplaceID = "#WP" + rows[i]["key"].ToString();
                sd.Company.Workplaces[i].BURREENumber = rows[i]["bur_nr"].ToString().Trim();
                sd.Company.Workplaces[i].CompanyWorkingPlace = new AddressType();
                sd.Company.Workplaces[i].CompanyWorkingPlace.Street = rows[i]["strasse"].ToString().Trim();
                sd.Company.Workplaces[i].CompanyWorkingPlace.ZIPCode = pOrt.plz;
                sd.Company.Workplaces[i].CompanyWorkingPlace.City = ort;
                sd.Company.Workplaces[i].Canton = DB.getKantonAndEx(pOrt.kt);
            }
        }

        /// <summary>
        /// Field Feld of the person's workplace number Nr (0 = first); the value of the person's
        /// assignment, or of the workplace itself where the assignment holds LeerWert. "" when the
        /// person has no such workplace or the value is LeerWert there too.
        /// </summary>
        public string getAPLFeld(string PersKey, string Feld, int Nr, int LeerWert)
        {
            DataRow[] apl = DB.frm_PersAPL.m_dt.Select("perskey ='" + PersKey + "'", "key");
            if (Nr >= apl.Length)
                return "";
            string value = apl[Nr][Feld].ToString();
            if (System.Convert.ToDouble(value) == LeerWert)
            {
                DataRow[] wp = DB.frm_Arbeitsplatz.m_dt.Select("key ='" + apl[Nr]["k_arbeitsplatz"].ToString() + "'");
                value = wp.Length > 0 ? wp[0][Feld].ToString() : "";
            }
            return value == "" || System.Convert.ToDouble(value) == LeerWert ? "" : value;
        }
    }
}
