/*
 * Models an audio zone on a central unit, with eight input slots that say which audio sources the
 * zone can select. Its hash packs central, function and load into one integer. GenerateLookUpKey
 * rebuilds that integer from a central and a load, and VolumeSetAvailable uses it to find the
 * zone's index in a serial amplifier. GetAvailableSources turns the available slots into audio
 * source lookup keys.
 */
namespace be.cyladex.nbtfile.doip
{
    using System.Collections.Generic;
    using System.Resources;
    using be.cyladex.nbtbase.classes;
    using be.cyladex.nbtbase.constants;
    using be.cyladex.nbtbase.exceptions;
    using be.cyladex.nbtfile.interfaces;
    using be.cyladex.print.print;
    using be.cyladex.irtable.irtable.serialtype;
    using System.Reactive.Linq;
    using be.cyladex.irtable.irtable;
using be.cyladex.nbtfile.users;

    public class TTAudioZone : TTMultiRoomScreenDevice, System.ICloneable, IPrintable
    {
        public int mKind;

        /// <summary>
        /// Zone kinds (mKind) besides those the input form sets (1 iStudio, 3 iAurus): Volume is a
        /// zone of an amplifier, with its one-based zone number as parameter.
        /// </summary>
        public static class kind
        {
            public const int Volume = 2;
        }
        public int mParam;
        public int RequiredPages { get { return 1; } }
        /// <summary>
        /// Both constructors fill all eight slots, so GetAvailableSources and Clone can read every
        /// slot.
        /// </summary>
        public TTAudZoneInput[] mInputs = new TTAudZoneInput[8];

        public TTAudioZone(int kind, int Param, string name, int cen, short load)
            : base(name, 9, new List<int>(), (byte)cen, 31, load)
        {
            this.mKind = kind;
            this.mParam = Param;
            for (int i = 0; i < 8; i++) this.mInputs[i] = new TTAudZoneInput(0, false, -1);
        }
        public TTAudioZone(string name, int cen, short load)
            : base(name, 9, new List<int>(), (byte)cen, 31, load)
        {
            this.mKind = 0;
            this.mParam = 0;
            for (int i = 0; i < 8; i++) this.mInputs[i] = new TTAudZoneInput(0, false, -1);
        }

        public override int GetHashCode()
        {
            // Central in the top byte, Fnc in bits 16-23, Load in the low bits; for example
            // central 2, Fnc 31, load 5 gives 0x021F0005.
            return (((((int)this.Centrale) << 24) | (((int)Fnc) << 16)) | Load);
        }
        public static int GenerateLookUpKey(byte centralUnit, int load)
        {
            // Same packing as GetHashCode with 31 in the Fnc place, so a zone can be found from
            // its central and load alone.
            return (((((int)centralUnit) << 24) | (31 << 16)) | load);
        }

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ResourceManager rm = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

            element.AddData(rm.GetString("IDS_Audiozone") + " " + getZoneAdres(key, tabel) + ":", this.Name, 3, 1);
        }

        public override object Clone()
        {
            // The load comes from mAdres.mNr, and each input slot is copied into a new object.
            TTAudioZone z = new TTAudioZone(mKind, mParam, this.Name, (int)Centrale, mAdres.mNr);
            for (int i = 0; i < this.mInputs.Length; i++)
            {
                z.mInputs[i] = new TTAudZoneInput(this.mInputs[i].Nr, this.mInputs[i].Available, this.mInputs[i].CentralNr);
            }
            return z;
        }

        public static string getZoneAdres(int key, DoipTable tabel)
        {
            // Here bits 8-15 hold the central and the low byte the load; key 0x0305 gives central
            // 3, load 5, shown as just "5" when the table has one central.
            int cNr = (key & 0xff00) >> 8;
            int Load = (key & 0xff);
            if (tabel.Centrales.Count > 1)
            {
                return CentralUnit.GetCentralUnitName((int)cNr) + " " + Load;
            }
            return "" + Load;
        }


        internal int[] GetAvailableSources()
        {
            int[] ret = new int[8];
            for (int i = 0; i < 8; i++)
            {
                if (this.mInputs[i].Available)
                {
                    // Slots that are not available stay 0, so the result always has eight entries
                    // indexed by slot.
                    ret[i] = TTAudioSource.GenerateLookUpKey((byte)this.mInputs[i].CentralNr, (int)this.mInputs[i].Nr);
                }
            }
            return ret;
        }

        internal override bool CheckRoom(int roomNr)
        {
            return true;
        }

        public override bool CanUseCoupledOledButtons(Actions act, bool shortFunction)
        {
            switch (act)
            {
                case Actions.AUDIO_DOWN:
                case Actions.AUDIO_UP:
                    return shortFunction;
            }
            return false;
        }


        public byte[] GetFunctionSelectorLevelValue()
        {
            byte[] arr = new byte[3];
            // Byte 0 is the central, followed by Load's bytes in the machine's byte order from
            // BitConverter.
            byte[] loadArr = System.BitConverter.GetBytes(this.Load);
            arr[0] = this.Centrale;
            System.Array.Copy(loadArr, 0, arr, 1, loadArr.Length);
            return arr;
        }

        public bool VolumeSetAvailable(IDoipTableManager manager)
        {
            var device = manager.GetSerialDeviceForAudioZone(this);
            if (device != null)
            {
                SerialTypeAmplifier t = (SerialTypeAmplifier)SerialLibrary.GetSerialTypeForDevice(device);
                // The zone index is the position of this zone's hash in the device's zone list;
                // volume setting is available when the amplifier type has a code for setting and
                // playing a scenario on that zone.
                return t.GetZoneCodeFor(Actions.AUDIO_SET_AND_PLAY_SCENARIO, device.mZones.IndexOf(this.GetHashCode()), true) != null;
            }
            return false;
        }
    }
}
