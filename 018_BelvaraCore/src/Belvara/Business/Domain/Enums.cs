namespace Belvara.Business.Domain
{
    /// <summary>Kinds of accounts and cost centres of the chart of accounts.</summary>
    public enum KontoTyp
    {
        Aktiven = 1,
        Passiven,
        Aufwand,
        Ertrag,
        KostenstelleSoll,
        KostenstelleHaben,
        Hilfskostenstelle,
        Kostentraeger,
        Vorkostenstelle,
        Projektkostenstelle,
        Hauptkostenstelle,
        Fremdwaehrung,
    }

    /// <summary>Debit (Soll) or credit (Haben) side.</summary>
    public enum SollHaben
    {
        Soll,
        Haben,
    }

    /// <summary>Kinds of chart-of-accounts rows (stored as KPLAN_RECTYPE).</summary>
    public enum KontenplanEintragTyp
    {
        Gruppe,
        Konto,
        Spiegelkonto,
        Zaehler,
        Erfolg,
        Kommentarzeile,
        Kostenstelle,
        Kennzahl,
        KontoKopie1,
        KontoKopie2,
        KontoKopie3,
        KontoKopie4,
        KontoKopie5,
        KontoKopie6,
        KontoKopie7,
        KontoKopie8,
        KontoKopie9,
        KontoKopie10,
        Fixpunkt,
        Einnahme,
        Ausgabe,
        InterneVerrechnung,
        AktiveBilanzkonto,
        PassiveBilanzkonto,
        AktiverDebitor,
        PassiverDebitor,
        AktiverKreditor,
        PassiverKreditor,
        AktiveMWSt,
        PassiveMWSt,
        SonstigerErtrag,
        SonstigerAufwand,
        GewinnVerlust,
    }

    /// <summary>The ledger a booking was entered in.</summary>
    public enum BuchungsUrsprung
    {
        Hauptbuchhaltung,
        Debitorenbuchhaltung,
        Kreditorenbuchhaltung,
        WebApp,
    }

    public enum BuchungsTyp
    {
        Normal,
        /// <summary>A booking of the tax amount only.</summary>
        Steuerbuchung,
        Gutschrift,
        OpGutschrift,
        Rabatt,
        Skonto,
        Split,
        SteuerRafftRechnung,
        SteuerRechnung,
        StornoA,
        UmbuchungA,
    }

    /// <summary>Full tax rate, or flat-rate taxation (Pauschalsteuersatz).</summary>
    public enum BesteuerungsArt
    {
        NachVereinnahmtenEntgelten,
        Pauschalbesteuert,
    }

    public enum BuchungsmethodeVerwaltungsTyp
    {
        Intern,
        Extern,
    }

    /// <summary>How a distribution rule splits an amount; rules of one priority are applied in this order.</summary>
    public enum BuchungsmethodeVerteilmethodeTyp
    {
        FixbetragLeitwaehrung,
        Prozent,
        Anteil,
        UmlagenAnteil,
        Rest,
    }

    public enum ZahlungsartDebiTyp
    {
        Manuell,
    }

    public enum ZahlungsartKrediTyp
    {
        Manuell,
    }

    /// <summary>Sections of the mandate settings.</summary>
    public enum EinstellungSection
    {
        NichtDefiniert,
        Aktueller_Mandant,
        Debitoren,
        Kreditoren,
        Liq,
    }

    /// <summary>Keys of the mandate settings.</summary>
    public enum EinstellungKey
    {
        MwstAbrechnungNachPauschalSteuersatz,
        SteuerBetraegeAufFuenferRunden,
        MandantName,
        Leitwaehrung,
        VorjahresMandantVerzeichnis,
        AdressDatenquelleIstInternerAdressenstamm,
        /// <summary>Template of the payment booking text ($1 to $4).</summary>
        BuchungsText,
        SkontoKontoID,
        ErloesminderungKontoID,
        SkontoBetraegeAufFuenferRunden,
        /// <summary>The largest rest of an open item that is written off (Erlösminderung).</summary>
        ErloesminderungsLimit,
        BelegNummernkreisID,
        BelegGruppe,
        Leitwaehrungskuerzel,
    }

    /// <summary>Period of the VAT return.</summary>
    public enum MwstAbrechnungArt
    {
        Umsatzsteuerperiode_Quartal,
    }

    public enum MwstAbrechnungMethode
    {
        EffektiveVersteuerung,
        PauschaleVersteuerung,
    }

    public enum MwstAbrechnungTyp
    {
        Undefiniert,
        Abrechnung,
    }

    /// <summary>State of a bank statement line.</summary>
    public enum KontoabgleichStatus
    {
        Offen,
        Verbucht,
    }

    public enum WaehrungTyp
    {
        Leitwaehrung = 1,
        Fremdwaehrung,
    }

    /// <summary>When the rest of a debtor's open item is booked as a difference.</summary>
    public enum OpRestschuldVerbuchen
    {
        KeineErfassung,
        BeiVollstaendigemAusgleichErfassen,
        BeiNegativerBuchungErfassen,
        BeiPositiverBuchungErfassen,
    }

    /// <summary>Booking filter criteria.</summary>
    public enum FilterBuchungCriteriaID
    {
        BuchungsdatumzeitUTCVon = 1,
        SteuersatzID,
        MwstAkonto,
        HatEMwst,
        MwstFixierung,
        B2be,
        BelegGruppeEnthalten,
        BelegGruppeNichtEnthalten,
        BelegNummer,
        Benutzername,
        BruttoBetrag,
        BruttoBetragFW,
        BuchungsText,
        BuchungsText2,
        BuchungsTextExact,
        DebitorenkarteiID,
        DebitorenkarteiOPID,
        DokumentID,
        Geb,
        GegenKontoID,
        GeschaeftsfallNummer,
        HasOp,
        IDKey,
        IstDebitorenBuchung,
        IstKreditorenBuchung,
        JournalNummer,
        Journalisiert,
        KontoID,
        KostenstelleID,
        Lohn,
        NettoBetrag,
        PersonalKarteiID,
        PersonalKarteiOPID,
        SteuerBetrag,
        SteuersatzIDEnthalten,
        SteuersatzIDIstLeer,
        SteuersatzIDIstNichtLeer,
        SteuersatzIDNichtEnthalten,
        Storno,
        TimestampDatumZeitUTC,
        Transitorisch,
        UmbuchungA,
        WebApp,
    }

    public enum AnschriftTyp
    {
        Geschäftlich,
    }
}
