using System;

namespace com.cyvotro.twelve.Windows.Utility.Extensions
{
    /// <summary>
    /// extensions of Exception
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// the innermost exception: follows InnerException to its end
        /// </summary>
        /// <param name="exception"></param>
        /// <returns>the exception itself when it has no inner exception; null for null</returns>
        public static Exception GetInnerException(this Exception exception)
        {
            while (exception?.InnerException != null)
            {
                exception = exception.InnerException;
            }
            return exception;
        }
    }
}
