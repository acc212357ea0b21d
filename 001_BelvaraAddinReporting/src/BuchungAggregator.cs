/*
 * Accumulates account postings into a BuchungAggregat for account reports. CreateAggregate is
 * called first and seeds the start and net balances from the account's carried-forward balance.
 * Aggregate is then called once per posting. It adds the posting's amounts to the row totals, the
 * account totals and the running balances, with a sign that depends on whether the posting side
 * matches the account side. ResetAggregateValueByGerafft clears only the row totals and the
 * posting counter. A new summary row can then start while the account totals and balances keep
 * running across rows.
 */
using Belvara.Business.Domain;

namespace Belvara.Addin.Reporting
{
	public class BuchungAggregator
	{
		/// <summary>
		/// erstellt Aggregator der die Brutto/Netto/Steuer-Beträge
		/// sowie den Anfangs- und Nettosaldo mitzählt
		/// </summary>
		/// <param name="konto">das zum Aggregat gehörig Kotno</param>
		/// <returns>BuchungsAggregat</returns>
		public static BuchungAggregat CreateAggregate(Konto konto)
		{
			// Start and net balance both begin at the carried-forward balance, so after all
			// postings the net balance equals the start balance plus the signed in-period
			// movements.
			BuchungAggregat aggregat = new BuchungAggregat();
			aggregat.startSaldoLeitwaehrung = konto.SaldoVortragLeitwaehrung;
			aggregat.startSaldoFremdwaehrung = konto.SaldoVortragFremdwaehrung;
			aggregat.nettoSaldoLeitwaehrung = konto.SaldoVortragLeitwaehrung;
			aggregat.nettoSaldoFremdwaehrung = konto.SaldoVortragFremdwaehrung;
			return aggregat;
		}

		/// <summary>
		/// aggregiert einzelne Buchungen
		/// </summary>
		public static void Aggregate(
			BuchungAggregat aggregat, 
			Buchung buchung,
			Konto konto,
			string kostenstelle,
			bool buchungIsBeforeReportPeriod,
			bool buchungIsInReportPeriod,
			bool buchungIsInFilter,
			bool buchungIsInFilterExceptDate,
			string reportName,
			bool gerafft)
		{
			// Debit/credit totals count only in-period postings that pass the filter, and they are
			// never signed by account type. Foreign-currency amounts use the unrounded value cast
			// to decimal, so rounding happens only where the totals are displayed or stored.
			if (buchungIsInReportPeriod && buchungIsInFilter)
			{
				if(buchung.IstSollBuchung)
				{
					aggregat.rowTotalSollLeitwaehrung += buchung.NettoBetragLeitwaehrung;
					aggregat.kontoTotalSollLeitwaehrung += buchung.NettoBetragLeitwaehrung;

					aggregat.rowTotalSollFremdwaehrung += (decimal)buchung.NettoBetragFremdwaehrungUngerundet;
					aggregat.kontoTotalSollFremdwaehrung += (decimal)buchung.NettoBetragFremdwaehrungUngerundet;
					
				}
				else
				{
					aggregat.rowTotalHabenLeitwaehrung += buchung.NettoBetragLeitwaehrung;
					aggregat.kontoTotalHabenLeitwaehrung += buchung.NettoBetragLeitwaehrung;

					aggregat.rowTotalHabenFremdwaehrung += (decimal)buchung.NettoBetragFremdwaehrungUngerundet;
					aggregat.kontoTotalHabenFremdwaehrung += (decimal)buchung.NettoBetragFremdwaehrungUngerundet;

				}
			} 

			// weise an alle aggregate die aktuell buchungKostenstelle zu.
			aggregat.kostenstelle = kostenstelle;

			// Both tax posting types divert the net amount into the tax or gross totals in the
			// blocks below, depending on gerafft.
			bool BuchungIsMitGtoSteuerRechnung = (buchung.BuchungsTyp == BuchungsTyp.SteuerRechnung);
			bool BuchungIsRafftenSteuerRechnung = (buchung.BuchungsTyp == BuchungsTyp.SteuerRafftRechnung);

			// Foreign-currency accounts are treated like debit accounts. A debit posting on such
			// an account therefore increases its balances.
			bool SollBuchungAufSollKontoOderFremdwaehrungsKonto = (buchung.IstSollBuchung) && ((konto.IstSollKonto) || (konto.KontoTyp == KontoTyp.Fremdwaehrung));

			// This is the exact complement of the account-side test above, so at most one of the
			// two flags is true; a debit posting on a credit account sets neither and falls into
			// the subtracting else branch.
			bool HabenBuchungAufHabenKonto = (!buchung.IstSollBuchung) && !((konto.IstSollKonto) || (konto.KontoTyp == KontoTyp.Fremdwaehrung));

			if ((SollBuchungAufSollKontoOderFremdwaehrungsKonto) || (HabenBuchungAufHabenKonto))
			{
				// Postings before the period use the filter that ignores the date, so they still
				// reach the start balance. Example: carried-forward balance 500 and an earlier
				// matching posting of net 100 give start and net balance 600.
				if (buchungIsBeforeReportPeriod && (buchungIsInFilterExceptDate))
				{
					aggregat.startSaldoLeitwaehrung += buchung.NettoBetragLeitwaehrung;
					aggregat.startSaldoFremdwaehrung += (decimal)buchung.NettoBetragFremdwaehrungUngerundet;
					aggregat.nettoSaldoLeitwaehrung += buchung.NettoBetragLeitwaehrung;
					aggregat.nettoSaldoFremdwaehrung += (decimal)buchung.NettoBetragFremdwaehrungUngerundet;
				}
				// In-period postings move only the net balance. Continuing the example, an
				// in-period posting of 50 leaves start 600 and gives net 650.
				if (buchungIsInReportPeriod && (buchungIsInFilter))
				{
					aggregat.nettoSaldoLeitwaehrung += buchung.NettoBetragLeitwaehrung;
					aggregat.nettoSaldoFremdwaehrung += (decimal)buchung.NettoBetragFremdwaehrungUngerundet;
				}

				// The tax and gross totals below are updated for every posting that reaches this
				// point, whatever its period and filter flags. For tax postings the net amount
				// goes to the tax totals when not gerafft, and to the gross totals when gerafft.
				if((BuchungIsMitGtoSteuerRechnung) || (BuchungIsRafftenSteuerRechnung))
                {
					if (!gerafft)
					{
						aggregat.rowTotalSteuerLeitwaehrung += buchung.NettoBetragLeitwaehrung;
						aggregat.kontoTotalSteuerLeitwaehrung += buchung.NettoBetragLeitwaehrung;
						aggregat.steuerSaldoLeitwaehrung += buchung.NettoBetragLeitwaehrung;
                    }
					else
                    {
						aggregat.rowTotalBruttoLeitwaehrung += buchung.NettoBetragLeitwaehrung;
						aggregat.kontoTotalBruttoLeitwaehrung += buchung.NettoBetragLeitwaehrung;
						aggregat.steuerSaldoLeitwaehrung += buchung.NettoBetragLeitwaehrung;

						aggregat.rowTotalBruttoFremdwaehrung += buchung.BruttoBetragFremdwaehrung;
						aggregat.kontoTotalBruttoFremdwaehrung += buchung.BruttoBetragFremdwaehrung;
					}
				}
				else
				{
					// Ordinary postings contribute their own tax amount to the tax totals and the
					// tax balance.
					aggregat.rowTotalSteuerLeitwaehrung += buchung.SteuerBetragLeitwaehrung;
					aggregat.kontoTotalSteuerLeitwaehrung += buchung.SteuerBetragLeitwaehrung;
					aggregat.steuerSaldoLeitwaehrung += buchung.SteuerBetragLeitwaehrung;
				}

				// Ordinary postings always add their gross amount. Tax postings add it only when
				// not gerafft; in gerafft mode their net amount was already added to the gross row
				// and account totals above, and bruttoSaldoLeitwaehrung stays untouched.
				if(((!BuchungIsMitGtoSteuerRechnung) && (!BuchungIsRafftenSteuerRechnung)))
				{
					aggregat.rowTotalBruttoLeitwaehrung += buchung.BruttoBetragLeitwaehrung;
					aggregat.kontoTotalBruttoLeitwaehrung += buchung.BruttoBetragLeitwaehrung;
					aggregat.bruttoSaldoLeitwaehrung += buchung.BruttoBetragLeitwaehrung;

					aggregat.rowTotalBruttoFremdwaehrung += buchung.BruttoBetragFremdwaehrung;
					aggregat.kontoTotalBruttoFremdwaehrung += buchung.BruttoBetragFremdwaehrung;
				}
				else if(!gerafft)
                {
					aggregat.rowTotalBruttoLeitwaehrung += buchung.BruttoBetragLeitwaehrung;
					aggregat.kontoTotalBruttoLeitwaehrung += buchung.BruttoBetragLeitwaehrung;
					aggregat.bruttoSaldoLeitwaehrung += buchung.BruttoBetragLeitwaehrung;


					aggregat.rowTotalBruttoFremdwaehrung += buchung.BruttoBetragFremdwaehrung;
					aggregat.kontoTotalBruttoFremdwaehrung += buchung.BruttoBetragFremdwaehrung;
				}
			}
			else // Buchung auf Soll / Haben Konto entgegen dem Kotnotypen
			{
				// ermittle Totals
				if (buchungIsBeforeReportPeriod && (buchungIsInFilterExceptDate))
				{
					// Mirror of the matching branch with every sign reversed. Example: a credit
					// posting of 100 on a debit account lowers start and net balance from 600 to
					// 500.
					aggregat.startSaldoLeitwaehrung -= buchung.NettoBetragLeitwaehrung;
					aggregat.startSaldoFremdwaehrung -= (decimal)buchung.NettoBetragFremdwaehrungUngerundet;
					aggregat.nettoSaldoLeitwaehrung -= buchung.NettoBetragLeitwaehrung;
					aggregat.nettoSaldoFremdwaehrung -= (decimal)buchung.NettoBetragFremdwaehrungUngerundet;
				}
				if (buchungIsInReportPeriod && (buchungIsInFilter))
				{
					aggregat.nettoSaldoLeitwaehrung -= buchung.NettoBetragLeitwaehrung;
					aggregat.nettoSaldoFremdwaehrung -= (decimal)buchung.NettoBetragFremdwaehrungUngerundet;
				}

				if((BuchungIsMitGtoSteuerRechnung) || (BuchungIsRafftenSteuerRechnung))
                {
					if (!gerafft)
                    {
						aggregat.rowTotalSteuerLeitwaehrung -= buchung.NettoBetragLeitwaehrung;
						aggregat.kontoTotalSteuerLeitwaehrung -= buchung.NettoBetragLeitwaehrung;
						aggregat.steuerSaldoLeitwaehrung -= buchung.NettoBetragLeitwaehrung;
					}
					else
                    {
						aggregat.rowTotalBruttoLeitwaehrung -= buchung.NettoBetragLeitwaehrung;
						aggregat.kontoTotalBruttoLeitwaehrung -= buchung.NettoBetragLeitwaehrung;
						aggregat.steuerSaldoLeitwaehrung -= buchung.NettoBetragLeitwaehrung;

						aggregat.rowTotalBruttoFremdwaehrung -= buchung.BruttoBetragFremdwaehrung;
						aggregat.kontoTotalBruttoFremdwaehrung -= buchung.BruttoBetragFremdwaehrung;
					}
				}
				else
				{
					// As in the matching branch, steuerSaldoLeitwaehrung is changed here too.
					aggregat.rowTotalSteuerLeitwaehrung -= buchung.SteuerBetragLeitwaehrung;
					aggregat.kontoTotalSteuerLeitwaehrung -= buchung.SteuerBetragLeitwaehrung;
					aggregat.steuerSaldoLeitwaehrung -= buchung.SteuerBetragLeitwaehrung;
				}

				if(((!BuchungIsMitGtoSteuerRechnung) && (!BuchungIsRafftenSteuerRechnung)))
				{
					aggregat.rowTotalBruttoLeitwaehrung -= buchung.BruttoBetragLeitwaehrung;
					aggregat.kontoTotalBruttoLeitwaehrung -= buchung.BruttoBetragLeitwaehrung;
					aggregat.bruttoSaldoLeitwaehrung -= buchung.BruttoBetragLeitwaehrung;

					aggregat.rowTotalBruttoFremdwaehrung -= buchung.BruttoBetragFremdwaehrung;
					aggregat.kontoTotalBruttoFremdwaehrung -= buchung.BruttoBetragFremdwaehrung;
				}
				else if(!gerafft)
				{
					aggregat.rowTotalBruttoLeitwaehrung -= buchung.BruttoBetragLeitwaehrung;
					aggregat.kontoTotalBruttoLeitwaehrung -= buchung.BruttoBetragLeitwaehrung;
					aggregat.bruttoSaldoLeitwaehrung -= buchung.BruttoBetragLeitwaehrung;

					aggregat.rowTotalBruttoFremdwaehrung -= buchung.BruttoBetragFremdwaehrung;
					aggregat.kontoTotalBruttoFremdwaehrung -= buchung.BruttoBetragFremdwaehrung;
				}

			}

			// These fields are overwritten on each call, so they always reflect the most recently
			// aggregated posting.
			aggregat.buchungsDatum = buchung.BuchungsDatum;
			aggregat.GegenKontoID = buchung.GegenKontoID;
			aggregat.SteuersatzID = buchung.SteuersatzID;

			// inkrementiere Buchungscounter für (Summen-/Vorlauf-/Nachlaufüberschriften)
			aggregat.buchungsCounter++;

		}

		/// <summary>
		/// Only the row totals and the counter are cleared. Account totals, the start, net, tax and
		/// gross balances, and kostenstelle keep their values for the following rows.
		/// </summary>
		public static void ResetAggregateValueByGerafft(BuchungAggregat aggregat)
		{
			aggregat.rowTotalSollLeitwaehrung = (decimal)0;
			aggregat.rowTotalSollFremdwaehrung = (decimal)0;
			aggregat.rowTotalHabenLeitwaehrung = (decimal)0;
			aggregat.rowTotalHabenFremdwaehrung = (decimal)0;
			aggregat.rowTotalSteuerLeitwaehrung = (decimal)0;
			aggregat.rowTotalBruttoLeitwaehrung = (decimal)0;
			aggregat.rowTotalBruttoFremdwaehrung = (decimal)0;

			aggregat.buchungsCounter = 0;
		}

    }
}
