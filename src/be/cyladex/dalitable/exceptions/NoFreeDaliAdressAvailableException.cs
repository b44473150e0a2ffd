using System;

namespace be.cyladex.dalitable.exceptions
{
    /// <summary>
    /// Thrown when all 64 short addresses of a DALI bus are in use.
    /// </summary>
    public class NoFreeDaliAdressAvailableException : Exception
    {
        public NoFreeDaliAdressAvailableException(string message) : base(message)
        {
        }
    }
}
