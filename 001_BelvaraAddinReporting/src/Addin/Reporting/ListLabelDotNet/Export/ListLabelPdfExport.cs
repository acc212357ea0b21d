/*
 * Converts a List & Label preview file to the destination format with PreviewFile.ConvertTo, then
 * deletes the source file whether or not conversion succeeded. Conversion errors are written to
 * the console and rethrown, while deletion errors are only written to the console.
 */
using System;

using combit.ListLabel25;

namespace Addin.Reporting.ListLabelDotNet.Export
{
   public class ListLabelPdfExport : IPdfExport
   {
      public ListLabelPdfExport()
      {
      }

      public void ExportToPdf(string sourceFileName, string destinationFileName)
      {
         PreviewFile sourceFile = null;

         try
         {
            sourceFile = new PreviewFile(sourceFileName, true);

            sourceFile.ConvertTo(destinationFileName);

            sourceFile.Close();
         }
         catch (Exception exception)
         {
            Console.WriteLine(exception.Message);
            throw;
         }
         finally
         {
            if (sourceFile != null)
            {
               sourceFile.Dispose();
            }

            // Runs after Dispose, so the preview file is released before the delete is attempted.
            deleteSourceFile(sourceFileName);
         }
      }

      private void deleteSourceFile(string sourceFileName)
      {
         try
         {
            System.IO.File.Delete(sourceFileName);
         }
         catch (Exception exception)
         {
            Console.WriteLine(exception.Message);
         }
      }
   }
}
