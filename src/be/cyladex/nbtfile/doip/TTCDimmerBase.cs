using System;
using System.Collections.Generic;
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
    /// Class is an abstract base class for dimmer screen devices.
    /// The <see cref="GetOptions()"/> of all derived classes will return an options instance used in this class for 
    /// the <see cref="SetOptions(object)"/> method. 
    /// Every child class must call the base constructor to initialize the base class.
    /// </summary>
    public abstract class TTCDimmerBase : TTScreenDevice, ICloneable, IPrintable, INbtOptionsSerializable
    {


        /// <summary>
        ///  Indiciates if this dimmer is used as a default dimmer for use with day light curves.
        /// </summary>
        private bool _isDefaultUsedForDayLightCurve;

        /// <summary>
        /// Nbt type that get printed in nbt file (for examples)
        /// <para></para><h3>Signature</h3><para></para> 
        /// <c>public override char NbtType{get; }</c>
        /// </summary>
        public abstract char NbtType { get; }

        /// <inheritdoc />
        public abstract override object Clone();

        /// <inheritdoc />
        public abstract void DeserializeNbtOptions(DoipTable table, string options);

        /// <inheritdoc />
        public abstract override IEnumerable<TTFncSet> GetAllFunctionSets();

        /// <inheritdoc />
        public abstract object GetOptions();

        /// <inheritdoc />
        public abstract string[] GetSerializedNbtOptions();

        /// <inheritdoc />
        public abstract void SetOptions(object optionsWrapper);

        /// <summary>
        /// Get the warm White Kelvin. WW dimmers have a limit on the maximum kelvin setting. The value is based on the hardware with which the Lamp Type
        /// is configured by default.
        /// </summary>
        /// <returns></returns>
        public abstract Int16 GetWarmWhiteKelvin();


        /// <summary>
        /// Get the cold White Kelvin. CW or RGBWW dimmers have a limit on the maximum kelvin setting.
        /// The value is based on the hardware with which the Lamp Type
        /// is configured by default.
        /// </summary>
        /// <returns></returns>
        public abstract Int16 GetColdWhiteKelvin();

        /// <inheritdoc />
        public abstract void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page);
        /// <summary>
        /// Every colour dimmer prints on a single page.
        /// </summary>
        public int RequiredPages => 1;
        /// <summary>
        /// Indicated if this instance is used as default used for day light curves
        /// </summary>
        public bool IsDefaultUsedForDayLightCurve
        {
            get => _isDefaultUsedForDayLightCurve;
            set
            {
                // Skipping an unchanged value keeps listeners from receiving a change event when
                // nothing changed.
                if (_isDefaultUsedForDayLightCurve == value)
                    return;
                _isDefaultUsedForDayLightCurve = value;
                OnPropertyChanged("IsDefaultUsedForDayLightCurve");
            }
        }

        /// <summary>
        /// Create a new TTCDimmerBase
        /// </summary>
        /// <param name="cen"></param>
        /// <param name="nr"></param>
        /// <param name="room"></param>
        /// <param name="icon"></param>
        /// <param name="name"></param>
        public TTCDimmerBase(byte cen, short nr, int room, int icon, string name) : base(name,
            new TTAdres(cen, 220, nr), room, icon)
        { }

        /// <summary>
        /// Create a new TTCDimmerBase
        /// </summary>
        /// <param name="name"></param>
        /// <param name="nr"></param>
        /// <param name="cen"></param>
        public TTCDimmerBase(string name, short nr, byte cen) : base(name, new TTAdres(cen, 220, nr), 0,
            0)
        {
        }
        /// <summary>
        /// Create a new TTCDimmerBase
        /// </summary>
        /// <param name="name"></param>
        /// <param name="nr"></param>
        /// <param name="cen"></param>
        /// <param name="fnc"></param>
        public TTCDimmerBase(string name, short nr, byte cen, byte fnc) : base(name, new TTAdres(cen, 220, nr), 0,
            0)
        {
        }


        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The key packs central unit into bits 24 to 31, function into bits 16 to 23 and load
            // into the low 16 bits, so loads must stay within 16 bits to avoid clashing with other
            // fields.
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
            // central unit 2, load 7 gives 0x02000000 | 0x00DC0000 | 7 = 0x02DC0007.
            return (centralUnit << 24) | (220 << 16) | load;
        }

        /// <inheritdoc />
        public override SortItem GetSortItem(int key, int cen)
        {
            // Function and number come from this instance's own address, not from the key
            // argument.
            return new SortItem((int)mAdres.mFnc, (int)mAdres.mNr, Room, Icon, cen);
        }

        /// <inheritdoc />
        public override bool CanUseCoupledOledButtons(Actions act, bool shortFunction)
        {
            // Every colour dimmer accepts coupled OLED buttons, whatever the action or press
            // length.
            return true;
        }

    }
}
