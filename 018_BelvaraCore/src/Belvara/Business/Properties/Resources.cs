/*
 * Supplies the business layer's localized texts: each static property looks up the string stored
 * under its own name through one shared ResourceManager, which is created on first use, in the
 * culture held by Culture.
 */
namespace Belvara.Business.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>The texts of the business layer (Resources.resx).</summary>
    public class Resources
    {
        /// <summary>
        /// Stays null until the ResourceManager getter is first read; from then on the same
        /// instance serves every lookup.
        /// </summary>
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                // Created lazily, so loading the resources costs nothing until a text is actually
                // requested.
                if (resourceManager == null)
                {
                    // The base name must match the embedded resource in this assembly; if it does
                    // not, GetString throws MissingManifestResourceException on the first lookup
                    // rather than here.
                    resourceManager = new ResourceManager("Belvara.Business.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }

        /// <summary>
        /// Shared by all properties; when left null, GetString falls back to the current UI culture
        /// of the calling thread, so setting it once changes the language of every text below.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property calls GetString again on every read, so a later change to Culture takes
        /// effect at once; a key absent from the resources yields null rather than an exception.
        /// </summary>
        public static string BuecherNeuAufb_PKUpdater_StdBankVerb_ErrMsg1 => ResourceManager.GetString("BuecherNeuAufb_PKUpdater_StdBankVerb_ErrMsg1", Culture);
        public static string BuecherNeuAufb_PKsWithSameKurzname => ResourceManager.GetString("BuecherNeuAufb_PKsWithSameKurzname", Culture);
        public static string CanNotReadAdresse => ResourceManager.GetString("CanNotReadAdresse", Culture);
        public static string CanNotSavePK => ResourceManager.GetString("CanNotSavePK", Culture);
        public static string KontoTypAktiven => ResourceManager.GetString("KontoTypAktiven", Culture);
        public static string KontoTypPassiven => ResourceManager.GetString("KontoTypPassiven", Culture);
        public static string KontoTypAufwand => ResourceManager.GetString("KontoTypAufwand", Culture);
        public static string KontoTypErtrag => ResourceManager.GetString("KontoTypErtrag", Culture);
        public static string KontoTypHilfskontoSoll => ResourceManager.GetString("KontoTypHilfskontoSoll", Culture);
        public static string KontoTypHilfskontoHaben => ResourceManager.GetString("KontoTypHilfskontoHaben", Culture);
        public static string KontoTypHilfskostenstelle => ResourceManager.GetString("KontoTypHilfskostenstelle", Culture);
        public static string KontoTypKostenträger => ResourceManager.GetString("KontoTypKostenträger", Culture);
        public static string KontoTypVorkostenstelle => ResourceManager.GetString("KontoTypVorkostenstelle", Culture);
        public static string KontoTypProjekt => ResourceManager.GetString("KontoTypProjekt", Culture);
        public static string KontoTypHauptkostenstelle => ResourceManager.GetString("KontoTypHauptkostenstelle", Culture);
        public static string KontoauszugVerbuchen_Start => ResourceManager.GetString("KontoauszugVerbuchen_Start", Culture);
        public static string KontoauszugVerbuchen_Ende => ResourceManager.GetString("KontoauszugVerbuchen_Ende", Culture);
        public static string KontoauszugVerbuchen_KeineDetailpositionenIDs => ResourceManager.GetString("KontoauszugVerbuchen_KeineDetailpositionenIDs", Culture);
        public static string KontoauszugVerbuchen_DetailpositionenExistiertNicht => ResourceManager.GetString("KontoauszugVerbuchen_DetailpositionenExistiertNicht", Culture);
        public static string KontoauszugVerbuchen_DetailpositionenStatusNichtOffen => ResourceManager.GetString("KontoauszugVerbuchen_DetailpositionenStatusNichtOffen", Culture);
        public static string KontoauszugVerbuchen_DetailpositionenDatenNichtGefunden => ResourceManager.GetString("KontoauszugVerbuchen_DetailpositionenDatenNichtGefunden", Culture);
        public static string KontoauszugVerbuchen_InterneBankExistiertNicht => ResourceManager.GetString("KontoauszugVerbuchen_InterneBankExistiertNicht", Culture);
        public static string KontoauszugVerbuchen_OffenePostenExistiertNicht => ResourceManager.GetString("KontoauszugVerbuchen_OffenePostenExistiertNicht", Culture);
        public static string KontoauszugVerbuchen_PersonenKontoExistiertNicht => ResourceManager.GetString("KontoauszugVerbuchen_PersonenKontoExistiertNicht", Culture);
        public static string KontoauszugVerbuchen_ModusRestbetragNichtUnterstuetzt => ResourceManager.GetString("KontoauszugVerbuchen_ModusRestbetragNichtUnterstuetzt", Culture);
        public static string KontoauszugVerbuchen_SkontoKontoNotExist => ResourceManager.GetString("KontoauszugVerbuchen_SkontoKontoNotExist", Culture);
        public static string KontoauszugVerbuchen_EinstellungFehlt => ResourceManager.GetString("KontoauszugVerbuchen_EinstellungFehlt", Culture);
        /// <summary>
        /// The open-item helper passes this text to string.Format with a single empty-string
        /// argument, so the text may use at most the placeholder {0}; any higher index would make
        /// string.Format throw FormatException.
        /// </summary>
        public static string KontoauszugVerbuchen_ZahlungsbedingungFehlt => ResourceManager.GetString("KontoauszugVerbuchen_ZahlungsbedingungFehlt", Culture);
        public static string InsertBeleg_SollHabenUngleich => ResourceManager.GetString("InsertBeleg_SollHabenUngleich", Culture);
        public static string InsertBeleg_Verbucht => ResourceManager.GetString("InsertBeleg_Verbucht", Culture);
        public static string SqlWaitDialog_Text => ResourceManager.GetString("SqlWaitDialog_Text", Culture);
        public static string KontoauszugVerbuchen_ErloesminderungKontoNotExist => ResourceManager.GetString("KontoauszugVerbuchen_ErloesminderungKontoNotExist", Culture);
        public static string MwstAbrechnung_InvalideDateRange => ResourceManager.GetString("MwstAbrechnung_InvalideDateRange", Culture);
        public static string MwstRechner_NurSteuerBuchungNotAllowedWhenPauschalBesteuerung => ResourceManager.GetString("MwstRechner_NurSteuerBuchungNotAllowedWhenPauschalBesteuerung", Culture);
        public static string SteuerBuchungsTextDefault => ResourceManager.GetString("SteuerBuchungsTextDefault", Culture);
    }
}
