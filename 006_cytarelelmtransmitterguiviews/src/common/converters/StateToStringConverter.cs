/*
 * Turns enum state values into display texts through a static lookup keyed first by the value's
 * exact runtime type and then by its integer code. Convert picks the inner table for the value's
 * type, tries the code, then falls back to that table's -1 entry and finally to an empty string.
 * AddTranslations adds or replaces a whole table for a type. Because the lookup is static, a
 * change there affects every instance of the converter in the process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using static cytarel.elm.data.data.ElmDetail;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common.converters
{
    public class StateToStringConverter : IValueConverter
    {
        /// <summary>
        /// The texts are read from the resources once, when the class initializes, so they keep the
        /// culture that applied at that moment. Only the ResponseState table has a -1 entry, so
        /// only response states fall back to the Unknown text; codes missing from the other tables
        /// give an empty string.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<int, string>> Translations
            = new Dictionary<Type, Dictionary<int, string>>
            {
                {
                    typeof(ResponseState),
                    new Dictionary<int, string>
                    {
                        {(int)ResponseState.Accepted, Resources.Accepted},
                        {(int)ResponseState.Delayed, Resources.Delayed},
                        {(int)ResponseState.Error, Resources.Error},
                        {(int)ResponseState.Processing, Resources.Processing},
                        {(int)ResponseState.Validating, Resources.Validating},
                        {(int)ResponseState.Ignored, Resources.Ignored},
                        {-1, Resources.Unknown}
                    }
                },
                {
                    typeof(ReleaseState),
                    new Dictionary<int, string>
                    {
                        {(int)ReleaseState.OpenForRelease, Resources.Freizugeben},
                        {(int)ReleaseState.Released, Resources.FreigegebenLCase},
                        {(int)ReleaseState.NoReleaseNeeded, Resources.KeineFreigabeNoetig}
                    }
                },
                {
                    typeof(InstitutionType),
                    new Dictionary<int, string>
                    {
                        {(int)InstitutionType.None, string.Empty},
                        {(int)InstitutionType.AHV, Resources.AHV},
                        {(int)InstitutionType.Statistik, Resources.Statistik},
                        {(int)InstitutionType.BVG, Resources.BVG},
                        {(int)InstitutionType.FAK, Resources.FAK},
                        {(int)InstitutionType.KTG, Resources.KTG},
                        {(int)InstitutionType.QST, Resources.QST},
                        {(int)InstitutionType.Lohnausweis, Resources.Lohnausweis},
                        {(int)InstitutionType.TaxCrossborder, Resources.Grenzgaenger},
                        {(int)InstitutionType.UVG, Resources.UVG},
                        {(int)InstitutionType.UVGZ, Resources.UVG_Z}
                    }
                },
                {
                    typeof(ResultState),
                    new Dictionary<int, string>
                    {
                        {(int)ResultState.NochKeineFreigabeErfolgt, Resources.NochKeineFreigabeErfolgt},
                        {(int)ResultState.KeinResultatAbrufbar, Resources.KeinResultatAbrufbar},
                        {(int)ResultState.ResultatFehlerhaftAbgerufen, Resources.ResultatFehlerhaftAbgerufen},
                        {(int)ResultState.ResultatErfolgreichAbgerufen, Resources.ResultatErfolgreichAbgerufen},
                        {(int)ResultState.ResultatInVerarbeitung, Resources.ResultatInVerarbeitung}
                    }
                }

            };

        public static void AddTranslations(Type forType, Dictionary<int, string> translatons)
        {
            // The indexer assignment overwrites any existing table for the same type instead of
            // throwing. The dictionary is stored by reference, so later edits to it show up in
            // conversions.
            Translations[forType] = translatons;
        }

        private Dictionary<int, string> GetTranslations(object value)
        {
            var valueType = value?.GetType();
            // Types match only exactly, with no base or interface lookup. A null value or an
            // unregistered type gets a fresh empty table, which makes Convert return an empty
            // string.
            return
                valueType != null && Translations.TryGetValue(valueType, out var result)
                ? result
                : new Dictionary<int, string>();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var translations = GetTranslations(value);

            // The cast unboxes, so value must be a boxed int or an enum whose underlying type is
            // int. Null becomes -1, but its table is empty, so the result is still an empty
            // string.
            var objectCode = value == null ? -1 : (int) value;

            // Example: ResponseState.Delayed returns Resources.Delayed. A ResponseState code
            // missing from the table returns Resources.Unknown through the -1 entry, and a missing
            // ReleaseState code returns an empty string.
            if (translations.TryGetValue(objectCode, out var text))
                return text;

            if (translations.TryGetValue(-1, out text))
                return text;

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way, so converting back throws.
            throw new NotImplementedException();
        }
    }
}
