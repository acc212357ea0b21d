/*
 * Loads bank statements, their positions and position details, internal banks, payment terms and
 * currency rates by id. Each lookup runs one parameterised select on the table given by Table and
 * maps the row with SqlFinder's helpers. Single lookups return null when no row matches, and
 * FindKurs returns null when no rate exists on or before the date.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.DAL.Finder;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Belvara.DAL.Database.Finder
{
    public partial class SqlKontoauszugFinder : SqlFinder, IKontoauszugFinder
    {
        public SqlKontoauszugFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        /// <summary>
        /// Removes duplicate ids first, then runs one query per id; ids without a row add nothing,
        /// and results follow the first occurrence of each id.
        /// </summary>
        public List<KontoauszugPositionDetail> FindDetailsByIDs(IEnumerable<string> positionDetailIDs)
        {
            var result = new List<KontoauszugPositionDetail>();
            foreach (var id in positionDetailIDs.Distinct())
            {
                foreach (DataRow row in Fill("select * from " + Table(DbTableType.KontoauszugPositionDetail) + " where m_DetailId = @DetailId", "@DetailId", id).Rows)
                {
                    var detail = new KontoauszugPositionDetail
                    {
                        PositionDetailID = Text(row, "m_DetailId"),
                        PositionID = Text(row, "m_PosId"),
                        Betrag = (decimal)row["m_Betrag"],
                        BetragWaehrung = Text(row, "m_CurId"),
                        Referenz = Text(row, "m_Referenz"),
                        KontoabgleichStatus = (KontoabgleichStatus)(int)row["m_Status"],
                        BelegNummer = (int)row["m_BelegNr"],
                        Kontoinhaber = Text(row, "m_Kontoinhaber"),
                    };
                    // Reset after mapping so the loaded detail starts as unchanged.
                    detail.IsDirty = false;
                    result.Add(detail);
                }
            }
            return result;
        }

        public KontoauszugPosition FindPosition(string positionID)
        {
            var rows = Fill("select * from " + Table(DbTableType.KontoauszugPosition) + " where m_PosId = @PosId", "@PosId", positionID).Rows;
            // The booking date is marked UTC through Utc, while the statement date in
            // FindKontoauszug keeps its stored kind.
            return rows.Count == 0 ? null : new KontoauszugPosition
            {
                PositionID = Text(rows[0], "m_PosId"),
                KontoauszugID = Text(rows[0], "m_KaId"),
                Buchungsdatum = Utc(rows[0], "m_Buchungsdatum"),
                Text = Text(rows[0], "m_Text"),
            };
        }

        public Kontoauszug FindKontoauszug(string kontoauszugID)
        {
            var rows = Fill("select * from " + Table(DbTableType.Kontoauszug) + " where m_KaId = @KaId", "@KaId", kontoauszugID).Rows;
            return rows.Count == 0 ? null : new Kontoauszug
            {
                KontoauszugID = Text(rows[0], "m_KaId"),
                InterneBankID = Text(rows[0], "m_BankId"),
                Datum = (DateTime)rows[0]["m_Datum"],
            };
        }

        public InterneBank FindInterneBank(string interneBankID)
        {
            var rows = Fill("select * from " + Table(DbTableType.InterneBank) + " where m_BankId = @BankId", "@BankId", interneBankID).Rows;
            return rows.Count == 0 ? null : new InterneBank
            {
                InterneBankID = Text(rows[0], "m_BankId"),
                Bezeichnung = Text(rows[0], "m_Descr"),
                FibuKontoID = Text(rows[0], "m_KtoId"),
            };
        }
    }

    public partial class SqlZahlungsbedingungFinder : SqlFinder, IZahlungsbedingungFinder
    {
        public SqlZahlungsbedingungFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        public Zahlungsbedingung FindByZahlungsbedingungID(int zahlungsbedingungID)
        {
            // m_ZbId is a text column, so the id is compared in its string form; the returned
            // object reuses the requested id rather than reading it back.
            var rows = Fill("select * from " + Table(DbTableType.Zahlungsbedingung) + " where m_ZbId = @ZbId", "@ZbId", zahlungsbedingungID.ToString()).Rows;
            return rows.Count == 0 ? null : new Zahlungsbedingung
            {
                ZahlungsbedingungID = zahlungsbedingungID,
                TageNetto = (int)rows[0]["m_TageNetto"],
                Skonto1Tage = (int)rows[0]["m_Skonto1Tage"],
                Skonto1Prozent = (decimal)rows[0]["m_Skonto1Satz"],
                Skonto2Tage = (int)rows[0]["m_Skonto2Tage"],
                Skonto2Prozent = (decimal)rows[0]["m_Skonto2Satz"],
            };
        }
    }

    public partial class SqlWaehrungskursFinder : SqlFinder, IWaehrungskursFinder
    {
        public SqlWaehrungskursFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        public decimal? FindKurs(string waehrungKuerzel, DateTime datum)
        {
            // Takes the most recent rate dated on or before the given date: with rates dated day 1
            // and day 15, a lookup on day 10 returns the day-1 rate.
            var rows = Fill("select top 1 m_Kurs from " + Table(DbTableType.Waehrungskurs) + " where m_CurId = @CurId and m_Datum <= @Datum order by m_Datum desc",
                "@CurId", waehrungKuerzel, "@Datum", datum).Rows;
            // Null means the currency has no rate up to that date.
            return rows.Count == 0 ? (decimal?)null : (decimal)rows[0]["m_Kurs"];
        }
    }
}
