/*
 * Gives a booking side its opposite: Soll becomes Haben, and any other value becomes Soll.
 */
using Belvara.Business.Domain;

namespace Belvara.Business.Extension
{
    public static class SollHabenExtension
    {
        /// <summary>The opposite side.</summary>
        public static SollHaben Umkehren(this SollHaben sollHaben)
        {
            return sollHaben == SollHaben.Soll ? SollHaben.Haben : SollHaben.Soll;
        }
    }
}
