/*
 * Exposes a readable and writable CallbackValue on a data store.
 */
using Belvara.Addin.Reporting.Helper;

namespace Belvara.Addin.Reporting.ReportData
{
    public interface IDataStoreTestExtension
    {
        CallbackValue CallbackValue { get; set; }
    }
}
