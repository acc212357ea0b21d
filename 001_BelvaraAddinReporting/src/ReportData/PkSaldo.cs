/*
 * Serves per-account balance rows (PkAuszugAggregat) to a ListLabel report through numeric
 * process-data codes. The report engine calls InterpretProcessDataCode with a code and a text
 * parameter, and InterpretDataCode dispatches each defined code. A code either answers whether a
 * conditional block is shown, through the returned ProcessDataResult, or pushes a value back
 * through DataStoreCallback. Row values come from Current, and footer totals are summed over every
 * record added through Add. Block visibility and recap values depend on the EOF and Recap flags
 * and on the recap element at RecapIdx, all held in the shared DataStore, which this class only
 * reads.
 */
using static Belvara.Addin.Reporting.ReportData.ProcessDataCodeInterpreter;
using System;
using System.Collections.Generic;
using System.Linq;
using Belvara.Addin.Reporting.Helper;
using Belvara.Components.Reporting;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using static Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes.Global;
using Belvara.Addin.Reporting.ReportData.Aggregate;

namespace Belvara.Addin.Reporting.ReportData
{

    /// <summary>
    /// Answers only the codes listed in ProcessDataCode. Each answer reads the current aggregate
    /// row, the whole record list or the DataStore's recap state.
    /// </summary>
    internal class PkSaldo : ReportDataBase<PkAuszugAggregat>
	{
        /// <summary>
        /// Sorting is not available for this data source, so report setup must not pass a sort
        /// field here or the call throws.
        /// </summary>
        public override void SetSortingBy(string sortField)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Positioning by a child data source is not available either, so any caller that links
        /// this source as a parent gets a NotSupportedException.
        /// </summary>
        public override bool SetPositionByChild(IReportData reportData)
        {
            throw new NotSupportedException();
        }

		private ReportOptions reportOptions;
        /// <summary>
        /// Shared with the query side: it supplies the EOF and Recap flags, RecapIdx and the recap
        /// elements that the block and recap codes read.
        /// </summary>
        private DataStore dataStore;

        #region Constructor

        /// <summary>
        /// Starts with no rows, so Add must fill the list before the report asks for values or
        /// totals.
        /// </summary>
        public PkSaldo(ProcessDataTable processDataTable, ReportOptions reportOptions, DataStore dataStore)
			: base(processDataTable)
		{
			// The list is created empty here and grows only through Add.
			records = new List<PkAuszugAggregat>();
			recordEnumerator = records.GetEnumerator();
            this.reportOptions = reportOptions;
            this.dataStore = dataStore;
        }

		#endregion

		#region Methods
		/// <summary>
		/// Relies on Records being the List created in the constructor; the cast throws
		/// InvalidCastException if the base class exposes any other collection type.
		/// </summary>
		public void Add(PkAuszugAggregat pKSaldo)
		{
			((List<PkAuszugAggregat>)Records).Add(pKSaldo);
		}
		#endregion

		#region enum

		//Wichtig:
		//Die Codes muessen in der ListLabel-Applikation verwendet werden!

		private enum ProcessDataCode
		{
			/// <summary>
			/// PseudoCode passes the Enum.IsDefined gate because it is declared, but
			/// InterpretDataCode maps it straight back to UnknownProcessDataCode.
			/// </summary>
			PseudoCode = 0,
			Position = 87,
			Totale = 88,
			Nicht_EOF = 89,
			RecapSteuerFlag = 90,
			ZahlenwerteTotale = 101,
			Waehrung = 103,
			RecapDaten = 104,
			RecapSteuerFlag2 = 105,
			TotalBetraegeInCHF = 106,
			PKID = 300,
			Zahlenwerte = 304,
			ShowFremdwaehrung = 348,
			ShowLeitwaehrung = 349,
			ZahlenwerteFW = 310,
			Adresse = 600,
			LeerschlagVorRecap = 800,
			AnzahlPos = 812,
			WaehrungRecap = 820,
			Code_801 = 801,
			Code_822 = 822
		}

		#endregion
		/// <summary>
		/// Only codes declared in ProcessDataCode reach InterpretDataCode. For example, 300 is
		/// declared and is handled, while 302 is not declared and returns UnknownProcessDataCode
		/// without touching Current or the DataStore.
		/// </summary>
		public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
		{
			ProcessDataResult processDataResult = ProcessDataResult.UnknownProcessDataCode;
			if (Enum.IsDefined(typeof(ProcessDataCode), code))
			{
				processDataResult = InterpretDataCode(code, parameter);
			}
			return processDataResult;
		}

		private ProcessDataResult InterpretDataCode(int code, string parameter)
        {
			// Value codes keep this Successful result after sending their value, so only the block
			// codes below change it.
			ProcessDataResult result = ProcessDataResult.Successful;

			//Alle Werte im ealign_recordset sind bereits gültig, somit kann hier „-1“ zurückgegeben werden.
			if (Current == null)
			{
				// With no current row, every declared code reports FalseConditionalBlock and sends
				// nothing back, including the value codes. This also keeps the Current accesses
				// further down from being reached with null.
				result = ProcessDataResult.FalseConditionalBlock;
				return result;
			}
			CallbackValue CallbackValue = new CallbackValue();
            //Ausgabe in Leit- oder Fremdwährung
            int parameterInt32;
            // An empty or non-numeric parameter leaves parameterInt32 at 0.
            // GetWaehrungFuerReportAnzeige treats 0 as Leitwaehrung, and the Zahlenwerte helpers
            // throw for 0.
            int.TryParse(parameter, out parameterInt32);
            AnzeigeWaehrung anzeigeWährung = GetWaehrungFuerReportAnzeige(parameterInt32);

            //Best-Practise: Alle ListLabel Direktionen in dieser expliziten Rehenfolg definieren (machen wir meistens im ProcessDataCodeInterpreter anhand der Codes)
            switch ((ProcessDataCode)code)
			{

			case ProcessDataCode.PseudoCode:
				result = ProcessDataResult.UnknownProcessDataCode;
				break;

			case ProcessDataCode.Position:
                //Nächsten Record holen und auf EOF prüfen
				result = ProcessDataResult.Successful;
                // Position and Totale are inverses on the EOF flag. While EOF is false the data
                // block shows and the sum block is hidden; once EOF is true it is the other way
                // round.
                if (Convert.ToBoolean(dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF)))
                {
                    result = ProcessDataResult.FalseConditionalBlock;
                }
				break;

            //Summenblock
            case ProcessDataCode.Totale://Vormals KEIN_EOF - Summenblock
				result = ProcessDataResult.FalseConditionalBlock;
                if (Convert.ToBoolean(dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.EOF)))
                {
                    result = ProcessDataResult.Successful;
                }
				break;

            //Daten
            case ProcessDataCode.Nicht_EOF:
                result = ProcessDataResult.Successful;
                // Nicht_EOF and RecapSteuerFlag split on the Recap flag the same way. The data
                // block is hidden while the recap runs, and the recap block shows only then.
                if (Convert.ToBoolean(dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.Recap)))
                {
                    result = ProcessDataResult.FalseConditionalBlock;
                }
                break;
			
			case ProcessDataCode.RecapSteuerFlag:
				result = ProcessDataResult.FalseConditionalBlock;
                if (Convert.ToBoolean(dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.Recap)))
                {
                    result = ProcessDataResult.Successful;
                }
                break;

            case ProcessDataCode.ZahlenwerteTotale: //unterste Summenzeile: Beträge über den Pk hinweg aggregieren
                // Totals for the bottom sum row are taken across all added rows, not from Current.
                CallbackValue = ZahlenwerteTotaleValue(code, parameterInt32);
                Helper.Reporting.SendValueBack(DataStoreCallback, CallbackValue);
				break;
			
			case ProcessDataCode.Waehrung:
				// Sends the current row's currency id as text.
				CallbackValue.ValueString = Current.CurId.ToString();
                Helper.Reporting.SendValueBack(DataStoreCallback, CallbackValue);
				break;
			
			case ProcessDataCode.RecapDaten:
				// The raw parameter string is passed on because recap codes carry up to three
				// space-separated numbers rather than one.
				CallbackValue = KontoRekapitulationValue(code, parameter);
                Helper.Reporting.SendValueBack(DataStoreCallback, CallbackValue);
                break;

			case ProcessDataCode.RecapSteuerFlag2:
				// Always reports the block as shown, whatever the EOF or Recap flags are.
				result = ProcessDataResult.Successful;
                break;
			
			case ProcessDataCode.TotalBetraegeInCHF:
                // Uses the same summing helper as ZahlenwerteTotale. Only parameter 1 differs,
                // where foreign-currency rows are left out of the Saldo sum.
                CallbackValue = ZahlenwerteTotaleValue(code, parameterInt32);
                Helper.Reporting.SendValueBack(DataStoreCallback, CallbackValue);
				break;
			
			case ProcessDataCode.PKID:
				CallbackValue.ValueString = Current.PkID.ToString();
                Helper.Reporting.SendValueBack(DataStoreCallback, CallbackValue);
				break;
            case ProcessDataCode.Zahlenwerte:
                // The parameter picks the base-currency figure of Current: 1 Saldo, 2 Vortrag, 3
                // SollTotalPK, 4 HabenTotalPK.
                CallbackValue = ZahlenwerteValue(parameterInt32);
                Helper.Reporting.SendValueBack(DataStoreCallback, CallbackValue);
				break;
			
			case ProcessDataCode.ZahlenwerteFW:
                // Same 1–4 mapping as Zahlenwerte, but reading the foreign-currency (FW) fields of
                // Current.
                CallbackValue = ZahlenwerteValueFW(parameterInt32);
                Helper.Reporting.SendValueBack(DataStoreCallback, CallbackValue);
				break;
			
			case ProcessDataCode.ShowFremdwaehrung:
				result = ProcessDataResult.FalseConditionalBlock;
				// Shown for foreign-currency accounts, and forced on during the recap whatever the
				// account's currency is.
				if (Current.IstFremdwaehrung)
                {
                    result = ProcessDataResult.Successful;
                }
                //Im Recap gilt aber immer die Leitwaehrung
                if (Convert.ToBoolean(dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.Recap)))
                {
                    result = ProcessDataResult.Successful;
                }
				break;
			

			case ProcessDataCode.ShowLeitwaehrung:
				result = ProcessDataResult.Successful;
				// Not affected by the Recap flag. During the recap a domestic account shows both
				// currency blocks, while a foreign one shows only the Fremdwaehrung block.
				if (Current.IstFremdwaehrung)
				{
					result = ProcessDataResult.FalseConditionalBlock;
				}
				break;
			
			case ProcessDataCode.Adresse:
				CallbackValue.ValueString = Current.PkBezeichnung;
                Helper.Reporting.SendValueBack(DataStoreCallback, CallbackValue);
				break;
			
			case ProcessDataCode.LeerschlagVorRecap:
                // Sends a fresh CallbackValue with nothing set, so the template receives the value
                // type's defaults.
                Helper.Reporting.SendValueBack(DataStoreCallback, CallbackValue);
				break;

			case ProcessDataCode.Code_801:
                // In the recap helper, code 801 breaks without setting anything, so this sends
                // back an empty value.
                CallbackValue = KontoRekapitulationValue(code, parameter);
                Helper.Reporting.SendValueBack(DataStoreCallback, CallbackValue);
				break;
			
			case ProcessDataCode.AnzahlPos:
                // Sends the recap element's AnzahlFW as text with a trailing space, for example 7
                // becomes "7 ".
                CallbackValue = KontoRekapitulationValue(code, parameter);
                Helper.Reporting.SendValueBack(DataStoreCallback, CallbackValue);
				
				break;
			
			case ProcessDataCode.WaehrungRecap:
					// Unlike the other recap codes, this one also yields a value outside the
					// recap, namely the current row's currency id.
					CallbackValue = KontoRekapitulationValue(code, parameter);
                Helper.Reporting.SendValueBack(DataStoreCallback, CallbackValue);
				break;
			
			case ProcessDataCode.Code_822:
                // The first parameter number selects the field: 0 sends TotalSaldoFW, 1 sends
                // TotalSaldo, and any other number leaves the value unset.
                CallbackValue = KontoRekapitulationValue(code, parameter);
                Helper.Reporting.SendValueBack(DataStoreCallback, CallbackValue);
                break;

			
			}
			return result;
		}
        
		#region internal methods

        /// <summary>
        /// Maps the numeric parameter to a display currency. 1 always gives Fremdwaehrung, 2 gives
        /// Fremdwaehrung only when Current is a foreign-currency account, and any other value,
        /// including 0 from a failed parse, gives Leitwaehrung. Current must be non-null, which the
        /// null check in InterpretDataCode ensures.
        /// </summary>
        private AnzeigeWaehrung GetWaehrungFuerReportAnzeige(int Parameter)
        {
            AnzeigeWaehrung result = AnzeigeWaehrung.Leitwaehrung;

            if (Parameter == 1)
            {
                result = AnzeigeWaehrung.Fremdwaehrung;
            }
            else if (Parameter == 2)
            {
                if (Current.IstFremdwaehrung == true)
                {
                    result = AnzeigeWaehrung.Fremdwaehrung;
                }
                else
                {
                    result = AnzeigeWaehrung.Leitwaehrung;
                }
            }
            else
            {
                if (Current.IstFremdwaehrung == true)
                {
                    result = AnzeigeWaehrung.Leitwaehrung;
                }
                else
                {
                    result = AnzeigeWaehrung.Leitwaehrung;
                }
            }

            return result;
        }

        /// <summary>
        /// Takes a single row's base-currency figure. A parameter outside 1–4 throws and aborts the
        /// code call rather than returning a blank value.
        /// </summary>
        private CallbackValue ZahlenwerteValue(int parameterInt32)
        {
            CallbackValue CallbackValue = new CallbackValue();

            switch (parameterInt32)
            {
                case 1: CallbackValue.ValueZahl = Current.Saldo; break;
                case 2: CallbackValue.ValueZahl = Current.Vortrag; break;
                case 3: CallbackValue.ValueZahl = Current.SollTotalPK; break;
                case 4: CallbackValue.ValueZahl = Current.HabenTotalPK; break;
                default: throw new Exception(string.Format("No case defined in member {0}", System.Reflection.MethodBase.GetCurrentMethod()));
            }

            return CallbackValue;
        }

        /// <summary>
        /// Foreign-currency twin of ZahlenwerteValue, with the same 1–4 selector and the same
        /// exception for any other value.
        /// </summary>
        private CallbackValue ZahlenwerteValueFW(int parameterInt32)
        {
            CallbackValue CallbackValue = new CallbackValue();

            switch (parameterInt32)
            {
                case 1: CallbackValue.ValueZahl = Current.SaldoFW; break;
                case 2: CallbackValue.ValueZahl = Current.VortragFW; break;
                case 3: CallbackValue.ValueZahl = Current.SollFWTotalPK; break;
                case 4: CallbackValue.ValueZahl = Current.HabenFWTotalPK; break;
                default: throw new Exception(string.Format("No case defined in member {0}", System.Reflection.MethodBase.GetCurrentMethod()));
            }

            return CallbackValue;
        }

        /// <summary>
        /// Sums a field over all rows, and an empty list gives 0. For example, rows with Saldo 100
        /// (domestic) and 50 (foreign) give 150 for code 101 with parameter 1, but 100 for code 106
        /// with parameter 1. Parameters 2–4 give the same sums for both codes.
        /// </summary>
        private CallbackValue ZahlenwerteTotaleValue(int code, int parameterInt32)
        {
            CallbackValue CallbackValue = new CallbackValue();

            ((List<PkAuszugAggregat>)Records).Sum(x => x.Vortrag);

            switch (parameterInt32)
            {
                case 1:
                    if (code == 106 /*TotalBetraegeInCHF*/)
                    {
                        CallbackValue.ValueZahl = ((List<PkAuszugAggregat>)Records).Where(v=>v.IstFremdwaehrung== false).Sum(x => x.Saldo);
                    }
                    else
                    {
                        CallbackValue.ValueZahl = ((List<PkAuszugAggregat>)Records).Sum(x => x.Saldo);
                    }
                    break;
                case 2: CallbackValue.ValueZahl = ((List<PkAuszugAggregat>)Records).Sum(x => x.Vortrag); break;
                case 3: CallbackValue.ValueZahl = ((List<PkAuszugAggregat>)Records).Sum(x => x.SollTotalPK); break;
                case 4: CallbackValue.ValueZahl = ((List<PkAuszugAggregat>)Records).Sum(x => x.HabenTotalPK); break;
                default: throw new Exception(string.Format("No case defined in member {0}", System.Reflection.MethodBase.GetCurrentMethod()));
            }

            return CallbackValue;
        }

        /// <summary>
        /// Rückgabe der Recap-Daten via Callback:
        /// 0 . 820   Kontowährung für Recap-Block
        /// 0 . 822   Summe Soll  für K/R-Recap-Block
        /// 0 . 812   Anzahl      für K/R-Recap-Block
        /// 1 . 822   Summe Haben für K/R-Recap-Block
        /// 2 . 822   Summe Vortrag für K/R-Recap-Block
        /// 2 . 822   Summe VortragFW für K/R-Recap-Block
        /// 1 . 822   Summe HabenFWPK für K/R-Recap-Block
        /// 0 . 822   Summe SollFWPK für K/R-Recap-Block
        /// 0 . 822   Summe SaldoFW für K/R-Recap-Block
        /// 1 . 822   Summe Saldo für K/R-Recap-Block
        /// 801 . 0   Start für Recap-Block
        /// </summary>
        private CallbackValue KontoRekapitulationValue(int Code, string JoinedParameter)
        {
            CallbackValue CallbackValue = new CallbackValue();

            if (Convert.ToBoolean(dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.Recap)))
            {
                int Parameter1;
                int Parameter2;
                int Parameter3;

                // Missing positions stay 0, so the parameter "1" alone is read as 1, 0, 0.
                Parameter1 = 0;
                Parameter2 = 0;
                Parameter3 = 0;

                if (string.IsNullOrEmpty(JoinedParameter) == false)
                {
                    // Splits on spaces and drops empty entries, so "0  822 1" becomes 0, 822, 1. A
                    // token that does not parse stays 0.
                    var SplitParameter = JoinedParameter.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                    if (SplitParameter.Count() > 2)
                    {
                        int.TryParse(SplitParameter[0], out Parameter1);
                        int.TryParse(SplitParameter[1], out Parameter2);
                        int.TryParse(SplitParameter[2], out Parameter3);
                    }
                    else if (SplitParameter.Count() > 1)
                    {
                        int.TryParse(SplitParameter[0], out Parameter1);
                        int.TryParse(SplitParameter[1], out Parameter2);
                    }

                    if (SplitParameter.Count() > 0)
                    {
                        int.TryParse(SplitParameter[0], out Parameter1);
                    }
                }

                switch (Code)
                {
                    case 801:
                        break;

                    case 104:
                        //Summenfelder SOLL, HABEN, VORTRAG, SALDO für die Währung Kontowährung
                        if (Parameter1 == 0 && Parameter2 == 822 && Parameter3 == 1)
                        {
                            CallbackValue.ValueZahl =    dataStore.GetRecapElement(dataStore.RecapIdx).TotalSoll;
                        }
                        //Summenfelder SOLL, HABEN, VORTRAG, SALDO für die Fremdwährung Leitwahrung
                        else if (Parameter1 == 1 && Parameter2 == 822 && Parameter3 == 1)
                        {
                            CallbackValue.ValueZahl = dataStore.GetRecapElement(dataStore.RecapIdx).TotalHaben;
                        }
                        else if (Parameter1 == 2 && Parameter2 == 822 && Parameter3 == 1)
                        {
                            CallbackValue.ValueZahl = dataStore.GetRecapElement(dataStore.RecapIdx).TotalVortrag;
                        }
                        else if (Parameter1 == 2 && Parameter2 == 822 && Parameter3 == 1)
                        {
                            CallbackValue.ValueZahl = dataStore.GetRecapElement(dataStore.RecapIdx).TotalVortrag;
                        }
                        else if (Parameter1 == 2 && Parameter2 == 822 && Parameter3 == 0)
                        {
                            CallbackValue.ValueZahl = dataStore.GetRecapElement(dataStore.RecapIdx).TotalVortragFW;
                        }
                        else if (Parameter1 == 0 && Parameter2 == 822 && Parameter3 == 0)
                        {
                            CallbackValue.ValueZahl = dataStore.GetRecapElement(dataStore.RecapIdx).TotalSollFWPK;
                        }
                        else if (Parameter1 == 1 && Parameter2 == 822 && Parameter3 == 0)
                        {
                            CallbackValue.ValueZahl = dataStore.GetRecapElement(dataStore.RecapIdx).TotalHabenFWPK;
                        }
                        else
                        {
                            string message = string.Format("Combination of parameter1='{0}', parameter2='{1}', parameter3='{2}' defined in {3} does not exist!", Parameter1, Parameter2, Parameter3, System.Reflection.MethodBase.GetCurrentMethod());
                        }
                        break;

                    // The count is sent as text with a trailing space, not as a number.
                    case 812: CallbackValue.ValueString = string.Format("{0} ", dataStore.GetRecapElement(dataStore.RecapIdx).AnzahlFW); break;

                    //Aufruf im Bd_DebiKre.lbl: Funktion "pRECAP_WAEHRUNG"
                    case 820: //Recap Waehrung
                        if (Convert.ToBoolean(dataStore.GetValueOfDictionary(Query.DebiKrediGenerator.Classes.DataStore.DictionaryKey.Recap)))
                        {
                            CallbackValue.ValueString = dataStore.GetRecapElement(dataStore.RecapIdx).Waehrung;
                        }
                        else
                        {
                            CallbackValue.ValueString = Current.CurId;
                        }
                        break;

                    //Aufruf im Bd_DebiKre.lbl: Funktion "pRECAP_SUMME_VS"
                    case 822:
                        // Code 822 reads only the first number: 0 gives the foreign-currency saldo
                        // total, 1 gives the base-currency saldo total.
                        if (Parameter1 == 0)
                        {
                            CallbackValue.ValueZahl = dataStore.GetRecapElement(dataStore.RecapIdx).TotalSaldoFW;
                        }
                        else if (Parameter1 == 1)
                        {
                            CallbackValue.ValueZahl = dataStore.GetRecapElement(dataStore.RecapIdx).TotalSaldo;
                        }
                        break;

                    // Codes without a recap meaning fall through here and return the empty
                    // CallbackValue.
                    default:
							//Überspringen..nichts verarbeiten;
							break;
                }
            }
            else
            {
                // Outside the recap, the template still needs a currency label for 820, so
                // Current's currency id is used instead of the recap element's.
                if (Code == (int)ProcessDataCode.WaehrungRecap)
                {
                    CallbackValue.ValueString = Current.CurId;
                }
            }

            return CallbackValue;
        }

        private CallbackValue SaldoVortragValue(AnzeigeWaehrung anzeigeWaehrung)
        {
            CallbackValue CallbackValue = new CallbackValue();

            CallbackValue.ValueZahl = SaldoVortrag(anzeigeWaehrung);

            return CallbackValue;
        }

        private decimal SaldoVortrag(AnzeigeWaehrung anzeigeWaehrung)
        {
            decimal SaldoVortrag = 0;

            if (anzeigeWaehrung == AnzeigeWaehrung.Fremdwaehrung)
            {
                SaldoVortrag = Current.VortragFW;
            }
            else
            {
                SaldoVortrag = Current.Vortrag;
            }

            return SaldoVortrag;
        }

        private CallbackValue SollTotalPKValue(AnzeigeWaehrung anzeigeWaehrung)
        {
            CallbackValue CallbackValue = new CallbackValue();

            CallbackValue.ValueZahl = SollTotalPK(anzeigeWaehrung);

            return CallbackValue;
        }

        private decimal SollTotalPK(AnzeigeWaehrung anzeigeWaehrung)
        {
            decimal SollTotalPK = 0;

            if (anzeigeWaehrung == AnzeigeWaehrung.Fremdwaehrung)
            {
                SollTotalPK = Current.SollFWTotalPK;
            }
            else
            {
                SollTotalPK = Current.SollTotalPK;
            }

            return SollTotalPK;
        }

        private CallbackValue HabenTotalPKValue(AnzeigeWaehrung anzeigeWaehrung)
        {
            CallbackValue CallbackValue = new CallbackValue();

            CallbackValue.ValueZahl = HabenTotalPK(anzeigeWaehrung);

            return CallbackValue;
        }

        private decimal HabenTotalPK(AnzeigeWaehrung anzeigeWaehrung)
        {
            decimal HabenTotalPK = 0;

            if (anzeigeWaehrung == AnzeigeWaehrung.Fremdwaehrung)
            {
                HabenTotalPK = Current.HabenFWTotalPK;
            }
            else
            {
                HabenTotalPK = Current.HabenTotalPK;
            }

            return HabenTotalPK;
        }

        private CallbackValue SaldoValue(AnzeigeWaehrung anzeigeWaehrung)
        {
            CallbackValue CallbackValue = new CallbackValue();

            CallbackValue.ValueZahl = Saldo(anzeigeWaehrung);
            
            return CallbackValue;
        }

        private decimal Saldo(AnzeigeWaehrung anzeigeWaehrung)
        {
            decimal PKSaldoValue = 0;

            if (anzeigeWaehrung == AnzeigeWaehrung.Fremdwaehrung)
            {
                PKSaldoValue = Current.SaldoFW;
            }
            else
            {
                PKSaldoValue = Current.Saldo;
            }

            return PKSaldoValue;
        }

        #endregion
    }
}
