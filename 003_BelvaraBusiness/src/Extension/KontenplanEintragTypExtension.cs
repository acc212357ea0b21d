/*
 * Translates integer record-type codes into KontenplanEintragTyp values, throwing for any code it
 * does not know.
 */
using Belvara.Business.Domain;
using Belvara.Components.Extension;
using System;

namespace Belvara.Business.Extension
{
    public static class KontenplanEintragTypExtension
    {
        /// <summary>
        /// Accepts 0 and 3 through 19. Codes 3 to 9 map to distinct entry kinds, and 10 to 19 map
        /// in order to KontoKopie1 to KontoKopie10; for example, 12 gives KontoKopie3.
        /// </summary>
        public static KontenplanEintragTyp FromKplanRectype(int kplanRectypeValue)
        {
            switch (kplanRectypeValue)
            {
                case 0:
                    return KontenplanEintragTyp.Gruppe;

                case 3:
                    return KontenplanEintragTyp.Konto;

                case 4:
                    return KontenplanEintragTyp.Spiegelkonto;

                case 5:
                    return KontenplanEintragTyp.Zaehler;

                case 6:
                    return KontenplanEintragTyp.Erfolg;

                case 7:
                    return KontenplanEintragTyp.Kommentarzeile;

                case 8:
                    return KontenplanEintragTyp.Kostenstelle;

                case 9:
                    return KontenplanEintragTyp.Kennzahl;

                case 10:
                    return KontenplanEintragTyp.KontoKopie1;

                case 11:
                    return KontenplanEintragTyp.KontoKopie2;

                case 12:
                    return KontenplanEintragTyp.KontoKopie3;

                case 13:
                    return KontenplanEintragTyp.KontoKopie4;

                case 14:
                    return KontenplanEintragTyp.KontoKopie5;

                case 15:
                    return KontenplanEintragTyp.KontoKopie6;

                case 16:
                    return KontenplanEintragTyp.KontoKopie7;

                case 17:
                    return KontenplanEintragTyp.KontoKopie8;

                case 18:
                    return KontenplanEintragTyp.KontoKopie9;

                case 19:
                    return KontenplanEintragTyp.KontoKopie10;
            }

            // Every other code, such as 1, 2, 20 or a negative number, is logged at error level
            // and raised as an ApplicationException, so no fallback value is returned.
            string errorMessage = String.Format("Unknown KPLAN_RECTYPE value {0}", kplanRectypeValue);
            DravaLio.DravaLio.GetLogger(typeof(KontenplanEintragTypExtension)).Error(errorMessage);
            throw new ApplicationException(errorMessage);
        }
    }
}
