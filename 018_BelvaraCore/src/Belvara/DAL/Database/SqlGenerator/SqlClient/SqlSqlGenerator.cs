/*
 * Builds the SQL Server text pieces the DAL puts into its statements. TableNameManager maps a
 * table type to its physical name, and this class wraps that name in brackets. Column lists are
 * written as table-qualified, bracketed names. WhereEqualsFilter turns the active booking-filter
 * criteria into an "and"-joined condition string. It fills one SqlParameter for each bound value.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Configuration.Mandate;
using Belvara.Components.Database;
using Belvara.Components.Filter;
using Belvara.DAL.SqlGenerator;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace Belvara.DAL.Database.SqlGenerator.SqlClient
{
    /// <summary>The SQL Server dialect (System.Data.SqlClient): bracketed names.</summary>
    public class SqlSqlGenerator : ISqlGenerator
    {
        /// <summary>
        /// The name manager is built from the mandate's fiscal year and its shared data tables, so
        /// table names follow the session's mandate configuration.
        /// </summary>
        public SqlSqlGenerator(DbAccess.DbAccess dbAccess)
            : this(dbAccess.MandateConfiguration, new TableNameManager(dbAccess.MandateConfiguration.MandateFiscalYear, dbAccess.MandateConfiguration.SharedDataTables))
        {
        }

        public SqlSqlGenerator(MandateConfiguration mandateConfiguration, TableNameManager tableNameManager)
        {
            MandateConfiguration = mandateConfiguration;
            TableNameManager = tableNameManager;
        }

        public MandateConfiguration MandateConfiguration { get; private set; }

        public TableNameManager TableNameManager { get; private set; }

        public string TableName(IDbTableProperties tableProperties)
        {
            return "[" + TableNameManager.TableName(tableProperties.TableType) + "]";
        }

        public string FieldList(IDbColumnProvider columnProvider)
        {
            var table = TableName(columnProvider.TableProperties);
            // For a table named X with columns a and b, this gives "[X].[a], [X].[b]", so the
            // names stay unambiguous in joins.
            return string.Join(", ", columnProvider.ColumnList.Select(column => table + ".[" + column + "]"));
        }

        public string FieldListWithRecordId(IDbColumnProvider columnProvider)
        {
            // The record-id column is always appended last, after the provider's own columns, so
            // readers can find it at the final position.
            return FieldList(columnProvider) + ", " + TableName(columnProvider.TableProperties) + ".[" + TableNameManager.RecordIdColumn + "]";
        }

        /// <summary>The booking criteria and the columns of the booking table they restrict.</summary>
        private static readonly Dictionary<FilterBuchungCriteriaID, string> BuchungColumns = new Dictionary<FilterBuchungCriteriaID, string>
        {
            { FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon, "[date]" },
            { FilterBuchungCriteriaID.SteuersatzID, "taxid" },
            { FilterBuchungCriteriaID.MwstAkonto, "m_MwstAkonto" },
            { FilterBuchungCriteriaID.MwstFixierung, "m_MwstFix" },
            { FilterBuchungCriteriaID.JournalNummer, "m_JourNr" },
        };

        /// <summary>
        /// Ranges: a null end is open; the booking date's end is excluded (the UTC bounds of
        /// DateRange.GetReweDatesUTC). A tax-rate criterion with empty texts means "has a tax rate".
        /// </summary>
        public void WhereEqualsFilter(IFilter filter, IDbTableNameProvider tableNameProvider, out string whereClause, out DbParameter[] parameters)
        {
            var conditions = new List<string>();
            var parameterList = new List<DbParameter>();
            // Only booking tables get conditions. For any other table type, the clause is an empty
            // string and there are no parameters.
            if (tableNameProvider.TableProperties.TableType == DbTableType.Buchung)
            {
                foreach (var criteria in filter.CriteriaList.Where(c => c.IstAktiv))
                {
                    // Inactive criteria and criteria that have no mapped booking column add
                    // nothing to the clause.
                    if (!BuchungColumns.TryGetValue((FilterBuchungCriteriaID)criteria.CriteriaID, out var column))
                    {
                        continue;
                    }
                    column = tableNameProvider.TableName + "." + column;
                    var range = criteria.ToValueRangeCriteria();
                    // If the tax-rate criterion has both ends null, empty or not strings, it
                    // becomes "has any tax id". That condition needs no parameter.
                    if ((FilterBuchungCriteriaID)criteria.CriteriaID == FilterBuchungCriteriaID.SteuersatzID
                        && string.IsNullOrEmpty(range.VonWert as string) && string.IsNullOrEmpty(range.BisWert as string))
                    {
                        conditions.Add(column + " <> ''");
                        continue;
                    }
                    // Only the booking date uses "<" for its upper bound, so a UTC range that ends
                    // at midnight leaves that instant out. All other criteria include their upper
                    // end.
                    string bisOperator = (FilterBuchungCriteriaID)criteria.CriteriaID == FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon ? " < " : " <= ";
                    foreach (var ende in new[] { new { Wert = range.VonWert, Operator = " >= " }, new { Wert = range.BisWert, Operator = bisOperator } })
                    {
                        if (ende.Wert != null)
                        {
                            // Names are numbered by the running count, so they stay unique across
                            // criteria. A date range from D1 to D2 followed by a journal number up
                            // to 5 gives "@filter0" and "@filter1" for the date and "@filter2" for
                            // the journal number.
                            string name = "@filter" + parameterList.Count;
                            conditions.Add(column + ende.Operator + name);
                            parameterList.Add(new SqlParameter(name, ende.Wert));
                        }
                    }
                }
            }
            // The conditions are joined with " and ". If none applies, the result is an empty
            // string.
            whereClause = string.Join(" and ", conditions);
            parameters = parameterList.ToArray();
        }
    }
}
