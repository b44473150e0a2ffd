/*
 * Exception with no data, signalling that creating an interface was cancelled.
 */
using System;

namespace be.cyladex.nbtfile.exceptions
{
    public class CancelInterfaceCreationException : Exception
    {
        public CancelInterfaceCreationException() : base()
        {

        }
    }
}
