/*
 * Describes a mail client that is set up through write-only properties and by adding receivers and
 * attachments, then sent by Send, which reports the outcome as a bool.
 */
namespace Addin.Reporting.ListLabelDotNet.Mail
{
    public interface IMailClient
    {
        string Sender  { set; }

        void AddReceiver(string receiver);

        string Subject { set; }
        
        string Message { set; }

        void AddAttachement(string filename);

        bool ShowDialog { set; }

        bool Send();
    }
}
