/*
 * Sends one mail with one attachment through the List & Label MailJob using the XMAPI provider.
 * The setters only store values, and AddReceiver and AddAttachement overwrite rather than
 * accumulate, so only the last receiver and file are used. Send runs the job on a separate
 * single-threaded-apartment thread, blocks until it finishes and returns false if MailJob.Send
 * threw.
 */
using System;
using System.Threading;

using combit.ListLabel25;

namespace Addin.Reporting.ListLabelDotNet.Mail
{
   public class ListLabelMailClientImpl : IMailClient
   {
      private const string provider = "XMAPI";

      private string sender;
      private string receiver;
      private string subject;
      private string message;
      private string attachement;
      private bool showDialog;

      public ListLabelMailClientImpl()
      {
      }

      public string Sender
      {
         set
         {
            this.sender = value;
         }
      }

      public void AddReceiver(string receiver)
      {
         this.receiver = receiver; 
      }

      public string Subject
      {
         set
         {
            this.subject = value;
         }
      }

      public string Message
      {
         set
         {
            this.message = value;
         }
      }

      public void AddAttachement(string filename)
      {
         this.attachement = filename;
      }

      public bool ShowDialog
      {
         set
         {
            this.showDialog = value;
         }
      }

      public bool Send()
      {
         bool retVal = true;

         // The delegate writes retVal on the worker thread; Join below makes sure that write is
         // complete before the value is returned.
         Thread t = new Thread(delegate()
            {
               MailJob mailJob = new MailJob();

               mailJob.AttachmentList.Add(this.attachement);

               mailJob.From =       this.sender;
               mailJob.To =         this.receiver;
               mailJob.Subject =    this.subject;
               mailJob.Body =       this.message;
               mailJob.Provider =   provider;
               mailJob.ShowDialog = this.showDialog;

               try
               {
                  mailJob.Send();
               }
               catch (Exception exception)
               {
                  retVal = false;
                  Console.WriteLine(exception.Message);
               }
               finally
               {
                  mailJob.Dispose();
               }
            }
         );

         // The apartment state has to be set before Start; setting it on a started thread throws.
         t.SetApartmentState(ApartmentState.STA);
         t.Start();
         t.Join();

         return retVal;
      }
   }
}
