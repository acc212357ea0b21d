-- Schema of a Belvara mandate database (one fiscal year), T-SQL for SQL Server.
-- Tables are named after Belvara.Components.DbTableType; columns as the DAL finders/writers
-- and the reporting add-in's SQL name them (m_...), the bank connections as their data dictionary.
DROP TABLE IF EXISTS Einstellung;
CREATE TABLE Einstellung (m_Section nvarchar(40) NOT NULL, m_Key nvarchar(60) NOT NULL, m_Value nvarchar(255) NOT NULL DEFAULT (''),
  PRIMARY KEY (m_Section, m_Key));

DROP TABLE IF EXISTS Konto;
CREATE TABLE Konto (m_KtoId nvarchar(20) NOT NULL PRIMARY KEY, m_Descr nvarchar(60) NOT NULL DEFAULT (''), m_KtoTyp int NOT NULL,
  m_CurId nvarchar(3) NOT NULL DEFAULT (''), m_TaxId nvarchar(10) NOT NULL DEFAULT (''), m_Vortrag decimal(19,2) NOT NULL DEFAULT (0),
  m_VortragFW decimal(19,2) NOT NULL DEFAULT (0), m_SaldoVJ decimal(19,2) NOT NULL DEFAULT (0), m_DescrFW nvarchar(60) NOT NULL DEFAULT (''),
  m_Secret bit NOT NULL DEFAULT (0), m_Raffen bit NOT NULL DEFAULT (0), ktype int NOT NULL DEFAULT (0));

-- The chart of accounts as a tree, rows in print order (m_Typ: KontenplanEintragTyp, m_Fixpunkt: FixpunktTyp).
DROP TABLE IF EXISTS Kontenplan;
CREATE TABLE Kontenplan (m_KplId int NOT NULL, m_Pos int NOT NULL, m_Stufe int NOT NULL, m_Typ int NOT NULL,
  m_KtoId nvarchar(20) NOT NULL DEFAULT (''), m_Descr nvarchar(60) NOT NULL DEFAULT (''), m_Fixpunkt int NOT NULL DEFAULT (0),
  PRIMARY KEY (m_KplId, m_Pos));

DROP TABLE IF EXISTS Steuersatz;
CREATE TABLE Steuersatz (m_Id nvarchar(10) NOT NULL PRIMARY KEY, m_Descr nvarchar(60) NOT NULL DEFAULT (''), m_Rate decimal(9,6) NOT NULL,
  m_PauschalRate decimal(9,6) NOT NULL DEFAULT (0), m_Quote decimal(9,6) NOT NULL DEFAULT (0), m_HatQuote bit NOT NULL DEFAULT (0),
  m_IstNetto bit NOT NULL DEFAULT (0), m_BuchText nvarchar(100) NOT NULL DEFAULT (''), m_KtoId nvarchar(20) NOT NULL DEFAULT (''));

DROP TABLE IF EXISTS Buchung;
CREATE TABLE Buchung (RecordId int IDENTITY(1,1) PRIMARY KEY, beleg int NOT NULL, [index] int NOT NULL,
  m_BelegGruppe nvarchar(10) NOT NULL DEFAULT (''), [date] datetime NOT NULL, konto nvarchar(20) NOT NULL, fhaben int NOT NULL,
  buchtype int NOT NULL DEFAULT (0), origin int NOT NULL DEFAULT (0), _origin int NOT NULL DEFAULT (0), m_BuchText nvarchar(100) NOT NULL DEFAULT (''),
  amount decimal(19,2) NOT NULL, tax decimal(19,2) NOT NULL DEFAULT (0), fwamount decimal(19,2) NOT NULL DEFAULT (0),
  taxid nvarchar(10) NOT NULL DEFAULT (''), m_MwstFix int NOT NULL DEFAULT (0), m_MwstAkonto bit NOT NULL DEFAULT (0),
  m_IsOp bit NOT NULL DEFAULT (0), firstBOP bit NOT NULL DEFAULT (0), OpId nvarchar(20) NOT NULL DEFAULT (''),
  PkKey int NOT NULL DEFAULT (0), m_KstId nvarchar(20) NOT NULL DEFAULT (''), kstidx int NOT NULL DEFAULT (0), m_JourNr int NOT NULL DEFAULT (0), gkonto nvarchar(20) NOT NULL DEFAULT (''));
CREATE INDEX IX_Buchung_Beleg ON Buchung (beleg, [index]);

DROP TABLE IF EXISTS BelegNummernkreis;
CREATE TABLE BelegNummernkreis (m_NkId int NOT NULL PRIMARY KEY, m_Descr nvarchar(60) NOT NULL DEFAULT (''), m_LetzteNr int NOT NULL);

DROP TABLE IF EXISTS Zahlungsbedingung;
CREATE TABLE Zahlungsbedingung (m_ZbId nvarchar(10) NOT NULL PRIMARY KEY, m_Descr nvarchar(60) NOT NULL DEFAULT (''),
  m_TageNetto int NOT NULL, m_Skonto1Tage int NOT NULL DEFAULT (0), m_Skonto1Satz decimal(9,4) NOT NULL DEFAULT (0),
  m_Skonto2Tage int NOT NULL DEFAULT (0), m_Skonto2Satz decimal(9,4) NOT NULL DEFAULT (0));

DROP TABLE IF EXISTS PersonenkontoDebitor;
CREATE TABLE PersonenkontoDebitor (m_PkKey int NOT NULL PRIMARY KEY, m_AdrId nvarchar(20) NOT NULL DEFAULT (''), m_SortId2 nvarchar(30) NOT NULL DEFAULT (''),
  m_Bezeichnung2 nvarchar(60) NOT NULL DEFAULT (''), m_DescrObsolet nvarchar(60) NOT NULL DEFAULT (''), m_Kontaktperson nvarchar(60) NOT NULL DEFAULT (''),
  m_TelKontakt nvarchar(30) NOT NULL DEFAULT (''), m_KtoId nvarchar(20) NOT NULL, m_ZbId nvarchar(10) NOT NULL DEFAULT (''), m_CurId nvarchar(3) NOT NULL DEFAULT (''),
  m_IsFW int NOT NULL DEFAULT (0), m_AnzOp int NOT NULL DEFAULT (0), m_NSoll int NOT NULL DEFAULT (0), m_NHaben int NOT NULL DEFAULT (0),
  m_Umsatz decimal(19,2) NOT NULL DEFAULT (0), m_Soll decimal(19,2) NOT NULL DEFAULT (0), m_Haben decimal(19,2) NOT NULL DEFAULT (0),
  m_SollFW decimal(19,2) NOT NULL DEFAULT (0), m_HabenFW decimal(19,2) NOT NULL DEFAULT (0), m_Vortrag decimal(19,2) NOT NULL DEFAULT (0),
  m_VortragFW decimal(19,2) NOT NULL DEFAULT (0), m_Timestamp datetime NULL, m_MahnLock int NOT NULL DEFAULT (0),
  m_MahnGebuehrLock int NOT NULL DEFAULT (0), single int NOT NULL DEFAULT (0), m_Umsatz1 decimal(19,2) NOT NULL DEFAULT (0),
  m_Umsatz2 decimal(19,2) NOT NULL DEFAULT (0), m_Code2 nvarchar(20) NOT NULL DEFAULT (''), notActive int NOT NULL DEFAULT (0));

DROP TABLE IF EXISTS PersonenkontoKreditor;
CREATE TABLE PersonenkontoKreditor (m_PkKey int NOT NULL PRIMARY KEY, m_AdrId nvarchar(20) NOT NULL DEFAULT (''), m_SortId2 nvarchar(30) NOT NULL DEFAULT (''),
  m_Bezeichnung2 nvarchar(60) NOT NULL DEFAULT (''), m_DescrObsolet nvarchar(60) NOT NULL DEFAULT (''), m_Kontaktperson nvarchar(60) NOT NULL DEFAULT (''),
  m_TelKontakt nvarchar(30) NOT NULL DEFAULT (''), m_KtoId nvarchar(20) NOT NULL, m_ZbId nvarchar(10) NOT NULL DEFAULT (''), m_CurId nvarchar(3) NOT NULL DEFAULT (''),
  m_IsFW int NOT NULL DEFAULT (0), m_AnzOp int NOT NULL DEFAULT (0), m_NSoll int NOT NULL DEFAULT (0), m_NHaben int NOT NULL DEFAULT (0),
  m_Umsatz decimal(19,2) NOT NULL DEFAULT (0), m_Soll decimal(19,2) NOT NULL DEFAULT (0), m_Haben decimal(19,2) NOT NULL DEFAULT (0),
  m_SollFW decimal(19,2) NOT NULL DEFAULT (0), m_HabenFW decimal(19,2) NOT NULL DEFAULT (0), m_Vortrag decimal(19,2) NOT NULL DEFAULT (0),
  m_VortragFW decimal(19,2) NOT NULL DEFAULT (0), m_Timestamp datetime NULL, m_MahnLock int NOT NULL DEFAULT (0),
  m_MahnGebuehrLock int NOT NULL DEFAULT (0), single int NOT NULL DEFAULT (0), m_Umsatz1 decimal(19,2) NOT NULL DEFAULT (0),
  m_Umsatz2 decimal(19,2) NOT NULL DEFAULT (0), m_Code2 nvarchar(20) NOT NULL DEFAULT (''), notActive int NOT NULL DEFAULT (0));

DROP TABLE IF EXISTS OffenerPostenDebitor;
CREATE TABLE OffenerPostenDebitor (RecordId int IDENTITY(1,1) PRIMARY KEY, m_OpId nvarchar(20) NOT NULL, m_PkKey int NOT NULL,
  m_ZbId nvarchar(10) NOT NULL DEFAULT (''), m_OpDatum datetime NOT NULL, m_FibuDate datetime NOT NULL, m_BuchText nvarchar(100) NOT NULL DEFAULT (''),
  m_Betrag decimal(19,2) NOT NULL, m_BetragFW decimal(19,2) NOT NULL DEFAULT (0), m_Saldo decimal(19,2) NOT NULL,
  m_SaldoFW decimal(19,2) NOT NULL DEFAULT (0), m_CurId nvarchar(3) NOT NULL DEFAULT (''), m_OpType int NOT NULL DEFAULT (0),
  m_IsKredi bit NOT NULL DEFAULT (0), m_IsFW bit NOT NULL DEFAULT (0), m_NSoll int NOT NULL DEFAULT (0), m_NHaben int NOT NULL DEFAULT (0),
  m_Vortrag decimal(19,2) NOT NULL DEFAULT (0), m_VortragFW decimal(19,2) NOT NULL DEFAULT (0), m_Soll decimal(19,2) NOT NULL DEFAULT (0),
  m_SollFW decimal(19,2) NOT NULL DEFAULT (0), m_Haben decimal(19,2) NOT NULL DEFAULT (0), m_HabenFW decimal(19,2) NOT NULL DEFAULT (0),
  m_LaufNr int NOT NULL DEFAULT (0), m_LzBetrag decimal(19,2) NOT NULL DEFAULT (0), m_LzSkonto decimal(19,2) NOT NULL DEFAULT (0),
  m_GFNum int NOT NULL DEFAULT (0), m_MtId int NOT NULL DEFAULT (0), m_KontNr nvarchar(20) NOT NULL DEFAULT (''),
  m_Zahlungsgrund_4 nvarchar(60) NOT NULL DEFAULT (''), m_Faellig datetime NULL, m_TaxId nvarchar(10) NOT NULL DEFAULT (''),
  m_BankId nvarchar(10) NOT NULL DEFAULT (''));

DROP TABLE IF EXISTS OffenerPostenKreditor;
CREATE TABLE OffenerPostenKreditor (RecordId int IDENTITY(1,1) PRIMARY KEY, m_OpId nvarchar(20) NOT NULL, m_PkKey int NOT NULL,
  m_ZbId nvarchar(10) NOT NULL DEFAULT (''), m_OpDatum datetime NOT NULL, m_FibuDate datetime NOT NULL, m_BuchText nvarchar(100) NOT NULL DEFAULT (''),
  m_Betrag decimal(19,2) NOT NULL, m_BetragFW decimal(19,2) NOT NULL DEFAULT (0), m_Saldo decimal(19,2) NOT NULL,
  m_SaldoFW decimal(19,2) NOT NULL DEFAULT (0), m_CurId nvarchar(3) NOT NULL DEFAULT (''), m_OpType int NOT NULL DEFAULT (0),
  m_IsKredi bit NOT NULL DEFAULT (0), m_IsFW bit NOT NULL DEFAULT (0), m_NSoll int NOT NULL DEFAULT (0), m_NHaben int NOT NULL DEFAULT (0),
  m_Vortrag decimal(19,2) NOT NULL DEFAULT (0), m_VortragFW decimal(19,2) NOT NULL DEFAULT (0), m_Soll decimal(19,2) NOT NULL DEFAULT (0),
  m_SollFW decimal(19,2) NOT NULL DEFAULT (0), m_Haben decimal(19,2) NOT NULL DEFAULT (0), m_HabenFW decimal(19,2) NOT NULL DEFAULT (0),
  m_LaufNr int NOT NULL DEFAULT (0), m_LzBetrag decimal(19,2) NOT NULL DEFAULT (0), m_LzSkonto decimal(19,2) NOT NULL DEFAULT (0),
  m_GFNum int NOT NULL DEFAULT (0), m_MtId int NOT NULL DEFAULT (0), m_KontNr nvarchar(20) NOT NULL DEFAULT (''),
  m_Zahlungsgrund_4 nvarchar(60) NOT NULL DEFAULT (''), m_Faellig datetime NULL, m_TaxId nvarchar(10) NOT NULL DEFAULT (''),
  m_BankId nvarchar(10) NOT NULL DEFAULT (''));

DROP TABLE IF EXISTS BankverbindungDebi;
CREATE TABLE BankverbindungDebi (RecordId int IDENTITY(1,1) PRIMARY KEY, pkID int NOT NULL, bankverbindungID varchar(13) NOT NULL,
  zahlungsart int NOT NULL DEFAULT (0), bankId varchar(10) NOT NULL DEFAULT (''), kontoNummerBankPost varchar(25) NOT NULL DEFAULT (''),
  kontoNummerIBAN varchar(35) NOT NULL DEFAULT (''), ESRTeilnehmerNummerKreditor varchar(17) NOT NULL DEFAULT (''), reserved int NOT NULL DEFAULT (0),
  lsvPlus bit NOT NULL DEFAULT (0), reserve int NOT NULL DEFAULT (0), stampdate datetime2 NULL, stampid nvarchar(20) NOT NULL DEFAULT (''),
  revision int NOT NULL DEFAULT (0), revisionTimestampUTC datetime2 NULL, revisionInfoID int NOT NULL DEFAULT (0));

DROP TABLE IF EXISTS BankverbindungKredi;
CREATE TABLE BankverbindungKredi (RecordId int IDENTITY(1,1) PRIMARY KEY, pkID int NOT NULL, bankverbindungID varchar(13) NOT NULL,
  zahlungsart int NOT NULL DEFAULT (0), bankId varchar(10) NOT NULL DEFAULT (''), kontoNummerBankPost varchar(25) NOT NULL DEFAULT (''),
  kontoNummerIBAN varchar(35) NOT NULL DEFAULT (''), ESRTeilnehmerNummerKreditor varchar(17) NOT NULL DEFAULT (''), reserved int NOT NULL DEFAULT (0),
  lsvPlus bit NOT NULL DEFAULT (0), reserve int NOT NULL DEFAULT (0), stampdate datetime2 NULL, stampid nvarchar(20) NOT NULL DEFAULT (''),
  revision int NOT NULL DEFAULT (0), revisionTimestampUTC datetime2 NULL, revisionInfoID int NOT NULL DEFAULT (0));

DROP TABLE IF EXISTS InterneBank;
CREATE TABLE InterneBank (m_BankId nvarchar(10) NOT NULL PRIMARY KEY, m_Descr nvarchar(60) NOT NULL DEFAULT (''), m_KtoId nvarchar(20) NOT NULL,
  m_Kreditlimite decimal(19,2) NOT NULL DEFAULT (0), m_NoLiqPlan bit NOT NULL DEFAULT (0));

DROP TABLE IF EXISTS Kontoauszug;
CREATE TABLE Kontoauszug (m_KaId nvarchar(20) NOT NULL PRIMARY KEY, m_BankId nvarchar(10) NOT NULL, m_Datum datetime NOT NULL);

DROP TABLE IF EXISTS KontoauszugPosition;
CREATE TABLE KontoauszugPosition (m_PosId nvarchar(20) NOT NULL PRIMARY KEY, m_KaId nvarchar(20) NOT NULL, m_Buchungsdatum datetime NOT NULL,
  m_Text nvarchar(100) NOT NULL DEFAULT (''));

DROP TABLE IF EXISTS KontoauszugPositionDetail;
CREATE TABLE KontoauszugPositionDetail (m_DetailId nvarchar(20) NOT NULL PRIMARY KEY, m_PosId nvarchar(20) NOT NULL, m_Betrag decimal(19,2) NOT NULL,
  m_CurId nvarchar(3) NOT NULL, m_Referenz nvarchar(30) NOT NULL DEFAULT (''), m_Status int NOT NULL DEFAULT (0), m_BelegNr int NOT NULL DEFAULT (0),
  m_Kontoinhaber nvarchar(60) NOT NULL DEFAULT (''));

DROP TABLE IF EXISTS Waehrungskurs;
CREATE TABLE Waehrungskurs (m_CurId nvarchar(3) NOT NULL, m_Datum datetime NOT NULL, m_Kurs decimal(19,6) NOT NULL, PRIMARY KEY (m_CurId, m_Datum));

DROP TABLE IF EXISTS Budget;
CREATE TABLE Budget (m_BudgetId int NOT NULL PRIMARY KEY, m_Descr nvarchar(60) NOT NULL DEFAULT (''));

DROP TABLE IF EXISTS BudgetEintrag;
CREATE TABLE BudgetEintrag (m_BudgetId int NOT NULL, m_KtoId nvarchar(20) NOT NULL, m_KstId nvarchar(20) NOT NULL DEFAULT (''),
  m_M01 decimal(19,2) NOT NULL DEFAULT (0), m_M02 decimal(19,2) NOT NULL DEFAULT (0), m_M03 decimal(19,2) NOT NULL DEFAULT (0),
  m_M04 decimal(19,2) NOT NULL DEFAULT (0), m_M05 decimal(19,2) NOT NULL DEFAULT (0), m_M06 decimal(19,2) NOT NULL DEFAULT (0),
  m_M07 decimal(19,2) NOT NULL DEFAULT (0), m_M08 decimal(19,2) NOT NULL DEFAULT (0), m_M09 decimal(19,2) NOT NULL DEFAULT (0),
  m_M10 decimal(19,2) NOT NULL DEFAULT (0), m_M11 decimal(19,2) NOT NULL DEFAULT (0), m_M12 decimal(19,2) NOT NULL DEFAULT (0),
  PRIMARY KEY (m_BudgetId, m_KtoId, m_KstId));

DROP TABLE IF EXISTS BudgetFormel;
CREATE TABLE BudgetFormel (m_FormelId int NOT NULL PRIMARY KEY, m_Descr nvarchar(60) NOT NULL DEFAULT (''), m_Formel nvarchar(255) NOT NULL);

DROP TABLE IF EXISTS Adresse;
CREATE TABLE Adresse (m_AdrId nvarchar(20) NOT NULL PRIMARY KEY, m_Kuerzel nvarchar(30) NOT NULL DEFAULT (''), m_Firma nvarchar(60) NOT NULL DEFAULT (''),
  m_Zusatz1 nvarchar(60) NOT NULL DEFAULT (''), m_Zusatz2 nvarchar(60) NOT NULL DEFAULT (''), m_Strasse nvarchar(60) NOT NULL DEFAULT (''),
  m_PLZ nvarchar(10) NOT NULL DEFAULT (''), m_Ort nvarchar(40) NOT NULL DEFAULT (''), m_FirmaAlt nvarchar(60) NOT NULL DEFAULT (''),
  m_Zusatz1Alt nvarchar(60) NOT NULL DEFAULT (''), m_Zusatz2Alt nvarchar(60) NOT NULL DEFAULT (''), m_StrasseAlt nvarchar(60) NOT NULL DEFAULT (''),
  m_PLZAlt nvarchar(10) NOT NULL DEFAULT (''), m_OrtAlt nvarchar(40) NOT NULL DEFAULT (''));

DROP TABLE IF EXISTS Kontakt;
CREATE TABLE Kontakt (m_KontNr nvarchar(20) NOT NULL PRIMARY KEY, m_AdrId nvarchar(20) NOT NULL, m_Typ int NOT NULL,
  m_Vorname nvarchar(40) NOT NULL DEFAULT (''), m_Name nvarchar(40) NOT NULL DEFAULT (''));

DROP TABLE IF EXISTS Anschrift;
CREATE TABLE Anschrift (m_KontNr nvarchar(20) NOT NULL, m_Typ int NOT NULL, m_TelGeschaeft nvarchar(30) NOT NULL DEFAULT (''), PRIMARY KEY (m_KontNr, m_Typ));

DROP TABLE IF EXISTS DatabaseLock;
CREATE TABLE DatabaseLock (m_LockType int NOT NULL PRIMARY KEY);

DROP TABLE IF EXISTS ZahlungslaufDebi;
CREATE TABLE ZahlungslaufDebi (m_LaufNr int NOT NULL PRIMARY KEY, m_Datum datetime NOT NULL, m_Valuta datetime NOT NULL,
  m_CurId nvarchar(3) NOT NULL DEFAULT (''), m_Info nvarchar(60) NOT NULL DEFAULT (''));
DROP TABLE IF EXISTS ZahlungslaufKredi;
CREATE TABLE ZahlungslaufKredi (m_LaufNr int NOT NULL PRIMARY KEY, m_Datum datetime NOT NULL, m_Valuta datetime NOT NULL,
  m_CurId nvarchar(3) NOT NULL DEFAULT (''), m_Info nvarchar(60) NOT NULL DEFAULT (''));
DROP TABLE IF EXISTS ZahlungslaufEintragDebi;
CREATE TABLE ZahlungslaufEintragDebi (m_LaufNr int NOT NULL, m_OpId nvarchar(20) NOT NULL, PRIMARY KEY (m_LaufNr, m_OpId));
DROP TABLE IF EXISTS ZahlungslaufEintragKredi;
CREATE TABLE ZahlungslaufEintragKredi (m_LaufNr int NOT NULL, m_OpId nvarchar(20) NOT NULL, PRIMARY KEY (m_LaufNr, m_OpId));

DROP TABLE IF EXISTS Dauerauftrag;
CREATE TABLE Dauerauftrag (m_AuftragsNr int NOT NULL PRIMARY KEY, m_Text nvarchar(60) NOT NULL DEFAULT (''), m_BankId nvarchar(10) NOT NULL DEFAULT (''),
  m_Empfaenger nvarchar(60) NOT NULL DEFAULT (''), m_Betrag decimal(19,2) NOT NULL, m_DatumStart datetime NOT NULL, m_DatumEnd datetime NOT NULL,
  m_Periode int NOT NULL DEFAULT (0), m_Tage int NOT NULL DEFAULT (0), m_Buecher int NOT NULL DEFAULT (1));

-- General values by ID: a currency's account (id = currency code, konto = account).
DROP TABLE IF EXISTS Allgemein;
CREATE TABLE Allgemein ([id] nvarchar(20) NOT NULL PRIMARY KEY, konto nvarchar(20) NOT NULL DEFAULT (''));
