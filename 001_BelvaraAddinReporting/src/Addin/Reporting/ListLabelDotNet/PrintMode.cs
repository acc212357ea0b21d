/*
 * Lists five report output modes: print, preview, design, send and export.
 */
namespace Addin.Reporting.ListLabelDotNet
{
    public enum PrintMode
    {
        Print,
        Preview,
        Design,
        Send,
        Export
    }
}
