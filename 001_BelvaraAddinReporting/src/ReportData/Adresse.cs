/*
 * Loads the address records (IAdresse) that belong to the PersonenKonten records and answers
 * report process-data codes for whichever address is current. The constructor collects the
 * distinct AdresseID values of the PersonenKonten records and loads the matching addresses in one
 * finder call. SetPositionByChild then follows the current PersonenKonten record to its address.
 * Codes this class does not know are passed on to the DataStore. GetAdress is a static helper that
 * takes one line out of a multi-line address text.
 */
using static Belvara.Addin.Reporting.ReportData.ProcessDataCodeInterpreter;
using Belvara.Addin.Reporting.Helper;
using Belvara.Business.ExternalAddress;
using Belvara.Components.Reporting;
using Belvara.DAL.DbAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Addin.Reporting.ReportData
{
    //Datensätze für Externe Adressen (das entspricht den Adressen in den Kontenstammsätzen Externe Adressen)
    internal class Adresse : ReportDataBase<IAdresse>
    {
        private enum ProcessDataCode
        {
            PseudoCode = 0,
            Adresse = 600
        }

        public enum Adressart
        {
            Ort,
            Namenzusatz,
            Strasse
        }

        public Adresse(DbAccess dbAccess, Belvara.Business.Domain.Einstellungen einstellungen,
            PersonenKonten personenKonten, string[] resultSetFieldList)
               : base(ProcessDataTable.Adresse)
        {
            // Distinct keeps each address from being requested twice when several PersonenKonten
            // records share one AdresseID.
            List<string> adresseIDList = personenKonten.Records.Select(pk => pk.AdresseID).Distinct().ToList();
            Records = FindByIDList(dbAccess, einstellungen, resultSetFieldList, adresseIDList);
        }


        /// <summary>
        /// Reacts only to a PersonenKonten child and returns false for any other table without
        /// moving. It selects the first address whose AdresseID equals the child's current one. If
        /// none matches, currentRecord becomes null and the method returns false.
        /// </summary>
        public override bool SetPositionByChild(IReportData reportData)
        {
            bool result = false;
            if (reportData.RepresentingDataTable == ProcessDataTable.PersonenKonten)
            {
                string adresseID = ((PersonenKonten)reportData).Current.AdresseID;
                currentRecord = Records.Where(adresse => adresse.AdresseID == adresseID).FirstOrDefault();
                if (currentRecord != null)
                {
                    result = true;
                }
            }
            return result;
        }

        public override void SetSortingBy(string sortField)
        {
            throw new NotImplementedException();
        }

        public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            var processDataResult = ProcessDataResult.UnknownProcessDataCode;
            // Any code outside the local enum, for example 701, goes to the DataStore. Only 0 and
            // 600 are answered here.
            if (Enum.IsDefined(typeof(ProcessDataCode), code) == false)
            {
                processDataResult = DataStore.InterpretProcessDataCode(code, parameter);
            }
            else
            {
                processDataResult = InterpretDataCode(code, parameter);
            }
            return processDataResult;
        }

        private List<IAdresse> FindByIDList(DbAccess dbAccess, Belvara.Business.Domain.Einstellungen einstellungen, string[] resultSetFieldList, List<string> AdresseIDList)
        {
            return Belvara.DAL.DbAccess.DalObjectFactory.CreateExterneAdresseFinder(dbAccess, einstellungen).FindByAdresseID(AdresseIDList); ;
        }


        private ProcessDataResult InterpretDataCode(int code, string parameter)
        {
            // Code 600 leaves this initial value of 0 in place after sending its value. PseudoCode
            // and unmatched codes report UnknownProcessDataCode.
            ProcessDataResult processDataResult = 0;
            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.PseudoCode:
                    processDataResult = ProcessDataResult.UnknownProcessDataCode;
                    break;
                case ProcessDataCode.Adresse:
                    Helper.Reporting.SendValueBack(DataStoreCallback, AdresseValue(parameter));
                    break;
                default:
                    processDataResult = ProcessDataResult.UnknownProcessDataCode;
                    break;
            }
            return processDataResult;
        }

        private CallbackValue AdresseValue(string parameter)
        {
            CallbackValue value = new CallbackValue();
            // Convert.ToInt32 yields 0 for a null parameter, which gives an empty string, and it
            // throws on non-numeric text. Only "1" returns the company name of the current record.
            if (Convert.ToInt32(parameter) == 1)
            {
                value.ValueString = Current.FirmenName.ToString();
            }
            else
            {
                value.ValueString = string.Empty;
            }
            return value;
        }

       

        /// <summary>
        /// Picks one line of the matching multi-line address field by splitting on '\n' only. If a
        /// line ended with "\r\n", its '\r' stays at the end of the returned text. Empty or null
        /// fields and too few lines give "".
        /// </summary>
        public static string GetAdress(Adressart adressart, IAdresse adresse)
        {
            string adressValue = "";
            string[] help = null;
            if (adressart == Adressart.Namenzusatz)
            {
                if (!String.IsNullOrEmpty(adresse.Adresse3Zeilen))
                {
                    help = adresse.Adresse3Zeilen.Split('\n');
                    if (help.Length >= 2)
                    {
                        adressValue = help[1];
                    }
                }
            }
            else if (adressart == Adressart.Ort)
            {
                if (!String.IsNullOrEmpty(adresse.Adresse2Zeilen))
                {
                    help = adresse.Adresse2Zeilen.Split('\n');
                    // Ort requires exactly two lines. "A\nB" gives "B", but "A\nB\nC" gives "".
                    if (help.Length == 2)
                    {
                        adressValue = help[1];
                    }
                }
            }
            else if (adressart == Adressart.Strasse)
            {
                if (!String.IsNullOrEmpty(adresse.Adresse4Zeilen))
                {
                    help = adresse.Adresse4Zeilen.Split('\n');
                    // Strasse needs at least three lines of Adresse4Zeilen and returns the third.
                    // "A\nB\nC\nD" gives "C".
                    if (help.Length >= 3)
                    {
                        adressValue = help[2];
                    }
                }
            }
            return adressValue;
        }
    }
}
