/*
 * Exception that carries only a message, with no extra fields.
 */
using System;

namespace be.cyladex.prosoft.Exceptions
{
    public class SdCardReadOnlyException : Exception
    {
        public SdCardReadOnlyException(string message) : base(message)
        {
        }
    }
}
