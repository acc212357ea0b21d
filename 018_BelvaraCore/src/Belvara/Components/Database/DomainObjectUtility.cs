/*
 * Copies one row, from a DataRow or an open IDataReader, into a domain object column by column
 * through the object's string indexer. Without a mapping, each name in the object's ColumnList is
 * both the row column read and the target written. With a mapping, the source and target column
 * lists are paired by position. Every reader passes each value through SetValue.
 */
using System;
using System.Data;

namespace Belvara.Components.Database
{
    /// <summary>
    /// Fills a domain object from a row: every column of the object is set through its column
    /// indexer. Null database values leave the object's default.
    /// </summary>
    public static class DomainObjectUtility
    {
        public static void ReadFromDataRow(DataRow dataRow, AbstractDatabaseDomainObject domainObject)
        {
            foreach (var columnName in domainObject.ColumnList)
            {
                SetValue(domainObject, columnName, dataRow[columnName]);
            }
        }

        /// <summary>
        /// The target list sets the count, and source entry i feeds target column i, so the source
        /// list must hold at least as many names as the target list.
        /// </summary>
        public static void ReadFromDataRow(DataRow dataRow, AbstractDatabaseDomainObject domainObject, IDbColumnMapping columnMapping)
        {
            var sourceColumns = columnMapping.SourceColumnProvider.ColumnList;
            var targetColumns = columnMapping.TargetColumnProvider.ColumnList;
            for (int i = 0; i < targetColumns.Length; i++)
            {
                SetValue(domainObject, targetColumns[i], dataRow[sourceColumns[i]]);
            }
        }

        public static void ReadFromDataReader(IDataReader dataReader, AbstractDatabaseDomainObject domainObject)
        {
            foreach (var columnName in domainObject.ColumnList)
            {
                SetValue(domainObject, columnName, dataReader[columnName]);
            }
        }

        public static void ReadFromDataReader(IDataReader dataReader, AbstractDatabaseDomainObject domainObject, IDbColumnMapping columnMapping)
        {
            var sourceColumns = columnMapping.SourceColumnProvider.ColumnList;
            var targetColumns = columnMapping.TargetColumnProvider.ColumnList;
            for (int i = 0; i < targetColumns.Length; i++)
            {
                SetValue(domainObject, targetColumns[i], dataReader[sourceColumns[i]]);
            }
        }

        private static void SetValue(AbstractDatabaseDomainObject domainObject, string columnName, object value)
        {
            // Skipping here leaves the property at whatever the constructor or an earlier read
            // set, so the indexer never receives DBNull.
            if (value == null || value is DBNull)
            {
                return;
            }
            domainObject[columnName] = value;
        }
    }
}
