using Belvara.Business.Domain;

namespace Belvara.DAL.Utility
{
    public partial class ZahlenFormat
    {
        /// <summary>The number formats of the mandate (the Swiss formats for every mandate).</summary>
        public ZahlenFormat(Einstellungen einstellungen) : this()
        {
        }
    }
}
