/*
 * Declares the contract a payroll plug-in fulfils for the transmitter: a data provider that builds
 * the salary request and its request context, a database access that stores jobs, receiver
 * details, XML files and tax-at-source corrections, and a configuration. The transmitter reaches
 * all three through IElmPlugin, so one plug-in object gives access to the whole host.
 */
using System;
using System.Collections.Generic;
using cytarel.elm.data.data;

namespace cytarel.elm.data.interfaces
{
    /// <summary>
    /// The plug-in of the payroll program that hosts the transmitter: it builds the declarations
    /// and stores what was sent and received.
    /// </summary>
    public interface IElmPlugin
    {
        IElmDataProvider DataProvider { get; }
        IDatabaseAccess DatabaseAccess { get; }
        IElmConfig Config { get; }
    }

    public interface IElmConfig
    {
        string MonitoringId { get; }
    }

    public interface IElmDataProvider
    {
        string ShortName { get; }
        bool IsBvgAktiv { get; }
        /// <summary>
        /// Turns the user's selection into the request to send; RequestID links a later request
        /// context to it.
        /// </summary>
        DeclareSalaryRequest GetSalary(SalarySelectionParameter selection);
        RequestContextType GetRequestContext(string requestId);
    }

    public interface IDatabaseAccess
    {
        string MandantId { get; }
        string DataExchange { get; }
        bool IsGeschaeftBereich { get; }
        /// <summary>
        /// Settable, but the host tells through CanModifyTransferMode whether a change is allowed.
        /// </summary>
        ElmUrl TransferMode { get; set; }
        bool CanModifyTransferMode { get; }
        IEnumerable<SimpleItem> GetBereiche();
        SimpleItem GetBereichInfo(string bereichId);
        KontaktInfo GetKontaktInfo(string bereichId);
        Institution GetInstitutionInfo(string id, Institution.Search search);
        IEnumerable<SimpleItem> GetBvgInstitutionen();
        IEnumerable<SimpleItem> GetBvgBuchungskreise();
        IEnumerable<BvgBerechnung> GetBvgCalculations();
        IEnumerable<Person> GetAhvEmaPersons(string bereichId, DateTime period);
        /// <summary>
        /// Lists BVG jobs when isBvg is true and the other jobs otherwise.
        /// </summary>
        IEnumerable<ElmItem> GetElmItems(bool isBvg);
        string SaveElmItem(ElmItem item);
        void DeleteElmItem(string id);
        IEnumerable<ElmDetail> GetElmDetails(string id);
        /// <summary>
        /// The replace flag chooses whether the given details take the place of those stored under
        /// the id or are added to them.
        /// </summary>
        void SaveElmDetails(string id, ElmDetail[] details, bool replace);
        /// <summary>
        /// A null released leaves the release state as it is; true or false sets it.
        /// </summary>
        void UpdateDetailStatus(string detailId, ResultStatusType status, bool? released);
        byte[] GetXmlFile(string id, XmlFileType type);
        void SaveXmlFile(string id, byte[] xml, XmlFileType type, string requestId);
        void AddTasCorrections(ElmDetail detail, IList<CachedTasCorrection> corrections);
        void ConfirmTasCorrections(string detailId);
        /// <summary>
        /// Lets the caller hold back a detail while corrections added by AddTasCorrections wait for
        /// ConfirmTasCorrections.
        /// </summary>
        bool HasUnconfirmedTasCorrections(string detailId);
    }
}
