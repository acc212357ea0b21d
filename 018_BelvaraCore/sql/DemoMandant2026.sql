-- Demo AG, fiscal year 2026: chart of accounts with cost centres, tax rates, currencies with
-- rates, payment terms, debtors/creditors with addresses, contacts, bank connections and open
-- items, the year's bookings, budgets with a formula, and a bank statement to post.
INSERT INTO Einstellung (m_Section, m_Key, m_Value) VALUES
 ('Aktueller_Mandant', 'MandantName', 'Demo AG'), ('Aktueller_Mandant', 'Leitwaehrung', 'CHF'),
 ('Aktueller_Mandant', 'MwstAbrechnungNachPauschalSteuersatz', '0'), ('Aktueller_Mandant', 'SteuerBetraegeAufFuenferRunden', '0'),
 ('Aktueller_Mandant', 'AdressDatenquelleIstInternerAdressenstamm', '1'),
 ('Debitoren', 'BuchungsText', 'Zahlung $3 $1'), ('Debitoren', 'SkontoKontoID', '3090'), ('Debitoren', 'ErloesminderungKontoID', '3091'),
 ('Debitoren', 'SkontoBetraegeAufFuenferRunden', '1'), ('Debitoren', 'ErloesminderungsLimit', '5.00'),
 ('Debitoren', 'BelegNummernkreisID', '1'), ('Debitoren', 'BelegGruppe', 'ZE');

INSERT INTO Konto (m_KtoId, m_Descr, m_KtoTyp, m_CurId, m_TaxId) VALUES
 ('1020', 'Bank', 1, '', ''), ('1025', 'Bank EUR', 1, 'EUR', ''), ('1100', 'Debitoren', 1, '', ''), ('1170', 'Vorsteuer', 1, '', ''),
 ('2000', 'Kreditoren', 2, '', ''), ('2200', 'Geschuldete MWST', 2, '', ''), ('2800', 'Eigenkapital', 2, '', ''),
 ('3200', 'Warenertrag', 4, '', 'V81'), ('3400', 'Dienstleistungsertrag', 4, '', 'V26'),
 ('3090', 'Skonti', 4, '', 'V81'), ('3091', 'Erloesminderungen', 4, '', ''),
 ('4200', 'Warenaufwand', 3, '', 'VS81'), ('6000', 'Raumaufwand', 3, '', ''),
 ('K100', 'Verkauf', 5, '', ''), ('K200', 'Verwaltung', 5, '', '');
UPDATE Konto SET m_Vortrag = 50000, m_SaldoVJ = 50000 WHERE m_KtoId = '1020';
UPDATE Konto SET m_Vortrag = -50000, m_SaldoVJ = -50000 WHERE m_KtoId = '2800';
INSERT INTO Kontenplan (m_KplId, m_Pos, m_Stufe, m_Typ, m_KtoId, m_Descr, m_Fixpunkt) VALUES
 (1, 1, 0, 18, '', 'Bilanz', 1), (1, 2, 1, 0, 'A', 'Aktiven', 0), (1, 3, 2, 22, '1020', '', 0), (1, 4, 2, 22, '1025', '', 0), (1, 5, 2, 24, '1100', '', 0), (1, 6, 2, 28, '1170', '', 0), (1, 7, 1, 0, 'P', 'Passiven', 0), (1, 8, 2, 27, '2000', '', 0), (1, 9, 2, 29, '2200', '', 0), (1, 10, 2, 23, '2800', '', 0), (1, 11, 0, 18, '', 'Erfolgsrechnung', 2), (1, 12, 1, 0, 'E', 'Ertrag', 0), (1, 13, 2, 19, '3200', '', 0), (1, 14, 2, 19, '3400', '', 0), (1, 15, 2, 19, '3090', '', 0), (1, 16, 2, 19, '3091', '', 0), (1, 17, 1, 0, 'AU', 'Aufwand', 0), (1, 18, 2, 20, '4200', '', 0), (1, 19, 2, 20, '6000', '', 0);

INSERT INTO Steuersatz (m_Id, m_Descr, m_Rate, m_BuchText, m_KtoId) VALUES
 ('V81', 'Umsatzsteuer 8.1%', 0.081, 'MWST $0', '2200'), ('V26', 'Umsatzsteuer 2.6%', 0.026, 'MWST $0', '2200'),
 ('VS81', 'Vorsteuer 8.1%', 0.081, 'Vorsteuer $0', '1170');

INSERT INTO Allgemein ([id], konto) VALUES ('CHF', '1020');
INSERT INTO Waehrungskurs (m_CurId, m_Datum, m_Kurs) VALUES
 ('EUR', '2026-01-01', 0.95), ('EUR', '2026-03-01', 0.94), ('USD', '2026-01-01', 0.88);

INSERT INTO Zahlungsbedingung (m_ZbId, m_Descr, m_TageNetto, m_Skonto1Tage, m_Skonto1Satz) VALUES
 ('1', '30 Tage netto', 30, 0, 0), ('2', '10 Tage 2%, 30 Tage netto', 30, 10, 2);

INSERT INTO Adresse (m_AdrId, m_Kuerzel, m_Firma, m_Strasse, m_PLZ, m_Ort, m_FirmaAlt, m_StrasseAlt, m_PLZAlt, m_OrtAlt) VALUES
 ('A1001', 'MUSTER', 'Muster AG', 'Bahnhofstrasse 1', '8001', 'Zuerich', '', '', '', ''),
 ('A1002', 'BEISPIEL', '', '', '', '', 'Beispiel GmbH', 'Seeweg 2', '6003', 'Luzern'),
 ('A1003', 'DREI', 'Kunde Drei', 'Dorfplatz 3', '3000', 'Bern', '', '', '', ''),
 ('A2001', 'LIEFERANT', 'Lieferant AG', 'Industriestrasse 9', '4051', 'Basel', '', '', '', '');
INSERT INTO Kontakt (m_KontNr, m_AdrId, m_Typ, m_Vorname, m_Name) VALUES ('K1', 'A1001', 1, 'Hans', 'Muster');
INSERT INTO Anschrift (m_KontNr, m_Typ, m_TelGeschaeft) VALUES ('K1', 0, '044 123 45 67');

INSERT INTO PersonenkontoDebitor (m_PkKey, m_AdrId, m_SortId2, m_Bezeichnung2, m_KtoId, m_ZbId) VALUES
 (1001, 'A1001', 'MUSTER', 'Muster AG', '1100', '1'), (1002, 'A1002', 'BEISPIEL', '', '1100', '2'),
 (1003, 'A1003', 'DREI', 'Kunde Drei', '1100', '1');
UPDATE PersonenkontoDebitor SET m_DescrObsolet = 'Beispiel GmbH' WHERE m_PkKey = 1002;
INSERT INTO PersonenkontoKreditor (m_PkKey, m_AdrId, m_SortId2, m_Bezeichnung2, m_KtoId, m_ZbId) VALUES
 (2001, 'A2001', 'LIEFERANT', 'Lieferant AG', '2000', '1');
INSERT INTO BankverbindungDebi (pkID, bankverbindungID, kontoNummerIBAN) VALUES (1001, 'STANDARD', 'CH9300762011623852957');
INSERT INTO BankverbindungKredi (pkID, bankverbindungID, kontoNummerIBAN) VALUES (2001, 'STANDARD', 'CH5604835012345678009');

INSERT INTO OffenerPostenDebitor (m_OpId, m_PkKey, m_ZbId, m_OpDatum, m_FibuDate, m_BuchText, m_Betrag, m_Saldo) VALUES
 ('R-1000', 1001, '1', '2026-01-05', '2026-01-05', 'Rechnung R-1000', 324.35, 0),
 ('R-1001', 1001, '1', '2026-01-10', '2026-01-10', 'Rechnung R-1001', 1081.00, 1081.00),
 ('R-1002', 1002, '2', '2026-02-01', '2026-02-01', 'Rechnung R-1002', 540.50, 540.50),
 ('R-1003', 1003, '1', '2026-02-15', '2026-02-15', 'Rechnung R-1003', 205.20, 205.20);
INSERT INTO OffenerPostenKreditor (m_OpId, m_PkKey, m_ZbId, m_OpDatum, m_FibuDate, m_BuchText, m_Betrag, m_Saldo) VALUES
 ('E-2001', 2001, '1', '2026-01-20', '2026-01-20', 'Rechnung E-2001', 540.50, 540.50);
UPDATE OffenerPostenDebitor SET m_Soll = m_Betrag, m_NSoll = 1, m_Haben = m_Betrag, m_NHaben = 1, m_Faellig = '2026-02-04' WHERE m_OpId = 'R-1000';
UPDATE OffenerPostenDebitor SET m_BankId = 'BANK1';
UPDATE OffenerPostenKreditor SET m_BankId = 'BANK1';
-- Due dates spread over the buckets of 31.12.2026 (not due, 1-30, 31-60, over 90 days overdue), dunning levels 0 to 3.
UPDATE OffenerPostenDebitor SET m_Soll = m_Betrag, m_NSoll = 1, m_Faellig = '2027-01-09', m_MtId = 0 WHERE m_OpId = 'R-1001';
UPDATE OffenerPostenDebitor SET m_Soll = m_Betrag, m_NSoll = 1, m_Faellig = '2026-12-15', m_MtId = 1 WHERE m_OpId = 'R-1002';
UPDATE OffenerPostenDebitor SET m_Soll = m_Betrag, m_NSoll = 1, m_Faellig = '2026-11-15', m_MtId = 2 WHERE m_OpId = 'R-1003';
UPDATE OffenerPostenKreditor SET m_IsKredi = 1, m_Haben = m_Betrag, m_NHaben = 1, m_Faellig = '2026-09-01', m_MtId = 3, m_LaufNr = 1 WHERE m_OpId = 'E-2001';
INSERT INTO ZahlungslaufKredi (m_LaufNr, m_Datum, m_Valuta, m_CurId, m_Info) VALUES (1, '2026-12-20', '2026-12-22', 'CHF', 'Zahlungslauf Dezember');
INSERT INTO ZahlungslaufEintragKredi (m_LaufNr, m_OpId) VALUES (1, 'E-2001');
INSERT INTO ZahlungslaufDebi (m_LaufNr, m_Datum, m_Valuta, m_CurId, m_Info) VALUES (2, '2026-12-28', '2026-12-30', 'CHF', 'Lastschrift Dezember');
INSERT INTO ZahlungslaufEintragDebi (m_LaufNr, m_OpId) VALUES (2, 'R-1001');
UPDATE OffenerPostenDebitor SET m_LaufNr = 2 WHERE m_OpId = 'R-1001';

INSERT INTO Buchung (beleg, [index], [date], konto, fhaben, origin, m_BuchText, amount, tax, taxid, m_IsOp, firstBOP, OpId, PkKey, m_KstId, kstidx) VALUES
 (1, 1, '2026-01-10', '1100', 0, 1, 'Rechnung R-1001', 1081.00, 0, '', 1, 1, 'R-1001', 1001, '', 0),
 (1, 2, '2026-01-10', '3200', 1, 1, 'Rechnung R-1001', 1000.00, 81.00, 'V81', 0, 0, '', 0, 'K100', 4),
 (1, 3, '2026-01-10', '2200', 1, 1, 'Rechnung R-1001', 81.00, 0, '', 0, 0, '', 0, '', 0),
 (1, 4, '2026-01-10', 'K100', 1, 1, 'Rechnung R-1001', 1000.00, 0, '', 0, 0, '', 0, 'K100', 0),
 (2, 1, '2026-02-01', '1100', 0, 1, 'Rechnung R-1002', 540.50, 0, '', 1, 1, 'R-1002', 1002, '', 0),
 (2, 2, '2026-02-01', '3200', 1, 1, 'Rechnung R-1002', 500.00, 40.50, 'V81', 0, 0, '', 0, 'K100', 4),
 (2, 3, '2026-02-01', '2200', 1, 1, 'Rechnung R-1002', 40.50, 0, '', 0, 0, '', 0, '', 0),
 (2, 4, '2026-02-01', 'K100', 1, 1, 'Rechnung R-1002', 500.00, 0, '', 0, 0, '', 0, 'K100', 0),
 (3, 1, '2026-02-15', '1100', 0, 1, 'Rechnung R-1003', 205.20, 0, '', 1, 1, 'R-1003', 1003, '', 0),
 (3, 2, '2026-02-15', '3400', 1, 1, 'Rechnung R-1003', 200.00, 5.20, 'V26', 0, 0, '', 0, '', 0),
 (3, 3, '2026-02-15', '2200', 1, 1, 'Rechnung R-1003', 5.20, 0, '', 0, 0, '', 0, '', 0),
 (4, 1, '2026-01-20', '4200', 0, 2, 'Rechnung E-2001', 500.00, 40.50, 'VS81', 0, 0, '', 0, '', 0),
 (4, 2, '2026-01-20', '1170', 0, 2, 'Rechnung E-2001', 40.50, 0, '', 0, 0, '', 0, '', 0),
 (4, 3, '2026-01-20', '2000', 1, 2, 'Rechnung E-2001', 540.50, 0, '', 1, 1, 'E-2001', 2001, '', 0),
 (5, 1, '2026-01-31', '6000', 0, 0, 'Miete Januar', 1500.00, 0, '', 0, 0, '', 0, 'K200', 3),
 (5, 2, '2026-01-31', '1020', 1, 0, 'Miete Januar', 1500.00, 0, '', 0, 0, '', 0, '', 0),
 (5, 3, '2026-01-31', 'K200', 0, 0, 'Miete Januar', 1500.00, 0, '', 0, 0, '', 0, 'K200', 0),
 (6, 1, '2026-01-05', '1100', 0, 1, 'Rechnung R-1000', 324.35, 0, '', 1, 1, 'R-1000', 1001, '', 0),
 (6, 2, '2026-01-05', '3200', 1, 1, 'Rechnung R-1000', 300.00, 24.35, 'V81', 0, 0, '', 0, '', 0),
 (6, 3, '2026-01-05', '2200', 1, 1, 'Rechnung R-1000', 24.35, 0, '', 0, 0, '', 0, '', 0),
 (7, 1, '2026-01-25', '1100', 1, 1, 'Zahlung R-1000', 324.35, 0, '', 1, 0, 'R-1000', 1001, '', 0),
 (7, 2, '2026-01-25', '1020', 0, 1, 'Zahlung R-1000', 324.35, 0, '', 0, 0, '', 0, '', 0),
 (8, 1, '2026-03-02', '1025', 0, 0, 'Barverkauf EUR 1000.00', 940.00, 0, '', 0, 0, '', 0, '', 0),
 (8, 2, '2026-03-02', '3200', 1, 0, 'Barverkauf EUR 1000.00', 869.57, 70.43, 'V81', 0, 0, '', 0, '', 0),
 (8, 3, '2026-03-02', '2200', 1, 0, 'Barverkauf EUR 1000.00', 70.43, 0, '', 0, 0, '', 0, '', 0);
UPDATE Buchung SET fwamount = 1000.00 WHERE beleg = 8 AND [index] = 1;
UPDATE Buchung SET m_JourNr = beleg;
UPDATE Buchung SET gkonto = (SELECT TOP 1 g.konto FROM Buchung g WHERE g.beleg = Buchung.beleg AND g.fhaben <> Buchung.fhaben ORDER BY g.[index]);
UPDATE Konto SET ktype = CASE m_KtoTyp WHEN 1 THEN 0 WHEN 2 THEN 1 WHEN 3 THEN 2 WHEN 4 THEN 3 ELSE 0 END;
INSERT INTO BelegNummernkreis (m_NkId, m_Descr, m_LetzteNr) VALUES (1, 'Belege', 8);

INSERT INTO Budget (m_BudgetId, m_Descr) VALUES (0, 'Hauptbudget'), (1, 'Budget 2026'), (2, 'Budget 2026 Zusatz');
INSERT INTO BudgetEintrag (m_BudgetId, m_KtoId, m_KstId, m_M01, m_M02, m_M03, m_M04, m_M05, m_M06, m_M07, m_M08, m_M09, m_M10, m_M11, m_M12) VALUES
 (1, '3200', '', 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1200),
 (1, '3200', 'K100', 500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 500),
 (1, '6000', 'K200', 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500),
 (2, '3200', '', 310, 280, 310, 300, 310, 300, 310, 310, 300, 310, 300, 310),
 (0, '3200', 'K100', 900, 900, 900, 900, 900, 900, 900, 900, 900, 900, 900, 900),
 (0, '6000', 'K200', 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500),
 (0, '4200', '', 400, 400, 400, 400, 400, 400, 400, 400, 400, 400, 400, 400);
INSERT INTO BudgetFormel (m_FormelId, m_Descr, m_Formel) VALUES (1, 'Halbes Budget plus Zusatz', 'bud01 * 0.5 + bud02');

INSERT INTO InterneBank (m_BankId, m_Descr, m_KtoId, m_Kreditlimite) VALUES ('BANK1', 'Hausbank', '1020', 10000);
INSERT INTO Dauerauftrag (m_AuftragsNr, m_Text, m_BankId, m_Empfaenger, m_Betrag, m_DatumStart, m_DatumEnd, m_Periode, m_Tage, m_Buecher) VALUES
 (1, 'Miete', 'BANK1', 'Vermieter AG', 1500.00, '2026-01-31', '1970-01-01', 0, 0, 2),
 (2, 'Versicherung', 'BANK1', 'Versicherung AG', 1200.00, '2026-03-01', '2027-12-31', 4, 90, 2);
INSERT INTO Kontoauszug (m_KaId, m_BankId, m_Datum) VALUES ('KA-2026-03', 'BANK1', '2026-03-10');
INSERT INTO KontoauszugPosition (m_PosId, m_KaId, m_Buchungsdatum, m_Text) VALUES
 ('P1', 'KA-2026-03', '2026-03-05', 'Gutschrift Muster AG'), ('P2', 'KA-2026-03', '2026-02-08', 'Gutschrift Beispiel GmbH'),
 ('P3', 'KA-2026-03', '2026-03-10', 'Sammelgutschrift');
INSERT INTO KontoauszugPositionDetail (m_DetailId, m_PosId, m_Betrag, m_CurId, m_Referenz) VALUES
 ('D1', 'P1', 1081.00, 'CHF', 'R-1001'), ('D2', 'P2', 529.70, 'CHF', 'R-1002'),
 ('D3', 'P3', 203.00, 'CHF', 'R-1003'), ('D4', 'P3', 150.00, 'CHF', 'R-9999');
