using System;
using System.IO;
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.models;

namespace TransmitterExample
{
    /// <summary>
    /// Does the payroll program's part for the transmitter without its windows: hands in the
    /// plug-in named by the ElmPlugin setting, sends a yearly declaration to the distributor
    /// stand-in and polls its status.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // The ElmPlugin setting names this program's own assembly, beside it.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            PluginFactory.Plugin = PluginFactory.Create(args);
            var db = PluginFactory.Plugin.DatabaseAccess;

            var contact = new KontaktInfoModel { Name = "Muster", EMail = "lohn@example.ch", Phone = "044 000 00 00" };
            var sent = new SalaryDeclarationProcessor(new LohnmeldungenModel { Year = DateTime.Today.Year - 1 }).Senden(contact);
            if (sent == null) return 1;
            Console.WriteLine("Sent " + sent.ElmItem.XmlPath + ", job " + sent.JobStatus.JobKey);

            var processor = new SalaryDeclarationProcessor((BaseModel)null);
            var status = processor.GetStatus(sent.ElmItem, sent.JobStatus);
            foreach (var r in status.Institutions.ReceiverStates)
                Console.WriteLine("  " + r.Typ + " " + r.Companyname + ": " + r.Status);
            foreach (var d in db.GetElmDetails(sent.ElmItem.Id))
                Console.WriteLine("  stored " + d.InstitutionTyp + ", result can be fetched: " + d.CanRetrieveResult);
            Directory.Delete(db.DataExchange, true);
            return 0;
        }
    }
}
