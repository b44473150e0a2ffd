/*
 * Exception that carries only a message about an invalid password.
 */
using System;

namespace be.cyladex.nbtfile.exceptions

{
    public class InvalidPassWordException : Exception
    {
        public InvalidPassWordException(string message) : base(message) { }
    }
}
