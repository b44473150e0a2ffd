/*
 * Describes one code to be received, mostly as strings: names, device type, zone/source number,
 * data encoding and four numeric parameters, with the expected bytes in Code. The constructor
 * turns the payload encoding and the parameters into decimal text, so Equals, which compares them
 * as strings, treats "07" and "7" alike. Clone feeds its values back through that constructor.
 * WriteCode turns the part into one semicolon-separated line, and GetByteCode wraps Code with the
 * direction.
 */
using System;
using System.IO;

namespace be.cyladex.irtable.irtable
{
    public class ReceiveCodePart
    {
        public string mDispname;
        public string mName;
        public string mDevType;
        public string mZoneSrcNr;
        public string mDataencoding;
        public int mLength;
        public string mPayloadEncoding;
        public string mp2;
        public string mp3;
        public string mp4;
        public string mp5;
        /// <summary>
        /// The constructor does not set this. It stays "AMP" unless assigned directly, and it is
        /// written as the fourth field.
        /// </summary>
        public string mDeviceType = "AMP";
        /// <summary>
        /// The constructor replaces this array with the one it is given.
        /// </summary>
        public byte[] Code = new byte[1000];
        public byte[] mpData = new byte[6];
        /// <summary>
        /// The constructor does not set this either; Equals and WriteCode both read it.
        /// </summary>
        public string mDirection = "RCV";

        public ReceiveCodePart(string name, string dispname, string device, string znNr, string dataencoding,
            string payloadEncoding, string p2, string p3, string p4, string p5, int lengte, byte[] bytes)
        {
            mName = name;
            mDispname = dispname;
            mDevType = device;
            mZoneSrcNr = znNr;
            mDataencoding = dataencoding;
            mPayloadEncoding = ParseNumberStringAsNumber(payloadEncoding);
            mp2 = ParseNumberStringAsNumber(p2);
            mp3 = ParseNumberStringAsNumber(p3);
            mp4 = ParseNumberStringAsNumber(p4);
            mp5 = ParseNumberStringAsNumber(p5);
            mLength = lengte;
            Code = bytes;
        }

        /// <summary>
        /// Turns "007" into "7". Null text, non-numeric text or a value outside int range gives
        /// "0".
        /// </summary>
        private string ParseNumberStringAsNumber(string s)
        {
            try
            {
                return int.Parse(s).ToString();
            }
            catch (Exception)
            {
                return "0";
            }
        }

        public override bool Equals(Object obj)
        {
            if (obj == null) return false;

            // The types must match exactly, so an instance of a subclass never equals an instance
            // of its base class.
            if (obj.GetType() != GetType()) return false;

            var objAsCode = (ReceiveCodePart) obj;


            if ((objAsCode.mDataencoding != mDataencoding) ||
                (objAsCode.mPayloadEncoding != mPayloadEncoding))
                return false;
            if ((objAsCode.mp2 != mp2) || (objAsCode.mp3 != mp3) ||
                (objAsCode.mp4 != mp4) || (objAsCode.mp5 != mp5) || (objAsCode.mLength != mLength))
                return false;
            if (objAsCode.mZoneSrcNr != mZoneSrcNr)
                return false;
            if (!objAsCode.mDirection.Equals(mDirection))
                return false;
            if (mName != objAsCode.mName)
                return false;
            if (mDispname != objAsCode.mDispname)
                return false;
            if (mDevType != objAsCode.mDevType)
                return false;
            if (mDeviceType != objAsCode.mDeviceType)
                return false;
            // Code is compared byte by byte after a length check, so both arrays must be non-null.
            if (!(objAsCode.Code.Length == Code.Length))
                return false;
            for (int i = 0; i < Code.Length; i++)
            {
                if (!(objAsCode.Code[i] == Code[i]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public ReceiveCodePart Clone()
        {
            // Only Code gets a fresh copy; the strings are shared. mDeviceType and mDirection take
            // their field defaults in the new object. Parsing the parameters again leaves them
            // unchanged, since they are already decimal text.
            var bytesClone = new byte[Code.Length];
            Array.Copy(Code, bytesClone, Code.Length);
            return new ReceiveCodePart(mName, mDispname, mDevType, mZoneSrcNr, mDataencoding,
                mPayloadEncoding, mp2, mp3, mp4, mp5, mLength, bytesClone);
        }


        public void WriteCode(StreamWriter w, String mProtocolAsString, int ListID, byte mRecByteStart,
            byte mRecByteStop)
        {
            String str = "";
            int nbBytesToWrite = Code.Length;
            // For a STRING code under ASCII or IPASCII, a trailing CR LF or LF CR pair, or a
            // single CR or LF, is left out of the byte list. Bytes ending 0x0D 0x0A write two
            // fewer values, but the count field still uses Code.Length.
            if ((mName == "STRING") && ((mProtocolAsString == "IPASCII") || (mProtocolAsString == "ASCII")) && Code.Length > 0)
            {
                if (Code.Length > 1 && Code[Code.Length - 1] == 0x0A && Code[Code.Length - 2] == 0x0d)
                    nbBytesToWrite = nbBytesToWrite - 2;
                else if (Code.Length > 1 && Code[Code.Length - 1] == 0x0d && Code[Code.Length - 2] == 0x0A)
                    nbBytesToWrite = nbBytesToWrite - 2;
                else if (Code[Code.Length - 1] == 0x0A)
                    nbBytesToWrite = nbBytesToWrite - 1;
                else if (Code[Code.Length - 1] == 0x0d)
                    nbBytesToWrite = nbBytesToWrite - 1;
            }
            for (int i = 0; i < nbBytesToWrite; i++)
                str += Code[i] + ";";

            // Line layout: name, display name, protocol, device type, direction, ListID, a fixed
            // 0, the encodings, the parameters, the byte count, then the bytes in decimal, each
            // followed by a semicolon.
            String firstPart = mName + ";" + mDispname + ";" + mProtocolAsString + ";" + mDeviceType;

            w.WriteLine(firstPart + ";" + mDirection + ";" + ListID + ";0;" + mDataencoding + ";" + mPayloadEncoding +
                        ";" + mp2 + ";" + mp3 + ";" + mp4 + ";" + mp5 + ";" + Code.Length + ";" + str);
        }

        public ByteCode GetByteCode(int index, int type)
        {
            // The result depends only on Code and mDirection; index and type do not change it.
            return new ByteCode(Code, mDirection);
        }
    }
}
