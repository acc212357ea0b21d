using System;

namespace Belvara.Components.DatumZeit
{
    public partial class DateRange
    {
        /// <summary>The time from VonDatum to BisDatum.</summary>
        public TimeSpan DateTimeSpan
        {
            get { return BisDatum - VonDatum; }
        }
    }
}
