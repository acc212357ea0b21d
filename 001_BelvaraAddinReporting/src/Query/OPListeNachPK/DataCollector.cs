/*
 * Builds the data for an open-items report listed by personal account. Payment terms are loaded
 * first. When the balance-by-cutoff option is set, bookings dated after the cutoff are loaded too.
 * Open items are then read, filtered by ShouldSkipOP, given an address, tax data and net days, and
 * wrapped into OPListeInfo objects that are stored in the report's DataStore. Every database read
 * goes through GetDataTable, which builds a parameterized SQL Server query per QueryType. When
 * balanced items are to be included, the collector walks back through previous-year client
 * databases by swapping the report's DbAccess, then restores it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using Belvara.Business.Domain;
using Belvara.Business.ExternalAddress;

using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Filter;

using Belvara.DAL.Database;
using Belvara.DAL.DbAccess;
using Belvara.DAL.SqlGenerator;

using Belvara.Addin.Reporting.Query.OPListe;
using Zahlungsbedingung = Belvara.Addin.Reporting.Query.OPListe.Zahlungsbedingung;

namespace Belvara.Addin.Reporting.Query.OPListeNachPK
{
  /// <summary>
  /// DataCollector for creating offene Posten Liste nach PK.
  /// </summary>
  class DataCollector
  {
    #region Private fields and methods
    /// <summary>
    /// Source of options, filter, address finder, DataStore and DbAccess. Its DbAccess is
    /// temporarily replaced while CollectOPDatenMitAusgeglichenenOP walks back through
    /// previous-year databases.
    /// </summary>
    private OPListeNachPKReport dbReport;
    /// <summary>
    /// Cache of addresses already found, so each found address ID is fetched from the finder once
    /// per collection run. Each OP collection method starts it as a new empty list.
    /// </summary>
    private List<IAdresse> AddressListe;
    /// <summary>
    /// All payment terms, loaded once by CollectZahlungsbedingungDaten and searched linearly by
    /// GetZahlungsbedingung.
    /// </summary>
    private List<Zahlungsbedingung> ZahlungsbedingungListe;
    #endregion

    #region Constructor
    public DataCollector(OPListeNachPKReport _dbReport)
    {
      dbReport = _dbReport;
    }
    #endregion

    #region CollectData()
    /// <summary>
    /// Collects all data required by the report (OPListeInfo)
    /// </summary>
    /// <returns>Success value</returns>
    public bool CollectData()
    {
      // Must run before either OP collector, because GetTageNetto searches this list for every
      // kept OP. The field is not initialized elsewhere, so the Find call would fail on a null
      // list.
      CollectZahlungsbedingungDaten();

      IList<Buchung> buchungen;
      // Bookings are only needed to recompute each OP's balance as of the cutoff. Otherwise an
      // empty list is passed, and the per-OP recalculation is skipped by the same option check.
      if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
      {
        buchungen = CollectBuchungsdaten();
      }
      else
      {
        buchungen = new List<Buchung>();
      }

      List<OPListeInfo> opListeInfos;
      if (dbReport.OPListeReportOptions.UseMitAusgeglichenenOPDatumVon)
      {
        opListeInfos = CollectOPDatenMitAusgeglichenenOP(buchungen);
      }
      else
      {
        opListeInfos = CollectOPDaten(buchungen);
      }

      // A null list reports failure to the caller. On success the new list replaces
      // DataStore.opListeInfos.
      if (opListeInfos == null)
      {
        return false;
      }

      dbReport.DataStore.opListeInfos = opListeInfos;
      return true;
    }
    #endregion

    #region CollectOPDaten(IList<Buchung>)
    /// <summary>
    /// Collects all OPs for the report
    /// </summary>
    /// <param name="buchungen">All Buchungen to be used</param>
    /// <returns>List of OPListeInfos</returns>
    private List<OPListeInfo> CollectOPDaten(IList<Buchung> buchungen)
    {
      AddressListe = new List<IAdresse>();
      List<OPListeInfo> opListeInfos = new List<OPListeInfo>();

      // A null targetId selects all OPs dated up to the effective end date instead of one OP by
      // ID.
      DataRowCollection opDatenRows = GetDataTable(QueryType.OffenepostenDaten, null).Rows;
      int rows = opDatenRows.Count;
      for (int i = 0; i < rows; i++)
      {
        OffenerPosten op = new OffenerPosten(opDatenRows[i]);

        // Calculate SaldoByDate per OP
        if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
        {
          // Scans the whole booking list once per OP, so the cost grows with the number of OPs
          // times the number of bookings.
          List<Buchung> opBuchungen = buchungen.Where(buchung => buchung.OpID == op.OpID).ToList();
          op.CalcSaldoByDatePerOp(opBuchungen, dbReport.OPListeReportOptions);
        }

        // This method runs only when UseMitAusgeglichenenOPDatumVon is off, so the firstPass flag
        // has no effect here. Every OP whose relevant balance is zero is dropped.
        if (!ShouldSkipOP(op, true))
        {
          // The cast cannot meet DBNull because the query wraps m_AdrId in isnull(..., ''). An ID
          // the finder does not know yields a null address, which is still passed to ReportRow.
          IAdresse address = GetOrAddAddress((string)opDatenRows[i]["m_AdrId"]);

          // The row carries the tax m_Id, m_Rate and m_Quote columns from the left-joined tax
          // table, which are NULL when the OP has no matching tax rate.
          Steuer steuer = new Steuer(opDatenRows[i]);

          // Sets op.TageNetto as a side effect. It must happen before the OP is handed to
          // DataStore and ReportRow.
          GetTageNetto(op);

          // Runs one extra query per kept OP. It returns every booking line of each document that
          // has at least one booking on this OP.
          DataRowCollection belegdatenRows = GetDataTable(QueryType.Belegdaten, op.OpID).Rows;

          // Each kept OP is cumulated into the DataStore totals and tax figures exactly once per
          // pass in which it survives the filter.
          dbReport.DataStore.CumulateTotal(this, op, belegdatenRows);
          dbReport.DataStore.CumulateTAX(this, op, belegdatenRows, steuer);

          // Each OPListeInfo holds exactly one ReportRow for its OP.
          ReportRow reportRow = new ReportRow(op, address);
          OPListeInfo opListeInfo = new OPListeInfo(op);
          opListeInfo.AddReportRow(reportRow);
          opListeInfos.Add(opListeInfo);
        }
      }

      // No re-sort here, so the order is the one produced by the SQL sort clause.
      return opListeInfos;
    }
    #endregion

    #region CollectOPDatenMitAusgeglichenenOP(IList<Buchung>)
    /// <summary>
    /// Collects all OPs for the report - including already balanced ones
    /// </summary>
    /// <param name="buchungen">All Buchungen to be used</param>
    /// <returns>List of OPListeInfos</returns>
    private List<OPListeInfo> CollectOPDatenMitAusgeglichenenOP(IList<Buchung> buchungen)
    {
      // Initialize address list
      AddressListe = new List<IAdresse>();
      // Results from all passes, over every database visited, are appended to this one list.
      List<OPListeInfo> opListeInfos = new List<OPListeInfo>();

      // Keep old db access for multi pass
      DbAccess originalDbAccess = dbReport.DbAccess;

      // In the first pass, against the current database, open OPs and recently balanced OPs are
      // kept. Later passes over previous-year databases keep only fully balanced OPs.
      bool firstPass = true;
      int rows;
      // Exits only through the two breaks below: when the from-date lies inside the current
      // database's business year, or when no previous-year database exists.
      while (true)
      {
        // Get OP rows
        DataRowCollection opDatenRows = GetDataTable(QueryType.OffenepostenDaten, null).Rows;

        // GetDataTable reads dbReport.DbAccess on every call, so this query hits whichever
        // database the previous iteration switched to.
        rows = opDatenRows.Count;
        for (int i = 0; i < rows; i++)
        {
          OffenerPosten op = new OffenerPosten(opDatenRows[i]);

          // Calculate buchungen by date per OP
          if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
          {
            List<Buchung> opBuchungen = buchungen.Where(buchung => buchung.OpID == op.OpID).ToList();
            op.CalcSaldoByDatePerOp(opBuchungen, dbReport.OPListeReportOptions);
          }

          // The same filter decides every pass; only the firstPass flag changes its balance rule.
          if (!ShouldSkipOP(op, firstPass))
          {
            IAdresse address = GetOrAddAddress((string)opDatenRows[i]["m_AdrId"]);

            Steuer steuer = new Steuer(opDatenRows[i]);

            GetTageNetto(op);

            DataRowCollection belegdatenRows = GetDataTable(QueryType.Belegdaten, op.OpID).Rows;

            dbReport.DataStore.CumulateTotal(this, op, belegdatenRows);
            dbReport.DataStore.CumulateTAX(this, op, belegdatenRows, steuer);

            ReportRow reportRow = new ReportRow(op, address);
            OPListeInfo opListeInfo = new OPListeInfo(op);
            opListeInfo.AddReportRow(reportRow);
            opListeInfos.Add(opListeInfo);
          }
        }

        // From here on, every pass reads an older database and keeps balanced OPs only.
        firstPass = false;

        // Prepare previous year's Mandant
        Einstellungen einstellung = DalObjectFactory.CreateEinstellungFinder(dbReport.DbAccess).FindAll();
        // The business-year start is taken from the settings of the database just processed, not
        // from the original one.
        DateTime geschaeftsjahrVon = einstellung.GeschaeftsjahrVonDatumUTC;
        DateTime geschaeftsjahrBis = einstellung.GeschaeftsjahrBisDatumUTC;

        // If date is in same business year
        if (dbReport.OPListeReportOptions.MitAusgeglichenenOPDatumVon >= geschaeftsjahrVon)
        {
          // Example: if the from-date lies in the business year two years before the current one,
          // three passes run (current, previous, and the year before). The loop stops after the
          // database whose year starts on or before the from-date.
          break;
        }

        // Get previous mandant
        DbAccess previousMandantDbAccess = dbReport.DbAccess.CreateDbAccessVorjahresMandant(einstellung);

        // If not found stop
        if (null == previousMandantDbAccess)
        {
          // No older client database exists, so collection ends with what has been gathered so
          // far.
          break;
        }

        // Swaps the shared DbAccess so that the next pass, including its settings lookup and
        // GetDataTable calls, uses the older database.
        dbReport.DbAccess = previousMandantDbAccess;
      }

      // Restore original DbAccess
      dbReport.DbAccess = originalDbAccess;

      // Sort opListeInfos
      opListeInfos = opListeInfos
        .OrderBy(x => x.OffenerPosten.Kurzname)
        .ThenBy(x => x.OffenerPosten.ValutaDatumZeitUTC)
        .ThenBy(x => x.OffenerPosten.OpID)
        .ToList();

      // The list was re-sorted by short name, value date and OP ID because each pass's SQL order
      // only holds within that pass. The original DbAccess was restored just before the sort, so
      // later report queries use the starting database.
      return opListeInfos;
    }
    #endregion

    #region CollectBuchungsdaten()
    /// <summary>
    /// Collection all the payed/unpayed Buchungen
    /// </summary>
    /// <returns>List Buchungen for OP</returns>
    private IList<Buchung> CollectBuchungsdaten()
    {
      // Only called when UseOpSaldoNachStichdatum is set. It returns the bookings used to
      // recompute OP balances as of the cutoff.
      IList<Buchung> buchungen = new List<Buchung>();

      // An empty targetId selects every booking that has a non-empty OpId, ordered by date.
      DataRowCollection buchungsdatenRows = GetDataTable(QueryType.Buchungsdaten, string.Empty).Rows;
      int rows = buchungsdatenRows.Count;
      for (int i = 0; i < rows; i++)
      {
        Buchung buchung = new Buchung(buchungsdatenRows[i]);

        // Keeps only bookings strictly after the cutoff; the comparison includes the time of day.
        // A booking exactly at the cutoff instant is dropped, one a moment later is kept.
        if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum && buchung.BuchungsDatumZeitUTC <= dbReport.OPListeReportOptions.OpSaldoNachStichdatum)
        {
          continue;
        }

        // Creditor reports keep only Kreditorenbuchhaltung bookings and debtor reports only
        // Debitorenbuchhaltung bookings. The value is recomputed per row although it depends only
        // on the options.
        BuchungsUrsprung ursprung = dbReport.OPListeReportOptions.IsKredi
        ? BuchungsUrsprung.Kreditorenbuchhaltung
        : BuchungsUrsprung.Debitorenbuchhaltung;

        if (buchung.BuchungsUrsprung != ursprung)
        {
          continue;
        }

        buchungen.Add(buchung);
      }

      return buchungen;
    }
    #endregion

    #region GetOrAddAddress(string)
    /// <summary>
    /// Returns Address for specified Id if contains otherwise get new
    /// </summary>
    /// <param name="_AdrId"></param>
    /// <returns></returns>
    private IAdresse GetOrAddAddress(string _AdrId)
    {
      // Linear search of the cache by AdresseID.
      IAdresse adresse = AddressListe.Find(adr => adr.AdresseID == _AdrId);
      if (null == adresse)
      {
        IAdresse newAdresse = dbReport.ExterneAdresseFinder.FindByAdresseID(_AdrId);
        if (null == newAdresse)
        {
          // An ID that is not found is not cached, so every later OP with the same ID asks the
          // finder again.
          return null;
        }

        AddressListe.Add(newAdresse);
        adresse = newAdresse;
      }
      return adresse;
    }
    #endregion

    #region GetTageNetto(OffenerPosten)
    /// <summary>
    /// Gets TageNetto form Zahlungsbedingung
    /// </summary>
    /// <param name="OffenerPosten"></param>
    private void GetTageNetto(OffenerPosten OffenerPosten)
    {
      // A term ID of 0 means the OP has no term of its own, so the personal account's term
      // (m_PKZbId, '' if missing) is used. Example: an OP with ID 0 and account term "30" looks up
      // "30"; an OP with ID 5 looks up "5".
      string ZbID = OffenerPosten.ZahlungsbedingungID == 0 ? string.Empty : OffenerPosten.ZahlungsbedingungID.ToString();
      if (string.IsNullOrEmpty(ZbID))
      {
        ZbID = OffenerPosten.PKZahlungsbedingungID;
      }
      Zahlungsbedingung zb = GetZahlungsbedingung(ZbID);
      // With no matching term, including an empty ID, the net days fall back to 0.
      OffenerPosten.TageNetto = (null == zb) ? 0 : zb.TageNetto;
    }
    #endregion

    #region CollectZahlungsbedingungDaten()
    /// <summary>
    /// Collects all Zahlungsbedingung
    /// </summary>
    private void CollectZahlungsbedingungDaten()
    {
      ZahlungsbedingungListe = new List<Zahlungsbedingung>();

      // A null targetId selects every payment term with a non-empty m_ZbId, ordered by m_ZbId.
      DataRowCollection rows = GetDataTable(QueryType.ZahlungsbedingungDaten, null).Rows;
      int count = rows.Count;
      for (int i = 0; i < count; i++)
      {
        Zahlungsbedingung zahlungsbedingung = new Zahlungsbedingung(rows[i]);
        ZahlungsbedingungListe.Add(zahlungsbedingung);
      }
    }
    #endregion

    #region GetZahlungsbedingung(string)
    /// <summary>
    /// Returns Zahlungsbedingung for specified Id
    /// </summary>
    /// <param name="ZahlungsbedingungID"></param>
    /// <returns></returns>
    private Zahlungsbedingung GetZahlungsbedingung(string ZahlungsbedingungID)
    {
      // Returns the first term whose ID is equal as a string, or null. If IDs are duplicated, the
      // first one in m_ZbId order wins.
      return ZahlungsbedingungListe
        .Find(zb => zb.ZahlungsbedingungID == ZahlungsbedingungID);
    }
    #endregion

    /// <summary>
    /// Each value selects one query branch in GetDataTable.
    /// </summary>
    public enum QueryType
    {
      OffenepostenDaten,
      Buchungsdaten,
      Belegdaten,
      ZahlungsbedingungDaten,
      Fremdwaehrungsdaten,
    }

    #region GetDataTable(QueryType, string)
    /// <summary>
    /// Builds and runs one SQL Server query for the given type against the current
    /// dbReport.DbAccess, reading the whole result into a new DataTable. A null or empty targetId
    /// selects all rows of that type; otherwise the query is narrowed to that ID through a
    /// parameter.
    /// </summary>
    public DataTable GetDataTable(QueryType queryType, string targetId)
    {
      ISqlGenerator sqlGenerator = dbReport.DbAccess.SqlGenerator;
      List<DbParameter> dbParameters = new List<DbParameter>();
      DbCommand dbCommand;

      // The branches create SqlParameter objects directly, so only SQL Server is handled. Any
      // other DBMS logs an error and throws.
      if (dbReport.DbAccess.DbmsType == DbmsType.MsSqlServer)
      {
        string sqlString;

        switch (queryType)
        {
          case QueryType.OffenepostenDaten:
            string whereClause = string.Empty;

            IDbTableProperties dbTableProperties;
            // The report filter refers to personal-account fields, so its column names are
            // resolved against the debtor or creditor account table.
            if (!dbReport.OPListeReportOptions.IsKredi)
            {
              dbTableProperties = new DbTableProperties(DbTableType.PersonenkontoDebitor);
            }
            else
            {
              dbTableProperties = new DbTableProperties(DbTableType.PersonenkontoKreditor);
            }

            IFilter filter = dbReport.Filter;
            string sqlFilterString;
            DbParameter[] sqlParameters;
            // Without a filter, an empty string and an empty parameter array make the later AND
            // clause and parameter merge no-ops.
            if (null == filter)
            {
              sqlFilterString = string.Empty;
              sqlParameters = new DbParameter[] { };
            }
            else
            {
              IDbTableNameProvider tableNameProvider = new DbTableNameProvider(dbTableProperties, dbReport.DbAccess.SqlGenerator);
              dbReport.DbAccess.SqlGenerator.WhereEqualsFilter(filter, tableNameProvider, out sqlFilterString, out sqlParameters);
            }

            if (string.IsNullOrEmpty(targetId))
            {
              DateTime OpDatumBis = dbReport.OPListeReportOptions.OpDatumBis;
              // The effective end date is the earlier of OpDatumBis and the cutoff. If the cutoff
              // comes before OpDatumBis, only OPs dated up to the cutoff are read.
              if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum && dbReport.OPListeReportOptions.OpSaldoNachStichdatum < OpDatumBis)
              {
                OpDatumBis = dbReport.OPListeReportOptions.OpSaldoNachStichdatum;
              }
              dbParameters.Add(new System.Data.SqlClient.SqlParameter("@m_OpDatum", OpDatumBis));
              whereClause += " m_OpDatum <= @m_OpDatum";
            }
            else
            {
              dbParameters.Add(new System.Data.SqlClient.SqlParameter("@OpId", targetId));
              whereClause += " m_OpId = @OpId";
            }

            if (!string.IsNullOrEmpty(whereClause))
            {
              whereClause = " where" + whereClause;
            }

            // The filter is appended with AND, which relies on both targetId branches having
            // already produced a WHERE clause.
            if (sqlFilterString != string.Empty)
            {
              whereClause += " and " + sqlFilterString;
            }
            if (sqlParameters.Length > 0)
            {
              dbParameters.AddRange(sqlParameters);
            }

            // Default order is account key, OP date, OP ID. SortModus 1 puts m_SortId2 first.
            // UseFibuDate replaces the OP date with m_FibuDate, and together with SortModus 1 it
            // also drops m_PkKey.
            string sortClause = " order by m_PkKey, m_OpDatum, m_OpId;";
            if (dbReport.OPListeReportOptions.SortModus == 1)
            {
              sortClause = " order by m_SortId2, m_PkKey, m_OpDatum, m_OpId;";
            }
            if (dbReport.OPListeReportOptions.UseFibuDate)
            {
              sortClause = " order by m_PkKey, m_FibuDate, m_OpId;";
              if (dbReport.OPListeReportOptions.SortModus == 1)
              {
                sortClause = " order by m_SortId2, m_FibuDate, m_OpId;";
              }
            }

            // Tables and fields names used in the queries
            string tableNameProduktiv = sqlGenerator.TableName(new DbTableProperties(DbTableType.Konto));
            string tableNameTax = sqlGenerator.TableName(new DbTableProperties(DbTableType.Steuersatz));

            // The select below left-joins the OP table to the account, ledger-account (for
            // m_CurId) and tax tables, so OPs survive without a match. isnull gives '' or 0 for
            // missing account columns, while the tax columns can stay NULL.
            string tableNameDebiKredi;
            string tableNamePK;
            string fieldListDebiKredi;
            if (!dbReport.OPListeReportOptions.IsKredi)
            {
              tableNameDebiKredi = sqlGenerator.TableName(new DbTableProperties(DbTableType.OffenerPostenDebitor));
              tableNamePK = sqlGenerator.TableName(new DbTableProperties(DbTableType.PersonenkontoDebitor));
              fieldListDebiKredi = sqlGenerator.FieldListWithRecordId(OffenerPosten.DbColumnProviderDebi);
            }
            else
            {
              tableNameDebiKredi = sqlGenerator.TableName(new DbTableProperties(DbTableType.OffenerPostenKreditor));
              tableNamePK = sqlGenerator.TableName(new DbTableProperties(DbTableType.PersonenkontoKreditor));
              fieldListDebiKredi = sqlGenerator.FieldListWithRecordId(OffenerPosten.DbColumnProviderKredi);
            }
            
            // Get required fields
            sqlString = string.Concat(
              "select ",
              fieldListDebiKredi,
              " , isnull(", tableNameProduktiv,".m_CurId, '') as m_CurId",
              ", isnull(", tableNamePK, ".m_AdrId, '') as m_AdrId",
              ", isnull(", tableNamePK, ".m_SortId2, '') as m_SortId2",
              ", isnull(", tableNamePK, ".m_KtoId, '') as m_KtoId",
              ", isnull(", tableNamePK, ".single, 0) as single",
              ", isnull(", tableNamePK, ".m_ZbId, '') as m_PKZbId",
              ", isnull(", tableNamePK, ".m_MahnGebuehrLock, 0) as m_MahnGebuehrLock",
              ", isnull(", tableNamePK, ".m_MahnLock, 0) as m_MahnLock",
              ", isnull(", tableNamePK, ".m_Code2, '') as m_Code2",
              " , ", tableNameTax, ".m_Id, ", tableNameTax, ".m_Rate, ", tableNameTax, ".m_Quote",
              " from ", tableNameDebiKredi, 
              "  left outer join ", tableNamePK, " on ", tableNamePK, ".m_PkKey = ", tableNameDebiKredi, ".m_PkKey ",
              " left outer join ", tableNameProduktiv, " on ", tableNameProduktiv, ".m_KtoId = ", tableNamePK, ".m_KtoId ",
              " left outer join ", tableNameTax, " on ", tableNameTax, ".m_Id = ", tableNameDebiKredi, ".m_Taxid ",
              whereClause,
              sortClause
              );
            break;
          // Bookings are selected by OpId: all bookings with any OpId when targetId is empty,
          // otherwise only those of one OP. They are ordered by date.
          case QueryType.Buchungsdaten:
            whereClause = string.Empty;

            if (string.IsNullOrEmpty(targetId))
            {
              whereClause += " OpId <> ''";
            }
            else
            {
              dbParameters.Add(new System.Data.SqlClient.SqlParameter("@OpId", targetId));
              whereClause += " OpId = @OpId";
            }

            if (!string.IsNullOrEmpty(whereClause))
            {
              whereClause = " where" + whereClause;
            }

            // Tables and fields names used in the queries
            string tableNameBuchung = sqlGenerator.TableName(new DbTableProperties(DbTableType.Buchung));
            string fieldListBuchung = sqlGenerator.FieldListWithRecordId(Buchung.DbColumnProvider);

            sqlString = string.Concat(
              "select ",
              fieldListBuchung,
              " from ", tableNameBuchung,
              " ", whereClause, 
              " order by date;"
              );

            break;
          case QueryType.Belegdaten:
            string tableNameBuchung2 = sqlGenerator.TableName(new DbTableProperties(DbTableType.Buchung));

            whereClause = string.Empty;

            if (string.IsNullOrEmpty(targetId))
            {
              whereClause += " OpId <> ''";
            }
            else
            {
              dbParameters.Add(new System.Data.SqlClient.SqlParameter("@OpId", targetId));
              // The subquery widens the result from the OP's own bookings to every line of the
              // same documents (beleg), including counter-entries, ordered by the index column.
              whereClause += " beleg in (select beleg from " + tableNameBuchung2 + " where OpId = @OpId)";
            }

            if (!string.IsNullOrEmpty(whereClause))
            {
              whereClause = " where" + whereClause;
            }

            string fieldListBuchung2 = sqlGenerator.FieldListWithRecordId(Buchung.DbColumnProvider);

            sqlString = string.Concat(
              "select ",
              fieldListBuchung2,
              " from ", tableNameBuchung2,
              " ", whereClause, 
              " order by [index];"
              );
            break;
          // Unlike the other branches, this one lists fields without the record ID.
          case QueryType.ZahlungsbedingungDaten:
            string zahlungsbedingungID = targetId;
            string whereClauseZB = string.Empty;

            if (string.IsNullOrEmpty(zahlungsbedingungID))
            {
              whereClauseZB += " m_ZbId <> ''";
            }
            else
            {
              dbParameters.Add(new System.Data.SqlClient.SqlParameter("@ZbId", zahlungsbedingungID));
              whereClauseZB += " m_ZbId = @ZbId";
            }

            if (!string.IsNullOrEmpty(whereClauseZB))
            {
              whereClauseZB = " where" + whereClauseZB;
            }

            // Tables and fields names used in the queries
            string tableNameZahlungsbedingung = sqlGenerator.TableName(new DbTableProperties(DbTableType.Zahlungsbedingung));
            string fieldListZahlungsbedingung = sqlGenerator.FieldList(Zahlungsbedingung.DbColumnProvider);

            sqlString = string.Concat(
              "select ",
              fieldListZahlungsbedingung,
              " from ", tableNameZahlungsbedingung,
              " ", whereClauseZB,
              " order by m_ZbId;"
              );
            break;
          // Reads only the konto column from the general table, either for all non-empty IDs or
          // for one ID.
          case QueryType.Fremdwaehrungsdaten:
            string tableNameAllgemein = sqlGenerator.TableName(new DbTableProperties(DbTableType.Allgemein));
            string whereClauseAllgemein = string.Empty;

            if (string.IsNullOrEmpty(targetId)) // dann alle selektieren!
            {
              whereClauseAllgemein += " id <> ''";
            }
            else
            {
              dbParameters.Add(new System.Data.SqlClient.SqlParameter("@id", targetId));
              whereClauseAllgemein += " id = @id";
            }
            if (!string.IsNullOrEmpty(whereClauseAllgemein))
            {
              whereClauseAllgemein = " where" + whereClauseAllgemein;
            }
            string fieldListKonto = "konto";

            sqlString = string.Concat(
              "select ",fieldListKonto,
              " from ", tableNameAllgemein,
              " ", whereClauseAllgemein,
              " order by [id];"
              );
            break;
          default:
            // Reached only for a QueryType value not handled above; it is logged and thrown so no
            // empty command is executed.
            string message = "Unsupported query type " + queryType;

            // Log error message.
            var logger = DravaLio.DravaLio.GetLogger(typeof(OPListeNachPKReport));
            logger.Error(message);

            // Throw exception
            throw new ApplicationException(message);
        }

        // The command is bound to the current DbAccess, so during multi-pass collection it targets
        // whichever database is active.
        dbCommand = DatabaseObjectFactory.CreateDbCommand(sqlString, dbReport.DbAccess);
        if (dbParameters.Count > 0)
        {
          dbCommand.Parameters.AddRange(dbParameters.ToArray());
        }
      }
      else
      {
        // Every non-SQL Server DBMS ends here, before any command is built.
        string message = "Unsupported DBMS type " + dbReport.DbAccess.DbmsType;

        // Log error message.
        var logger = DravaLio.DravaLio.GetLogger(typeof(OPListeNachPKReport));
        logger.Error(message);

        // Throw exception
        throw new ApplicationException(message);
      }

      // Fill loads the complete result set into memory; an empty result gives a table with no
      // rows.
      DbDataAdapter dbDataAdapter = DatabaseObjectFactory.CreateDbDataAdapter(dbReport.DbAccess.DbmsType, dbCommand);
      
      DataTable dataTable = new DataTable();
      dbDataAdapter.Fill(dataTable);
      return dataTable;
    }
    #endregion

    #region ShouldSkipOP(OffenerPosten, bool)
    /// <summary>
    /// Tests an OP against filter options
    /// </summary>
    /// <param name="op">OP to test</param>
    /// <param name="firstPass">Used if UseMitAusgeglichenenOPDatumVon is true
    /// - first pass all OPs will be collected, the second pass only fully balanced OPs</param>
    /// <returns>True if OP has to be skipped</returns>
    private bool ShouldSkipOP(OffenerPosten op, bool firstPass)
    {
      // The balance tested is the recomputed cutoff balance when that option is set, otherwise the
      // gross balance from the database.
      decimal opSaldo;
      if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
      {
        opSaldo = op.SaldoByDate;
      }
      else
      {
        opSaldo = op.BruttoSaldo;
      }

      // In the normal mode every fully balanced OP is dropped; no date or pass rule applies.
      if (!dbReport.OPListeReportOptions.UseMitAusgeglichenenOPDatumVon)
      {
        if (opSaldo == 0)
        {
          // Skip this OP because it is fully balanced
          return true;
        }
      }
      else
      {
        // In later passes only OPs with a zero balance remain. Example: a balance of 120.50 is
        // kept in the first pass but skipped in every later pass.
        if (!firstPass && opSaldo != 0.0m)
        {
          // Skip all but fully balanced OPs
          return true;
        }

        // In any pass, a balanced OP whose value date lies before the from-date is dropped. An
        // open OP in the first pass is kept whatever its date.
        if (opSaldo == 0 && op.ValutaDatumZeitUTC < dbReport.OPListeReportOptions.MitAusgeglichenenOPDatumVon)
        {
          // Skip balanced OPs if their date is before MitAusgeglichenenOPDatumVon
          return true;
        }
      }

      // SortModus 0 filters by numeric account number. Example: PKVon 1000 and PKBis 0 give the
      // range 1000 to Int32.MaxValue, so account 999 is skipped and 5000 kept.
      if (dbReport.OPListeReportOptions.SortModus == 0)
      {
        int PkNrVon = dbReport.OPListeReportOptions.PKVon;
        int PkNrBis = dbReport.OPListeReportOptions.PKBis;

        //if PkNrBis is <= 0 then ignore this value
        if (PkNrBis <= 0)
        {
          PkNrBis = Int32.MaxValue;
        }

        if (op.PkID < PkNrVon || op.PkID > PkNrBis)
        {
          return true;
        }
      }
      else
      {
        // Other sort modes filter by short name using ordinal comparison, so uppercase letters
        // sort before lowercase. An upper bound of "*" means no limit. Example: from "M" to "*"
        // keeps "MZ" and skips "AB"; a name equal to either bound is kept.
        string pkvon = dbReport.OPListeReportOptions.PKIDVon;
        int isGreaterThenVon = String.CompareOrdinal(op.Kurzname, pkvon);
        string pkbis = dbReport.OPListeReportOptions.PKIDBis;
        int isSmallerThenBis;
        if (pkbis == "*")
        {
          isSmallerThenBis = -1;
        }
        else
        {
          isSmallerThenBis = String.CompareOrdinal(op.Kurzname, pkbis);
        }
        if (isGreaterThenVon < 0 || isSmallerThenBis > 0)
        {
          return true;
        }
      }

      // This tests the value date, which can differ from the m_OpDatum column already limited in
      // SQL, so OPs valued after OpDatumBis are still dropped here.
      if (op.ValutaDatumZeitUTC > dbReport.OPListeReportOptions.OpDatumBis)
      {
        return true;
      }
      // A value of 0 disables the business-case number filter.
      if (dbReport.OPListeReportOptions.OnlyGFNr != 0)
      {
        if (op.GeschaeftsfallNummer != dbReport.OPListeReportOptions.OnlyGFNr)
        {
          return true;
        }
      }
      // Requires an exact match of the ledger account. string.CompareTo is culture-sensitive,
      // unlike the ordinal short-name comparison above.
      if (!string.IsNullOrEmpty(dbReport.OPListeReportOptions.NurFibuKonto))
      {
        if (op.FibuKonto.CompareTo(dbReport.OPListeReportOptions.NurFibuKonto) != 0)
        {
          return true;
        }
      }
      if (!string.IsNullOrEmpty(dbReport.OPListeReportOptions.PKCodeFilter))
      {
        // When a code filter is set, OPs that do not match it are skipped; matching OPs still go
        // through the single-account, dunning-fee, dunning and payment-run checks below.
        if (!op.IsPkCodeMatched(dbReport.OPListeReportOptions.PKCodeFilter))
        {
          return true;
        }
      }
      // Single accounts, dunning-fee locks and dunning locks each exclude an OP only when their
      // own option asks for it.
      if (dbReport.OPListeReportOptions.NoSinglePK && op.IsSinglePK)
      {
        return true;
      }
      if (dbReport.OPListeReportOptions.NoMahnGebuehr && op.IsMahnGebuehrLock)
      {
        return true;
      }
      if (dbReport.OPListeReportOptions.NoMahnung && op.IsMahnLock)
      {
        return true;
      }
      // OPs already assigned to a payment run are excluded unless MitOPInZahlungslauf is set.
      if (op.ZahlungslaufNummer > 0 && !dbReport.OPListeReportOptions.MitOPInZahlungslauf)
      {
        return true;
      }

      // Reached only when the OP passed every balance, range, date and flag check.
      return false;
    }
    #endregion
  }
}
