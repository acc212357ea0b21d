/*
 * Holds the SQL Server writers for budgets, personal accounts with bank statement details, bank
 * connections and vouchers. Each writer builds statements with Table or the session's generator
 * and runs them through Execute or DatabaseObjectFactory.Fill with named parameters. After a
 * successful write, the writers clear IsDirty on the domain object they wrote, except the
 * bank-connection and voucher writers.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.DataModel.DataDictionary;
using Belvara.DAL.Writer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.DAL.Database.Writer
{
    public class SqlBudgetWriter : SqlDalObject, IBudgetWriter
    {
        public SqlBudgetWriter(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        /// <summary>Replaces the stored entries of the budget by the given ones.</summary>
        public void UpdateBudget(IDomainObjectCollection budgetEintraege, int budgetID)
        {
            // Builds the twelve month column names m_M01 to m_M12. Index m-1 holds month m, so
            // month 3 maps to "m_M03".
            var monate = Enumerable.Range(1, 12).Select(m => "m_M" + m.ToString("D2")).ToList();
            // All existing entries of the budget are deleted first, so afterwards the table holds
            // exactly the given collection.
            Execute("delete from " + Table(DbTableType.BudgetEintrag) + " where m_BudgetId = @BudgetId", "@BudgetId", budgetID);
            foreach (BudgetEintrag eintrag in budgetEintraege)
            {
                // An entry without a cost centre is stored with an empty cost-centre id instead of
                // NULL.
                var parameters = new List<object> { "@BudgetId", budgetID, "@KtoId", eintrag.Konto.KontoID, "@KstId", eintrag.Kostenstelle?.KontoID ?? string.Empty };
                for (int monat = 1; monat <= 12; monat++)
                {
                    parameters.Add("@" + monate[monat - 1]);
                    // Each month's parameter is named after its column, for example "@m_M03", and
                    // takes the entry's value for Monat 3.
                    parameters.Add(eintrag[(Monat)monat]);
                }
                Execute("insert into " + Table(DbTableType.BudgetEintrag) + " (m_BudgetId, m_KtoId, m_KstId, " + string.Join(", ", monate)
                    + ") values (@BudgetId, @KtoId, @KstId, " + string.Join(", ", monate.Select(m => "@" + m)) + ")", parameters.ToArray());
                eintrag.IsDirty = false;
            }
        }
    }

    /// <summary>Writes the changed values of personal accounts and bank statement details.</summary>
    public class SqlDatabaseDomainObjectWriter : SqlDalObject, IDatabaseDomainObjectWriter
    {
        public SqlDatabaseDomainObjectWriter(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        public DatabaseDomainObjectUpdateResult Update(AbstractDatabaseDomainObject domainObject, IDbTableProperties tableProperties)
        {
            int rows = 0;
            // Only personal accounts and bank statement detail positions are written. Any other
            // object leaves rows at 0 and ends up in the error branch below.
            if (domainObject is Personenkonto pk)
            {
                rows = Execute("update " + DbAccess.SqlGenerator.TableName(tableProperties) + " set m_AdrId = @AdrId, m_SortId2 = @Kurzname, m_Bezeichnung2 = @Descr,"
                    + " m_Kontaktperson = @Kontaktperson, m_TelKontakt = @TelKontakt, m_IsFW = @IsFW, m_AnzOp = @AnzOp, m_NSoll = @NSoll, m_NHaben = @NHaben,"
                    + " m_Umsatz = @Umsatz, m_Soll = @Soll, m_Haben = @Haben, m_SollFW = @SollFW, m_HabenFW = @HabenFW, m_Vortrag = @Vortrag,"
                    + " m_VortragFW = @VortragFW, m_Timestamp = @Timestamp where m_PkKey = @PkKey",
                    "@AdrId", pk.AdresseID, "@Kurzname", pk.Kurzname, "@Descr", pk.Bezeichnung, "@Kontaktperson", pk.Kontaktperson,
                    "@TelKontakt", pk.TelefonKontaktperson, "@IsFW", pk.IstFremdwaehrungsPK ? 1 : 0, "@AnzOp", (int)pk.AnzahlOffenePosten,
                    "@NSoll", (int)pk.AnzahlSollBuchungen, "@NHaben", (int)pk.AnzahlHabenBuchungen, "@Umsatz", pk.UmsatzAktuellesJahrLeitwaehrung,
                    "@Soll", pk.TotalSollBuchungenLeitwaehrung, "@Haben", pk.TotalHabenBuchungenLeitwaehrung, "@SollFW", pk.TotalSollBuchungenFremdwaehrung,
                    "@HabenFW", pk.TotalHabenBuchungenFremdwaehrung, "@Vortrag", pk.SaldoVortragLeitwaehrung, "@VortragFW", pk.SaldoVortragFremdwaehrung,
                    "@Timestamp", pk.TimestampDatumZeitUTC, "@PkKey", pk.PkID);
            }
            else if (domainObject is KontoauszugPositionDetail detail)
            {
                rows = Execute("update " + DbAccess.SqlGenerator.TableName(tableProperties) + " set m_Status = @Status, m_BelegNr = @BelegNr,"
                    + " m_Kontoinhaber = @Kontoinhaber where m_DetailId = @DetailId",
                    "@Status", (int)detail.KontoabgleichStatus, "@BelegNr", detail.BelegNummer, "@Kontoinhaber", detail.Kontoinhaber ?? string.Empty,
                    "@DetailId", detail.PositionDetailID);
            }
            // Any result other than exactly one changed row is treated as failure. This covers a
            // missing key and a key that matches several rows. The object then stays dirty.
            if (rows != 1)
            {
                DravaLio.DravaLio.GetLogger(GetType()).ErrorFormat("Update of {0} {1} changed {2} rows", domainObject.GetType().Name, domainObject.LockableObjectId, rows);
                return DatabaseDomainObjectUpdateResult.Error;
            }
            domainObject.IsDirty = false;
            return DatabaseDomainObjectUpdateResult.Success;
        }
    }

    /// <summary>Inserts bank connections with every column of their table.</summary>
    public class SqlBankverbindungWriter : SqlDalObject, IBankverbindungWriter
    {
        private readonly NebenbuecherTyp nebenbuecherTyp;

        public SqlBankverbindungWriter(DbAccess.DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp) : base(dbAccess)
        {
            this.nebenbuecherTyp = nebenbuecherTyp;
        }

        public void CreateStandardBankverbindung(Bankverbindung bankverbindung)
        {
            // Creditor subledgers write the creditor bank table. Every other subledger type writes
            // the debtor table.
            var tableType = nebenbuecherTyp == NebenbuecherTyp.Kreditoren ? DbTableType.BankverbindungKredi : DbTableType.BankverbindungDebi;
            // The insert covers every column in the data dictionary of that table, with parameters
            // @p0, @p1 and so on in column order.
            var columns = new RecordDataDictionary(new DbTableProperties(tableType)).ColumnList;
            var parameters = new List<object>();
            for (int i = 0; i < columns.Length; i++)
            {
                var wert = bankverbindung[columns[i]];
                parameters.Add("@p" + i);
                // SQL Server's datetime type starts at 1753-01-01, so an earlier date such as
                // DateTime.MinValue is stored as NULL.
                parameters.Add(wert is DateTime datum && datum < new DateTime(1753, 1, 1) ? (object)DBNull.Value : wert);
            }
            Execute("insert into " + Table(tableType) + " (" + string.Join(", ", columns.Select(c => "[" + c + "]")) + ") values ("
                + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", parameters.ToArray());
        }
    }

    /// <summary>
    /// Writes a voucher: takes the next number of the number range, inserts its bookings (each with
    /// the first account of the other side as its counter account) and lowers the balance of each
    /// open item paid by an open-item booking.
    /// </summary>
    public class SqlBelegWriter : SqlDalObject, IBelegWriter
    {
        public SqlBelegWriter(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        public void Insert(Beleg beleg, int belegNummernkreisID)
        {
            // The counter is raised first. A key that matches no row, or several rows, aborts the
            // voucher before any booking is written.
            if (Execute("update " + Table(DbTableType.BelegNummernkreis) + " set m_LetzteNr = m_LetzteNr + 1 where m_NkId = @NkId", "@NkId", belegNummernkreisID) != 1)
            {
                throw new Components.Exception.InvalidReferenceException("Voucher number range " + belegNummernkreisID + " does not exist.");
            }
            // The number just incremented is read back and becomes the voucher number. Row 0
            // exists because the update above matched one row.
            beleg.BelegNummer = Convert.ToInt32(DatabaseObjectFactory.Fill(DbAccess, "select m_LetzteNr from " + Table(DbTableType.BelegNummernkreis)
                + " where m_NkId = @NkId", "@NkId", belegNummernkreisID).Rows[0][0]);

            int position = 0;
            foreach (var buchung in beleg.Buchungen)
            {
                buchung.BelegNummer = beleg.BelegNummer;
                // Positions start at 1 and count the bookings in their list order.
                buchung.Position = ++position;
                // SCOPE_IDENTITY() in the same batch returns the identity of the row just
                // inserted, and that value becomes the booking's RecordId. The counter account is
                // the first booking on the other side. For debit A, credit B and credit C, A gets
                // B, and B and C get A. A voucher with no other side gets an empty string.
                buchung.RecordId = Convert.ToInt64(DatabaseObjectFactory.Fill(DbAccess, "insert into " + Table(DbTableType.Buchung)
                    + " (beleg, [index], m_BelegGruppe, [date], konto, fhaben, buchtype, origin, m_BuchText, amount, tax, fwamount, taxid, m_MwstFix,"
                    + " m_IsOp, firstBOP, OpId, PkKey, gkonto) values (@BelegNr, @Position, @BelegGruppe, @Date, @KtoId, @SollHaben, @BuchTyp, @Ursprung, @BuchText,"
                    + " @Betrag, @Steuer, @BetragFW, @TaxId, @MwstFix, @IsOp, @IsOpEntstehung, @OpId, @PkKey, @GegenKonto) select SCOPE_IDENTITY()",
                    "@BelegNr", beleg.BelegNummer, "@Position", buchung.Position, "@BelegGruppe", beleg.BelegGruppe ?? string.Empty,
                    "@Date", buchung.BuchungsDatumZeitUTC, "@KtoId", buchung.KontoID, "@SollHaben", (int)buchung.SollHaben,
                    "@BuchTyp", (int)buchung.BuchungsTyp, "@Ursprung", (int)buchung.BuchungsUrsprung, "@BuchText", buchung.BuchungsText,
                    "@Betrag", buchung.NettoBetragLeitwaehrung, "@Steuer", buchung.SteuerBetragLeitwaehrung, "@BetragFW", buchung.BruttoBetragFremdwaehrung,
                    "@TaxId", buchung.SteuersatzID, "@MwstFix", buchung.MwstFixierNummer, "@IsOp", buchung.IstOPBuchung,
                    "@IsOpEntstehung", buchung.IstEntstehungsbuchungOP, "@OpId", buchung.OpID, "@PkKey", buchung.PkID,
                    "@GegenKonto", beleg.Buchungen.FirstOrDefault(b => b.SollHaben != buchung.SollHaben)?.KontoID ?? string.Empty).Rows[0][0]);

                // Only payments change an open item's balance. The booking that creates the open
                // item leaves it unchanged.
                if (buchung.IstOPBuchung && !buchung.IstEntstehungsbuchungOP)
                {
                    // A debtor's open item is paid on the credit side, a creditor's on the debit side.
                    bool kredi = buchung.BuchungsUrsprung == BuchungsUrsprung.Kreditorenbuchhaltung;
                    var brutto = buchung.NettoBetragLeitwaehrung + buchung.SteuerBetragLeitwaehrung;
                    // A debtor credit of 100 net plus 8 tax gives true != false, so the payment is
                    // 108 and the balance drops by 108. A debtor debit gives -108 and raises the
                    // balance. For creditors, debit bookings count as payments.
                    var zahlung = (buchung.IstHabenBuchung != kredi) ? brutto : -brutto;
                    Execute("update " + Table(kredi ? DbTableType.OffenerPostenKreditor : DbTableType.OffenerPostenDebitor)
                        + " set m_Saldo = m_Saldo - @Zahlung where m_OpId = @OpId", "@Zahlung", zahlung, "@OpId", buchung.OpID);
                }
            }
        }
    }
}
