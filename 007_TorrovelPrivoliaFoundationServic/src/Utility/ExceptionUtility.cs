#region Using Directives
using System;
using System.ComponentModel;
#endregion

namespace Torrovel.Privolia.Foundation.Utility
{
    public static class ExceptionUtility
    {
        /// <summary>
        /// For the default branch of a switch over an enum: the value has no case.
        /// </summary>
        public static void ThrowUnhandledEnumValue(object enumValue, Type callerType)
        {
            throw new InvalidEnumArgumentException(string.Format("Unhandled value {0} of {1} in {2}",
                enumValue, enumValue == null ? "null" : enumValue.GetType().FullName, callerType));
        }
    }
}
