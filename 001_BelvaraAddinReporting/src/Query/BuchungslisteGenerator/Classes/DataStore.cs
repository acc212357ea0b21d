/*
 * Answers a report engine's field and condition codes for a booking list, reading from a shared
 * ReportData that holds the loaded Buchung records, the cursor, totals and a map from account IDs
 * to currency codes. The engine drives pages and records through StartPage, EndPage, FirstData and
 * NextData, then calls ProcessData with a numeric code and a parameter string for each
 * placeholder. Value codes turn the current Buchung into a CallbackValue that SendValueBack pushes
 * to the callback as a number or as text. Several codes instead return FalseConditionalBlock to
 * hide a template block, and the If_ codes and UnsichtbareBuchungen do only that and send nothing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Belvara.Business.Domain;
using Belvara.Components.Reporting;
using Belvara.Addin.Reporting.Helper;

namespace Belvara.Addin.Reporting.Query.BuchungslisteGenerator.Classes
{
    public class DataStore : IDbReportQueryDataStore
    {
        /// <summary>
        /// The numeric values are the codes the report template sends to ProcessData; only numbers
        /// listed here pass its Enum.IsDefined check, and the If_ members keep or hide conditional
        /// blocks instead of producing a value.
        /// </summary>
        private enum ProcessDataCode
        {
            Code1 = 1,
            Code2 = 2,
            Code3 = 3,
            Code7 = 7,
            Code10 = 10,
            Code12 = 12,
            Code19 = 19,
            Code20 = 20,

            KontoNr = 50,
            BuchDatum = 51,
            Nummern = 52,
            BuchStatusFixiert = 53,
            KostenstelleNr = 57,
            GegenkontoNr = 58,
            Buchungstext = 59,
            BuchungstextZweiteZeile = 60,
            BuchbetragSoll = 62,
            BuchbetragHaben = 63,
            Fremdwaehrungskurs = 64,
            TotalbetragSoll = 67,
            TotalbetragHaben = 68,
            Journalnummer = 70,
            LeseKontoErneut = 72,
            Fremdwaehrungkuerzel = 76,
            FremdwaehrungAmount = 78,
            If_HasNoData = 80,
            If_HasZweiteZeile = 83,
            If_IsLastRecord = 88,
            If_IsFremdwaehrungsBuchung = 94,
            If_IsNotFremdwaehrungsBuchung = 95,
            UnsichtbareBuchungen = 149,
            Steuerbetrag = 150,
            UserId = 160,
            If_KeineFremdwaehrung = 370
        };

        /// <summary>
        /// Supplies the report options read for UnsichtbareBuchungen and is exposed through
        /// DbReport.
        /// </summary>
        private BuchungslisteReportBase dbReport = null;
        /// <summary>
        /// Receives every value SendValueBack produces; it has to be assigned before ProcessData is
        /// asked for any value code.
        /// </summary>
        private IDbReportDataStoreCallback dbReportDataStoreCallback = null;
        /// <summary>
        /// Holds the records, the current record, record indexes, totals and the currency map that
        /// all lookups in this class read.
        /// </summary>
        private ReportData reportData = null;

        private enum BuchDatumTyp
        {
            Valutadatum = 0,
            Timestamp = 1,
            Buchungsdatum = 2,
            Benutzer = 3,
            ValutadatumExakt = 4
        };
        /// <summary>
        /// Chosen by the first parameter part and cast without a range check, so a number outside 0
        /// to 3 simply matches no case in BuchbetragWert or TotalbetragWert.
        /// </summary>
        private enum BuchbetragTyp
        {
            Leitwaehrung = 0,
            Fremdwaehrung = 1,
            NachKontotyp = 2,
            NurFremdwaehrung = 3
        };
        /// <summary>
        /// Selected by the Buchungstext code's first parameter part; BuchungstextZweiteZeile passes
        /// ZweiteZeile directly.
        /// </summary>
        private enum BuchungstextTyp
        {
            ErsteZeile = 0,
            GesamterText = 1,
            ZweiteZeile = 2
        };
        private enum NummernTyp
        {
            Belegnummer = 0,
            Geschaeftsfallnummer = 1
        }

        /// <summary>
        /// ReportData and the callback are not set here; they are assigned later through their
        /// properties.
        /// </summary>
        public DataStore(BuchungslisteReportBase dbReport)
        {
            this.dbReport = dbReport;
        }

        /// <summary>
        /// Must be set before any page, cursor or ProcessData call, since each of them dereferences
        /// reportData.
        /// </summary>
        public ReportData ReportData
        {
            get { return this.reportData; }
            set { this.reportData = value; }
        }

        public DbReportDataStoreType ReportDataStoreType => DbReportDataStoreType.QueryDataStore;

        public IDbReport DbReport { get { return this.dbReport; } }

        public IDbReportQueryDataStore ToQueryDataStore()
        {
            return this;
        }

        /// <summary>
        /// This store works only as a query store, so asking for the file form throws
        /// NotImplementedException.
        /// </summary>
        public IDbReportFileDataStore ToFileDataStore()
        {
            throw new NotImplementedException();
        }

        public IDbReportDataStoreCallback DbReportDataStoreCallback
        {
            get { return dbReportDataStoreCallback; }
            set { dbReportDataStoreCallback = value; }
        }
        /// <summary>
        /// Page events are forwarded to reportData unchanged.
        /// </summary>
        public void StartPage()
        {
            this.reportData.Startseite();
        }

        public void EndPage()
        {
            this.reportData.Endseite();
        }

        /// <summary>
        /// The cursor calls pass reportData's result through; ProcessData then reads whatever
        /// reportData.CurrentRecord is after First or Next.
        /// </summary>
        public bool FirstData()
        {
            return this.reportData.First();
        }

        public bool NextData()
        {
            return this.reportData.Next();
        }

        /// <summary>
        /// Dispatches one template code against the current record. Codes outside the enum and the
        /// listed low codes return UnknownProcessDataCode, conditional paths return
        /// FalseConditionalBlock to skip a block, and every other path ends in Successful whether
        /// or not a value was sent. For several codes the first part of the parameter string, read
        /// through ProcessDataHelper, selects a variant.
        /// </summary>
        public ProcessDataResult ProcessData(int code, string parameter)
        {
            if (!Enum.IsDefined(typeof(ProcessDataCode), code))
                return ProcessDataResult.UnknownProcessDataCode;

            Int32 param;
            CallbackValue callbackValue;
            ProcessDataCode iCode;
            iCode = (ProcessDataCode)code;

            switch (iCode)
            {
                // These codes pass the Enum.IsDefined check but are still reported to the engine
                // as unknown.
                case ProcessDataCode.Code1:
                case ProcessDataCode.Code2:
                case ProcessDataCode.Code3:
                case ProcessDataCode.Code7:
                case ProcessDataCode.Code10:
                case ProcessDataCode.Code12:
                case ProcessDataCode.Code19:
                case ProcessDataCode.Code20:
                    return ProcessDataResult.UnknownProcessDataCode;

                case ProcessDataCode.KontoNr:
                    SendValueBack(this.KontoNrWert(this.ReportData.CurrentRecord));
                    break;

                case ProcessDataCode.BuchDatum:
                    SendValueBack(this.BuchDatumWert(this.reportData.CurrentRecord, ProcessDataHelper.GetParamPart(0, parameter)));
                    break;

                case ProcessDataCode.Nummern:
                    // The first parameter part picks Belegnummer for 0 and Geschaeftsfallnummer
                    // for 1.
                    SendValueBack(this.NummernWert(this.reportData.CurrentRecord, (NummernTyp)ProcessDataHelper.GetParamPart(0, parameter)));
                    break;

                case ProcessDataCode.BuchStatusFixiert:
                    SendValueBack(this.BuchStatusFixierWert(this.reportData.CurrentRecord, ProcessDataHelper.GetParamStringPart(0, parameter)));
                    break;

                case ProcessDataCode.KostenstelleNr:
                    SendValueBack(this.KostenstelleNrWert(this.reportData.CurrentRecord));
                    break;

                case ProcessDataCode.GegenkontoNr:
                    SendValueBack(this.GegenkontoNrWert(this.ReportData.CurrentRecord));
                    break;

                case ProcessDataCode.Buchungstext:
                    SendValueBack(this.BuchungstextWert(this.ReportData.CurrentRecord, (BuchungstextTyp)ProcessDataHelper.GetParamPart(0, parameter)));
                    break;

                // This code hides its own block when the record has no second text line, so the
                // template needs no separate If_HasZweiteZeile around it.
                case ProcessDataCode.BuchungstextZweiteZeile:
                    if (!this.HasTextZweiZeilen(this.reportData.CurrentRecord))
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }
                    SendValueBack(this.BuchungstextWert(this.ReportData.CurrentRecord, BuchungstextTyp.ZweiteZeile));
                    break;

                // The Soll amount is hidden for Haben bookings and the Haben amount for Soll
                // bookings; with no current record both tests return true, so both amount blocks
                // are hidden.
                case ProcessDataCode.BuchbetragSoll:
                    if (this.IstHabenBuchung(this.reportData.CurrentRecord))
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }
                    SendValueBack(this.BuchbetragWert(this.reportData.CurrentRecord, (BuchbetragTyp)ProcessDataHelper.GetParamPart(0, parameter)));
                    break;

                case ProcessDataCode.BuchbetragHaben:
                    if (this.IstSollBuchung(this.reportData.CurrentRecord))
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }
                    SendValueBack(this.BuchbetragWert(this.reportData.CurrentRecord, (BuchbetragTyp)ProcessDataHelper.GetParamPart(0, parameter)));
                    break;

                // IsFremdwaehrungsBuchung also accepts a booking whose counter account maps to a
                // currency code, while Fremdwaehrungskurs checks only the booking's own two flags,
                // so such a booking passes this gate yet gets a value without a rate.
                case ProcessDataCode.Fremdwaehrungskurs:
                    if (!this.IsFremdwaehrungsBuchung(this.reportData.CurrentRecord))
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }
                    SendValueBack(this.Fremdwaehrungskurs(this.reportData.CurrentRecord));
                    break;

                // Totals are taken for the Soll or Haben side from ReportData; TotalbetragWert
                // decides which amount types get filled.
                case ProcessDataCode.TotalbetragSoll:
                    SendValueBack(TotalbetragWert(ReportData.BuchungsArt.Soll, (BuchbetragTyp)ProcessDataHelper.GetParamPart(0, parameter)));
                    break;

                case ProcessDataCode.TotalbetragHaben:
                    SendValueBack(TotalbetragWert(ReportData.BuchungsArt.Haben, (BuchbetragTyp)ProcessDataHelper.GetParamPart(0, parameter)));
                    break;

                // Parameter 0 yields the current record index, 1 the start index and any other
                // number the end index, each sent as text.
                case ProcessDataCode.Journalnummer:
                    callbackValue = new CallbackValue();
                    param = ProcessDataHelper.GetParamPart(0, parameter);
                    switch (param)
                    {
                        case 0: callbackValue.ValueString = this.reportData.CurrentRecordIndex.ToString(); break;
                        case 1: callbackValue.ValueString = this.reportData.StartRecordIndex.ToString(); break;
                        default: callbackValue.ValueString = this.reportData.EndRecordIndex.ToString(); break;
                    }
                    SendValueBack(callbackValue);
                    break;

                case ProcessDataCode.Fremdwaehrungkuerzel:
                    // For a booking accepted only through its counter account,
                    // Fremdwaehrungkuerzel finds IstFremdwaehrungsBuchung false and sends an empty
                    // text.
                    if (!this.IsFremdwaehrungsBuchung(this.reportData.CurrentRecord))
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }
                    SendValueBack(this.Fremdwaehrungkuerzel(this.reportData.CurrentRecord));
                    break;

                case ProcessDataCode.FremdwaehrungAmount:
                    if (!this.IsFremdwaehrungsBuchung(this.ReportData.CurrentRecord))
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }

                    // Parameter 0 sends the foreign amount only when it is above zero, 1 sends the
                    // signed net foreign amount or 0 when IstFremdwaehrungsBuchung is false, and 2
                    // uses the variant of 1 for foreign-currency accounts and of 0 otherwise.
                    param = ProcessDataHelper.GetParamPart(0, parameter);

                    switch (param)
                    {
                        case 0:
                            SendValueBack(this.BuchbetragWert(this.ReportData.CurrentRecord, BuchbetragTyp.Fremdwaehrung));
                            break;
                        case 1:
                            SendValueBack(this.NettoBetragFremdwaehrung(this.ReportData.CurrentRecord));
                            break;
                        case 2:
                            if(this.ReportData.CurrentRecord.KontoIstFremdwaehrungsKonto)
                            {
                                SendValueBack(this.NettoBetragFremdwaehrung(this.ReportData.CurrentRecord));
                            }
                            else
                            {
                                SendValueBack(this.BuchbetragWert(this.ReportData.CurrentRecord, BuchbetragTyp.Fremdwaehrung));
                            }
                            break;
                        // Any other parameter sends the positive-only amount for foreign-currency
                        // accounts and does not call the callback at all otherwise, while
                        // ProcessData still returns Successful.
                        default:
                            if (this.ReportData.CurrentRecord.KontoIstFremdwaehrungsKonto)
                            {
                                SendValueBack(this.BuchbetragWert(this.ReportData.CurrentRecord, BuchbetragTyp.Fremdwaehrung));
                            }
                            break;
                    }

                    break;

                // The block is hidden when there is no current record, so its content renders only
                // while a record is present.
                case ProcessDataCode.If_HasNoData:
                    if (this.reportData.CurrentRecord == null) return ProcessDataResult.FalseConditionalBlock;
                    break;

                case ProcessDataCode.If_HasZweiteZeile:
                    if (!this.HasTextZweiZeilen(this.reportData.CurrentRecord))
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                // IsLastRecord treats a missing record as last, so this block stays visible when
                // no record is current.
                case ProcessDataCode.If_IsLastRecord:
                    if (!this.IsLastRecord(this.reportData.CurrentRecord))
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.If_IsFremdwaehrungsBuchung:
                    if (!this.IsFremdwaehrungsBuchung(reportData.CurrentRecord))
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.If_IsNotFremdwaehrungsBuchung:
                    if (this.IsFremdwaehrungsBuchung(reportData.CurrentRecord))
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                // No value is sent: the block is kept when the report option
                // UnsichtbareBuchungenUnterdruecken is on and skipped when it is off.
                case ProcessDataCode.UnsichtbareBuchungen:
                    if (dbReport.BuchungslisteReportOptions.UnsichtbareBuchungenUnterdruecken)
                    {
                        return ProcessDataResult.Successful;
                    }
                    else
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }

                case ProcessDataCode.Steuerbetrag:
                    SendValueBack(this.SteuerbetragWert(this.ReportData.CurrentRecord));
                    break;

                case ProcessDataCode.UserId:
                    SendValueBack(this.GetUserId(this.ReportData.CurrentRecord));					
                    break;
				
                // IstFremdwaehrung is true when the booking's own KontoID has an entry in the
                // currency map, whatever that entry holds, so the block is kept only for such
                // accounts.
                case ProcessDataCode.If_KeineFremdwaehrung:             
                    if (!IstFremdwaehrung(this.ReportData.CurrentRecord))
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

            }
            // Value codes that sent their value and conditional codes whose test passed end here.
            return ProcessDataResult.Successful;
        }

        /// <summary>
        /// Looks up the linked Kostenstellen booking within the same voucher: a record matches when
        /// its Position plus one equals PositionKostenstellenBuchungEinsBasiert, so a link of 3
        /// matches Position 2. The matched record's KontoID is sent as text; a null booking, a
        /// booking without HatKostenstellenBuchung, or no match leaves the value as created. Every
        /// call scans all loaded records.
        /// </summary>
        private CallbackValue KostenstelleNrWert(Buchung buchung)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (buchung == null) return callbackValue;
            if (!buchung.HatKostenstellenBuchung) return callbackValue;

            var kostenstellenbuchung = reportData.Records.Where(pBuchung => pBuchung.BelegNummer == buchung.BelegNummer && pBuchung.Position + 1 == buchung.PositionKostenstellenBuchungEinsBasiert).FirstOrDefault();
            if (kostenstellenbuchung == null) return callbackValue;
            
            callbackValue.ValueString = kostenstellenbuchung.KontoID;
            return callbackValue;
        }

        /// <summary>
        /// Uses the same one-based match within the voucher but with
        /// PositionSteuerBuchungEinsBasiert, and sends the matched record's NettoBetragLeitwaehrung
        /// as a number. The lookup runs only when HatKostenstellenBuchung is set; otherwise, or
        /// without a match, the value stays as created.
        /// </summary>
        private CallbackValue SteuerbetragWert(Buchung buchung)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (buchung == null) return callbackValue;
            if (!buchung.HatKostenstellenBuchung) return callbackValue;

            var kostenstellenbuchung = reportData.Records.Where(pBuchung => pBuchung.BelegNummer == buchung.BelegNummer && pBuchung.Position + 1 == buchung.PositionSteuerBuchungEinsBasiert).FirstOrDefault();
            if (kostenstellenbuchung == null) return callbackValue;

            callbackValue.ValueZahl = kostenstellenbuchung.NettoBetragLeitwaehrung;
            return callbackValue;
        }
        /// <summary>
        /// Only the Leitwaehrung type is filled, from reportData.TotalLeitwaehrung for the given
        /// side; the other types return a new, unfilled CallbackValue.
        /// </summary>
        private CallbackValue TotalbetragWert(ReportData.BuchungsArt buchungsArt, BuchbetragTyp buchbetragTyp)
        {
            CallbackValue callbackValue = new CallbackValue();
            switch(buchbetragTyp)
            {
                case BuchbetragTyp.Leitwaehrung:
                    callbackValue = reportData.TotalLeitwaehrung(buchungsArt);
                    break;

                case BuchbetragTyp.Fremdwaehrung:
                    break;

                case BuchbetragTyp.NachKontotyp:
                    break;

                case BuchbetragTyp.NurFremdwaehrung:
                    break;
            }
            return callbackValue;
        }

        /// <summary>
        /// A booking counts as foreign currency when either of its own flags is set. Otherwise its
        /// counter account is looked up in the currency map and counts only when the mapped code is
        /// non-empty, so a counter account stored with an empty code gives false. A null booking,
        /// an empty GegenKontoID or an unmapped counter account also gives false.
        /// </summary>
        private Boolean IsFremdwaehrungsBuchung(Buchung buchung)
        {
            Boolean retValue = false;
            if (buchung == null) return retValue;

            retValue = (buchung.IstFremdwaehrungsBuchung || buchung.IstFremdwaehrungsBuchungBruttoDa);

            if (!retValue && !string.IsNullOrEmpty(buchung.GegenKontoID))
            {
                string currency;
                if (reportData.Fremdwaehrungkuerzel.TryGetValue(buchung.GegenKontoID, out currency))
                {
                    return !string.IsNullOrEmpty(reportData.Fremdwaehrungkuerzel[buchung.GegenKontoID]);
                }
                return false;
            }

            return retValue;
        }

        /// <summary>
        /// A null booking counts as the last record.
        /// </summary>
        private Boolean IsLastRecord(Buchung buchung)
        {
            Boolean retValue = true;
            if (buchung == null) return retValue;

            retValue = this.reportData.IsLastRecord(buchung);

            return retValue;
        }

        /// <summary>
        /// True only when the second text line holds at least one character; a null booking gives
        /// false.
        /// </summary>
        private Boolean HasTextZweiZeilen(Buchung buchung)
        {
            Boolean retValue = false;
            if (buchung == null) return retValue;

            retValue = !string.IsNullOrEmpty(buchung.BuchungsTextZeile2);

            return retValue;
        }

        /// <summary>
        /// Both the Soll and the Haben test default to true for a null booking, which is what makes
        /// ProcessData hide both amount blocks then.
        /// </summary>
        private Boolean IstSollBuchung(Buchung buchung)
        {
            Boolean retValue = true;
            if (buchung == null) return retValue;

            retValue = buchung.IstSollBuchung;

            return retValue;
        }

        private Boolean IstHabenBuchung(Buchung buchung)
        {
            Boolean retValue = true;
            if (buchung == null) return retValue;

            retValue = buchung.IstHabenBuchung;

            return retValue;
        }

        /// <summary>
        /// Leitwaehrung sends the lead-currency net amount as it is; Fremdwaehrung sends the
        /// unrounded foreign amount only when it is above zero, so zero and negative amounts are
        /// not set. NachKontotyp and NurFremdwaehrung set nothing.
        /// </summary>
        private CallbackValue BuchbetragWert(Buchung buchung, BuchbetragTyp buchbetragTyp)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (buchung == null) return callbackValue;

            switch (buchbetragTyp)
            {
                case BuchbetragTyp.Leitwaehrung:
                    callbackValue.ValueZahl = buchung.NettoBetragLeitwaehrung;
                    break;

                case BuchbetragTyp.Fremdwaehrung:
                    if (buchung.NettoBetragFremdwaehrungUngerundet > 0)
                    {
                        callbackValue.ValueZahl = buchung.NettoBetragFremdwaehrungUngerundet;
                    }
                    break;

                case BuchbetragTyp.NachKontotyp:
                    break;

                case BuchbetragTyp.NurFremdwaehrung:
                    break;
            }

            return callbackValue;
        }

        /// <summary>
        /// Rounds the rate to five decimals with Math.Round's default midpoint-to-even rule and
        /// wraps it in parentheses, formatted by the current culture; a rate of 1.2345678 becomes
        /// (1.23457) where the decimal separator is a dot.
        /// </summary>
        private CallbackValue Fremdwaehrungskurs(Buchung buchung)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (buchung == null) return callbackValue;

            if (buchung.IstFremdwaehrungsBuchung || buchung.IstFremdwaehrungsBuchungBruttoDa)
            {
                callbackValue.ValueString = "(" + Math.Round(buchung.KursFremdwaehrung, 5).ToString() + ")";
            }

            return callbackValue;
        }

        /// <summary>
        /// The account's currency code gets a trailing colon, so ABC becomes ABC:, when
        /// IstFremdwaehrungsBuchung is set and KontoID is in the map; when the flag is false the
        /// text stays empty. IstFremdwaehrungsBuchungBruttoDa is not consulted here.
        /// </summary>
        private CallbackValue Fremdwaehrungkuerzel(Buchung buchung)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (buchung == null) return callbackValue;

            string currency = string.Empty;
            if (buchung.IstFremdwaehrungsBuchung && reportData.Fremdwaehrungkuerzel.TryGetValue(buchung.KontoID, out currency))
            {
                currency = currency + ":";
            }
            callbackValue.ValueString = currency;

            return callbackValue;
        }

        /// <summary>
        /// Unlike BuchbetragWert, this sends the unrounded foreign amount with its sign, zero and
        /// negatives included, when IstFremdwaehrungsBuchung is set, and the number 0 otherwise.
        /// </summary>
        private CallbackValue NettoBetragFremdwaehrung(Buchung buchung)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (buchung == null) return callbackValue;
            if (buchung.IstFremdwaehrungsBuchung)
            {
                callbackValue.ValueZahl = buchung.NettoBetragFremdwaehrungUngerundet;
            }
            else
            {
                callbackValue.ValueZahl = 0;
            }

            return callbackValue;
        }

        /// <summary>
        /// Checks only whether KontoID is a key of the currency map; the stored code is not looked
        /// at.
        /// </summary>
        private Boolean IstFremdwaehrung(Buchung buchung)
        {
            if (buchung == null) return false;
            var kurzzeichen = string.Empty;
            if (reportData.Fremdwaehrungkuerzel.TryGetValue(buchung.KontoID, out kurzzeichen))
            {
                return true;
            }
            return false;
        }

        private CallbackValue GegenkontoNrWert(Buchung buchung)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (buchung == null) return callbackValue;

            callbackValue.ValueString = buchung.GegenKontoID;
            return callbackValue;
        }

        /// <summary>
        /// Only ErsteZeile and ZweiteZeile set a text; any other type, GesamterText included,
        /// leaves the value as created.
        /// </summary>
        private CallbackValue BuchungstextWert(Buchung buchung, BuchungstextTyp buchungstextTyp)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (buchung == null) return callbackValue;

            switch (buchungstextTyp)
            {
                case BuchungstextTyp.ErsteZeile:
                    callbackValue.ValueString = buchung.BuchungsTextZeile1;
                    break;

                case BuchungstextTyp.ZweiteZeile:
                    callbackValue.ValueString = buchung.BuchungsTextZeile2;
                    break;
            }

            return callbackValue;
        }

        private CallbackValue KontoNrWert(Buchung buchung)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (buchung == null) return callbackValue;

            callbackValue.ValueString = buchung.KontoID;
            return callbackValue;
        }

        private CallbackValue GetUserId(Buchung buchung)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (buchung == null) return callbackValue;

            callbackValue.ValueString = buchung.Benutzername;
            return callbackValue;
        }

        /// <summary>
        /// Parameter 0 formats the booking date and 2 the timestamp date with the culture's short
        /// date pattern, 1 sends TimestampUserAndDatumLocalTime unchanged, and 4 writes the
        /// timestamp as day, month, two-digit year, then 24-hour time with seconds. Any other
        /// number, 3 included, sets nothing.
        /// </summary>
        private CallbackValue BuchDatumWert(Buchung buchung, Int32 param)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (buchung == null) return callbackValue;

            // Read on every call, so the short dates follow the culture of the calling thread.
            string shortDatePattern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            switch (param)
            {
                case 0:
                    callbackValue.ValueString = buchung.BuchungsDatumZeitLocalTime.ToString(shortDatePattern);
                    break;

                case 1:
                    callbackValue.ValueString = buchung.TimestampUserAndDatumLocalTime;
                    break;

                case 2:
                    callbackValue.ValueString = buchung.TimestampDatumLocalTime.ToString(shortDatePattern);
                    break;

                case 4:
                    callbackValue.ValueString = buchung.TimestampDatumLocalTime.ToString("dd.MM.yy HH:mm:ss");
                    break;
            }

            return callbackValue;
        }

        /// <summary>
        /// Both numbers are sent as their ToString text; enum values other than the two listed set
        /// nothing.
        /// </summary>
        private CallbackValue NummernWert(Buchung buchung, NummernTyp nummernTyp)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (buchung == null) return callbackValue;

            switch (nummernTyp)
            {
                case NummernTyp.Belegnummer:
                    callbackValue.ValueString = buchung.BelegNummer.ToString();
                    break;

                case NummernTyp.Geschaeftsfallnummer:
                    callbackValue.ValueString = buchung.GeschaeftsfallNummer.ToString();
                    break;
            }

            return callbackValue;
        }

        /// <summary>
        /// The parameter string picks the marker style: empty gives a dot for journalized bookings,
        /// x gives x for journalized ones, and xy gives x when journalized and y when not.
        /// Non-journalized bookings in the first two styles, and any other parameter string, null
        /// included, leave the value as created.
        /// </summary>
        private CallbackValue BuchStatusFixierWert(Buchung buchung, String parameter)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (buchung == null) return callbackValue;

            switch (parameter)
            {
                case "":
                    if (buchung.IstJournalisiert)
                    {
                        callbackValue.ValueString = ".";
                    }
                    break;

                case "x":
                    if (buchung.IstJournalisiert)
                    {
                        callbackValue.ValueString = "x";
                    }
                    break;

                case "xy":
                    if (buchung.IstJournalisiert)
                    {
                        callbackValue.ValueString = "x";
                    }
                    else
                    {
                        callbackValue.ValueString = "y";
                    }
                    break;
            }

            return callbackValue;
        }

        /// <summary>
        /// The value's Type decides between the numeric and the text overload of SetValue. The
        /// callback must be assigned beforehand, since a null callback throws
        /// NullReferenceException here.
        /// </summary>
        private void SendValueBack(CallbackValue callbackValue)
        {
            if(callbackValue.Type == CallbackValue.DataType.Type_Zahl)
            {
                dbReportDataStoreCallback.SetValue(callbackValue.ValueZahl);
            }
            else
            {
                dbReportDataStoreCallback.SetValue(callbackValue.ValueString);
            }
        }

    }
}
