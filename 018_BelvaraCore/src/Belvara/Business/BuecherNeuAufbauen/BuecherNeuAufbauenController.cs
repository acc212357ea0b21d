using Belvara.Components.Configuration.Mandate;
using Belvara.DAL.DbAccess;
using System;
using System.Collections.Generic;

namespace Belvara.Business.BuecherNeuAufbauen
{
    public class BuecherNeuAufbauenEventArgs : EventArgs
    {
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Rebuilds the personal accounts of both subledgers in one transaction: for each account its
    /// counts, totals and balances are recounted from its bookings and open items, its address,
    /// contact and standard bank connection are repaired, and changed accounts are written.
    /// Problems are reported through ReportError and kept in Fehler.
    /// </summary>
    public class BuecherNeuAufbauenController
    {
        private readonly MandateConfiguration mandateConfiguration;
        private PersonenkontoUpdater updater;

        public BuecherNeuAufbauenController(MandateConfiguration mandateConfiguration)
        {
            this.mandateConfiguration = mandateConfiguration;
            Fehler = new List<string>();
        }

        public event EventHandler<BuecherNeuAufbauenEventArgs> ReportError;

        public List<string> Fehler { get; private set; }

        /// <summary>Returns the number of repaired accounts.</summary>
        public int PersonenkontenNeuAufbauen()
        {
            using (var dbAccess = DbAccessFactory.CreateDbAccess(mandateConfiguration))
            {
                dbAccess.BeginTransaction();
                var model = new BuecherNeuAufbauenModel(dbAccess);
                updater = new PersonenkontoUpdater(this, model) { IsRunning = true };
                foreach (var istKreditor in new[] { false, true })
                {
                    updater.ProtokollierePersonenkontenMitGleichemKurzname(istKreditor);
                    foreach (var personenkonto in model.ReadPKs(istKreditor))
                    {
                        bool geaendert = updater.SyncPersonenKonto(personenkonto, istKreditor);
                        geaendert |= updater.SyncPersonenKontoAdress(personenkonto, istKreditor);
                        geaendert |= updater.KorrigiereInkonsistenteKontaktInfo(personenkonto, istKreditor);
                        if (!model.HasStandardBankverbindung(istKreditor, personenkonto.PkID))
                        {
                            updater.KorrigiereInkonsistenteStandardBankverbindung(personenkonto, istKreditor);
                        }
                        personenkonto.IsDirty = geaendert;
                        updater.UpdatePersonenkonto(personenkonto, istKreditor);
                    }
                }
                if (!updater.IsRunning)
                {
                    dbAccess.RollbackTransaction();
                    return 0;
                }
                dbAccess.CommitTransaction();
                return updater.FixedRowsCounter;
            }
        }

        /// <summary>Stops a running rebuild; nothing of it is written.</summary>
        public void Abbrechen()
        {
            if (updater != null)
            {
                updater.IsRunning = false;
            }
        }

        internal void RaisEventReportError(string errorMessage)
        {
            RaisEventReportError(new BuecherNeuAufbauenEventArgs { ErrorMessage = errorMessage });
        }

        internal void RaisEventReportError(BuecherNeuAufbauenEventArgs eventArgs)
        {
            Fehler.Add(eventArgs.ErrorMessage);
            ReportError?.Invoke(this, eventArgs);
        }
    }
}
