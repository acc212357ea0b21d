/*
 * Holds a list of account-address aggregates built up by the caller and answers ListLabel data
 * codes for the current aggregate. The caller adds entries with Add, can sort them by Id with
 * OrderBy, and then the report engine asks for values. InterpretDataCode reads simple fields
 * straight from the current record. For reference, contact and address codes, it passes the
 * numeric parameter to GetContactInfo, which picks one field. Code 88 depends on the EOF flag kept
 * in the shared DataStore.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Belvara.Addin.Reporting.Helper;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using Belvara.Components;
using Belvara.Components.Reporting;
using System.Linq.Expressions;
using static Belvara.Addin.Reporting.ReportData.ProcessDataCodeInterpreter;
using Belvara.Business.Domain;

namespace Belvara.Addin.Reporting.ReportData
{
    class PkAdress : ReportDataBase<Aggregate.PkAdressAggregat>
    {
        /// <summary>
        /// Any code missing from this enum returns NotValid and is not passed on anywhere.
        /// </summary>
        private enum ProcessDataCode
        {
            PseudoCode = 0,
            Eintrag = 87,
            Steuercode_88 = 88,
            RefUndKurzzeichen = 302,
            PKID = 300,
            KreditlimiteUndBudget = 304,
            InterneBank = 305,
            Code = 306,
            FibuKonto = 307,
            EgIdent = 312,
            LetzteBereinigung = 313,
            KontaktInfo = 308,
            Adresse = 600
        }

        /// <summary>
        /// Kept from the constructor but not read by the code shown here.
        /// </summary>
        private ReportOptions reportOptions;

        /// <summary>
        /// Shared store whose EOF entry decides the answer to code 88.
        /// </summary>
        private DataStore dataStore;

        /// <summary>
        /// Starts with an empty list and an enumerator over it, so the instance is usable before
        /// any Add.
        /// </summary>
        public PkAdress(ProcessDataTable processDataTable, ReportOptions reportOptions, DataStore dataStore) : base(processDataTable)
        {
            this.records = new List<Aggregate.PkAdressAggregat>();
            this.recordEnumerator = this.records.GetEnumerator();
            this.reportOptions = reportOptions;
            this.dataStore = dataStore;
        }

        public void Add(Aggregate.PkAdressAggregat pKAdress)
        {
            // A null Records counts as empty. Each call builds a new list with the entry appended
            // at the end.
            Records = (Records ?? Enumerable.Empty<Aggregate.PkAdressAggregat>()).Concat(new[] { pKAdress }).ToList();
        }

        public void OrderBy()
        {
            // Sorts ascending by Id; entries with equal Ids keep their insertion order because
            // LINQ OrderBy is stable.
            var ret = Records.OrderBy(x => x.Id).ToList();
            this.Records = ret;
        }

        /// <summary>
        ///     Interpret the program's internal ds replace points
        /// </summary>
        /// <param name="code">program internal ds replace point</param>
        /// <param name="parameter">parameter</param>
        /// <returns>interpret report ds replace point</returns>
        /// <implements>IDataStore.ProcessDataCodeInterpreter</implements>
        public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            var ret = (ProcessDataResult)StatusCode.NotValid;
            if (!Enum.IsDefined(typeof(ProcessDataCode), code))
                return ret;

            ret = this.InterpretDataCode(code, parameter);
            return ret;
        }

        private ProcessDataResult InterpretDataCode(int code, string parameter)
        {
            //// Sicherstellen, dass instanziert wird.
            var ret = (ProcessDataResult)StatusCode.ValidAndCompleted;

            // With no current record, every defined code, PseudoCode included, returns
            // UnknownProcessDataCode before any value is sent.
            if (this.Current == null)
            {
                ret = ProcessDataResult.UnknownProcessDataCode;
                return ret;
            }

            var retVal = new CallbackValue();
            int pIndex;
            // A parameter that does not parse leaves pIndex at 0. For code 308 that still selects
            // the contact person.
            int.TryParse(parameter, out pIndex);

            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.PseudoCode:
                    ret = (ProcessDataResult)StatusCode.NotValid;
                    break;
                case ProcessDataCode.Eintrag:
                    ret = (ProcessDataResult)StatusCode.ValidAndCompleted;
                    break;
                case ProcessDataCode.Steuercode_88:
                    // Complete only once the DataStore reports EOF as true; otherwise
                    // UnknownProcessDataCode is returned.
                    if (Convert.ToBoolean(dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF)))
                    {
                        ret = (ProcessDataResult)StatusCode.ValidAndCompleted;
                    }
                    else
                    {
                        ret = ProcessDataResult.UnknownProcessDataCode;
                    }
                    break;
                case ProcessDataCode.PKID:
                    retVal.ValueString = this.Current.PkID.ToString();
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, retVal);
                    break;
                case ProcessDataCode.RefUndKurzzeichen:
                    retVal.ValueString = this.GetContactInfo(code, pIndex);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, retVal);
                    break;
                case ProcessDataCode.KreditlimiteUndBudget:
                    // Sent as a number rather than a string.
                    retVal.ValueZahl = this.Current.Kreditlimite;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, retVal);
                    break;
                case ProcessDataCode.InterneBank:
                    retVal.ValueString = this.Current.BankIntern;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, retVal);
                    break;
                case ProcessDataCode.Code:
                    retVal.ValueString = this.Current.Code;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, retVal);
                    break;
                case ProcessDataCode.FibuKonto:
                    retVal.ValueString = this.Current.FibuKto;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, retVal);
                    break;
                case ProcessDataCode.EgIdent:
                    retVal.ValueString = this.Current.EgIdent;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, retVal);
                    break;
                case ProcessDataCode.LetzteBereinigung:
                    // The stored time is converted to local time and formatted with the current
                    // culture's short date pattern.
                    retVal.ValueString = this.Current.LetzteBereinigung.ToLocalTime().ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, retVal);
                    break;
                case ProcessDataCode.KontaktInfo:
                    retVal.ValueString = this.GetContactInfo(code, pIndex);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, retVal);
                    break;
                case ProcessDataCode.Adresse:
                    retVal.ValueString = this.GetContactInfo(code, pIndex);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, retVal);
                    break;
            }
            return ret;
        }

        public override void SetSortingBy(string sortField)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Selects one text field by code and parameter index. Any combination not listed returns
        /// an empty string, for example code 600 with parameter 2.
        /// </summary>
        public string GetContactInfo(int code, int parameter)
        {
            string result = string.Empty;

            switch (code)
            {
                case 302: //ReferenzUndKurzzeichen  
                    // Index 0 always yields an empty string; index 1 yields the short name.
                    if (parameter == 0) // PKREF
                    {
                        result = "";
                    }
                    else if (parameter == 1) // PKKURZ
                    {
                        result = this.Current.Kurzname;
                    }
                    break;
                case 308: //KontaktInfo  
                    // Indexes 0 to 2 select the contact person, the business phone and the
                    // customer number.
                    if (parameter == 0) //Kontaktperson
                    {
                        result = this.Current.Kontaktperson;
                    }
                    else if (parameter == 1) //Geschäft
                    {
                        result = this.Current.TelefonGeschaeft;
                    }
                    else if (parameter == 2) //Kundennummer
                    {
                        result = Current.Kundennummer;
                    }

                    break;
                case 600: //Adresse 
                    // The address uses sparse indexes: 1 gives the name, 3 the name suffix, 5 the
                    // street, 6 the town and 11 the fax.
                    if (parameter == 1) //Firmenname
                    {
                        result = this.Current.PkName;
                    }
                    else if (parameter == 3) //Firmenzusatz
                    {
                        result = this.Current.Namenzusatz;
                    }
                    else if (parameter == 5) //Straße
                    {
                        result = this.Current.Strasse;
                    }
                    else if (parameter == 6) // Ort
                    {
                        result = this.Current.Ort;
                    }
                    else if (parameter == 11) //Fax
                    {
                        result = this.Current.Fax;
                    }
                    break;
            }
            return result;
        }

        public override bool SetPositionByChild(IReportData reportData)
        {
            throw new NotImplementedException();
        }
    }
}
