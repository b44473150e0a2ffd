using System;
using System.Resources;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.print.print;
using be.cyladex.resources.NBTRes;
using be.cyladex.nbtfile.interfaces;


namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Class is an abstract base class for all RGB dimmers.
    /// Every child class must call the base constructor to initialize the base class.
    /// </summary>
    public abstract class TTRGBDimmerBase : TTScreenDevice, ICloneable, IPrintable, INbtOptionsSerializable
    {


        /// <summary>
        /// Nbt type that get printed in nbt file (for examples)
        /// <para></para><h3>Signature</h3><para></para> 
        /// <c>public override char NbtType{get; }</c>
        /// </summary>
        public abstract char NbtType { get; }

       

        /// <inheritdoc />
        public abstract void Print(PrintElement element, DoipTable tabel, int key, bool Extended, int pageNumber);

        /// <summary>
        /// Update the central unit of this instance and of its function sets
        /// </summary>
        /// <param name="centralUnit"></param>
        public abstract void UpdateCentralUnitAdress(byte centralUnit);

        /// <inheritdoc />
        public abstract string[] GetSerializedNbtOptions();

        /// <inheritdoc />
        public abstract void DeserializeNbtOptions(DoipTable table, string options);

        /// <summary>
        /// Every RGB dimmer prints on a single page.
        /// </summary>
        public int RequiredPages => 1;

        /// <summary>
        /// Create a new TTRGBDimmerBase
        /// </summary>
        /// <param name="cen"></param>
        /// <param name="nr"></param>
        /// <param name="room"></param>
        /// <param name="icon"></param>
        /// <param name="name"></param>
        protected TTRGBDimmerBase(byte cen, short nr, int room, int icon, string name) : base(name,
            new TTAdres(cen, 217, nr), room, icon)
        { }

        /// <summary>
        /// Create a new TTRGBDimmerBase
        /// </summary>
        /// <param name="name"></param>
        /// <param name="nr"></param>
        /// <param name="cen"></param>
        public TTRGBDimmerBase(string name, short nr, byte cen) : base(name, new TTAdres(cen, 217, nr), 0,
            0)
        {
        }
        /// <summary>
        /// Create a new TTRGBDimmerBase
        /// </summary>
        /// <param name="name"></param>
        /// <param name="nr"></param>
        /// <param name="cen"></param>
        /// <param name="fnc"></param>
        public TTRGBDimmerBase(string name, short nr, byte cen, byte fnc) : base(name, new TTAdres(cen, 217, nr), 0,
            0)
        {
        }


        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The key packs central unit into bits 24 to 31, function into bits 16 to 23 and load
            // into the low 16 bits, so a load above 65535 or a negative load would spill into the
            // higher fields.
            return (Centrale << 24) | (Fnc << 16) | Load;
        }

        /// <summary>
        /// Generate a lookup key from given center and nr
        /// <para></para><h3>Signature</h3><para></para>
        /// public static int <c>GenerateLookUpKey(byte centralUnit, int load)</c>
        /// </summary>
        /// <param name="centralUnit"></param>
        /// <param name="load"></param>
        /// <returns></returns>
        public static int GenerateLookUpKey(byte centralUnit, int load)
        {
            // Must match GetHashCode for a device with the same central unit and load. For example
            // central unit 1, load 5 gives 0x01000000 | 0x00D90000 | 5 = 0x01D90005.
            return (centralUnit << 24) | (217 << 16) | load;
        }

        /// <inheritdoc />
        public override SortItem GetSortItem(int key, int cen)
        {
            // The sort key and central unit passed in are not used for the address part; function
            // and number always come from this instance's own address.
            return new SortItem((int)mAdres.mFnc, (int)mAdres.mNr, Room, Icon, cen);
        }


    }
}
