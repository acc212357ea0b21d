using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace WinLohnBrowser
{
    /// <summary>
    /// Marks a byte range of a record struct that the c-tree files store encrypted.
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct, AllowMultiple = true)]
    public class EncryptionAttribute : Attribute
    {
        public int BytePosFrom;
        public int BytePosTo;

        public EncryptionAttribute(int bytePosFrom, int bytePosTo)
        {
            BytePosFrom = bytePosFrom;
            BytePosTo = bytePosTo;
        }
    }

    /// <summary>
    /// Describes a c-tree file: its logical and file name, the record struct and whether a variable
    /// part of up to VarLen bytes follows the fixed record.
    /// </summary>
    public class FileDesc
    {
        public enum EVariableRecType
        {
            None,
            String,
        }

        public string m_NewName;
        public string m_FileName;
        public Type m_StructType;
        public string m_Password;
        public EVariableRecType m_VariableRecType;
        public int m_VarLen;

        public FileDesc(string NewName, string FileName, Type StructType, string Password, EVariableRecType VariableRecType, int VarLen)
        {
            m_NewName = NewName;
            m_FileName = FileName;
            m_StructType = StructType;
            m_Password = Password;
            m_VariableRecType = VariableRecType;
            m_VarLen = VarLen;
        }
    }

    /// <summary>
    /// The records of one c-tree file as a DataTable: column 0 is the row position, then one column
    /// per struct field (arrays one column per element), then "_Variable Data_" for a text part.
    /// </summary>
    public class DataForm
    {
        public const string VariableData = "_Variable Data_";

        public FileDesc m_fd;
        public DataTable m_dt = new DataTable();

        /// <summary>
        /// Reads the file of fd from the client folder (or the common folder) into m_dt.
        /// </summary>
        public void SetData(FileDesc fd, bool Exclusive)
        {
            m_fd = fd;
            m_dt = new DataTable(fd.m_NewName);
            m_dt.Columns.Add("_Row_", typeof(int));
            FieldInfo[] fields = fd.m_StructType.GetFields();
            foreach (FieldInfo f in fields)
            {
                if (f.FieldType.IsArray)
                {
                    int n = f.GetCustomAttribute<MarshalAsAttribute>().SizeConst;
                    for (int i = 0; i < n; i++)
                        m_dt.Columns.Add(f.Name + "_" + i, f.FieldType.GetElementType());
                }
                else
                    m_dt.Columns.Add(f.Name, f.FieldType);
            }
            if (fd.m_VariableRecType == FileDesc.EVariableRecType.String)
                m_dt.Columns.Add(VariableData, typeof(string));

            nint handle = ctree.WL_CreateHandlePlus(Path.Combine(Program.m_MandantDir, fd.m_FileName), Path.Combine(Program.m_CommonDir, fd.m_FileName), Exclusive);
            if (handle == IntPtr.Zero)
                return;
            int size = Marshal.SizeOf(fd.m_StructType);
            int bufSize = size + (fd.m_VariableRecType == FileDesc.EVariableRecType.None ? 0 : fd.m_VarLen);
            nint buffer = Marshal.AllocCoTaskMem(bufSize);
            if (ctree.WL_FirstRecord(handle, buffer) == (int)ctree.eCTRET.CTRET_NO_ERROR)
            {
                do
                {
                    int len = size;
                    if (fd.m_VariableRecType != FileDesc.EVariableRecType.None)
                    {
                        len = Math.Min(ctree.WL_VRecordLength(handle), bufSize);
                        ctree.WL_ReReadVRecord(handle, buffer, len);
                    }
                    foreach (EncryptionAttribute attr in fd.m_StructType.GetCustomAttributes(typeof(EncryptionAttribute), true))
                        ctree.WL_DecryptBuffer(buffer, attr.BytePosFrom, attr.BytePosTo);
                    object rec = Marshal.PtrToStructure(buffer, fd.m_StructType);
                    DataRow row = m_dt.NewRow();
                    row[0] = m_dt.Rows.Count;
                    foreach (FieldInfo f in fields)
                    {
                        object value = f.GetValue(rec);
                        if (value is Array a)
                        {
                            for (int i = 0; i < a.Length; i++)
                                row[f.Name + "_" + i] = a.GetValue(i);
                        }
                        else
                            row[f.Name] = value ?? DBNull.Value;
                    }
                    if (fd.m_VariableRecType == FileDesc.EVariableRecType.String)
                        row[VariableData] = len > size ? Marshal.PtrToStringAnsi(buffer + size, len - size).TrimEnd('\0') : "";
                    m_dt.Rows.Add(row);
                }
                while (ctree.WL_NextRecord(handle, buffer) == (int)ctree.eCTRET.CTRET_NO_ERROR);
            }
            Marshal.FreeCoTaskMem(buffer);
            ctree.WL_ReleaseHandle(handle);
        }
    }
}
