using Belvara.Components.Filter;

namespace Belvara.Business.Filter
{
    public partial class BuchungFilter
    {
        /// <summary>A booking filter over the criteria of the filter.</summary>
        public BuchungFilter(IFilter filter)
        {
            Filter = filter;
        }

        public IFilter Filter { get; private set; }
    }
}
