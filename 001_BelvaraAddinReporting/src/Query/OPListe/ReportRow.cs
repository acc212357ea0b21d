/*
 * Pairs an open item with an address for one report line. Both are set in the constructor and
 * cannot change afterwards.
 */
using Belvara.Business.ExternalAddress;

namespace Belvara.Addin.Reporting.Query.OPListe
{
    class ReportRow
    {
        /// <summary>
        /// Neither argument is checked, so null is stored as given.
        /// </summary>
        public ReportRow(OffenerPosten OffenerPosten, IAdresse Adresse)
        {
            this.offenerPosten = OffenerPosten;
            this.adresse = Adresse;
        }

        private OffenerPosten offenerPosten;

        public OffenerPosten OffenerPosten
        {
            get { return offenerPosten; }
        }

        private IAdresse adresse;
        public IAdresse Adresse
        {
            get { return adresse; }
        }
    }
}
