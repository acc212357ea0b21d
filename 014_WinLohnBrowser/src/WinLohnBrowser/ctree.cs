/*
 * Declares the P/Invoke surface of the native CTreeISAM library. It covers opening and releasing
 * file and index handles, navigating, reading, writing and deleting records, defining fields,
 * decrypting buffers, and working with queues. Every import uses Cdecl and passes handles and data
 * as raw nint pointers. Because no marshaling allocates memory for those pointers, the caller
 * supplies each buffer and keeps each handle alive until its matching release call. String
 * parameters use the DllImport default ANSI marshaling.
 */
using System.Runtime.InteropServices;

namespace WinLohnBrowser
{
    internal static partial class ctree
    {
        private const string CTREEDLL = "CTreeISAM";

        /// <summary>
        /// Returns an opaque handle for the two named inputs; pass it to WL_ReleaseHandleIndex when
        /// done.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_CreateHandleIndex", CallingConvention = CallingConvention.Cdecl)]
        public static extern nint WL_CreateHandleIndex(string p1, string p2);

        [DllImport("CTreeISAM", EntryPoint = "WL_ReleaseHandleIndex", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WL_ReleaseHandleIndex(nint handle);

        /// <summary>
        /// exclusive and fNum are C# optional parameters, so omitted arguments are filled in at the
        /// call site as false and 1.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_CreateHandlePlus", CallingConvention = CallingConvention.Cdecl)]
        public static extern nint WL_CreateHandlePlus(string p1, string p2, bool exclusive = false, int fNum = 1);

        [DllImport("CTreeISAM", EntryPoint = "WL_CreateHandle", CallingConvention = CallingConvention.Cdecl)]
        public static extern nint WL_CreateHandle(string sFileName, bool exclusive = false, int fNum = 1);

        /// <summary>
        /// Opens by folder and type name instead of a file name; release the result with
        /// WL_ReleaseHandle like the other WL_CreateHandle variants.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_CreateHandle1", CallingConvention = CallingConvention.Cdecl)]
        public static extern nint WL_CreateHandle1(string dbFolder, string sTypeName);

        [DllImport("CTreeISAM", EntryPoint = "WL_ReleaseHandle", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WL_ReleaseHandle(nint handle);

        /// <summary>
        /// The bool return is marshaled as a four-byte Win32 BOOL, the default for extern bool.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_CheckHandle", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WL_CheckHandle(nint handle);

        [DllImport("CTreeISAM", EntryPoint = "WL_NbrOfRec", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WL_NbrOfRec(nint handle);

        /// <summary>
        /// First and next record share one contract: the current position lives behind the handle,
        /// and pData points to a caller-owned buffer large enough for one record.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_FirstRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WL_FirstRecord(nint handle, nint pData);

        [DllImport("CTreeISAM", EntryPoint = "WL_NextRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WL_NextRecord(nint handle, nint pData);

        /// <summary>
        /// Query the variable-length size first, then pass a buffer of at least that many bytes as
        /// bufSiz to WL_ReReadVRecord.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_VRecordLength", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WL_VRecordLength(nint handle);

        [DllImport("CTreeISAM", EntryPoint = "WL_ReReadVRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern short WL_ReReadVRecord(nint handle, nint pData, int bufSiz);

        /// <summary>
        /// Looks up by string key on index idx; WL_GetRecord below takes the key as a pointer
        /// instead.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_GetRecord1", CallingConvention = CallingConvention.Cdecl)]
        public static extern short WL_GetRecord1(nint handle, int idx, string key, nint pData);

        /// <summary>
        /// Works in place on the buffer between the two record positions given.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_DecryptBuffer", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WL_DecryptBuffer(nint pBuf, int lRecPosVon, int lRecPosBis);

        /// <summary>
        /// Reads or rewrites a Mandant record named by the string, using pData as the record
        /// buffer.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_GetMandant", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WL_GetMandant(string p1, nint pData);

        [DllImport("CTreeISAM", EntryPoint = "WL_ReWriteMandant", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WL_ReWriteMandant(string p1, nint pData);

        /// <summary>
        /// Rewrite replaces the current record, while Add inserts the buffer as a new one.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_ReWriteRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WL_ReWriteRecord(nint handle, nint pData);

        [DllImport("CTreeISAM", EntryPoint = "WL_AddRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WL_AddRecord(nint handle, nint pData);

        [DllImport("CTreeISAM", EntryPoint = "WL_ReWriteVRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern short WL_ReWriteVRecord(nint handle, nint pData, int bufSiz);

        [DllImport("CTreeISAM", EntryPoint = "WL_GetRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern short WL_GetRecord(nint handle, int idx, nint ptarget, nint pData);

        /// <summary>
        /// Searches for the first key greater than or equal to the given key. The two variants
        /// differ only in whether the key is a string or a pointer.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_GetGTERecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern short WL_GetGTERecord(nint handle, int idx, string key, nint pData);

        [DllImport("CTreeISAM", EntryPoint = "WL_GetGTERecord1", CallingConvention = CallingConvention.Cdecl)]
        public static extern short WL_GetGTERecord1(nint handle, int idx, nint ptarget, nint pData);

        /// <summary>
        /// Neither delete call takes a key, so they act on whatever record the handle is currently
        /// positioned on.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_DeleteRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WL_DeleteRecord(nint handle);

        [DllImport("CTreeISAM", EntryPoint = "WL_DeleteVRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WL_DeleteVRecord(nint handle);

        /// <summary>
        /// Field definitions are built in order: create with a size, add each field by type, name,
        /// dimension and index, apply to a table handle with the field count, then release.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_CreateDoDa", CallingConvention = CallingConvention.Cdecl)]
        public static extern nint WL_CreateDoDa(int size);

        [DllImport("CTreeISAM", EntryPoint = "WL_AddDoDa", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WL_AddDoDa(nint DODA, string typ, string name, int dimension, int index);

        [DllImport("CTreeISAM", EntryPoint = "WL_PutDoDa", CallingConvention = CallingConvention.Cdecl)]
        public static extern short WL_PutDoDa(nint Table, nint DODA, int numfld);

        [DllImport("CTreeISAM", EntryPoint = "WL_ReleaseDoDa", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WL_ReleaseDoDa(nint DODA);

        [DllImport("CTreeISAM", EntryPoint = "WL_CheckPassword", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WL_CheckPassword(string pwd, string sTypeName);

        /// <summary>
        /// Reads a double from pData at the given byte offset, so callers need no unsafe code.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_MarshalDouble", CallingConvention = CallingConvention.Cdecl)]
        public static extern double WL_MarshalDouble(nint pData, int offset);

        /// <summary>
        /// Returns a long while the other queue calls take an int handle, so the result needs an
        /// explicit narrowing cast before it can be passed on.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_QueueOpen", CallingConvention = CallingConvention.Cdecl)]
        public static extern long WL_QueueOpen(string p1);

        [DllImport("CTreeISAM", EntryPoint = "WL_Queueclose", CallingConvention = CallingConvention.Cdecl)]
        public static extern long WL_Queueclose(int handle);

        [DllImport("CTreeISAM", EntryPoint = "WL_QueueWrite", CallingConvention = CallingConvention.Cdecl)]
        public static extern long WL_QueueWrite(int handle, nint pData, int bufSiz);

        /// <summary>
        /// Same arguments as WL_QueueWrite; the two differ only in the entry point they call.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_QueueLIFOWrite", CallingConvention = CallingConvention.Cdecl)]
        public static extern long WL_QueueLIFOWrite(int handle, nint pData, int bufSiz);

        /// <summary>
        /// bufSiz bounds the read into pData; tot is passed through to the native side, as in
        /// WL_QueueMlen.
        /// </summary>
        [DllImport("CTreeISAM", EntryPoint = "WL_QueueRead", CallingConvention = CallingConvention.Cdecl)]
        public static extern long WL_QueueRead(int handle, nint pData, int bufSiz, int tot);

        [DllImport("CTreeISAM", EntryPoint = "WL_QueueMlen", CallingConvention = CallingConvention.Cdecl)]
        public static extern long WL_QueueMlen(int handle, int tot);

        [DllImport("CTreeISAM", EntryPoint = "WL_QueueCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern long WL_QueueCount(int handle);
    }
}
