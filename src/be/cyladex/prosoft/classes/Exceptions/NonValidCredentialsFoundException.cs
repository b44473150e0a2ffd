/*
 * An exception that only passes its message on to the Exception base class.
 */
using be.cyladex.nbtfile;
using System;

namespace be.cyladex.prosoft.Classes.Exceptions
{
    public class NonValidCredentialsFoundException:Exception
    {
        public NonValidCredentialsFoundException(string message)
            :base(message)
        {

        }
    }
}
