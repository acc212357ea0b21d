/*
 * Declares one operation that takes a source and a destination file name to produce a PDF export.
 */
using System;

namespace Addin.Reporting.ListLabelDotNet.Export
{
    public interface IPdfExport
    {
        void ExportToPdf(String sourceFileName, String destinationFileName);
    }
}
