using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Resources;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;
using be.cyladex.print.print;

namespace NBTTABLE
{
    /// <summary>
    /// Declaration of an O-Interface
    /// </summary>
    [Serializable]
    public class OInterface : TTObject,ICloneable,IPrintable
    {
        /// <summary>
        /// The kind of O-Interface
        /// </summary>
        private Int32 kind;
        /// <summary>
        /// The latch number
        /// </summary>
        private Int32 latch;
        /// <summary>
        /// The outputs of the O-interface
        /// </summary>
        private Output[] outputs;

        /// <summary>
        /// A declaration always prints on one page.
        /// </summary>
        public Int32 RequiredPages { get { return 1; } }

        /// <summary>
        /// Adress in the autobus
        /// </summary>
        [OptionalField]
        public BusAdres mAdres = new BusAdres(65, 49, 48);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Name">Name of the O-Interface</param>
        /// <param name="Kind">Kind of O-Interface</param>
        /// <param name="Latch">Latch number of the O-interface</param>
        /// <param name="Outputs">an array of outputs</param>
        public OInterface(String Name,Int32 Kind,Int32 Latch, Output[] Outputs)
            : base(Name)
        {
            kind = Kind;
            latch = Latch;
            outputs= Outputs;
        }
        /// <summary>
        /// Eight default outputs are created before the bus is set, so they take the central unit
        /// of the default address.
        /// </summary>
        public OInterface(String Name, Int32 Kind, Int32 Latch, byte bus)
            : base(Name)
        {
            kind = Kind;
            latch = Latch;
            outputs = new Output[8];
            for (Int32 i = 0; i < 8; i++)
            {
                outputs[i] = new Output(mAdres.CentralUnit);
            }
            mAdres.Autobus = bus;
        }
        /// <summary>
        /// The outputs are built with the default address's central unit before mAdres is replaced
        /// by ba, so they do not follow ba's central unit.
        /// </summary>
        public OInterface(string Name, int Kind, int Latch, BusAdres ba): base(Name)
        {
            kind = Kind;
            latch = Latch;
            outputs = new Output[8];
            for (Int32 i = 0; i < 8; i++)
            {
                outputs[i] = new Output(mAdres.CentralUnit);
            }
            mAdres = ba;
        }
        /// <summary>
        /// Convert an O-Interface to a TTOutputInterface
        /// </summary>
        /// <returns></returns>
        public OutputInterface ConvertToOutputInterface()
        {
            // Only the counter of the matching group is set; the others stay 0 when passed to
            // OutputInterface.
            Int32 motor = 0;
            Int32 relay = 0;
            Int32 dimmer = 0;
            Int32 rgb = 0;

            OutputInterface oif = null;

            switch(this.GetGroup())
            {
                // Relay and dimmer interfaces hold eight loads per latch, numbered from one: latch
                // 2 gives loads 17 to 24.
                case 2:
                    //Relay
                    relay = (latch * 8) + 1;
                    oif = new OutputInterface(Name,this.kind,this.mAdres,relay,dimmer,motor,rgb);
                    for(Int32 i=0;i<8;i++)
                    {
                        oif.mRelays[i] = outputs[i].ConvertToTTRelay(relay+i);
                    }
                    break;
                case 3:
                    //Dimmer
                    dimmer = (latch * 8) + 1;
                    oif = new OutputInterface(Name, this.kind, this.mAdres, relay, dimmer, motor, rgb);
                    for (Int32 i = 0; i < 8; i++)
                    {
                        oif.mDimmers[i] = outputs[i].ConvertToTTDimmer(dimmer + i);
                    }
                    break;
                // Motor interfaces hold four motors per latch: latch 2 gives motors 9 to 12, built
                // from outputs 0 to 3 only.
                case 4:
                    //Motor
                    motor = (latch * 4) + 1;
                    oif = new OutputInterface(Name, this.kind, this.mAdres, relay, dimmer, motor, rgb);
                    for (Int32 i = 0; i < 4; i++)
                    {
                        // The motor kind is taken from the new interface, so it must be built
                        // before its motors.
                        oif.mMotors[i] = outputs[i].ConvertToTTMotor((Interfaces)oif.GetKind(),motor+i);
                    }
                    break;

            }
            // A kind outside every group returns null, so callers must check the result.
            return oif;
        }

        /// <summary>
        /// Get the kind of O-Interface
        /// </summary>
        /// <returns></returns>
        public Int32 GetKind()
        {
            return kind;
        }
        /// <summary>
        /// Set the kind of O-Interface
        /// </summary>
        /// <param name="k"></param>
        public void SetKind(Int32 k)
        {
            kind=k;
        }
        /// <summary>
        /// Get a certain output from the O-Interface
        /// </summary>
        /// <param name="Nbr"></param>
        /// <returns></returns>
        public Output GetOutput(Int32 Nbr)
        {
            // Only indexes 0 to 7 are accepted; anything else is logged and gives null.
            if (Nbr < 0 || Nbr >7)
            {
                Console.Out.WriteLine("Can not get output " + Nbr.ToString() + " from O-Interface " + this.Name);
                return null;
            }
            return outputs[Nbr];
        }
        /// <summary>
        /// Get the latch number of the O-Interface
        /// </summary>
        /// <returns></returns>
        public Int32 GetLatch()
        {
            return latch;
        }
        /// <summary>
        /// Set the latch number of the O-Interface
        /// </summary>
        /// <param name="l"></param>
        public void SetLatch(Int32 l)
        {
            latch=l;
        }

        /// <summary>
        /// Calculate the group associated with the kind of O-Interface
        /// </summary>
        /// <returns></returns>
        public Int32 GetGroup()
        {
            // Kinds not listed give group 0, which ConvertToOutputInterface turns into a null
            // interface.
            Int32 gr=0;
            switch (kind)
            {
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 111:
                case 112:
                case 113:
                case 114:
                case 151:
                case 243:
                case 248:
                case 249:
                    gr = 2;
                    break;
                case 201:
                case 202:
                    gr =4;
                    break;
                case 106:
                case 131:
                case 140:
                case 250:
                case 251:
                case 252:
                case 253:
                    gr = 3;
                    break;
            }
            return gr;
        }

        /// <summary>
        /// Kinds not listed give 0.
        /// </summary>
        internal Int32 getTDS()
        {
            switch (kind)
            {
                case 249:
                    return 13610;
                case 151:
                    return 13500;
                case 248:
                    return 13501;
                case 243:
                    return 13502;
                case 201:
                    return 13524;
                case 202:
                    return 13525;
                case 251:
                    return 13608;
                case 253:
                    return 13603;
                case 250:
                    return 13610;
            }
            return 0;
        }

        /// <summary>
        /// Clone the object
        /// </summary>
        /// <returns></returns>
        public OInterface Clone()
        {
            // Cloning through binary serialization copies the outputs array and the address too,
            // so the clone shares nothing with this object.
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            MemoryStream memoryStream = new MemoryStream();
            binaryFormatter.Serialize(memoryStream, this);
            memoryStream.Position = 0;
            return (OInterface)binaryFormatter.Deserialize(memoryStream);
        }

        /// <summary>
        /// Print the declaration of an O-Interface
        /// </summary>
        /// <param name="element">The print element</param>
        /// <param name="tabel">The Doip table</param>
        /// <param name="key">The key</param>
        /// <param name="extended">Extended printing</param>
        /// <param name="page">The beeing printed page</param>
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames sn = new ShortNames();
            String[] descr = new String[2];
            // The key is padded to two digits, so key 3 prints as "O03"; the kind is used as an
            // index into IntShort.
            descr[0] = "O" + key.ToString().PadLeft(2, '0') + " " + sn.IntShort[this.kind];
            descr[1] = Name;
            element.AddText(descr, new int[] { 1, 80 }, 3);
        }
    }
}
