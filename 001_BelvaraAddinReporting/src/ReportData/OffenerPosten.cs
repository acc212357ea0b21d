/*
 * Serves open items of the debtor or creditor subledger to the report engine and runs queries
 * about them. The subledger type chooses between the PersonenkontoDebitor and
 * PersonenkontoKreditor tables, and each query creates a finder for that table with a column
 * provider built from the requested field list. The first constructor loads the open items named
 * by a booking set, SetPositionByChild follows the current child booking, and process-data codes
 * from the local enum are answered from the current record. The remaining methods find items by
 * dunning level, account or ID, test whether an item is balanced, and sum payment-delay days or
 * average dunning levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belvara.Addin.Reporting.Helper;
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Reporting;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;

namespace Belvara.Addin.Reporting.ReportData
{
    using Reporting = Belvara.Addin.Reporting.Helper.Reporting;

    class OffenerPosten : ReportDataBase<Belvara.Business.Domain.OffenerPosten>
    {
        #region Members
        
        /// <summary>
        /// Connection and field list stored by the query constructors and used by the finder
        /// methods below.
        /// </summary>
        private DbAccess dbAccess;
        private string[] resultSetFieldList;
        private NebenbuecherTyp nebenbuecherTyp;
        /// <summary>
        /// Booking source used by OpIstAusgeglichen and GetZahlungsfristen to read an item's first
        /// booking and its booking date.
        /// </summary>
        private Buchungen buchungObject;
        #endregion

        #region constructor


        //Used for OpenerPosten Report
        public OffenerPosten(DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp, Buchungen buchungen, String[] resultSetFieldList)
            : base(ProcessDataCodeInterpreter.ProcessDataTable.OffenerPosten)
        {
            // Each open item ID referenced by the bookings is collected once, so every item is
            // loaded a single time.
            List<string> postenIDList = (from y in buchungen.Records select y.OpID).Distinct().ToList();

            var opOrPrv = DbTableType.PersonenkontoDebitor;
            // Debitoren selects the debtor table; every other subledger type selects the creditor
            // table, the same choice GetTableType makes.
            if (nebenbuecherTyp == NebenbuecherTyp.Debitoren)
            {
                opOrPrv = DbTableType.PersonenkontoDebitor; 
            }
            else
            {
                opOrPrv = DbTableType.PersonenkontoKreditor;
            }
            IOffenerPostenFinder finder = DalObjectFactory.CreateOffenerPostenFinder(dbAccess, opOrPrv);


            finder.ColumnProvider = new DbColumnProvider(opOrPrv, resultSetFieldList);
            Records = finder.FindByOpIDList(postenIDList);
            buchungObject = new Buchungen(this.dbAccess);
        }
        #endregion

        /// <summary>
        /// Query-only constructor: it represents no table and loads no records, so it serves the
        /// Find and Get methods rather than positioning or codes.
        /// </summary>
        public OffenerPosten(DbAccess dbAccess, String[] resultSetFieldList, NebenbuecherTyp nebenbuecherTyp)
            : base(ProcessDataCodeInterpreter.ProcessDataTable.None)
        {
            this.dbAccess = dbAccess;
            this.resultSetFieldList = resultSetFieldList;
            this.nebenbuecherTyp = nebenbuecherTyp;
            buchungObject = new Buchungen(this.dbAccess);
        }

        /// <summary>
        /// Stores only the connection; resultSetFieldList and nebenbuecherTyp keep their defaults.
        /// </summary>
        public OffenerPosten(DbAccess dbAccess) :
            base(ProcessDataCodeInterpreter.ProcessDataTable.None)
        {
            this.dbAccess = dbAccess;
            buchungObject = new Buchungen(this.dbAccess);
        }

        #region data_code

        enum ProcessDataCode
        {
            PseudoCode = 0,
            OPID = 400,
            Zahlungsinfo = 403,
            Bezeichnung = 405,
            OPCode = 406,
            Betrag = 407,
            BetragFW = 411,
            IsFremdwaehrung = 448,         // 0=no; -1=yes
            IsNotFremdwaehrung = 449,       // 0=yes; -1=no
        }


        #endregion

        /// <summary>
        /// Positioniert die Datenquelle auf einen Datensatz anhand des übergebenen Datensatzes im Kindobjekt.
        /// Beispielsweise nach einem Buchungs.Eod() kann nach der aktuellsten Buchung (Buchungen.Current) 
        /// direkt auf das zugehörende OffenerePosten-Objekt positioniert werden.
        /// </summary>
        /// <param name="reportData"></param>
        /// <returns></returns>
        public override Boolean SetPositionByChild(IReportData reportData)
        {
            bool success = false;
            // Only the three booking tables are handled; any other child table leaves
            // currentRecord unchanged and the method returns false.
            switch (reportData.RepresentingDataTable)
            {
                case ProcessDataCodeInterpreter.ProcessDataTable.Buchungen:
                case ProcessDataCodeInterpreter.ProcessDataTable.OPEntstehungsBuchungen:
                case ProcessDataCodeInterpreter.ProcessDataTable.OPGegenBuchungen:
                    // Position nach Buchungen
                    string buOPID = ((Buchungen)reportData).Current.OpID;

                    // FirstOrDefault yields null when no loaded item has the booking's OpID, which
                    // clears the previous position and makes the method return false.
                    currentRecord = Records.Where(op => op.OpID == buOPID).FirstOrDefault();
                    if (currentRecord != null)
                    {
                        success = true;
                    }

                    break;
            }
            return success;
        }

        public override void SetSortingBy(string sortField)
        {
            throw new NotImplementedException();
        }


        public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            // Example: code 407 is defined here and answered locally, while code 250 is not and
            // goes to DataStore; code 0 is defined but reported as unknown by InterpretDataCode
            // without asking DataStore.
            ProcessDataResult result = ProcessDataResult.UnknownProcessDataCode;
            // first try to let the base-class interpret the code, 
            // if that fails too try to interpret the code for this class
            if (!Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                // code unknown by this class, so let the datastore try to interpret the code
                result = DataStore.InterpretProcessDataCode(code, parameter);
            }
            else
            {
                // code is known by this class, so interpret it on our own.
                result = InterpretDataCode(code, parameter);
            }
            return result;
        }

        private ProcessDataResult InterpretDataCode(int code, string parameter)
        {
            ProcessDataResult result = ProcessDataResult.Successful;
            // Shared by the two foreign-currency flags only; the other codes build their own value
            // in a helper.
            CallbackValue callbackValue = new CallbackValue();

            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.PseudoCode:
                    result = ProcessDataResult.UnknownProcessDataCode;
                    break;
                case ProcessDataCode.OPID:              // 400
                    Helper.Reporting.SendValueBack(DataStoreCallback, OPIDValue());
                    break;
                case ProcessDataCode.Bezeichnung:
                    Helper.Reporting.SendValueBack(DataStoreCallback, BezeichnungValue());
                    break;
                case ProcessDataCode.Zahlungsinfo:      // 403
                    Helper.Reporting.SendValueBack(DataStoreCallback, ZahlungsinfoValue(parameter));
                    break;
                case ProcessDataCode.OPCode:            // 406
                    Helper.Reporting.SendValueBack(DataStoreCallback, OPCodeValue());
                    break;
                case ProcessDataCode.Betrag:            // 407
                    Helper.Reporting.SendValueBack(DataStoreCallback, AmountValue(parameter));
                    break;
                case ProcessDataCode.BetragFW:          // 411
                    Helper.Reporting.SendValueBack(DataStoreCallback, AmountFWValue(parameter));
                    break;
                case ProcessDataCode.IsFremdwaehrung:       // 448 True or False
                    // Like the other getters, these two leave the value empty when no record is
                    // positioned.
                    if (Current != null)
                    {
                        // A foreign-currency item yields -1 and any other item 0, so 449 below
                        // always sends the opposite number.
                        callbackValue.ValueZahl = Current.IstFremdwaehrungsOP ? -1 : 0;
                    }
                    Helper.Reporting.SendValueBack(DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.IsNotFremdwaehrung:       // 449 True or False
                    if (Current != null)
                    {
                        callbackValue.ValueZahl = Current.IstFremdwaehrungsOP ? 0 : -1;
                    }
                    Helper.Reporting.SendValueBack(DataStoreCallback, callbackValue);
                    break;

                default:
                    result = ProcessDataResult.UnknownProcessDataCode;
                    break;
            }
            return result;
        }

        private CallbackValue OPIDValue()
        {
            CallbackValue returnValue = new CallbackValue();
            if (Current != null)
            {
                returnValue.ValueString = Current.OpID;
            }

            return returnValue;
        }

        private CallbackValue OPCodeValue()
        {
            CallbackValue returnValue = new CallbackValue();
            if (Current != null)
            {
                returnValue.ValueString = Current.Code;
            }

            return returnValue;
        }

        private CallbackValue BezeichnungValue()
        {
            CallbackValue returnValue = new CallbackValue();
            if (Current != null)
            {
                returnValue.ValueString = Current.BuchungsText;
            }

            return returnValue;
        }

        private CallbackValue ZahlungsinfoValue(string parameter)
        {
            CallbackValue returnValue = new CallbackValue();
            if (Current == null)
            {
                return returnValue;
            }
            // Convert.ToInt32 turns a null parameter into 0 and throws FormatException on
            // non-numeric text; any number other than 0 leaves the value empty.
            if (Convert.ToInt32(parameter) == 0)
            {
                returnValue.ValueString = Current.ZahlungsbedingungID.ToString();
            }
            return returnValue;
        }

        private CallbackValue AmountValue(string parameter)
        {
            CallbackValue returnValue = new CallbackValue();
            if (Current == null)
            {
                return returnValue;
            }

            // With parameter 0 the gross amount in the leading currency is sent; any other
            // parameter sends 0.
            if (Convert.ToInt32(parameter) == 0)
            {
                returnValue.ValueZahl = Current.BruttoBetragLeitwaehrung;
                // A zero amount also gets an empty ValueString, e.g. an amount of 0 is sent as
                // ValueZahl 0 with ValueString "".
                if (returnValue.ValueZahl == 0)
                {
                    returnValue.ValueString = string.Empty;
                }
            }
            else
            {
                returnValue.ValueZahl = 0;
            }

            return returnValue;
        }

        private CallbackValue AmountFWValue(string parameter)
        {
            CallbackValue returnValue = new CallbackValue();
            if (Current == null)
            {
                return returnValue;
            }
            if (Convert.ToInt32(parameter) == 0)
            {
                // Same rule as AmountValue, applied to the gross amount in foreign currency.
                returnValue.ValueZahl = Current.BruttoBetragFremdwaehrung;
                if (returnValue.ValueZahl == 0)
                {
                    returnValue.ValueString = string.Empty;
                }
            }
            else
            {
                returnValue.ValueZahl = 0;
            }
            return returnValue;
        }

        public List<Belvara.Business.Domain.OffenerPosten> FindByMahnStufeUndStichDatum(ReportOptions options, NebenbuecherTyp nebenbuchTyp)
        {
            int Anzeige;
            // Maps the report's display option to the finder's selector: 1 stays 1, 2 becomes 0,
            // and any other value, such as 0 or 5, becomes 3.
            switch (options.Anzeige)
            {
                case 1:
                    Anzeige = 1;
                    break;
                case 2:
                    Anzeige = 0;
                    break;
                default:
                    Anzeige = 3;
                    break;
            }

            var opDbTable = GetTableType(nebenbuchTyp);
            IOffenerPostenFinder finder = DalObjectFactory.CreateOffenerPostenFinder(dbAccess, opDbTable);
            finder.ColumnProvider = new DbColumnProvider(opDbTable, resultSetFieldList);

            return finder.FindByMahnStufeUndStichDatum(Anzeige, options.Stichdatum);
        }
        public decimal GetAnzahlMahnungen(ReportOptions options, NebenbuecherTyp nebenbuchTyp, int PkId)
        {
            // Runs the full dunning query again and returns how many open items it found, as a
            // decimal.
            List<Belvara.Business.Domain.OffenerPosten> result = FindByMahnStufeUndStichDatum(options, nebenbuchTyp);
            return (decimal)result.Count();
        }
        public List<Belvara.Business.Domain.OffenerPosten> FindByPkID(int PkId, NebenbuecherTyp nebenbuchTyp)
        {
            var opDbTable = GetTableType(nebenbuchTyp);
            IOffenerPostenFinder finder = DalObjectFactory.CreateOffenerPostenFinder(dbAccess, opDbTable);
            finder.ColumnProvider = new DbColumnProvider(opDbTable, resultSetFieldList);
            return finder.FindByPkID(PkId);
        }

        private DbTableType GetTableType(NebenbuecherTyp nebenbuchTyp)
        {
            // Debitoren maps to the debtor table and every other subledger type to the creditor
            // table.
            DbTableType opOrPrv = DbTableType.PersonenkontoDebitor;
            if (nebenbuchTyp == NebenbuecherTyp.Debitoren)
            {
                opOrPrv = DbTableType.PersonenkontoDebitor; 
            }
            else
            {
                opOrPrv = DbTableType.PersonenkontoKreditor;
            }

            return opOrPrv;
        }
        public Belvara.Business.Domain.OffenerPosten FindByOpID(string OpId, NebenbuecherTyp nebenbuchTyp)
        {
            var opDbTable = GetTableType(nebenbuchTyp);
            IOffenerPostenFinder finder = DalObjectFactory.CreateOffenerPostenFinder(dbAccess, opDbTable);
            finder.ColumnProvider = new DbColumnProvider(opDbTable, resultSetFieldList);
            return finder.FindByOpID(OpId);
        }

        public bool OpIstAusgeglichen(string OpId, NebenbuecherTyp nebenbuchTyp)
        {
            bool isAusgeglichen = false;
            var OP = FindByOpID(OpId, nebenbuchTyp);
            // Only the first booking that GetBuchung returns for the item decides which sign rule
            // below applies.
            var buchung = buchungObject.GetBuchung(OpId).FirstOrDefault();
            if (buchung != null && buchung.IstHabenBuchung)
            {
                // For a credit first booking the balance is carry-forward plus debits minus
                // credits; e.g. 0 + 150 - 150 = 0 counts as balanced.
                isAusgeglichen = (OP.BruttoSaldoVortragLeitwaehrung + OP.TotalSollBuchungenLeitwaehrung - OP.TotalHabenBuchungenLeitwaehrung) == 0;
            }
            else
            {
                // Otherwise the signs of debits and credits are swapped; e.g. carry-forward 100,
                // debits 100, credits 0 gives 100 - 100 + 0 = 0, balanced.
                isAusgeglichen = (OP.BruttoSaldoVortragLeitwaehrung - OP.TotalSollBuchungenLeitwaehrung + OP.TotalHabenBuchungenLeitwaehrung) == 0;
            }
            return isAusgeglichen;
        }

        public int GetZahlungsfristen(List<Belvara.Business.Domain.OffenerPosten> offenePosten, NebenbuecherTyp nebenbuchTyp)
        {
            // Positive when the first date lies after the second; only whole days are counted.
            var datediff = new Func<DateTime, DateTime, int>((Eroeffnungssatum, Faelligkeitsdatum) =>
            {
                return (Eroeffnungssatum - Faelligkeitsdatum).Days;
            });
            int result = 0;
            // Items that are not balanced, or have no booking date, add nothing; an empty list
            // returns 0.
            foreach (var OP in offenePosten)
            {
                if (OpIstAusgeglichen(OP.OpID, nebenbuchTyp))
                {
                    var ausgleichDatum = buchungObject.GetBuchungsDatum(OP.OpID);
                    if (ausgleichDatum.HasValue)
                    {
                        // Days from due date to settlement: settled 10 days after the due date
                        // adds 10, settled 3 days early adds -3; a due date more than 20 years
                        // before now is replaced by the settlement date, so that item adds 0.
                        result += datediff(Convert.ToDateTime(ausgleichDatum), OP.FaelligDatum < DateTime.Now.AddYears(-20) ? Convert.ToDateTime(ausgleichDatum) : OP.FaelligDatum);
                    }

                }
            }
            return result;
        }

        public decimal GetMahnungenDurchschnitt(List<Belvara.Business.Domain.OffenerPosten> offenePosten)
        {
            decimal result = new decimal();
            // A null or empty list gives 0; otherwise the dunning levels are averaged, e.g. levels
            // 1, 2 and 2 give about 1.67.
            if (offenePosten != null && offenePosten.Count > 0)
            {
                result = Convert.ToDecimal(offenePosten.Average(x => x.MahnStufe));
            }
            return result;
        }
    }
}
