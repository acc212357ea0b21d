/*
 * Extension helpers for the ELM data: null-safe text and list conversions, fixed number and date
 * formats, and XML conversion. Every type is serialized and deserialized with the
 * SalaryDeclarationContainer namespace as its default, so the schema classes, the prefixes from
 * ElmNamespaces and these helpers must agree for a round trip to work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace cytarel.elm.data.common
{
    public static class Helpers
    {
        public static string EmptyIfNull(this string value) => value ?? string.Empty;

        /// <summary>
        /// A text is set when it is neither empty nor the "0" that stands for no selection.
        /// </summary>
        public static bool IsValueSet(this string value) => !string.IsNullOrWhiteSpace(value) && value != "0";

        public static string ToStringExt(this int value) => value.ToString(CultureInfo.InvariantCulture);

        public static string ToStringExt(this uint value) => value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Group separator and two decimals in the current culture, e.g. 1234.5 gives "1,234.50"
        /// under en-US and "1.234,50" under de-DE.
        /// </summary>
        public static string ToStringExt(this decimal value) => value.ToString("#,##0.00", CultureInfo.CurrentCulture);

        /// <summary>
        /// The dots are literal, so the result is always day, month and four-digit year joined by
        /// dots; null gives an empty text.
        /// </summary>
        public static string ToStringExt(this DateTime? value) => value?.ToString("dd.MM.yyyy") ?? string.Empty;

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items) =>
            new ObservableCollection<T>(items ?? Enumerable.Empty<T>());

        public static List<T> ToListExt<T>(this IEnumerable<T> items) => items?.ToList() ?? new List<T>();

        /// <summary>
        /// A new serializer is built on each call; the namespace passed here applies to types that
        /// carry no XmlType namespace of their own.
        /// </summary>
        private static XmlSerializer Serializer(Type type) => new XmlSerializer(type, ElmNamespaces.Container);

        public static byte[] SerializeToBytes(object data)
        {
            using (var stream = new MemoryStream())
            {
                // The writer has its own using so it is flushed and closed before ToArray copies
                // the buffer; read earlier, the bytes could be cut short.
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true }))
                    Serializer(data.GetType()).Serialize(writer, data, ElmNamespaces.GetXmlSerializerNamespaces());
                return stream.ToArray();
            }
        }

        public static T Deserialize<T>(this XmlDocument doc)
        {
            using (var reader = new XmlNodeReader(doc))
                return (T)Serializer(typeof(T)).Deserialize(reader);
        }

        public static T Deserialize<T>(byte[] xml)
        {
            using (var stream = new MemoryStream(xml))
                return (T)Serializer(typeof(T)).Deserialize(stream);
        }
    }
}
