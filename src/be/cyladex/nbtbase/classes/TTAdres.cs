/*
 * Represents an address made of a central, a function and a number, and offers several packed and
 * text encodings of it. GetHashCode packs all three into 32 bits, and the Int32 constructor
 * unpacks them. GetBasicHashCode and the (fnc, Int16) constructor use a 16-bit form with the
 * central in the top four bits, which GetScreenBytes and the sortTFT comparer also build. Equality
 * is wider than field equality for sensor and motor functions, while CompareTo orders strictly by
 * field.
 */
using System;

using System.Collections.Generic;
using System.Text;

using System.Xml;

using System.Windows.Forms;
using System.Data;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtbase.classes
{
    public class TTAdres : IComparable, ICloneable, be.cyladex.nbtbase.interfaces.IXMLWritable
    {
        /// <summary>
        /// mCentrale is written only through the Centrale setter, so it never holds 255.
        /// </summary>
        private byte mCentrale;
        public byte mFnc;
        public Int16 mNr;

        public byte Centrale
        {
            get
            {
                return mCentrale;
            }
            set
            {
                //' als de centrale 255 is moet het wel degelijk 0 zijn, daarmee duid je rechtstreeks aan met de centrale waaraan je verbonden bent
                if (value == 255)
                    mCentrale = 0;
                else
                    mCentrale = value;
            }
        }

        public TTAdres(byte centrale, byte fnc, Int16 nr)
        {
            Centrale = centrale;
            mFnc = fnc;
            mNr = nr;
        }

        public TTAdres(System.Xml.XmlNode xmlNode)
        {
            ReadFromXml(xmlNode);
        }
        

        /// <summary>
        /// Reverses GetHashCode: the top byte is the central, the next byte the function, and the
        /// low 16 bits the number, so 0x02030005 gives 2-3-5.
        /// </summary>
        public TTAdres(Int32 hashCode)
        {
            Centrale = (byte)((hashCode & 0xff000000) >> 24);

            mFnc = (byte)((hashCode & 0x00ff0000) >> 16);

            mNr = (Int16)(hashCode & 0x0000ffff);
        }

        /// <summary>
        /// Reads three consecutive entries from index on, the layout GetNbtString gives when split
        /// on ';'. Any parse error or a too-short array resets all three fields to 0 instead of
        /// throwing.
        /// </summary>
        public TTAdres(string[] nbtParameters, int index)
        {
            try
            {
                Centrale = Byte.Parse(nbtParameters[index]);
                mFnc = Byte.Parse(nbtParameters[index + 1]);
                mNr = Int16.Parse(nbtParameters[index + 2]);
            }
            catch (Exception)
            {
                mFnc = 0;
                mNr = 0;
                Centrale = 0;
            }
        }

        /// <summary>
        /// Bits 12 to 15 become the central and bits 0 to 11 the number, so 0x3019 gives central 3
        /// and number 25; the 0xff00 mask still leaves only those four bits after the shift.
        /// </summary>
        public TTAdres(byte fnc, Int16 BasicHashCode)
        {
            mFnc = fnc;
            Centrale = (byte)((BasicHashCode & 0xff00) >> 12);

            mNr = (Int16)(BasicHashCode & 0x0fff);
        }


        /// <summary>
        /// The number is cast to UInt16 first, so a negative Int16 fills only the low 16 bits
        /// instead of sign-extending over the central and function bytes.
        /// </summary>
        public override int GetHashCode()
        {
            return Centrale << 24 | mFnc << 16 | (UInt16)mNr;

        }

        /// <summary>
        /// This round-trips only when the central is below 16 and the number is in 0 to 4095;
        /// larger values overlap or are cut off by the 16-bit cast.
        /// </summary>
        public UInt16 GetBasicHashCode()
        {
            return (UInt16)(Centrale << 12 | mNr);
        }


        public override  bool Equals(object obj)
        {
            if (obj != null && obj.GetType() == this.GetType())
            {

                TTAdres other = (TTAdres)obj;

                if (
                other.Centrale == this.Centrale
                && other.mFnc == this.mFnc
                && other.mNr == this.mNr
                 )
                {
                    return true;
                }
                // Sensor addresses also match when the low 12 bits of their numbers agree and one
                // side carries the other's central in its number's top four bits: (2, SENSOR, 5)
                // equals (0, SENSOR, 0x2005). Two different non-zero centrals in those bits never
                // match.
                if (other.mFnc == TTFunction.SENSOR
                && other.mFnc == this.mFnc
            )
                {
                   
                        if ((other.mNr & 4095) == (this.mNr & 4095))
                        {
                            int otherCenInNr = (other.mNr & 61440) >> 12;
                            int thisCenInNr = (this.mNr & 61440) >> 12;

                            if (thisCenInNr != 0 && otherCenInNr != 0 && otherCenInNr != thisCenInNr)
                                return false;

                            if (thisCenInNr != 0 && thisCenInNr == other.Centrale)
                                return true;

                            if ((otherCenInNr != 0) && (otherCenInNr == this.Centrale))
                                return true;

                        }

                    
                }
                // Any two motor-type functions count as equal when central and number agree, even
                // if their function codes differ.
                if (other.IsMotorFunction && this.IsMotorFunction)
                {
                    if (other.Centrale == this.Centrale && other.mNr == this.mNr)
                        return true;
                }

                
            }
            return false;
        }

        public override string ToString()
        {
            return Centrale.ToString() + "-" + mFnc.ToString() + "-" + mNr.ToString();
        }

        /// <summary>
        /// Orders by central, then function, then the signed number. Null sorts after this
        /// instance, and an object of another type compares as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                // obj value is null
                return -1;
            }

            if (obj.GetType() == this.GetType())
            {
                //compare different addresses

                var other = (TTAdres)obj;

                if (other.Centrale < this.Centrale)
                {
                    return 1;
                }
                else if (other.Centrale > this.Centrale)
                {
                    return -1;
                }
                else
                {
                    if (other.mFnc < this.mFnc)
                    {
                        return 1;
                    }
                    else if (other.mFnc > this.mFnc)
                    {
                        return -1;
                    }
                    else
                    {
                        if (other.mNr < this.mNr)
                        {
                            return 1;
                        }
                        else if (other.mNr > this.mNr)
                        {
                            return -1;
                        }
                        else
                        {
                            return 0; // ze zijn gelijk        
                        }
                    }
                }
            }
            else
            {
                return 0;
            }
        }


        /// <summary>
        /// Groups addresses by screen function first and then by the central-and-number value, so
        /// an address with function 42 sorts among those with 220.
        /// </summary>
        public static IComparer<TTAdres> sortTFT()
        {
            return (IComparer<TTAdres>)new sortTFTHelper();
        }

        private class sortTFTHelper : IComparer<TTAdres>
        {

            int IComparer<TTAdres>.Compare(TTAdres a1, TTAdres a2)
            {
                Byte functie1 = a1.GetScreenFunction();
                Byte functie2 = a2.GetScreenFunction();

                return (functie1 << 16 | (a1.Centrale << 12 | (UInt16)a1.mNr)).CompareTo(functie2 << 16 | (a2.Centrale << 12 | (UInt16)a2.mNr));
            }
        }

        public object Clone()
        {
            return new TTAdres(Centrale, mFnc, mNr);
        }


        public void WriteToXml(XmlTextWriter writer)
        {
            writer.WriteStartElement("ADRES");
            writer.WriteAttributeString("centrale", Centrale.ToString() ?? ""); 
            writer.WriteAttributeString("function", mFnc.ToString() ?? ""); 
            writer.WriteAttributeString("number", mNr.ToString() ?? "");
            writer.WriteEndElement();
        }

        /// <summary>
        /// Expects the three attributes that WriteToXml writes. A missing attribute or non-numeric
        /// text throws, and unlike the string-array constructor, nothing is caught here.
        /// </summary>
        public void ReadFromXml(XmlNode xmlNode)
        {
            Centrale = Byte.Parse(xmlNode.Attributes["centrale"].Value);
            mFnc = Byte.Parse(xmlNode.Attributes["function"].Value);
            mNr = Int16.Parse(xmlNode.Attributes["number"].Value);
        }

        public byte GetScreenFunction()
        {
            if (mFnc == 6 || mFnc == 40)
                return 103;
            if (mFnc == 220 || mFnc == 42)
                return 220;
            if (mFnc == 217 || mFnc == 41)
                return 217;

            return mFnc;
        }

        public string GetNbtString()
        {
            return this.mCentrale.ToString() + ";" + this.mFnc.ToString() + ";" + this.mNr.ToString()+";";
        }

        /// <summary>
        /// Produces three bytes: the 16-bit central-and-number value in BitConverter's machine byte
        /// order, then the screen function. On little-endian systems central 1 and number 5 give
        /// 0x05, 0x10, then the function byte.
        /// </summary>
        public IEnumerable<Byte> GetScreenBytes()
        {
            List<byte> bArray = new List<byte>();
            bArray.AddRange(BitConverter.GetBytes((UInt16)(Centrale << 12 | (UInt16)mNr)));
            bArray.Add(GetScreenFunction());

            return bArray;
        }

        public bool IsMotorFunction
        {
            get
            {
                switch (mFnc)
                {
                    case (byte)Functions.MOTOR:
                    case (byte)Functions.MTRUPDOWN:
                    case (byte)Functions.BUSMOTOR:
                        return true;
                }
                return false;
            }
        }
    }
}
