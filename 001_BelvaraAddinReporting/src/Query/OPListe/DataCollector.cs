/*
 * Loads open items (OPs) for the OP list report from SQL Server and turns each one into an
 * OPListeInfo stored on the owning report. CollectData first caches every payment-terms row. When
 * the balance-at-cutoff option is set, it then loads the debtor or creditor bookings dated after
 * the cutoff, and finally reads the OPs. Each OP may have its balance recomputed from its
 * bookings, is filtered by ShouldSkipOP, gets its address from a per-run cache and its net days
 * from the cached terms, and is added to the report totals. All SQL is built in GetDataTable,
 * which accepts only SQL Server.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

using DravaLio;
using Belvara.Business.ExternalAddress;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.DAL.Database;
using Belvara.DAL.SqlGenerator;

namespace Belvara.Addin.Reporting.Query.OPListe
{
    internal class DataCollector
    {
        private OPListeReport dbReport;

        /// <summary>
        /// Address cache, rebuilt empty at the start of each CollectOPDaten run so one lookup
        /// serves every OP with the same address id.
        /// </summary>
        private List<IAdresse> AddressListe;
        /// <summary>
        /// Filled by CollectZahlungsbedingungDaten and null before that, so GetZahlungsbedingung
        /// and GetTageNetto can only be used after CollectData has loaded it.
        /// </summary>
        private List<Zahlungsbedingung> ZahlungsbedingungListe;

        public DataCollector(OPListeReport _dbReport)
        {
            this.dbReport = _dbReport;
        }

        public Boolean CollectData()
        {
            // Payment terms must be loaded first because GetTageNetto searches this list for every
            // OP kept in CollectOPDaten.
            CollectZahlungsbedingungDaten();

            IList<Buchung> buchungen;
            if (this.dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
            {
                // Bookings are only needed to recompute balances at the cutoff date; otherwise an
                // empty list is passed and never read.
                buchungen = CollectBuchungsdaten();
            }
            else
            {
                buchungen = new List<Buchung>();
            }

            List<OPListeInfo> opInfos = CollectOPDaten(buchungen);
            if (opInfos == null)
            {
                return false;
            }

            // The report's data store receives the list only when collection returns a result.
            this.dbReport.DataStore.opListeInfos = opInfos;
            return true;
        }

        private List<OPListeInfo> CollectOPDaten(IList<Buchung> buchungen)
        {
            // Reset per run so addresses from an earlier call are not reused.
            AddressListe = new List<IAdresse>();

            List<OPListeInfo> opListeInfos = new List<OPListeInfo>();

            DataTable opTable = this.GetDataTable(QueryType.OffenepostenDaten, null);
            DataRowCollection rows = opTable.Rows;
            int rowCount = rows.Count;
            for (int index = 0; index < rowCount; index++)
            {
                OffenerPosten op = new OffenerPosten(rows[index]);

                if (this.dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
                {
                    // Picks this OP's bookings by OpID; each booking list entry is already limited
                    // to the ledger side and to dates after the cutoff.
                    List<Buchung> buchungenForTargetOP = buchungen.Where(buchung => buchung.OpID == op.OpID).ToList();
                    op.CalcSaldoByDatePerOp(buchungenForTargetOP, this.dbReport.OPListeReportOptions);
                }

                // Skipped OPs are neither totalled nor given a report row.
                if (ShouldSkipOP(op) == true)
                {
                    continue;
                }

                // The query wraps m_AdrId in isnull(..., ''), so the value is never DBNull and the
                // string cast holds even when no person account matched.
                IAdresse address = GetOrAddAddress((string)rows[index]["m_AdrId"]);
                GetTageNetto(op);

                // Totals are accumulated only for OPs that passed the filter, using the balance
                // already set by CalcSaldoByDatePerOp when that option is on.
                this.dbReport.DataStore.CumulateTotal(op);

                ReportRow reportRow = new ReportRow(op, address);

                OPListeInfo opListeInfo = new OPListeInfo(op);

                opListeInfo.AddReportRow(reportRow);
                opListeInfos.Add(opListeInfo);
            }

            return opListeInfos;
        }

        private IList<Buchung> CollectBuchungsdaten()
        {
            IList<Buchung> buchungen = new List<Buchung>();

            // An empty target id adds no @OpId parameter and selects every booking whose OpId is
            // non-empty, ordered by date.
            DataTable dataTable = this.GetDataTable(QueryType.Buchungsdaten, string.Empty);
            DataRowCollection rows = dataTable.Rows;
            int rowCount = rows.Count;
            for (int index = 0; index < rowCount; index++)
            {
                Buchung buchung = new Buchung(rows[index]);

                if (this.dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
                {
                    // Bookings dated at or before the cutoff are dropped, so only later ones
                    // remain. With a cutoff of the 31st, a booking on the 31st is skipped and one
                    // on the 1st of the next month is kept.
                    if (buchung.BuchungsDatumZeitUTC <= this.dbReport.OPListeReportOptions.OpSaldoNachStichdatum)
                        continue;
                }
                // Creditor reports keep only creditor-accounting bookings and debtor reports only
                // debtor-accounting bookings, matching the OP table chosen in GetDataTable.
                Belvara.Business.Domain.BuchungsUrsprung buchungsUrsprung = (this.dbReport.OPListeReportOptions.IsKredi) ? Belvara.Business.Domain.BuchungsUrsprung.Kreditorenbuchhaltung : Belvara.Business.Domain.BuchungsUrsprung.Debitorenbuchhaltung;
                if (buchung.BuchungsUrsprung == buchungsUrsprung)
                {
                    buchungen.Add(buchung);
                }
            }

            return buchungen;
        }

        /// <summary>
        /// Only create one object for all OpIDs with the same AdrID linked
        /// </summary>
        /// <param name="_AdrId">Identification key. refers to an address</param>
        /// <returns>Existing IAdresse object if there is one saved by the class, else creates new</returns>
        private IAdresse GetOrAddAddress(string _AdrId)
        {
            // Compares by AdresseID, so OPs sharing an address id share one object.
            IAdresse retAdr = AddressListe.Find(adr => adr.AdresseID == _AdrId);

            if (retAdr == null)
            {
                IAdresse fetchedAdr = this.dbReport.ExterneAdresseFinder.FindByAdresseID(_AdrId);
                if (fetchedAdr == null)
                {
                    // A failed lookup is not cached, so the finder is asked again for the next OP
                    // with the same id, and the caller builds the ReportRow with a null address.
                    return null;
                }

                AddressListe.Add(fetchedAdr);
                retAdr = fetchedAdr;
            }

            return retAdr;
        }

        private void GetTageNetto(OffenerPosten OffenerPosten)
        {
            // The OP's own terms id wins when it is non-zero. For example, an id of 5 searches for
            // "5", while 0 falls back to the person account's terms id (m_PKZbId, which is '' when
            // absent). When nothing matches, TageNetto becomes 0.
            Zahlungsbedingung zahlungsbedingung = this.GetZahlungsbedingung(OffenerPosten.ZahlungsbedingungID != 0 ? OffenerPosten.ZahlungsbedingungID.ToString() : OffenerPosten.PKZahlungsbedingungID);
            OffenerPosten.TageNetto = zahlungsbedingung == null ? 0 : zahlungsbedingung.TageNetto;
        }

        private void CollectZahlungsbedingungDaten()
        {
            ZahlungsbedingungListe = new List<Zahlungsbedingung>();

            // A null target id selects every terms row whose m_ZbId is non-empty.
            DataTable dataTable = this.GetDataTable(QueryType.ZahlungsbedingungDaten, null);
            DataRowCollection rows = dataTable.Rows;
            int rowCount = rows.Count;
            for (int index = 0; index < rowCount; index++)
            {
                Zahlungsbedingung zahlungsbedingung = new Zahlungsbedingung(rows[index]);
                ZahlungsbedingungListe.Add(zahlungsbedingung);
            }
        }

        public Zahlungsbedingung GetZahlungsbedingung(string ZahlungsbedingungID)
        {
            // Linear search, returning the first match or null.
            return ZahlungsbedingungListe.Find(zb => zb.ZahlungsbedingungID == ZahlungsbedingungID);
        }

        private Boolean ShouldSkipOP(OffenerPosten op)
        {
            // The balance tested is the recomputed balance at the cutoff when that option is set,
            // else the stored gross balance.
            decimal brutto;
            if (this.dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
            {
                brutto = op.SaldoByDate;
            }
            else
            {
                brutto = op.BruttoSaldo;
            }

            //Ungültig Posten zeigen mit 0 Betrag
            if (brutto == decimal.Zero)
            {
                // A zero balance is always skipped, before any option filter is checked.
                return true;
            }


            // An OnlyGFNr of 0 turns this filter off. Any other value keeps only OPs with that
            // business case number.
            if (this.dbReport.OPListeReportOptions.OnlyGFNr != 0 && op.GeschaeftsfallNummer != this.dbReport.OPListeReportOptions.OnlyGFNr)
            {
                return true;
            }
            if (this.dbReport.OPListeReportOptions.NoSinglePK && op.IsSinglePK)
            {
                return true;
            }
            if (this.dbReport.OPListeReportOptions.NoMahnGebuehr && op.IsMahnGebuehrLock)
            {
                return true;
            }
            if (this.dbReport.OPListeReportOptions.NoMahnung && op.IsMahnLock)
            {
                return true;
            }
            // OPs already assigned to a payment run (number above 0) are dropped unless
            // IncludeZahlung is set.
            if (op.ZahlungslaufNummer > 0 && !this.dbReport.OPListeReportOptions.IncludeZahlung)
            {
                return true;
            }
            return false;
        }

        #region DAL calls
        /// <summary>
        /// Each value selects one branch of GetDataTable's switch.
        /// </summary>
        public enum QueryType
        {
            OffenepostenDaten,
            Buchungsdaten,
            ZahlungsbedingungDaten
        }
        public DataTable GetDataTable(QueryType queryType, string targetId)
        {
            ISqlGenerator sqlGenerator = dbReport.DbAccess.SqlGenerator;
            List<DbParameter> dbParameterList = new List<DbParameter>();
            DbCommand dbCommand;

            // Only SQL Server is accepted because the parameters below are SqlParameter and the
            // SQL uses isnull. Any other DBMS is logged and raises an ApplicationException.
            if (dbReport.DbAccess.DbmsType != DbmsType.MsSqlServer)
            {
                string message = "Unsupported DBMS type " + dbReport.DbAccess.DbmsType;
                log4net.ILog logger = DravaLio.DravaLio.GetLogger(typeof(OPListeReport));
                logger.Error(message);
                throw new ApplicationException(message, null);
            }

            string commandString;

            switch (queryType)
            {
                case QueryType.OffenepostenDaten:
                    string whereClauseOP = string.Empty;

                    // With no target id, the cutoff option limits OPs to those dated on or before
                    // the cutoff. Without the option, no where clause is added and all OPs are
                    // read.
                    if (string.IsNullOrEmpty(targetId))
                    {
                        if (this.dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
                        {
                            dbParameterList.Add(new SqlParameter("@m_OpDatum", this.dbReport.OPListeReportOptions.OpSaldoNachStichdatum));
                            whereClauseOP += " m_OpDatum <= @m_OpDatum";
                        }
                    }
                    else
                    {
                        dbParameterList.Add(new SqlParameter("@OpId", targetId));
                        whereClauseOP += " m_OpId = @OpId";
                    }

                    // The " where" prefix is added only when a condition was built.
                    if (!String.IsNullOrEmpty(whereClauseOP))
                    {
                        whereClauseOP = " where" + whereClauseOP;
                    }

                    string orderByOP = " order by m_OpId;";

                    if (this.dbReport.OPListeReportOptions.SortByDebKre)
                    {
                        orderByOP = " order by m_PkKey, m_OpId;";
                    }
                    // This check runs last, so it overrides SortByDebKre. With both options set,
                    // rows are ordered by m_FibuDate, m_OpId.
                    if (this.dbReport.OPListeReportOptions.UseFibuDate)
                    {
                        orderByOP = " order by m_FibuDate, m_OpId;";
                    }

                    string accountingControlTable = sqlGenerator.TableName(
                        new DbTableProperties((Belvara.Components.DbTableType.Konto)));
                    string customerTable = sqlGenerator.TableName(
                        new DbTableProperties((Belvara.Components.DbTableType.PersonenkontoDebitor)));

                    string opTableSQL;
                    string pkTableSQL;
                    string opFieldList;
                    // The debtor or creditor OP and person-account tables and the matching column
                    // provider are chosen together, so joins and field lists refer to the same
                    // ledger.
                    if (!this.dbReport.OPListeReportOptions.IsKredi)
                    {
                        opTableSQL = sqlGenerator.TableName(
                            new DbTableProperties((Belvara.Components.DbTableType.OffenerPostenDebitor)));
                        pkTableSQL = sqlGenerator.TableName(
                            new DbTableProperties((Belvara.Components.DbTableType.PersonenkontoDebitor)));
                        opFieldList = sqlGenerator.FieldListWithRecordId(OffenerPosten.DbColumnProviderDebi);
                    }
                    else
                    {
                        opTableSQL = sqlGenerator.TableName(
                            new DbTableProperties((Belvara.Components.DbTableType.OffenerPostenKreditor)));
                        pkTableSQL = sqlGenerator.TableName(
                            new DbTableProperties((Belvara.Components.DbTableType.PersonenkontoKreditor)));
                        opFieldList = sqlGenerator.FieldListWithRecordId(OffenerPosten.DbColumnProviderKredi);
                    }

                    // Left outer joins keep OPs with no person account or account row. The isnull
                    // defaults then give '' or 0, which the OffenerPosten flags and the address
                    // cast rely on. Values enter only through parameters, while table names come
                    // from the SQL generator.
                    commandString = "select " + opFieldList
                        + " , isnull(" + accountingControlTable + ".m_CurId, '') as m_CurId, isnull(" + pkTableSQL + ".m_AdrId, '') as m_AdrId, isnull(" + pkTableSQL + ".single, 0) as single, "
                        + "isnull(" + pkTableSQL + ".m_MahnGebuehrLock, 0) as m_MahnGebuehrLock, isnull(" + pkTableSQL + ".m_MahnLock, 0) as m_MahnLock, isnull(" + pkTableSQL + ".m_ZbId, '') as m_PKZbId "
                        + " from " + opTableSQL + " "
                        + " left outer join " + pkTableSQL + " on " + pkTableSQL + ".m_PkKey = " + opTableSQL + ".m_PkKey"
                        + "  left outer join " + accountingControlTable + " on " + accountingControlTable + ".m_KtoId = " + pkTableSQL + ".m_KtoId "
                        + whereClauseOP + orderByOP;
                    break;
                case QueryType.Buchungsdaten:
                    string whereClauseBuchungen = string.Empty;
                    if (string.IsNullOrEmpty(targetId))
                    {
                        whereClauseBuchungen += " OpId <> ''";
                    }
                    else
                    {
                        dbParameterList.Add(new SqlParameter("@OpId", targetId));
                        whereClauseBuchungen += " OpId = @OpId";
                    }

                    if (!string.IsNullOrEmpty(whereClauseBuchungen))
                    {
                        whereClauseBuchungen = " where" + whereClauseBuchungen;
                    }

                    string bookingTable = sqlGenerator.TableName(
                        new DbTableProperties((Belvara.Components.DbTableType.Buchung)));
                    // Uses the same column list that Buchung maps rows from.
                    string bookingFieldList = sqlGenerator.FieldListWithRecordId(Buchung.DbColumnProvider);

                    commandString = "select " + bookingFieldList + " from " + bookingTable + " " + whereClauseBuchungen
                    + " order by date;";
                    break;
                case QueryType.ZahlungsbedingungDaten:
                    string whereClauseZb;
                    string targetZbId = targetId;
                    whereClauseZb = string.Empty;
                    if (string.IsNullOrEmpty(targetZbId))
                    {
                        whereClauseZb += " m_ZbId <> ''";
                    }
                    else
                    {
                        dbParameterList.Add(new SqlParameter("@ZbId", targetZbId));
                        whereClauseZb += " m_ZbId = @ZbId";
                    }

                    if (!String.IsNullOrEmpty(whereClauseZb))
                    {
                        whereClauseZb = " where" + whereClauseZb;
                    }

                    string zahlungsbedingungTable = sqlGenerator.TableName(
                        new DbTableProperties((Belvara.Components.DbTableType.Zahlungsbedingung)));
                    // Unlike the other two queries, this field list is built without the record
                    // id.
                    string fieldList = sqlGenerator.FieldList(Zahlungsbedingung.DbColumnProvider);

                    commandString = "select " + fieldList
                    + " from " + zahlungsbedingungTable + " " + whereClauseZb
                    + " order by m_ZbId;";
                    break;
                default:
                    string mess = "Unsupported query type " + queryType.ToString();
                    log4net.ILog logger1 = DravaLio.DravaLio.GetLogger(typeof(OPListeReport));
                    logger1.Error(mess);
                    throw new ApplicationException(mess, null);
            }

            // Parameters are attached only when a branch added one.
            dbCommand = DatabaseObjectFactory.CreateDbCommand(commandString, dbReport.DbAccess);
            if (dbParameterList.Count > 0)
            {
                dbCommand.Parameters.AddRange(dbParameterList.ToArray());
            }

            DbDataAdapter dbDataAdapter = DatabaseObjectFactory.CreateDbDataAdapter(dbReport.DbAccess.DbmsType, dbCommand);
            DataTable resultDataTable = new DataTable();
            // Results are returned as an in-memory DataTable that callers iterate by row index.
            dbDataAdapter.Fill(resultDataTable);
            return resultDataTable;
        }

        #endregion DAL calls
    }

    /// <summary>
    /// Plain field container for a currency code, a total amount and an open amount.
    /// </summary>
    internal class FWRecap
    {
        public string Currency;
        public decimal Betrag;
        public decimal OffenerBetrag;
    }
}
