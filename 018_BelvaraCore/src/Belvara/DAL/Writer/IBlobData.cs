namespace Belvara.DAL.Writer
{
    /// <summary>The blob field of a table's rows, addressed by an integer key field.</summary>
    public interface IBlobData
    {
        string KeyFieldName { set; }

        string BlobFieldName { set; }

        /// <summary>Deletes the blob of the row whose key field holds keyFieldValue.</summary>
        bool Delete(int keyFieldValue);
    }
}
