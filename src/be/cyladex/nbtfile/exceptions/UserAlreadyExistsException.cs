/*
 * Exception with no data, signalling that a user already exists.
 */
using System;

namespace be.cyladex.nbtfile.exceptions
{

    public class UserAlreadyExistsException : Exception
    {

        public UserAlreadyExistsException() : base() { }

    }
}
