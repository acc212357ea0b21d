namespace Belvara.Business.Domain
{
    /// <summary>Bookings that open or close an account for the year (carried-forward balances) and are hidden in account sheets on request.</summary>
    public enum TransitorischerBuchungsTyp
    {
        None,
        KontoEroeffnung,
        KontoAbschluss,
    }

    public enum OffenerPostenTyp
    {
        Faktura,
        Akontozahlung,
    }

    /// <summary>Whether a row of the chart is an account or a cost centre (Stelle).</summary>
    public enum KontoKostenstelle
    {
        Konto,
        Stelle,
    }

    /// <summary>Category of an account as the raw SQL of the reports reads it (ktype).</summary>
    public enum KontoKategorie
    {
        Aktiven,
        Passiven,
        Aufwand,
        Ertrag,
    }

    public enum AuswahlKontoTyp
    {
        Alle,
        Konten,
        Kostenstellen,
    }

    public enum AuswahlSollHaben
    {
        Soll,
        Haben,
    }

    public enum BuchungSortOrder
    {
        BelegNrPosition,
        GegenkontoBelegNrPosition,
    }

    public enum PersonenkontoFilterType
    {
        Alle,
        Aktive,
    }

    /// <summary>State of a stored record.</summary>
    public enum StatusCode
    {
        ValidAndCompleted,
        NotValid,
    }

    /// <summary>The entry mask a booking was entered with.</summary>
    public enum BuchungsMaskeTyp
    {
        Standard,
    }

    /// <summary>The main groups of the chart of accounts.</summary>
    public enum KontenplanHauptGruppen
    {
        BilanzAktiven,
        BilanzPassiven,
        ErfolgAufwand,
        ErfolgErtrag,
    }

    /// <summary>What a chart row is compared with vertically (its share of a base).</summary>
    public enum KontenplanVertikalVergleichsTyp
    {
        Sachkonto,
        Saldo_Konten,
        Aktiven,
        Passiven,
        Ertrag,
        OP_Debitoren,
        Kreditoren,
    }
}
