using System;

namespace DravaLio.ApplicationInsights
{
    /// <summary>
    /// Erweiterungen für diverse Typen
    /// </summary>
    internal static class TypesExtension
    {
        /// <summary>
        /// Liefert den Applicationmodul anhand des übergebenen Werts als AI-String zurück.
        /// </summary>
        /// <param name="applicationmodul">Applicationmodul</param>
        /// <returns>Applicationmodul als AI-String</returns>
        public static string ToStringAIValue(this Applicationmodul applicationmodul)
        {
            // There is no entry for Undefiniert; the default branch throws for it and for any cast
            // integer value.
            switch (applicationmodul)
            {
                case Applicationmodul.Rewe:
                    // The telemetry names are English and differ from the enum names, for example
                    // Rewe becomes "Finance".
                    return "Finance";
                case Applicationmodul.Lohn:
                    return "Payroll";
                case Applicationmodul.Auftrag:
                    return "Operations";
                default:
                    throw new ArgumentOutOfRangeException("applicationmodul", applicationmodul, "Not supported applicationmodul");
            }
        }

        /// <summary>
        /// Liefert den Datenbanktyp anhand des übergebenen Werts als AI-String zurück.
        /// </summary>
        /// <param name="databasetype">Datenbanktyp</param>
        /// <returns>Datenbanktype als AI-String</returns>
        public static string ToStringAIValue(this Databasetype databasetype)
        {
            switch (databasetype)
            {
                // The telemetry strings equal the enum names, but an explicit mapping keeps the
                // sent values fixed if a member is renamed.
                case Databasetype.MSSQL:
                    return "MSSQL";
                case Databasetype.Actian:
                    return "Actian";
                case Databasetype.Ctree:
                    return "Ctree";
                default:
                    throw new ArgumentOutOfRangeException("databasetype", databasetype, "Not supported databasetype");
            }
        }

        /// <summary>
        /// Liefert den Scopetyp anhand des übergebenen Werts als AI-String zurück.
        /// </summary>
        /// <param name="scopetype">Scopetyp</param>
        /// <returns>Scopetyp als AI-String</returns>
        public static string ToStringAIValue(this ScopeType scopetype)
        {
            // Undefiniert throws, so the scope getter can only be read while a Set method's scope
            // is active.
            switch (scopetype)
            {
                case ScopeType.Report:
                    return "Report";
                case ScopeType.Mandant:
                    return "Mandant";
                case ScopeType.Command: 
                    return "Command";
                default:
                    throw new ArgumentOutOfRangeException("scopetype", scopetype, "Not supported scope");
            }
        }

        /// <summary>
        /// Liefert den Mandantaction anhand des übergebenen Werts als AI-String zurück.
        /// </summary>
        /// <param name="mandantActionType">Mandantaction</param>
        /// <returns>Mandantaction als AI-String</returns>
        public static string ToStringAIValue(this MandantActionType mandantActionType)
        {
            // Open is the only supported action; every other value throws.
            switch (mandantActionType)
            {
                case MandantActionType.Open:
                    return "Open";
                default:
                    throw new ArgumentOutOfRangeException("mandantActionType", mandantActionType, "Not supported mandantAction");
            }
        }

        /// <summary>
        /// Liefert den Reporttype anhand des übergebenen Werts als AI-String zurück.
        /// </summary>
        /// <param name="reporttype">Reporttyp</param>
        /// <returns>Reportyp als AI-String</returns>
        public static string ToStringAIValue(this Reporttype reporttype)
        {
            switch (reporttype)
            {
                case Reporttype.ListLabel:
                    return "ListLabel";
                case Reporttype.Write:
                    return "Write";
                case Reporttype.Papyrus:
                    return "Papyrus";
                default:
                    throw new ArgumentOutOfRangeException("reporttype", reporttype, "Not supported reporttype");
            }
        }

        /// <summary>
        /// Liefert das Reportformat anhand des übergebenen Werts als AI-String zurück.
        /// </summary>
        /// <param name="reportformat">Reportformat</param>
        /// <returns>Reportformat als AI-String</returns>
        public static string ToStringAIValue(this Reportformat reportformat)
        {
            // The German orientation names are translated, for example Quer becomes "Landscape".
            switch (reportformat)
            {
                case Reportformat.Hoch:
                    return "Portrait";
                case Reportformat.Quer:
                    return "Landscape";
                default:
                    throw new ArgumentOutOfRangeException("reportformat", reportformat, "Not supported reportformat");
            }
        }

        /// <summary>
        /// Liefert den Licencetyp anhand des übergebenen Werts als AI-String zurück.
        /// </summary>
        /// <param name="licencetype">Licencetyp</param>
        /// <returns>Licencetyp als AI-String</returns>
        public static string ToStringAIValue(this Licencetype licencetype)
        {
            switch (licencetype)
            {
                // This is the only conversion where Undefiniert has a value; it maps to "Unknown"
                // instead of throwing.
                case Licencetype.Undefiniert:
                    return "Unknown";
                case Licencetype.Demo:
                    return "Demo";
                case Licencetype.Normal:
                    return "Normal";
                case Licencetype.Grace:
                    return "Grace";
                case Licencetype.Rent:
                    return "Rent";
                // Only integers outside -1 to 3 reach this branch, for example (Licencetype)7.
                default:
                    throw new ArgumentOutOfRangeException("licencetype", licencetype, "Not supported licencetype");
            }
        }
    }
}
