/*
 * Forwards a CallbackValue to a report data store callback, passing the string or the decimal
 * according to the value's Type.
 */
using System;
using Belvara.Components.Reporting;

namespace Belvara.Addin.Reporting.Helper
{
    internal static class Reporting
    {
        public static void SendValueBack(IDbReportDataStoreCallback dbReportDataStoreCallback, CallbackValue callbackValue)
        {
            switch (callbackValue.Type)
            {
                case CallbackValue.DataType.Type_String:
                    dbReportDataStoreCallback.SetValue(callbackValue.ValueString);
                    break;
                case CallbackValue.DataType.Type_Zahl:
                    dbReportDataStoreCallback.SetValue(callbackValue.ValueZahl);
                    break;
                // Reached only when Type holds a number outside the two named members, for example
                // one cast from an int; an empty string is sent then.
                default:
                    dbReportDataStoreCallback.SetValue(string.Empty);
                    break;
            }
        }
    }
}
