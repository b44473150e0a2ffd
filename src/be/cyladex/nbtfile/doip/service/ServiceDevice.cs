/*
 * Base for pseudo devices addressed as TTAdres(0, 53, n), with a factory that maps n = 2 to
 * NoActionService and n = 3 to CardsoftLogService, and returns null for any other value.
 */
using System;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.classes;
using be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.doip.service
{
    public abstract class ServiceDevice : TTDevice
    {
        public ServiceDevice (string name, TTAdres adres) : base(name, adres) {}

        public static ServiceDevice GetServiceDevice(short ld)
        {
            switch (ld)
            {
                case 2:
                    return new NoActionService("No Action Timer", new TTAdres(0, 53, 2));
                case 3:
                    return new CardsoftLogService("CARDSOFT log e-mail", new TTAdres(0, 53, 3));
                default:
                    return null;
            }
            
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so referenced members are shared with the
        /// original, not duplicated.
        /// </summary>
        public override object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Forces addNumber to false, so service devices are displayed without a number whatever
        /// the caller asks for.
        /// </summary>
        internal override string GetDisplayString(bool addfunction, bool addNumber, DoipTable tabel)
        {
            return base.GetDisplayString(addfunction, false, tabel);
        }
    }
}
