/*
 * Forecast is set to 4 explicitly, so no member has the value 3, while the other members are 0 to
 * 2.
 */
namespace Belvara.Addin.Reporting
{
    public enum VertikalerVergleichswertTyp
    {
        AktuellerSaldo,
        Vorjahr,
        Budget,
        Forecast = 4
    }
}
