/*
 * Presents an input interface as a sound-signal device. Its address takes the interface's central
 * unit, FunctionCode.SOUND_SIGNAL and the interface address hash cast to short. Clone rebuilds the
 * buzzer from the same interface, and the display text is just the name.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtfile.doip
{
    internal class TTBuzzer : TTDevice
    {
        private InputInterface mIInterface;

        public TTBuzzer(InputInterface ii)
            : base(ii.Name, new TTAdres((byte)ii.Address.CentralUnit, (byte)FunctionCode.SOUND_SIGNAL, (short)ii.Address.GetHashCodeNC()))
        {
            mIInterface = ii;
        }

        public override object Clone()
        {
            return new TTBuzzer(mIInterface);
        }

        internal override string GetDisplayString(bool addfunction, bool addNumber, DoipTable tabel)
        {
            return Name;
        }
    }
}
