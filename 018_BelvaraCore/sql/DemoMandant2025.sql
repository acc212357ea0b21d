-- Demo AG, fiscal year 2025: the previous year, with its chart of accounts, settings and one paid invoice.
INSERT INTO Einstellung (m_Section, m_Key, m_Value) VALUES
 ('Aktueller_Mandant', 'MandantName', 'Demo AG'), ('Aktueller_Mandant', 'Leitwaehrung', 'CHF'),
 ('Aktueller_Mandant', 'MwstAbrechnungNachPauschalSteuersatz', '0'), ('Aktueller_Mandant', 'SteuerBetraegeAufFuenferRunden', '0');
INSERT INTO Konto (m_KtoId, m_Descr, m_KtoTyp, m_CurId, m_TaxId) VALUES
 ('1020', 'Bank', 1, '', ''), ('1100', 'Debitoren', 1, '', ''), ('2200', 'Geschuldete MWST', 2, '', ''), ('3200', 'Warenertrag', 4, '', 'V81');
INSERT INTO Steuersatz (m_Id, m_Descr, m_Rate, m_BuchText, m_KtoId) VALUES ('V81', 'Umsatzsteuer 8.1%', 0.081, 'MWST $0', '2200');
INSERT INTO PersonenkontoDebitor (m_PkKey, m_AdrId, m_SortId2, m_Bezeichnung2, m_KtoId, m_ZbId) VALUES (1001, 'A1001', 'MUSTER', 'Muster AG', '1100', '1');
INSERT INTO OffenerPostenDebitor (m_OpId, m_PkKey, m_ZbId, m_OpDatum, m_FibuDate, m_BuchText, m_Betrag, m_Saldo) VALUES
 ('R-0901', 1001, '1', '2025-11-15', '2025-11-15', 'Rechnung R-0901', 2162.00, 0);
INSERT INTO Buchung (beleg, [index], [date], konto, fhaben, origin, m_BuchText, amount, tax, taxid, m_IsOp, firstBOP, OpId, PkKey) VALUES
 (1, 1, '2025-11-15', '1100', 0, 1, 'Rechnung R-0901', 2162.00, 0, '', 1, 1, 'R-0901', 1001),
 (1, 2, '2025-11-15', '3200', 1, 1, 'Rechnung R-0901', 2000.00, 162.00, 'V81', 0, 0, '', 0),
 (1, 3, '2025-11-15', '2200', 1, 1, 'Rechnung R-0901', 162.00, 0, '', 0, 0, '', 0),
 (2, 1, '2025-12-10', '1100', 1, 1, 'Zahlung R-0901', 2162.00, 0, '', 1, 0, 'R-0901', 1001),
 (2, 2, '2025-12-10', '1020', 0, 1, 'Zahlung R-0901', 2162.00, 0, '', 0, 0, '', 0);
UPDATE Buchung SET gkonto = (SELECT TOP 1 g.konto FROM Buchung g WHERE g.beleg = Buchung.beleg AND g.fhaben <> Buchung.fhaben ORDER BY g.[index]);
UPDATE Konto SET ktype = CASE m_KtoTyp WHEN 1 THEN 0 WHEN 2 THEN 1 WHEN 3 THEN 2 WHEN 4 THEN 3 ELSE 0 END;
INSERT INTO BelegNummernkreis (m_NkId, m_Descr, m_LetzteNr) VALUES (1, 'Belege', 2);
