/*
 * Pairs an OffenerPosten with an IAdresse as one report row; both are fixed at construction.
 */
using Belvara.Business.ExternalAddress;

namespace Belvara.Addin.Reporting.Query.OPListeNachFaelligkeit
{
    internal class ReportRow
    {
        private OffenerPosten offenerPosten;
        private IAdresse adresse;

        /// <summary>
        /// Neither argument is checked, so a null address is kept and returned by Adresse.
        /// </summary>
        public ReportRow(OffenerPosten OffenerPosten, IAdresse Adresse)
        {
            this.offenerPosten = OffenerPosten;
            this.adresse = Adresse;
        }

        public OffenerPosten OffenerPosten
        {
            get
            {
                return offenerPosten;
            }
        }
        
        public IAdresse Adresse
        {
            get
            {
                return this.adresse;
            }
        }

    }
}
