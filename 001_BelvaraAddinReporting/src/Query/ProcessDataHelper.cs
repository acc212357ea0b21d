/*
 * Formats account balances as text, either signed or as an unsigned amount with a debit or credit
 * abbreviation, and reads space-separated parts of a parameter string. GetParamPart builds on
 * GetParamStringPart, turning the selected part into an int and falling back to 0 when the part is
 * missing or not numeric.
 */
using System.Linq;
using Belvara.Addin.Reporting.Properties;
using Belvara.DAL.Utility;

namespace Belvara.Addin.Reporting.Query
{
    internal static class ProcessDataHelper
    {
        public static string FormatSaldo(decimal saldo, ZahlenFormat zahlenFormat, bool sollHabenDarstellung, bool kontoIstSoll)
        {
            if (sollHabenDarstellung)
            {
                decimal betrag;
                string sollHaben;

                // The sign picks the side: a negative balance is shown as its absolute value on
                // the side opposite the account's own, e.g. -50 on a Soll account gives 50 plus
                // the Haben abbreviation; zero counts as non-negative.
                if (saldo < 0)
                {
                    betrag = -saldo;
                    if (kontoIstSoll)
                    {
                        sollHaben = Resources.AbkuerzungHaben;
                    }
                    else
                    {
                        sollHaben = Resources.AbkuerzungSoll;
                    }
                }
                else
                {
                    betrag = saldo;
                    if (kontoIstSoll)
                    {
                        sollHaben = Resources.AbkuerzungSoll;
                    }
                    else
                    {
                        sollHaben = Resources.AbkuerzungHaben;
                    }
                }
                return zahlenFormat.FormatBetrag(betrag) + sollHaben;
            }
            else
            {
                // Without the debit/credit style the sign stays in the amount handed to
                // FormatBetrag.
                return zahlenFormat.FormatBetrag(saldo);
            }
        }

        public static int GetParamPart(int nullBasedPartIndex, string param)
        {
            int result = 0;
            if (!string.IsNullOrEmpty(param))
            {
                string paramPart = GetParamStringPart(nullBasedPartIndex, param);
                if (!string.IsNullOrEmpty(paramPart))
                {
                    // Any conversion failure, such as "abc" or a value beyond int range, leaves
                    // the result at 0.
                    try
                    {
                        result = System.Convert.ToInt32(paramPart);
                    }
                    catch (System.Exception)
                    {
                        //Ignore
                    }
                }
            }
            return result;
        }

        public static string GetParamStringPart(int nullBasedPartIndex, string param)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(param))
            {
                // Only the outer spaces are trimmed, so repeated inner spaces yield empty parts:
                // "3  7" has "" at index 1 and "7" at index 2; an index past the last part returns
                // string.Empty.
                string[] paramParts = param.Trim().Split(' ');
                if (paramParts.Count() > nullBasedPartIndex)
                {
                    result = paramParts[nullBasedPartIndex];
                }
            }
            return result;
        }
    }
}
