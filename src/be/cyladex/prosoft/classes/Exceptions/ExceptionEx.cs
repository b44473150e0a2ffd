/*
 * Reports whether an exception is an HttpException whose ErrorCode is 401. Any other exception
 * type, and null, gives false.
 */
using System;
using System.Web;

namespace be.cyladex.prosoft.Classes.Exceptions
{
    public static class ExceptionEx
    {
        public static bool IsBadCredentialsExcecption(this Exception exception) {
            var ex = exception as HttpException;
            if (ex != null)
                return ex.IsBadCredentialsExcecption();
            return false;
        }

        private static bool IsBadCredentialsExcecption(this HttpException exception)
        {
            // Validate builds HttpException with the HTTP status as this code, so a 401 response
            // from there matches.
            return exception.ErrorCode == 401;
        }
    }
}
