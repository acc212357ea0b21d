/*
 * Answers list&label data-code callbacks for a report that prints account statements, working on
 * one PkAuszugAggregat record at a time. Records are first collected with Add, then sorted by
 * OrderBy, which also marks the last one. InterpretProcessDataCode is then called once for each
 * data code. It rejects integers that are not in ProcessDataCode and passes the rest to
 * InterpretDataCode. That method reads the inherited Current record, the report options and the
 * EOF, FirstData and Recap flags and recap index in the shared DataStore. Field values go back
 * through Helper.Reporting.SendValueBack on DataStoreCallback. The returned ProcessDataResult
 * tells list&label whether to print a block, hide it or insert a form feed.
 */
using Belvara.Addin.Reporting.Helper;
using Belvara.Components.Reporting;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;

namespace Belvara.Addin.Reporting.ReportData
{
    using System.Linq;
    using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
    using Belvara.Addin.Reporting.ReportData.Aggregate;
    using AnzeigeWaehrung = Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes.Global.AnzeigeWaehrung;

    /// <summary>
    /// Encapsulates logic, which decides, which set of data codes has to be evaluated.
    /// </summary>
    internal class PkAuszug : ReportDataBase<PkAuszugAggregat>
    {
       
        /// <summary>
        /// Report options read during interpretation: the extra title, the ZeitraumVon/ZeitraumBis
        /// period, NeueSeiteProPK for page breaks and CalcFWKurs for the currency label.
        /// </summary>
        ReportOptions reportOptions;
        /// <summary>
        /// Shared run state that this class only reads: the EOF, FirstData and Recap flags and the
        /// recap elements addressed by RecapIdx.
        /// </summary>
        DataStore dataStore;
        /// <summary>
        /// Hands the process data table to the base class and sets the inherited records and
        /// recordEnumerator fields to a new empty list and an enumerator over it.
        /// </summary>
        public PkAuszug(ProcessDataCodeInterpreter.ProcessDataTable processDataTable, ReportOptions reportOptions, DataStore dataStore) :base(processDataTable)
        {
            records = new List<PkAuszugAggregat>();
            recordEnumerator = records.GetEnumerator();
            this.reportOptions = reportOptions;
            this.dataStore = dataStore;

        }
        public void Add(PkAuszugAggregat pKAuszug)
        {
            // Builds a new list from the existing Records, or from an empty sequence when Records
            // is null, and appends the one item. The result is assigned through the Records
            // setter. Duplicates are kept, and every call copies the whole list, so adding n
            // records costs O(n²) in total.
            Records = (Records ?? Enumerable.Empty<PkAuszugAggregat>()).Concat(new[] { pKAuszug }).ToList();
        }



        /// <summary>
        /// Must run after all Add calls. It sorts ascending by Id; LINQ OrderBy is stable, so
        /// records with equal Ids keep their insertion order. It then sets LastElement on the final
        /// record. With no records, list[list.Count - 1] becomes list[-1] and throws
        /// ArgumentOutOfRangeException. Flags already set on other records are not cleared here.
        /// </summary>
        public void OrderBy()
        {
            var list = Records.OrderBy(x => x.Id).ToList();
            list[list.Count - 1].LastElement = true;
            Records = list.ToList();
        }

        #region IReportData


        /// <summary>
        /// Companion to the prozess data code for the CallbackHandler.
        /// The data codes defined here, MUST match the codes in list labels data listing.
        /// </summary>
        private enum ProcessDataCode
        {
            /// <summary>
            /// InterpretDataCode casts the raw int from list&amp;label straight to this enum. Any
            /// int not listed here fails the Enum.IsDefined check in InterpretProcessDataCode, so a
            /// new code needs a member here as well as a case in the switch.
            /// </summary>
            PseudoCode = 0, //Used to fill the first position of the array.
            Zusatztitel = 3,
            SeitenHoehe = 19,
            DatumVonBis = 54,
            /// <summary>
            /// GetValue matches SollBetrag and HabenBetrag by the literals 62 and 63, not by the
            /// enum, so changing these two values also requires changing those case labels.
            /// </summary>
            SollBetrag = 62,
            HabenBetrag = 63,
            FWKurs = 64,
            SaldoVortrag = 66,
            SollBetragTotal = 67,
            HabenBetragTotal = 68,
            SaldoZwischensummeFremdReport = 69,
            SaldoZwischensumme = 78,
            HatEineBuchung_80 = 80,
            ZeileBearbeitenWennDatensatzZuNeuemPKgehoert_81 = 81,
            ZeileBearbeitenWennaktuelleBuchungLetzteIst_82 = 82,
            AktuelleBuchungHatZweiteZeile = 83,
            ZeileBearbeitenWennErsteBuchungKontoOderErsterDatensatzNeuerSeite_85 = 85,
            WennErsteBuchungEinesKontosUndNichtErsterDatensatzNeuerSeite_86 = 86,
            BearbeitenWennNichtLetzterDatensatzEinerAuswertung_87 = 87,
            BearbeitenWennLetzterDatensatzEinerAuswertung_88 = 88,
            ZeileBearbeitenWennDatensatzKeinNeuesKontoOhneBuchungEnthält_90 = 90,
            RecapSteuerFlag = 100,
            RecapDaten = 101,
            Buchungsdatum = 251,
            Belegnummer = 252,
            DruckePunkt = 253,
            GKonto = 258,
            TextZeileNr1 = 259,
            TextZeileNr2 = 260,
            OPNr = 281,
            Amount = 283,
            AmountTax = 284,
            PKID = 300,
            Kontonummer = 307,
            ShowFremdwaehrung = 348,
            ShowLeitwaehrung = 349,
            Adresse = 600,
            Fremdwaehrung = 708,
            FremdwaehrungskuerzelBetr = 739,
        }
        /// <summary>
        /// Interpretes the data code.
        /// </summary>
        /// <param name="code">Data code from list&amp;label.</param>
        /// <param name="parameter">Parameter value from list&amp;label.</param>
        /// <returns>
        /// If the parameter value <code>Data_Codes.UNCHECKED</code> is returned,
        /// list&amp;label has to evaluate the parameter. Otherwise the value of the
        /// parameter is superfluous.
        /// </returns>
        public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            // Default for codes outside the enum. Such codes never reach InterpretDataCode and
            // never send a value back.
            ProcessDataResult returnValue = ProcessDataResult.UnknownProcessDataCode;

            // Enum.IsDefined on an int is true only for an exact member value. For example, 64 is
            // FWKurs and goes on, while 65 matches no member and yields UnknownProcessDataCode.
            if (Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                returnValue = InterpretDataCode(code, parameter);
            }

            return returnValue;
        }
        /// <summary>
        /// Interpretes the data code.
        /// </summary>
        /// <param name="code">Data code from list&amp;label.</param>
        /// <param name="parameter">Parameter value from list&amp;label.</param>
        /// <returns>
        /// If the parameter value <code>Data_Codes.UNCHECKED</code> is returned,
        /// list&amp;label has to evaluate the parameter. Otherwise the value of the
        /// parameter is superfluous.
        /// </returns>
        private ProcessDataResult InterpretDataCode(int code, string parameter)
        {
            // Cases that only send a value back leave this as Successful. Condition cases
            // overwrite it.
            ProcessDataResult returnValue = ProcessDataResult.Successful;

            // Without a current record, every code, PseudoCode included, answers
            // FalseConditionalBlock. This happens before the parameter is parsed, and no value is
            // sent back.
            if (this.Current == null)
            {
                returnValue = ProcessDataResult.FalseConditionalBlock;
                return returnValue;
            }

            CallbackValue returnCallbackValue = new CallbackValue();
            int parameterInt32;
            // If parsing fails, parameterInt32 stays 0. A null, empty or non-numeric parameter
            // therefore acts like "0": DatumVonBis shows the start date and GetValue picks the
            // ledger-currency field.
            Int32.TryParse(parameter, out parameterInt32);

            // Maps the parameter to a display currency: 1 gives Fremdwaehrung, 2 gives
            // Fremdwaehrung only for a foreign-currency record, and anything else gives
            // Leitwaehrung. It reads Current, which the null check above guarantees.
            var anzeigeWaehrung = this.GetWaehrungFuerReportAnzeige(parameterInt32);

            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.PseudoCode:
                    // PseudoCode passes the Enum.IsDefined check but is still reported as unknown
                    // to list&label.
                    returnValue = ProcessDataResult.UnknownProcessDataCode;
                    break;

                case ProcessDataCode.Zusatztitel:
                    
                    //Sendback
                    if (!string.IsNullOrEmpty(reportOptions.ZusatzTitel))
                    {
                        returnCallbackValue.ValueString = this.reportOptions.ZusatzTitel;
                    }//else empty Callback will clear the Field

                    // Sends the callback even when the title is null or empty. In that case the
                    // callback carries no string, and the field is cleared.
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.SeitenHoehe:
                    // Falls eine längere Liste benötigt werden
                    returnValue = ProcessDataResult.Successful;
                    break;
                case ProcessDataCode.DatumVonBis:
                    // A parameter of 0 selects ZeitraumVon, and any other value selects
                    // ZeitraumBis. For example, "1" prints the end date. The date is converted to
                    // local time and formatted with the current culture's short date pattern.
                    returnCallbackValue.ValueString = parameterInt32 == 0
                        ? reportOptions.ZeitraumVon.ToLocalTime().ToString(
                            System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
                        : reportOptions.ZeitraumBis.ToLocalTime().ToString(
                            System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.SollBetrag:
                    // GetValue leaves the callback empty when the selected amount is 0, so a zero
                    // debit prints as a blank field, not as 0.
                    returnCallbackValue = this.GetValue(code, parameterInt32);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.HabenBetrag:
                    returnCallbackValue = this.GetValue(code, parameterInt32);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.FWKurs:
                    returnCallbackValue = new CallbackValue();
                    // A rate of exactly 0 sends an empty callback, which clears the rate field.
                    if (this.Current.FWKurs != 0)
                    {
                        returnCallbackValue.ValueZahl = this.Current.FWKurs;
                    }//else empty Callback will clear the Field

                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;

                case ProcessDataCode.SaldoVortrag:
                    // In GetValue, SaldoVortrag handles parameters 0, 2 and 3. A parameter of 1
                    // matches no inner case, so an empty callback is sent.
                    returnCallbackValue = this.GetValue(code, parameterInt32);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.SollBetragTotal:
                    returnCallbackValue = this.GetValue(code, parameterInt32);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.HabenBetragTotal:
                    returnCallbackValue = this.GetValue(code, parameterInt32);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.SaldoZwischensummeFremdReport:
                    returnCallbackValue = this.GetValue(code, parameterInt32);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.SaldoZwischensumme:
                    returnCallbackValue = this.GetValue(code, parameterInt32);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.HatEineBuchung_80:
                    // The block shows only for a record with a document number above 0 while the
                    // DataStore EOF flag is false. For example, BelegNummer 0 keeps the block
                    // hidden whatever EOF holds.
                    returnValue = ProcessDataResult.FalseConditionalBlock;
                    if (Current.BelegNummer > 0 &&
                    !Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF))/*NOT Last record*/)
                    {
                        returnValue = ProcessDataResult.Successful;
                    }
                    break;
                case ProcessDataCode.ZeileBearbeitenWennDatensatzZuNeuemPKgehoert_81:
                    returnValue = ProcessDataResult.FalseConditionalBlock;
                    // A record that starts a PK returns Successful. If NeueSeiteProPK is set and
                    // this is not the first record of the run, it returns InsertFormFeed. The
                    // run's very first record therefore prints without a page break in front of
                    // it.
                    if (this.Current.FirstData)
                    {
                        returnValue = ProcessDataResult.Successful;
                        if (reportOptions.NeueSeiteProPK/*Neue Seite pro PK*/&&
                        !Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.FirstData))/*Not First record*/)
                        {
                            returnValue = ProcessDataResult.InsertFormFeed;
                        }
                    }
                    else
                    {
                        returnValue = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;
                case ProcessDataCode.ZeileBearbeitenWennaktuelleBuchungLetzteIst_82:
                    returnValue = ProcessDataResult.FalseConditionalBlock;
                    // Successful needs both the record's LastData flag and a false EOF flag. The
                    // last record of the whole run keeps this block hidden.
                    if (this.Current.LastData)
                    {
                        if (!Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF))/*NOT Last record*/)
                        {
                            returnValue = ProcessDataResult.Successful;
                        }
                    }
                    else
                    {
                        returnValue = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;
                case ProcessDataCode.AktuelleBuchungHatZweiteZeile:
                    returnValue = ProcessDataResult.FalseConditionalBlock;
                    // Shows the second-line block only when BuchungsTextZeile2 is neither null nor
                    // empty.
                    if (!string.IsNullOrEmpty(this.Current.BuchungsTextZeile2))
                    {
                        returnValue = ProcessDataResult.Successful;
                    }
                    break;
                case ProcessDataCode.ZeileBearbeitenWennErsteBuchungKontoOderErsterDatensatzNeuerSeite_85:
                    returnValue = ProcessDataResult.FalseConditionalBlock;
                    // The same FirstData test as code 81, but it never returns InsertFormFeed.
                    if (this.Current.FirstData )
                    {
                        returnValue = ProcessDataResult.Successful;
                    }
                    break;
                case ProcessDataCode.WennErsteBuchungEinesKontosUndNichtErsterDatensatzNeuerSeite_86:
                    returnValue = ProcessDataResult.FalseConditionalBlock;
                    // First row of an account that is not the first record of the run.
                    if (this.Current.FirstData &&
                    !Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.FirstData))/*Not First record*/)
                    {
                        returnValue = ProcessDataResult.Successful;
                    }
                    break;
                case ProcessDataCode.BearbeitenWennNichtLetzterDatensatzEinerAuswertung_87:
                    returnValue = ProcessDataResult.FalseConditionalBlock;
                    // Despite the name, the test requires FirstData on the current record as well
                    // as a false EOF flag.
                    if (this.Current.FirstData &&
                    !Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF))/*NOT Last record*/)
                    {
                        returnValue = ProcessDataResult.Successful;
                    }
                    break;
                case ProcessDataCode.BearbeitenWennLetzterDatensatzEinerAuswertung_88:
                    returnValue = ProcessDataResult.FalseConditionalBlock;
                    // Depends only on the DataStore EOF flag, not on any flag of the current
                    // record.
                    if (Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF)))/*Last record*/
                    {
                        // aktueller Satz ist der letzte Satz der Auswertung 
                        returnValue = ProcessDataResult.Successful;
                    }
                    break;
                case ProcessDataCode.ZeileBearbeitenWennDatensatzKeinNeuesKontoOhneBuchungEnthält_90:
                    returnValue = ProcessDataResult.FalseConditionalBlock;
                    // Three branches. A FirstData record returns Successful when EOF is false. A
                    // LastData record without FirstData returns Successful when EOF is false. Any
                    // other record returns FalseConditionalBlock.
                    if (this.Current.FirstData/*Buchungszeile vorhanden*/)
                    {
                        // aktuelle Zeile enthält eine Buchung
                        if (!Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF))/*Not last record */)
                        {
                            returnValue = ProcessDataResult.Successful;
                        }

                        // The inner if is the whole body of this unbraced if. A form feed
                        // therefore needs NeueSeiteProPK and a false FirstData flag, and it
                        // replaces the EOF-based result. Example: FirstData, EOF true,
                        // NeueSeiteProPK true and FirstData flag false gives InsertFormFeed, not
                        // FalseConditionalBlock.
                        if (reportOptions.NeueSeiteProPK)/*NeueSeiteProPK*/ 
                            if (!Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.FirstData))/*NOT First record*/ )
                        {
                            // es handelt sich um den ersten Satz eines Kontos der in 
                            // einer neuen Seite gedruckt werden soll
                            returnValue = ProcessDataResult.InsertFormFeed;
                        }
                    }
                    else if (this.Current.LastData/*ZeilenKontoLetzterDatensatz*/)
                    {
                        // aktueller Satz ist der letzte Satz eines Kontos ohne Buchungen

                        if (!Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF) /*NOT LastRecord*/))
                        {
                            returnValue = ProcessDataResult.Successful;
                        }
                    }
                    else
                    {
                        returnValue = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                #region Positionslisten
                case ProcessDataCode.RecapSteuerFlag:
                    // Parameters 1 (block header) and 10 (block body) show while the Recap flag is
                    // set. Parameter 11 shows only at EOF when Recap is not set, which is the last
                    // record before the recap. Any other parameter keeps the block hidden.
                    returnValue = ProcessDataResult.FalseConditionalBlock;
                    if (parameterInt32 == 1) //display block header
                    {
                        if (Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.Recap)))
                        {
                            returnValue = ProcessDataResult.Successful;
                        }
                    }
                    else if (parameterInt32 == 10) //display block
                    {
                        if (Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.Recap)))
                        {
                            returnValue = ProcessDataResult.Successful;
                        }
                        else
                        {
                            returnValue = ProcessDataResult.FalseConditionalBlock;
                        }
                    }
                    else if (parameterInt32 == 11) //last record before recap
                    {
                        if (Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF)) && //Last Record
                            !Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.Recap))) //not in recap loop
                        {
                            returnValue = ProcessDataResult.Successful;
                        }
                        else
                        {
                            returnValue = ProcessDataResult.FalseConditionalBlock;
                        }
                    }
                    break;

                case ProcessDataCode.RecapDaten:
                    // Outside the recap loop nothing is sent and the code still answers
                    // Successful.
                    if (Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.Recap))) //or Recap Page.
                    {
                        // Passes the raw parameter string, not parameterInt32.
                        // KontoRekapitulationValue converts it again, and that conversion throws
                        // on non-numeric text.
                        Helper.Reporting.SendValueBack(this.DataStoreCallback, this.KontoRekapitulationValue(parameter));
                    }
                    break;
                #endregion Positionslisten


                #region Saldoliste
                case ProcessDataCode.Buchungsdatum:
                    // During the recap loop the date is not sent, so the field keeps whatever
                    // list&label holds, and the result stays Successful. Belegnummer below follows
                    // the same rule.
                    if (!Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.Recap)))
                    {
                        returnCallbackValue.ValueString = 
                            this.Current.buchungdate.
                            ToLocalTime().
                            ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                        Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    }
                    break;
                case ProcessDataCode.Belegnummer:
                    if (!Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.Recap)))
                    {
                        returnCallbackValue.ValueString = this.Current.BelegNummer.ToString();
                        Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    }
                    break;
                case ProcessDataCode.DruckePunkt:
                    // Sends a single space, not an empty callback.
                    returnCallbackValue.ValueString = " ";
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.GKonto:
                    returnCallbackValue.ValueString = this.Current.GKonto;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.TextZeileNr1:
                    returnCallbackValue.ValueString = this.Current.BuchungsTextZeile1;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.TextZeileNr2:
                    returnCallbackValue.ValueString = this.Current.BuchungsTextZeile2;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.OPNr:
                    returnCallbackValue.ValueString = this.Current.OpId;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.PKID:
                    returnCallbackValue.ValueString = this.Current.PkID.ToString();
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.Kontonummer:
                    returnCallbackValue.ValueString = this.Current.Konto.ToString();
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                 #endregion Saldoliste
                #region Fremdwaehrung auf leitwaehrung

                // ShowFremdwaehrung and ShowLeitwaehrung both depend only on IstFremdwaehrung. For
                // any current record, exactly one of the two blocks is Successful.
                case ProcessDataCode.ShowFremdwaehrung:
                    returnValue = ProcessDataResult.FalseConditionalBlock;
                    if (this.Current.IstFremdwaehrung)
                    {
                        returnValue = ProcessDataResult.Successful;
                    }
                    break;
                case ProcessDataCode.ShowLeitwaehrung:
                    returnValue = ProcessDataResult.Successful;
                    if (this.Current.IstFremdwaehrung)
                    {
                        returnValue = ProcessDataResult.FalseConditionalBlock;
                    }

                    break;
                case ProcessDataCode.Adresse:
                    // Joins name and place with a comma and two spaces. For example, PkBezeichnung
                    // "A" and Ort "B" give "A,  B".
                    returnCallbackValue.ValueString = string.Format("{0},  {1}", this.Current.PkBezeichnung, this.Current.Ort);
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.Fremdwaehrung: //only showed in recap if difff FW is used
                    //used in FW recap section - firstData and EOF in the same section.
                    if (this.Current.IstFremdwaehrung)
                    {
                        returnCallbackValue.ValueString = this.Current.CurId.ToString();
                    }

                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                case ProcessDataCode.FremdwaehrungskuerzelBetr: //changed from datacode 261, used in recaps section
                    
                    // Foreign-currency records send their CurId. Ledger-currency records send the
                    // fixed text "CHF" only when CalcFWKurs is set. Otherwise an empty callback
                    // clears the field.
                    if (this.Current.IstFremdwaehrung)
                    {
                        // Fremdwaehrung immer anzeigen
                        returnCallbackValue.ValueString = this.Current.CurId.ToString();
                    }
                    else if (this.reportOptions.CalcFWKurs)
                    {
                        returnCallbackValue.ValueString = "CHF";
                    }//else empty
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, returnCallbackValue);
                    break;
                #endregion

            }

            // Value-only cases return Successful here. Condition cases return the result they set.
            return returnValue;
        }
        #endregion IReportData

        /// <summary>
        /// Sorting by field is not supported for this data source; a call throws
        /// NotSupportedException.
        /// </summary>
        public override void SetSortingBy(string sortField)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Positioning by a child data source is not supported either; a call throws
        /// NotSupportedException.
        /// </summary>
        public override bool SetPositionByChild(IReportData reportData)
        {
            throw new NotSupportedException();
        }
        #region private
        /// <summary>
        /// This overload does not read pKAuszug and works on this.Current. Parameter 1 gives
        /// Leitwaehrung, parameter 2 gives Fremdwaehrung for a foreign-currency record, and any
        /// other value gives Leitwaehrung. For parameter 1 it differs from the single-argument
        /// overload, which returns Fremdwaehrung.
        /// </summary>
        private AnzeigeWaehrung GetWaehrungFuerReportAnzeige(int Parameter, PkAuszug pKAuszug)
        {
            AnzeigeWaehrung auzeigeWaehrung = AnzeigeWaehrung.Leitwaehrung;

            if (Parameter == 1)
            {
                //LW immer anzeigen
                auzeigeWaehrung = AnzeigeWaehrung.Leitwaehrung;
            }
            else if (Parameter == 2)
            {
                if (this.Current.IstFremdwaehrung)
                {
                    auzeigeWaehrung = AnzeigeWaehrung.Fremdwaehrung;
                }
                else
                {
                    auzeigeWaehrung = AnzeigeWaehrung.Leitwaehrung;
                }
            }
            else
            {
                if (this.Current.IstFremdwaehrung)
                {
                    //nicht anzeigen - mit LW nochmals ausdrucken
                    auzeigeWaehrung = AnzeigeWaehrung.Leitwaehrung;
                }
                else
                {
                    auzeigeWaehrung = AnzeigeWaehrung.Leitwaehrung;
                }
            }
            return auzeigeWaehrung;
        }

        /// <summary>
        /// Reads the recap element at dataStore.RecapIdx. Parameter 0 gives the account as text, 1
        /// the currency, 2 and 3 the amount as text, and 4 the amount as a number. Any other
        /// parameter returns an empty callback.
        /// </summary>
        private CallbackValue KontoRekapitulationValue(string parameter)
        {
            CallbackValue returnValue = new CallbackValue();

            // Convert.ToInt32 returns 0 for a null string, which selects the account, and throws
            // FormatException for non-numeric text.
            int parameterInt32 = Convert.ToInt32(parameter);

            decimal geleseneZahl = 0m;
            switch (parameterInt32)
            {
                case 0: //Konto
                    returnValue.ValueString = dataStore.GetRecapElement(dataStore.RecapIdx).Konto.ToString();
                    break;
                case 1: //Waehrung
                    returnValue.ValueString = dataStore.GetRecapElement(dataStore.RecapIdx).Currency.ToString();
                    break;
                case 2: //Betrag
                    returnValue.ValueString = dataStore.GetRecapElement(dataStore.RecapIdx).Betrag.ToString();
                    break;
                case 3: //Betrag
                    returnValue.ValueString = dataStore.GetRecapElement(dataStore.RecapIdx).Betrag.ToString();
                    break;
                case 4: //Betrag als Zahl
                    // Converts Betrag to text and parses it back with the current culture. If the
                    // text does not parse as a decimal, geleseneZahl stays 0 and 0 is sent.
                    Decimal.TryParse(dataStore.GetRecapElement(dataStore.RecapIdx).Betrag.ToString(), out geleseneZahl);
                    returnValue.ValueZahl = geleseneZahl;
                    break;

            }

            return returnValue;
        }

      
        
        /// <summary>
        /// Erstellt den Rückgabewert für die Buchung
        /// </summary>
        /// <param name="anzeigeWaehrung">Leitwaehrung/Lebwaehrung</param>
        /// <returns>       CallbackValue</returns>
        private CallbackValue SaldoVortragValue(AnzeigeWaehrung anzeigeWaehrung)
        {
            // Unlike SollValue and HabenValue, this sets ValueZahl even when the balance is 0, so
            // a zero carry-forward prints as a number.
            return new CallbackValue { ValueZahl = SaldoVortrag(anzeigeWaehrung) };
        }
        /// <summary>
        /// returns saldovortrag
        /// </summary>
        /// <param name="anzeigeWaehrung">Leitwaehrung/Lebwaehrung</param>
        /// <returns>Betrag</returns>
        private decimal SaldoVortrag(AnzeigeWaehrung anzeigeWaehrung)
        {
            decimal returnValue = 0m;
            // Fremdwaehrung reads the foreign-currency carry-forward VortragFW; every other
            // display currency reads the ledger Vortrag.
            if (anzeigeWaehrung == AnzeigeWaehrung.Fremdwaehrung)
            {
                returnValue = this.Current.VortragFW;
            }
            else
            {
                returnValue = this.Current.Vortrag;
            }
            return returnValue;
        }


        /// <summary>
        /// The overload InterpretDataCode calls. Parameter 1 forces Fremdwaehrung. Parameter 2
        /// follows the record's IstFremdwaehrung flag. Any other value, including the 0 from a
        /// failed parse, gives Leitwaehrung, because both inner branches return it.
        /// </summary>
        private AnzeigeWaehrung GetWaehrungFuerReportAnzeige(int Parameter)
        {
            AnzeigeWaehrung auzeigeWaehrung = AnzeigeWaehrung.Leitwaehrung;

            if (Parameter == 1)
            {
                //FW immer anzeigen
                auzeigeWaehrung = AnzeigeWaehrung.Fremdwaehrung;
            }
            else if (Parameter == 2)
            {
                if (this.Current.IstFremdwaehrung)
                {
                    auzeigeWaehrung = AnzeigeWaehrung.Fremdwaehrung;
                }
                else
                {
                    auzeigeWaehrung = AnzeigeWaehrung.Leitwaehrung;
                }
            }
            else
            {
                if (this.Current.IstFremdwaehrung)
                {
                    //nicht anzeigen - mit LW nochmals ausdrucken
                    auzeigeWaehrung = AnzeigeWaehrung.Leitwaehrung;
                }
                else
                {
                    auzeigeWaehrung = AnzeigeWaehrung.Leitwaehrung;
                }
            }
            return auzeigeWaehrung;
        }


        /// <summary>
        /// Saldoliste
        /// Gets the value, which is needed to perform a code callback of list&amp;label .
        /// </summary>
        /// <param name="code">A data code, that is handled in Interpret Data Code</param>
        /// <param name="parameterInt32">Parameter (normaly int) given with data code (from l&amp;l)</param>
        /// <returns>
        /// A callback value formatted as string or numeric.
        /// </returns>
        private CallbackValue GetValue(int code, int parameterInt32)
        {
            decimal value = 0;
            CallbackValue returnCallbackValue = new CallbackValue();

            switch (code)
            {
                // Literal 62 and 63 stand for SollBetrag and HabenBetrag; the other cases cast the
                // enum.
                case 62: //SollBetrag
                    switch (parameterInt32)
                    {
                        case 0: //Leitwaehrung
                            value = this.Current.Soll;
                            break;
                        case 1: //Fremdwaehrung
                            value = this.Current.SollFW;
                            break;
                        case 2: //DruckeDiffFWIstLw
                            value = this.Current.SollAccordingFWStatus;
                            break;
                    }
                    // A zero amount leaves the callback empty so the field prints blank. For
                    // example, Soll 0 with parameter 0 sends nothing numeric, while Soll 12.50
                    // sends 12.50.
                    if (value != 0)
                    {
                        returnCallbackValue.ValueZahl = value;
                    }//else empty Callback will clear the Field

                    break;
                case 63://HabenBetrag
                    switch (parameterInt32)
                    {
                        case 0: //Leitwaehrung
                            value = this.Current.Haben;
                            break;
                        case 1: //Fremdwaehrung
                            value = this.Current.HabenFW;
                            break;
                        case 2: //DruckeDiffFWIstLw
                            value = this.Current.HabenAccordingFWStatus;
                            break;
                    }

                    if (value != 0)
                    {
                        returnCallbackValue.ValueZahl = value;
                    }//else empty Callback will clear the Field

                    break;
                case (int)ProcessDataCode.SaldoVortrag:
                    switch (parameterInt32)
                    {
                        case 0: //Leitwaehrung
                            // Carry-forward values are sent even when they are 0; there is no zero
                            // check as there is for debit and credit.
                            returnCallbackValue.ValueZahl = this.Current.Vortrag;
                            break;
                        // Parameter 2 follows the record's currency: VortragFW for a
                        // foreign-currency record, Vortrag otherwise.
                        case 2: //DruckeDiffFWIstLw
                            //Accoding Filter in printing
                            if (this.Current.IstFremdwaehrung)
                            {
                                returnCallbackValue.ValueZahl = this.Current.VortragFW;
                            }
                            else
                            {
                                returnCallbackValue.ValueZahl = this.Current.Vortrag;
                            }
                            break;
                        // Parameter 3 sends the ledger carry-forward only for foreign-currency
                        // records. Ledger-currency records get an empty string instead of a
                        // number.
                        case 3: //IstFW
                            //empty as new page 
                            if (this.Current.IstFremdwaehrung)
                            {
                                returnCallbackValue.ValueZahl = this.Current.Vortrag;
                            }
                            else
                            {
                                returnCallbackValue.ValueString = string.Empty;
                            }
                            break;
                    }
                    break;
                // Totals are sent as numbers even when 0. Parameter 3 or higher matches no case
                // and leaves the callback empty.
                case (int)ProcessDataCode.SollBetragTotal:
                    switch (parameterInt32)
                    {
                        case 0: //Leitwaehrung
                            returnCallbackValue.ValueZahl = this.Current.SollTotalPK;
                            break;
                        case 1: //Fremdwaehrung
                            returnCallbackValue.ValueZahl = this.Current.SollFWTotalPK;
                            break;
                        case 2: //DruckeDiffFWIstLw
                            returnCallbackValue.ValueZahl = this.Current.SollTotalPKAccordingFWStatus;
                            break;
                    }

                    break;
                case (int)ProcessDataCode.HabenBetragTotal:
                    switch (parameterInt32)
                    {
                        case 0: //Leitwaehrung
                            returnCallbackValue.ValueZahl = this.Current.HabenTotalPK;
                            break;
                        case 1: //Fremdwaehrung
                            returnCallbackValue.ValueZahl = this.Current.HabenFWTotalPK;
                            break;
                        case 2: //DruckeDiffFWIstLw
                            returnCallbackValue.ValueZahl = this.Current.HabenTotalPKAccordingFWStatus;
                            break;
                    }
                    break;
                case (int)ProcessDataCode.SaldoZwischensummeFremdReport:
                    switch (parameterInt32)
                    {
                        case 0: //Leitwaehrung
                            returnCallbackValue.ValueZahl = this.Current.Saldo;
                            break;
                        case 1: //Fremdwaehrung
                            returnCallbackValue.ValueZahl = this.Current.SaldoFW;
                            break;
                        case 2: //DruckeDiffFWIstLw
                            returnCallbackValue.ValueZahl = this.Current.SaldoAccordingFWStatus;
                            break;
                        case 3: //SaldoSummiert
                            // Reads BetragLWSummiert from the inherited currentRecord field rather
                            // than through Current.
                            returnCallbackValue.ValueZahl = this.currentRecord.BetragLWSummiert;
                            break;
                    }
                    break;
                case (int)ProcessDataCode.SaldoZwischensumme:
                    switch (parameterInt32)
                    {
                        case 0: //Leitwaehrung
                            returnCallbackValue.ValueZahl = this.Current.Saldo;
                            break;
                        case 1: //Fremdwaehrung
                            returnCallbackValue.ValueZahl = this.Current.SaldoFW;
                            break;
                        case 2: //DruckeDiffFWIstLw
                            // For this code, parameter 2 sends the ledger Saldo whatever the
                            // record's currency. Code 69 sends SaldoAccordingFWStatus for the same
                            // parameter.
                            returnCallbackValue.ValueZahl = this.Current.Saldo;
                            break;
                        case 3:
                            //If step saldo = 0, there a an other than leitwaehrung saldo than the current one.
                            //The following function will be called sencond time, to print the saldo of the right currency.
                            //At this time the step saldo of leitwaehrung will be zero
                            if (this.Current.BetragLWAcordingBookType == 0)
                            {
                                returnCallbackValue.ValueString = string.Empty;
                            }
                            else
                            {
                                // A non-zero amount for the booking type is sent as a number.
                                returnCallbackValue.ValueZahl = this.Current.BetragLWAcordingBookType;
                            }
                            break;
                    }
                    break;

            }
            return returnCallbackValue;
        }


        /// <summary>
        /// Replaces a callback whose ValueZahl is 0 with a new empty one, so the field is cleared.
        /// Any other callback is returned as the same instance.
        /// </summary>
        private CallbackValue HintNullDecimalValue(CallbackValue callbackValue)
        {
            if (callbackValue.ValueZahl == 0)
            {
                return new CallbackValue();
            }
            return callbackValue;
        }
        /// <summary>
        /// Erstellt den Rückgabewert für die Soll-Total
        /// </summary>
        /// <param name="anzeigeWaehrung">Leitwaehrung/Lebwaehrung</param>
        /// <returns>CallbackValue</returns>
        private CallbackValue SollTotalPKValue(AnzeigeWaehrung anzeigeWaehrung)
        {
            // Sets ValueZahl even for a zero total. Which total is chosen depends on SollTotalPK.
            return new CallbackValue { ValueZahl = SollTotalPK(anzeigeWaehrung) };
        }
        /// <summary>
        /// returns soll total
        /// </summary>
        /// <param name="anzeigeWaehrung">Leitwaehrung/Lebwaehrung</param>
        /// <returns>Betrag</returns>
        private decimal SollTotalPK(AnzeigeWaehrung anzeigeWaehrung)
        {
            decimal returnValue = 0m;
            // Fremdwaehrung selects the foreign-currency PK total; every other display currency
            // selects the ledger total.
            if (anzeigeWaehrung == AnzeigeWaehrung.Fremdwaehrung)
            {
                returnValue = this.Current.SollFWTotalPK;
            }
            else
            {
                returnValue = this.Current.SollTotalPK;
            }
            return returnValue;
        }
        /// <summary>
        /// Erstellt den Rückgabewert für die Haben-Total
        /// </summary>
        /// <param name="anzeigeWaehrung">Leitwaehrung/Lebwaehrung</param>
        /// <returns>CallbackValue</returns>
        private CallbackValue HabenTotalPKValue(AnzeigeWaehrung anzeigeWaehrung)
        {
            // Like SollTotalPKValue, it sends a zero total as a number, not as an empty field.
            return new CallbackValue { ValueZahl = HabenTotalPK(anzeigeWaehrung) };
        }
        /// <summary>
        /// returns haben total
        /// </summary>
        /// <param name="anzeigeWaehrung">Leitwaehrung/Lebwaehrung</param>
        /// <returns>Betrag</returns>
        private decimal HabenTotalPK(AnzeigeWaehrung anzeigeWaehrung)
        {
            decimal returnValue = 0m;
            // Fremdwaehrung selects HabenFWTotalPK, and everything else selects HabenTotalPK.
            if (anzeigeWaehrung == AnzeigeWaehrung.Fremdwaehrung)
            {
                returnValue = this.Current.HabenFWTotalPK;
            }
            else
            {
                returnValue = this.Current.HabenTotalPK;
            }
            return returnValue;
        }
        /// <summary>
        /// Erstellt den Rückgabewert für Haben
        /// </summary>
        /// <param name="anzeigeWaehrung">Leitwaehrung/Lebwaehrung</param>  
        /// <returns>      CallbackValue</returns>
        private CallbackValue HabenValue(AnzeigeWaehrung anzeigeWaehrung)
        {
            decimal haben = 0;
            CallbackValue returnCallbackValue = new CallbackValue();

            haben = Haben(anzeigeWaehrung);
            // A credit of 0 leaves the callback empty, the same rule GetValue applies to code 63.
            if (haben != 0)
            {
                returnCallbackValue.ValueZahl = haben;
            }//else empty Callback will clear the Field

            return returnCallbackValue;
        }
        /// <summary>
        /// Returns haben
        /// </summary>
        /// <param name="anzeigeWaehrung">Leitwaehrung/Lebwaehrung</param>  
        /// <returns>      decimal</returns>
        private decimal Haben(AnzeigeWaehrung anzeigeWaehrung)
        {
            decimal returnValue = 0m;
            // Fremdwaehrung reads HabenFW; every other display currency reads the ledger Haben.
            if (anzeigeWaehrung == AnzeigeWaehrung.Fremdwaehrung)
            {
                returnValue = this.Current.HabenFW;
            }
            else
            {
                returnValue = this.Current.Haben;
            }

            return returnValue;
        }
        /// <summary>
        /// Erstellt den Rückgabewert für die Soll
        /// </summary>
        /// <param name="anzeigeWaehrung">Leitwaehrung/Lebwaehrung</param>  
        /// <returns>      Callback Value</returns>
        private CallbackValue SollValue(AnzeigeWaehrung anzeigeWaehrung)
        {
            decimal soll = 0;
            CallbackValue returnCallbackValue = new CallbackValue();

            soll = Soll(anzeigeWaehrung);
            // A debit of 0 leaves the callback empty, matching GetValue's handling of code 62.
            if (soll != 0)
            {
                returnCallbackValue.ValueZahl = soll;
            }//else empty Callback will clear the Field

            return returnCallbackValue;
        }
        /// <summary>
        /// Returns soll
        /// </summary>
        /// <param name="anzeigeWaehrung">Leitwaehrung/Lebwaehrung</param>  
        /// <returns>      decimal</returns>
        private decimal Soll(AnzeigeWaehrung anzeigeWaehrung)
        {
            decimal returnValue = 0m;
            // Fremdwaehrung reads SollFW; every other display currency reads the ledger Soll.
            if (anzeigeWaehrung == AnzeigeWaehrung.Fremdwaehrung)
            {
                returnValue = this.Current.SollFW;
            }
            else
            {
                returnValue = this.Current.Soll;
            }

            return returnValue;
        }
        /// <summary>
        /// Erstellt den Rückgabewert für die Buchung
        /// </summary>
        /// <param name="anzeigeWaehrung">Leitwaehrung/Lebwaehrung</param>  
        /// <returns>      CallbackValue</returns>
        private CallbackValue SaldoValue(AnzeigeWaehrung anzeigeWaehrung)
        {
            // The balance is sent as a number even when it is 0.
            return new CallbackValue { ValueZahl = Saldo(anzeigeWaehrung) };
        }
        /// <summary>
        /// Erstellt den Rückgabewert für die Buchung
        /// </summary>
        /// <param name="anzeigeWaehrung">Leitwaehrung/Lebwaehrung</param>
        /// <returns>Betrag</returns>
        private decimal Saldo(AnzeigeWaehrung anzeigeWaehrung)
        {
            decimal returnValue = 0m;
            // Fremdwaehrung selects SaldoFW, and everything else selects the ledger Saldo.
            if (anzeigeWaehrung == AnzeigeWaehrung.Fremdwaehrung)
            {
                returnValue = this.Current.SaldoFW;
            }
            else
            {
                returnValue = this.Current.Saldo;
            }
            return returnValue;
        }




        #endregion private
    }
}
