/*
 * An exception that only passes its message on to the Exception base class.
 */
using System;

namespace be.cyladex.prosoft.Classes.Exceptions
{
    public class CorruptedCredentialsException:Exception
    {
        public CorruptedCredentialsException(string message)
            :base(message)
        {
        }
    }
}
