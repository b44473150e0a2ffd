using System;

namespace be.cyladex.dalitable.exceptions
{
    /// <summary>
    /// Thrown by DaliTable.Validate when a dimmer of the table drives no ballast.
    /// </summary>
    public class DimmerWithoutBallastException : Exception
    {
        public DimmerWithoutBallastException(string message) : base(message)
        {
        }
    }
}
