/*
 * Serves the figures of a sales-list report through a set of cursors over data tables. The main
 * cursor walks an ordered list of PK IDs, and for the current PK the class holds that PK's rows
 * per account and its sums per period. First builds the PK list, moves to the first PK and
 * precomputes two recaps over all PKs, one by currency code and one by account, plus grand totals
 * per period. Next moves to the following PK and rebuilds the per-PK data. An account-detail
 * cursor and the two recap cursors are moved through the Do...CursorAction methods and read per
 * period through PeriodenTotalTypes, whose values also index the five-slot arrays. Settings arrive
 * through write-only properties and must be in place before First.
 */
using Belvara.Addin.Reporting.Query.UmsatzlistenGenerator.Classes.Data;
using Belvara.Business.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Addin.Reporting.Query.UmsatzlistenGenerator.Classes
{
    /// <summary>
    /// Reads PKMainRowTable and Periode1DatenTable to Periode5DatenTable, none of which are
    /// declared here, so they come through the base type; the methods below only query those tables
    /// and keep their results in the fields at the bottom of the class.
    /// </summary>
    class ReportData : Belvara.Addin.Reporting.Query.UmsatzlistenGenerator.Classes.Data.DataContract
    {

        /// <summary>
        /// Set only by SetCursor, so it stays null until First has reached a PK; after Next runs
        /// past the last PK it still holds the last row that was found.
        /// </summary>
        public PKMainRow CurrentMainRow { get { return currentMainRow; } }

        #region PK
        /// <summary>
        /// Compares the main cursor with the last index: with three PKs it is true at cursor 2 only
        /// and false after Next has moved to 3. It is never true for an empty list, where the last
        /// index is -1.
        /// </summary>
        public bool IsCurrentPKLast()
        {
            return currentMainCursor == PKMainRowTable.Rows.Count - 1;
        }
        /// <summary>
        /// Reads the slot of currentPeriodenTotalMainCurrency whose index is the enum value, so
        /// Periode1 reads slot 0 and PeriodeTotal reads slot 4; an undefined enum value yields 0.
        /// SetCursor refills the array for each PK and First does not clear it, so it describes the
        /// last PK that SetCursor reached.
        /// </summary>
        public decimal PKPeriodensummenMainCurrency(PeriodenTotalTypes type)
        {
            decimal result = 0m;
            switch (type)
            {
                case PeriodenTotalTypes.Periode1:
                    result = currentPeriodenTotalMainCurrency[(int)PeriodenTotalTypes.Periode1]; break;
                case PeriodenTotalTypes.Periode2:
                    result = currentPeriodenTotalMainCurrency[(int)PeriodenTotalTypes.Periode2]; break;
                case PeriodenTotalTypes.Periode3:
                    result = currentPeriodenTotalMainCurrency[(int)PeriodenTotalTypes.Periode3]; break;
                case PeriodenTotalTypes.Periode4:
                    result = currentPeriodenTotalMainCurrency[(int)PeriodenTotalTypes.Periode4]; break;
                case PeriodenTotalTypes.PeriodeTotal:
                    result = currentPeriodenTotalMainCurrency[(int)PeriodenTotalTypes.PeriodeTotal]; break;
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// Same lookup as the main-currency variant but on currentPeriodenTotalPKCurrency, whose
        /// slots hold the sums of CalcFieldTotalPkCurrency over the current PK's rows in each
        /// period table.
        /// </summary>
        public decimal PKPeriodensummenPKCurrency(PeriodenTotalTypes type)
        {
            decimal result = 0m;
            switch (type)
            {
                case PeriodenTotalTypes.Periode1:
                    result = currentPeriodenTotalPKCurrency[(int)PeriodenTotalTypes.Periode1]; break;
                case PeriodenTotalTypes.Periode2:
                    result = currentPeriodenTotalPKCurrency[(int)PeriodenTotalTypes.Periode2]; break;
                case PeriodenTotalTypes.Periode3:
                    result = currentPeriodenTotalPKCurrency[(int)PeriodenTotalTypes.Periode3]; break;
                case PeriodenTotalTypes.Periode4:
                    result = currentPeriodenTotalPKCurrency[(int)PeriodenTotalTypes.Periode4]; break;
                case PeriodenTotalTypes.PeriodeTotal:
                    result = currentPeriodenTotalPKCurrency[(int)PeriodenTotalTypes.PeriodeTotal]; break;
                default:
                    break;
            }
            return result;
        }
        #endregion PK

        #region KontoDetail
        /// <summary>
        /// Next has no upper bound, so callers stop by checking IsCurrentKontoDetailValid; Delete
        /// and undefined values leave the cursor unchanged. SetCursor puts the cursor back to 0 for
        /// each new PK.
        /// </summary>
        public void DoKontoDetailCursorAction(CursorPositionAction action)
        {
            switch (action)
            {
                case CursorPositionAction.Delete:
                    break;
                case CursorPositionAction.Next:
                    this.currentKontoDetailCursor++;
                    break;
                case CursorPositionAction.First:
                    this.currentKontoDetailCursor = 0;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Two limits apply: the number of accounts of the current PK and the configured row count.
        /// With 12 accounts and a limit of 10, cursors 0 to 9 are valid and cursor 10 is not,
        /// although accounts 10 and 11 exist; those two are reported through KontoDetailDiv.
        /// </summary>
        public bool IsCurrentKontoDetailValid()
        {
            return (currentKontoDetailCursor < currentKontoDetailReferenz.Count && currentKontoDetailCursor < kontoDetailRowMaxCount);
        }
        /// <summary>
        /// True when the row limit cuts accounts off: 12 accounts with a limit of 10 gives true,
        /// and 10 accounts gives false. With the limit left at 0, any PK with at least one account
        /// gives true.
        /// </summary>
        public bool HasKontoDetailDiv()
        {
            return (currentKontoDetailReferenz.Count > kontoDetailRowMaxCount);
        }
        /// <summary>
        /// Returns the empty string instead of throwing once the cursor is past either limit, so it
        /// can be read after the last valid row.
        /// </summary>
        public string CurrentKontoDetailFibuKontoID()
        {
            if (IsCurrentKontoDetailValid())
            {
                return currentKontoDetailReferenz[currentKontoDetailCursor];
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Looks up the account at the cursor without checking the row limit, so it also answers
        /// for accounts past that limit. A cursor past the end of the list throws, the empty catch
        /// swallows the exception and the result is 0. An account with no row in the chosen period
        /// also gives 0. PeriodeTotal reads the fifth period dictionary.
        /// </summary>
        public decimal KontoDetail(PeriodenTotalTypes type)
        {
            decimal result = 0m;
            try
            {
                var fibuKontoID = currentKontoDetailReferenz[currentKontoDetailCursor];
                switch (type)
                {
                    case PeriodenTotalTypes.Periode1:
                        if (currentPeriode1Daten.ContainsKey(fibuKontoID))
                        {
                            result = currentPeriode1Daten[fibuKontoID].CalcFieldTotalMainCurrency(umsatzBrutto);
                        }
                        break;
                    case PeriodenTotalTypes.Periode2:
                        if (currentPeriode2Daten.ContainsKey(fibuKontoID))
                        {
                            result = currentPeriode2Daten[fibuKontoID].CalcFieldTotalMainCurrency(umsatzBrutto);
                        }
                        break;
                    case PeriodenTotalTypes.Periode3:
                        if (currentPeriode3Daten.ContainsKey(fibuKontoID))
                        {
                            result = currentPeriode3Daten[fibuKontoID].CalcFieldTotalMainCurrency(umsatzBrutto);
                        }
                        break;
                    case PeriodenTotalTypes.Periode4:
                        if (currentPeriode4Daten.ContainsKey(fibuKontoID))
                        {
                            result = currentPeriode4Daten[fibuKontoID].CalcFieldTotalMainCurrency(umsatzBrutto);
                        }
                        break;
                    case PeriodenTotalTypes.PeriodeTotal:
                        if (currentPeriode5Daten.ContainsKey(fibuKontoID))
                        {
                            result = currentPeriode5Daten[fibuKontoID].CalcFieldTotalMainCurrency(umsatzBrutto);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Adds up, in main currency, every account of the current PK that lies past the row limit,
        /// for one period. With 12 accounts and a limit of 10, the sum covers the last two. When no
        /// account lies past the limit, the loop body never runs and the result is 0.
        /// </summary>
        public decimal KontoDetailDiv(PeriodenTotalTypes type)
        {
            decimal result = 0m;
            // Skip with a count of 0 or less returns the whole list, so an unset row count puts
            // every account into this remainder sum.
            var divRowList = currentKontoDetailReferenz.Skip(kontoDetailRowMaxCount).ToArray();

            switch (type)
            {
                case PeriodenTotalTypes.Periode1:
                    foreach (var part in divRowList)
                    {
                        if (currentPeriode1Daten.ContainsKey(part))
                        {
                            result += currentPeriode1Daten[part].CalcFieldTotalMainCurrency(umsatzBrutto);
                        }
                    }
                    break;
                case PeriodenTotalTypes.Periode2:
                    foreach (var part in divRowList)
                    {
                        if (currentPeriode2Daten.ContainsKey(part))
                        {
                            result += currentPeriode2Daten[part].CalcFieldTotalMainCurrency(umsatzBrutto);
                        }
                    }
                    break;
                case PeriodenTotalTypes.Periode3:
                    foreach (var part in divRowList)
                    {
                        if (currentPeriode3Daten.ContainsKey(part))
                        {
                            result += currentPeriode3Daten[part].CalcFieldTotalMainCurrency(umsatzBrutto);
                        }
                    }
                    break;
                case PeriodenTotalTypes.Periode4:
                    foreach (var part in divRowList)
                    {
                        if (currentPeriode4Daten.ContainsKey(part))
                        {
                            result += currentPeriode4Daten[part].CalcFieldTotalMainCurrency(umsatzBrutto);
                        }
                    }
                    break;
                case PeriodenTotalTypes.PeriodeTotal:
                    foreach (var part in divRowList)
                    {
                        if (currentPeriode5Daten.ContainsKey(part))
                        {
                            result += currentPeriode5Daten[part].CalcFieldTotalMainCurrency(umsatzBrutto);
                        }
                    }
                    break;
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// Write-only. The value stays 0 until it is set, and at 0 IsCurrentKontoDetailValid is
        /// false for every cursor.
        /// </summary>
        public int KontoDetailRowCount
        {
            set
            {
                kontoDetailRowMaxCount = value;
            }
        }
        #endregion KontoDetail

        #region CurrencyRekap
        /// <summary>
        /// One recap entry per currency code: the code to print, whether the currency is foreign,
        /// and five period sums indexed like PeriodenTotalTypes. The struct holds the array by
        /// reference.
        /// </summary>
        private struct CurrencyRekapData
        {
            public CurrencyRekapData(string currencyCode, bool isFW, decimal[] periodenData)
            {
                CurrencyCode = currencyCode;
                IsFW = isFW;
                PeriodenDaten = periodenData;
            }

            public string CurrencyCode;
            public bool IsFW;
            public decimal[] PeriodenDaten;
        }
        /// <summary>
        /// Builds the currency list first and the sums second, because the sums loop over
        /// rekapCurrencyReferenz. Any exception becomes false, and entries added before the failure
        /// stay in the list and the dictionary until First clears them.
        /// </summary>
        private bool GenerateCurrencyRekapData()
        {
            bool bOk = true;
            try
            {
                List<string> currencyReferenzTemporaryList = new List<string>();
                PrepareCurrencyReferenzList(currencyReferenzTemporaryList);
                PreparePeriodenTotalePerCurrency();
            }
            catch (Exception)
            {
                bOk = false;
            }
            return bOk;
        }
        private void PreparePeriodenTotalePerCurrency()
        {
            var currencyFilter = "CurrencyCode = '{0}'";
            foreach (var currency in rekapCurrencyReferenz)
            {
                decimal[] periodenDaten = new decimal[5];
                // Doubling single quotes keeps a code that contains one from ending the filter
                // literal early; a null code becomes an empty literal.
                var filterString = string.Format(currencyFilter, currency?.Replace("'", "''"));
                // Sums CalcFieldTotalPkCurrency over all rows with this currency code across every
                // PK. Slots 0 to 3 come from the first four period tables, and slot 4, the
                // PeriodeTotal slot, comes from the fifth.
                periodenDaten[0] = Periode1DatenTable.Select(filterString)
                                  .Sum(p1Data => p1Data.CalcFieldTotalPkCurrency(umsatzBrutto));
                periodenDaten[1] = Periode2DatenTable.Select(filterString)
                                  .Sum(p2Data => p2Data.CalcFieldTotalPkCurrency(umsatzBrutto));
                periodenDaten[2] = Periode3DatenTable.Select(filterString)
                                  .Sum(p3Data => p3Data.CalcFieldTotalPkCurrency(umsatzBrutto));
                periodenDaten[3] = Periode4DatenTable.Select(filterString)
                                  .Sum(p4Data => p4Data.CalcFieldTotalPkCurrency(umsatzBrutto));
                periodenDaten[4] = Periode5DatenTable.Select(filterString)
                                  .Sum(p5Data => p5Data.CalcFieldTotalPkCurrency(umsatzBrutto));

                // Looks only at the first matching row of each table, in table order, and stops at
                // the first one whose IstFW equals 1. A first row with 0 does not settle it: if
                // table 1's first match has 0 and table 2's has 1, the currency counts as foreign.
                // Each table is filtered up to three times for this.
                bool isFw = false;
                if (Periode1DatenTable.Select(filterString).Count() > 0)
                {
                    isFw = Periode1DatenTable.Select(filterString).First().IstFW == 1;
                }
                if (!isFw && Periode2DatenTable.Select(filterString).Count() > 0)
                {
                    isFw = Periode2DatenTable.Select(filterString).First().IstFW == 1;
                }
                if (!isFw && Periode3DatenTable.Select(filterString).Count() > 0)
                {
                    isFw = Periode3DatenTable.Select(filterString).First().IstFW == 1;
                }
                if (!isFw && Periode4DatenTable.Select(filterString).Count() > 0)
                {
                    isFw = Periode4DatenTable.Select(filterString).First().IstFW == 1;
                }
                if (!isFw && Periode5DatenTable.Select(filterString).Count() > 0)
                {
                    isFw = Periode5DatenTable.Select(filterString).First().IstFW == 1;
                }
                // Non-foreign currencies are labelled with the main currency abbreviation from
                // Einstellungen and foreign ones with their own code. A non-foreign currency with
                // Einstellungen unset throws here, and GenerateCurrencyRekapData turns that into
                // false.
                var currencyCode = string.Empty;
                if (!isFw)
                {
                    currencyCode = einstellungen.LeitwaehrungKuerzel;
                }
                else
                {
                    currencyCode = currency;
                }

                CurrencyRekapData rekapData = new CurrencyRekapData(
                                                                        currencyCode,
                                                                        isFw,
                                                                        periodenDaten);
                // Keyed by the code as read, not by the display code, so CurrencyRekap can find
                // the entry through rekapCurrencyReferenz. Add throws on a repeated key, which
                // happens if this runs again before First has cleared the dictionary;
                // GenerateCurrencyRekapData then returns false.
                currencyRekapDaten.Add(currency, rekapData);
            }
        }
        /// <summary>
        /// Collects currency codes from the first four period tables only, so a code found only in
        /// the fifth table gets no recap entry. Sorting before Distinct leaves a sorted list
        /// without duplicates. The result is appended, not assigned, so the list must already be
        /// empty.
        /// </summary>
        private void PrepareCurrencyReferenzList(List<string> temp)
        {
            foreach (var item in Periode1DatenTable.Select().GroupBy(x => x.CurrencyCode))
            {
                temp.Add(item.Key);
            }
            foreach (var item in Periode2DatenTable.Select().GroupBy(x => x.CurrencyCode))
            {
                temp.Add(item.Key);
            }
            foreach (var item in Periode3DatenTable.Select().GroupBy(x => x.CurrencyCode))
            {
                temp.Add(item.Key);
            }
            foreach (var item in Periode4DatenTable.Select().GroupBy(x => x.CurrencyCode))
            {
                temp.Add(item.Key);
            }
            //Sort list & distinct
            temp.Sort();
            rekapCurrencyReferenz.AddRange(temp.Distinct());
        }
        /// <summary>
        /// Same rules as the account-detail cursor, but only the First action here resets this
        /// cursor; First() of the class leaves it where it was.
        /// </summary>
        public void DoCurrencyRekapCursorAction(CursorPositionAction action)
        {
            switch (action)
            {
                case CursorPositionAction.Delete:
                    break;
                case CursorPositionAction.Next:
                    currentCurrencyRekapCursor++;
                    break;
                case CursorPositionAction.First:
                    currentCurrencyRekapCursor = 0;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// With three currencies it is true at cursor 2 only; with an empty list it is never true.
        /// </summary>
        public bool IsCurrentCurrencyRekapLast()
        {
            return currentCurrencyRekapCursor == rekapCurrencyReferenz.Count - 1;
        }
        /// <summary>
        /// True while at least one entry follows the cursor: with three currencies it is true at
        /// cursors 0 and 1 and false at 2. With an empty list Count - 1 is -1, so the result is
        /// false.
        /// </summary>
        public bool HasMoreCurrencyRekaps()
        {
            return rekapCurrencyReferenz.Count - 1 > currentCurrencyRekapCursor;
        }
        /// <summary>
        /// Each case finds the current currency through rekapCurrencyReferenz and returns the slot
        /// whose index equals the enum value. An empty list or a cursor past the end throws
        /// ArgumentOutOfRangeException here, which is not caught; an undefined enum value returns
        /// 0.
        /// </summary>
        public decimal CurrencyRekap(PeriodenTotalTypes type)
        {
            switch (type)
            {
                case PeriodenTotalTypes.Periode1:
                    {
                        var rg = currencyRekapDaten[rekapCurrencyReferenz[currentCurrencyRekapCursor]];
                        return rg.PeriodenDaten[(int)PeriodenTotalTypes.Periode1];
                    }
                case PeriodenTotalTypes.Periode2:
                    {
                        var rg = currencyRekapDaten[rekapCurrencyReferenz[currentCurrencyRekapCursor]];
                        return rg.PeriodenDaten[(int)PeriodenTotalTypes.Periode2];
                    }
                case PeriodenTotalTypes.Periode3:
                    {
                        var rg = currencyRekapDaten[rekapCurrencyReferenz[currentCurrencyRekapCursor]];
                        return rg.PeriodenDaten[(int)PeriodenTotalTypes.Periode3];
                    }
                case PeriodenTotalTypes.Periode4:
                    {
                        var rg = currencyRekapDaten[rekapCurrencyReferenz[currentCurrencyRekapCursor]];
                        return rg.PeriodenDaten[(int)PeriodenTotalTypes.Periode4];
                    }
                case PeriodenTotalTypes.PeriodeTotal:
                    {
                        var rg = currencyRekapDaten[rekapCurrencyReferenz[currentCurrencyRekapCursor]];
                        return rg.PeriodenDaten[(int)PeriodenTotalTypes.PeriodeTotal];
                    }
                default:
                    break;
            }
            return 0m;
        }
        /// <summary>
        /// Must be set before First. When not all PKs are taken, the PK list compares period start
        /// dates with GeschaeftsjahrVonDatumUTC, and the currency recap reads LeitwaehrungKuerzel.
        /// If it is left null, either step fails inside a try block and First returns false.
        /// </summary>
        public Einstellungen Einstellungen { set => einstellungen = value; }
        /// <summary>
        /// Like CurrencyRekap, this throws when the cursor is outside the currency list.
        /// </summary>
        public bool IsCurrentCurrencyRekapFW()
        {
            return currencyRekapDaten[rekapCurrencyReferenz[currentCurrencyRekapCursor]].IsFW;
        }

        /// <summary>
        /// Reads straight from Einstellungen and throws NullReferenceException if Einstellungen was
        /// never set.
        /// </summary>
        public string CodeLeitwaehrung { get => einstellungen.LeitwaehrungKuerzel; }
        /// <summary>
        /// Returns the label chosen when the recap was built, which is the main currency
        /// abbreviation for non-foreign entries.
        /// </summary>
        public string CurrencyRekapCurrentCurrencyCode()
        {
            return currencyRekapDaten[rekapCurrencyReferenz[currentCurrencyRekapCursor]].CurrencyCode;
        }
        #endregion CurrencyRekap

        #region KontoRekap
        /// <summary>
        /// Builds the account list, the per-account sums and the grand totals in that order; the
        /// per-account sums loop over the list. Any exception in these three steps makes the result
        /// false.
        /// </summary>
        private bool GenerateKontoRekapData()
        {
            bool bOk = true;
            List<string> kontoReferenzTemporaryList = new List<string>();
            try
            {
                PrepareKontoRekapReferenzListe(kontoReferenzTemporaryList);
                PreparePeriodenTotaleProKonto();
                PreparePeriodenTotaleOverAllKonto();
            }
            catch (Exception)
            {
                bOk = false;
            }
            return bOk;
        }
        /// <summary>
        /// Grand totals in main currency over every row of each table, whatever its PK or account,
        /// with slot 4 taken from the fifth table. An account found only in the fifth table
        /// therefore counts in slot 4 here but has no recap entry of its own. Writing into the
        /// struct field's array changes the stored totals in place. First does not reset them, but
        /// each call overwrites all five slots.
        /// </summary>
        private void PreparePeriodenTotaleOverAllKonto()
        {
            kontoOverAllRekapDaten.PeriodenDaten[0] = Periode1DatenTable.Select().Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));
            kontoOverAllRekapDaten.PeriodenDaten[1] = Periode2DatenTable.Select().Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));
            kontoOverAllRekapDaten.PeriodenDaten[2] = Periode3DatenTable.Select().Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));
            kontoOverAllRekapDaten.PeriodenDaten[3] = Periode4DatenTable.Select().Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));
            kontoOverAllRekapDaten.PeriodenDaten[4] = Periode5DatenTable.Select().Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));
        }
        /// <summary>
        /// For each account in rekapKontoReferenz, sums the main-currency totals across all PKs per
        /// period and picks a label. Quotes are escaped the same way as for currency codes.
        /// </summary>
        private void PreparePeriodenTotaleProKonto()
        {
            var filterString = "KontoID = '{0}'";
            foreach (var kontoID in rekapKontoReferenz)
            {
                decimal[] periodenDaten = new decimal[5];
                var currentFilter = string.Format(filterString, kontoID?.Replace("'", "''"));

                periodenDaten[0] = Periode1DatenTable.Select(currentFilter)
                                                     .Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));
                periodenDaten[1] = Periode2DatenTable.Select(currentFilter)
                                  .Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));
                periodenDaten[2] = Periode3DatenTable.Select(currentFilter)
                                  .Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));
                periodenDaten[3] = Periode4DatenTable.Select(currentFilter)
                                  .Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));
                periodenDaten[4] = Periode5DatenTable.Select(currentFilter)
                                  .Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));

                // Takes the label from the first table whose first matching row has a non-empty
                // KontoBez; if no table has one, the label stays empty.
                string kontoBez = string.Empty;
                if (Periode1DatenTable.Select(currentFilter).Count() > 0)
                {
                    kontoBez = Periode1DatenTable.Select(currentFilter).First().KontoBez;
                }
                if (string.IsNullOrEmpty(kontoBez) && Periode2DatenTable.Select(currentFilter).Count() > 0)
                {
                    kontoBez = Periode2DatenTable.Select(currentFilter).First().KontoBez;
                }
                if (string.IsNullOrEmpty(kontoBez) && Periode3DatenTable.Select(currentFilter).Count() > 0)
                {
                    kontoBez = Periode3DatenTable.Select(currentFilter).First().KontoBez;
                }
                if (string.IsNullOrEmpty(kontoBez) && Periode4DatenTable.Select(currentFilter).Count() > 0)
                {
                    kontoBez = Periode4DatenTable.Select(currentFilter).First().KontoBez;
                }
                if (string.IsNullOrEmpty(kontoBez) && Periode5DatenTable.Select(currentFilter).Count() > 0)
                {
                    kontoBez = Periode5DatenTable.Select(currentFilter).First().KontoBez;
                }

                KontoRekapData rekapData = new KontoRekapData(kontoID, kontoBez, periodenDaten);
                // Add throws on a repeated account ID, so the dictionary must be empty when this
                // runs; First empties it beforehand.
                kontoRekapDaten.Add(kontoID, rekapData);
            }
        }
        /// <summary>
        /// Same collection rule as for currencies: account IDs from the first four period tables
        /// only, sorted and without duplicates, appended to a list that First has emptied.
        /// </summary>
        private void PrepareKontoRekapReferenzListe(List<string> temp)
        {
            foreach (var item in Periode1DatenTable.Select().GroupBy(x => x.KontoID))
            {
                temp.Add(item.Key);
            }
            foreach (var item in Periode2DatenTable.Select().GroupBy(x => x.KontoID))
            {
                temp.Add(item.Key);
            }
            foreach (var item in Periode3DatenTable.Select().GroupBy(x => x.KontoID))
            {
                temp.Add(item.Key);
            }
            foreach (var item in Periode4DatenTable.Select().GroupBy(x => x.KontoID))
            {
                temp.Add(item.Key);
            }
            //Sort list & distinc
            temp.Sort();
            rekapKontoReferenz.AddRange(temp.Distinct());
        }
        /// <summary>
        /// Moves the account-recap cursor. As with the currency cursor, only the First action
        /// resets it, not First() of the class.
        /// </summary>
        public void DoKontoRekapCursorAction(CursorPositionAction action)
        {
            switch (action)
            {
                case CursorPositionAction.Delete:
                    break;
                case CursorPositionAction.Next:
                    currentKontoRekapCursor++;
                    break;
                case CursorPositionAction.First:
                    currentKontoRekapCursor = 0;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// True while another account follows the cursor: with four accounts it is true at cursors
        /// 0 to 2 and false at 3.
        /// </summary>
        public bool HasMoreKontoRekaps()
        {
            return rekapKontoReferenz.Count - 1 > currentKontoRekapCursor;

        }
        /// <summary>
        /// True only at the last index, so it is never true for an empty list.
        /// </summary>
        public bool IsCurrentKontoRekapLast()
        {
            return currentKontoRekapCursor == rekapKontoReferenz.Count - 1;
        }
        /// <summary>
        /// Same slot lookup as in CurrencyRekap, and it throws the same ArgumentOutOfRangeException
        /// for an empty list or a cursor past the end.
        /// </summary>
        public decimal KontoRekap(PeriodenTotalTypes type)
        {
            switch (type)
            {
                case PeriodenTotalTypes.Periode1:
                    {
                        var rg = kontoRekapDaten[rekapKontoReferenz[currentKontoRekapCursor]];
                        return rg.PeriodenDaten[(int)PeriodenTotalTypes.Periode1];
                    }
                case PeriodenTotalTypes.Periode2:
                    {
                        var rg = kontoRekapDaten[rekapKontoReferenz[currentKontoRekapCursor]];
                        return rg.PeriodenDaten[(int)PeriodenTotalTypes.Periode2];
                    }
                case PeriodenTotalTypes.Periode3:
                    {
                        var rg = kontoRekapDaten[rekapKontoReferenz[currentKontoRekapCursor]];
                        return rg.PeriodenDaten[(int)PeriodenTotalTypes.Periode3];
                    }
                case PeriodenTotalTypes.Periode4:
                    {
                        var rg = kontoRekapDaten[rekapKontoReferenz[currentKontoRekapCursor]];
                        return rg.PeriodenDaten[(int)PeriodenTotalTypes.Periode4];
                    }
                case PeriodenTotalTypes.PeriodeTotal:
                    {
                        var rg = kontoRekapDaten[rekapKontoReferenz[currentKontoRekapCursor]];
                        return rg.PeriodenDaten[(int)PeriodenTotalTypes.PeriodeTotal];
                    }
                default:
                    break;
            }
            return 0m;
        }
        /// <summary>
        /// KontoCode holds the account ID that serves as the key, so this returns the same ID the
        /// list holds.
        /// </summary>
        public string KontoRekapCurrentKontoCode()
        {
            return kontoRekapDaten[rekapKontoReferenz[currentKontoRekapCursor]].KontoCode;
        }
        /// <summary>
        /// May be empty when no period table had a label for this account.
        /// </summary>
        public string KontoRekapCurrentKontoBez()
        {
            return kontoRekapDaten[rekapKontoReferenz[currentKontoRekapCursor]].KontoBez;
        }
        #endregion KontoRekap
        /// <summary>
        /// Account recap entry: ID, label and five period sums. The grand totals reuse it with an
        /// empty ID and label.
        /// </summary>
        private struct KontoRekapData
        {
            public KontoRekapData(string kontoCode, string kontoBez, decimal[] periodenDaten)
            {
                KontoCode = kontoCode;
                KontoBez = kontoBez;
                PeriodenDaten = periodenDaten;
            }

            public string KontoCode;
            public string KontoBez;
            public decimal[] PeriodenDaten;
        }
        /// <summary>
        /// Reads the grand totals filled by GenerateKontoRekapData; before its first run every slot
        /// is 0.
        /// </summary>
        internal decimal KontoOverAll(PeriodenTotalTypes type)
        {
            switch (type)
            {
                case PeriodenTotalTypes.Periode1:
                    { return kontoOverAllRekapDaten.PeriodenDaten[(int)PeriodenTotalTypes.Periode1]; }
                case PeriodenTotalTypes.Periode2:
                    { return kontoOverAllRekapDaten.PeriodenDaten[(int)PeriodenTotalTypes.Periode2]; }
                case PeriodenTotalTypes.Periode3:
                    { return kontoOverAllRekapDaten.PeriodenDaten[(int)PeriodenTotalTypes.Periode3]; }
                case PeriodenTotalTypes.Periode4:
                    { return kontoOverAllRekapDaten.PeriodenDaten[(int)PeriodenTotalTypes.Periode4]; }
                case PeriodenTotalTypes.PeriodeTotal:
                    { return kontoOverAllRekapDaten.PeriodenDaten[(int)PeriodenTotalTypes.PeriodeTotal]; }

                default:
                    break;
            }
            return 0m;
        }


        #region Properties
        /// <summary>
        /// These setters only store values; data is computed from them when First or SetCursor
        /// runs, not when a value is set.
        /// </summary>
        public bool VorjahresMandantInUse { set => vorjahresMandantInUse = value; }
        /// <summary>
        /// When AllPks is false, each start date decides whether its period table contributes PKs:
        /// a table counts only if its date is on or after GeschaeftsjahrVonDatumUTC.
        /// </summary>
        public DateTime DatumPeriode1Von { set => datumPeriode1Von = value; }
        public DateTime DatumPeriode2Von { set => datumPeriode2Von = value; }
        public DateTime DatumPeriode3Von { set => datumPeriode3Von = value; }
        public DateTime DatumPeriode4Von { set => datumPeriode4Von = value; }
        /// <summary>
        /// True takes the PK list from the main PK table; false takes it from the period tables.
        /// </summary>
        public bool AllPks { set => allPks = value; }
        /// <summary>
        /// A value of 0 sorts the PK list by ID; any other value sorts it by Kurzname.
        /// </summary>
        public int PKSortBy { set => pkSortBy = value; }
        /// <summary>
        /// Passed to every CalcField call. Recaps are computed in First, per-PK sums in SetCursor
        /// and account details on each read, so changing the flag during a pass mixes figures
        /// computed with both settings.
        /// </summary>
        public bool UmsatzBrutto { set => umsatzBrutto = value; }
        #endregion
        #region Cursor handling
        /// <summary>
        /// Starts a new pass and must be called before Next. A false result means the PK list could
        /// not be built or is empty, or a recap could not be built.
        /// </summary>
        public bool First()
        {
            //Listen leeren, falls diese beim Cursorwechsel nicht aktualisiert werden können !!!!
            pkReferenzList.Clear();
            // The recap and detail cursors, the per-PK sum arrays and the grand totals are not
            // cleared here; the cursors need their own First actions.
            currentKontoDetailReferenz.Clear();
            rekapCurrencyReferenz.Clear();
            rekapKontoReferenz.Clear();
            currentPeriode1Daten.Clear();
            currentPeriode2Daten.Clear();
            currentPeriode3Daten.Clear();
            currentPeriode4Daten.Clear();
            currentPeriode5Daten.Clear();
            currencyRekapDaten.Clear();
            kontoRekapDaten.Clear();
            //jetzt alles von vorne....
            currentMainCursor = 0;
            // The recaps are built only after a PK was found, so with no PKs they stay empty even
            // when the period tables hold rows. Apart from that, they do not depend on the current
            // PK.
            bool bOk = PreparePKReferenzListe();
            if (bOk)
            {
                bOk = SetCursor(0);
            }
            if (bOk)
            {
                bOk = GenerateRekapData();
            }
            return bOk;
        }
        /// <summary>
        /// Increments before checking. After the last PK, each further call still raises the cursor
        /// and returns false, and the previous PK's data stays in place. Exceptions from SetCursor
        /// reach the caller.
        /// </summary>
        public bool Next()
        {
            currentMainCursor++;
            return SetCursor(currentMainCursor);
        }
        /// <summary>
        /// Public, but it appends to the recap lists and adds to the dictionaries without clearing
        /// them, so it succeeds only once after First has emptied them; a repeat call hits repeated
        /// keys and returns false. The account recap is skipped when the currency recap fails.
        /// </summary>
        public bool GenerateRekapData()
        {
            bool bOk = GenerateCurrencyRekapData();
            if (bOk)
            {
                bOk = GenerateKontoRekapData();
            }
            return bOk;
        }
        /// <summary>
        /// Loads the PK at the given index of pkReferenzList and rebuilds everything that belongs
        /// to one PK. It returns false only when the index is past the end, and every other failure
        /// is thrown.
        /// </summary>
        private bool SetCursor(int newPosition)
        {
            bool bOk = true;
            try
            {
                // Past the end nothing is rebuilt, so CurrentMainRow, the per-PK sums and the
                // account dictionaries still describe the previous PK.
                if (newPosition < pkReferenzList.Count)
                {
                    string filter = "PKID = {0}";
                    filter = string.Format(filter, pkReferenzList[newPosition]);
                    // If no main row matches the PKID, indexing [0] throws. The catch below then
                    // passes that exception on to the caller.
                    currentMainRow = (PKMainRow)PKMainRowTable.Select(filter)[0];
                }
                else
                {
                    return false;
                }

                //--> Pro PK gibt es gesonderte Summen für die Periodenpositionen, welche auf der euronen / währungsbäseer Ebene aufsummiert werden
                var filterString = "{0} = '{1}'";
                // The column names come from Periode1DatenTable, but the filter and the sort are
                // applied to all five tables, so those tables must use the same PKID and KontoID
                // column names.
                var filterPKString = string.Format(filterString, Periode1DatenTable.PKIDColumn.ColumnName, currentMainRow.PKID);
                var periodenSort = "{0} asc";
                var periodenSortFilter = string.Format(periodenSort, Periode1DatenTable.KontoIDColumn.ColumnName);

                // The account list is built from the dictionaries, so it must come after them; the
                // sums read the tables directly and do not depend on the dictionaries.
                PreparePeriodenTotaleProPKUndDetailKonto(filterPKString, periodenSortFilter);
                PreparePeriodenTotaleProPK(filterPKString, periodenSortFilter);
                PrepareKontoDetailReferenzListe();
                // Starts the account-detail cursor at the first account of the new PK.
                currentKontoDetailCursor = 0;
            }
            catch (Exception)
            {
                throw;
            }
            return bOk;
        }
        #endregion Cursor handling
        #region Data handling
        /// <summary>
        /// Distinct PK IDs in report order; the main cursor indexes into this list.
        /// </summary>
        private List<int> pkReferenzList = new List<int>();
        /// <summary>
        /// AllPks decides the source. Both variants clear the list and return false on any
        /// exception.
        /// </summary>
        private bool PreparePKReferenzListe()
        {
            bool bOk;
            if (allPks)
            {
                bOk = PreparePKReferenzListeFromPKData();
            }
            else
            {
                bOk = PreparePKReferenzListeFromPeriodenData();
            }
            return bOk;
        }
        /// <summary>
        /// Groups the main PK table by PKID and takes Kurzname from the first row of each group as
        /// the sort key.
        /// </summary>
        private bool PreparePKReferenzListeFromPKData()
        {
            bool bOk = true;
            pkReferenzList.Clear();
            try
            {
                List<(int pkID, string sort)> sortFields = new List<(int, string)>();
                foreach (var row in PKMainRowTable.Select().GroupBy(x => x.PKID))
                {
                    sortFields.Add((row.Key, row.FirstOrDefault()?.Kurzname));
                }
                pkReferenzList.AddRange(GetSortedPkIds(sortFields));
            }
            catch (Exception)
            {
                bOk = false;
            }
            return bOk;
        }
        /// <summary>
        /// Takes PKs from each of the first four period tables whose start date is on or after the
        /// fiscal-year start, and never from the fifth. If only period 1 starts before
        /// GeschaeftsjahrVonDatumUTC, a PK with rows only in period 1 is not listed. A PK found in
        /// several tables is added several times here, and GetSortedPkIds removes the repeats.
        /// </summary>
        private bool PreparePKReferenzListeFromPeriodenData()
        {
            bool bOk = true;
            pkReferenzList.Clear();
            try
            {
                List<(int pkID, string sort)> sortFields = new List<(int, string)>();
                if (datumPeriode1Von >= einstellungen.GeschaeftsjahrVonDatumUTC)
                {
                    foreach (var row in Periode1DatenTable.Select().GroupBy(x => x.PKID))
                    {
                        sortFields.Add((row.Key, row.FirstOrDefault()?.Kurzname));
                    }
                }
                if (datumPeriode2Von >= einstellungen.GeschaeftsjahrVonDatumUTC)
                {
                    foreach (var row in Periode2DatenTable.Select().GroupBy(x => x.PKID))
                    {
                        sortFields.Add((row.Key, row.FirstOrDefault()?.Kurzname));
                    }
                }
                if (datumPeriode3Von >= einstellungen.GeschaeftsjahrVonDatumUTC)
                {
                    foreach (var row in Periode3DatenTable.Select().GroupBy(x => x.PKID))
                    {
                        sortFields.Add((row.Key, row.FirstOrDefault()?.Kurzname));
                    }
                }
                if (datumPeriode4Von >= einstellungen.GeschaeftsjahrVonDatumUTC)
                {
                    foreach (var row in Periode4DatenTable.Select().GroupBy(x => x.PKID))
                    {
                        sortFields.Add((row.Key, row.FirstOrDefault()?.Kurzname));
                    }
                }
                pkReferenzList.AddRange(GetSortedPkIds(sortFields));
            }
            catch (Exception)
            {
                bOk = false;
            }
            return bOk;
        }
        /// <summary>
        /// Sorts first, then drops repeated IDs. For (5, Alpha) and (2, Zeta), a sort value of 0
        /// gives 2, 5 and any other value gives 5, 2. The default string comparer puts a null
        /// Kurzname before all others. The query runs when AddRange enumerates it.
        /// </summary>
        private IEnumerable<int> GetSortedPkIds(List<(int pkID, string sort)> sortFields)
        {
            if (pkSortBy == 0)
            {
                //nach PKID
                return sortFields.OrderBy(x => x.pkID).Select(x => x.pkID).Distinct();
            }
            else
            {
                //sort field is kurzname
                return sortFields.OrderBy(x => x.sort).Select(x => x.pkID).Distinct();
            }
        }

        /// <summary>
        /// Builds the sorted, distinct account list of the current PK from the first four period
        /// dictionaries. An account with a row only in the fifth table gets no detail row and is
        /// not in the remainder sum, although KontoDetail for PeriodeTotal would read it.
        /// </summary>
        private void PrepareKontoDetailReferenzListe()
        {
            List<string> col = new List<string>();
            col.AddRange(currentPeriode1Daten.Select(data => data.Key).ToArray());
            col.AddRange(currentPeriode2Daten.Select(data => data.Key).ToArray());
            col.AddRange(currentPeriode3Daten.Select(data => data.Key).ToArray());
            col.AddRange(currentPeriode4Daten.Select(data => data.Key).ToArray());
            col.Sort();
            currentKontoDetailReferenz.Clear();
            foreach (var item in col.Distinct())
            {
                currentKontoDetailReferenz.Add(item);
            }
        }

        /// <summary>
        /// The current PK's rows per account, one dictionary per period table; the fifth one backs
        /// PeriodeTotal. SetCursor rebuilds all five.
        /// </summary>
        private Dictionary <string, Periode1Daten> currentPeriode1Daten = new Dictionary<string, Periode1Daten>();
        private Dictionary <string, Periode2Daten> currentPeriode2Daten = new Dictionary<string, Periode2Daten>();
        private Dictionary <string, Periode3Daten> currentPeriode3Daten = new Dictionary<string, Periode3Daten>();
        private Dictionary<string, Periode4Daten> currentPeriode4Daten = new Dictionary<string, Periode4Daten>();
        private Dictionary<string, Periode5Daten> currentPeriode5Daten = new Dictionary<string, Periode5Daten>();

        /// <summary>
        /// Per-PK period sums in five slots indexed by PeriodenTotalTypes; SetCursor refills them.
        /// </summary>
        private decimal[] currentPeriodenTotalMainCurrency = new decimal[5];
        private decimal[] currentPeriodenTotalPKCurrency = new decimal[5];

        /// <summary>
        /// Sorted account IDs of the current PK; the detail cursor indexes into this list.
        /// </summary>
        private List<string> currentKontoDetailReferenz = new List<string>();
        /// <summary>
        /// Sorted currency codes across all PKs. The currency cursor indexes into this list, and
        /// its entries are the keys of currencyRekapDaten.
        /// </summary>
        private List<string> rekapCurrencyReferenz = new List<string>();
        private Dictionary<string, CurrencyRekapData> currencyRekapDaten = new Dictionary<string, CurrencyRekapData>();

        /// <summary>
        /// Sorted account IDs across all PKs. They are the keys of kontoRekapDaten, and the
        /// account-recap cursor indexes into this list.
        /// </summary>
        private List<string> rekapKontoReferenz = new List<string>();
        private Dictionary<string, KontoRekapData> kontoRekapDaten = new Dictionary<string, KontoRekapData>();
        /// <summary>
        /// Holds only the five grand totals; its ID and label stay empty.
        /// </summary>
        private KontoRekapData kontoOverAllRekapDaten = new KontoRekapData("", "", new decimal[5]);
        /// <summary>
        /// Each table is filtered twice, once for the PK-currency sums and once for the
        /// main-currency sums; the sort argument does not change a sum.
        /// </summary>
        private void PreparePeriodenTotaleProPK(string currentPKFilterString, string currentPKSortString)
        {
            currentPeriodenTotalPKCurrency[(int)PeriodenTotalTypes.Periode1] = Periode1DatenTable.Select(currentPKFilterString, currentPKSortString)
                                                                                .Sum(x => x.CalcFieldTotalPkCurrency(umsatzBrutto));
            currentPeriodenTotalPKCurrency[(int)PeriodenTotalTypes.Periode2] = Periode2DatenTable.Select(currentPKFilterString, currentPKSortString)
                                                                                .Sum(x => x.CalcFieldTotalPkCurrency(umsatzBrutto));
            currentPeriodenTotalPKCurrency[(int)PeriodenTotalTypes.Periode3] = Periode3DatenTable.Select(currentPKFilterString, currentPKSortString)
                                                                                .Sum(x => x.CalcFieldTotalPkCurrency(umsatzBrutto));
            currentPeriodenTotalPKCurrency[(int)PeriodenTotalTypes.Periode4] = Periode4DatenTable.Select(currentPKFilterString, currentPKSortString)
                                                                                .Sum(x => x.CalcFieldTotalPkCurrency(umsatzBrutto));
            currentPeriodenTotalPKCurrency[(int)PeriodenTotalTypes.PeriodeTotal] = Periode5DatenTable.Select(currentPKFilterString, currentPKSortString)
                                                                                .Sum(x => x.CalcFieldTotalPkCurrency(umsatzBrutto));

            currentPeriodenTotalMainCurrency[(int)PeriodenTotalTypes.Periode1] = Periode1DatenTable.Select(currentPKFilterString, currentPKSortString)
                                                                                .Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));
            currentPeriodenTotalMainCurrency[(int)PeriodenTotalTypes.Periode2] = Periode2DatenTable.Select(currentPKFilterString, currentPKSortString)
                                                                                .Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));
            currentPeriodenTotalMainCurrency[(int)PeriodenTotalTypes.Periode3] = Periode3DatenTable.Select(currentPKFilterString, currentPKSortString)
                                                                                .Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));
            currentPeriodenTotalMainCurrency[(int)PeriodenTotalTypes.Periode4] = Periode4DatenTable.Select(currentPKFilterString, currentPKSortString)
                                                                                .Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));
            currentPeriodenTotalMainCurrency[(int)PeriodenTotalTypes.PeriodeTotal] = Periode5DatenTable.Select(currentPKFilterString, currentPKSortString)
                                                                                .Sum(x => x.CalcFieldTotalMainCurrency(umsatzBrutto));

        }
        /// <summary>
        /// Refills the five dictionaries with the current PK's rows, keyed by KontoID. Each
        /// dictionary is cleared first so that no row of the previous PK remains.
        /// </summary>
        private void PreparePeriodenTotaleProPKUndDetailKonto(string currentPKFilterString, string currentPKSortString)
        {
            currentPeriode1Daten.Clear();
            foreach (var row in Periode1DatenTable.Select(currentPKFilterString, currentPKSortString))
            {
                // Dictionary.Add throws if a PK has two rows with the same KontoID in one period
                // table. SetCursor passes that exception on to the caller, so each PK may hold
                // at most one row per account and table.
                currentPeriode1Daten.Add(row.KontoID, row);
            }
            currentPeriode2Daten.Clear();
            foreach (var row in Periode2DatenTable.Select(currentPKFilterString, currentPKSortString))
            {
                currentPeriode2Daten.Add(row.KontoID, row);
            }
            currentPeriode3Daten.Clear();
            foreach (var row in Periode3DatenTable.Select(currentPKFilterString, currentPKSortString))
            {
                currentPeriode3Daten.Add(row.KontoID, row);
            }
            currentPeriode4Daten.Clear();
            foreach (var row in Periode4DatenTable.Select(currentPKFilterString, currentPKSortString))
            {
                currentPeriode4Daten.Add(row.KontoID, row);
            }
            currentPeriode5Daten.Clear();
            foreach (var row in Periode5DatenTable.Select(currentPKFilterString, currentPKSortString))
            {
                currentPeriode5Daten.Add(row.KontoID, row);
            }
        }

        #endregion Data handling

        //Aus der Konfiguration
        private Einstellungen einstellungen;
        /// <summary>
        /// Row limit for account details; it is 0 until KontoDetailRowCount is set.
        /// </summary>
        private int kontoDetailRowMaxCount;
        private bool vorjahresMandantInUse;
        private DateTime datumPeriode1Von;
        private DateTime datumPeriode2Von;
        private DateTime datumPeriode3Von;
        private DateTime datumPeriode4Von;

        private bool allPks;
        private int pkSortBy;
        private bool umsatzBrutto;

        /// <summary>
        /// Index into pkReferenzList; it may exceed the last index after Next has run past the end.
        /// </summary>
        private int currentMainCursor = 0;
        private PKMainRow currentMainRow;

        /// <summary>
        /// Index into currentKontoDetailReferenz, reset to 0 for each PK.
        /// </summary>
        private int currentKontoDetailCursor = 0;

        /// <summary>
        /// Index into rekapCurrencyReferenz; First() of the class leaves it unchanged.
        /// </summary>
        private int currentCurrencyRekapCursor = 0;
        /// <summary>
        /// Index into rekapKontoReferenz, under the same rule as the currency cursor.
        /// </summary>
        private int currentKontoRekapCursor = 0;
        /// <summary>
        /// The values 0 to 4 also serve as indexes into every five-slot array here, so they must
        /// stay consecutive from 0. PeriodeTotal maps to the fifth period table.
        /// </summary>
        public enum PeriodenTotalTypes
        {
            Periode1 = 0,
            Periode2 = 1,
            Periode3 = 2,
            Periode4 = 3,
            PeriodeTotal = 4
        }
        /// <summary>
        /// Delete changes nothing in any of the three cursor methods.
        /// </summary>
        public enum CursorPositionAction
        {
            Next = 0,
            First = 1,
            Delete = 2,
        }
    }
}
