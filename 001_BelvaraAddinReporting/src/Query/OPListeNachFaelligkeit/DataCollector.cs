/*
 * Gathers the rows for an open-items report ordered by due date, reading from SQL Server through
 * the report's database access and storing the result in the report's DataStore. CollectData first
 * caches all payment terms, then loads postings if the balance-by-reference-date option is set,
 * then reads the open items. Each open item is filtered by ShouldSkipOP, added to the DataStore
 * totals and wrapped in an OPListeInfo. The collector itself is passed to CumulateTAX and
 * CumulateFaelligkeit, and the payment-term cache behind GetZahlungsbedingung is filled before
 * either is called. GetDataTable builds the SQL for each QueryType, and the small recap classes at
 * the end hold totals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using DravaLio;
using Belvara.Business.ExternalAddress;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Filter;
using Belvara.DAL.Database;
using Belvara.DAL.SqlGenerator;

using Belvara.Business.Domain;
using Belvara.Addin.Reporting.Query.OPListe;
using Zahlungsbedingung = Belvara.Addin.Reporting.Query.OPListe.Zahlungsbedingung;

namespace Belvara.Addin.Reporting.Query.OPListeNachFaelligkeit
{
	#region DataCollecter
	internal class DataCollector
	{
		#region QueryType
		/// <summary>
		/// Each value selects one branch in GetDataTable; any value without a branch is logged and
		/// raises an ApplicationException.
		/// </summary>
		public enum QueryType
		{
			OffenepostenDaten,
			Buchungsdaten,
			Belegdaten,
			ZahlungsbedingungDaten
		}
		#endregion

		#region Fields
		private OPListeNachFaelligkeitReport dbReport;
		/// <summary>
		/// Address cache, recreated at the start of every CollectOPDaten call, so addresses are
		/// fetched at most once per run for ids that resolve.
		/// </summary>
		private List<IAdresse> AddressListe;
		/// <summary>
		/// Filled by CollectZahlungsbedingungDaten; it stays null until CollectData has run, so
		/// GetZahlungsbedingung must not be called before then.
		/// </summary>
		private List<Zahlungsbedingung> ZahlungsbedingungListe;
		#endregion

		#region Constructor
		public DataCollector(OPListeNachFaelligkeitReport _dbReport)
		{
			dbReport = _dbReport;
		}
		#endregion

		#region CollectData
		/// <summary>
		/// Loads payment terms first so lookups made during accumulation find them. When the
		/// balance-by-reference-date option is off, an empty posting list is passed; CollectOPDaten
		/// checks the same option and only reads postings when it is on. On success the list
		/// replaces DataStore.opListeInfos and true is returned.
		/// </summary>
		public bool CollectData()
		{
			CollectZahlungsbedingungDaten();

			IList<Buchung> allBuchungen;
			if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
			{
				allBuchungen = CollectBuchungsdaten();
			}
			else
			{
				allBuchungen = new List<Buchung>();
			}
			List<OPListeInfo> opListeInfos = CollectOPDaten(allBuchungen);
			if (opListeInfos == null)
			{
				return false;
			}
			dbReport.DataStore.opListeInfos = opListeInfos;
			return true;
		}

		/// <summary>
		/// Reads every open item up to the cutoff date, row by row. When the option is on, the
		/// item's balance is recalculated before filtering, because ShouldSkipOP then reads
		/// SaldoByDate instead of BruttoSaldo. Matching postings to an item scans the whole posting
		/// list once per item.
		/// </summary>
		private List<OPListeInfo> CollectOPDaten(IList<Buchung> buchungen)
		{
			AddressListe = new List<IAdresse>();
			List<OPListeInfo> opListeInfos = new List<OPListeInfo>();

			DataRowCollection dataRows = GetDataTable(QueryType.OffenepostenDaten).Rows;
			int totalRows = dataRows.Count;
			for (int i = 0; i < totalRows; i++)
			{
				OffenerPosten op = new OffenerPosten(dataRows[i]);
				if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
				{
					List<Buchung> buchungenPerOp = buchungen
						.Where(buchung => buchung.OpID == op.OpID)
						.ToList();
					op.CalcSaldoByDatePerOp(buchungenPerOp, dbReport.OPListeReportOptions);
				}
				if (ShouldSkipOP(op))
				{
					continue;
				}

				// m_AdrId is wrapped in isnull in the query, so the cast gets '' instead of DBNull
				// when no personal account joins. The address can still be null if the finder does
				// not know the id, and the row is built with that null.
				IAdresse adresse = GetOrAddAddress((string)dataRows[i]["m_AdrId"]);
				Steuer steuer = new Steuer(dataRows[i]);

				// Übersichten aufaddieren
				dbReport.DataStore.CumulateTotal(op);
				dbReport.DataStore.CumulateTAX(this, op, steuer);
				dbReport.DataStore.CumulateFaelligkeit(this, op);


				// Zeilenobjekt mit den errechneten und zusammengetragene Daten füllen
				ReportRow row = new ReportRow(op, adresse);
				OPListeInfo opListInfo = new OPListeInfo(op);
				opListInfo.AddReportRow(row);
				opListeInfos.Add(opListInfo);
			}

			return opListeInfos;
		}

		private IList<Buchung> CollectBuchungsdaten()
		{
			IList<Buchung> buchungen = new List<Buchung>();
			// string.Empty takes the same no-target branch as null, so every posting with a
			// non-empty OpId is read, ordered by date.
			DataRowCollection dataRows = GetDataTable(QueryType.Buchungsdaten, string.Empty).Rows;
			for (int i = 0, totalRows = dataRows.Count; i < totalRows; i++)
			{
				Buchung b = new Buchung(dataRows[i]);

				// Only postings after the reference date are kept. With a reference date of 31
				// March, a posting dated 15 April stays and one dated exactly 31 March is dropped.
				// The remaining postings are then kept only if their origin matches the report
				// side, creditor or debtor.
				if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum
					&& b.BuchungsDatumZeitUTC <= dbReport.OPListeReportOptions.OpSaldoNachStichdatum)
				{
					continue;
				}
				BuchungsUrsprung qualified = dbReport.OPListeReportOptions.IsKredi
					? BuchungsUrsprung.Kreditorenbuchhaltung
					: BuchungsUrsprung.Debitorenbuchhaltung;
				if (b.BuchungsUrsprung == qualified)
				{
					buchungen.Add(b);
				}
			}
			return buchungen;
		}

		/// <summary>
		/// Linear search in the cache, then a lookup through ExterneAdresseFinder. A null result is
		/// not cached, so an unknown id is looked up again every time it appears.
		/// </summary>
		private IAdresse GetOrAddAddress(string _AdrId)
		{ 
			IAdresse adr = AddressListe.Find(item => item.AdresseID == _AdrId);

			if (adr == null)
			{
				IAdresse fetchedAdr = dbReport.ExterneAdresseFinder.FindByAdresseID(_AdrId);

				if (fetchedAdr == null)
				{
					return null;
				}

				AddressListe.Add(fetchedAdr);
				adr = fetchedAdr;
			}
			return adr;
		}

		private void CollectZahlungsbedingungDaten()
		{
			ZahlungsbedingungListe = new List<Zahlungsbedingung>();

			// No targetId is given, so every payment term with a non-empty m_ZbId is loaded,
			// ordered by id.
			DataRowCollection dataRows = GetDataTable(QueryType.ZahlungsbedingungDaten).Rows;
			for (int i = 0, totalRows = dataRows.Count; i < totalRows; i++)
			{
				Zahlungsbedingung zb = new Zahlungsbedingung(dataRows[i]);
				ZahlungsbedingungListe.Add(zb);
			}
		}
		#endregion

		#region GetDataTable
		/// <summary>
		/// Builds and runs one query for the given type and returns the filled table, which may
		/// have zero rows. targetId, when set, narrows the query to a single open item, posting
		/// group or payment term; values are passed as SqlParameter, while table names come from
		/// the SQL generator. Any DBMS other than MsSqlServer is logged and raises an
		/// ApplicationException.
		/// </summary>
		public DataTable GetDataTable(QueryType queryType, string targetId = null)
		{
			ISqlGenerator sqlGenerator = dbReport.DbAccess.SqlGenerator;
			List<System.Data.Common.DbParameter> parameters = new List<System.Data.Common.DbParameter>();

			string commandText;
			System.Data.Common.DbCommand dbCommand;
			if (dbReport.DbAccess.DbmsType == DbmsType.MsSqlServer)
			{
				switch (queryType)
				{
					case QueryType.OffenepostenDaten:
						string whereClause = string.Empty;
						string addWhere;
						System.Data.Common.DbParameter[] filterParams;
						IDbTableProperties mainTable;
						// The open-item table for the report side is used to qualify the column
						// names in the user filter.
						if (!dbReport.OPListeReportOptions.IsKredi)
						{
							mainTable = new DbTableProperties(DbTableType.OffenerPostenDebitor);
						}
						else
						{
							mainTable = new DbTableProperties(DbTableType.OffenerPostenKreditor);
						}
						IFilter filter = dbReport.Filter;
						if (filter == null)
						{
							addWhere = string.Empty;
							filterParams = new System.Data.Common.DbParameter[0];
						}
						else
						{
							IDbTableNameProvider tableNameProvider = new DbTableNameProvider(mainTable, dbReport.DbAccess.SqlGenerator);
							// Turns the user filter into an extra condition plus its parameters,
							// which are appended to the where clause below.
							dbReport.DbAccess.SqlGenerator.WhereEqualsFilter(filter, tableNameProvider, out addWhere, out filterParams);
						}

						if (string.IsNullOrEmpty(targetId))
						{
							// Stichtag
							DateTime opDatum = dbReport.OPListeReportOptions.OpDatumBis;
							// The cutoff is OpDatumBis, lowered to the reference date when that is
							// earlier. For example, OpDatumBis of 30 June and a reference date of
							// 31 March give a query cutoff of 31 March.
							if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum
								&& dbReport.OPListeReportOptions.OpSaldoNachStichdatum < opDatum)
							{
								opDatum = dbReport.OPListeReportOptions.OpSaldoNachStichdatum;
							}
							parameters.Add(new SqlParameter("@m_OpDatum", opDatum));
							whereClause += " m_OpDatum <= @m_OpDatum";
						}
						else // OpId
						{
							parameters.Add(new SqlParameter("@OpId", targetId));
							whereClause += " m_OpId = @OpId";
						}

						if (!string.IsNullOrEmpty(whereClause))
						{
							whereClause = " where" + whereClause;
						}

						// One of the two branches above always sets a condition, so whereClause
						// already begins with " where" here and the " and " join gives valid SQL.
						if (addWhere != string.Empty)
						{
							whereClause = whereClause + " and " + addWhere;
						}
						if (filterParams.Length > 0)
						{
							parameters.AddRange(filterParams);
						}

						// The first sort column is the personal-account key, or m_SortId2 when
						// SortModus is 1. The second is the open-item date, or m_FibuDate when
						// UseFibuDate is set. m_OpId always breaks ties, which gives four possible
						// orders.
						string orderbyPKDatumOPNR = " order by m_PkKey, m_OpDatum, m_OpId;";
						if (dbReport.OPListeReportOptions.SortModus == 1)
						{
							orderbyPKDatumOPNR = " order by m_SortId2, m_OpDatum, m_OpId;";
						}

						if (dbReport.OPListeReportOptions.UseFibuDate)
						{
							orderbyPKDatumOPNR = " order by m_PkKey, m_FibuDate, m_OpId;";
							if (dbReport.OPListeReportOptions.SortModus == 1)
							{
								orderbyPKDatumOPNR = " order by m_SortId2, m_FibuDate, m_OpId;";
							}
						}

						string tabKonto = sqlGenerator.TableName(new DbTableProperties(DbTableType.Konto));
						string tabTax = sqlGenerator.TableName(new DbTableProperties(DbTableType.Steuersatz));

						string tabNameNetto;
						string tabNamePK;
						string sqlCom;
						if (!dbReport.OPListeReportOptions.IsKredi)
						{
							tabNameNetto = sqlGenerator.TableName(new DbTableProperties(DbTableType.OffenerPostenDebitor));
							tabNamePK = sqlGenerator.TableName(new DbTableProperties(DbTableType.PersonenkontoDebitor));
							sqlCom = sqlGenerator.FieldListWithRecordId(OffenerPosten.DbColumnProviderDebi);
						}
						else
						{
							tabNameNetto = sqlGenerator.TableName(new DbTableProperties(DbTableType.OffenerPostenKreditor));
							tabNamePK = sqlGenerator.TableName(new DbTableProperties(DbTableType.PersonenkontoKreditor));
							sqlCom = sqlGenerator.FieldListWithRecordId(OffenerPosten.DbColumnProviderKredi);

						}
						// Left joins keep open items that lack a personal account, account or tax
						// rate. The isnull defaults turn missing values into '' or 0; the tax
						// columns are not wrapped and can be DBNull.
						commandText = "select " + sqlCom
							+ " , isnull(" + tabKonto + ".m_CurId, '') as m_CurId"
							+ ", isnull(" + tabNamePK + ".m_AdrId, '') as m_AdrId"
							+ ", isnull(" + tabNamePK + ".m_SortId2, '') as m_SortId2"
							+ ", isnull(" + tabNamePK + ".m_KtoId, '') as m_KtoId"
							+ ", isnull(" + tabNamePK + ".single, 0) as single"
							+ ", isnull(" + tabNamePK + ".m_ZbId, '') as m_PKZbId"
							+ ", isnull(" + tabNamePK + ".m_MahnGebuehrLock, 0) as m_MahnGebuehrLock"
							+ ", isnull(" + tabNamePK + ".m_MahnLock, 0) as m_MahnLock"
							+ ", isnull(" + tabNamePK + ".m_Code2, '') as m_Code2 "
							+ ", " + tabTax + ".m_Id, " + tabTax + ".m_Rate, " + tabTax + ".m_Quote"
							+ " from " + tabNameNetto
							+ "  left outer join " + tabNamePK
							+ " on " + tabNamePK + ".m_PkKey = " + tabNameNetto + ".m_PkKey"
							+ "  left outer join " + tabKonto
							+ " on " + tabKonto + ".m_KtoId = " + tabNamePK + ".m_KtoId"
							+ "  left outer join " + tabTax
							+ " on " + tabTax + ".m_Id = " + tabNameNetto + ".m_Taxid"
							+ " " + whereClause + orderbyPKDatumOPNR;
						break;

					case QueryType.Buchungsdaten:
						whereClause = string.Empty;

						if (string.IsNullOrEmpty(targetId))
						{
							// Without a target, every posting assigned to some open item is read.
							whereClause += " OpId <> ''";
						}
						else // OpId
						{
							parameters.Add(new SqlParameter("@OpId", targetId));
							whereClause += " OpId = @OpId";
						}

						if (!string.IsNullOrEmpty(whereClause))
						{
							whereClause = " where" + whereClause;
						}

						string tableName = sqlGenerator.TableName(new DbTableProperties(DbTableType.Buchung));

						string sqlCommand = sqlGenerator.FieldListWithRecordId(Buchung.DbColumnProvider);

						commandText = "select " + sqlCommand
							+ " from " + tableName
							+ " " + whereClause
							+ " order by date;";
						break;

					case QueryType.Belegdaten:
						tableName = sqlGenerator.TableName(new DbTableProperties(DbTableType.Buchung));
						whereClause = string.Empty;
						if (string.IsNullOrEmpty(targetId))
						{
							whereClause += " OpId <> ''";
						}
						else // OpId
						{
							parameters.Add(new SqlParameter("@OpId", targetId));
							// With a target, all postings that share a voucher (beleg) with any
							// posting of that open item are read. index is bracketed because it is
							// a reserved word in T-SQL.
							whereClause += " " + "beleg in (select beleg from " + tableName + " where OpId = @OpId)";
						}

						if (!string.IsNullOrEmpty(whereClause))
						{
							whereClause = " where" + whereClause;
						}

						sqlCommand = sqlGenerator.FieldListWithRecordId(Buchung.DbColumnProvider);

						commandText = "select " + sqlCommand
							+ " from " + tableName
							+ " " + whereClause
							+ " order by [index];";
						break;
					case QueryType.ZahlungsbedingungDaten:
						string targetZbId = targetId;
						whereClause = string.Empty;

						if (string.IsNullOrEmpty(targetZbId))
						{
							whereClause += " m_ZbId <> ''";
						}
						else // ZbId
						{
							parameters.Add(new SqlParameter("@ZbId", targetZbId));
							whereClause += " m_ZbId = @ZbId";
						}

						if (!string.IsNullOrEmpty(whereClause))
						{
							whereClause = " where" + whereClause;
						}

						string tableNameZbLines = sqlGenerator.TableName(new DbTableProperties(DbTableType.Zahlungsbedingung));

						// Unlike the other branches, this one uses FieldList, not
						// FieldListWithRecordId, so no record id column is selected.
						string sqlCommandZbCom = sqlGenerator.FieldList(Zahlungsbedingung.DbColumnProvider);

						commandText = "select " + sqlCommandZbCom
							+ " from " + tableNameZbLines
							+ " " + whereClause
							+ " order by m_ZbId;";
						break;

					default:
						string msg = "Unsupported query type " + queryType.ToString();
						log4net.ILog iLOG = DravaLio.DravaLio.GetLogger(typeof(OPListeNachFaelligkeitReport));
						iLOG.Error(msg);
						throw new ApplicationException(msg);
				}
				// The command is created after the switch so that every branch shares it, and
				// parameters are attached only when a branch added some.
				dbCommand = DatabaseObjectFactory.CreateDbCommand(commandText, dbReport.DbAccess);
				if (parameters.Count > 0)
				{
					dbCommand.Parameters.AddRange(parameters.ToArray());
				}
			}
			else
			{
				string msg = "Unsupported DBMS type " + dbReport.DbAccess.DbmsType.ToString();
				log4net.ILog iLOG = DravaLio.DravaLio.GetLogger(typeof(OPListeNachFaelligkeitReport));
				iLOG.Error(msg);
				throw new ApplicationException(msg);
			}
			System.Data.Common.DbDataAdapter dbDataAdapter = DatabaseObjectFactory.CreateDbDataAdapter(dbReport.DbAccess.DbmsType, dbCommand);
			DataTable dataTable = new DataTable();
			dbDataAdapter.Fill(dataTable);
			return dataTable;
		}
		#endregion

		#region GetZahlungsbedingung
		/// <summary>
		/// Linear search of the cached terms; returns null when no term has the given id.
		/// </summary>
		public Zahlungsbedingung GetZahlungsbedingung(string ZahlungsbedingungID)
		{
			Zahlungsbedingung zb = ZahlungsbedingungListe.Find(item => item.ZahlungsbedingungID == ZahlungsbedingungID);

			return zb;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Returns true at the first criterion the item fails and false only if it passes all of
		/// them. The balance tested is SaldoByDate when the reference-date option is on, otherwise
		/// BruttoSaldo.
		/// </summary>
		private bool ShouldSkipOP(OffenerPosten op)
		{
			decimal saldo;
			if (dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
			{
				saldo = op.SaldoByDate;
			}
			else
			{
				saldo = op.BruttoSaldo;
			}
			if (!dbReport.OPListeReportOptions.UseMitAusgeglichenenOPDatumVon)
			{
				if (saldo == 0)
				{
					// Saldo is 0, skipping
					return true;
				}
			}
			else
			{
				// With this option, settled items (balance 0) are kept only if their value date is
				// on or after MitAusgeglichenenOPDatumVon. Items with a nonzero balance always
				// pass this step.
				if (saldo == 0 && op.ValutaDatumZeitUTC < dbReport.OPListeReportOptions.MitAusgeglichenenOPDatumVon)
				{
					// nehmen wir diese offenen Posten nicht in Betracht
					return true;
				}
			}

			if (dbReport.OPListeReportOptions.SortModus == 0)
			{
				int pkidon = dbReport.OPListeReportOptions.PKVon;
				int pkidbis = dbReport.OPListeReportOptions.PKBis;
				// An upper bound of 0 or less means no upper limit. With PKVon 1000 and PKBis 0,
				// every key of 1000 or more passes.
				if (pkidbis <= 0)
				{
					pkidbis = int.MaxValue;
				}
				if (op.PkID < pkidon || op.PkID > pkidbis)
				{
					return true;
				}
			}
			else
			{
				string pkidon = dbReport.OPListeReportOptions.PKIDVon;
				// Ordinal comparison is case-sensitive, so "abc" sorts after "ZZZ". An upper bound
				// of "*" sets i2 to -1, which turns off the upper check.
				int i1 = string.CompareOrdinal(op.Kurzname, pkidon);
				int i2;
				string pkidbis = dbReport.OPListeReportOptions.PKIDBis;
				if (pkidbis == "*")
				{
					i2 = -1;
				}
				else
				{
					i2 = string.CompareOrdinal(op.Kurzname, pkidbis);
				}
				if (i1 < 0 || i2 > 0)
                {
					return true;
				}
			}

			// Items whose value date is after OpDatumBis are excluded, even when the query used an
			// earlier reference-date cutoff.
			if (op.ValutaDatumZeitUTC > dbReport.OPListeReportOptions.OpDatumBis)
			{
				return true;
			}
			// A value of 0 means no business-case filter.
			if (dbReport.OPListeReportOptions.OnlyGFNr != 0
				&& op.GeschaeftsfallNummer != dbReport.OPListeReportOptions.OnlyGFNr)
			{
				return true;
			}
			if (!string.IsNullOrEmpty(dbReport.OPListeReportOptions.NurFibuKonto)
				&& op.FibuKonto.CompareTo(dbReport.OPListeReportOptions.NurFibuKonto) != 0)
			{
				return true;
			}
			if (!string.IsNullOrEmpty(dbReport.OPListeReportOptions.PKCodeFilter))
			{
				if (!op.IsPkCodeMatched(dbReport.OPListeReportOptions.PKCodeFilter))
				{
					return true;
				}
			}
			if (dbReport.OPListeReportOptions.NoSinglePK)
			{
				if (op.IsSinglePK)
				{
					return true;
				}
			}
			if (dbReport.OPListeReportOptions.NoMahnGebuehr)
			{
				if (op.IsMahnGebuehrLock)
				{
					return true;
				}
			}
			if (dbReport.OPListeReportOptions.NoMahnung)
			{
				if (op.IsMahnLock)
				{
					return true;
				}
			}
			// Items that belong to a payment run (number above 0) are excluded unless
			// MitOPInZahlungslauf is set.
			if (op.ZahlungslaufNummer > 0 && !dbReport.OPListeReportOptions.MitOPInZahlungslauf)
			{
				return true;
			}
			return false;
		}

		#endregion
	}
	#endregion

	#region FWRecap
	/// <summary>
	/// Plain holder of totals for one currency: amount, amount in local currency, and open amount.
	/// </summary>
	internal class FWRecap
	{
		public string Currency;
		public decimal Betrag;
		public decimal BetragLW;
		public decimal OffenerBetrag;
	}
	#endregion

	#region TAXRecap
	/// <summary>
	/// Plain holder of totals for one tax id: item count, amount and tax amount.
	/// </summary>
	internal class TAXRecap
	{
		public string TaxId;
		public int Count;
		public decimal Betrag;
		public decimal SteuerBetrag;
	}
	#endregion

	#region MGenSum

	/// <summary>
	/// Three decimal buckets. Clear resets all three to zero, and Total returns their sum, for
	/// example 100 + (-20) + 5 = 85.
	/// </summary>
	internal class MGenSum
	{
		public decimal Rech;
		public decimal Gut;
		public decimal Akto;

		public void Clear()
		{
			this.Rech = this.Gut = this.Akto = 0.00M;
		}

		public decimal Total()
		{
			return this.Rech + this.Gut + this.Akto;
		}
	}
	#endregion
}
