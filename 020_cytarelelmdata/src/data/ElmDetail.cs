/*
 * Holds the per-receiver state of a declaration together with the enums that classify the
 * receiver, its answer, its release and its result. ResultStatusType and XmlFileType are the
 * values IDatabaseAccess takes when it updates a detail's status or stores and loads the XML files
 * of an id.
 */
using System;

namespace cytarel.elm.data.data
{
    /// <summary>
    /// The state of one receiver (institution) of a sent declaration.
    /// </summary>
    public class ElmDetail
    {
        /// <summary>
        /// The kind of receiver a detail belongs to; None is the default value of a new detail.
        /// </summary>
        public enum InstitutionType
        {
            None, AHV, FAK, UVG, UVGZ, KTG, BVG, QST, TaxCrossborder, TAX, Statistik, EventRegion,
            Jsg, FAK_ZG, TXB, TAX_ACCOUNTING, Lohnausweis
        }

        /// <summary>
        /// How the receiver answered; CanRetrieveResult is true only for Accepted, whatever
        /// ResultStatus or FreigabeStatus hold.
        /// </summary>
        public enum ResponseState { Validating, Processing, Accepted, Error, Delayed, Ignored }

        public enum ReleaseState { OpenForRelease, Released, CANCELED, NoReleaseNeeded }

        public enum ResultState
        {
            NochKeineFreigabeErfolgt, KeinResultatAbrufbar, ResultatInVerarbeitung, ResultatErfolgreichAbgerufen,
            ResultatFehlerhaftAbgerufen
        }

        public string Id { get; set; }
        public string InstitutionId { get; set; }
        public string Institution { get; set; }
        public string InstitutionAbrNbr { get; set; }
        public InstitutionType InstitutionTyp { get; set; }
        public string Url { get; set; }
        public string Key { get; set; }
        public string Pwd { get; set; }
        public string RequestId { get; set; }
        public string ResponseId { get; set; }
        public DateTime? TransferredAm { get; set; }
        public DateTime? ExpireDate { get; set; }
        public ResponseState ResponseStatus { get; set; }
        public ResultState ResultStatus { get; set; }
        public ReleaseState FreigabeStatus { get; set; }
        /// <summary>
        /// Set independently of FreigabeStatus; nothing in this class keeps the two in line.
        /// </summary>
        public bool IsFreigegeben { get; set; }

        /// <summary>
        /// A result can be fetched once the receiver has accepted the data and the detail is not
        /// already finished.
        /// </summary>
        public bool CanRetrieveResult => ResponseStatus == ResponseState.Accepted;
    }

    /// <summary>
    /// Passed to IDatabaseAccess.UpdateDetailStatus and held by ReceiverResult; Unknown is the
    /// default value.
    /// </summary>
    public enum ResultStatusType { Unknown, Send, Processing, Dialog, DataPlausible, Error }

    /// <summary>
    /// Chooses which stored XML of an id GetXmlFile and SaveXmlFile read or write, so one id can
    /// hold one file of each kind.
    /// </summary>
    public enum XmlFileType
    {
        ForwardDeclaration, Summary, Response, Institutions, DialogMessageType, DialogMessageExecutingBodyType,
        DeclarationResult
    }
}
