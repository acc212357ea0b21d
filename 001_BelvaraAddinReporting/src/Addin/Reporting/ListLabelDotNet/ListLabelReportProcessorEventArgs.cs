/*
 * Carries the state shared between ListLabelReportProcessor and its event handlers during one run:
 * handlers set RowCount, ProjectName, GroupChangeCondition, PrintEnd and CurrentPdfFilePath, while
 * the processor resets and advances Line. Values start at zero, empty or false, so nothing prints
 * until a handler supplies a positive row count.
 */
using System;

namespace Addin.Reporting.ListLabelDotNet
{
   public class ListLabelReportProcessorEventArgs : EventArgs
   {
      private int rowCount;
      private string path;
      private string projectName;
      private int line;
      private string language;
      private bool groupChangeCondition;
      private bool printEnd;

      /// <summary>
      /// Not set in the constructor, so it stays null until an AskForCurrentPdfFilePath handler
      /// assigns it.
      /// </summary>
      private string currentPdfFilePath;

      public ListLabelReportProcessorEventArgs()
      {
         this.rowCount = 0;
         this.path = string.Empty;
         this.projectName = string.Empty;
         this.line = 0;
         this.language = string.Empty;
         // With this false default, printLines prints no rows unless a handler sets it to true.
         this.groupChangeCondition = false;
         this.printEnd = false;
      }

      public int RowCount
      {
         set { this.rowCount = value; }
         get { return this.rowCount; }
      }

      public string Path
      {
         set { this.path = value; }
         get { return this.path; }
      }

      public string ProjectName
      {
         set { this.projectName = value; }
         get { return this.projectName; }
      }

      public int Line
      {
         set { this.line = value; }
         get { return this.line; }
      }

      public string Language
      {
         set { this.language = value; }
         get { return this.language; }
      }

      public bool GroupChangeCondition
      {
         set { this.groupChangeCondition = value; }
         get { return this.groupChangeCondition; }
      }

      public bool PrintEnd
      {
         set { this.printEnd = value; }
         get { return this.printEnd; }
      }

      public string CurrentPdfFilePath
      {
         set { this.currentPdfFilePath = value; }
         get { return this.currentPdfFilePath; }
      }
   }
}
