/*
 * Builds the in-memory data set for a debtor or creditor turnover list from the report's options
 * and the ledger database. The public CollectData first loads the settings and opens an optional
 * previous-year connection, then runs the private CollectData overload, then copies the report
 * options into the result and stores it in the report's DataStore. The overload first fills one
 * table with master data for the selected personal accounts. It then fills five period tables,
 * each with booking totals per personal account and counter account. The SQL is assembled from
 * format templates: table names, filter fragments and parameters are supplied by the helper
 * methods through the shared filterParameterValues dictionary. Only SQL Server connections are
 * supported; any other DBMS type is logged and raised as an exception.
 */
using log4net;
using Microsoft.SqlServer.Server;
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Filter;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Database;
using Belvara.DAL.SqlGenerator;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows.Forms;

using System.Linq;

namespace Belvara.Addin.Reporting.Query.UmsatzlistenGenerator.Classes
{
    internal class DataCollector
    {
        // Const
        private enum SqlQueryTables
        {
            Buchung,
            Personenkonto,
            Konto
        }

        // Attribute
        private DbAccess dbAccess = null;
        /// <summary>
        /// Connection to the previous year's client. It stays null when none exists, and it is
        /// disposed at the end of the public CollectData.
        /// </summary>
        private DbAccess dbAccessVorjahresMandant = null;
        private UmsatzlistenBase dbReport = null;
        private DataStore dataStore = null;
        private Einstellungen einstellungen = null;
        /// <summary>
        /// Set when at least one of periods 1 to 4 starts before the current fiscal year.
        /// </summary>
        private bool vorjahresMandantInUse = false;
        /// <summary>
        /// Named SQL parameters gathered while building the filter fragments. Every command created
        /// by GetMatchingSqlCommand receives all of them, so the dictionary must be filled before
        /// any command is built.
        /// </summary>
        private Dictionary<string, object> filterParameterValues = new Dictionary<string, object>();

        // Konstruktor
        public DataCollector(UmsatzlistenBase dbReport)
        {
            // Both the report's DbAccess and its DataStore are taken once here and used for every
            // later query.
            dbAccess = dbReport.DbAccess;
            this.dbReport = dbReport;
            this.dataStore = dbReport.DataStore;
        }

        // Methoden
        public bool CollectData()
        {
            // The method returns true when it completes; a DBMS that is not supported ends in an
            // exception instead.
            bool result = true;

            // Erzeugen natives DataSet
            ReportData reportData = new ReportData();
            // Einstellungen eruieren
            einstellungen = DalObjectFactory.CreateEinstellungFinder(this.dbAccess).FindAll();
            reportData.Einstellungen = einstellungen;
            // Vorjahresmandant eruieren und Anbindung herstellen
            dbAccessVorjahresMandant = dbAccess.CreateDbAccessVorjahresMandant(einstellungen);

            // The previous-year connection has to be open before this call, so that periods
            // starting before the fiscal year can be routed to it.
            this.CollectData(reportData);

            reportData.KontoDetailRowCount = this.dbReport.UmsatzlistenReportOptions.KontoDetailRowCount;
            // Only the four Von dates are compared with the fiscal-year start; period 5 always
            // starts on that date and so never counts.
            vorjahresMandantInUse = CheckIsVorjahresMandantInUse(this.dbReport.UmsatzlistenReportOptions.DatumPeriode1Von, 
                                                                 this.dbReport.UmsatzlistenReportOptions.DatumPeriode2Von,
                                                                 this.dbReport.UmsatzlistenReportOptions.DatumPeriode3Von,
                                                                 this.dbReport.UmsatzlistenReportOptions.DatumPeriode4Von);

            reportData.DatumPeriode1Von = this.dbReport.UmsatzlistenReportOptions.DatumPeriode1Von;
            reportData.DatumPeriode2Von = this.dbReport.UmsatzlistenReportOptions.DatumPeriode2Von;
            reportData.DatumPeriode3Von = this.dbReport.UmsatzlistenReportOptions.DatumPeriode3Von;
            reportData.DatumPeriode4Von = this.dbReport.UmsatzlistenReportOptions.DatumPeriode4Von;
            reportData.VorjahresMandantInUse = vorjahresMandantInUse;
            reportData.AllPks = this.dbReport.UmsatzlistenReportOptions.AllPks;
            reportData.UmsatzBrutto = this.dbReport.UmsatzlistenReportOptions.UmsatzBrutto;
            reportData.PKSortBy = this.dbReport.UmsatzlistenReportOptions.PKSortBy;

            // Hands the finished data set to the shared store, where the report reads it.
            dataStore.ReportData = reportData;

            // Vorjahresverbindung freigeben
            if (dbAccessVorjahresMandant != null)
            {
                // The previous-year connection is released here, after all the queries that may
                // use it have run.
                dbAccessVorjahresMandant.Dispose();
                dbAccessVorjahresMandant = null;
            }

            return result;
        }
        private void CollectData(ReportData reportData)
        {
            string credebVzCompareStr = string.Empty;
            string credebKzFaktorStr = string.Empty;
            int fhabenVzFaktor = 0;

            // Clearing the dictionary stops parameters from an earlier run, such as an old name or
            // code filter, from being attached to this run's commands.
            filterParameterValues.Clear();

            // The two sign strings are inserted literally into the SUM expressions. For debtors,
            // Haben rows count as +amount and Soll rows as -amount, so a Soll booking of 100 adds
            // -100. For creditors both signs are reversed.
            if (this.dbReport.UmsatzlistenReportOptions.IsKredi == false) // Debitoren
            {
                credebVzCompareStr = "-1";
                credebKzFaktorStr = "1";
                // Besides setting the signs, this value is used as the ktype that the booking's
                // own account (KTO3) must have: 0 for debtors, 1 for creditors.
                fhabenVzFaktor = 0;
            }
            else  // Kreditoren
            {
                credebVzCompareStr = "1";
                credebKzFaktorStr = "-1";
                fhabenVzFaktor = 1;
            }

            string pkSortResultStr = string.Empty;
            if (this.dbReport.UmsatzlistenReportOptions.PKSortBy == 0)  // PKID
            {
                pkSortResultStr = "PKID";
            }
            else    // Kurzname
            {
                pkSortResultStr = "Kurzname";
            }

            int pkFilterVon = this.dbReport.UmsatzlistenReportOptions.PKIDVon;
            // A PKIDBis of zero or less means there is no upper bound. For example, Von 1000 and
            // Bis 0 give the range 1000 to 2147483647.
            int pkFilterBis =  ((this.dbReport.UmsatzlistenReportOptions.PKIDBis > 0) ? this.dbReport.UmsatzlistenReportOptions.PKIDBis : int.MaxValue);

            string pkFilterKNVon = this.dbReport.UmsatzlistenReportOptions.PKNameVon;
            // A blank name bound or "*" is treated as no bound.
            if (string.IsNullOrWhiteSpace(pkFilterKNVon) ||
                (pkFilterKNVon == "*"))
            {
                pkFilterKNVon = string.Empty;
            }
            string pkFilterKNBis = this.dbReport.UmsatzlistenReportOptions.PKNameBis;
            if (string.IsNullOrWhiteSpace(pkFilterKNBis) ||
                (pkFilterKNBis == "*"))
            {
                pkFilterKNBis = string.Empty;
            }

            string pkCodeFilterStr = this.GenPKCodeFilterSQLWhere();

            string kontoFilterStr = string.Empty;
            if (!string.IsNullOrEmpty(this.dbReport.UmsatzlistenReportOptions.KontoFilter))
            {
                // The account filter is passed as a parameter and is not concatenated into the SQL
                // text.
                kontoFilterStr = "and PK.m_KtoId = @UlKontoFilter ";
                filterParameterValues["@UlKontoFilter"] = this.dbReport.UmsatzlistenReportOptions.KontoFilter;
            }

            string pkExcludeStr = string.Empty;
            if (this.dbReport.UmsatzlistenReportOptions.OhneEinmalPK_InaktivPK)
            {
                // Drops one-time and inactive personal accounts when that option is set.
                pkExcludeStr = string.Format("and PK.single <> 1 and PK.notActive <> 1");
            }

            string pkFilterStr = string.Empty;
            if (this.dbReport.UmsatzlistenReportOptions.PKSortBy == 0)  // PKID
            {
                // In the PKID sort mode, the key range is written into the SQL as integers. In the
                // Kurzname mode, the name range is applied through parameters instead.
                pkFilterStr = "and PK.m_PkKey >= {0} and PK.m_PkKey <= {1}";
                pkFilterStr = string.Format(pkFilterStr, pkFilterVon, pkFilterBis);
            }
            else    // Kurzname
            {
                // The lower name bound is always applied; an empty lower bound matches every
                // non-null short name.
                pkFilterStr = "and PK.m_SortId2 >= @UlPkNameVon";
                // befüllen mit z.B ABC
                filterParameterValues["@UlPkNameVon"] = pkFilterKNVon;
                if (!string.IsNullOrWhiteSpace(pkFilterKNBis))
                {
                    pkFilterStr += " and PK.m_SortId2 <= @UlPkNameBis";
                    filterParameterValues["@UlPkNameBis"] = pkFilterKNBis;
                }
            }
            // Each appended fragment begins with "and" or is empty. The key or name range
            // therefore always comes first, and the whole string keeps its leading "and ".
            pkFilterStr += " {0} {1} {2}";
            pkFilterStr = string.Format(pkFilterStr,
                                        pkCodeFilterStr,
                                        kontoFilterStr,
                                        pkExcludeStr);

            string soliKontoExcludeStr = string.Empty;
            // Unless non-income accounts are included, the counter account (KTO2) is limited to
            // expense and revenue categories.
            if (!this.dbReport.UmsatzlistenReportOptions.InklNichtErfolgsKonti)
            {
                soliKontoExcludeStr = string.Format("and (KTO2.ktype = {0} or KTO2.ktype = {1})",
                                                      (int)KontoKategorie.Aufwand,
                                                       (int)KontoKategorie.Ertrag);
            }

            string credebKtoTypeQueryPart = string.Format("and KTO3.ktype = {0}", fhabenVzFaktor);

            // bei SQL-Ausgabe: alle unterstuetzten DBMS initialisieren ...
            if (dbAccess.DbmsType == Belvara.Components.DbmsType.MsSqlServer)
            {
                // aktueller Mandant ist für alle Berichtstypen zuständig
                DbCommand sqlCommand = null;

                string selSqlStr = string.Empty;
                selSqlStr = string.Empty;
                // Master data query: one row per filtered personal account, joined to its
                // collective account for the currency and sorted by PKID or Kurzname.
                selSqlStr += "select {0} from {1} where {2} order by {3}";
                selSqlStr = string.Format(selSqlStr,
                    "PK.m_PkKey as PKID, PK.m_SortId2 as Kurzname, PK.m_Bezeichnung2 as Bezeichnung, KTO.m_CurId as CurrencyCode, PK.m_IsFW as IstFW, PK.m_Vortrag as VortragLW, PK.m_VortragFW as VortragFW, PK.m_Soll as SollLW, PK.m_SollFW as SollFW, PK.m_Haben as HabenLW, PK.m_HabenFW as HabenFW, PK.m_Umsatz1 as UmsatzVJ, PK.m_Umsatz2 as UmsatzVVJ",
                    "{0} PK inner join {1} KTO on PK.m_KtoId = KTO.m_KtoId ",
                    pkFilterStr.Substring(4),
                    pkSortResultStr + " asc");
                sqlCommand = this.GetMatchingSqlCommand(selSqlStr);
                // Stammdatendaten
                DatabaseObjectFactory.CreateDbDataAdapter(dbAccess.DbmsType, sqlCommand).Fill(reportData, "PKMainRow");

                selSqlStr = string.Empty;
                // Period query template. BU1 is the first row of a document and links it to the
                // personal account. BU2 covers the other rows of the same document, of booking
                // type 0, inside the date range. Each group is one personal account and counter
                // account pair.
                selSqlStr += "select {0} from {1} where {2} group by {3} order by {4}";


                // Periode 1
                selSqlStr = string.Format(selSqlStr,
                    "max(BU1.PkKey) as PKID, max(PK.m_SortId2) as Kurzname, max(BU2.konto) as KontoID, max(KTO1.m_CurId) as CurrencyCode, max(KTO2.m_Descr) as KontoBez, max(PK.m_IsFW) as IstFW, sum(case when BU2.fhaben = 1 then (BU2.amount * " + credebKzFaktorStr + ") else (BU2.amount * " + credebVzCompareStr + ") end) as TotalLW, sum(case when BU2.fhaben = 1 then (BU2.fwamount * " + credebKzFaktorStr + ") else (BU2.fwamount * " + credebVzCompareStr + ") end) as TotalFW, " +
                    "sum(case when BU2.fhaben = 1 then (BU2.tax * " + credebKzFaktorStr + ") else (BU2.tax * " + credebVzCompareStr + ") end) as TotalTax",
                    "{0} BU1 inner join {1} PK on BU1.PkKey = PK.m_PkKey " +
                    "inner join {0} BU2 on BU1.beleg = BU2.beleg " +
                    "inner join {2} KTO1 on PK.m_KtoId = KTO1.m_KtoId " +
                    "inner join {2} KTO2 on BU2.konto = KTO2.m_KtoId " +
                    "inner join {2} KTO3 on BU1.konto = KTO3.m_KtoId",
                    "BU1.firstBOP = 1 and BU2.firstBOP <> 1 and BU2.buchtype = 0 and (BU2.[date] >= @PeriodeVon and BU2.[date] <= @PeriodeBis) " + pkFilterStr + " " + soliKontoExcludeStr + " " + credebKtoTypeQueryPart + " {3} ",
                    "BU1.PkKey, BU2.konto",
                    "BU1.PkKey asc, BU2.konto asc");
                // aktueller Mandant
                sqlCommand = this.GetMatchingSqlCommand(selSqlStr, "BU2", this.dbReport.UmsatzlistenReportOptions.DatumPeriode1Von);
                // A null command means the period starts before the fiscal year while no
                // previous-year client exists. In that case Periode1Daten is not filled.
                if (sqlCommand != null)
                {
                    // The period bounds are bound as DateTime parameters and both ends are
                    // inclusive in the query. The same pattern repeats for periods 2 to 4.
                    SqlParameter fromDateParam = new SqlParameter("@PeriodeVon", SqlDbType.DateTime);
                    SqlParameter toDateParam = new SqlParameter("@PeriodeBis", SqlDbType.DateTime);
                    fromDateParam.Value = this.dbReport.UmsatzlistenReportOptions.DatumPeriode1Von;
                    toDateParam.Value = this.dbReport.UmsatzlistenReportOptions.DatumPeriode1Bis;
                    sqlCommand.Parameters.Add(fromDateParam);
                    sqlCommand.Parameters.Add(toDateParam);
                    DatabaseObjectFactory.CreateDbDataAdapter(dbAccess.DbmsType, sqlCommand).Fill(reportData, "Periode1Daten");
                }
                
                // Periode 2
                // aktueller Mandant
                sqlCommand = this.GetMatchingSqlCommand(selSqlStr, "BU2", this.dbReport.UmsatzlistenReportOptions.DatumPeriode2Von);
                if (sqlCommand != null)
                {
                    SqlParameter fromDateParam = new SqlParameter("@PeriodeVon", SqlDbType.DateTime);
                    SqlParameter toDateParam = new SqlParameter("@PeriodeBis", SqlDbType.DateTime);
                    fromDateParam.Value = this.dbReport.UmsatzlistenReportOptions.DatumPeriode2Von;
                    toDateParam.Value = this.dbReport.UmsatzlistenReportOptions.DatumPeriode2Bis;
                    sqlCommand.Parameters.Add(fromDateParam);
                    sqlCommand.Parameters.Add(toDateParam);
                    DatabaseObjectFactory.CreateDbDataAdapter(dbAccess.DbmsType, sqlCommand).Fill(reportData, "Periode2Daten");
                }


                // Periode 3
                // aktueller Mandant
                sqlCommand = this.GetMatchingSqlCommand(selSqlStr, "BU2", this.dbReport.UmsatzlistenReportOptions.DatumPeriode3Von);
                if (sqlCommand != null)
                {
                    SqlParameter fromDateParam = new SqlParameter("@PeriodeVon", SqlDbType.DateTime);
                    SqlParameter toDateParam = new SqlParameter("@PeriodeBis", SqlDbType.DateTime);
                    fromDateParam.Value = this.dbReport.UmsatzlistenReportOptions.DatumPeriode3Von;
                    toDateParam.Value = this.dbReport.UmsatzlistenReportOptions.DatumPeriode3Bis;
                    sqlCommand.Parameters.Add(fromDateParam);
                    sqlCommand.Parameters.Add(toDateParam);
                    DatabaseObjectFactory.CreateDbDataAdapter(dbAccess.DbmsType, sqlCommand).Fill(reportData, "Periode3Daten");
                }

                
                // Periode 4
                // aktueller Mandant
                sqlCommand = this.GetMatchingSqlCommand(selSqlStr, "BU2", this.dbReport.UmsatzlistenReportOptions.DatumPeriode4Von);
                if (sqlCommand != null)
                {
                    SqlParameter fromDateParam = new SqlParameter("@PeriodeVon", SqlDbType.DateTime);
                    SqlParameter toDateParam = new SqlParameter("@PeriodeBis", SqlDbType.DateTime);
                    fromDateParam.Value = this.dbReport.UmsatzlistenReportOptions.DatumPeriode4Von;
                    toDateParam.Value = this.dbReport.UmsatzlistenReportOptions.DatumPeriode4Bis;
                    sqlCommand.Parameters.Add(fromDateParam);
                    sqlCommand.Parameters.Add(toDateParam);
                    DatabaseObjectFactory.CreateDbDataAdapter(dbAccess.DbmsType, sqlCommand).Fill(reportData, "Periode4Daten");
                }


                // Periode 5 (Zeitraum gemäß GJ-Einstellung)
                // aktueller Mandant
                sqlCommand = this.GetMatchingSqlCommand(selSqlStr, "BU2", einstellungen.GeschaeftsjahrVonDatumUTC);
                if (sqlCommand != null)
                {
                    SqlParameter fromDateParam = new SqlParameter("@PeriodeVon", SqlDbType.DateTime);
                    SqlParameter toDateParam = new SqlParameter("@PeriodeBis", SqlDbType.DateTime);
                    fromDateParam.Value = einstellungen.GeschaeftsjahrVonDatumUTC;
                    toDateParam.Value = einstellungen.GeschaeftsjahrBisDatumUTC;
                    sqlCommand.Parameters.Add(fromDateParam);
                    sqlCommand.Parameters.Add(toDateParam);
                    DatabaseObjectFactory.CreateDbDataAdapter(dbAccess.DbmsType, sqlCommand).Fill(reportData, "Periode5Daten");
                }
            }
            else // Type nicht unterstützt
            {
                // Any connection that is not SQL Server is rejected with a logged error, before
                // any query is built.
                string msgError = "Unsupported DBMS type " + dbAccess.DbmsType.ToString();
                DravaLio.DravaLio.GetLogger(this.dbReport.GetType()).Error(msgError);
                throw new ApplicationException(msgError);
            }
        }

        /// <summary>
        /// Returns an empty fragment when no code filter is set. Otherwise it registers the
        /// parameter and returns a substring match on the code field.
        /// </summary>
        private string GenPKCodeFilterSQLWhere()
        {
            string filterStr = string.Empty;
            if (string.IsNullOrEmpty(this.dbReport.UmsatzlistenReportOptions.PkCodeFilter))
            {
                return filterStr;
            }
            // Personenkontozuweisungsfeld sucht per Like
            filterParameterValues["@UlPkCodeFilter"] = this.dbReport.UmsatzlistenReportOptions.PkCodeFilter;
            // The wildcards are concatenated in SQL around the parameter, so a code of "AB"
            // matches any code that contains "AB".
            filterStr = "and (PK.m_Code2 like '%' + @UlPkCodeFilter + '%') ";
            return filterStr;
        }

        /// <summary>
        /// Adds every collected filter parameter to the command, whether or not its SQL refers to
        /// that name.
        /// </summary>
        private void AddFilterParameters(DbCommand sqlCommand)
        {
            foreach (KeyValuePair<string, object> filterParameterValue in filterParameterValues)
            {
                DbParameter parameter = sqlCommand.CreateParameter();
                parameter.ParameterName = filterParameterValue.Key;
                parameter.Value = filterParameterValue.Value;
                sqlCommand.Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Resolves the names for the master data query against the current connection only. This
        /// overload formats two placeholders: {0} for the personal-account table and {1} for the
        /// account table.
        /// </summary>
        private DbCommand GetMatchingSqlCommand(string sqlStr)
        {
            Dictionary<SqlQueryTables, string> matchingTableNames = this.GetMatchingTableNames(dbAccess.SqlGenerator);
            sqlStr = string.Format(sqlStr,
                                   matchingTableNames[SqlQueryTables.Personenkonto],
                                   matchingTableNames[SqlQueryTables.Konto]);

            DbCommand sqlCommand = DatabaseObjectFactory.CreateDbCommand(sqlStr, this.dbReport.DbAccess);
            this.AddFilterParameters(sqlCommand);
            return sqlCommand;
        }
        /// <summary>
        /// Chooses the connection by reference date, fills the four placeholders of the period
        /// template, and then attaches the record-filter and collected parameters.
        /// </summary>
        private DbCommand GetMatchingSqlCommand(string sqlStr, string buchungsTabellenAlias, DateTime referenzDatum)
        {
            DbCommand sqlCommand = null;

            DbAccess localDbAccess = null;
            // Dates before the current fiscal-year start are served from the previous-year client,
            // if one exists; otherwise the method returns null.
            if (referenzDatum < einstellungen.GeschaeftsjahrVonDatumUTC)
            {
                if (dbAccessVorjahresMandant != null)
                {
                    localDbAccess = dbAccessVorjahresMandant;
                }
                else
                {
                    // kein Vorjahresmandant
                    return null;
                }
            }
            else
            {
                localDbAccess = dbAccess;
            }

            string filterQueryStr;
            DbParameter[] filterParameters = GenFilterQueryPart(out filterQueryStr, buchungsTabellenAlias);
            // Table names are resolved through the SQL generator of the chosen connection, so a
            // previous-year query targets that client's tables.
            Dictionary<SqlQueryTables, string> matchingTableNames = GetMatchingTableNames(localDbAccess.SqlGenerator);
            sqlStr = string.Format(sqlStr,
                                   matchingTableNames[SqlQueryTables.Buchung],
                                   matchingTableNames[SqlQueryTables.Personenkonto],
                                   matchingTableNames[SqlQueryTables.Konto],
                                   filterQueryStr);

            sqlCommand = DatabaseObjectFactory.CreateDbCommand(sqlStr, localDbAccess);
            // The parameters of the record filter are added first, followed by the shared filter
            // parameters.
            if (filterParameters.Length != 0)
            {
                sqlCommand.Parameters.AddRange(filterParameters);
            }
            this.AddFilterParameters(sqlCommand);
            return sqlCommand;
        }

        /// <summary>
        /// Turns the report's record filter into a WHERE fragment on the given booking alias, with
        /// its parameters, using the current connection's SQL generator. A fragment that is not
        /// empty gets an "and " prefix so it can be appended after the other conditions.
        /// </summary>
        private DbParameter[] GenFilterQueryPart(out string sqlStr, string buchungsTabellenAlias)
        {
            string recordFilterQueryStr;
            DbParameter[] recordFilterParameters;
            IDbTableProperties buchungTableProperties = new DbTableProperties(DbTableType.Buchung);
            IDbTableNameProvider dbTableNameProvider = new DbTableNameProvider(buchungsTabellenAlias, buchungTableProperties);
            this.dbAccess.SqlGenerator.WhereEqualsFilter(this.dbReport.Filter, dbTableNameProvider, out recordFilterQueryStr, out recordFilterParameters);
            if (!string.IsNullOrEmpty(recordFilterQueryStr))
            {
                recordFilterQueryStr = "and " + recordFilterQueryStr;
            }
            sqlStr = recordFilterQueryStr;
            return recordFilterParameters;
        }

        /// <summary>
        /// The booking and account table names do not depend on the report type. The
        /// personal-account table is the debtor or creditor table, chosen by IsKredi.
        /// </summary>
        private Dictionary<SqlQueryTables, string> GetMatchingTableNames(ISqlGenerator matchingSqlGenerator)
        {
            Dictionary<SqlQueryTables, string> result = new Dictionary<SqlQueryTables, string>();
            result.Add(SqlQueryTables.Buchung, matchingSqlGenerator.TableName(new DbTableProperties(DbTableType.Buchung)));
            result.Add(SqlQueryTables.Konto, matchingSqlGenerator.TableName(new DbTableProperties(DbTableType.Konto)));
            if (!this.dbReport.UmsatzlistenReportOptions.IsKredi)
            {
                result.Add(SqlQueryTables.Personenkonto, matchingSqlGenerator.TableName(new DbTableProperties(DbTableType.PersonenkontoDebitor)));
            }
            else
            {
                result.Add(SqlQueryTables.Personenkonto, matchingSqlGenerator.TableName(new DbTableProperties(DbTableType.PersonenkontoKreditor)));
            }
            return result;
        }

        /// <summary>
        /// Returns true when any of the four given start dates lies before the fiscal-year start in
        /// the settings.
        /// </summary>
        private bool CheckIsVorjahresMandantInUse(DateTime referenzDatum_1,
                                                  DateTime referenzDatum_2,
                                                  DateTime referenzDatum_3,
                                                  DateTime referenzDatum_4)
        {
            return ((referenzDatum_1 < einstellungen.GeschaeftsjahrVonDatumUTC) ||
                    (referenzDatum_2 < einstellungen.GeschaeftsjahrVonDatumUTC) ||
                    (referenzDatum_3 < einstellungen.GeschaeftsjahrVonDatumUTC) ||
                    (referenzDatum_4 < einstellungen.GeschaeftsjahrVonDatumUTC));
        }
    }
}
