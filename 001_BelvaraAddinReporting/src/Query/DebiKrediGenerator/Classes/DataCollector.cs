/*
 * Collects the data behind the debtor and creditor reports from the database into the report's
 * shared DataStore, which is indexed by ProcessDataTable. The booking pipeline depends on call
 * order: CollectBaseData stores the options and settings; CollectOPEntstehungsBuchungen must come
 * next, because the counter, cost-centre and tax loaders and CollectOP read its table; CollectOP
 * must precede CollectPK, which must precede CollectAdresse; CollectKonto needs all four booking
 * tables. The Collect_PK* and Collect_BetreibungsList methods each build one FlacheStruktur table
 * row by row from the accounts held in the personenkonto field, with FirstData and LastData flags
 * marking where each account's group starts and ends. Several methods return a fixed true; only
 * the booking loaders' results and caught exceptions can produce false.
 */
using DravaLio;
using log4net;
using Belvara.Addin.Reporting.ReportData;
using Belvara.Addin.Reporting.ReportData.Aggregate;
using Belvara.Business.Domain;
using Buchungen = Belvara.Addin.Reporting.ReportData.Buchungen;
using Adresse = Belvara.Addin.Reporting.ReportData.Adresse;
using Belvara.Business.ExternalAddress;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Filter;
using Belvara.Components.UI;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ProcessDataTable = Belvara.Addin.Reporting.ReportData.ProcessDataCodeInterpreter.ProcessDataTable;
using Konto = Belvara.Business.Domain.Konto;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes
{
    /// <summary>
    /// Holds no state of its own beyond references to the report, its store and the settings, so
    /// every result is handed back through the DataStore entries.
    /// </summary>
    public class DataCollector
    {
        /// <summary>
        /// Taken from the report and used for every finder and loader call, so all queries run
        /// against the report's connection.
        /// </summary>
        DbAccess dbAccess;
        /// <summary>
        /// Supplies the report filter and the DebiKrediReportOptions that pick the subledger type,
        /// sorting and reduction.
        /// </summary>
        DebiKrediReportBase dbReport;
        /// <summary>
        /// Hier alle relevanten Daten sammeln
        /// </summary>
        DataStore dataStore;
        /// <summary>
        /// Loaded by CollectBaseData; the address lookups read the copy in dataStore.Einstellungen,
        /// so CollectBaseData has to run before any method that calls getAdresse.
        /// </summary>
        Einstellungen einstellungen;
        private const int cMaxTextLength = 35;
        /// <summary>
        /// Built once in the constructor; Collect_PKAdressList, Collect_PKStammList,
        /// GetPkListJoinedMitBuchungen and Collect_BetreibungsList all read their accounts from it,
        /// and Collect_PKAuszugList puts it into the store.
        /// </summary>
        PersonenKonten personenkonto;

        /// <summary>
        /// Only copies references, so anything written to the store here is the same store the
        /// report reads.
        /// </summary>
        public DataCollector(DebiKrediReportBase dbReport)
        {
            this.dbAccess = dbReport.DbAccess;
            this.dbReport = dbReport;
            this.dataStore = dbReport.DataStore;
            // The account list is configured with the report's subledger type and the column list
            // from DefinePKsResultSetFieldList.
            this.personenkonto = new PersonenKonten(this.dbAccess, DefinePKsResultSetFieldList(), this.dbReport.DebiKrediReportOptions.NebenbuchTyp);
        }

        /// <summary>
        /// Alle relevanten Daten sammeln
        /// Buchungen
        /// OPs
        /// Stammdaten
        /// Bankenverbindungen
        /// usw
        /// </summary>
        public bool CollectBaseData()
        {
            // No step here can fail, so the method always returns true.
            var result = true;
            // Later steps and the report read the options from the store rather than from
            // dbReport.
            this.dataStore.ReportOptions = dbReport.DebiKrediReportOptions;
            // FindAll loads all settings in one call; the address finders are later created with
            // this object.
            this.einstellungen = this.dbAccess.CreateEinstellungFinder().FindAll();
            this.dataStore.Einstellungen = this.einstellungen;

            return result;
        }

        /// <summary>
        /// Loads the bookings that create open items for the filtered period, optionally drops
        /// bookings of one-time and inactive accounts, then sets the sort order; it returns false
        /// when loading or reducing throws.
        /// </summary>
        public bool CollectOPEntstehungsBuchungen(bool isFakturaJournal)
        {
            // Im Filter muss ein Datum von bis angegeben werden
            var result = true;
            // The report filter is extended with the booking period, optional business-case
            // number, the has-OP flag and the subledger flag before any query runs.
            var BetreibungsMahnFilter = BuildBuchungsFilter(dbReport.Filter, dbReport.DebiKrediReportOptions);
            try
            {

                // A Faktura journal asks for OP bookings; otherwise payment bookings are loaded.
                var OpBuchungTyp = isFakturaJournal ? OPBuchungTyp.OPBuchung : OPBuchungTyp.Zahlung;
                var fieldList = DefineBuchungsResultSetFieldList();
                // Stored under OPEntstehungsBuchungen; every later Collect method casts this entry
                // to Buchungen.
                this.dataStore[ProcessDataTable.OPEntstehungsBuchungen] = new Buchungen(dbAccess, BetreibungsMahnFilter, fieldList, ProcessDataTable.OPEntstehungsBuchungen, OpBuchungTyp);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the caller learns of the failure
                // through the false result.
                result = false;
                var message = String.Format("Load Buchungen interupt with Error:{0}", ex.Message);
                DravaLio.DravaLio.GetLogger(typeof(DataCollector)).Error(message);
            }
            // With this option only bookings of accounts that are neither one-time nor inactive
            // are kept.
            if (dbReport.DebiKrediReportOptions.OhneEinmalkundenOderInaktive)
            {
                try
                {
                    // The three keys are passed unchanged to PersonenKonten together with the
                    // loaded bookings.
                    var warnings = new[] { "m_PkKey", "single", "notActive" };
                    var warningAddresses = new PersonenKonten(dbAccess, dbReport.DebiKrediReportOptions.NebenbuchTyp, (Buchungen)this.dataStore[ProcessDataTable.OPEntstehungsBuchungen], warnings);
                    // Builds the list of PkIDs to keep; ReduceByPkID receives the allowed IDs, not
                    // the removed ones.
                    var pKontoIdList =
                        warningAddresses.Records.Where(pKonto => !pKonto.IstEinmalPersonenkonto
                                                                 && !pKonto.IstInaktiv)
                                                                .Select(pKonto => pKonto.PkID)
                                                                .ToList();
                    ((Buchungen)this.dataStore[ProcessDataTable.OPEntstehungsBuchungen]).ReduceByPkID(pKontoIdList);
                }
                catch (Exception ex)
                {
                    // A failed reduction is logged and reported as false, and the sort step below
                    // still runs.
                    result = false;
                    var message = String.Format("Reducing Buchungen interupt with Error:{0}", ex.Message);
                    DravaLio.DravaLio.GetLogger(typeof(DataCollector)).Error(message);
                }
            }

            // Booking date wins over every other order; a Faktura journal otherwise groups by OP,
            // then date, document and index; all other cases sort by document and index.
            if (dbReport.DebiKrediReportOptions.SortByBuchungsDatum)
                this.dataStore[ProcessDataTable.OPEntstehungsBuchungen].SetSortingBy("date");
            else if (isFakturaJournal)
                this.dataStore[ProcessDataTable.OPEntstehungsBuchungen].SetSortingBy("opid,date,beleg,index");
            else
                this.dataStore[ProcessDataTable.OPEntstehungsBuchungen].SetSortingBy("beleg,index");


            return result;
        }

        /// <summary>
        /// Loads the counter bookings for the documents of the OP-creating bookings and sorts them
        /// by the same rule, so both tables are read in matching order.
        /// </summary>
        public bool CollectOPGegenBuchungen(bool isFakturaJournal)
        {
            var opGegenBuchungen = new Buchungen(ProcessDataTable.OPGegenBuchungen);
            // Distinct keeps each document number once, e.g. positions on documents 10, 10 and 11
            // give the list [10, 11].
            var belegNummern = ((Buchungen)this.dataStore[ProcessDataTable.OPEntstehungsBuchungen]).Records.Select(x => x.BelegNummer).Distinct().ToList();
            // The loader's result becomes this method's result; the table is stored even when it
            // is false.
            var result = opGegenBuchungen.LoadOPGegenBuchungen(dbAccess, dbReport.DebiKrediReportOptions.NebenbuchTyp, belegNummern, isFakturaJournal, DefineBuchungsResultSetFieldList());
            this.dataStore[ProcessDataTable.OPGegenBuchungen] = opGegenBuchungen;

            // Same choice as for the creating bookings: booking date first, then the Faktura
            // journal order, else document and index.
            if (dbReport.DebiKrediReportOptions.SortByBuchungsDatum)
                this.dataStore[ProcessDataTable.OPGegenBuchungen].SetSortingBy("date");
            else if (isFakturaJournal)
                this.dataStore[ProcessDataTable.OPGegenBuchungen].SetSortingBy("opid,date,beleg,index");
            else
                this.dataStore[ProcessDataTable.OPGegenBuchungen].SetSortingBy("beleg,index");

            return result;
        }

        /// <summary>
        /// Loads the cost-centre bookings for the documents of the OP-creating bookings and stores
        /// them; the result comes from the loader.
        /// </summary>
        public bool CollectKostenstelleBuchungen()
        {
            var kostenstelleBuchungen = new Buchungen(ProcessDataTable.KostenstelleBuchungen);
            // Unlike the counter bookings, the document numbers are not de-duplicated, so a
            // document with three positions appears three times.
            var belegNummern = ((Buchungen)this.dataStore[ProcessDataTable.OPEntstehungsBuchungen]).Records.Select(x => x.BelegNummer).ToList();
            var result = kostenstelleBuchungen.LoadKostenstelleBuchungen(dbAccess, dbReport.DebiKrediReportOptions.NebenbuchTyp, belegNummern, DefineBuchungsResultSetFieldList());
            this.dataStore[ProcessDataTable.KostenstelleBuchungen] = kostenstelleBuchungen;

            return result;
        }

        /// <summary>
        /// Loads the tax bookings for the documents of the OP-creating bookings and stores them;
        /// the result comes from the loader.
        /// </summary>
        public bool CollectSteuerBuchungen()
        {
            var steuerBuchungen = new Buchungen(ProcessDataTable.SteuerBuchungen);
            // Document numbers are taken one per booking, without Distinct.
            var belegNummern = ((Buchungen)this.dataStore[ProcessDataTable.OPEntstehungsBuchungen]).Records.Select(x => x.BelegNummer).ToList();
            var result = steuerBuchungen.LoadSteuerBuchungen(dbAccess, dbReport.DebiKrediReportOptions.NebenbuchTyp, belegNummern, DefineBuchungsResultSetFieldList());
            this.dataStore[ProcessDataTable.SteuerBuchungen] = steuerBuchungen;

            return result;
        }

        /// <summary>
        /// Creates the open-item table from the OP-creating bookings; it always returns true, so a
        /// failing load surfaces only as an exception.
        /// </summary>
        public bool CollectOP()
        {
            bool result = true;            
            var fieldList = DefineOPsResultSetFieldList();
            // The cast requires CollectOPEntstehungsBuchungen to have stored a Buchungen entry
            // first.
            this.dataStore[ProcessDataTable.OffenerPosten] = new ReportData.OffenerPosten(this.dbAccess, this.dbReport.DebiKrediReportOptions.NebenbuchTyp, (Buchungen)this.dataStore[ProcessDataTable.OPEntstehungsBuchungen], fieldList);
            return result;
        }

        /// <summary>
        /// Creates the account table from the stored open items, so CollectOP must have run; it
        /// always returns true.
        /// </summary>
        public bool CollectPK()
        {
            bool result = true;
            var fieldList = DefinePKsResultSetFieldList();
            this.dataStore[ProcessDataTable.PersonenKonten] = new PersonenKonten(dbAccess, dbReport.DebiKrediReportOptions.NebenbuchTyp, (ReportData.OffenerPosten)this.dataStore[ProcessDataTable.OffenerPosten], fieldList);
            return result;
        }

        /// <summary>
        /// Creates the address table from the stored settings and accounts, so CollectBaseData and
        /// CollectPK must have run; it always returns true.
        /// </summary>
        public bool CollectAdresse()
        {
            bool result = true;
            var fieldList = DefineAdresseResultSetFieldList();
            this.dataStore[ProcessDataTable.Adresse] = new Adresse(dbAccess, this.dataStore.Einstellungen, (PersonenKonten)this.dataStore[ProcessDataTable.PersonenKonten], fieldList);
            return result;
        }

        /// <summary>
        /// Loads the ledger accounts referenced by all four booking tables and always returns true.
        /// </summary>
        public bool CollectKonto()
        {
            bool result = true;
            var fieldList = DefineKontoResultSetFieldList();

            // Concat only chains the four sequences; the records are enumerated when the Konto
            // constructor reads them, and each of the four tables must already be stored for the
            // casts to succeed.
            var allBuchungen = ((Buchungen)this.dataStore[ProcessDataTable.OPEntstehungsBuchungen]).Records;
            allBuchungen = allBuchungen.Concat(((Buchungen)this.dataStore[ProcessDataTable.OPGegenBuchungen]).Records);
            allBuchungen = allBuchungen.Concat(((Buchungen)this.dataStore[ProcessDataTable.KostenstelleBuchungen]).Records);
            allBuchungen = allBuchungen.Concat(((Buchungen)this.dataStore[ProcessDataTable.SteuerBuchungen]).Records);

            this.dataStore[ProcessDataTable.Konto] = new ReportData.Konto(dbAccess, allBuchungen, fieldList);
            return result;
        }

        /// <summary>
        /// Builds a row Id as name, place and index joined by underscores, e.g. ("A", "B", 3) gives
        /// "A_B_3".
        /// </summary>
        private static string GetOrderKey(string Bezeichnung, string Ort, int Index)
        {
            return string.Format("{0}_{1}_{2}", Bezeichnung, Ort, Index);
        }

        //Report Generator Liste der Personenkonten mit Stammdaten, Auszug und Saldoliste

        public bool Collect_PKSaldoList(ReportOptions reportOptions)
        {

            // The balance table is created even when there are no rows, and it is stored at the
            // end in any case.
            PkSaldo pKData = new PkSaldo(ProcessDataCodeInterpreter.ProcessDataTable.FlacheStruktur, reportOptions, this.dataStore);
            List<PkAuszugAggregat> PersonenKontoList = GetPkListJoinedMitBuchungen(reportOptions);
            if (PersonenKontoList.Count > 0)
            {
                // First rows hold the opening balance including bookings dated before the period,
                // as accumulated in GetPkListJoinedMitBuchungen.
                List<PkAuszugAggregat> vortragjoinAppendList = PersonenKontoList.Where(x => x.FirstData).ToList();
                // An account without bookings has a single row that is both first and last, so it
                // takes its opening balance from itself.
                foreach (var item in PersonenKontoList.Where(x => x.LastData))
                {
                    // FirstOrDefault picks the first header row with the same PkID; without one
                    // the last row keeps its own values.
                    PkAuszugAggregat entry = vortragjoinAppendList.Where(y => y.PkID == item.PkID).FirstOrDefault();
                    if (entry != null)
                    {
                        item.Vortrag = entry.Vortrag;
                        item.VortragFW = entry.VortragFW;
                    }
                    pKData.Add(item);
                }

                // The per-account flags are cleared and only the first and last record of the
                // whole list are flagged, so the balance list forms a single group.
                if (pKData.Records.Count() > 0)
                {
                    pKData.Records.ToList().ForEach(x => { x.FirstData = false; x.LastData = false; });
                    pKData.Records.ToList()[0].FirstData = true;
                    pKData.Records.ToList()[pKData.Records.Count() - 1].LastData = true;
                }
            }
            this.dataStore[ProcessDataCodeInterpreter.ProcessDataTable.FlacheStruktur] = pKData;
            return true;
        }

        /// <summary>
        /// Fills the statement table with all header, detail and closing rows from
        /// GetPkListJoinedMitBuchungen and always returns true.
        /// </summary>
        public bool Collect_PKAuszugList(ReportOptions reportOptions)
        {
            PkAuszug PersonenKonto = new PkAuszug(ProcessDataCodeInterpreter.ProcessDataTable.FlacheStruktur, reportOptions, this.dataStore);
            foreach (var item in GetPkListJoinedMitBuchungen(reportOptions))
            {
                PersonenKonto.Add(item);

            }
            this.dataStore[ProcessDataCodeInterpreter.ProcessDataTable.FlacheStruktur] = PersonenKonto;
            // Replaces any account table that CollectPK stored with the account list built in the
            // constructor.
            this.dataStore[ProcessDataCodeInterpreter.ProcessDataTable.PersonenKonten] = this.personenkonto;
            return true;
        }

        /// <summary>
        /// Builds the address list: one row per account that passes the chosen suppression option
        /// and has an address on record.
        /// </summary>
        public bool Collect_PKAdressList(ReportOptions reportOptions)
        {
            // Switches the UI into the busy state before the account loop starts.
            BusyStateHelper.SetBusyState();

            // ToList runs the account query once, so the loop below works on a fixed list.
            var pKonten = this.personenkonto.GetPersonenKonten(reportOptions).ToList();

            var PersonenKonto = new PkAdress(ProcessDataCodeInterpreter.ProcessDataTable.FlacheStruktur, reportOptions, this.dataStore);
            var buchungen = new Buchungen(dbAccess);

            foreach (Personenkonto p in pKonten)
            {
                bool filterFelder = false;

                PkAdressAggregat aggregat_pk = new PkAdressAggregat();
                aggregat_pk.PkID = p.PkID;
                aggregat_pk.PkName = p.Bezeichnung;
                aggregat_pk.Kurzname = p.Kurzname;
                // The carried-forward balance is copied in both home and foreign currency.
                aggregat_pk.SaldoVortrag = p.SaldoVortragLeitwaehrung;
                aggregat_pk.SaldoVortragFW = p.SaldoVortragFremdwaehrung;
                // A missing ledger account gives an empty text instead of a null.
                aggregat_pk.FibuKto = p.FibuKonto == null ? "" : p.FibuKonto.BezeichnungZeile1;
                // Without an internal bank the credit limit is reported as 0.
                aggregat_pk.Kreditlimite = p.InterneBank == null ? 0 : p.InterneBank.Kreditlimite;
                aggregat_pk.BankIntern = p.InterneBankID.ToString();
                aggregat_pk.Code = p.Code;
                aggregat_pk.EgIdent = p.UmsatzsteuerIdentifikation;
                aggregat_pk.LetzteBereinigung = p.TimestampDatumZeitUTC;

                // The options are tested in this order and the first set one decides; if none is
                // set the account is left out.
                if (reportOptions.PK_Filter_Nichts_Unterdruecken)
                {
                    filterFelder = true;
                }
                else if (reportOptions.PK_Filter_Leere_Unterdruecken)
                {
                    filterFelder = !PersonenKonten.UnterdrueckenWegenLeerenBuchungen(p);
                }
                else if (reportOptions.PK_Filter_MitNullsaldo_Unterdruecken)
                {
                    filterFelder = !PersonenKonten.UnterdrueckenWegenNullSaldo(p);
                }
                if (filterFelder)
                {
                    // One finder query per account; accounts without an address get no row even
                    // when they pass the filter.
                    var adresse = getAdresse(p.AdresseID);
                    if (adresse != null)
                    {
                        aggregat_pk.Ort = Adresse.GetAdress(Adresse.Adressart.Ort, adresse);
                        aggregat_pk.Namenzusatz = Adresse.GetAdress(Adresse.Adressart.Namenzusatz, adresse);
                        aggregat_pk.Strasse = Adresse.GetAdress(Adresse.Adressart.Strasse, adresse);
                        aggregat_pk.TelefonGeschaeft = p.TelefonKontaktperson;
                        aggregat_pk.Fax = adresse.Fax;
                        aggregat_pk.Kontaktperson = p.Kontaktperson;
                        // The row is added only here, after all address parts are set.
                        PersonenKonto.Add(aggregat_pk);
                    }
                }
            }
            this.dataStore[ProcessDataCodeInterpreter.ProcessDataTable.FlacheStruktur] = PersonenKonto;
            return true;
        }

        /// <summary>
        /// Builds the master-data list with bank, OP statistics, turnover and address per account;
        /// the three suppression options are tested one after another, so when several are set the
        /// last one tested decides, e.g. with Leere and Nullsaldo both set the zero-balance test
        /// wins.
        /// </summary>
        public bool Collect_PKStammList(ReportOptions reportOptions)
        {
            BusyStateHelper.SetBusyState();

            var pKonten = this.personenkonto.GetPersonenKonten(reportOptions).ToList();

            var PersonenKonto = new PkStamm(ProcessDataCodeInterpreter.ProcessDataTable.FlacheStruktur, reportOptions, this.dataStore);
            var buchungen = new Buchungen(dbAccess);

            // Bank connections are loaded once for all accounts, and the default one is looked up
            // per account inside the loop.
            var pkbankverbindung = new ReportData.Bankverbindung(dbAccess, DefineBankverbindungResultSetFieldList(), dbReport.DebiKrediReportOptions.NebenbuchTyp);

            foreach (Personenkonto p in pKonten)
            {
                bool filterFelder = false;
                if (reportOptions.PK_Filter_Nichts_Unterdruecken)
                {
                    filterFelder = true;
                }
                if (reportOptions.PK_Filter_Leere_Unterdruecken)
                {
                    filterFelder = !PersonenKonten.UnterdrueckenWegenLeerenBuchungen(p);
                }
                if (reportOptions.PK_Filter_MitNullsaldo_Unterdruecken)
                {
                    filterFelder = !PersonenKonten.UnterdrueckenWegenNullSaldo(p);
                }

                // Lets pending window messages run between accounts, since each account triggers
                // several queries.
                Application.DoEvents();

                if (filterFelder)
                {
                    string currencyCode = "";
                    PkStammAggregat aggregat_pk = new PkStammAggregat();
                    // A new open-item reader and a query by PkID run for every account that passes
                    // the filter.
                    var opdata = new ReportData.OffenerPosten(dbAccess, DefineOPsResultSetFieldList(), dbReport.DebiKrediReportOptions.NebenbuchTyp);
                    var opDatenList = opdata.FindByPkID(p.PkID, dbReport.DebiKrediReportOptions.NebenbuchTyp).ToList();
                    // The currency code stays empty when no ledger account is found for KontoID.
                    var currency = GetKonto(p.KontoID);
                    if (currency != null)
                        currencyCode = currency.FremdwaehrungKuerzel;

                    // The payment type comes from the debtor or creditor bank type chosen by the
                    // subledger type in reportOptions, and it stays unset without a default bank
                    // connection.
                    var defaultBankdata = pkbankverbindung.GetStandardBankverbindung(p.PkID);
                    if (defaultBankdata != null)
                    {
                        aggregat_pk.IBAN = defaultBankdata.KontoNummerIBAN;
                        aggregat_pk.Bankverbindung = defaultBankdata.BankId;
                        if (reportOptions.NebenbuchTyp == NebenbuecherTyp.Debitoren)
                            aggregat_pk.Zahlungsart = (defaultBankdata as BankverbindungDebi).ZahlungsartTyp.ToString();
                        else
                            aggregat_pk.Zahlungsart = (defaultBankdata as BankverbindungKredi).ZahlungsartTyp.ToString();
                    }
                    // The average payment term is converted to decimal for the row.
                    aggregat_pk.DurchschnittZahlungsfristTagen = (decimal)opdata.GetZahlungsfristen(opDatenList, reportOptions.NebenbuchTyp);
                    aggregat_pk.DurchschnAnzahlMahnungen = opdata.GetMahnungenDurchschnitt(opDatenList);
                    // Only debtor accounts carry the no-reminders flag; for creditors it is set to
                    // true.
                    if (dbReport.DebiKrediReportOptions.NebenbuchTyp == NebenbuecherTyp.Debitoren)
                        aggregat_pk.KeineMahnungen = ((PersonenkontoDebi)p).IstKeineMahnungen;
                    else
                        aggregat_pk.KeineMahnungen = true;
                    aggregat_pk.Budget = p.BudgetierterUmsatz;
                    aggregat_pk.BankIDIntern = p.InterneBankID;
                    aggregat_pk.PkID = p.PkID;
                    aggregat_pk.AdressId = p.AdresseID;
                    aggregat_pk.BuchungenSoll_Anz = p.AnzahlSollBuchungen;
                    aggregat_pk.BuchungenHaben_Anz = p.AnzahlHabenBuchungen;
                    aggregat_pk.ZweiterZugriff = false;
                    aggregat_pk.Kreditlimite = p.InterneBank == null ? 0 : p.InterneBank.Kreditlimite;
                    aggregat_pk.AdressDruckEnthKontaktperson = true;
                    aggregat_pk.PkBezeichnung = p.Bezeichnung;
                    aggregat_pk.BuchungenSoll_BetragVorVorPeriode = p.UmsatzVorvorjahrLeitwaehrung;
                    aggregat_pk.BuchungenHaben_BetragVorPeriode = p.UmsatzVorjahrLeitwaehrung;
                    aggregat_pk.AktuellerBetrag_LaufendBetrag = p.UmsatzAktuellesJahrLeitwaehrung;
                    // The bank or postal account is taken from the first open item, or left empty
                    // when the account has none.
                    aggregat_pk.BankPostKonto = opDatenList.Count() > 0 ? opDatenList.FirstOrDefault().KontoNummerBankPost : "";
                    aggregat_pk.Code = p.Code;
                    // A null KontoID becomes an empty string.
                    aggregat_pk.FibuKonto = p.KontoID == null ? "" : p.KontoID;
                    aggregat_pk.Gegenkonto = p.GegenKonto == null ? "" : p.GegenKonto.KontoID;
                    aggregat_pk.AkontoKonto = p.AkontoKonto == null ? "" : p.AkontoKonto.KontoID;
                    aggregat_pk.KontaktPerson = p.Kontaktperson;
                    aggregat_pk.TelefonGeschaeft = p.TelefonKontaktperson;
                    aggregat_pk.UnsereKundennummer = p.UnsereKundennummer;
                    aggregat_pk.StandardZahlungsbedingung = p.ZahlungsbedingungID.ToString();
                    aggregat_pk.DatumBereinigung = p.TimestampDatumZeitUTC;
                    // For foreign-currency accounts the totals, net balance and carried-forward
                    // balance are filled with foreign-currency amounts, including the field named
                    // for the home currency.
                    if (p.IstFremdwaehrungsPK)
                    {
                        aggregat_pk.BuchungenSoll_BetragAktuell = p.TotalSollBuchungenFremdwaehrung;
                        aggregat_pk.BuchungenHaben_BetragAktuell = p.TotalHabenBuchungenFremdwaehrung;
                        aggregat_pk.NettoSaldoLeitwaehrung = p.NettoSaldoFremdwaehrung;
                        aggregat_pk.SaldoVortrag = p.SaldoVortragFremdwaehrung;
                    }
                    else
                    {
                        aggregat_pk.BuchungenSoll_BetragAktuell = p.TotalSollBuchungenLeitwaehrung;
                        aggregat_pk.BuchungenHaben_BetragAktuell = p.TotalHabenBuchungenLeitwaehrung;
                        aggregat_pk.NettoSaldoLeitwaehrung = p.NettoSaldoLeitwaehrung;
                        aggregat_pk.SaldoVortrag = p.SaldoVortragLeitwaehrung;
                    }
                    // The current amount is the sum of the open items' gross amounts in home
                    // currency, whatever the account's currency.
                    aggregat_pk.AktuellerBetrag_BetragAktuell = opDatenList.Sum(x => x.BruttoBetragLeitwaehrung);
                    aggregat_pk.EuIdent = p.UmsatzsteuerIdentifikation;
                    aggregat_pk.IstEinmalPersonenkonto = p.IstEinmalPersonenkonto;
                    aggregat_pk.Kurzname = p.Kurzname;
                    aggregat_pk.AktuellerBetrag_LaufendAnz = p.AnzahlOffenePosten;
                    aggregat_pk.Currency = currencyCode;
                    // The row is added before its address parts are assigned below.
                    PersonenKonto.Add(aggregat_pk);
                    var adresse = getAdresse(p.AdresseID);
                    if (adresse != null)
                    {
                        aggregat_pk.Namenzusatz = Adresse.GetAdress(Adresse.Adressart.Namenzusatz, adresse);
                        aggregat_pk.Strasse = Adresse.GetAdress(Adresse.Adressart.Strasse, adresse);
                        aggregat_pk.Ort = Adresse.GetAdress(Adresse.Adressart.Ort, adresse);
                    }
                }
            }
            this.dataStore[ProcessDataCodeInterpreter.ProcessDataTable.FlacheStruktur] = PersonenKonto;
            return true;
        }

        /// <summary>
        /// Builds the statement rows: for each account a header row carrying the opening balance,
        /// then one detail row per booking in the period with running balances. Bookings dated
        /// before ZeitraumVon are folded into the header's balance, and the first booking after
        /// ZeitraumBis closes the account's group and stops it.
        /// </summary>
        public List<PkAuszugAggregat> GetPkListJoinedMitBuchungen(ReportOptions reportOptions)
        {
            BusyStateHelper.SetBusyState();
            // ToList runs the account query once before sorting.
            var pKonten = this.personenkonto.GetPersonenKonten(reportOptions).ToList();

            int counter = 0;
            var personenKontoList = new List<PkAuszugAggregat>();
            var buchungen = new Buchungen(dbAccess);
            var opdaten = new ReportData.OffenerPosten(dbAccess);
            // SortId 0 orders accounts by PkID; any other value orders them by short name.
            var orderingPkKonten = reportOptions.SortId == 0 ? pKonten.OrderBy(x => x.PkID).ToList() : pKonten.OrderBy(x => x.Kurzname).ToList();

            foreach (Personenkonto p in orderingPkKonten)
            {
                PkAuszugAggregat aggregate = new PkAuszugAggregat();

                decimal fwBetrag;
                fwBetrag = 0;
                decimal betrag;
                betrag = 0;
                string currencyCode = "";
                 
                string ort = "";
                // The place is looked up per account and stays empty without an address.
                var adrs = getAdresse(p.AdresseID);
                if (adrs != null)
                    ort = adrs.Ort;
                var currency = GetKonto(p.KontoID);
                if (currency != null)
                    currencyCode = currency.FremdwaehrungKuerzel;
                Application.DoEvents();

                // One query per account for its bookings; the Kredi mode flag is passed to the
                // loader.
                var buchungenEinzelPK = buchungen.GetBuchungen(reportOptions, p.PkID, dbReport.DebiKrediReportOptions.IstKrediModus);
                var cnt = buchungenEinzelPK.Count();
                if (buchungenEinzelPK.Count() > 0)
                {
                    // The per-account totals and position counter start at 0 for every account
                    // that has bookings.
                    int counterPosition = 0;
                    decimal totalSollPK = 0;
                    decimal totalHabenPK = 0;
                    decimal totalSollFWPK = 0;
                    decimal totalHabenFWPK = 0;
                    decimal BetragLwPk = 0;
                    aggregate = new PkAuszugAggregat();
                    aggregate.Kurzname = p.Kurzname;
                    aggregate.HasChildren = true;
                    aggregate.PkID = p.PkID;
                    aggregate.NebenbuecherType = p.NebenbuecherTyp;
                    aggregate.PkBezeichnung = p.Bezeichnung;
                    aggregate.Ort = ort;
                    // The header row opens the account's group and takes position 0 in its Id.
                    aggregate.FirstData = true;
                    aggregate.Id = GetOrderKey(p.Bezeichnung, ort, counterPosition);
                    aggregate.Konto = p.KontoID;
                    aggregate.CurId = currencyCode;
                    aggregate.IstFremdwaehrung = p.IstFremdwaehrungsPK;
                    // The header starts with the stored carried-forward balances; VortragLW_OR_FW
                    // shows the foreign value for foreign-currency accounts, where BetragLwPk also
                    // starts from the home-currency balance.
                    aggregate.Vortrag = p.SaldoVortragLeitwaehrung;
                    aggregate.VortragFW = p.SaldoVortragFremdwaehrung;
                    aggregate.VortragLW_OR_FW = aggregate.Vortrag;
                    if (p.IstFremdwaehrungsPK)
                    {
                        aggregate.VortragLW_OR_FW = aggregate.VortragFW;
                        BetragLwPk = aggregate.Vortrag;
                    }
                    // The header's date is the earliest booking date of the account.
                    aggregate.buchungdate = buchungenEinzelPK.Min(bd => bd.BuchungsDatum);
                    personenKontoList.Add(aggregate);
                    fwBetrag = aggregate.VortragFW;
                    betrag = aggregate.Vortrag; 
                    // Sorting by date first makes every booking before the period come before the
                    // period's bookings, so all of them reach the header's opening balance.
                    var sortierteBuchungen = buchungenEinzelPK.OrderBy(x => x.BuchungsDatum).ThenBy(x=>x.BelegNummer).ThenBy(x=>x.OpID).ThenBy(x=>x.Position).ToArray();
                    foreach (Buchung item in sortierteBuchungen) 
                    {

                        // Creditors add credit and subtract debit; debtors do the reverse, e.g. a
                        // debtor with opening balance 100 and an earlier credit of 30 ends with
                        // 70.
                        if (item.BuchungsDatum < reportOptions.ZeitraumVon)
                        {
                            if (p.NebenbuecherTyp == NebenbuecherTyp.Kreditoren)
                            {
                                aggregate.Vortrag += (item.IstHabenBuchung ? (item.BruttoBetragLeitwaehrung) : (-item.BruttoBetragLeitwaehrung));
                                aggregate.VortragFW += (item.IstHabenBuchung ? (item.BruttoBetragFremdwaehrung) : (-item.BruttoBetragFremdwaehrung));
                            }
                            else
                            {
                                aggregate.Vortrag += (item.IstHabenBuchung ? (-item.BruttoBetragLeitwaehrung) : (item.BruttoBetragLeitwaehrung));
                                aggregate.VortragFW += (item.IstHabenBuchung ? (-item.BruttoBetragFremdwaehrung) : (item.BruttoBetragFremdwaehrung));
                            }
                            // The displayed opening balance is refreshed after every earlier
                            // booking, in foreign currency for foreign-currency accounts.
                            aggregate.VortragLW_OR_FW = aggregate.Vortrag;
                            if (p.IstFremdwaehrungsPK)
                            {
                                aggregate.VortragLW_OR_FW = aggregate.VortragFW;
                                BetragLwPk = aggregate.Vortrag;
                            }

                            // The running balances continue from the updated opening balance.
                            fwBetrag = aggregate.VortragFW;
                            betrag = aggregate.Vortrag;
                        }
                        else if (item.BuchungsDatum > reportOptions.ZeitraumBis)
                        {
                            // Because bookings are sorted by date, the first one after the period
                            // ends the group: the last added row is flagged last, gets the totals,
                            // and the rest are skipped.
                            var aggregateNew = personenKontoList.Last();
                            aggregateNew.LastData = true;
                            aggregateNew.HabenTotalPK = totalHabenPK;
                            aggregateNew.SollFWTotalPK = totalSollFWPK;
                            aggregateNew.SollTotalPK = totalSollPK;
                            aggregateNew.HabenFWTotalPK = totalHabenFWPK;
                            aggregateNew.BetragLWSummiert = BetragLwPk;
                            // Both the last added row and the current row refer to the same most
                            // recent row, which receives the running balance.
                            aggregate.Saldo = betrag;
                            aggregate.SaldoFW = fwBetrag;
                            break;
                        }
                        else
                        {
                            //hier mit 1 soll der auszug mit allen positionsdaten erzeugt werden
                            //ist er 0 wird nur der vortrag und der Saldo
                            int writeData = 1;
                            // Each booking in the period becomes its own detail row.
                            counter += 1;
                            aggregate = new PkAuszugAggregat();
                            // counterPosition is still 0 for the first detail row, so it gets the
                            // same Id as the header.
                            aggregate.Id = GetOrderKey(p.Bezeichnung, ort, counterPosition);
                            aggregate.NebenbuecherType = p.NebenbuecherTyp;
                            aggregate.buchungdate = item.BuchungsDatum;
                            aggregate.BelegNummer = item.BelegNummer;
                            aggregate.Position = item.Position;
                            aggregate.IstFremdwaehrung = p.IstFremdwaehrungsPK;
                            aggregate.OpId = item.OpID;
                            aggregate.HasChildren = true;
                            if (writeData != 0)
                            {
                                // Texts longer than cMaxTextLength are cut, e.g. 50 characters
                                // become 35 plus " ...".
                                if (!string.IsNullOrEmpty(item.BuchungsTextZeile1) && item.BuchungsTextZeile1.Length > cMaxTextLength)
                                {
                                    aggregate.BuchungsTextZeile1 = string.Format("{0} ...", item.BuchungsTextZeile1.Substring(0, cMaxTextLength));
                                }
                                else
                                {
                                    aggregate.BuchungsTextZeile1 = item.BuchungsTextZeile1;
                                }
                                aggregate.BuchungsTextZeile2 = item.BuchungsTextZeile2;
                                aggregate.PkID = item.PkID;
                                aggregate.Ort = ort;
                                aggregate.Konto = p.KontoID;
                                aggregate.GKonto = item.GegenKontoID;
                                aggregate.PkBezeichnung = p.Bezeichnung;
                                aggregate.CurId = currencyCode;
                                aggregate.IstHabenBuchung = item.IstHabenBuchung;
                                // A credit booking fills the credit columns and the credit totals;
                                // a debit booking fills the debit ones.
                                if (item.IstHabenBuchung)
                                {
                                    aggregate.Haben = item.BruttoBetragLeitwaehrung;
                                    aggregate.HabenFW = item.BruttoBetragFremdwaehrung;
                                    totalHabenPK = totalHabenPK + aggregate.Haben;
                                    totalHabenFWPK = totalHabenFWPK + aggregate.HabenFW;
                                    if (p.IstFremdwaehrungsPK == true)
                                    {
                                        // The exchange rate is home amount divided by foreign
                                        // amount and is set only for a positive foreign amount,
                                        // e.g. 110 / 100 gives 1.1.
                                        if (aggregate.HabenFW > 0 && aggregate.HabenFW > 0)
                                        {
                                            aggregate.FWKurs = aggregate.Haben / aggregate.HabenFW;
                                        }
                                    }
                                }
                                else
                                {
                                    aggregate.Soll = item.BruttoBetragLeitwaehrung;
                                    aggregate.SollFW = item.BruttoBetragFremdwaehrung;
                                    totalSollPK = totalSollPK + aggregate.Soll;
                                    totalSollFWPK = totalSollFWPK + aggregate.SollFW;
                                    if (p.IstFremdwaehrungsPK == true)
                                    {
                                        // Same rule on the debit side: no rate is set when the
                                        // foreign amount is 0, so no division by zero occurs.
                                        if (aggregate.SollFW > 0)
                                        {
                                            aggregate.FWKurs = aggregate.Soll / aggregate.SollFW;
                                        }
                                    }
                                }
                                // The running balance adds the result of Global.GetSaldo for this
                                // row's debit and credit under the report's Kredi mode, and the
                                // row stores the balance after this booking.
                                betrag = betrag + Global.GetSaldo(aggregate.Soll, aggregate.Haben, dbReport.DebiKrediReportOptions.IstKrediModus);
                                fwBetrag = fwBetrag + Global.GetSaldo(aggregate.SollFW, aggregate.HabenFW, dbReport.DebiKrediReportOptions.IstKrediModus);
                                aggregate.Saldo = betrag;
                                aggregate.SaldoFW = fwBetrag;
                                // The home-currency sum grows by the row's
                                // BetragLWAcordingBookType.
                                BetragLwPk = BetragLwPk + aggregate.BetragLWAcordingBookType;

                                // The last booking of the sorted array closes the group with the
                                // per-account totals.
                                if (item == sortierteBuchungen.Last())
                                {
                                    aggregate.LastData = true;
                                    aggregate.HabenTotalPK = totalHabenPK;
                                    aggregate.SollFWTotalPK = totalSollFWPK;
                                    aggregate.SollTotalPK = totalSollPK;
                                    aggregate.HabenFWTotalPK = totalHabenFWPK;
                                    aggregate.BetragLWSummiert = BetragLwPk;
                                }
                                else
                                {
                                    aggregate.LastData = false;
                                }
                                // Each detail row is added right after it is filled, so it is
                                // always the list's last element when the next booking is read.
                                personenKontoList.Add(aggregate);
                                counter++;
                                counterPosition++;
                            }
                        }
                    }
                    // This case is reached when the header is still the current row and no closing
                    // has happened, e.g. all bookings lie before the period: the header then
                    // becomes first and last, and its balance is the accumulated opening balance.
                    if (aggregate.FirstData && !aggregate.LastData)
                    {
                        aggregate.LastData = true;
                        aggregate.HabenTotalPK = totalHabenPK;
                        aggregate.SollFWTotalPK = totalSollFWPK;
                        aggregate.SollTotalPK = totalSollPK;
                        aggregate.HabenFWTotalPK = totalHabenFWPK;
                        aggregate.BetragLWSummiert = BetragLwPk;
                        aggregate.Saldo = betrag;
                        aggregate.SaldoFW = fwBetrag;
                    }
                }
                else
                {
                    // An account without bookings gets one row that is both first and last, with
                    // zero totals and balance equal to its opening balance.
                    aggregate = new PkAuszugAggregat();
                    aggregate.Id = GetOrderKey(p.Bezeichnung, ort, 0);
                    aggregate.NebenbuecherType = p.NebenbuecherTyp;
                    aggregate.Kurzname = p.Kurzname;
                    aggregate.FirstData = true;
                    aggregate.LastData = true;
                    aggregate.PkID = p.PkID;
                    aggregate.PkBezeichnung = p.Bezeichnung;
                    aggregate.Vortrag = p.SaldoVortragLeitwaehrung;
                    aggregate.VortragFW = p.SaldoVortragFremdwaehrung;
                    aggregate.Konto = p.KontoID;
                    aggregate.Ort = ort;
                    aggregate.IstFremdwaehrung = p.IstFremdwaehrungsPK;
                    aggregate.CurId = currencyCode;
                    aggregate.HabenTotalPK = 0;
                    aggregate.SollFWTotalPK = 0;
                    aggregate.SollTotalPK = 0;
                    aggregate.Saldo = aggregate.Vortrag;
                    aggregate.SaldoFW = aggregate.VortragFW;
                    aggregate.BetragLWSummiert = aggregate.BetragLWAcordingBookType;
                    personenKontoList.Add(aggregate);
                    counter++;
                }
            }
            // The list is passed by ref, so the options filter can replace it before it is
            // returned.
            PkAuszugAggregat.ReportOptionsFilter(ref personenKontoList, reportOptions);
            return personenKontoList;
        }

        /// <summary>
        /// Reads one ledger account restricted to the four Konto columns; every call makes its own
        /// query.
        /// </summary>
        private Konto GetKonto(string kontoId)
        {
            var fieldList = DefineKontoResultSetFieldList();
            IKontoFinder kontoFinder = this.dbAccess.CreateKontoFinder();
            kontoFinder.ColumnProvider = new DbColumnProvider(DbTableType.Konto, fieldList);
            return kontoFinder.FindByKontoID(kontoId);
        }

        /// <summary>
        /// Looks up one address by ID with the settings stored in the DataStore.
        /// </summary>
        private IAdresse getAdresse(string adresseID)
        {
            return this.dbAccess.CreateExterneAdresseFinder(dataStore.Einstellungen).FindByAdresseID(adresseID);
        }

        /// <summary>
        /// Returns all external addresses with the same settings.
        /// </summary>
        private List<IAdresse> getAdresse()
        {
            return this.dbAccess.CreateExterneAdresseFinder(dataStore.Einstellungen).FindAll();
        }

        /// <summary>
        /// Builds the booking filter on the result of CloneFilter rather than adding criteria to
        /// dbReport.Filter, then adds the period, the optional business case, the has-OP flag and
        /// the subledger flag.
        /// </summary>
        private IFilter BuildBuchungsFilter(IFilter filter, ReportOptions reportOptions)
        {
            IFilter buchungsFilter = FilterFactory.CloneFilter(filter);
            var zeitraumFilter = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon, reportOptions.ZeitraumVon, reportOptions.ZeitraumBis);
            buchungsFilter.CriteriaList.Add(zeitraumFilter);
            // A business-case number of 0 adds no restriction; any other value is used as both
            // lower and upper bound.
            if (reportOptions.GFNummer != 0)
            {
                var filterCrit = FilterFactory.CreateBuchungFilterCriteria(
                        FilterBuchungCriteriaID.GeschaeftsfallNummer,
                        reportOptions.GFNummer,
                        reportOptions.GFNummer); 
                buchungsFilter.CriteriaList.Add(filterCrit);
            }
            var filterBuchungHasOp = (IFilterCriteriaSingleValue)FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.HasOp, true);
            buchungsFilter.CriteriaList.Add(filterBuchungHasOp);
            // Debtor reports keep debtor bookings and every other subledger type keeps creditor
            // bookings.
            FilterBuchungCriteriaID filterOutID = reportOptions.NebenbuchTyp == NebenbuecherTyp.Debitoren
                ? FilterBuchungCriteriaID.IstDebitorenBuchung
                : FilterBuchungCriteriaID.IstKreditorenBuchung;
            var filterBuchung = (IFilterCriteriaSingleValue)FilterFactory.CreateBuchungFilterCriteria(filterOutID, true);
            buchungsFilter.CriteriaList.Add(filterBuchung);
            return buchungsFilter;

        }

        /// <summary>
        /// Wir kopieren uns hier penibel genau den Filter heraus, den wir in diesem Report verwenden wollen
        /// Dieser Filter besteht dann auf alle Wahrscheinlichkeiten lediglich aus einem Buchungsdatum
        /// Und der PK-Id...
        /// </summary>
        public IFilter CollectBuchungFilter(ReportOptions reportOptions, int PKId)
        {
            // Im Filter muss ein Datum von bis angegeben werden
            IFilter buchungsFilter = FilterFactory.CloneFilter(this.dbReport.Filter);
            // Adds only the period and a single-account range with the same ID as lower and upper
            // bound, without the has-OP or subledger criteria.
            var zeitraumFilter = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon, reportOptions.ZeitraumVon, reportOptions.ZeitraumBis);
            buchungsFilter.CriteriaList.Add(zeitraumFilter);
            // und bleibt der PK-Filter
            var pkFilter = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.IDKey, PKId, PKId);
            buchungsFilter.CriteriaList.Add(pkFilter);
            return buchungsFilter;
        }

        /// <summary>
        /// Wir kopieren uns hier penibel genau den Filter heraus, den wir in diesem Report verwenden wollen
        /// Dieser Filter besteht dann auf alle Wahrscheinlichkeiten lediglich aus einem Buchungsdatum
        /// Und der PK-Id...
        /// </summary>
        public IFilter CollectBuchungenPKAuszugFilter(ReportOptions reportOptions, int PKIdVon, int PKIdBis)
        {
            // Im Filter muss ein Datum von bis angegeben werden
            IFilter buchungsFilter = FilterFactory.CloneFilter(this.dbReport.Filter);
            // Adds the period and an account range from PKIdVon to PKIdBis.
            var zeitraumFilter = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon, reportOptions.ZeitraumVon, reportOptions.ZeitraumBis);
            buchungsFilter.CriteriaList.Add(zeitraumFilter);
            // und bleibt der PK-Filter
            var filterCriteria = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.IDKey, PKIdVon, PKIdBis);
            // The range criterion is added after the period, and the extended copy is returned.
            buchungsFilter.CriteriaList.Add(filterCriteria);
            return buchungsFilter;
        }

        /// <summary>
        /// Returns the 19 booking column names that every booking loader in this class requests.
        /// </summary>
        private string[] DefineBuchungsResultSetFieldList()
        {
            var buchung = "beleg,index,PkKey,date,origin,_origin,firstBOP,buchtype,OpId,konto,text,kstidx,taxidx,taxid,amount,fwamount,tax,fhaben,gkonto";

            return buchung.Split(',');
        }

        /// <summary>
        /// The column list comes from a fresh OffenerPostenDebi instance.
        /// </summary>
        private string[] DefineOPsResultSetFieldList()
        {
            var op = new OffenerPostenDebi();
            return op.ColumnList;
        }

        /// <summary>
        /// The column list comes from a PersonenkontoDebi instance in both debtor and creditor
        /// mode.
        /// </summary>
        private string[] DefinePKsResultSetFieldList()
        {
            var op = new PersonenkontoDebi();
            return op.ColumnList;
        }

        /// <summary>
        /// Addresses are loaded with a single column.
        /// </summary>
        private string[] DefineAdresseResultSetFieldList()
        {
            var adresse = "FirmenName";
            return adresse.Split(',');
        }

        /// <summary>
        /// Four columns are enough to give the account ID and currency code used in this class.
        /// </summary>
        private string[] DefineKontoResultSetFieldList()
        {
            var konto = "m_KtoId,m_CurId,m_Descr,ktype";
            return konto.Split(',');
        }

        //Report Generator Betreibungsliste

        /// <summary>
        /// Betreibung
        /// </summary>
        public bool Collect_BetreibungsList(ReportOptions reportOptions)
        {
            // Builds the collection list: open items chosen by dunning level and cut-off date are
            // sorted by account and value date, so each account's items form one group with
            // FirstData on its first row, a running open balance reset per account, and LastData
            // set on the previous group's last row when a new account starts.
            BusyStateHelper.SetBusyState();
            int counter = 0;
            // lastIndex and lastPKId carry the previous row's Id and account across loop
            // iterations.
            string lastIndex = "";
            int lastPKId = 0;
            Betreibung betreibung = new Betreibung(ProcessDataCodeInterpreter.ProcessDataTable.FlacheStruktur, reportOptions, this.dataStore);
            var dataOP = new ReportData.OffenerPosten(dbAccess, DefineOPsResultSetFieldList(), dbReport.DebiKrediReportOptions.NebenbuchTyp);

            // The sort by PkID is what makes the group-change test against lastPKId work.
            List<Belvara.Business.Domain.OffenerPosten> opten = dataOP.FindByMahnStufeUndStichDatum(reportOptions, dbReport.DebiKrediReportOptions.NebenbuchTyp).OrderBy(x => x.PkID).ThenBy(x => x.ValutaDatum).ToList();
            string currencyCode = "";
            string ort = "";
            string spracheCode = "";
            decimal saldoBetrag, saldoFwBetrag;
            saldoBetrag = 0; saldoFwBetrag = 0;
            foreach (Belvara.Business.Domain.OffenerPosten item in opten)
            {
                bool setLastData = false;
                var aggregate = new BetreibungAggregat();
                // Account data comes from the account list built in the constructor.
                var pkData = this.personenkonto.GetPKById(item.PkID);
                

                // This Id still uses the place from the previous iteration; it is rebuilt below
                // after the address lookup.
                aggregate.Id = GetOrderKey(pkData.Bezeichnung, ort, counter);
                if (lastPKId == item.PkID)
                {
                    aggregate.FirstData = false;
                }
                else
                {
                    // A new account starts here, and setLastData triggers closing the previous
                    // account's group after this row is added.
                    setLastData = true;
                    aggregate.FirstData = true;
                    // The address is read once per account, and its place and language code are
                    // used for all of that account's rows.
                    var addresse = getAdresse(pkData.AdresseID);
                    if (addresse != null)
                    {
                        ort = addresse.Ort;
                        spracheCode = addresse.SprachCode;
                    }
                    // The running open balance restarts at 0 for each account.
                    saldoBetrag = 0;
                    saldoFwBetrag = 0;
                }
                var currency = GetKonto(pkData.KontoID);
                if (currency != null)
                {
                    // A ledger account without a foreign-currency code is reported in CHF.
                    if (String.IsNullOrEmpty(currency.FremdwaehrungKuerzel))
                    {
                        currencyCode = "CHF";
                    }
                    else
                    {
                        currencyCode = currency.FremdwaehrungKuerzel;

                    }
                }

                aggregate.Id = GetOrderKey(pkData.Bezeichnung, ort, counter);
                aggregate.PkBezeichnung = string.Format("{0}, {1}", pkData.Bezeichnung, ort);
                aggregate.PkID = pkData.PkID;
                aggregate.OpId = item.OpID;
                aggregate.RechnungsDatum = item.ValutaDatum;
                aggregate.BuchungsText = item.BuchungsText;
                aggregate.BruttoBetrag = item.BruttoBetragLeitwaehrung;
                aggregate.BruttoBetragFw = item.BruttoBetragFremdwaehrung;
                // The account number comes from the ledger account when one is found, otherwise
                // from the account's KontoID.
                aggregate.Konto = currency != null ? currency.KontoID : pkData.KontoID;
                aggregate.Mathnstufe = item.MahnStufe;
                aggregate.Sprachcode = spracheCode;
                aggregate.Waehrung = currencyCode;
                aggregate.OffenerBetrag = item.BruttoSaldoLeitwaehrung;
                aggregate.OffenerBetragFW = item.BruttoSaldoFremdwaehrung;
                aggregate.IstFremdwaehrung = pkData.IstFremdwaehrungsPK;
                // The balance sums the open amounts within the account, e.g. items with 50 and 30
                // open give Saldo 50, then 80.
                saldoBetrag = saldoBetrag + aggregate.OffenerBetrag;
                saldoFwBetrag = saldoFwBetrag + aggregate.OffenerBetragFW;
                aggregate.Saldo = saldoBetrag;
                aggregate.SaldoFW = saldoFwBetrag;
                betreibung.Add(aggregate);
                if (setLastData)
                {
                    // Flags the row whose Id was the previous row's, i.e. the last row of the
                    // account that just ended.
                    betreibung.Records.Where(x => x.Id == lastIndex).ToList().ForEach(x => { x.LastData = true; });
                }
                lastPKId = aggregate.PkID;
                lastIndex = aggregate.Id;
                counter++;

                // Lets window messages run once per open item.
                Application.DoEvents();
            }
            // After the loop the final row closes both its account's group and the whole list.
            betreibung.Records.Where(x => x.Id == lastIndex).ToList().ForEach(x => { x.LastElement = true; x.LastData = true; });

            this.dataStore[ProcessDataCodeInterpreter.ProcessDataTable.FlacheStruktur] = betreibung;
            return true;
        }

        /// <summary>
        /// Zahlungsverhalten / Zahlungsbedingungen
        /// </summary>
        public bool CollectZahlungsverhalten(ReportOptions reportOptions)
        {
            // The table is stored before CollectData runs, and today's date is passed as the
            // reference date.
            var zahlungsverhalten = new Zahlungsverhalten(reportOptions);
            this.dataStore[ProcessDataCodeInterpreter.ProcessDataTable.Zahlungsverhalten] = zahlungsverhalten;
            zahlungsverhalten.CollectData(dbAccess, DateTime.Today);
            return true;
        }

        public bool CollectAvis(ReportOptions reportOptions)
        {
            // The notice table is stored first and then filled through CollectData.
            var avis = new Avis(reportOptions);
            this.dataStore[ProcessDataCodeInterpreter.ProcessDataTable.Avis] = avis;
            avis.CollectData(dbAccess);
            return true;
        }

        /// <summary>
        /// Returns the 12 bank-connection column names used by the bank lookup in
        /// Collect_PKStammList.
        /// </summary>
        private string[] DefineBankverbindungResultSetFieldList()
        {
            var resultSetFieldListString = "PkKey,BVId,Payit,Reserved,BankId,BankKto,IBAN,PkIndex,LsvPlus,reserve,stampdate,stampid";
            return resultSetFieldListString.Split(',');
        }
    }
}
