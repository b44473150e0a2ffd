/*
 * Keeps an HVAC input together with a group of extra AIRZONE_RF interfaces, one fewer than Option,
 * so the default Option of 1 adds none. The extras sit at consecutive keys after this interface's
 * own address, and they move with it whenever the address changes.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class AirzoneInterface : HVACInputInterface
    {
        internal AirzoneInterface(int kind, bool fillDefaults)
            : base(kind, fillDefaults)
        {
            Option = 1;
        }

        public override void AddExtraInterfaces(DoipTable table)
        {
            if (Option != 0)
                AddExtraInterfaces(table, (int)Interfaces.AIRZONE_RF, Option - 1);
        }

        internal override void SetAddress(BusAdres address, DoipTable table)
        {
            // The extras use keys from this address's hash code plus 1 up to Option - 1. They are
            // moved before base.SetAddress, because this.Address must still hold the old value for
            // the old keys to be found.
            if (Option != 0)
                for (int i = 1; i <= Option - 1; i++)
                    table.ChangeAddresForInputInterface(this.Address.GetHashCode() + i, address.GetHashCode() + i);
            base.SetAddress(address, table);
        }

        protected override InputInterface CreateExtraInterfaceWhithoutAddress(DoipTable table, int type)
        {
            InputInterface interf = base.CreateExtraInterfaceWhithoutAddress(table, type);
            // Extras get Option 0, so their own AddExtraInterfaces and SetAddress steps add or
            // move nothing.
            interf.Option = 0;
            return interf;
        }

        public override int GetMaxExtraCount()
        {
            return 3;
        }

        public override int GetTDS()
        {
            return 14060;
        }
    }
}
