using System;
using System.Data.SqlClient;
using System.Threading;
using DravaLio;
using log4net;

namespace Belvara.DAL.Database.Utility.SqlClient
{
    internal static class SqlExceptionHelper
    {
        /// <summary>
        /// Error numbers not declared in SqlErrorCode map to Unknown, so callers can switch on the
        /// enum without a range check.
        /// </summary>
        public static SqlErrorCode GetErrorCode(SqlException exception)
        {
            int intErrorCode = exception.Number;
            if (Enum.IsDefined(typeof(SqlErrorCode), intErrorCode))
            {
                return (SqlErrorCode)intErrorCode;
            }

            return SqlErrorCode.Unknown;
        }

        /// <summary>
        /// Throws an <see cref="OperationCanceledException"/> instance if <paramref name="cancellationToken"/>
        /// has its <see cref="CancellationToken.IsCancellationRequested"/> property set to <c>true</c>
        /// and the SqlException (directly or as inner exception of an <see cref="AggregateException"/>)
        /// has the <see cref="SqlErrorCode.UnknownError"/> error code.
        /// </summary>
        /// <param name="callingMethodName">Name of the calling method. Must not be null.</param>
        /// <param name="delegatingType">Type of the calling class.</param>
        public static void ThrowIfSqlClientCancellationRequested(CancellationToken cancellationToken, Exception exception, string callingMethodName, Type delegatingType)
        {
            if (!cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Only a SqlException itself, or the direct InnerException of an AggregateException,
            // is checked. Deeper nesting or other wrappers return without throwing.
            SqlException sqlClientException = exception as SqlException 
                            ?? (exception as AggregateException)?.InnerException as SqlException;
            // Only UnknownError counts as the cancellation signal. Any other code, including
            // unmapped numbers (Unknown), returns without throwing.
            if (sqlClientException == null || GetErrorCode(sqlClientException) != SqlErrorCode.UnknownError)
            {
                return;
            }
            var logger = DravaLio.DravaLio.GetLogger(delegatingType);
            string cancelMessage = $"{callingMethodName} cancelled (SqlClient)";
            // The original exception is logged here because the OperationCanceledException thrown
            // next does not carry it as inner exception.
            logger.Info(cancelMessage, exception);
            throw new OperationCanceledException(cancelMessage);
        }
    }
}
