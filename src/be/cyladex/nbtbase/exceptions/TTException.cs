using System;

namespace be.cyladex.nbtbase.exceptions
{
    /// <summary>
    /// An error whose message is meant for the user.
    /// </summary>
    public class TTException : Exception
    {
        public TTException(string message) : base(message)
        {
        }
    }
}
