/*
 * Builds the exceptions for unhandled enum values, table types, DBMS types, unknown column names
 * and out-of-range text lengths, and routes every one through ThrowLogged. ThrowLogged logs the
 * message as an error on the logger of the given type and then throws, so a call that reaches it
 * never returns normally. The exception is logged under the caller's category, except the length
 * check, which logs under ExceptionUtility.
 */
using System;

namespace Belvara.Components.Utility
{
    /// <summary>
    /// Throws the exceptions for values a switch does not handle and for invalid data; each
    /// message is logged first.
    /// </summary>
    public static class ExceptionUtility
    {
        public static void ThrowUnhandledEnumValue(object enumValue, Type callingType)
        {
            // enumValue must not be null, because its runtime type name goes into the message.
            ThrowLogged(callingType, new NotSupportedException(string.Format("Unhandled {0} value {1}", enumValue.GetType().Name, enumValue)));
        }

        public static void ThrowUnhandledTableType(DbTableType tableType, Type callingType)
        {
            ThrowLogged(callingType, new NotSupportedException(string.Format("Unhandled table type {0}", tableType)));
        }

        public static void ThrowUnhandledDbmsType(DbmsType dbmsType, Type callingType)
        {
            ThrowLogged(callingType, new NotSupportedException(string.Format("Unhandled DBMS type {0}", dbmsType)));
        }

        public static void ThrowUnknownColumnName(string columnName, object domainObject, Type callingType, string memberName)
        {
            // domainObject must not be null, because its runtime type name goes into the message.
            ThrowLogged(callingType, new ArgumentException(string.Format("Unknown column name {0} in {1}.{2}", columnName, domainObject.GetType().Name, memberName)));
        }

        /// <summary>Throws InvalidDataException when the text is null or its length lies outside minimum and maximum.</summary>
        public static void ThrowIfStringValueHasInvalidLength(string value, int minimumLength, int maximumLength, string valueName)
        {
            // A null text always fails, whatever the minimum is, and string.Format shows it as
            // empty quotes in the message.
            if (value == null || value.Length < minimumLength || value.Length > maximumLength)
            {
                ThrowLogged(typeof(ExceptionUtility), new Exception.InvalidDataException(string.Format(
                    "{0} must have {1} to {2} characters: '{3}'", valueName, minimumLength, maximumLength, value)));
            }
        }

        private static void ThrowLogged(Type callingType, System.Exception exception)
        {
            DravaLio.DravaLio.GetLogger(callingType).Error(exception.Message);
            // Logging comes first, so the message is recorded even when a caller catches the
            // exception.
            throw exception;
        }
    }
}
