using Belvara.Addin.Reporting.Helper;
using Belvara.DataModel;

namespace Belvara.Addin.Reporting.ReportData.Aggregate
{
    /// <summary>
    /// Row model for liquidity planning; BetragAnzeigeStatus decides whether an amount is sent as a
    /// number or as placeholder text.
    /// </summary>
    public class LiqPlanAggregat
    {
        #region Members
        /// <summary>
        /// Der Text, der <b>Standardmässig</b> Angezeigt wird.
        /// <br />(siehe
        /// <see cref="LiqPlanAggregat.BetragAnzeigeStatusTypen.showEmpty"/>)
        /// </summary>
        public const string EmptyStringOutput = "   ";

        /// <summary>
        /// Der Text, der <b>Gestrichelt</b> dargestellt wird.
        /// <br />(<i>Intern</i> Betrag == 0, siehe
        /// <see cref="LiqPlanAggregat.BetragAnzeigeStatusTypen.checkByNull"/>)
        /// </summary>
        public const string EmptyLinedStringOutput = " - ";
        #endregion

        #region Properties
        /// <summary>Bezeichnung der jeweiligen Zeile</summary>
        public string Bezeichnung { get; set; } = string.Empty;

        /// <summary>Der Betrag zum jeweiligen Stichdatum</summary>
        public decimal Betrag_StichDatum { get; set; } = 0m;

        /// <summary>Nur für das PrintAufteilung-Meta-Objekt, für die Liquiditätsplanung - Zeit 1</summary>
        public decimal Betrag_StichDatum_X1 { get; set; } = 0m;

        /// <summary>Nur für das PrintAufteilung-Meta-Objekt, für die Liquiditätsplanung - Zeit 2</summary>
        public decimal Betrag_StichDatum_X2 { get; set; } = 0m;

        /// <summary>Nur für das PrintAufteilung-Meta-Objekt, für die Liquiditätsplanung - Zeit 3</summary>
        public decimal Betrag_StichDatum_X3 { get; set; } = 0m;

        /// <summary>Nur für das PrintAufteilung-Meta-Objekt, für die Liquiditätsplanung - Zeit 4</summary>
        public decimal Betrag_StichDatum_X4 { get; set; } = 0m;

        /// <summary>Welche Währung für die Anzeige des Betrags zu vewenden ist.</summary>
        public string CurrencyCode { get; set; } = string.Empty;

        /// <summary>Das Faelligkeitsdatum für die jeweilige Offene-Posten-Buchung.</summary>
        public string Faelligkeit { get; set; } = string.Empty;

        /// <summary>Das Geldkonto der jeweiligen Zeile.</summary>
        public string GeldKonto { get; set; } = string.Empty;

        /// <summary>
        /// Das Attribut, welches bestimmt, wie der Betrag sammt allem, was dazu gehört, für des Report angezeigt wird.
        /// </summary>
        public BetragAnzeigeStatusTypen BetragAnzeigeStatus { get; set; }

        /// <summary>Welche Druck-Stufe, aufgeteilt in "Stufe 1 bis Stufe 4"</summary>
        public PrintStufeTypen PrintStufe { get; set; }
        #endregion

        #region Methoden
        /// <summary>
        /// Picks one of the five amounts by field type and formats it through the display status;
        /// an undefined field type leaves the callback value unchanged.
        /// </summary>
        public void SetCallBackValueWithBetragStichDatum(BetragStichDatumField betragStichDatumFieldTyp, CallbackValue callbackValue)
        {
            switch (betragStichDatumFieldTyp)
            {
                case BetragStichDatumField.stichDatum:
                    SetCallBackValueWithBetragStichDatumValueByAnzeigeStatus(Betrag_StichDatum, callbackValue);
                    break;
                case BetragStichDatumField.stichDatumX1:
                    SetCallBackValueWithBetragStichDatumValueByAnzeigeStatus(Betrag_StichDatum_X1, callbackValue);
                    break;
                case BetragStichDatumField.stichDatumX2:
                    SetCallBackValueWithBetragStichDatumValueByAnzeigeStatus(Betrag_StichDatum_X2, callbackValue);
                    break;
                case BetragStichDatumField.stichDatumX3:
                    SetCallBackValueWithBetragStichDatumValueByAnzeigeStatus(Betrag_StichDatum_X3, callbackValue);
                    break;
                case BetragStichDatumField.stichDatumX4:
                    SetCallBackValueWithBetragStichDatumValueByAnzeigeStatus(Betrag_StichDatum_X4, callbackValue);
                    break;
                default:
                    break;
            }
        }

        public void SetCallBackValueWithFaelligkeitsDatum(CallbackValue callbackValue)
            => callbackValue.ValueString = Faelligkeit;

        /// <summary>
        /// Fills either ValueZahl or ValueString, never both, so the report sees text for
        /// placeholders. showByCurrencyValue shows blank when there is no currency code, and
        /// checkByNull shows " - " for exactly 0, for example 0.00 gives " - " while 0.01 stays a
        /// number.
        /// </summary>
        private void SetCallBackValueWithBetragStichDatumValueByAnzeigeStatus(decimal betrag, CallbackValue callbackValue)
        {
            switch (BetragAnzeigeStatus)
            {
                case BetragAnzeigeStatusTypen.simpleShow:
                    callbackValue.ValueZahl = betrag;
                    break;
                case BetragAnzeigeStatusTypen.showEmpty:
                    callbackValue.ValueString = EmptyStringOutput;
                    break;
                case BetragAnzeigeStatusTypen.showByCurrencyValue:
                    if (CurrencyCode == null || CurrencyCode == string.Empty)
                    {
                        callbackValue.ValueString = EmptyStringOutput;
                    }
                    else
                    {
                        callbackValue.ValueZahl = betrag;
                    }
                    break;
                case BetragAnzeigeStatusTypen.checkByNull:
                    if (betrag == 0)
                    {
                        callbackValue.ValueString = EmptyLinedStringOutput;
                    }
                    else
                    {
                        callbackValue.ValueZahl = betrag;
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Enums
        public enum BetragStichDatumField
        {
            stichDatum,
            stichDatumX1,
            stichDatumX2,
            stichDatumX3,
            stichDatumX4
        }

        public enum PrintStufeTypen
        {
            gruppenTotal,
            titelOhneBetrag,
            titelMitBetrag,
            zeileMitBetrag,
            zeileMitOP
        }

        public enum BetragAnzeigeStatusTypen
        {
            simpleShow,
            showEmpty,
            showByCurrencyValue,
            checkByNull
        }
        #endregion
    }
}
