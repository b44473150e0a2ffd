using System;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtfile.doip {
    [Serializable]
    public class BusAdres : IComparable {
        private int mCentrale;
        private int mBus;
        private int mAutobusAddress;
        private string mIpAdres;
        private int mPort;
        /// <summary>
        /// Assigning this public field directly skips the change broadcast that the UUID property
        /// sends.
        /// </summary>
        public string mUuid;

        public int CentralUnit {
            get { return mCentrale; }
            set { mCentrale = value; }
        }

        public int Autobus {
            get { return mBus; }
            set { mBus = value; }
        }

        public int AutobusAddress {
            get { return mAutobusAddress; }
            set { mAutobusAddress = value; }
        }

        public string IpAddress {
            get { return mIpAdres; }
            set { mIpAdres = value; }
        }

        public int IpPort {
            get { return mPort; }
            set { mPort = value; }
        }

        public string UUID {
            get {
                return mUuid;
            }
            set {

                // Returning early on an unchanged value means no property-changed event fires for
                // a repeated assignment.
                if (mUuid == value) return;
                mUuid = value;
                DoipEventBroadCast.FirePropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("UUID"));
            }
        }

        #region Constructors

        /// <summary>
        /// Unpacks the layout that GetHashCode builds: bits 12–15 give the central unit, bits 8–11
        /// the bus and the low byte the address. For example, 0x2305 gives central 2, bus 3 and
        /// address 5. The port starts at 80 and the IP address and UUID start empty.
        /// </summary>
        public BusAdres(int hashcode) {
            mCentrale = (hashcode & 0xF000) >> 12;
            mBus = (hashcode & 0x0F00) >> 8;
            AutobusAddress = (hashcode & 0x00FF);
            mIpAdres = "";
            mPort = 80;
            mUuid = "";
        }

        public BusAdres(int centrale, int bus, int adres) {
            mCentrale = centrale;
            mBus = bus;
            mAutobusAddress = adres;
            mIpAdres = "";
            mPort = 80;
            mUuid = "";
        }

        /// <summary>
        /// Inverse of GetHashCodeNC: the whole upper byte is the bus and the low byte is the
        /// address. For example, 0x0512 gives bus 5 and address 18.
        /// </summary>
        public BusAdres(int centrale, int hashCodeNC) {
            mCentrale = centrale;
            mBus = (hashCodeNC & 0xFF00) >> 8;
            mAutobusAddress = (hashCodeNC & 0x00FF);
            mIpAdres = "";
            mPort = 80;
            mUuid = "";
        }

        /// <summary>
        /// Reads central, bus and address from three consecutive entries starting at index, in the
        /// order GetNbtString writes them. If any parse fails, all three become 0, including an
        /// index out of range or a value too big for byte or short. Unlike the other constructors,
        /// this one leaves the IP address and UUID null and the port 0.
        /// </summary>
        public BusAdres(string[] nbtParameters, int index) {
            try {
                mCentrale = byte.Parse(nbtParameters[index]);
                mBus = byte.Parse(nbtParameters[index + 1]);
                mAutobusAddress = short.Parse(nbtParameters[index + 2]);
            } catch (Exception) {
                mAutobusAddress = 0;
                mBus = 0;
                mCentrale = 0;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Packs central into bits 12–15, bus into bits 8–11 and address into the low byte. For
        /// example, central 2, bus 3, address 5 gives (2&lt;&lt;4|3)=0x23, then 0x2300|5 = 0x2305.
        /// The parts are ORed, so a bus above 15 or an address above 255 spills into the
        /// neighbouring field.
        /// </summary>
        public override int GetHashCode() {
            int i = ((mCentrale << 4) | mBus);
            i = (i << 8) | AutobusAddress;
            return i;
        }

        /// <summary>
        /// Same packing without the central unit, with the bus in the upper byte. For example, bus
        /// 5 and address 18 give 0x0512.
        /// </summary>
        public int GetHashCodeNC() {
            int i = mBus;
            i = (i << 8) | AutobusAddress;
            return i;
        }

        /// <summary>
        /// Copies all six values. It uses the three-part constructor and writes the UUID field
        /// directly, so cloning fires no UUID event.
        /// </summary>
        public BusAdres Clone() {
            BusAdres newBa = new BusAdres(mCentrale, mBus, AutobusAddress);
            newBa.mIpAdres = mIpAdres;
            newBa.mPort = mPort;
            newBa.mUuid = mUuid;            
            return newBa;
        }

        /// <summary>
        /// Central units 1–10 map to A–J and any other value stays 'A'. IP entries return a fixed
        /// text. An address above 99 loses 100 and gets an "O" prefix, otherwise an "I" prefix, and
        /// it is zero-padded to two digits. For example, central 2, bus 3, address 105 gives "B3
        /// O05", and address 7 gives "I07".
        /// </summary>
        public override string ToString() {

            char centralUnit = 'A';
            switch (mCentrale) {
                case 1: centralUnit = 'A'; break;
                case 2: centralUnit = 'B'; break;
                case 3: centralUnit = 'C'; break;
                case 4: centralUnit = 'D'; break;
                case 5: centralUnit = 'E'; break;
                case 6: centralUnit = 'F'; break;
                case 7: centralUnit = 'G'; break;
                case 8: centralUnit = 'H'; break;
                case 9: centralUnit = 'I'; break;
                case 10: centralUnit = 'J'; break;
            }

            // This subclass has an IPAddress
            if (IsIpAddress()) {
                return "DOIP ";
            }

            int therestis = AutobusAddress;
            if (therestis > 99) therestis -= 100;
            string rest = therestis + "";
            while (rest.Length < 2) rest = "0" + rest;
            if (AutobusAddress > 99)
                rest = "O" + rest;
            else
                rest = "I" + rest;

            // Display: AABB NNN
            return centralUnit + "" + mBus + "   " + rest;
        }

        /// <summary>
        /// With true, it delegates to the virtual ToString(), so a subclass override such as
        /// IPBusAddress's is used. With false, it formats the same way without the central letter,
        /// e.g. bus 3, address 105 gives "3   O05".
        /// </summary>
        public string ToString(bool ShowCentrale) {

            if (ShowCentrale) return ToString();

            // This subclass has an IPAddress
            if (IsIpAddress()) {
                return "DOIP ";
            }

            int therestis = AutobusAddress;
            if (therestis > 99) therestis -= 100;
            string rest = therestis + "";
            while (rest.Length < 2) rest = "0" + rest;
            if (AutobusAddress > 99)
                rest = "O" + rest;
            else
                rest = "I" + rest;

            // Display: AABB NNN
            return mBus + "   " + rest;
        }

        /// <summary>
        /// Only IP entries get " address:port" appended to the short form.
        /// </summary>
        public string ToFullIpString(bool showcentrale) {
            if (IsIpAddress()) {
                string st = ToString(showcentrale);
                return st + " " + mIpAdres + ":" + mPort;
            }
            return ToString(showcentrale);
        }

        /// <summary>
        /// Requires the same runtime type, so a BusAdres and an IPBusAddress with equal parts are
        /// not equal. The IP address, port and UUID are ignored, which keeps Equals consistent with
        /// GetHashCode.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj.GetType() == GetType()) {
                var b = (BusAdres)obj;
                if (b.CentralUnit == mCentrale && b.Autobus == mBus)
                    if (b.AutobusAddress == AutobusAddress)
                        return true;
            }
            return false;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Sorts ascending by central unit, then bus, then address. An argument of another runtime
        /// type yields 0.
        /// </summary>
        public int CompareTo(object obj) {
            if (obj.GetType() == GetType()) {
                BusAdres b = (BusAdres)obj;
                if (b.CentralUnit < mCentrale) return 1;
                if (b.CentralUnit > mCentrale) return -1;
                if (b.Autobus < mBus) return 1;
                if (b.Autobus > mBus) return -1;
                if (b.AutobusAddress < AutobusAddress) return 1;
                if (b.AutobusAddress > AutobusAddress) return -1;
            }
            return 0;
        }

        #endregion

        #region Functions

        public string GetAdresString() {
            return GetAdresString(mCentrale, mBus, AutobusAddress);
        }

        /// <summary>
        /// Same formatting as ToString but from explicit values and with no IP check. For example,
        /// (1, 2, 3) gives "A2   I03".
        /// </summary>
        public static string GetAdresString(int cen, int bus, int nr) {
            char centralUnit = 'A';

            switch (cen) {
                case 1: centralUnit = 'A'; break;
                case 2: centralUnit = 'B'; break;
                case 3: centralUnit = 'C'; break;
                case 4: centralUnit = 'D'; break;
                case 5: centralUnit = 'E'; break;
                case 6: centralUnit = 'F'; break;
                case 7: centralUnit = 'G'; break;
                case 8: centralUnit = 'H'; break;
                case 9: centralUnit = 'I'; break;
                case 10: centralUnit = 'J'; break;
            }

            int therestis = nr;
            if (therestis > 99) therestis -= 100;
            string rest = therestis + "";
            while (rest.Length < 2) rest = "0" + rest;
            if (nr > 99)
                rest = "O" + rest;
            else
                rest = "I" + rest;

            // Display: AABB NNN
            return centralUnit + "" + bus + "   " + rest;
        }

        /// <summary>
        /// Bus number 5 is what every display method checks to decide whether an entry is an IP
        /// device.
        /// </summary>
        public bool IsIpAddress() {
            return mBus == 5;
        }

        /// <summary>
        /// A null and an empty UUID both count as absent.
        /// </summary>
        public bool HasUuid()
        {
            if (mUuid == null || mUuid == "") return false;
            return true;
        }

        //>> set address values

        public void SetIpAddress(string ipAddr) {
            // Each Set* method runs the text through ValidateInput and assigns only when the check
            // returns. On a FormatException the old value stays and the exception reaches the
            // caller. None of these setters fires a change event.
            try {
                mIpAdres = ValidateInput.CheckIpAddress(ipAddr);
            } catch (FormatException) {
                throw;
            }
        }

        public void SetIpPort(string ipPort) {
            try {
                mPort = ValidateInput.CheckIpPort(ipPort);
            } catch (FormatException) {
                throw;
            }
        }

        public void SetAutobusNr(string autobusNr) {
            try {
                mBus = ValidateInput.CheckAutobusNr(autobusNr);
            } catch (FormatException) {
                throw;
            }
        }

        public void SetAutobusAddress(string autobusAddr) {
            try {
                mAutobusAddress = ValidateInput.CheckAutobusAddress(autobusAddr);
            } catch (FormatException) {
                throw;
            }
        }

        public void SetCentralUnit(string centraleNr) {
            try {
                mCentrale = ValidateInput.CheckCentralUnit(centraleNr);
            } catch (FormatException) {
                throw;
            }
        }

        /// <summary>
        /// Writes the three parts separated by semicolons, with a trailing one. For example,
        /// "2;3;105;" splits into entries that the string[] constructor reads back in the same
        /// order.
        /// </summary>
        public string GetNbtString() {
            return mCentrale + ";" + mBus + ";" + mAutobusAddress + ";";
        }
        #endregion
    }
}
