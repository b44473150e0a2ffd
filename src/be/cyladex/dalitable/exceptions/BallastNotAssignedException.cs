using System;

namespace be.cyladex.dalitable.exceptions
{
    /// <summary>
    /// Thrown when a ballast is asked for the dimmer that drives it and no dimmer does.
    /// </summary>
    public class BallastNotAssignedException : Exception
    {
        public BallastNotAssignedException(string message) : base(message)
        {
        }
    }
}
