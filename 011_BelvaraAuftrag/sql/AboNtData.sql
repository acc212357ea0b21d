-- Schema of the subscription (Abo) tables of the records in src/AboNtData.
-- Columns and types follow the INSERT lists, parameters and ReadData of the records; the key
-- read back after an insert is the IDENTITY column.

CREATE TABLE Abo_Abolauf (
    AdrNr int NULL,
    Kdnr nvarchar(10) NULL,
    Firma nvarchar(40) NULL,
    PLZ nvarchar(10) NULL,
    Ort nvarchar(40) NULL,
    Code nvarchar(20) NULL,
    ID_ZahlBed nvarchar(5) NULL,
    Markiert nvarchar(10) NULL,
    [ABC-Kunde] nvarchar(1) NULL,
    Mutation datetime NULL,
    SprachCode nvarchar(1) NULL
);
CREATE TABLE Abo_Adresse (
    Auto_Laufnr int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    AboNr nvarchar(10) NULL,
    [Begin] datetime NULL,
    Ende datetime NULL,
    Zyklus nvarchar(50) NULL,
    ZyklenAnzahl smallint NULL,
    RechZyklus nvarchar(50) NULL,
    RechZyklenAnzahl smallint NULL,
    Rechnung_Letzte datetime NULL,
    Rechnung_Naechste datetime NULL,
    IZeichen nvarchar(20) NULL,
    IBestellung nvarchar(50) NULL,
    AboTyp nvarchar(50) NULL,
    Bemerkung nvarchar(50) NULL,
    AdrNr int NULL,
    Kdnr nvarchar(10) NULL,
    Firma nvarchar(40) NULL,
    PLZ nvarchar(10) NULL,
    Ort nvarchar(40) NULL,
    AdrNrLiefer int NULL,
    KdnrLiefer nvarchar(10) NULL,
    LieferFirma nvarchar(40) NULL,
    LieferPLZ nvarchar(10) NULL,
    LieferOrt nvarchar(40) NULL,
    Auto_DokVorlageNr int NULL,
    Bezeichnung_Versandart nvarchar(30) NULL,
    ID_ZahlBed nvarchar(5) NULL,
    ID_Zuschlag int NULL,
    ZuschlagBetrag float NULL,
    ZuschlagProzent float NULL,
    ID_Abzug int NULL,
    AbzugBetrag float NULL,
    ABzugProzent float NULL,
    Aktiv bit NULL,
    Code nvarchar(20) NULL,
    Name nvarchar(20) NULL
);
CREATE TABLE Abo_AdressenVariablen (
    AboNr nvarchar(10) NULL,
    Feldbezeichnung nvarchar(50) NULL,
    Bezeichnung nvarchar(50) NULL,
    Inhalt nvarchar(50) NULL
);
CREATE TABLE Abo_Auswertungen (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Typ nvarchar(50) NULL,
    Name nvarchar(50) NULL,
    Filename nvarchar(50) NULL,
    [Index] smallint NULL,
    PrintDef smallint NULL
);
CREATE TABLE Abo_DokVorlage (
    Auto_DokVorlageNr int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    DokVorlage nvarchar(50) NULL,
    DokTyp nvarchar(50) NULL,
    ID_Zuschlag int NULL,
    ZuschlagBetrag float NULL,
    ZuschlagProzent float NULL,
    ID_Abzug int NULL,
    AbzugBetrag float NULL,
    ABzugProzent float NULL,
    Sprache nvarchar(1) NULL,
    MWStArt nvarchar(6) NULL,
    Waehrung nvarchar(5) NULL
);
CREATE TABLE Abo_DokVorlageDetail (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Auto_DokVorlageNr int NULL,
    Zeilennummer float NULL,
    Autom_ArtikelNr int NULL,
    ArtNr nvarchar(20) NULL,
    ArtBez nvarchar(80) NULL,
    Anz float NULL,
    Mengeneinheit nvarchar(8) NULL,
    VP float NULL,
    Rabatt float NULL,
    MWSTCode nvarchar(5) NULL,
    Ertragskonto nvarchar(10) NULL,
    PosiTot float NULL,
    PosiTotLW float NULL,
    PosiTyp nvarchar(1) NULL,
    Marge float NULL,
    EP float NULL,
    PosiSteuerung nvarchar(1) NULL,
    Kostenstelle nvarchar(13) NULL,
    SerNrID int NULL,
    SerNr nvarchar(30) NULL,
    Einzelgewicht float NULL,
    TotalGewicht float NULL,
    Verkaufseinheit float NULL,
    Gruppe nvarchar(50) NULL
);
CREATE TABLE Abo_Feldaliase (
    Feldbezeichnung nvarchar(50) NULL,
    Bezeichnung nvarchar(50) NULL,
    Typ nvarchar(50) NULL,
    Vorgabe nvarchar(50) NULL,
    VorgabeF nvarchar(50) NULL,
    VorgabeE nvarchar(50) NULL
);
CREATE TABLE Abo_History (
    Produktionsdatum datetime NULL,
    AboNr nvarchar(10) NULL,
    DokNr nvarchar(15) NULL
);
CREATE TABLE Abo_IndiPos (
    AboNr nvarchar(10) NULL,
    Zeilennummer float NULL,
    Autom_ArtikelNr int NULL,
    ArtNr nvarchar(20) NULL,
    ArtBez nvarchar(80) NULL,
    Anz float NULL,
    Mengeneinheit nvarchar(8) NULL,
    VP float NULL,
    Rabatt float NULL,
    MWSTCode nvarchar(5) NULL,
    Ertragskonto nvarchar(10) NULL,
    PosiTot float NULL,
    PosiTotLW float NULL,
    PosiTyp nvarchar(1) NULL,
    Marge float NULL,
    EP float NULL,
    PosiSteuerung nvarchar(1) NULL,
    Kostenstelle nvarchar(13) NULL,
    SerNrID int NULL,
    SerNr nvarchar(30) NULL,
    Einzelgewicht float NULL,
    TotalGewicht float NULL,
    Verkaufseinheit float NULL,
    Gruppe nvarchar(50) NULL
);
CREATE TABLE Abo_LaufAdr (
    Auto_LaufNr int NULL,
    AboNr nvarchar(10) NULL
);
CREATE TABLE Abo_Mandant (
    Auto_MandantID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Pfad nvarchar(200) NULL,
    PfadFaktNT nvarchar(200) NULL,
    AboNr int NULL,
    IndiPos bit NULL,
    RechDatum bit NULL,
    VP_Vorlage bit NULL,
    VP_IndiPos bit NULL,
    Mandant nvarchar(50) NULL,
    VP_Dialog bit NULL,
    AutoAbgleich bit NULL,
    NaechstRech bit NULL
);
CREATE TABLE ABO_PosiFld (
    FldID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ID smallint NULL,
    DbFldname nvarchar(20) NULL,
    SpTitel nvarchar(20) NULL,
    DfltBreite smallint NULL,
    FldTyp nvarchar(10) NULL,
    Color int NULL,
    DispFormat nvarchar(10) NULL,
    ReadOnly bit NULL,
    Visible bit NULL,
    Button bit NULL,
    PickList bit NULL,
    Standard bit NULL,
    OnChange nvarchar(20) NULL,
    OnClick nvarchar(20) NULL,
    Markiert nvarchar(1) NULL
);
CREATE TABLE Abo_Produktionslauf (
    Auto_LaufNr int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Datum datetime NULL,
    UZeichen nvarchar(20) NULL,
    Feld1 nvarchar(50) NULL,
    Feld2 nvarchar(50) NULL,
    Feld3 nvarchar(50) NULL,
    Feld4 nvarchar(50) NULL,
    Feld5 nvarchar(50) NULL,
    OP1 nvarchar(10) NULL,
    OP2 nvarchar(10) NULL,
    OP3 nvarchar(10) NULL,
    OP4 nvarchar(10) NULL,
    OP5 nvarchar(10) NULL,
    Bed1 nvarchar(50) NULL,
    Bed2 nvarchar(50) NULL,
    Bed3 nvarchar(50) NULL,
    Bed4 nvarchar(50) NULL,
    Bed5 nvarchar(50) NULL,
    Verk1 nvarchar(10) NULL,
    Verk2 nvarchar(10) NULL,
    Verk3 nvarchar(10) NULL,
    Verk4 nvarchar(10) NULL,
    FaelligBis datetime NULL,
    AboTyp nvarchar(50) NULL,
    Code1 nvarchar(50) NULL,
    Code2 nvarchar(50) NULL,
    Code3 nvarchar(50) NULL,
    Code4 nvarchar(50) NULL,
    Code5 nvarchar(50) NULL,
    Code6 nvarchar(50) NULL
);
CREATE TABLE Abo_Provlauf (
    Auto_LaufNr int NULL,
    AboNr nvarchar(10) NULL,
    ArtNummer nvarchar(20) NULL,
    Autom_ArtikelNr int NULL,
    NeuWert float NULL,
    AltWert float NULL,
    Menge float NULL
);
CREATE TABLE Abo_Resultat (
    AboNr nvarchar(10) NULL,
    [Begin] datetime NULL,
    Ende datetime NULL,
    AboTyp nvarchar(50) NULL,
    Kdnr nvarchar(10) NULL,
    Firma nvarchar(40) NULL,
    PLZ nvarchar(10) NULL,
    Ort nvarchar(40) NULL,
    Code nvarchar(20) NULL,
    RechZyklus nvarchar(50) NULL,
    Rechnung_Letzte datetime NULL,
    Rechnung_Naechste datetime NULL,
    DokVorlage nvarchar(50) NULL,
    Markiert nvarchar(10) NULL,
    [ABC-Kunde] nvarchar(1) NULL,
    Mutation datetime NULL,
    SprachCode nvarchar(1) NULL
);
CREATE TABLE Abo_VarMenge (
    Auto_LaufNr int NULL,
    AboNr nvarchar(10) NULL,
    ArtNummer nvarchar(20) NULL,
    Autom_ArtikelNr int NULL,
    NeuWert float NULL,
    AltWert float NULL,
    Menge float NULL
);
