/*
 * Reads accounting data from SQL Server tables into domain objects: accounts, settings, tax rates,
 * bookings, open items, personal accounts, budgets, contacts and addresses. Each finder builds a
 * select on the table name that Table returns for its DbTableType. It runs the select through
 * Fill, passing parameters as alternating name and value arguments, and maps each DataRow with the
 * shared helpers of SqlFinder. Single-object lookups return null when no row matches, or an empty
 * string for a budget formula. SqlSteuersatzFinder calls SqlKontoFinder once per row to attach tax
 * accounts. The open-item and personal-account finders pick their creditor or debtor table from
 * the subledger type given at construction.
 */
using Belvara.Business.Domain;
using Belvara.Business.ExternalAddress;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Filter;
using Belvara.DAL.Finder;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Belvara.DAL.Database.Finder
{
    /// <summary>Base of the SQL Server finders: reading values of rows.</summary>
    public abstract class SqlFinder : SqlDalObject
    {
        protected SqlFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        /// <summary>
        /// Returns the column's string with trailing whitespace removed, or an empty string for a
        /// database NULL, so callers can test Length instead of null; the column must hold a
        /// string, since any other type fails the cast.
        /// </summary>
        protected static string Text(DataRow row, string column)
        {
            return row[column] is DBNull ? string.Empty : ((string)row[column]).TrimEnd();
        }

        /// <summary>
        /// Parses an integer id in invariant culture; TryParse leaves 0 when the text is empty or
        /// not an integer, so "7" gives 7 while "" or "A1" gives 0, and 0 therefore also stands for
        /// no id.
        /// </summary>
        protected static int IdAusText(string text)
        {
            int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var id);
            return id;
        }

        /// <summary>
        /// Marks the stored value as UTC without shifting it, so the database is taken to hold UTC
        /// times; the column must not be NULL.
        /// </summary>
        protected static DateTime Utc(DataRow row, string column)
        {
            return DateTime.SpecifyKind((DateTime)row[column], DateTimeKind.Utc);
        }

        /// <summary>
        /// Maps the account columns shared by the account queries; internal so
        /// SqlKontoFinder.FindMitSalden can start from it and then add balances.
        /// </summary>
        internal static Konto ToKonto(DataRow row)
        {
            return new Konto
            {
                KontoID = Text(row, "m_KtoId"),
                Bezeichnung = Text(row, "m_Descr"),
                KontoTyp = (KontoTyp)Convert.ToInt32(row["m_KtoTyp"]),
                FremdwaehrungKuerzel = Text(row, "m_CurId"),
                SteuersatzID = Text(row, "m_TaxId"),
                SaldoVortragLeitwaehrung = (decimal)row["m_Vortrag"],
                SaldoVortragFremdwaehrung = (decimal)row["m_VortragFW"],
            };
        }
    }

    public partial class SqlKontoFinder : SqlFinder, IKontoFinder
    {
        public SqlKontoFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        public Konto FindByKontoID(string kontoID)
        {
            var rows = Fill("select * from " + Table(DbTableType.Konto) + " where m_KtoId = @KtoId", "@KtoId", kontoID).Rows;
            // Only the first row is used if several share the id.
            return rows.Count == 0 ? null : ToKonto(rows[0]);
        }
    }

    public partial class SqlEinstellungFinder : SqlFinder, IEinstellungFinder
    {
        public SqlEinstellungFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        /// <summary>
        /// Always returns an Einstellungen object, with the defaults from ToEinstellungen when no
        /// row matches; the enum names are compared as strings against m_Section and m_Key.
        /// </summary>
        public Einstellungen FindBySectionAndKey(EinstellungSection section, EinstellungKey key)
        {
            return ToEinstellungen(Fill("select * from " + Table(DbTableType.Einstellung) + " where m_Section = @Section and m_Key = @Key",
                "@Section", section.ToString(), "@Key", key.ToString()));
        }

        public Einstellungen FindAll()
        {
            return ToEinstellungen(Fill("select * from " + Table(DbTableType.Einstellung)));
        }

        /// <summary>The stored settings; the business year is the mandate's fiscal year.</summary>
        private Einstellungen ToEinstellungen(DataTable table)
        {
            // The business year's bounds come from the mandate configuration, not from the table:
            // local midnight on 1 January and on 31 December of that year, converted to UTC, so
            // the end bound is the start of 31 December.
            int jahr = DbAccess.MandateConfiguration.MandateFiscalYear;
            var einstellungen = new Einstellungen
            {
                Leitwaehrung = string.Empty,
                VorjahresMandantVerzeichnis = string.Empty,
                GeschaeftsjahrVonDatumUTC = new DateTime(jahr, 1, 1, 0, 0, 0, DateTimeKind.Local).ToUniversalTime(),
                GeschaeftsjahrBisDatumUTC = new DateTime(jahr, 12, 31, 0, 0, 0, DateTimeKind.Local).ToUniversalTime(),
            };
            foreach (DataRow row in table.Rows)
            {
                string section = Text(row, "m_Section"), key = Text(row, "m_Key"), wert = Text(row, "m_Value");
                // Every row is kept under "section.key", whatever its section; a later row with
                // the same pair overwrites an earlier one.
                einstellungen.Werte[section + "." + key] = wert;
                // Only the current-mandate section fills the typed properties, and only for keys
                // that parse as an EinstellungKey; other rows leave those properties at their
                // defaults.
                if (section != EinstellungSection.Aktueller_Mandant.ToString() || !Enum.TryParse(key, out EinstellungKey einstellungKey))
                {
                    continue;
                }
                switch (einstellungKey)
                {
                    case EinstellungKey.MandantName: einstellungen.MandantName = wert; break;
                    case EinstellungKey.Leitwaehrung: einstellungen.Leitwaehrung = wert; break;
                    case EinstellungKey.VorjahresMandantVerzeichnis: einstellungen.VorjahresMandantVerzeichnis = wert; break;
                    // Flags are true only for the exact text "1"; "0", "true" or an empty value
                    // all give false.
                    case EinstellungKey.MwstAbrechnungNachPauschalSteuersatz: einstellungen.MwstAbrechnungNachPauschalSteuersatz = wert == "1"; break;
                    case EinstellungKey.SteuerBetraegeAufFuenferRunden: einstellungen.SteuerBetraegeAufFuenferRunden = wert == "1"; break;
                    case EinstellungKey.AdressDatenquelleIstInternerAdressenstamm: einstellungen.AdressDatenquelleIstInternerAdressenstamm = wert == "1"; break;
                }
            }
            return einstellungen;
        }
    }

    public partial class SqlSteuersatzFinder : SqlFinder, ISteuersatzFinder
    {
        public SqlSteuersatzFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        /// <summary>
        /// Returns all tax rates ordered by id; with mitSteuerKonto each row costs one more query
        /// for its tax account, which is null when no account with that id exists.
        /// </summary>
        public Steuersaetze FindAll(bool mitSteuerKonto)
        {
            var steuersaetze = new Steuersaetze();
            // One account finder serves every row and uses this finder's DbAccess.
            var kontoFinder = new SqlKontoFinder(DbAccess);
            foreach (DataRow row in Fill("select * from " + Table(DbTableType.Steuersatz) + " order by m_Id").Rows)
            {
                steuersaetze.Add(new Steuersatz
                {
                    SteuersatzID = Text(row, "m_Id"),
                    SteuersatzFaktor = (decimal)row["m_Rate"],
                    PauschalSteuersatzFaktor = (decimal)row["m_PauschalRate"],
                    QuoteFaktor = (decimal)row["m_Quote"],
                    HatQuote = (bool)row["m_HatQuote"],
                    EingabewertIstNettobetrag = (bool)row["m_IstNetto"],
                    Buchungstext = Text(row, "m_BuchText"),
                    SteuerKonto = mitSteuerKonto ? kontoFinder.FindByKontoID(Text(row, "m_KtoId")) : null,
                });
            }
            return steuersaetze;
        }
    }

    public partial class SqlBuchungFinder : SqlFinder, IBuchungFinder
    {
        public SqlBuchungFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        /// <summary>The bookings that meet the filter's booking criteria (see ISqlGenerator.WhereEqualsFilter).</summary>
        public List<Buchung> FindAll(IFilter filter)
        {
            // WhereEqualsFilter turns the filter into a where text and parameters for the booking
            // table; an empty text means no criteria, so no where clause is added.
            DbAccess.SqlGenerator.WhereEqualsFilter(filter, new DbTableNameProvider(new DbTableProperties(DbTableType.Buchung), DbAccess.SqlGenerator), out var where, out var filterParameters);
            // Parameters are flattened into alternating name and value entries, the form Find
            // passes on to Fill; two parameters become four array items.
            return Find(where.Length == 0 ? string.Empty : " where " + where,
                filterParameters.SelectMany(p => new object[] { p.ParameterName, p.Value }).ToArray());
        }

        public List<Buchung> FindByPkID(int pkID)
        {
            return Find(" where PkKey = @PkKey", "@PkKey", pkID);
        }

        public List<Buchung> FindByBelegNummer(int belegNummer)
        {
            return Find(" where beleg = @BelegNr", "@BelegNr", belegNummer);
        }

        /// <summary>
        /// Returns bookings by voucher and, within a voucher, by line index; [index] is bracketed
        /// because index is a reserved word in SQL Server. The where text must start with a space.
        /// </summary>
        private List<Buchung> Find(string where, params object[] parameters)
        {
            return Fill("select * from " + Table(DbTableType.Buchung) + where + " order by beleg, [index]", parameters).Rows
                .Cast<DataRow>().Select(row => new Buchung
                {
                    // RecordId goes through Convert so any integer column width fits; the other
                    // integer and flag columns are cast directly and must hold exactly int and bit
                    // values, and enum columns are cast from int without range checks.
                    RecordId = Convert.ToInt64(row["RecordId"]),
                    BelegNummer = (int)row["beleg"],
                    Position = (int)row["index"],
                    BuchungsDatumZeitUTC = Utc(row, "date"),
                    KontoID = Text(row, "konto"),
                    SollHaben = (SollHaben)(int)row["fhaben"],
                    BuchungsTyp = (BuchungsTyp)(int)row["buchtype"],
                    BuchungsUrsprung = (BuchungsUrsprung)(int)row["origin"],
                    BuchungsText = Text(row, "m_BuchText"),
                    NettoBetragLeitwaehrung = (decimal)row["amount"],
                    SteuerBetragLeitwaehrung = (decimal)row["tax"],
                    BruttoBetragFremdwaehrung = (decimal)row["fwamount"],
                    SteuersatzID = Text(row, "taxid"),
                    MwstFixierNummer = (int)row["m_MwstFix"],
                    IstOPBuchung = (bool)row["m_IsOp"],
                    IstEntstehungsbuchungOP = (bool)row["firstBOP"],
                    OpID = Text(row, "OpId"),
                    PkID = (int)row["PkKey"],
                    JournalzeilenNummer = (int)row["m_JourNr"],
                }).ToList();
        }
    }

    public partial class SqlOffenerPostenFinder : SqlFinder, IOffenerPostenFinder
    {
        /// <summary>
        /// Decides between the creditor and the debtor tables for every query of this instance.
        /// </summary>
        private readonly NebenbuecherTyp nebenbuecherTyp;

        public SqlOffenerPostenFinder(DbAccess.DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp) : base(dbAccess)
        {
            this.nebenbuecherTyp = nebenbuecherTyp;
        }

        private string OpTable
        {
            // Kreditoren selects the creditor table; every other value selects the debtor table.
            get { return Table(nebenbuecherTyp == NebenbuecherTyp.Kreditoren ? DbTableType.OffenerPostenKreditor : DbTableType.OffenerPostenDebitor); }
        }

        public OffenerPosten FindByOpID(string opID)
        {
            // Returns the first match in m_OpId order, or null when none.
            return Find(" where m_OpId = @OpId", "@OpId", opID).FirstOrDefault();
        }

        public List<OffenerPosten> FindByPkID(int pkID)
        {
            return Find(" where m_PkKey = @PkKey", "@PkKey", pkID);
        }

        /// <summary>
        /// Rows come ordered by open-item id; the subledger type is copied from the finder, not
        /// read from the row.
        /// </summary>
        private List<OffenerPosten> Find(string where, params object[] parameters)
        {
            return Fill("select * from " + OpTable + where + " order by m_OpId", parameters).Rows.Cast<DataRow>().Select(row => new OffenerPosten
            {
                // m_ZbId is stored as text and parsed with IdAusText, so an empty or non-numeric
                // payment term becomes 0; m_OpDatum keeps its stored DateTimeKind, unlike booking
                // dates, which Utc marks as UTC.
                RecordId = Convert.ToInt64(row["RecordId"]),
                OpID = Text(row, "m_OpId"),
                PkID = (int)row["m_PkKey"],
                NebenbuecherTyp = nebenbuecherTyp,
                ZahlungsbedingungID = IdAusText(Text(row, "m_ZbId")),
                RechnungsDatum = (DateTime)row["m_OpDatum"],
                BuchungsText = Text(row, "m_BuchText"),
                BruttoSaldoLeitwaehrung = (decimal)row["m_Saldo"],
                BruttoSaldoFremdwaehrung = (decimal)row["m_SaldoFW"],
            }).ToList();
        }
    }

    public partial class SqlPersonenkontoFinder : SqlFinder, IPersonenkontoFinder
    {
        private readonly NebenbuecherTyp nebenbuecherTyp;

        public SqlPersonenkontoFinder(DbAccess.DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp) : base(dbAccess)
        {
            this.nebenbuecherTyp = nebenbuecherTyp;
        }

        public Personenkonto FindByPkID(int pkID)
        {
            return Find(" where pk.m_PkKey = @PkKey", "@PkKey", pkID).FirstOrDefault();
        }

        public List<Personenkonto> FindAll()
        {
            return Find(string.Empty);
        }

        /// <summary>
        /// Joins the account table only for its account type; the left outer join keeps personal
        /// accounts whose account id has no row there, and a where text must use the pk alias, as
        /// FindByPkID does.
        /// </summary>
        private List<Personenkonto> Find(string where, params object[] parameters)
        {
            var tableType = nebenbuecherTyp == NebenbuecherTyp.Kreditoren ? DbTableType.PersonenkontoKreditor : DbTableType.PersonenkontoDebitor;
            var sql = "select pk.*, k.m_KtoTyp from " + Table(tableType) + " pk left outer join " + Table(DbTableType.Konto)
                + " k on k.m_KtoId = pk.m_KtoId" + where + " order by pk.m_PkKey";
            var result = new List<Personenkonto>();
            foreach (DataRow row in Fill(sql, parameters).Rows)
            {
                // Kreditoren builds a creditor object, any other type a debtor object; each gets
                // the table properties of the table it was read from.
                Personenkonto pk = nebenbuecherTyp == NebenbuecherTyp.Kreditoren ? (Personenkonto)new PersonenkontoKredi() : new PersonenkontoDebi();
                pk.TableProperties = new DbTableProperties(tableType);
                pk.PkID = (int)row["m_PkKey"];
                pk.NebenbuecherTyp = nebenbuecherTyp;
                pk.AdresseID = Text(row, "m_AdrId");
                pk.Kurzname = Text(row, "m_SortId2");
                pk.Bezeichnung = Text(row, "m_Bezeichnung2");
                pk.BezeichnungObsolet = Text(row, "m_DescrObsolet");
                pk.Kontaktperson = Text(row, "m_Kontaktperson");
                pk.TelefonKontaktperson = Text(row, "m_TelKontakt");
                pk.KontoID = Text(row, "m_KtoId");
                // KontoIsHaben is false when no matching account row exists, because the join then
                // yields NULL for m_KtoTyp; otherwise a temporary Konto decides from the type.
                pk.KontoIsHaben = !(row["m_KtoTyp"] is DBNull) && new Konto { KontoTyp = (KontoTyp)(int)row["m_KtoTyp"] }.IstHabenKonto;
                pk.ZahlungsbedingungID = IdAusText(Text(row, "m_ZbId"));
                // Any non-blank currency code counts as having a currency; IstFremdwaehrungsPK is
                // read separately from m_IsFW.
                pk.HasCurrency = Text(row, "m_CurId").Length > 0;
                pk.IstFremdwaehrungsPK = Convert.ToBoolean(row["m_IsFW"]);
                // The counters go through Convert.ToInt16, so a stored count above 32767 throws an
                // OverflowException.
                pk.AnzahlOffenePosten = Convert.ToInt16(row["m_AnzOp"]);
                pk.AnzahlSollBuchungen = Convert.ToInt16(row["m_NSoll"]);
                pk.AnzahlHabenBuchungen = Convert.ToInt16(row["m_NHaben"]);
                pk.UmsatzAktuellesJahrLeitwaehrung = (decimal)row["m_Umsatz"];
                pk.TotalSollBuchungenLeitwaehrung = (decimal)row["m_Soll"];
                pk.TotalHabenBuchungenLeitwaehrung = (decimal)row["m_Haben"];
                pk.TotalSollBuchungenFremdwaehrung = (decimal)row["m_SollFW"];
                pk.TotalHabenBuchungenFremdwaehrung = (decimal)row["m_HabenFW"];
                pk.SaldoVortragLeitwaehrung = (decimal)row["m_Vortrag"];
                pk.SaldoVortragFremdwaehrung = (decimal)row["m_VortragFW"];
                // Reset after every property is set, so the loaded object starts as unchanged.
                pk.IsDirty = false;
                result.Add(pk);
            }
            return result;
        }
    }

    public partial class SqlBudgetFinder : SqlFinder, IBudgetFinder
    {
        /// <summary>
        /// Every Monat value, read once; each names a month column of the budget entry table.
        /// </summary>
        private static readonly Monat[] Monate = (Monat[])Enum.GetValues(typeof(Monat));

        public SqlBudgetFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        /// <summary>
        /// Returns null when no budget header matches; without mitEintraegen only the id and
        /// description are filled.
        /// </summary>
        public Budget FindByBudgetID(int budgetID, bool mitEintraegen)
        {
            var rows = Fill("select * from " + Table(DbTableType.Budget) + " where m_BudgetId = @BudgetId", "@BudgetId", budgetID).Rows;
            if (rows.Count == 0)
            {
                return null;
            }
            var budget = new Budget { BudgetID = budgetID, Bezeichnung = Text(rows[0], "m_Descr") };
            if (mitEintraegen)
            {
                // The inner join drops entries whose account id has no account row; the left join
                // keeps entries whose cost centre has none.
                var sql = "select e.*, k.m_KtoTyp, kst.m_KtoTyp as m_KstTyp from " + Table(DbTableType.BudgetEintrag) + " e"
                    + " inner join " + Table(DbTableType.Konto) + " k on k.m_KtoId = e.m_KtoId"
                    + " left outer join " + Table(DbTableType.Konto) + " kst on kst.m_KtoId = e.m_KstId"
                    + " where e.m_BudgetId = @BudgetId order by e.m_KtoId, e.m_KstId";
                foreach (DataRow row in Fill(sql, "@BudgetId", budgetID).Rows)
                {
                    // An empty cost-centre id means no cost centre; a cost-centre id without an
                    // account row gets the type KostenstelleSoll.
                    var eintrag = new BudgetEintrag
                    {
                        Konto = new Konto { KontoID = Text(row, "m_KtoId"), KontoTyp = (KontoTyp)(int)row["m_KtoTyp"] },
                        Kostenstelle = Text(row, "m_KstId").Length == 0 ? null
                            : new Konto { KontoID = Text(row, "m_KstId"), KontoTyp = row["m_KstTyp"] is DBNull ? KontoTyp.KostenstelleSoll : (KontoTyp)(int)row["m_KstTyp"] },
                    };
                    foreach (var monat in Monate)
                    {
                        // The column name is m_M plus the month's numeric value in two digits, so
                        // a value of 3 reads m_M03.
                        eintrag[monat] = (decimal)row["m_M" + ((int)monat).ToString("D2")];
                    }
                    // Reset after the months are set, so the loaded entry starts as unchanged.
                    eintrag.IsDirty = false;
                    budget.Add(eintrag);
                }
            }
            return budget;
        }

        public string FindBudgetFormel(int budgetFormelID)
        {
            var rows = Fill("select m_Formel from " + Table(DbTableType.BudgetFormel) + " where m_FormelId = @FormelId", "@FormelId", budgetFormelID).Rows;
            // An unknown formula id gives an empty string rather than null.
            return rows.Count == 0 ? string.Empty : Text(rows[0], "m_Formel");
        }
    }

    public class SqlExternerKontaktFinder : SqlFinder, IExternerKontaktFinder
    {
        public SqlExternerKontaktFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        public Kontakt FindByAdresseID(string adresseID, KontaktTyp kontaktTyp)
        {
            // Of several contacts of one kind for an address, the one that sorts first by m_KontNr
            // is returned.
            var rows = Fill("select * from " + Table(DbTableType.Kontakt) + " where m_AdrId = @AdrId and m_Typ = @Typ order by m_KontNr",
                "@AdrId", adresseID, "@Typ", (int)kontaktTyp).Rows;
            return rows.Count == 0 ? null : new Kontakt
            {
                KontaktID = Text(rows[0], "m_KontNr"),
                AdresseID = Text(rows[0], "m_AdrId"),
                Vorname = Text(rows[0], "m_Vorname"),
                Name = Text(rows[0], "m_Name"),
            };
        }
    }

    public class SqlExterneAnschriftFinder : SqlFinder, IExterneAnschriftFinder
    {
        public SqlExterneAnschriftFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        public Anschrift FindByKontaktNrAndAnschriftTyp(string kontaktNr, AnschriftTyp anschriftTyp)
        {
            var rows = Fill("select * from " + Table(DbTableType.Anschrift) + " where m_KontNr = @KontNr and m_Typ = @Typ",
                "@KontNr", kontaktNr, "@Typ", (int)anschriftTyp).Rows;
            // Only the contact number and business phone are mapped; with several rows the first
            // one the database returns is used, as the query has no order.
            return rows.Count == 0 ? null : new Anschrift { KontNr = Text(rows[0], "m_KontNr"), TelefonnummerGeschaeft = Text(rows[0], "m_TelGeschaeft") };
        }
    }
}
