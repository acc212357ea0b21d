/*
 * Walks a parsed chart of accounts as a forward cursor that yields one printable row per Next call
 * and inserts a group-total row wherever a group ends. Each Next looks at the current print type
 * and at the following entry's type and Stufe, then either advances the cursor or pops an open
 * group from gruppenStack and reports it as GruppenTotal without advancing. A higher Stufe means
 * deeper nesting. After the last entry, the remaining open groups are closed one per call before
 * Next returns false. PreviousYearRecord matches the current row in the previous-year parser.
 */
using System.Collections.Generic;
using System.Linq;
using Belvara.Business.Domain;
using Belvara.Business.Kontenplan;

namespace Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes
{
    /// <summary>
    /// stellt die aufbereiteten data für den Report zur verfügung
    /// der konstruktor macht schon einiges mehr als reine Daten anlieferung,
    /// </summary>
    class ReportData
    {
        /// <summary>
        /// Kind of row the caller prints for CurrentRecord; for GruppenTotal, CurrentRecord is the
        /// group entry just popped from the stack, not the entry at the cursor.
        /// </summary>
        public enum RecordPrintTyp
        {
            GruppenTitel,
            Konto,
            Kommentar,
            Zaehler,
            Kennzahl,
            GewinnVerlust,
            GruppenTotal
        }

        public enum StufenChangeStatus
        {
            Start,
            Up,
            Stay,
            Down
        }

        /// <summary>
        /// Index into kontenplan of the last entry printed; it stays put while a group total is
        /// reported, so kontenplan[currentRecordCursor + 1] is always the next entry still to be
        /// printed.
        /// </summary>
        private int currentRecordCursor = 0;
        /// <summary>
        /// Normally kontenplan[currentRecordCursor], but the popped group entry while the print
        /// type is GruppenTotal.
        /// </summary>
        private KontenplanEintrag currentRecord;
        private RecordPrintTyp currentRecordPrintTyp;
        private VertikalVergleichswertRechner vertikalVergleichsRechner;
        /// <summary>
        /// Group entries whose title was printed and whose total is still due, innermost on top;
        /// the title step pushes them, and they are popped when a following entry is not deeper.
        /// </summary>
        private Stack<KontenplanEintrag> gruppenStack = new Stack<KontenplanEintrag>();
        /// <summary>
        /// Per-period parsers kept for the report along with the matching comparison-budget list;
        /// the cursor itself walks only kontenplan.
        /// </summary>
        List<KontenplanParser> kontenplanPerioden = new List<KontenplanParser>();
        List<KontenplanParser> kontenplanPeriodenVergleichsBudget = new List<KontenplanParser>();
        #region Auszulesende Felder
        private Budget budget;
        private Einstellungen einstellungen;
        private KontenplanParser kontenplan;
        private KontenplanParser kontenplanVergleichsBudget;
        private KontenplanParser kontenplanDataVorjahrRows = null;
        private ReportOptions kontenPlanReportOptions;

        #endregion

        #region Read-Only Properties

        /// <summary>
        /// zeiger auf den aktuellen Kontoplaneintrag
        /// alle outputs im Report beziehen sich auf den aktuellen Kontoplaneintrag
        /// </summary>
        public int CurrentRecordCursor
        {
            get { return currentRecordCursor; }
        }

        /// <summary>
        /// aktueller Kontoplan Eintrag
        /// </summary>
        public KontenplanEintrag CurrentRecord
        {
            get { return currentRecord; }
        }

        /// <summary>
        /// Vorjahreseintrag zum aktuell in bearbeitung
        /// </summary>
        public KontenplanEintrag PreviousYearRecord
        {
            get
            {
                KontenplanEintrag result = null;
                if (kontenplanDataVorjahrRows != null)
                {
                    // Matches the current row in the previous-year parser, group totals included;
                    // null when no previous-year parser is set.
                    result = kontenplanDataVorjahrRows.FindLike(currentRecord);
                }
                return result;
            }
        }

        /// <summary>
        /// aktuell ausgewerters Kontenplan
        /// </summary>
        public KontenplanParser KontenplanParser
        {
            get { return kontenplan; }
            set { kontenplan = value;}
        }

        public KontenplanParser KontenplanVergleichsBudgetParser
        {
            get { return kontenplanVergleichsBudget; }
            set { kontenplanVergleichsBudget = value;}
        }

        public List<KontenplanParser> KontenplanPeriodenParser
        {
            get { return kontenplanPerioden; }
            set { kontenplanPerioden = value;}
        }

        public List<KontenplanParser> KontenplanPeriodenVergleichsBudgetParser
        {
            get { return kontenplanPeriodenVergleichsBudget; }
            set { kontenplanPeriodenVergleichsBudget = value;}
        }

        public KontenplanParser KontenplanParserVorjahr
        {
            get { return kontenplanDataVorjahrRows; }
            set { kontenplanDataVorjahrRows = value; }
        }

        public Einstellungen Einstellungen
        {
            get { return einstellungen; }
            set { einstellungen = value; }
        }

        public VertikalVergleichswertRechner VertikalVergleichsRechner
        {
            get { return vertikalVergleichsRechner; }
            set { vertikalVergleichsRechner = value; }
        }

        public Budget Budget
        {
            get { return budget; }
            set { budget = value; }
        }

        public ReportOptions KontenPlanReportOptions
        {
            get { return kontenPlanReportOptions; }
            set { kontenPlanReportOptions = value; }
        }
        #endregion

        /// <summary>
        /// Reads from the budget argument rather than the Budget property and keeps only the cost
        /// centre's entries that have HatKontoID set.
        /// </summary>
        public List<string> BudgetKostenstellenKontoIds(Budget budget, string kostenstelleId)
        {
            // wenn kein Budget vorhanden ist, nicht mit einem NullReferencException abstürzen
            if (budget == null)
            {
                return new List<string>();
            }
            return budget
                .GetKostenstelleBudgetEintraege(kostenstelleId)
                .Where(budgetEintrag => budgetEintrag.HatKontoID)
                .Select(budgetEintrag => budgetEintrag.KontoID)
                .ToList();
        }

        /// <summary>
        /// Account ids of the argument's budget entries with a non-zero JahresBudget; an entry with
        /// zero annual budget is dropped even if it has an account.
        /// </summary>
        public List<string> BudgetKontoIds(Budget budget)
        {
            // wenn kein Budget vorhanden ist, nicht mit einem NullReferencException abstürzen
            if (budget == null)
            {
                return new List<string>();
            }
            return budget
                .GetBudgetEintraege()
                .Where(budgetEintrag => budgetEintrag.JahresBudget != 0)
                .Select(budgetEintrag => budgetEintrag.KontoID)
                .ToList();
        }

        /// <summary>
        /// Places the cursor on entry 0, printed as a group title, and returns false for an empty
        /// chart; kontenplan must be set before this call.
        /// </summary>
        public bool First()
        {
            bool result = true;

            currentRecordCursor = 0;
            currentRecordPrintTyp = RecordPrintTyp.GruppenTitel;

            if (kontenplan.Count > 0)
            {
                currentRecord = kontenplan[currentRecordCursor];
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Example: Gruppe A (Stufe 1), Konto (2), Konto (2), Gruppe B (1), Konto (2) yields, after
        /// First, title A, Konto, Konto, total A with the cursor still on entry 2, title B, Konto,
        /// total B from the end branch, and then false.
        /// </summary>
        public bool Next()
        {
            bool result = false;

            // While an entry follows the cursor, the next step depends on what was printed last;
            // titles, plain rows and closing rows each have their own transition.
            if (currentRecordCursor < kontenplan.Count - 1)
            {
                switch (currentRecordPrintTyp)
                {
                    case RecordPrintTyp.GruppenTitel:
                        result = SetNextPrintStatusFromGruppenTitel();
                        break;
                    case RecordPrintTyp.Konto:
                        result = SetNextPrintStatusFromNonGroupRow();
                        break;
                    case RecordPrintTyp.Kommentar:
                        result = SetNextPrintStatusFromNonGroupRow();
                        break;
                    case RecordPrintTyp.Zaehler:
                        // Zaehler and GewinnVerlust rows move on like a group total, which checks
                        // the open group before the next entry is printed.
                        result = SetNextPrintStatusFromGruppenTotal();
                        break;
                    case RecordPrintTyp.Kennzahl:
                        result = SetNextPrintStatusFromNonGroupRow();
                        break;
                    case RecordPrintTyp.GewinnVerlust:
                        result = SetNextPrintStatusFromGruppenTotal();
                        break;
                    case RecordPrintTyp.GruppenTotal:
                        result = SetNextPrintStatusFromGruppenTotal();
                        break;
                }
            }
            else
            {
                // nach hier kann man eigentlich nur kommen
                // wenn im kontenplan am ende mehrer gruppen geschlossen werden müssen
                // dazu her den gruppen stack durchlaufen bis die leicht wird
                // das vorletzte element muss ein gruppenTotal sein
                if (gruppenStack.Count > 0)
                {
                    currentRecord = gruppenStack.Pop();
                    currentRecordPrintTyp = RecordPrintTyp.GruppenTotal;
                    result = true;
                }

            }

            return result;
        }

        public RecordPrintTyp CurrentRecordPrintTyp
        {
            get { return currentRecordPrintTyp; }
        }

        #region private methoden
        /// <summary>
        /// Moves on from a printed group title by classifying the following entry; unless the group
        /// turns out empty, the title is pushed as an open group and the cursor advances. Types not
        /// listed, such as Fixpunkt, leave the print type at GruppenTitel.
        /// </summary>
        private bool SetNextPrintStatusFromGruppenTitel()
        {
            bool result = true;   //sollte false retouniert werden ubnd Kontenplan.datainvalid kommt true es gab einen sehr unwarscheinlichen fehler im kontenplan

            switch (kontenplan[currentRecordCursor + 1].Typ)
            {
                case KontenplanEintragTyp.Einnahme:
                case KontenplanEintragTyp.Ausgabe:
                case KontenplanEintragTyp.InterneVerrechnung:
                case KontenplanEintragTyp.AktiveBilanzkonto:
                case KontenplanEintragTyp.PassiveBilanzkonto:
                case KontenplanEintragTyp.AktiverDebitor:
                case KontenplanEintragTyp.PassiverDebitor:
                case KontenplanEintragTyp.AktiverKreditor:
                case KontenplanEintragTyp.PassiverKreditor:
                case KontenplanEintragTyp.AktiveMWSt:
                case KontenplanEintragTyp.PassiveMWSt:
                case KontenplanEintragTyp.SonstigerErtrag:
                case KontenplanEintragTyp.SonstigerAufwand:
                    currentRecordPrintTyp = RecordPrintTyp.Konto;
                    break;
                case KontenplanEintragTyp.Gruppe:
                    // A following group that is not deeper means this group has no members, so it
                    // is reported at once as its own total: the title is not pushed and the cursor
                    // stays. Example: a title at Stufe 2 before a group at Stufe 1 meets the first
                    // test when MitLeerenKontiUndGruppen is set, and the second test otherwise.
                    if (kontenplan[currentRecordCursor].Stufe == kontenplan[currentRecordCursor + 1].Stufe + 1 && KontenPlanReportOptions.MitLeerenKontiUndGruppen) //wurde eine Untergruppe ausgeblendet die alle auge waren?
                    {
                        currentRecordPrintTyp = RecordPrintTyp.GruppenTotal;
                        return true;
                    }
                    else if (kontenplan[currentRecordCursor].Stufe >= kontenplan[currentRecordCursor + 1].Stufe) //ne aktuelle ist gruppentile folge ist gruppe und die stufe ist gleich dann konto ohne gruppe
                    {
                        // eine neue Gruppe starten die bernzt aber nichts
                        currentRecordPrintTyp = RecordPrintTyp.GruppenTotal;
                        return true;
                    }
                    else //try simple on next stufe
                        currentRecordPrintTyp = RecordPrintTyp.GruppenTitel;
                    break;
                case KontenplanEintragTyp.Zaehler:
                    currentRecordPrintTyp = RecordPrintTyp.Zaehler;
                    break;
                case KontenplanEintragTyp.GewinnVerlust:
                    currentRecordPrintTyp = RecordPrintTyp.GewinnVerlust;
                    break;
                case KontenplanEintragTyp.Kommentarzeile:
                    currentRecordPrintTyp = RecordPrintTyp.Kommentar;
                    break;
                case KontenplanEintragTyp.Kennzahl:
                    currentRecordPrintTyp = RecordPrintTyp.Kennzahl;
                    break;
            }

            // result stays true in this method; only the early returns above skip the push and the
            // advance.
            if (result)
            {
                gruppenStack.Push(kontenplan[currentRecordCursor]);
                currentRecordCursor++;
                currentRecord = kontenplan[currentRecordCursor];
            }

            return result;
        }


        /// <summary>
        /// Moves on from an account, comment or key-figure row. When the following entry ends the
        /// innermost group, that group is popped and reported as GruppenTotal while the cursor
        /// stays, so the same following entry is examined again on the next call.
        /// </summary>
        private bool SetNextPrintStatusFromNonGroupRow()
        {
            bool result = true;   //sollte false retouniert werden ubnd Kontenplan.datainvalid kommt true es gab einen sehr unwarscheinlichen fehler im kontenplan

            switch (kontenplan[currentRecordCursor + 1].Typ)
            {
                //gruppe ohne konto nach  gruppe mit konten gibts nicht aber unter konten dürfte ne gruppe sein
                case KontenplanEintragTyp.Einnahme:
                case KontenplanEintragTyp.Ausgabe:
                case KontenplanEintragTyp.InterneVerrechnung:
                case KontenplanEintragTyp.AktiveBilanzkonto:
                case KontenplanEintragTyp.PassiveBilanzkonto:
                case KontenplanEintragTyp.AktiverDebitor:
                case KontenplanEintragTyp.PassiverDebitor:
                case KontenplanEintragTyp.AktiverKreditor:
                case KontenplanEintragTyp.PassiverKreditor:
                case KontenplanEintragTyp.AktiveMWSt:
                case KontenplanEintragTyp.PassiveMWSt:
                case KontenplanEintragTyp.SonstigerErtrag:
                case KontenplanEintragTyp.SonstigerAufwand:
                    currentRecordPrintTyp = RecordPrintTyp.Konto;
                    // For accounts the test compares with the Stufe of the row just printed rather
                    // than with the stack top; a shallower account ends the innermost group.
                    if (kontenplan[currentRecordCursor + 1].Stufe < currentRecord.Stufe)
                    {
                        //konto hat keine haupt Gruppe
                        currentRecord = gruppenStack.Pop();

                        result = false;
                        currentRecordPrintTyp = RecordPrintTyp.GruppenTotal;
                    }

                    break;

                case KontenplanEintragTyp.Gruppe:
                case KontenplanEintragTyp.Fixpunkt:
                    // These branches rely on an open group, because Stack.Peek throws
                    // InvalidOperationException on an empty stack; an equal or shallower Stufe
                    // means the open group ends first.
                    if (gruppenStack.Peek().Stufe >= kontenplan[currentRecordCursor + 1].Stufe)
                    {
                        currentRecord = gruppenStack.Pop();

                        result = false;
                        currentRecordPrintTyp = RecordPrintTyp.GruppenTotal;
                    }
                    else
                    {
                        // The next group is printed as a title; its title step pushes it onto
                        // the stack.
                        currentRecordPrintTyp = RecordPrintTyp.GruppenTitel;
                    }
                    break;

                case KontenplanEintragTyp.Zaehler:
                    if (gruppenStack.Peek().Stufe >= kontenplan[currentRecordCursor + 1].Stufe)
                    {
                        currentRecord = gruppenStack.Pop();

                        result = false;
                        currentRecordPrintTyp = RecordPrintTyp.GruppenTotal;
                    }
                    else
                    {
                        currentRecordPrintTyp = RecordPrintTyp.Zaehler;
                    }
                    break;

                case KontenplanEintragTyp.GewinnVerlust:
                    if (gruppenStack.Peek().Stufe >= kontenplan[currentRecordCursor + 1].Stufe)
                    {
                        currentRecord = gruppenStack.Pop();

                        result = false;
                        currentRecordPrintTyp = RecordPrintTyp.GruppenTotal;
                    }
                    else
                    {
                        currentRecordPrintTyp = RecordPrintTyp.GewinnVerlust;
                    }

                    break;

                // Comment and key-figure rows never close a group; they are printed straight away
                // at the next position.
                case KontenplanEintragTyp.Kommentarzeile:
                    currentRecordPrintTyp = RecordPrintTyp.Kommentar;
                    break;

                case KontenplanEintragTyp.Kennzahl:
                    currentRecordPrintTyp = RecordPrintTyp.Kennzahl;
                    break;
            }

            // result works as an advance flag: false means a total was reported and the cursor
            // must stay; it is then reset, so the method always reports a row.
            if (result)
            {
                currentRecordCursor++;
                currentRecord = kontenplan[currentRecordCursor];
            }
            else
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Moves on after a closing row. If the following entry is deeper than the innermost open
        /// group, or none is open, it is printed with the matching print type and the cursor
        /// advances. Otherwise another group is popped and reported, one level per call: after the
        /// total of a Stufe 2 group with its Stufe 1 parent still open, a following group at Stufe
        /// 1 first yields the parent's total and only the next call prints the new title.
        /// </summary>
        private bool SetNextPrintStatusFromGruppenTotal()
        {
            bool result = true;

            // With no group open (a fixpoint part closed) the next entry starts anew.
            if (gruppenStack.Count == 0 || kontenplan[currentRecordCursor + 1].Stufe > gruppenStack.Peek().Stufe)
            {
                switch (kontenplan[currentRecordCursor + 1].Typ)
                {
                    case KontenplanEintragTyp.Einnahme:
                    case KontenplanEintragTyp.Ausgabe:
                    case KontenplanEintragTyp.InterneVerrechnung:
                    case KontenplanEintragTyp.AktiveBilanzkonto:
                    case KontenplanEintragTyp.PassiveBilanzkonto:
                    case KontenplanEintragTyp.AktiverDebitor:
                    case KontenplanEintragTyp.PassiverDebitor:
                    case KontenplanEintragTyp.AktiverKreditor:
                    case KontenplanEintragTyp.PassiverKreditor:
                    case KontenplanEintragTyp.AktiveMWSt:
                    case KontenplanEintragTyp.PassiveMWSt:
                    case KontenplanEintragTyp.SonstigerErtrag:
                    case KontenplanEintragTyp.SonstigerAufwand:
                        currentRecordPrintTyp = RecordPrintTyp.Konto;
                        break;
                    case KontenplanEintragTyp.Gruppe:   //sollte unmöglich sein
                    case KontenplanEintragTyp.Fixpunkt:
                        currentRecordPrintTyp = RecordPrintTyp.GruppenTitel;
                        break;

                    case KontenplanEintragTyp.Zaehler:
                        currentRecordPrintTyp = RecordPrintTyp.Zaehler;
                        break;
                    case KontenplanEintragTyp.GewinnVerlust:
                        currentRecordPrintTyp = RecordPrintTyp.GewinnVerlust;
                        break;
                    case KontenplanEintragTyp.Kommentarzeile:
                        currentRecordPrintTyp = RecordPrintTyp.Kommentar;
                        break;
                    case KontenplanEintragTyp.Kennzahl:
                        currentRecordPrintTyp = RecordPrintTyp.Kennzahl;
                        break;
                }
            }
            else
            {
                currentRecord = gruppenStack.Pop();

                currentRecordPrintTyp = RecordPrintTyp.GruppenTotal;
                result = false;
            }

            // Same advance-flag use of result as in SetNextPrintStatusFromNonGroupRow.
            if (result)
            {
                currentRecordCursor++;
                currentRecord = kontenplan[currentRecordCursor];
            }
            else
            {
                result = true;
            }
            return result;
        }
        #endregion
    }
}
