/*
 * Abstract base for addressable devices, each identified by a TTAdres that holds a central unit, a
 * function code and a number (Load). Equality and hashing use only the address, so two devices
 * with different names but the same address are equal. Display text is an optional function
 * abbreviation and number prefix followed by the name. Most virtual members return empty or false
 * defaults for subclasses to replace. A device search walks the sets from GetAllFunctionSets and
 * matches each one on function, load and central unit.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.usercontrols;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace be.cyladex.nbtfile.doip
{
    public abstract class TTDevice : ICloneable, IOledDevice, IDeviceSearchable, INotifyPropertyChanged
    {
        /// <summary>Function codes of the devices that are numbered per central unit.</summary>
        public enum FunctionTypes
        {
            COLOR_LIGHT = 25,
            DAY_LIGHT = 26,
            AUDIO_ZONE = 31,
            MOTOR_GROUP = 40,
            RGB_GROUP = 41,
            TC_GROUP = 42,
            AUDIO_SOURCE = 119,
            OTHER_DEVICE = 129,
            RGB = 217,
            TUNABLE_LIGHT = 220
        }

        private string mName = "";

        /// <summary>
        /// Centrale and Load read and write through this object. CreateCopy changes the copy's
        /// address in place, so every Clone must give the copy its own TTAdres or the original
        /// changes too.
        /// </summary>
        public TTAdres mAdres;

        public virtual string Name
        {
            get
            {
                return mName;
            }
            // PropertyChanged is raised on every assignment, even when the value is unchanged.
            set
            {
                mName = value;
                OnPropertyChanged("Name");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public byte Centrale
        {
            get
            {
                return mAdres.Centrale;
            }
            set
            {
                mAdres.Centrale = value;
            }
        }

        public byte Fnc
        {
            get
            {
                return mAdres.mFnc;
            }
        }

        public short Load
        {
            get
            {
                return mAdres.mNr;
            }
            set
            {
                mAdres.mNr = value;
            }
        }

        /// <summary>
        /// Writes the field directly, so construction raises no PropertyChanged.
        /// </summary>
        public TTDevice(string name, TTAdres adres)
        {
            mName = name;
            mAdres = adres;
        }

        /// <summary>
        /// A TTDevice is compared by address, and a bare TTAdres is compared with this device's
        /// address. Any other type, and null, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj is TTDevice)
            {
                return ((TTDevice)obj).mAdres.Equals(mAdres);
            }
            if (obj is TTAdres)
            {
                return obj.Equals(mAdres);
            }
            return false;
        }

        /// <summary>
        /// A null address hashes to 0; otherwise the hash follows the address, consistent with
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            if (mAdres == null)
            {
                return 0;
            }
            return mAdres.GetHashCode();
        }

        /// <summary>
        /// Gives the number as decimal text; subclasses override this for other numbering.
        /// </summary>
        internal virtual string GetLoadAsString()
        {
            return mAdres.mNr.ToString() ?? "";
        }

        public virtual IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return new List<TTFncSet>();
        }

        public TTDevice CreateCopy(short newLoad)
        {
            TTDevice tTDevice = (TTDevice)Clone();
            tTDevice.mAdres.mNr = newLoad;
            return tTDevice;
        }

        public abstract object Clone();

        /// <summary>
        /// TrimEnd with an empty array removes trailing whitespace. For example, with only
        /// addNumber set and an empty name, "  5  " becomes "  5"... with padding giving " 05".
        /// </summary>
        internal virtual string GetDisplayString(bool addfunction, bool addNumber, DoipTable tabel)
        {
            string text = GetDisplayStringStart(addfunction, addNumber, tabel);
            text += Name;
            return text.TrimEnd(Array.Empty<char>());
        }

        /// <summary>
        /// Any exception while looking up the function abbreviation, including a null tabel or an
        /// index out of range, is caught, and the abbreviation is left out. addNumber reads
        /// tabel.Centrales, so it needs a non-null tabel.
        /// </summary>
        protected string GetDisplayStringStart(bool addfunction, bool addNumber, DoipTable tabel)
        {
            string text = "";
            if (addfunction)
            {
                try
                {
                    text = text + tabel.mShortNames.FncShort[Fnc] + " ";
                }
                catch (Exception)
                {
                }
            }
            if (addNumber)
            {
                // The central unit name is added only when the table has more than one central
                // unit and this device is not on central 0.
                if (tabel.Centrales.Count > 1 && Centrale != 0)
                {
                    text += CentralUnit.GetCentralUnitName(Centrale);
                    text += " ";
                }
                string loadText = GetLoadAsString();
                // The number is padded first to two digits with zeros and then to three characters
                // with a space. For example, load 5 becomes "05", then " 05", followed by two
                // spaces.
                loadText = loadText.PadLeft(2, '0');
                loadText = loadText.PadLeft(3, ' ');
                text += loadText;
                text += "  ";
            }
            return text;
        }

        public virtual SortItem GetSortItem(int key, int cen)
        {
            return new SortItem(mAdres.mFnc, key, cen);
        }

        public virtual bool IsSingleRoomDevice()
        {
            return false;
        }

        internal virtual List<CmbObject> GetActions()
        {
            return new List<CmbObject>();
        }

        internal virtual bool FunctionSetsAreTogglable()
        {
            return true;
        }

        public virtual string GetArrow(Actions action)
        {
            return "";
        }

        internal virtual void UpdateButtonShortFunction(int buttonNumber, int centrale, TTFncSet oldFncSet, TTFncSet newFncset, DoipTable table)
        {
        }

        internal virtual void RemoveButtonShortFunction(int buttonNumber, int centrale, TTFncSet oldFncSet, DoipTable table)
        {
        }

        internal virtual void SetButtonShortFunction(int buttonNumber, int centrale, TTFncSet newFncset, DoipTable table)
        {
        }

        public virtual bool CanUseCoupledOledButtons(Actions act, bool shortFunction)
        {
            return false;
        }

        /// <summary>
        /// Returns three texts: the selector's level, the function abbreviation from a fresh
        /// ShortNames rather than the table's, and the table's display string for the set.
        /// </summary>
        protected List<string> GetFunctionSetPrintTexts(TTFncSet fs, DoipTable table, int index)
        {
            FncSelector functionSelectorForPrinting = GetFunctionSelectorForPrinting(fs, table, index);
            List<string> list = new List<string>();
            list.Add(functionSelectorForPrinting.GetLevelString());
            list.Add(new ShortNames().FncShort[(int)fs.mFnc]);
            list.Add(table.GetDisplayString(fs));
            return list;
        }

        protected FncSelector GetFunctionSelectorForPrinting(TTFncSet fs, DoipTable table, int index)
        {
            FncSelector fncSelector = new FncSelector();
            fncSelector.setTables(table);
            fncSelector.mFunction = this;
            fncSelector.setParentIndex(index);
            fncSelector.setFncSet(fs, -1);
            return fncSelector;
        }

        protected void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public virtual bool SearchDeviceInFunctionSets(int cen, int fnc, int ld)
        {
            return SearchDeviceInFunctionSets(GetAllFunctionSets(), cen, fnc, ld);
        }

        /// <summary>
        /// Stops at the first match; an empty sequence gives false.
        /// </summary>
        protected bool SearchDeviceInFunctionSets(IEnumerable<TTFncSet> functionSets, int cen, int fnc, int ld)
        {
            foreach (TTFncSet functionSet in functionSets)
            {
                if (SearchDeviceInFunctionSet(functionSet, cen, fnc, ld))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A cen of -1 matches any central unit. For example, a set with function 1, load 3 on
        /// central 2 matches (−1, 1, 3) and (2, 1, 3), but not (1, 1, 3).
        /// </summary>
        public bool SearchDeviceInFunctionSet(TTFncSet ttfs, int cen, int fnc, int ld)
        {
            if (ttfs.mFnc == fnc && ttfs.Load == ld && (ttfs.Centrale == cen || cen == -1))
            {
                return true;
            }
            return false;
        }
    }
}
