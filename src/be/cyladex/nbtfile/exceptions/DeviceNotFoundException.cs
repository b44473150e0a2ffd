/*
 * Exception that carries the required function, the centrale number and the load id, so a caller
 * can report which device lookup failed.
 */
using be.cyladex.nbtbase.constants;
using System;

namespace be.cyladex.nbtfile.exceptions
{
    public sealed class DeviceNotFoundException: Exception
    {

        public Functions RequiredFunction { get; private set; }
        public int Centrale { get; private set; }
        public int LoadId { get; private set; }

        public DeviceNotFoundException(string message, Functions requiredFunction, int centrale, int loadId) : base (message)
        {
            RequiredFunction = requiredFunction;
            Centrale = centrale;
            LoadId = loadId;

        }
    }
}
