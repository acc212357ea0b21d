/*
 * Loads the data for the booking-list and journal reports into the report's DataStore.
 * CollectBaseData must run first, because it builds the ReportData with settings and options and
 * creates the booking finder that the later steps use. CollectBuchungen and CollectBuchungenArchiv
 * then fetch, sort, filter and cut a range of bookings into ReportData.Records.
 * CollectFremdwaehrungkuerzel works on those records, so it has to run after them.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Filter;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;

namespace Belvara.Addin.Reporting.Query.BuchungslisteGenerator.Classes
{
    public class DataCollector
    {

        #region Enum

        /// <summary>
        /// Picks the sort used in CollectBuchungenData: Journal sorts by journal line number, and
        /// Buchungsliste sorts by document number and then by position.
        /// </summary>
        public enum SortierenTyp
        {
            Journal,
            Buchungsliste
        }

        #endregion

        #region Fields

        private DbConnection dbConnection;
        private DbAccess dbAccess;
        private BuchungslisteReportBase dbReport;
        private DataStore dataStore;
        private Einstellungen einstellungen;
        private IBuchungFinder buchungFinder;
        #endregion

        #region Construction and Destruction

        /// <summary>
        /// The report's database access and data store are read here, so the report must create
        /// both first; a null DbAccess throws on this line.
        /// </summary>
        public DataCollector(BuchungslisteReportBase dbReport)
        {
            this.dbConnection = dbReport.DbAccess.DbConnection;
            this.dbAccess = dbReport.DbAccess;
            this.dbReport = dbReport;
            this.dataStore = dbReport.DataStore;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Returns true whenever it completes. The new ReportData replaces whatever the data store
        /// held before.
        /// </summary>
        public bool CollectBaseData()
        {
            bool result = true;

            ReportData reportData = new ReportData();

            this.einstellungen = DalObjectFactory.CreateEinstellungFinder(dbAccess).FindAll();

            reportData.Einstellungen = this.einstellungen;
            reportData.ReportOptions = this.dbReport.BuchungslisteReportOptions;

            this.dataStore.ReportData = reportData;
            buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess);

            return result;
        }


        public bool CollectBuchungen(SortierenTyp sortierenTyp)
        {
            ReportData reportData = dataStore.ReportData;
            return CollectBuchungenData(reportData, dbReport.Filter, sortierenTyp);
        }

        public bool CollectBuchungenArchiv()
        {
            ReportData reportData = dataStore.ReportData;
            return CollectBuchungenData(reportData, dbReport.Filter, SortierenTyp.Buchungsliste);
        }

        /// <summary>
        /// Expects Records to be filled, so one of the booking steps must run first. The map it
        /// builds goes from account ID to that account's foreign currency code.
        /// </summary>
        public bool CollectFremdwaehrungkuerzel()
        {
            bool result = true;

            List<Buchung> buchungen = dataStore.ReportData.Records;
            IKontoFinder kontoFinder = DalObjectFactory.CreateKontoFinder(dbAccess);

            dataStore.ReportData.Fremdwaehrungkuerzel = new Dictionary<string, string>();
            List<string> konten = buchungen.Select(buchung => buchung.KontoID).Distinct().ToList();
            // Counter-accounts can be missing, so null and empty IDs are dropped before the
            // lookup; account IDs are not filtered this way.
            List<string> gegenKonten = buchungen.Select(buchung => buchung.GegenKontoID).Distinct().Where(kontoId => !string.IsNullOrEmpty(kontoId)).ToList();

            kontoFinder.FindByKontoID(konten).ForEach(konto =>
            {
                String kuerzel;
                // An ID found both as an account and as a counter-account, or returned twice, is
                // added only once, and the first code seen is kept; Add would throw on a second
                // entry.
                if (!dataStore.ReportData.Fremdwaehrungkuerzel.TryGetValue(konto.KontoID, out kuerzel))
                {
                    dataStore.ReportData.Fremdwaehrungkuerzel.Add(konto.KontoID, konto.FremdwaehrungKuerzel);
                }
            });

            kontoFinder.FindByKontoID(gegenKonten).ForEach(konto =>
            {
                String kuerzel;
                if (!dataStore.ReportData.Fremdwaehrungkuerzel.TryGetValue(konto.KontoID, out kuerzel))
                {
                    dataStore.ReportData.Fremdwaehrungkuerzel.Add(konto.KontoID, konto.FremdwaehrungKuerzel);
                }
            });

            //Alle Buchungen, die Fremdwährung enthalten muss der Kurs gesetzt werden
            Dictionary<int, List<Buchung>> fremdwaehrungsBuchungen = buchungen.Where(buchung => buchung.IstFremdwaehrungsBuchung).GroupBy(buchung => buchung.BelegNummer).ToDictionary(item => item.Key, item => item.ToList());
            // An entry that is not a foreign-currency booking but has
            // IstFremdwaehrungsBuchungBruttoDa set takes the rate of the first foreign-currency
            // booking with the same BelegNummer. Example: document 17 holds a foreign entry at
            // 1.08, so its flagged plain entry gets KursFremdwaehrungVonVater 1.08. Entries whose
            // document has no foreign booking stay unchanged.
            buchungen.Where(buchung => !buchung.IstFremdwaehrungsBuchung && buchung.IstFremdwaehrungsBuchungBruttoDa).ToList().ForEach(buchung =>
            {
                List<Buchung> buchungenMitFremdwaehrung;
                if (!fremdwaehrungsBuchungen.TryGetValue(buchung.BelegNummer, out buchungenMitFremdwaehrung))
                {
                    return;
                }
                Buchung buchungMitKurs = buchungenMitFremdwaehrung[0];
                buchung.KursFremdwaehrungVonVater = buchungMitKurs.KursFremdwaehrung;
            });


            return result;

        }

        #endregion

        #region private Methods

        private bool CollectBuchungenData(ReportData reportData, IFilter buchungsFilter, SortierenTyp sortierenTyp)
        {
            bool result = true;
            // The column list is set on the shared finder before every query, so FindAll uses
            // these columns.
            buchungFinder.ColumnProvider = new DbColumnProvider(DbTableType.Buchung, DefineBuchungsResultSetFieldList());

            List<Buchung> buchungen = null;
            try
            {
                buchungen = buchungFinder.FindAll(buchungsFilter);
            }
            catch (OutOfMemoryException e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                buchungen = new List<Buchung>();
            }



            // List.Sort is not stable, so bookings with equal keys have no fixed order. An unknown
            // sort type treats all bookings as equal.
            buchungen.Sort((buchung1, buchung2) =>
            {
                switch (sortierenTyp)
                {
                    case SortierenTyp.Journal:
                        return buchung1.JournalzeilenNummer.CompareTo(buchung2.JournalzeilenNummer);
                    case SortierenTyp.Buchungsliste:
                        int nCompare = buchung1.BelegNummer.CompareTo(buchung2.BelegNummer);
                        return nCompare != 0 ? nCompare : buchung1.Position.CompareTo(buchung2.Position);
                    default:
                        return 0;
                }
            });

            // When UnsichtbareBuchungenUnterdruecken is off, every booking is kept. When it is on,
            // only bookings with TransitorischerBuchungsTyp None remain.
            List<Buchung> anzuzeigendeBuchungen = buchungen.Where(item => !reportData.ReportOptions.UnsichtbareBuchungenUnterdruecken || item.TransitorischerBuchungsTyp == TransitorischerBuchungsTyp.None).ToList();

            // VonJourNr is a zero-based start index. BisJourNr minus VonJourNr is the count,
            // capped by the entries left. Example: Von 2, Bis 10 and 6 entries give min(8, 4) = 4,
            // which covers indices 2 to 5.
            int index = reportData.ReportOptions.VonJourNr;

            // Zeilenanzahl wird auf die erste min(Anzahl der anzuzeigendenBuchungen, Differenz zwischen Von-Position und Bis)
            int anzahl = Math.Min(Math.Max(reportData.ReportOptions.BisJourNr - reportData.ReportOptions.VonJourNr, 0), anzuzeigendeBuchungen.Count - index);
            // Guards GetRange: a zero count, a negative start or a start past the end each give an
            // empty Records list instead of an exception.
            if ((anzahl < 1) || (index < 0) || (index >= anzuzeigendeBuchungen.Count()))
            {
                reportData.Records = new List<Buchung>();
                return result;
            }

            reportData.Records = anzuzeigendeBuchungen.GetRange(index, anzahl);

            return result;
        }

        private string[] DefineBuchungsResultSetFieldList()
        {
            return new string[] { "beleg", "index", "GFNum", "fixno", "date", "konto", "text", "gkonto", "amount", "fhaben", "fwamount", "bNoFwKonto", "kstidx", "taxidx", "stampdate", "invisible", "lastuserchanged" };
        }

        #endregion

    }
}
