/*
 * Posts bank-statement detail lines for debtors on fresh mandates. The tests check the vouchers,
 * open-item balances, detail statuses, voucher counter and protocol that the posting leaves
 * behind. A transaction is built from a mandate, the detail ids and a mode for remaining debt,
 * then run once with Execute. Its results, proposed bookings and protocol stay readable after
 * disposal. Error cases must abort or mark lines unposted without writing bookings. A last test
 * calls the helper that splits a payment into skonto, erloesminderung and rest directly.
 */
using Belvara.Business.Domain;
using Belvara.Business.Transaction;
using Belvara.Business.Transaction.Helper;
using Belvara.Business.Transaction.Kontoabgleich;
using Belvara.Components.Exception;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace BelvaraData.Tests
{
    /// <summary>J9: posting bank-statement lines for debtors (KontoauszugVerbuchenTransactionDebi).</summary>
    public class KontoauszugVerbuchenTests
    {
        /// <summary>
        /// Runs one transaction and returns it already disposed; callers read only its results,
        /// proposed bookings and protocol.
        /// </summary>
        private static KontoauszugVerbuchenTransactionDebi Verbuchen(Belvara.Components.Configuration.Mandate.MandateConfiguration mandant, OpRestschuldVerbuchen modus, params string[] ids)
        {
            using (var transaktion = new KontoauszugVerbuchenTransactionDebi(mandant, ids.ToList(), modus))
            {
                transaktion.Execute();
                return transaktion;
            }
        }

        /// <summary>
        /// Lists one voucher's lines in index order as account, S when fhaben is 0 and H otherwise,
        /// amount, tax and tax id. Trim drops the trailing space when the tax id is empty.
        /// </summary>
        private static List<string> Buchungen(Belvara.Components.Configuration.Mandate.MandateConfiguration mandant, int belegNr)
        {
            return Mandant.Lesen(mandant, "select konto, fhaben, amount, tax, taxid from Buchung where beleg = @Nr order by [index]", "@Nr", belegNr)
                .Rows.Cast<DataRow>().Select(r => string.Format("{0} {1} {2:0.00} {3:0.00} {4}", r[0], (int)r[1] == 0 ? "S" : "H", r[2], r[3], r[4]).Trim()).ToList();
        }

        [Fact]
        public void DemoStatement_IsPostedWithPaymentDiscountAndWriteOff_AndTheUnknownOpenItemIsReported()
        {
            var mandant = Mandant.Neu("J9");
            // All four lines are passed together. Three are posted, and D4, whose open item does
            // not exist, is only reported.
            var transaktion = Verbuchen(mandant, OpRestschuldVerbuchen.BeiVollstaendigemAusgleichErfassen, "D1", "D2", "D3", "D4");

            var resultate = transaktion.VerbuchenResultate.ToDictionary(r => r.PositionDetailID);
            // Vouchers are numbered consecutively from 9, one per posted line, for D1, D2 and D3.
            Assert.Equal(new[] { 9, 10, 11 }, new[] { "D1", "D2", "D3" }.Select(id => resultate[id].Beleg.BelegNummer));
            Assert.True(new[] { "D1", "D2", "D3" }.All(id => resultate[id].Verbucht));
            Assert.False(resultate["D4"].Verbucht);
            Assert.Contains("R-9999", resultate["D4"].ErrorMessage);
            // The unposted line adds no proposed booking.
            Assert.Equal(3, transaktion.ProposedBookings.Count);

            // Voucher 9 settles in full: 1081.00 is credited to 1100 and debited to 1020, with no
            // difference line.
            Assert.Equal(new[] { "1100 H 1081.00 0.00", "1020 S 1081.00 0.00" }, Buchungen(mandant, 9));
            // 2 % discount of 540.50 rounded to 0.05 (10.80), its VAT of 8.1 % split off onto the tax account.
            Assert.Equal(new[] { "1100 H 540.50 0.00", "1020 S 529.70 0.00", "3090 S 9.99 0.81 V81", "2200 S 0.81 0.00" }, Buchungen(mandant, 10));
            // The rest of 2.20 lies within the write-off limit of 5.00.
            Assert.Equal(new[] { "1100 H 205.20 0.00", "1020 S 203.00 0.00", "3091 S 2.20 0.00" }, Buchungen(mandant, 11));

            // The status column is cast to KontoabgleichStatus for readable names. Only the posted
            // lines carry their voucher number, and D4 keeps status Offen with voucher 0.
            var details = Mandant.Lesen(mandant, "select m_DetailId, m_Status, m_BelegNr, m_Kontoinhaber from KontoauszugPositionDetail order by m_DetailId").Rows.Cast<DataRow>()
                .Select(r => string.Format("{0} {1} {2} {3}", r[0], (KontoabgleichStatus)(int)r[1], r[2], r[3])).ToList();
            Assert.Equal(new[] { "D1 Verbucht 9 Muster AG", "D2 Verbucht 10 ", "D3 Verbucht 11 Kunde Drei", "D4 Offen 0 " }, details);
            // All four open items of the mandate end at a zero balance.
            var saldi = Mandant.Lesen(mandant, "select m_Saldo from OffenerPostenDebitor order by m_OpId").Rows.Cast<DataRow>().Select(r => (decimal)r[0]);
            Assert.Equal(new[] { 0m, 0m, 0m, 0m }, saldi);
            // The voucher counter stands at the last number used, 11.
            Assert.Equal(11, (int)Mandant.Lesen(mandant, "select m_LetzteNr from BelegNummernkreis").Rows[0][0]);

            var protokoll = transaktion.TransactionContext.ProtocolComposer.Items;
            // Five protocol entries, all at Info level, so neither the unknown open item nor the
            // write-off produced a higher level.
            Assert.Equal(5, protokoll.Count);
            Assert.All(protokoll, item => Assert.Equal(ProtocolLevel.Info, item.Level));
        }

        [Fact]
        public void PartialPayments_StayOpen_WhenTheModeRecordsNoRest_OrTheDiscountPeriodIsOver_AndAChosenOpenItemIsPaid()
        {
            var mandant = Mandant.Neu("J9Rest");
            // Moving the booking date of statement line P2 later means the payment of 529.70 gets
            // no discount line below.
            Mandant.Schreiben(mandant, "update KontoauszugPosition set m_Buchungsdatum = @Datum where m_PosId = 'P2'", "@Datum", new DateTime(2026, 2, 20));
            // The ids are passed as D3, D2, yet voucher 9 carries D2's 529.70 and voucher 10
            // carries D3's 203.00, so the posting order does not follow the list order.
            var transaktion = Verbuchen(mandant, OpRestschuldVerbuchen.KeineErfassung, "D3", "D2");
            Assert.True(transaktion.VerbuchenResultate.All(r => r.Verbucht));
            // With KeineErfassung, neither a discount nor a rest is booked, and each voucher holds
            // only the payment.
            Assert.Equal(new[] { "1100 H 529.70 0.00", "1020 S 529.70 0.00" }, Buchungen(mandant, 9));
            Assert.Equal(new[] { "1100 H 203.00 0.00", "1020 S 203.00 0.00" }, Buchungen(mandant, 10));

            // D4 names no existing open item; the caller chooses R-1003 for it.
            using (var einzeln = new KontoauszugVerbuchenTransactionDebi(mandant, "D4", "R-1003", OpRestschuldVerbuchen.BeiVollstaendigemAusgleichErfassen))
            {
                // The constructor that takes one detail id and an open-item id posts D4 against
                // R-1003 instead of the item it names.
                einzeln.Execute();
                Assert.True(einzeln.VerbuchenResultate.Single().Verbucht);
            }
            var saldi = Mandant.Lesen(mandant, "select m_OpId, m_Saldo from OffenerPostenDebitor order by m_OpId").Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]);
            // R-1002 keeps 540.50 − 529.70 = 10.80 open, and R-1003 turns negative after D4's
            // payment.
            Assert.Equal(new[] { "R-1000 0.00", "R-1001 1081.00", "R-1002 10.80", "R-1003 -147.80" }, saldi);
        }

        [Fact]
        public void ErrorPaths_PostedLine_UnknownLine_NoLines_AndAMissingSettingAbortWithoutWriting()
        {
            var mandant = Mandant.Neu("J9Fehler");
            // D1 is posted once first, so the next run meets an already posted line.
            Verbuchen(mandant, OpRestschuldVerbuchen.BeiVollstaendigemAusgleichErfassen, "D1");

            // A run made only of failing lines: D1's message names the line, X9 is unknown, and
            // nothing is posted.
            var zweites = Verbuchen(mandant, OpRestschuldVerbuchen.BeiVollstaendigemAusgleichErfassen, "D1", "X9");
            Assert.Contains("D1", zweites.VerbuchenResultate.Single(r => r.PositionDetailID == "D1").ErrorMessage);
            Assert.NotEqual(string.Empty, zweites.VerbuchenResultate.Single(r => r.PositionDetailID == "X9").ErrorMessage);
            Assert.False(zweites.VerbuchenResultate.Any(r => r.Verbucht));

            // An empty id list and an undefined mode value each abort the transaction.
            Assert.Throws<BusinessTransactionAbortedException>(() => Verbuchen(mandant, OpRestschuldVerbuchen.BeiVollstaendigemAusgleichErfassen));
            Assert.Throws<BusinessTransactionAbortedException>(() => Verbuchen(mandant, (OpRestschuldVerbuchen)99, "D2"));

            // Without the debtor voucher-number range setting, Execute aborts after one booking
            // was proposed. Its message names the missing key, and its last protocol entry is at
            // Fehler level.
            Mandant.Schreiben(mandant, "delete from Einstellung where m_Section = 'Debitoren' and m_Key = 'BelegNummernkreisID'");
            var ohneNummernkreis = new KontoauszugVerbuchenTransactionDebi(mandant, new List<string> { "D2" }, OpRestschuldVerbuchen.KeineErfassung);
            var abbruch = Assert.Throws<BusinessTransactionAbortedException>(() => ohneNummernkreis.Execute());
            Assert.Contains("BelegNummernkreisID", abbruch.Message);
            Assert.Single(ohneNummernkreis.ProposedBookings);
            Assert.Equal(ProtocolLevel.Fehler, ohneNummernkreis.TransactionContext.ProtocolComposer.Items.Last().Level);
            // Disposed by hand, because Execute runs inside Assert.Throws instead of through the
            // helper.
            ohneNummernkreis.Dispose();

            // Beyond the demo's vouchers only the two lines of D1's first voucher exist, so no
            // failed run wrote a booking, and D2 is still unposted.
            Assert.Equal(2, (int)Mandant.Lesen(mandant, "select count(*) from Buchung where beleg > 8").Rows[0][0]);
            Assert.Equal(0, (int)Mandant.Lesen(mandant, "select m_Status from KontoauszugPositionDetail where m_DetailId = 'D2'").Rows[0][0]);
        }

        [Fact]
        public void PaymentAmounts_DiscountPeriods_WriteOffModes_AndAMissingPaymentTerm()
        {
            // The helper is called with plain values and needs no session. It returns skonto,
            // erloesminderung and rest as out values.
            var helper = new KontoauszugVerbuchenTransactionHelper();
            // Net in 30 days; 2 % within 10 days, 1 % within 20 days.
            var zb = new Zahlungsbedingung { TageNetto = 30, Skonto1Tage = 10, Skonto1Prozent = 2m, Skonto2Tage = 20, Skonto2Prozent = 1m };
            var rechnung = new DateTime(2026, 2, 1);
            decimal skonto, erloesminderung, rest;

            // Second discount period: 1 % of 540.50 = 5.405, rounded to 0.01.
            helper.BuchungsBetraegeErmitteln(OpRestschuldVerbuchen.KeineErfassung, zb, false, 0m, 540.50m, 535.10m, rechnung, rechnung.AddDays(15), out skonto, out erloesminderung, out rest);
            Assert.Equal(new[] { 5.40m, 0m, 0m }, new[] { skonto, erloesminderung, rest });

            // Overpayment within the limit: written off (negative) only by modes that record negative rests.
            helper.BuchungsBetraegeErmitteln(OpRestschuldVerbuchen.BeiNegativerBuchungErfassen, zb, false, 5m, 100m, 103m, rechnung, rechnung.AddDays(40), out skonto, out erloesminderung, out rest);
            Assert.Equal(new[] { 0m, -3m, 0m }, new[] { skonto, erloesminderung, rest });
            helper.BuchungsBetraegeErmitteln(OpRestschuldVerbuchen.BeiPositiverBuchungErfassen, zb, false, 5m, 100m, 103m, rechnung, rechnung.AddDays(40), out skonto, out erloesminderung, out rest);
            // The mode for positive rests books the same 3 as a rest of -3 instead.
            Assert.Equal(new[] { 0m, 0m, -3m }, new[] { skonto, erloesminderung, rest });

            // With -3 and BeiNegativerBuchungErfassen the voucher is built with a difference line;
            // with 0, 10 and KeineErfassung it is built without one.
            Assert.Equal(KontoauszugVerbuchenTransactionHelper.BelegAufbauArt.MitDifferenz, helper.GetBelegAufbauart(-3m, 0m, OpRestschuldVerbuchen.BeiNegativerBuchungErfassen));
            Assert.Equal(KontoauszugVerbuchenTransactionHelper.BelegAufbauArt.KeineDifferenz, helper.GetBelegAufbauart(0m, 10m, OpRestschuldVerbuchen.KeineErfassung));

            // Without a payment term, the calculation throws InvalidReferenceException.
            Assert.Throws<InvalidReferenceException>(() => helper.BuchungsBetraegeErmitteln(OpRestschuldVerbuchen.KeineErfassung, null, false, 0m, 100m, 100m, rechnung, rechnung, out skonto, out erloesminderung, out rest));
        }
    }
}
