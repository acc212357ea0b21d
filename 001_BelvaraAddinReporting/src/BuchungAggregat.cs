/*
 * Holds the totals and shared attributes of an aggregate: public decimal fields keep row and konto
 * totals for Soll, Haben, Steuer and Brutto in Leitwaehrung and Fremdwaehrung plus saldo values,
 * while buchungsCounter, buchungsDatum and kostenstelle describe the aggregate. GegenKontoID and
 * SteuersatzID merge incoming values, keeping a common value and marking mixed ones, and rely on
 * buchungsCounter still being zero for the first assignment. Clone copies every value, and two
 * read-only properties format the counter and date as display text.
 */
using System;

using Belvara.Addin.Reporting.Properties;
using Belvara.Business;
using Belvara.DataModel;

namespace Belvara.Addin.Reporting
{
   public class BuchungAggregat
   {
      public  decimal rowTotalSollLeitwaehrung = 0;
      public  decimal rowTotalSollFremdwaehrung = 0;
      public  decimal kontoTotalSollLeitwaehrung = 0;
      public  decimal kontoTotalSollFremdwaehrung = 0;
      public  decimal rowTotalHabenLeitwaehrung = 0;
      public  decimal rowTotalHabenFremdwaehrung = 0;
      public  decimal kontoTotalHabenLeitwaehrung = 0;
      public  decimal kontoTotalHabenFremdwaehrung = 0;
      public  decimal rowTotalSteuerLeitwaehrung = 0;
      public  decimal kontoTotalSteuerLeitwaehrung = 0;
      public  decimal rowTotalBruttoLeitwaehrung = 0;
      public  decimal kontoTotalBruttoLeitwaehrung = 0;
      public  decimal rowTotalBruttoFremdwaehrung = 0;
      public  decimal kontoTotalBruttoFremdwaehrung = 0;

      public  decimal startSaldoLeitwaehrung = 0;
      public  decimal startSaldoFremdwaehrung = 0;
      public  decimal nettoSaldoLeitwaehrung = 0;
      public  decimal nettoSaldoFremdwaehrung = 0;
      public  decimal steuerSaldoLeitwaehrung = 0;
      public  decimal bruttoSaldoLeitwaehrung = 0;

      public BuchungAggregat Clone()
      {
         BuchungAggregat b = new BuchungAggregat()
                             {
                                rowTotalSollLeitwaehrung       = this.rowTotalSollLeitwaehrung,
                                rowTotalSollFremdwaehrung      = this.rowTotalSollFremdwaehrung,
                                kontoTotalSollLeitwaehrung     = this.kontoTotalSollLeitwaehrung,
                                kontoTotalSollFremdwaehrung    = this.kontoTotalSollFremdwaehrung,
                                rowTotalHabenLeitwaehrung      = this.rowTotalHabenLeitwaehrung,
                                rowTotalHabenFremdwaehrung     = this.rowTotalHabenFremdwaehrung,
                                kontoTotalHabenLeitwaehrung    = this.kontoTotalHabenLeitwaehrung,
                                kontoTotalHabenFremdwaehrung   = this.kontoTotalHabenFremdwaehrung,
                                rowTotalSteuerLeitwaehrung     = this.rowTotalSteuerLeitwaehrung,
                                kontoTotalSteuerLeitwaehrung   = this.kontoTotalSteuerLeitwaehrung,
                                rowTotalBruttoLeitwaehrung     = this.rowTotalBruttoLeitwaehrung,
                                kontoTotalBruttoLeitwaehrung   = this.kontoTotalBruttoLeitwaehrung,
                                rowTotalBruttoFremdwaehrung    = this.rowTotalBruttoFremdwaehrung,
                                kontoTotalBruttoFremdwaehrung  = this.kontoTotalBruttoFremdwaehrung,
                                startSaldoLeitwaehrung         = this.startSaldoLeitwaehrung,
                                startSaldoFremdwaehrung        = this.startSaldoFremdwaehrung,
                                nettoSaldoLeitwaehrung         = this.nettoSaldoLeitwaehrung,
                                nettoSaldoFremdwaehrung        = this.nettoSaldoFremdwaehrung,
                                steuerSaldoLeitwaehrung        = this.steuerSaldoLeitwaehrung,
                                bruttoSaldoLeitwaehrung        = this.bruttoSaldoLeitwaehrung,

                                kostenstelle                   = this.kostenstelle,
                                buchungsCounter                = this.buchungsCounter,
                                buchungsDatum                  = this.buchungsDatum
                             };
         // The IDs are copied through private methods rather than the setters: the initializer has
         // already copied a nonzero buchungsCounter, so a setter would compare against the new
         // object's empty field and turn, say, "4000" into the collective text or into empty.
         b.CloneGegenKontoID(this.GegenKontoID);
         b.CloneSteuersatzID(this.SteuersatzID);

         return b;
      }

      public string TextZeileGerafft
      {
         get
         {
            // Example: buchungsCounter 3 yields the resource prefix, a fixed run of spaces and "(3
            // B.)".
            return Resources.KontoblattGerafftTextzeilePrefix + "               (" + this.buchungsCounter.ToString() + " B.)";
         }
      }

      public string BuchungsDatumGerafft
      {
         get
         {
            // The month has no leading zero, so month 3 gives "3/" followed by the year; an unset
            // buchungsDatum is default(DateTime) and gives "1/1".
            return (this.buchungsDatum.Month).ToString() + "/" + (this.buchungsDatum.Year).ToString();
         }
      }

      public string GegenKontoID
      {
         // Gegenkonto erhält einen Sammeltext, wenn es für die Buchungsaggregate nicht einheitlich ist.
         get 
         {
            return this.gegenKontoID;
         }

         // While buchungsCounter is 0 the value is taken as is; afterwards a differing value
         // replaces it with the collective resource text. Example: "4000" at count 0, "4000" at
         // count 1 keeps it, "4400" at count 2 switches to the text, which then stays unless a
         // later value equals it. The first entry must therefore be assigned before the counter is
         // incremented.
         set
         {
            if (this.buchungsCounter == 0)
            {
               this.gegenKontoID = value;
            }
            else
            {
               if (this.gegenKontoID != value)
               {
                  this.gegenKontoID = Resources.KontoblattGerafftGegenKontoText;
               }
            }
         }
      }

      private void CloneGegenKontoID(string kontoID)
      {
         this.gegenKontoID = kontoID;
      }

      private string gegenKontoID = string.Empty;

      public string SteuersatzID
      {
         // Steuer-ID bleibt LEER, wenn die Steuer-ID für die Buchungsaggregate nicht einheitlich ist.
         get 
         {
            return this.steuersatzID;
         }

         // Merges like GegenKontoID, but a mismatch clears the value to empty; once empty, any
         // later nonempty value differs from it, so it stays empty.
         set 
         {
            if (this.buchungsCounter == 0)
            {
               this.steuersatzID = value;
            }
            else
            {
               if (this.steuersatzID != value)
               {
                  this.steuersatzID = string.Empty;
               }
            }
         }
      }

      private void CloneSteuersatzID(string steuerID)
      {
         this.steuersatzID = steuerID;
      }

      private string steuersatzID = string.Empty;

      public string kostenstelle = string.Empty;
      /// <summary>
      /// This class never changes the counter; callers increment it, and its zero value is what
      /// lets the ID setters accept their first value unchanged.
      /// </summary>
      public int    buchungsCounter = 0;
      public DateTime buchungsDatum;
   }
}
