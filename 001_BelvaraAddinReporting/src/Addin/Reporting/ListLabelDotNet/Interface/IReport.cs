/*
 * Declares a disposable report contract with print, preview, edit, send and export operations, of
 * which only Edit takes an argument, a report name.
 */
namespace Addin.Reporting.ListLabelDotNet.Interface
{
    public interface IReport : System.IDisposable
    {
        void Print();
        void Preview();
        void Edit(string reportName);
        void Send();
        void Export();
    }
}
