/*
 * Lists three options, NichtRaffen, MarkierteKontenRaffen and AlleKontenRaffen, with values 0 to
 * 2.
 */
namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes
{
    public enum KontenRaffen
    {
        NichtRaffen,
        MarkierteKontenRaffen,
        AlleKontenRaffen
    }
}
