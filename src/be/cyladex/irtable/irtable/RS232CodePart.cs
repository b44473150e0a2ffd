/*
 * Holds one raw serial command: its bytes, a direction, a sequence number, a protocol string and
 * five numeric parameters. It can write itself as a semicolon-separated line, copy itself, compare
 * itself and send its bytes to a serial port or TCP socket as a test. A wait code is never sent;
 * instead the thread sleeps for a time worked out from its first two bytes.
 */
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Drawing;
using System.Threading;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.irtable.irtable
{
    internal class RS232CodePart : SerialCodePart
    {
        public string mProtocol;
        public int mP1;
        public int mP2;
        public int mP3;
        public int mP4;
        public int mP5;

        /// <summary>
        /// Each numeric string is prefixed with "0", so an empty string parses as 0. Text that is
        /// not digits, or beyond the Int16 range, makes Convert.ToInt16 throw. A sequence number of
        /// 0 is raised to 1.
        /// </summary>
        internal RS232CodePart(string direction, string VolgNr, string proto, string p1, string p2, string p3, string p4, string p5, byte[] bytes)
        {
            mDirection = direction;
            mVolgNr = System.Convert.ToInt16("0" + VolgNr);
            if (mVolgNr == 0) mVolgNr = 1;
            mProtocol = proto;
            mP1 = System.Convert.ToInt16("0" + p1);
            mP2 = System.Convert.ToInt16("0" + p2);
            mP3 = System.Convert.ToInt16("0" + p3);
            mP4 = System.Convert.ToInt16("0" + p4);
            mP5 = System.Convert.ToInt16("0" + p5);
            mCode = bytes;
        }

        public RS232CodePart()
        {
           
        }

        #region implemented abstract members of SerialCodePart

        public override ByteCode GetByteCode(int index, serialtype.CarrierType type)
        {
            return new ByteCode(mCode, mDirection);
        }

        internal override void WriteCode(StreamWriter w, string header, int ZoneSrcNr)
        {
            string s = "";
            byte[] code = mCode ?? new byte[0];
            int nb = code.Length;
            if (!IsWaitCode && nb > 0)
            { // exclude crlf
                if (code[nb-1] == 10) nb--;
                if (nb > 0 && code[nb-1] == 13) nb--;
            }
            // Every byte is written as a decimal followed by ";"; for example, bytes {65,13} give
            // "65;13;". The count field that follows is the full array length.
            for (int i = 0; i < code.Length; i++) s = s + code[i] + ";";
            // Field order: header, direction, sequence, zone/source number, protocol, P1 to P5,
            // byte count, bytes.
            w.WriteLine(header + mDirection + ";" + mVolgNr + ";" + ZoneSrcNr + ";" + mProtocol + ";" + mP1 + ";" + mP2 + ";" + mP3 + ";" + mP4 + ";" + mP5 + ";" + code.Length + ";" + s);
        }

        internal override SerialCodePart Clone()
        {
            byte[] bytes;
            try
            {
                // When mCode is null, the loop throws on mCode[0]. The catch then returns a clone
                // whose code is a single zero byte.
                if (mCode == null) bytes = new byte[1]; else bytes = new byte[mCode.Length];
                for (int i = 0; i < bytes.Length; i++) bytes[i] = mCode[i];
            }
            catch (System.Exception) { bytes = new byte[1]; bytes[0] = 0; return new RS232CodePart(mDirection, "" + mVolgNr, mProtocol, "" + mP1, "" + mP2, "" + mP3, "" + mP4, "" + mP5, bytes); }
            RS232CodePart c = new RS232CodePart(mDirection, "" + mVolgNr, mProtocol, "" + mP1, "" + mP2, "" + mP3, "" + mP4, "" + mP5, bytes);
            return c;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is RS232CodePart)) return false;
            RS232CodePart cp = (RS232CodePart)obj;
            // Protocol and P1 to P5 are compared here; the remaining fields are left to
            // base.Equals.
            if (cp.mProtocol != mProtocol || cp.mP1 != mP1 || cp.mP2 != mP2 || cp.mP3 != mP3 || cp.mP4 != mP4 || cp.mP5 != mP5) return false;
            return base.Equals(cp);
        }

        public override int GetHashCode()
        {
            // Only the base hash is used, so protocol and P1 to P5 never affect it.
            return base.GetHashCode();
        }

        internal override string TestCodeOnRS232(SerialPort sp)
        {
            string res = "";
            if (IsWaitCode)
            {
                // The sleep lasts mCode[0] / 3.6 × mCode[1] milliseconds; for example, bytes 36
                // and 10 give 100 ms. A wait code needs at least two bytes.
                Thread.Sleep((int)(mCode[0] / 3.6 * mCode[1]));
            }
            else
            {
                try
                {
                    // Only write failures are turned into a message; anything that works returns
                    // "ok".
                    sp.Write(mCode, 0, mCode.Length);
                }
                catch (System.Exception)
                {
                    res = "Failed to send code to serial port";
                    return res;
                }
            }
            res = "ok";
            return res;
        }

        internal override string TestCodeOnIP(TcpClient clientSocket, bool cr, bool lf, SetTelnetConsoleCallback consoleCallbackHandler, bool isAsciiComms)
        {
            string res = "";
            if (IsWaitCode)
            {
                Thread.Sleep((int)(mCode[0] / 3.6 * mCode[1]));
            }
            else
            {
                if (!clientSocket.Connected)
                {
                    res = "Failed to send code to socket, not connected";
                    return res;
                }
                try
                {
                    // The text form goes to the console callback in black before the bytes are
                    // sent. CR and LF follow as separate one-byte sends.
                    string send = HexConverter.ConvertBytesToText(mCode, isAsciiComms);
                    consoleCallbackHandler(send, Color.Black);
                    clientSocket.Client.Send(mCode);
                    if (cr) clientSocket.Client.Send(new byte[] { 13 });
                    if (lf) clientSocket.Client.Send(new byte[] { 10 });
                }
                catch (System.Exception)
                {
                    res = "Failed to send code to IP socket";
                    return res;
                }
            }
            res = "ok";
            return res;
        }

        internal override convertors.HexToIrConvertor GetHexToIrConvertor()
        {
            // An RS232 part has no IR form, so this always throws.
            throw new Exceptions.InvalidCodePartTypeException();
        }

        #endregion
    }
}
