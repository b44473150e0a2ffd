using System;

namespace be.cyladex.dalitable.exceptions
{
    /// <summary>
    /// Thrown when more than one ballast answers on the same short address.
    /// </summary>
    public class DoubleAdressDetectedException : Exception
    {
        public byte DoubleAdress { get; private set; }

        public DoubleAdressDetectedException(string message, byte doubleAdress) : base(message)
        {
            DoubleAdress = doubleAdress;
        }
    }
}
