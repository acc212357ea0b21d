/*
 * Static helpers for the debtor and creditor reports: copying lists by binary serialization or by
 * reflection, and the sign rule for a balance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes
{
    public static class Global
    {
        #region Property
        public enum AnzeigeWaehrung
        {
            Leitwaehrung,
            Fremdwaehrung
        }

        #endregion

        public static void WriteToFile(String sText)
        {
        }


        public static void WriteTimeBlock(DateTime oTime, string sText)
        {
        }


        /// <summary>
        /// Makes a deep copy: the list is serialized and read back, so the result shares no objects
        /// with the source, and every element must be serializable. A null source gives an empty
        /// list.
        /// </summary>
        public static List<T> ConvertToList<T>(this IEnumerable<T> obj)
        {
            var returnlist = new List<T>();

            if (obj != null)
            {
                returnlist = CopyObject<List<T>>(obj.ToList());
            }

            return returnlist;
        }

        /// <summary>
        /// Builds a new T for each element with T's parameterless constructor and copies each field
        /// value over. Reference-type fields still point to the same objects. A null source gives
        /// an empty list.
        /// </summary>
        public static List<T> ConvertToListReflection<T>(this IEnumerable<T> obj)
        {
            var returnlist = new List<T>();

            if (obj != null)
            {
                foreach (var item in obj.ToList())
                {
                    T array1 = (T)System.Activator.CreateInstance(typeof(T));
                    foreach (FieldInfo fi in array1.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public))
                    {
                        var val = fi.GetValue(item);
                        fi.SetValue(array1, val);

                    }
                    returnlist.Add(array1);
                }
            }

            return returnlist;
        }

        public static T CopyObject<T>(object sourceObject)
        {

            using (var stream = new MemoryStream())
            {
                var serializer = new BinaryFormatter();
                serializer.Serialize(stream, sourceObject);
                // The stream is rewound after writing so that deserialization reads from the
                // start.
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }

        }
        /// <summary>
        /// Debtors use Soll minus Haben, creditors Haben minus Soll. Example: Soll 100 and Haben 30
        /// give 70, or -70 in creditor mode.
        /// </summary>
        public static decimal GetSaldo(decimal Soll, decimal Haben, bool IstKrediModus)
        {
            return IstKrediModus ? Haben - Soll : Soll - Haben;
        }
    }
}
