/*
 * Pairs one open item with the address shown for it in a report line; both are fixed at
 * construction and exposed read-only.
 */
using Belvara.Business.ExternalAddress;

namespace Belvara.Addin.Reporting.Query.OPListeNachPK
{
    internal class ReportRow
    {
        private OffenerPosten offenerPosten;
        private IAdresse adresse;

        public ReportRow(OffenerPosten OffenerPosten, IAdresse Adresse)
        {
            offenerPosten = OffenerPosten;
            adresse = Adresse;
        }

        public OffenerPosten OffenerPosten
        {
            get { return offenerPosten; }
        }

        public IAdresse Adresse
        {
            get { return adresse; }
        }
    }
}
