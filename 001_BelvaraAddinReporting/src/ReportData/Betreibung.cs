/*
 * Serves per-record values and show/hide decisions to a report engine for a list of
 * BetreibungAggregat records. The engine calls InterpretProcessDataCode with a numeric code and a
 * string parameter. Codes missing from the private enum are answered as unknown, and the rest go
 * to InterpretDataCode, which reads the record at Current. Conditional codes answer Successful or
 * FalseConditionalBlock from record flags, from the Mathnstufe level checked against the threshold
 * 3, and from the EOF and Recap flags in the shared DataStore. Value codes fill a CallbackValue
 * and push it back through DataStoreCallback, while counts are computed over all of Records rather
 * than Current.
 */
namespace Belvara.Addin.Reporting.ReportData
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Belvara.Addin.Reporting.Helper;
    using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
    using static Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes.Global;
    using Belvara.Addin.Reporting.ReportData.Aggregate;

    internal class Betreibung : ReportDataBase<BetreibungAggregat>
    {
        /// <summary>
        /// Sorting is not available for this report, so any call throws NotSupportedException.
        /// </summary>
        public override void SetSortingBy(string sortField)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Positioning by a child report is not available either, so any call throws
        /// NotSupportedException.
        /// </summary>
        public override bool SetPositionByChild(IReportData reportData)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Supplies only Stichdatum, which the Stichtag code formats.
        /// </summary>
        private ReportOptions reportOptions;

        /// <summary>
        /// Shared store that supplies the EOF and Recap flags and the recap element whose
        /// TotalBetrag the RecapSumme code sends.
        /// </summary>
        private DataStore dataStore;

        /// <summary>
        /// Mathnstufe values strictly above this count as due for Betreibung: 4 passes the checks
        /// below, 3 does not.
        /// </summary>
        private const int cSchwelleZwischenMahnungUndBetreibung = 3;

        /// <summary>
        /// Starts with an empty list; records are appended afterwards through Add.
        /// </summary>
        public Betreibung(ProcessDataCodeInterpreter.ProcessDataTable processDataTable, ReportOptions reportOptions, DataStore dataStore)
            : base(processDataTable)
        {
            this.records = new List<BetreibungAggregat>();
            this.recordEnumerator = this.records.GetEnumerator();

            this.reportOptions = reportOptions;
            this.dataStore = dataStore;
        }

        /// <summary>
        /// The cast succeeds only while Records yields a List&lt;BetreibungAggregat&gt;, such as
        /// the one the constructor creates.
        /// </summary>
        public void Add(BetreibungAggregat betreibungAggregat)
        {
            ((List<BetreibungAggregat>)this.Records).Add(betreibungAggregat);
        }

        /// <summary>
        /// Filters codes before dispatch. For example, code 101 is not in ProcessDataCode and
        /// returns UnknownProcessDataCode without touching Current, while 0 passes the filter and
        /// InterpretDataCode answers it.
        /// </summary>
        public override Components.Reporting.ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            Components.Reporting.ProcessDataResult result = Components.Reporting.ProcessDataResult.UnknownProcessDataCode;

            if (Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                result = this.InterpretDataCode(code, parameter);
            }

            return result;
        }

        /// <summary>
        /// The numeric values are the codes received from the report template, and only codes
        /// listed here pass the Enum.IsDefined check.
        /// </summary>
        private enum ProcessDataCode
        {
            PseudoCode = 0,
            ShowAdresse = 80,
            ShowAdresse2 = 84,
            LetztesElementEinesPK = 86,
            RecapFlag = 88,
            Sprachcode = 89,
            BetreibungUndMahnung = 92,
            OPStehtNichtZurBetreibungAn = 93,
            OPMitUndOhneBetreibung = 94,
            OPFuerBetreibungKursiv = 95,
            UeberfaelligeOP = 96,
            Code97 = 97,
            RecapSumme = 100,
            TotalOffen = 102,
            Stichtag = 103,
            AnzahlPersonenkonti = 104,
            SpracheMahntextLundL = 106,
            Mahnstufe = 150,
            Rechnungsdatum = 408,
            PKNr = 300,
            OPNr = 400,
            Text = 405,
            Rechnungsbetrag = 412,
            Firmenbezeichnung = 600,
            Waehrung = 739,
        }

        /// <summary>
        /// Value codes keep the initial Successful result, while conditional codes first set
        /// FalseConditionalBlock and switch to Successful only when their test holds.
        /// </summary>
        private Components.Reporting.ProcessDataResult InterpretDataCode(int code, string parameter)
        {
            Components.Reporting.ProcessDataResult result = Components.Reporting.ProcessDataResult.Successful;

            // Without a current record, every code, including value codes, returns
            // FalseConditionalBlock and sends no value.
            if (this.Current == null)
            {
                result = Components.Reporting.ProcessDataResult.FalseConditionalBlock;
                return result;
            }

            CallbackValue cbv = new CallbackValue();
            Int32.TryParse(parameter, out var parameterNumber);

            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.PseudoCode:

                    // Dieser Code wird benötigt um einen Recap in den Kopfbereich einfügen zu können
                    result = Components.Reporting.ProcessDataResult.UnknownProcessDataCode;

                    break;

                // Shows the block whenever the store's EOF flag is false, for every record.
                case ProcessDataCode.ShowAdresse:
                    result = Components.Reporting.ProcessDataResult.FalseConditionalBlock;

                    if (!Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF)))
                    {
                        result = Components.Reporting.ProcessDataResult.Successful;
                    }

                    break;

                // Like ShowAdresse, but only on a record marked FirstData, so the block appears
                // once at the start of a group.
                case ProcessDataCode.ShowAdresse2:
                    result = Components.Reporting.ProcessDataResult.FalseConditionalBlock;

                    if (this.Current.FirstData)
                    {
                        if (!Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF)))
                        {
                            result = Components.Reporting.ProcessDataResult.Successful;
                        }
                    }

                    break;

                // Passes only on a record marked LastData, and only while EOF is false.
                case ProcessDataCode.LetztesElementEinesPK:
                    result = Components.Reporting.ProcessDataResult.FalseConditionalBlock;

                    if (this.Current.LastData)
                    {
                        if (!Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF)))
                        {
                            result = Components.Reporting.ProcessDataResult.Successful;
                        }
                    }

                    break;

                // Reads the store's Recap flag, not the current record.
                case ProcessDataCode.RecapFlag:
                    result = Components.Reporting.ProcessDataResult.FalseConditionalBlock;

                    if (Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.Recap)))
                    {
                        result = Components.Reporting.ProcessDataResult.Successful;
                    }

                    break;

                // Exact, case-sensitive string comparison against the parameter. A null Sprachcode
                // would throw here.
                case ProcessDataCode.Sprachcode:
                    result = Components.Reporting.ProcessDataResult.FalseConditionalBlock;

                    if (this.Current.Sprachcode.Equals(parameter))
                    {
                        result = Components.Reporting.ProcessDataResult.Successful;
                    }

                    break;

                case ProcessDataCode.BetreibungUndMahnung:
                    result = Components.Reporting.ProcessDataResult.FalseConditionalBlock;

                    if (!Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF)))
                    {
                        result = Components.Reporting.ProcessDataResult.Successful;
                    }

                    break;

                case ProcessDataCode.OPStehtNichtZurBetreibungAn:
                    result = Components.Reporting.ProcessDataResult.FalseConditionalBlock;

                    // In diesem Bericht kommen nur OP zur ausgabe, die zurBetreibgung vorgesehen sind
                    break;

                // Level 4 gives Successful and level 3 gives FalseConditionalBlock.
                case ProcessDataCode.OPMitUndOhneBetreibung:
                    result = Components.Reporting.ProcessDataResult.FalseConditionalBlock;

                    if (this.Current.Mathnstufe > cSchwelleZwischenMahnungUndBetreibung)
                    {
                        result = Components.Reporting.ProcessDataResult.Successful;
                    }

                    break;

                // The same test with the results swapped: level 4 gives FalseConditionalBlock and
                // level 3 gives Successful.
                case ProcessDataCode.OPFuerBetreibungKursiv:

                    // Wenn die Mahnstufe höher als 3 ist soll die Schrift kursiv dargestellt werden
                    result = Components.Reporting.ProcessDataResult.Successful;

                    if (this.Current.Mathnstufe > cSchwelleZwischenMahnungUndBetreibung)
                    {
                        result = Components.Reporting.ProcessDataResult.FalseConditionalBlock;
                    }

                    break;

                // Both the level above the threshold and a false EOF flag are required.
                case ProcessDataCode.UeberfaelligeOP:

                    result = Components.Reporting.ProcessDataResult.FalseConditionalBlock;

                    if (this.Current.Mathnstufe > cSchwelleZwischenMahnungUndBetreibung)
                    {
                        if (!Convert.ToBoolean(this.dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF)))
                        {
                            result = Components.Reporting.ProcessDataResult.Successful;
                        }
                    }

                    break;

                case ProcessDataCode.Code97:
                    result = Components.Reporting.ProcessDataResult.Successful;
                    break;

                // Always reads the first recap element from the store, whatever the current record
                // is.
                case ProcessDataCode.RecapSumme:
                    cbv.ValueZahl = this.dataStore.GetRecapElement(0).TotalBetrag;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, cbv);

                    break;

                // Picks the foreign-currency balance SaldoFW when the record is in foreign
                // currency, and Saldo otherwise.
                case ProcessDataCode.TotalOffen:
                    if (this.Current.IstFremdwaehrung)
                    {
                        cbv.ValueZahl = this.Current.SaldoFW;
                    }
                    else
                    {
                        cbv.ValueZahl = this.Current.Saldo;
                    }

                    Helper.Reporting.SendValueBack(this.DataStoreCallback, cbv);

                    break;

                // Converts to local time first, then formats with the current culture's short date
                // pattern.
                case ProcessDataCode.Stichtag:
                    cbv.ValueString = this.reportOptions.Stichdatum
                        .ToLocalTime()
                        .ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);

                    Helper.Reporting.SendValueBack(this.DataStoreCallback, cbv);

                    break;

                // The parameter selects the kind of count, so a parameter other than 0 or 1 makes
                // GetAnzahl throw out of this call.
                case ProcessDataCode.AnzahlPersonenkonti:
                    cbv.ValueString = this.GetAnzahl(code, parameter).ToString();
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, cbv);

                    break;

                case ProcessDataCode.SpracheMahntextLundL:
                    cbv.ValueString = this.Current.Sprachcode;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, cbv);

                    break;

                case ProcessDataCode.Mahnstufe:

                    // Levels above 2 are shifted up by one and a dot-free parameter is appended.
                    // Level 3 with "Mahnung." gives "4. Mahnung", and level 1 gives "1. Mahnung".
                    // At level 0 no string is set, but the empty CallbackValue is still sent.
                    var mahnstufe = this.Current.Mathnstufe;
                    if (mahnstufe > 0)
                    {
                        cbv.ValueString = $@"{(mahnstufe > 2 ? mahnstufe + 1 : mahnstufe)}. {parameter?.Replace(".", string.Empty)}";
                    }

                    Helper.Reporting.SendValueBack(this.DataStoreCallback, cbv);
                    break;

                case ProcessDataCode.PKNr:
                    cbv.ValueString = this.Current.PkID.ToString();
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, cbv);

                    break;

                case ProcessDataCode.OPNr:
                    cbv.ValueString = this.Current.OpId.ToString();
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, cbv);

                    break;

                case ProcessDataCode.Text:
                    cbv.ValueString = this.Current.BuchungsText;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, cbv);

                    break;

                case ProcessDataCode.Rechnungsdatum:
                    cbv.ValueString = this.Current.RechnungsDatum
                        .ToLocalTime()
                        .ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);

                    Helper.Reporting.SendValueBack(this.DataStoreCallback, cbv);
                    break;

                // Replaces cbv with the value built by RechnungsBetragValue, so the parameter
                // chooses gross or open amount and the record's currency flag chooses the column.
                case ProcessDataCode.Rechnungsbetrag:
                    cbv = this.RechnungsBetragValue(parameter, this.Current.IstFremdwaehrung);

                    Helper.Reporting.SendValueBack(this.DataStoreCallback, cbv);

                    break;

                case ProcessDataCode.Firmenbezeichnung:
                    cbv.ValueString = this.Current.PkBezeichnung;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, cbv);
                    break;

                case ProcessDataCode.Waehrung:
                    cbv.ValueString = this.Current.Waehrung;
                    Helper.Reporting.SendValueBack(this.DataStoreCallback, cbv);
                    break;

                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps 0 to Leitwaehrung and 1 to Fremdwaehrung. For 2 it follows the record's
        /// IstFremdwaehrung, and any other value gives Leitwaehrung. Cases 2 and default read
        /// Current, which must not be null.
        /// </summary>
        private AnzeigeWaehrung GetWaehrungFuerReportAnzeige(int Parameter)
        {
            AnzeigeWaehrung result = AnzeigeWaehrung.Leitwaehrung;

            switch (Parameter)
            {
                case 0:
                    result = AnzeigeWaehrung.Leitwaehrung;
                    break;

                case 1:
                    result = AnzeigeWaehrung.Fremdwaehrung;
                    break;

                case 2:
                    if (this.Current.IstFremdwaehrung)
                    {
                        result = AnzeigeWaehrung.Fremdwaehrung;
                    }
                    else
                    {
                        result = AnzeigeWaehrung.Leitwaehrung;
                    }

                    break;

                default:
                    if (this.Current.IstFremdwaehrung)
                    {
                        result = AnzeigeWaehrung.Leitwaehrung;
                        break;
                    }
                    else
                    {
                        result = AnzeigeWaehrung.Leitwaehrung;
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Convert.ToInt32 turns a null parameter into 0 and throws FormatException on non-numeric
        /// text. Parameter 0 selects BruttoBetrag or BruttoBetragFw, and 1 selects OffenerBetrag or
        /// OffenerBetragFW.
        /// </summary>
        private CallbackValue RechnungsBetragValue(string parameter, bool inFremdwaehrung )
        {
            CallbackValue result = new CallbackValue();

            // Returns an empty CallbackValue when there is no record, so nothing is set.
            if ( this.Current == null )
            {
                return result;
            }

            switch( Convert.ToInt32( parameter ) )
            {
                case 0:
                    if ( inFremdwaehrung )
                    {
                        result.ValueZahl = this.Current.BruttoBetragFw;
                    }
                    else
                    {
                        result.ValueZahl = this.Current.BruttoBetrag;
                    }

                    break;

                case 1:
                    if ( inFremdwaehrung )
                    {
                        result.ValueZahl = this.Current.OffenerBetragFW;
                    }
                    else
                    {
                        result.ValueZahl = this.Current.OffenerBetrag;
                    }

                    break;

                // Other parameters send an empty string and leave ValueZahl unset.
                default:
                    result.ValueString = string.Empty;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Counts distinct PkID values across all records. Records with PkIDs 5, 5 and 7 give 2.
        /// </summary>
        private int GetAnzahlPersonenkonti()
        {
            return this.Records.GroupBy(item => item.PkID).Count();
        }

        /// <summary>
        /// Counts every record, so the same three records give 3.
        /// </summary>
        private int GetAnzahlOP()
        {
            return this.Records.Count();
        }

        /// <summary>
        /// Parameter 0 counts Personenkonti and 1 counts open items. Because null converts to 0, a
        /// missing parameter also counts Personenkonti.
        /// </summary>
        private int GetAnzahl(int code, string parameter)
        {
            int anzahl = -99;

            switch (Convert.ToInt32(parameter))
            {
                case 0:
                    anzahl = this.GetAnzahlPersonenkonti();
                    break;

                case 1:
                    anzahl = this.GetAnzahlOP();
                    break;

                // Any other parameter throws, with the code, the parameter and this method's name
                // in the message, so -99 is never returned.
                default:
                    throw new Exception($"Code {code} und Parameter {parameter} in der Methode {System.Reflection.MethodInfo.GetCurrentMethod()} werden nicht erwartet");
            }

            return anzahl;
        }

        /// <summary>
        /// Sums BruttoBetrag over all records in the base currency regardless of foreign-currency
        /// flags, and an empty list gives 0.
        /// </summary>
        private decimal GetSummeOP()
        {
            return this.Records.Sum(x => x.BruttoBetrag);
        }
    }
}
