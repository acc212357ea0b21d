/*
 * Drives a List & Label list print as a chain of events: Process raises events so the host fills
 * one shared ListLabelReportProcessorEventArgs with row count, project name and group flags.
 * startPrint opens a job for the current project, printGroup prints each run of rows whose
 * ProjectName matches it, and printLines hands each row's fields to the engine. Handlers
 * communicate only by changing that shared object. In Send mode each group is ended as its own
 * job, converted to PDF through IPdfExport, passed to SendMail handlers and deleted. EditReport
 * opens the designer with separate design-mode events.
 */
using System;
using System.IO;
using System.Collections.Generic;

using combit.ListLabel25;

using Addin.Reporting.ListLabelDotNet.Export;

using System.Windows.Forms;

namespace Addin.Reporting.ListLabelDotNet
{
   public class ListLabelReportProcessor : IDisposable
   {
      public delegate void ListLabelReportProcessorEventHandler(ListLabelReportProcessorEventArgs eventArgs);

      /// <summary>
      /// Instance of LL component.
      /// </summary>
      private ListLabel listLabel;

      /// <summary>
      /// Appended by the Path setter, so report files are looked up in a ListLabel subfolder of the
      /// folder the host supplies.
      /// </summary>
      private static string listLabelSubDirectory = @"ListLabel\";
      /// <summary>
      /// Name of the preview file the PRV exporter writes in Send mode; createPdfFile rebuilds the
      /// same temp-folder path, so both places must use this value.
      /// </summary>
      private static string exportFilename = "remindersExport.ll";

      private string currentProjectName;
      private string path;
      private Control topLevelControl;
      private PrintMode printMode;
      private string printDialogDescription;
      private IPdfExport pdfExportImplementation;

      private ListLabelReportProcessorEventArgs eventArgs;

      /// <summary>
      /// False until a group has been printed, so the first startPrint opens the job with a
      /// progress box and the options dialog; once set, later jobs are opened with plain
      /// LlPrintStart.
      /// </summary>
      private bool listLabelPrintStartNeeded;

      // Flag: Has Dispose already been called? 
      private bool disposed = false;

      #region properties

      public string CurrentProjectName
      {
         get { return this.currentProjectName;  }
         set { this.currentProjectName = value; }
      }

      public string Path
      {
         // Example: assigning "Reports" stores "Reports\ListLabel\", and startPrint later combines
         // this with the project name to get the report file.
         set { this.path = System.IO.Path.Combine(value, listLabelSubDirectory); }
         get { return this.path;  }
      }

      public Control TopLevelControl
      {
         set { this.topLevelControl = value; }
         get { return this.topLevelControl; }
      }

      public PrintMode PrintMode
      {
         set { this.printMode = value; }
         get { return this.printMode; }
      }

      public string PrintDialogDescription
      {
         set { this.printDialogDescription = value; }
         get { return this.printDialogDescription; }
      }

      #endregion

      public event ListLabelReportProcessorEventHandler Initialize;
      public event ListLabelReportProcessorEventHandler AskForProjectName;
      public event ListLabelReportProcessorEventHandler DefineVariables;
      public event ListLabelReportProcessorEventHandler DefineVariablesForDesignMode;
      public event ListLabelReportProcessorEventHandler DefineFields;
      public event ListLabelReportProcessorEventHandler DefineFieldsForDesignMode;
      public event ListLabelReportProcessorEventHandler AskForRowCount;
      public event ListLabelReportProcessorEventHandler GroupChangeCondition;
      public event ListLabelReportProcessorEventHandler GroupChange;
      public event ListLabelReportProcessorEventHandler GroupChangeDone;
      public event ListLabelReportProcessorEventHandler LineChange;
      public event ListLabelReportProcessorEventHandler LineChangeDone;
      public event ListLabelReportProcessorEventHandler PrintDone;
      public event ListLabelReportProcessorEventHandler SendMail;
      public event ListLabelReportProcessorEventHandler AskForCurrentPdfFilePath;
      public event ListLabelReportProcessorEventHandler ProcessFinished;

      public ListLabelReportProcessor()
      {
         // Both automatic dialogs are switched off below, so the only print-options dialog is the
         // one startPrint shows itself, and only outside Send and Export modes.
         this.listLabel = new ListLabel();

         // Configuration ListLabel
         // --> Specifiy the optimal settings below 
         this.listLabel.AutoShowPrintOptions = false;
         this.listLabel.AutoShowSelectFile = false;
         this.listLabel.PreviewControl = null; 
         this.listLabel.Unit = default(LlUnits);
         this.listLabel.LicensingInfo = "<LICENSING_INFO>";

         // Remains null until Process runs in Send mode; createPdfFile, reached from Send mode,
         // relies on it having been set there.
         this.pdfExportImplementation = null;
      }

      public void AddVariablesFromDataRow(System.Data.DataRow dataRow)
      {
         this.listLabel.Variables.AddFromDataRow(dataRow);
      }

      public void AddVariablesFromDataRow(System.Data.DataRow dataRow,
                                          string prefix)
      {
         this.listLabel.Variables.AddFromDataRow(dataRow, prefix);
      }

      /// <summary>
      /// Add string variable for usage in list and label compositions
      /// </summary>
      /// <param name="variableName">The name of the variable</param>
      /// <param name="value">The value of the variable</param>
      public void AddVariableFromString(string variableName, 
                                        string value)
      {
         this.listLabel.Variables.Add(variableName, value);
      }

      /// <summary>
      /// Add DateTime variable for usage in list and label compositions
      /// </summary>
      /// <param name="variableName">The name of the variable</param>
      /// <param name="value">The value of the variable</param>
      public void AddVariableFromDateTime(string variableName, 
                                          DateTime value)
      {
         this.listLabel.Variables.Add(variableName, value);
      }

      public void AddFieldsFromDataRow(System.Data.DataRow dataRow)
      {
         this.listLabel.Fields.AddFromDataRow(dataRow);
      }

      public void AddFieldsFromDataRow(System.Data.DataRow dataRow,
                                       string prefix)
      {
         this.listLabel.Fields.AddFromDataRow(dataRow, prefix);
      }

      public void AddFieldFromDateTime(string fieldName, 
                                       DateTime value)
      {
         this.listLabel.Fields.Add(fieldName, value);
      }

      public void EditReport(string fullReportFileName)
      {
         LlProject project = LlProject.List;

         // The design-mode handlers are attached only around the Design call, so a later Process
         // run does not raise the design-mode events.
         this.listLabel.DefineVariables += new DefineVariablesHandler(this.OnDefineVariablesForDesignMode);
         this.listLabel.DefineFields    += new DefineFieldsHandler(this.OnDefineFieldsForDesignMode);

         this.listLabel.Design(project, fullReportFileName);

         // Removal works with a new delegate instance because delegates compare equal by target
         // and method.
         this.listLabel.DefineVariables -= new DefineVariablesHandler(this.OnDefineVariablesForDesignMode);
         this.listLabel.DefineFields    -= new DefineFieldsHandler(this.OnDefineFieldsForDesignMode);
      }

      private void OnDefineVariablesForDesignMode(object sender, DefineElementsEventArgs e)
      {
         // Design-mode handlers get a fresh args object rather than the one Process uses, so
         // nothing they set carries into a print run.
         ListLabelReportProcessorEventArgs defineVariablesEventArgs =  new ListLabelReportProcessorEventArgs();
         
         // Throw Event
         if (this.DefineVariablesForDesignMode != null)
         {
            this.DefineVariablesForDesignMode(defineVariablesEventArgs);
         }
      }

      private void OnDefineFieldsForDesignMode(object sender, DefineElementsEventArgs e)
      {
         ListLabelReportProcessorEventArgs defineVariablesEventArgs = new ListLabelReportProcessorEventArgs();

         // Throw Event
         if (this.DefineFieldsForDesignMode != null)
         {
            this.DefineFieldsForDesignMode(defineVariablesEventArgs);
         }
      }

      public void Process()
      {
         // A new args object per run resets Line, RowCount, PrintEnd and the other values to their
         // constructor defaults before handlers fill them.
         this.eventArgs = new ListLabelReportProcessorEventArgs();

         // Throw Event
         if (this.Initialize != null)
         {
            this.Initialize(this.eventArgs);
         }

         // Throw Event
         if (this.AskForRowCount != null)
         {
            // RowCount must be positive after this call, or the print loop below does not start.
            this.AskForRowCount(this.eventArgs);
         }

         if (this.printMode == PrintMode.Send)
         {
            // Export settings are applied before any job is opened, so each Send-mode job writes
            // its preview to the temp file that createPdfFile reads.
            enableListLabelPreviewFileExport();

            this.pdfExportImplementation = new ListLabelPdfExport();
         }

         // Each pass opens one job for one project; the loop ends when handlers set RowCount to
         // zero or PrintEnd to true, which they can do in the Initialize and AskForRowCount events
         // raised from endPrint.
         while (this.eventArgs.RowCount > 0 && this.eventArgs.PrintEnd == false)
         {
            if (startPrint())
            {
               printGroup();
            }
            else
            {
               // startPrint returns false only when the options dialog was aborted or the job
               // start failed, and that ends the whole run.
               break;
            }
         }

         // Throw Event
         if (this.ProcessFinished != null)
         {
            this.ProcessFinished(this.eventArgs);
         }
      }

      private void enableListLabelPreviewFileExport()
      {
         // Sets the PRV exporter's file name and folder; createPdfFile expects the file at exactly
         // this combined path.
         this.listLabel.Core.LlXSetParameter(LlExtensionType.Export,
                                        "PRV",
                                        "Export.File",
                                        ListLabelReportProcessor.exportFilename);

         this.listLabel.Core.LlXSetParameter(LlExtensionType.Export,
                                        "PRV",
                                        "Export.Path",
                                        System.IO.Path.GetTempPath());

         this.listLabel.Core.LlXSetParameter(LlExtensionType.Export,
                                        "PRV",
                                        "Export.Quit",
                                        "1");

         this.listLabel.IncrementalPreview = false;
      }

      private bool startPrint()
      {
         // Line restarts at zero for each job, so printGroup scans all rows again and picks those
         // belonging to this job's project.
         this.eventArgs.Line = 0;

         // Throw Event
         if (this.AskForProjectName != null)
         {
            this.AskForProjectName(this.eventArgs);
            // Only here is the project name adopted; printGroup and printLines refresh
            // eventArgs.ProjectName per row without touching currentProjectName, which makes it
            // the row filter for the rest of the pass.
            this.currentProjectName = this.eventArgs.ProjectName;
         }

         // Throw Event
         if (this.DefineVariables != null)
         {
            this.DefineVariables(this.eventArgs);
         }

         // Throw Event
         if (this.DefineFields != null)
         {
            this.DefineFields(this.eventArgs);
         }

         // After a previous group the job is reopened without progress box or dialog; only the
         // very first job goes through the else branch.
         if (this.listLabelPrintStartNeeded)
         {
            listLabelPrintStart();

            this.listLabelPrintStartNeeded = false;
         }
         else
         { 
            // Init Printjob
            this.listLabel.Core.LlPrintWithBoxStart(LlProject.List,
                                               System.IO.Path.Combine(this.path, this.currentProjectName),
                                               LlPrintMode.Export | LlPrintMode.Preview,
                                               LlBoxType.NormalMeter,
                                               this.topLevelControl.Handle,
                                               "Drucken");

            // Only this first-job branch can show the options dialog, and it is skipped in Send
            // and Export modes.
            try
            {
               // Show the printer dialog optionally
               if (this.printMode != PrintMode.Send && 
                   this.printMode != PrintMode.Export)
               {
                  this.listLabel.Core.LlPrintOptionsDialog(this.topLevelControl.Handle, this.PrintDialogDescription);
               }
            }
            catch (LL_User_Aborted_Exception e)
            {
               // Abort
               if (e != null)
               {
                  // A user abort closes the job that was just opened and returns false, which
                  // stops Process.
                  this.listLabel.Core.LlPrintEnd();
                  return false;
               }
            }
            catch (Exception e)
            {
               // Any other failure is shown in a message box rather than rethrown, and likewise
               // ends the job and the run.
               System.Windows.Forms.MessageBox.Show("Information: " + e.Message + "\n\nThis information was generated by a List & Label custom exception.",
                                                    "Information",
                                                    System.Windows.Forms.MessageBoxButtons.OK,
                                                    System.Windows.Forms.MessageBoxIcon.Asterisk);
               this.listLabel.Core.LlPrintEnd();
               return false;
            }
         }

         // Throw Event
         if (this.AskForRowCount != null)
         {
            // Refreshes RowCount after project, variables and fields were defined, because
            // printGroup loops against it.
            this.AskForRowCount(this.eventArgs);
         }

         return true;
      }

      /// <summary>
      /// List & Label print start
      /// </summary>
      private void listLabelPrintStart()
      {
         // Init Printjob
         this.listLabel.Core.LlPrintStart(LlProject.List,
                                          System.IO.Path.Combine(this.path, this.currentProjectName),
                                          LlPrintMode.Export | LlPrintMode.Preview);
      }

      private void printGroup()
      {
         // Scans rows from Line up to RowCount: rows of another project are skipped one at a time,
         // and a matching row starts a group whose rows printLines consumes. The group branch
         // itself does not advance Line, so printLines or a handler has to move it forward for
         // this loop to end.
         while (this.eventArgs.Line < this.eventArgs.RowCount)
         {
           // Throw Event
           if (this.AskForProjectName != null)
           {
              this.AskForProjectName(this.eventArgs);
           }

           if (this.currentProjectName != this.eventArgs.ProjectName)
           { 
              this.eventArgs.Line++;
           } 
           else
           {
              // In Send mode the previous group's job was ended before mailing, so each later
              // group in this pass needs its own job.
              if (this.printMode == PrintMode.Send &&
                  this.listLabelPrintStartNeeded)
              {
                 listLabelPrintStart();
              }

              // Throw Event
              if (this.DefineVariables != null)
              {
                 this.DefineVariables(this.eventArgs);
              }

              // Throw Event
              if (this.DefineFields != null)
              {
                 this.DefineFields(this.eventArgs);
              }

              // Define first page
              this.listLabel.Core.LlPrint();

              // Throw Event
              if (this.GroupChange != null)
              {
                 this.GroupChange(this.eventArgs);
              }

              // Throw Event
              if (this.GroupChangeCondition != null)
              {
                 this.GroupChangeCondition(this.eventArgs);
              }

              // printLines prints only while eventArgs.GroupChangeCondition is true, so the
              // GroupChangeCondition handlers just above decide whether even the first row of the
              // group is printed.
              printLines();

              // Finish printing the groups fields
              while (this.listLabel.Core.LlPrintFieldsEnd() == LlConst.LL_WRN_REPEAT_DATA)
                 ;

              this.listLabel.Core.LlPrintResetProjectState();

              // In Send mode each group becomes its own document: the job is ended here before
              // sendMail converts its preview file, mails it and deletes the PDF.
              if (this.printMode == PrintMode.Send)
              {
                 this.listLabel.Core.LlPrintEnd();
                 sendMail();
              }

              // Throw Event
              if (this.GroupChangeDone != null)
              {
                 this.GroupChangeDone(this.eventArgs);
              }

              // Throw Event
              if (this.AskForRowCount != null)
              {
                 this.AskForRowCount(this.eventArgs);
              }

              // Tells the next group in this pass, or the next startPrint, that a job has to be
              // reopened.
              this.listLabelPrintStartNeeded = true;
           }
        }

        // Reached once every row has been scanned; endPrint re-raises Initialize and
        // AskForRowCount so handlers can prepare the next project or stop the run.
        endPrint();
      }

      /// <summary>
      /// Run all lines of the current group
      /// </summary>
      private void printLines()
      {
         // Prints rows while handlers report the group continues; rows of another project are
         // skipped without ending the group. After each printed row Line advances and RowCount and
         // GroupChangeCondition are refreshed, so a handler clearing the condition ends the group
         // at the next check.
         while (this.eventArgs.Line < this.eventArgs.RowCount &&
                this.eventArgs.GroupChangeCondition)
         {
            // Throw Event
            if (this.AskForProjectName != null)
            {
               this.AskForProjectName(this.eventArgs);
            }

            if (this.currentProjectName != this.eventArgs.ProjectName)
            {
               this.eventArgs.Line++;
            }
            else
            {
               // Throw Event
               if (this.LineChange != null)
               {
                  this.LineChange(this.eventArgs);
               }

               // Throw Event
               if (this.DefineVariables != null)
               {
                  this.DefineVariables(this.eventArgs);
               }

               // Throw Event
               if (this.DefineFields != null)
               {
                  this.DefineFields(this.eventArgs);
               }

               // Repeat the line on a new page while it does not fit
               while (this.listLabel.Core.LlPrintFields() == LlConst.LL_WRN_REPEAT_DATA)
               {
                   this.listLabel.Core.LlPrint();
               }

               // Throw Event
               if (this.LineChangeDone != null)
               {
                  this.LineChangeDone(this.eventArgs);
               }

               this.eventArgs.Line++;

               // Throw Event
               if (this.AskForRowCount != null)
               {
                  this.AskForRowCount(this.eventArgs);
               }

               // Throw Event
               if (this.GroupChangeCondition != null)
               {
                  this.GroupChangeCondition(this.eventArgs);
               }
            }
         }
      }

      private void endPrint()
      {
         // Send-mode jobs were already ended per group in printGroup, so the job is ended here
         // only in the other modes.
         if (this.printMode != PrintMode.Send)
         {
            listLabel.Core.LlPrintEnd();
         }

         // Throw Event
         if (this.PrintDone != null)
         {
            this.PrintDone(this.eventArgs);
         }

         // Throw Event
         if (this.Initialize != null)
         {
            this.Initialize(this.eventArgs);
         }

         // Throw Event
         if (this.AskForRowCount != null)
         {
            this.AskForRowCount(this.eventArgs);
         }
      }

      private void sendMail()
      {
         // Exceptions from the export or from SendMail handlers are written to the console and
         // swallowed, so one failed mail does not stop the remaining groups.
         try
         {
            createPdfFile();

            // Throw Event
            if (this.SendMail != null)
            {
               this.SendMail(this.eventArgs);
            }
         }
         catch (Exception exception)
         {
            Console.WriteLine(exception.Message);
         }
         finally
         {
             // The PDF is deleted once the handlers return, so SendMail handlers must finish with
             // it synchronously; if no handler set the path, the delete fails and only a console
             // message results.
             deleteCurrentPdfFilePath(this.eventArgs.CurrentPdfFilePath);
         }
      }

      private void createPdfFile()
      {
         // Throw Event
         if (this.AskForCurrentPdfFilePath != null)
         {
            // Handlers are expected to set CurrentPdfFilePath here, since it becomes the
            // destination of the conversion.
            this.AskForCurrentPdfFilePath(this.eventArgs);
         }

         try
         {
            // Must match the folder and file name set in enableListLabelPreviewFileExport;
            // ListLabelPdfExport deletes this source file after converting it.
            string sourceFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), exportFilename);

            this.pdfExportImplementation.ExportToPdf(sourceFile, eventArgs.CurrentPdfFilePath);
         }
         catch (Exception exception)
         {
            Console.WriteLine(exception.Message);
            // Rethrown so that sendMail skips the SendMail event when no PDF was produced.
            throw;
         }
      }

      private void deleteCurrentPdfFilePath(string currentPdfFilePath)
      {
         try
         {
            File.Delete(currentPdfFilePath);
         }
         catch (Exception exception)
         {
            Console.WriteLine(exception.Message);
         }
      }

      //Implement IDisposable
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      private void Dispose(bool disposing)
      {
         // The disposed flag turns repeated Dispose calls into no-ops.
         if (!disposed)
         {
            if (disposing)
            {
               // Release managed resources.
               listLabel.Dispose();
            }

            // Release unmanaged resources. If disposing is false, only the following code is executed.
            listLabel = null;

            disposed = true;
         }
      }
   }
}
