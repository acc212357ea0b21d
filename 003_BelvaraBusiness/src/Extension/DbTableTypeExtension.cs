using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Utility;
using Belvara.DataModel.DataDictionary;
using System;
using System.Collections.Generic;

namespace Belvara.Business.Extension
{
    /// <summary>
    /// Extension for DbTableType enum
    /// </summary>
    public static class DbTableTypeExtension
    {
        /// <summary>
        /// Creates an new instance of IDbTableProperties with TableType
        /// </summary>
        public static IDbTableProperties ToTableProperties(this DbTableType tableType)
        {
            // The overloads below all funnel into the four-argument ToColumnProvider. They default
            // tableID to 0 and isTempTable to false.
            return new DbTableProperties(tableType);
        }

        /// <summary>
        /// Creates an new instance of IDbTableProperties with TableType and TableID
        /// </summary>
        public static IDbTableProperties ToTableProperties(this DbTableType tableType, int tableID)
        {
            return new DbTableProperties(tableType, tableID, false);
        }

        /// <summary>
        /// Creates an new instance of IDbTableProperties with TableType, TableID and IsTempTable
        /// </summary>
        public static IDbTableProperties ToTableProperties(this DbTableType tableType, int tableID, bool isTempTable)
        {
            return new DbTableProperties(tableType, tableID, isTempTable);
        }

        /// <summary>
        /// Returns a new instance of IDbColumnProvider for a specific TableType
        /// </summary>
        public static IDbColumnProvider ToColumnProvider(this DbTableType tableType)
        {
            return ToColumnProvider(tableType, 0, false);
        }

        /// <summary>
        /// Returns a new instance of IDbColumnProvider for a specific TableType
        /// </summary>
        public static IDbColumnProvider ToColumnProvider(this DbTableType tableType, string[] columnList)
        {
            return ToColumnProvider(tableType, 0, false, columnList);
        }

        /// <summary>
        /// Returns a new instance of IDbColumnProvider for a specific TableType and TableID
        /// </summary>
        public static IDbColumnProvider ToColumnProvider(this DbTableType tableType, int tableID)
        {
            return ToColumnProvider(tableType, tableID, false);
        }

        /// <summary>
        /// Returns a new instance of IDbColumnProvider for a specific TableType and TableID
        /// </summary>
        public static IDbColumnProvider ToColumnProvider(this DbTableType tableType, int tableID, string[] columnList)
        {
            return ToColumnProvider(tableType, tableID, false, columnList);
        }

        /// <summary>
        /// Returns a new instance of IDbColumnProvider for a specific TableType and TableID and IsTempTable
        /// </summary>
        public static IDbColumnProvider ToColumnProvider(this DbTableType tableType, int tableID, bool isTempTable)
        {
            return ToColumnProvider(tableType, tableID, isTempTable, null);
        }
        
        /// <summary>
        /// Returns a new instance of IDbColumnProvider for a specific TableType and TableID and IsTempTable and columnList
        /// </summary>
        public static IDbColumnProvider ToColumnProvider(this DbTableType tableType, int tableID, bool isTempTable, string[] columnList)
        {
            // A caller-supplied columnList wins. Only when it is null is the cache used, and a
            // type missing from the cache, such as Unbekannt, is rejected.
            if (columnList == null && ColumnListCache.TryGetValue(tableType, out columnList) == false)
            {
                ExceptionUtility.ThrowUnhandledTableType(tableType, typeof(DbTableTypeExtension));
            }

            return new DbColumnProvider(tableType.ToTableProperties(tableID, isTempTable), columnList);
        }

        /// <summary>
        /// The cache is built lazily once per process, with one column list per table type.
        /// </summary>
        private static Dictionary<DbTableType, string[]> columnListCache = null;
        private static readonly object columnListCacheLocker = new object();

        private static Dictionary<DbTableType, string[]> ColumnListCache
        {
            get
            {
                // The lock makes initialization run once even when several threads read
                // concurrently. Afterwards the dictionary is only read.
                lock (columnListCacheLocker)
                {
                    if (columnListCache == null)
                    {
                        InitializeColumnListCache();
                    }
                    return columnListCache;
                }
            }
        }

        private static void InitializeColumnListCache()
        {
            // If any RecordDataDictionary constructor throws, the cache field has already been
            // assigned a partial dictionary. Later reads then skip initialization and see only the
            // entries built so far.
            columnListCache = new Dictionary<DbTableType, string[]>();
            foreach (var tableType in (DbTableType[])Enum.GetValues(typeof(DbTableType)))
            {
                // Unbekannt has no table, so it is never cached, and looking it up without a
                // columnList fails.
                if (tableType == DbTableType.Unbekannt) continue;

                var newColumnProvider = new RecordDataDictionary(new DbTableProperties(tableType));
                columnListCache[tableType] = newColumnProvider.ColumnList;
            }
        }
    }
}
