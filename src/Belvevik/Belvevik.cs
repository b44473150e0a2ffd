using System;
using System.Collections;
using System.IO;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;


namespace Belvevik
{
//=========================================================================================================

    [Serializable()]
    public class Centrale
    {
        /// <summary>
        /// Number of the central unit; ToString maps 1 to 10 onto the letters A to J and gives an
        /// empty string for any other value.
        /// </summary>
        public int mNr;

        public int mExtension;

        public int mType;

        /// <summary>
        /// Static fields are never part of the serialized state, so NonSerialized changes nothing
        /// here; the values are only named constants for mExtension.
        /// </summary>
        [NonSerialized]
        public static int NO_EXT = 0;

        [NonSerialized]
        public static int AUTO_2 = 1;

        public int mPortNr = 55955;

        public string mName = "";

        public string mSerialNr = "";

        public string mIpAdres = "";

        public string mMacAdres = "";

        /// <summary>
        /// Type 3 and type 6 get their own default name; every other type falls back to the
        /// PALAS/NANOS name. A new unit always starts without extension.
        /// </summary>
        public Centrale(int nr, int type)
        {
            mNr = nr;
            mType = type;
            if (mType == 3) mName = "MICROS+ Central Unit";
            else if (mType == 6) mName = "DOMUS/PICOS Central Unit";
            else mName = "PALAS/NANOS Central Unit";
            mExtension = NO_EXT;
        }

        public Centrale(int nr, int type, string name, string serial, string mac, string ip, int port, int ext)
        {
            mNr = nr;
            mType = type;
            mName = name;
            mSerialNr = serial;
            mMacAdres = mac;
            mIpAdres = ip;
            mPortNr = port;
            mExtension = ext;
        }

        /// <summary>
        /// This does not override object.ToString, so a Centrale referenced as object (for example
        /// in a list control) shows the type name instead of the letter.
        /// </summary>
        public string ToString()
        {
            switch (mNr)
            {
                case 1: return "A";
                case 2: return "B";
                case 3: return "C";
                case 4: return "D";
                case 5: return "E";
                case 6: return "F";
                case 7: return "G";
                case 8: return "H";
                case 9: return "I";
                case 10: return "J";
                default: return "";
            }
        }

        /// <summary>
        /// Deep copy through a binary serialize/deserialize round trip, so every field the clone
        /// should keep must stay serializable.
        /// </summary>
        public Centrale Clone()
        {
            BinaryFormatter b = new BinaryFormatter();
            MemoryStream s = new MemoryStream();
            b.Serialize(s, this);

            s.Position = 0;
            return (Centrale)b.Deserialize(s);
        }

        /// <summary>
        /// mNr is cast to byte for the device table, so numbers above 255 wrap.
        /// </summary>
        internal be.cyladex.nbtfile.doip.CentralUnit ConvertToDoipTable()
        {
            return new be.cyladex.nbtfile.doip.CentralUnit((byte)mNr, this.mType, this.mName, this.mSerialNr, this.mMacAdres, this.mIpAdres, this.mPortNr, this.mExtension);
        }
    }
//=========================================================================================================
    [Serializable()]
    public class ClsCards : ArrayList
    {
        public ClsCards()
            : base()
        {
        }
    }
//=========================================================================================================
    [Serializable()]
    public class ClsCard : IComparable
    {
        public String mName;

        public UInt32 mID;

        public byte Reader;

        public byte Input;

        //Dit veld wordt gebruikt om in de kaartenlijst van de deuroutput te kunnen bepalen van welke centrale en bus deze
        //kaart deel uitmaakt. Hiervoor werd dit bepaald in de andere lijsten aan de hand van het kaart ID, maar kaartnummers kunnen
        //op verschillende centrales gelijk zijn. Dit veld is optional zodat er geen problemen zijn met oude NBT files.
        [OptionalField()]
        public byte mCentrale = 1;
        [OptionalField()]
        public byte mBus = 1;

        [OnDeserializing()]
        private void SetOptionalDefaults(StreamingContext context)
        {
            mCentrale = 1;
            mBus = 1;
        }

        /// <summary>
        /// Reader 255 means the card is valid on all readers; ToString prints it as "All".
        /// </summary>
        public ClsCard()
        {
            mName = "";
            mID = 0;
            Reader = 255;
            Input = 0;
        }

        public ClsCard(String Nm, UInt32 Nr)
        {
            mName = Nm;
            mID = Nr;
            Reader = 255;
            Input = 0;
        }

        public String Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        public UInt32 ID
        {
            get
            {
                return mID;
            }
            set
            {
                mID = value;
            }
        }

        /// <summary>
        /// Throws InvalidCastException when obj is not a ClsCard, which makes sorting a mixed list
        /// fail.
        /// </summary>
        public int CompareTo(object obj)
        {
            ClsCard vgl = (ClsCard)obj;

            if (vgl.ID < this.ID) return 1;
            else if (vgl.ID > this.ID) return -1;
            else return 0;
        }

        //=========================================================================
        // Doel:
        //    Specifieke Equals() methode, nodig om zelf de 'Contain()' methode
        //    te kunnen scheiden van elkaar. Waneer je enkel kijkt of een bepaalde
        //    DeurController available is in een lijst, dan gaat deze methode enkel kijken 
        //    naar het ID. Of deze beschikbaar is op dit bus-adres wordt niet gekeken.
        //=========================================================================
        public override bool Equals(object obj)
        {
            // Any object that is not a ClsCard, including null, ends up in the catch and counts as
            // not equal.
            try
            {
                ClsCard vgl = (ClsCard)obj;
                if (vgl.ID == this.ID) return true;
                
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The hash is still the reference hash, so two cards that Equals calls equal can land in
        /// different buckets of a hashtable.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        //=========================================================================
        // Doel:
        //    String representatie van een kaart die in lijsten gebruikt wordt.
        //=========================================================================
        public override String ToString()
        {
            String strIIDpt = "";

            String strTemp2 = "";

            String strTemp1 = "";

            String strID = "";

            // The ID is split into groups of three digits, e.g. 12345678 gives 12, 345 and 678,
            // printed as "12.345.678"; 5678 prints as "5.678".
            UInt32 intTemp1 = (UInt32)Math.Abs(mID / 1000000);
            UInt32 intTemp2 = (UInt32)Math.Abs((mID - (intTemp1 * 1000000)) / 1000);
            UInt32 intTemp3 = (UInt32)Math.Abs(mID - (((intTemp1 * 1000) + intTemp2) * 1000));

            if (intTemp1 != 0)
                strTemp2 = String.Format("{0:#0}", intTemp1) + "." + String.Format("{0:000}", intTemp2) + "." + String.Format("{0:000}", intTemp3);
            else if (intTemp2 != 0)
                strTemp2 = String.Format("{0:##0}", intTemp2) + "." + String.Format("{0:000}", intTemp3);
            else
                strTemp2 = String.Format("{0:##0}", intTemp3);
            // The ID and the padded name make fixed width columns, so the list lines up in a
            // monospaced font.
            strTemp2 = strTemp2.PadLeft(10, ' ');

            strID = strTemp2;

            strTemp1 = Name.PadRight(26, ' ');

            strIIDpt = strID + "  " + strTemp1;

            if (Reader == 255)
                strIIDpt += "All " + (Input+1).ToString();
            else
            {
                be.cyladex.nbtfile.doip.BusAdres b = new be.cyladex.nbtfile.doip.BusAdres(mCentrale, mBus, Reader);
                String sTemp = b.ToString();
                sTemp = sTemp.PadLeft(3, ' ');

                strIIDpt = strIIDpt + sTemp + " " + (Input+1).ToString();
            }

            return strIIDpt;
        }

        internal be.cyladex.nbtfile.doip.TTCard ConvertToTTCard()
        {
            be.cyladex.nbtfile.doip.TTCard cTemp = new be.cyladex.nbtfile.doip.TTCard(mName, mID);
            cTemp.Input = Input;
            cTemp.mBus = mBus;
            cTemp.mCentrale = mCentrale;
            cTemp.Reader = Reader;

            return cTemp;
        }
    }
    //============================================================================
    // Deze klasse laat het deserializen van oude versies toe. er waren een aantal 
    // namespaces waarbinnen ik het object gebruikt heb. Deze 
    // Binder mapt de oude namen van de namespaces op hun nieuwe versies. De enige nodige
    // verandering is dus de naam van de namespace zelf.
    // Op die manier wordt de nieuwe versie correct gedeserializeerd, en houden
    // alle oude .t3e files hun functionaliteit
    public sealed class Vers0ToVers1Bind : SerializationBinder
    {
        
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type tTemp = null;

            // This assignment has no effect because the type is always looked up in the executing
            // assembly below.
            assemblyName = "PROSOFT276, Version=2.76.0.2, Culture=neutral, PublicKeyToken=null";
            typeName = typeName.Replace("CardSoft", "Prosoft");

            String sVExec = Assembly.GetExecutingAssembly().FullName;

            // Only the card list and its cards are read from a card file: a renamed type that does
            // not exist, or any other type, is refused.
            tTemp = Type.GetType(String.Format("{0}, {1}", typeName, sVExec));
            if (tTemp != typeof(ClsCards) && tTemp != typeof(ClsCard))
                throw new SerializationException(String.Format("{0} is no type of a card file", typeName));

            return tTemp;
        }
    }
//=========================================================================================================
}
