/*
 * Serves the fields of one PkStammAggregat record at a time to the report engine. Records are
 * filled through Add, optionally sorted with OrderBy and walked with the inherited First and Next,
 * and each InterpretProcessDataCode call reads the Current record. A numeric code selects a field
 * group and the string parameter, parsed as an integer, selects the field inside it. Value codes
 * send their result back through DataStoreCallback, while condition codes answer only with
 * Successful or FalseConditionalBlock, and codes outside ProcessDataCode return
 * UnknownProcessDataCode so the dispatcher can try the next report data object.
 */
using Belvara.Addin.Reporting.Helper;
using Belvara.Addin.Reporting.ReportData.Aggregate;
using Belvara.Components.Reporting;
using Belvara.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using static Belvara.Addin.Reporting.ReportData.ProcessDataCodeInterpreter;

namespace Belvara.Addin.Reporting.ReportData
{
    class PkStamm : ReportDataBase<PkStammAggregat>
    {
        /// <summary>
        /// Calls the base constructor, which stores only the represented table. Records and the
        /// enumerator are created here because that constructor leaves them null, and First or Next
        /// would otherwise fail.
        /// </summary>
        public PkStamm(ProcessDataTable processDataTable,
                       Query.DebiKrediGenerator.Classes.ReportOptions reportOptions,
                       Query.DebiKrediGenerator.Classes.DataStore dataStore)
                       : base(processDataTable)
        {
            records = new List<PkStammAggregat>();
            // A List<T> enumerator throws on MoveNext once the list has changed. After the last
            // Add, the enumerator must therefore be re-created before First or Next is called,
            // which OrderBy (through the Records setter) and Reset both do.
            recordEnumerator = records.GetEnumerator();
            this.reportOptions = reportOptions;
            this.dataStore = dataStore;
        }

        /// <summary>
        /// Appends to the underlying list. The cast requires Records to still be a
        /// List&lt;PkStammAggregat&gt;, which holds for the list made in the constructor and the
        /// one OrderBy assigns. Any other IEnumerable assigned through Records would make the cast
        /// throw.
        /// </summary>
        public void Add(PkStammAggregat pKStamm)
        {
            ((List<PkStammAggregat>)Records).Add(pKStamm);
        }

        /// <summary>
        /// Sorts the records by Id. LINQ OrderBy is stable, so records with equal Id keep the order
        /// in which they were added.
        /// </summary>
        public void OrderBy()
        {
            var temp = Records.OrderBy(x => x.Id).ToList();
            // ToList keeps Records a List so that Add still works. The setter also creates a fresh
            // enumerator, so the next First starts at the lowest Id.
            Records = temp;
        }

        /// <summary>
        /// Filters codes against the ProcessDataCode enum. For example, 305 is declared and is
        /// handled, while 310 is not and returns UnknownProcessDataCode, so
        /// ProcessDataCodeInterpreter.Do moves on to the next report data object.
        /// </summary>
        public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            ProcessDataResult dataResult = ProcessDataResult.UnknownProcessDataCode;

            if (Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                dataResult = InterpretDataCode(code, parameter);
            }

            return dataResult;
        }

        #region Steuerung-Enum
        /// <summary>
        /// Only values declared here reach InterpretDataCode, so a new code needs both a member
        /// here and a case in that switch.
        /// </summary>
        private enum ProcessDataCode
        {
            /// <summary>Steuercode für bislang fehlenden Code im ProcessDataCode-Enum zwecks rapider Fehlerredu</summary>
            PseudoCode = 0,
            Steuercode_87 = 87,
            Steuercode_88 = 88,
            SaldoVortragWaehrung = 103,
            AngabenZuMahnungen = 108,
            // Debitoren/Kreditoren / Konten Stammdaten
            PkID = 300,
            Adress = 301,
            ZweiterZugriff = 302,
            PkBezeichnung = 303,
            BuchungenAnz = 304,
            Bank = 305,
            Code = 306,
            Kontos = 307,
            Kontakt = 308,
            StandardZahlungsbedingung = 309,
            BuchungenBetraege = 311,
            EuIdent = 312,
            DatumBereinigung = 313,
            BuchungenAnzVorp = 314,
            Zahlungsart = 316,
            DurchschnittAnzahlMahnungen = 330,
            DurchschnittZahlungsfristTagen = 331,
            Einmalkunden = 342,
            HatMahngebuehren = 344,
            KeineMahnungen = 346,
            Mahnflag = 347,
            // 600er-Gruppe ist wichtigen Stammdaten-Infos vorbehalten
            Kurzname = 600,
            Firmenname_LL = 601,
        }
        #endregion

        #region Member
        private readonly Query.DebiKrediGenerator.Classes.ReportOptions reportOptions;
        private readonly Query.DebiKrediGenerator.Classes.DataStore dataStore;
        #endregion

        #region Methoden
        /// <summary>
        /// The result starts as Successful, and value codes keep it after sending their callback.
        /// The codes that change it are PseudoCode, Steuercode_88 and the four condition codes.
        /// </summary>
        private ProcessDataResult InterpretDataCode(int code, string parameter)
        {
            ProcessDataResult dataResult = ProcessDataResult.Successful;


            // With no current record, either because no First or Next has succeeded yet or because
            // there are no records, every code yields FalseConditionalBlock and no value is sent.
            if (Current == null)
            {
                dataResult = ProcessDataResult.FalseConditionalBlock;
                return dataResult;
            }

            // A fresh CallbackValue is made on each call, so fields set for an earlier code never
            // carry over.
            CallbackValue callbackValue = new CallbackValue();
            int.TryParse(parameter, out int parameterValue);

            //Steuerung: Was soll der Datacode tun?
            switch ((ProcessDataCode)code)
            {
                #region Steuercodes in chronologischer Reihenfolge

                // Declared in the enum but answered as unknown, so the dispatcher keeps looking
                // for another handler.
                case ProcessDataCode.PseudoCode:
                    dataResult = ProcessDataResult.UnknownProcessDataCode;
                    break;
                // These two return a fixed result whatever the current record holds: 87 always
                // gives Successful and 88 always gives FalseConditionalBlock.
                case ProcessDataCode.Steuercode_87:
                    dataResult = ProcessDataResult.Successful;
                    break;
                case ProcessDataCode.Steuercode_88:
                    dataResult = ProcessDataResult.FalseConditionalBlock;
                    break;
                case ProcessDataCode.SaldoVortragWaehrung:
                    callbackValue.ValueString = Current.Currency;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                // Returns Successful and sends nothing. ZweiterZugriff behaves the same way.
                case ProcessDataCode.AngabenZuMahnungen:
                    dataResult = ProcessDataResult.Successful;
                    break;
                #endregion

                #region Steuercodes für Debitoren-/Kreditoren-Stammdaten
                case ProcessDataCode.PkID:
                    callbackValue.ValueString = Current.PkID.ToString();
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.Adress:
                    callbackValue.ValueString = GetAdressInfo(code, parameter);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.ZweiterZugriff:
                    dataResult = ProcessDataResult.Successful;
                    break;
                case ProcessDataCode.PkBezeichnung:
                    callbackValue.ValueString = Current.PkBezeichnung;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                // Sends an amount that FibuBetraege chooses from the parameter.
                case ProcessDataCode.BuchungenAnz:
                    callbackValue.ValueZahl = FibuBetraege(code, parameter);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.Bank:
                    callbackValue.ValueString = GetBankInfo(code, parameter);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.Code:
                    callbackValue.ValueString = Current.Code;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.Kontos:
                    callbackValue.ValueString = GetKontoInfo(code, parameter);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.Kontakt:
                    callbackValue.ValueString = GetPersonInfo(code, parameter);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.StandardZahlungsbedingung:
                    callbackValue.ValueString = Current.StandardZahlungsbedingung;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.BuchungenBetraege:
                    callbackValue.ValueZahl = GetBuchungsangaben(code, parameter);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.EuIdent:
                    callbackValue.ValueString = Current.EuIdent;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.DatumBereinigung:
                    callbackValue.ValueString = Current.DatumBereinigung.ToString();
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                // GetAnzahlBuchungen builds its own CallbackValue, which replaces the one created
                // above.
                case ProcessDataCode.BuchungenAnzVorp:
                    callbackValue = GetAnzahlBuchungen(code, parameter);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.Zahlungsart:
                    callbackValue.ValueString = Current.Zahlungsart;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                // Reads the currentRecord field directly, which is the same object that Current
                // returns.
                case ProcessDataCode.DurchschnittAnzahlMahnungen:
                    callbackValue.ValueZahl = currentRecord.DurchschnAnzahlMahnungen;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.DurchschnittZahlungsfristTagen:
                    callbackValue.ValueZahl = GetDurchschnittZahlungsfrist();
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                // A condition code: Successful when the flag on the current record is true,
                // otherwise FalseConditionalBlock, and no value is sent. Codes 344 and 346 follow
                // the same pattern with their own flags.
                case ProcessDataCode.Einmalkunden:
                    if (Current.IstEinmalPersonenkonto)
                    {
                        dataResult = ProcessDataResult.Successful;
                    }
                    else
                    {
                        dataResult = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;
                case ProcessDataCode.HatMahngebuehren:
                    if (Current.HatMahngebühren)
                    {
                        dataResult = ProcessDataResult.Successful;
                    }
                    else
                    {
                        dataResult = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;
                case ProcessDataCode.KeineMahnungen:
                    if (Current.KeineMahnungen)
                    {
                        dataResult = ProcessDataResult.Successful;
                    }
                    else
                    {
                        dataResult = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;
                // The inverse of KeineMahnungen. A record with KeineMahnungen true gives
                // FalseConditionalBlock here and Successful under code 346, and a record with it
                // false gives the opposite.
                case ProcessDataCode.Mahnflag:
                    dataResult = ProcessDataResult.Successful;
                    if (Current.KeineMahnungen)
                    {
                        dataResult = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;
                // Codes 600 and 601 both go to Kontoangaben, which branches on the code as well as
                // on the parameter.
                case ProcessDataCode.Kurzname:
                    callbackValue.ValueString = Kontoangaben(code, parameter);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;
                case ProcessDataCode.Firmenname_LL:
                    callbackValue.ValueString = Kontoangaben(code, parameter);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, callbackValue);
                    break;

                #endregion

                default:
                    break;
            }

            return dataResult;
        }
        /// <summary>
        /// This class supports neither sorting by a field name nor positioning by a child object,
        /// so records are sorted with OrderBy instead.
        /// </summary>
        public override void SetSortingBy(string sortField) => throw new NotSupportedException();
        public override bool SetPositionByChild(IReportData reportData) => throw new NotSupportedException();

        #region Daten-Methode
        private decimal FibuBetraege(int code, string parameter)
        {
            // A parameter that does not parse as an integer becomes 0 and so returns
            // AktuellerBetrag_LaufendBetrag. Values other than 0 and 5 to 8, such as 2, return 0.
            int.TryParse(parameter, out int parameterValue);

            decimal betrag = 0;
            switch (parameterValue)
            {
                case 0:
                    betrag = Current.AktuellerBetrag_LaufendBetrag;
                    break;
                case 5:
                    betrag = Current.BuchungenHaben_BetragVorPeriode;
                    break;
                case 6:
                    betrag = Current.BuchungenSoll_BetragVorVorPeriode;
                    break;
                case 7:
                    betrag = Current.Kreditlimite;
                    break;
                case 8:
                    betrag = Current.Budget;
                    break;
                default:
                    break;
            }

            return betrag;
        }

        private string Kontoangaben(int code, string parameter)
        {
            // Code 600 with parameter 99 gives Kurzname, and with parameter 5 gives Strasse. Code
            // 601 returns PkBezeichnung only for parameter 1. Every other combination, including a
            // non-numeric parameter, returns an empty string.
            int.TryParse(parameter, out int parameterValue);
            string info = "";

            switch (code)
            {
                case 600:
                    switch (parameterValue)
                    {
                        case 1:
                            info = Current.PkBezeichnung;
                            break;
                        case 5:
                            info = Current.Strasse;
                            break;
                        case 6:
                            info = Current.Ort;
                            break;
                        case 99:
                            info = Current.Kurzname;
                            break;
                        default:
                            break;
                    }
                    break;
                case 601:
                    if (parameterValue == 1)
                    {
                        info = Current.PkBezeichnung;
                    }
                    break;
            }

            return info;
        }

        //Prozesscode 311
        private decimal GetBuchungsangaben(int code, string parameter)
        {
            // Parameters 0 and 3 both give BuchungenSoll_BetragAktuell, 1 gives
            // NettoSaldoLeitwaehrung, 2 gives SaldoVortrag and 4 gives
            // BuchungenHaben_BetragAktuell. Values outside 0 to 4 give 0, while a non-numeric
            // parameter parses to 0 and returns the Soll amount.
            decimal wert = 0;
            int.TryParse(parameter, out int parameterValue);

            switch (parameterValue)
            {
                case 0:
                    wert = Current.BuchungenSoll_BetragAktuell;
                    break;
                case 1:
                    wert = Current.NettoSaldoLeitwaehrung;
                    break;
                case 2:
                    wert = Current.SaldoVortrag;
                    break;
                case 3:
                    wert = Current.BuchungenSoll_BetragAktuell;
                    break;
                case 4:
                    wert = Current.BuchungenHaben_BetragAktuell;
                    break;
                default:
                    break;
            }

            return wert;
        }

        private CallbackValue GetAnzahlBuchungen(int code, string parameter)
        {
            // Counts are sent as strings, not as ValueZahl. Parameter 3 adds both counts, so 4
            // Haben and 6 Soll bookings give "10". For an unknown parameter, the returned
            // CallbackValue has no field set.
            CallbackValue callbackValue = new CallbackValue();
            int.TryParse(parameter, out int parameterValue);

            switch (parameterValue)
            {
                case 0:
                    callbackValue.ValueString = Current.BuchungenSoll_Anz.ToString();
                    break;
                case 1:
                    callbackValue.ValueString = Current.BuchungenHaben_Anz.ToString();
                    break;
                case 2:
                    callbackValue.ValueString = Current.AktuellerBetrag_LaufendAnz.ToString();
                    break;
                case 3:
                    callbackValue.ValueString = Convert.ToString(Current.BuchungenHaben_Anz + Current.BuchungenSoll_Anz);
                    break;
                default:
                    break;
            }

            return callbackValue;
        }

        private string GetBankInfo(int code, string parameter)
        {
            // Parameters 2 to 5 select Bankverbindung, StandardZahlungsbedingung, BankIDIntern and
            // IBAN, and 0, 1 or any other value return an empty string. Parameter 3 returns the
            // same field that code 309 sends.
            int.TryParse(parameter, out int parameterValue);
            string info = "";

            switch (parameterValue)
            {
                case 2:
                    info = Current.Bankverbindung;
                    break;
                case 3:
                    info = Current.StandardZahlungsbedingung;
                    break;
                case 4:
                    info = Current.BankIDIntern;
                    break;
                case 5:
                    info = Current.IBAN;
                    break;
                default:
                    break;
            }

            return info;
        }

        private string GetPersonInfo(int code, string parameter)
        {
            // Parameter 0 gives KontaktPerson and 1 gives TelefonGeschaeft; anything else gives an
            // empty string. A non-numeric parameter counts as 0.
            int.TryParse(parameter, out int parameterValue);
            string info = "";

            switch (parameterValue)
            {
                case 0:
                    info = Current.KontaktPerson;
                    break;
                case 1:
                    info = Current.TelefonGeschaeft;
                    break;
                default:
                    break;
            }

            return info;
        }

        private string GetAdressInfo(int code, string parameter)
        {
            // Only parameter 0 returns data, namely AdressId. Parameter 1 and every other value
            // return an empty string.
            int.TryParse(parameter, out int parameterValue);
            string info = "";

            switch (parameterValue)
            {
                case 0:
                    info = Current.AdressId;
                    break;
                case 1:
                    info = "";
                    break;
                default:
                    break;
            }
            return info;
        }

        private string GetKontoInfo(int code, string parameter)
        {
            // Parameters 0, 2 and 3 select FibuKonto, Gegenkonto and AkontoKonto. Parameter 1 and
            // all other values return an empty string.
            int.TryParse(parameter, out int parameterValue);
            string info = "";

            switch (parameterValue)
            {
                case 0:
                    info = Current.FibuKonto;
                    break;
                case 2:
                    info = Current.Gegenkonto;
                    break;
                case 3:
                    info = Current.AkontoKonto;
                    break;
                default:
                    break;
            }
            return info;
        }

        private decimal GetDurchschnittZahlungsfrist()
        {
            return Current.DurchschnittZahlungsfristTagen;
        }
        #endregion

        #endregion
    }
}
