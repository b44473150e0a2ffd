/*
 * Drives an IR interface box over a serial port with framed commands: 'T', the total frame length,
 * a command number, any arguments, then a checksum equal to the low byte of the sum of the earlier
 * bytes. Most commands first call InitIrGen, which hunts for a baud rate and handshake string that
 * the box answers and then leaves the port at 57600 baud. They then pass their frame to
 * SndToIrGen, which returns null for an "OK" reply, throws ComException for "ER", and returns the
 * raw bytes of any reply of five or more bytes. The port, the baud rate and the handshake index
 * persist between calls.
 */
using be.cyladex.irtable.irtable;
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using be.cyladex.irtable.Exceptions;
using be.cyladex.nbtbase.classes;
using be.cyladex.irtable.irtable.serialtype;

namespace be.cyladex.irtable.communication
{
    /// <summary>
    /// Names for the command byte carried in a frame's third byte; Record, Stop, Program, Test,
    /// Version and Reset equal the numbers the methods below write there, while commands 2 and 3
    /// have no name here.
    /// </summary>
    public enum ComCmd
    {
        Record = 0,
        Stop = 4,
        OK = 5,
        Error = 6,
        Program = 8,
        Test = 9,
        Version = 10,
        Reset = 11
    }

    /// <summary>
    /// This shape serves two events: one raised by RecordCode just before the record frame is sent,
    /// the other on every read pass in SndToIrGen.
    /// </summary>
    public delegate void ReadyToRecordCode_Handler();

    /// <summary>
    /// Receives a status line such as "Testing Chip 3" from TestInterface before each chip is
    /// tested.
    /// </summary>
    public delegate void TestMemory_Handler(string mess);

    public class ClsCom
    {
        /// <summary>
        /// The rate ensureOpen applies; InitIrGen steps it from 9600 up to 115200 while hunting and
        /// sets it to 57600 once the box answers, so it carries over as the first rate of the next
        /// hunt.
        /// </summary>
        private int Baud;
        public System.Resources.ResourceManager RmTxt;

        /// <summary>
        /// Starts the hunt at 9600 baud; the port itself is opened only when ensureOpen runs.
        /// </summary>
        public ClsCom()
        {
            RmTxt = new System.Resources.ResourceManager("be.cyladex.resources.Resources.IRSoftRes", typeof(resources.Resources.ProsoftNames).Assembly);
            PortOK = false;
            Baud = 9600;
        }

        // destructor sluit de communicatie poort netjes af
        ~ClsCom()
        {
            // Exceptions are swallowed because a finalizer runs on the finalizer thread, where an
            // escaping exception would end the process.
            try
            {
                ComLib.Close();
            }
            catch { }
        }

        public event ReadyToRecordCode_Handler ReadyToRecordCode;
        public event ReadyToRecordCode_Handler CommunicationInProgress;
        public event TestMemory_Handler TestMemory;

        /// <summary>
        /// True only when the last ensureOpen left the port open; Close clears it.
        /// </summary>
        public bool PortOK = false;
        public SerialPort ComLib = new SerialPort();
        /// <summary>
        /// Index into InitIrGen's two handshake strings, 0 or 1; it is kept between calls, so the
        /// string that last worked is tried first.
        /// </summary>
        int mIndex = 0;

        /// <summary>
        /// Polls every 10 ms until the output buffer is empty, so a frame still being written is
        /// not cut off; it expects an open port, as SerialPort.BytesToWrite throws on a closed one.
        /// </summary>
        public void Close()
        {
            while (ComLib.BytesToWrite > 0)
            {
                Thread.Sleep(10);
            }
            ComLib.Close();
            PortOK = false;
        }

        public void ensureOpen()
        {
            try
            {
                // Reopening is skipped only when the port is already open with exactly these
                // settings; any difference, such as a new Baud set by InitIrGen, closes and
                // reopens it.
                if ((ComLib.IsOpen) && (ComLib.PortName == "COM" + ClsGlb.mIrSoftPort) && (ComLib.BaudRate == Baud)
                    && (ComLib.DataBits == 8) && (ComLib.Parity == Parity.None) && (ComLib.StopBits == StopBits.Two) && (ComLib.ReadTimeout == 10))
                    return;
                ComLib.Close();
                ComLib.PortName = "COM" + ClsGlb.mIrSoftPort;

                ComLib.BaudRate = Baud;
                ComLib.DataBits = 8;
                ComLib.Parity = Parity.None;
                ComLib.StopBits = StopBits.Two;
                // The 10 ms read timeout is what lets SndToIrGen's inner read loop stop once the
                // line has been quiet that long.
                ComLib.ReadTimeout = 10;
                ComLib.Open();
            }
            catch (Exception e)
            {
                // A failed open, such as a missing or busy COM port, is only logged; PortOK then
                // ends false, and later writes in SndToIrGen fail inside its own catch.
                Debug.WriteLine(e.Message);
                PortOK = false;
            }
            if (ComLib.IsOpen)
                PortOK = true;
            else
                PortOK = false;
        }

        public byte[] RecordCode(CarrierType modulatie)
        {
            // The handshake must succeed first; otherwise nothing is sent and
            // NoAVInterfaceException is thrown.
            if (!InitIrGen())
                throw new NoAVInterfaceException();

            // record commando opbouwen
            byte[] Msg = new byte[5];
            Msg[0] = Convert.ToByte('T');						// header 1
            Msg[1] = 5;											// header 2 = lengte hele message
            Msg[2] = 0;											// header 3 = commandonummer
            // Argument byte: 128 selects the IR_455_TDS14042 carrier and 0 any other; TestCode
            // sets the same high bit.
            if (modulatie == CarrierType.IR_455_TDS14042)
                Msg[3] = 128;
            else
                Msg[3] = 0;

            // Convert.ToByte needs the sum to stay at or below 255: here 84 + 5 + 0 + 128 = 217,
            // so it cannot overflow.
            Msg[4] = Convert.ToByte(Msg[0] + Msg[1] + Msg[2] + Msg[3]);						// checksum = sum v.e. hele message
            // Waits two seconds, then notifies listeners, so the handler runs just before the
            // frame goes out and the 30-second reply wait begins.
            Thread.Sleep(2000);
            // signaal dat het commando uitgevoerd kan worden
            if (ReadyToRecordCode != null)
                ReadyToRecordCode();

            //...en het commando versturen
            try
            {
                // Returns null if the box answers OK, otherwise the bytes of a reply of at least
                // five bytes; ER and timeouts surface as exceptions.
                return SndToIrGen(Msg, 30000);
            }
            catch (ComException ce)
            {
                throw ce;
            }
        }

        /// <summary>
        /// Sends a header frame with the code's length and byte sum, then the code bytes as a
        /// second, unframed write, and returns false if either exchange raises ComException. It
        /// does not call InitIrGen, so the link must already be set up.
        /// </summary>
        public bool PC_SAVETOI2C(ByteCode IRcode, int lengte)
        {
            // The length is capped at 256 and at the code's size; a length of 256 is written as 0,
            // since (byte)256 is 0.
            if (lengte > 256) lengte = 256;
            if (lengte > IRcode.Code.Length) lengte = IRcode.Code.Length;

            byte[] Msg = new byte[7];
            int som = 0;

            Msg[0] = Convert.ToByte('T');						// header 1
            Msg[1] = 7;											// header 2 = lengte hele message
            Msg[2] = 2;											// header 3 = commandonummer
            Msg[3] = 0;
            Msg[4] = (byte)lengte;

            for (int i = 0; i < lengte; i++)
                som += IRcode.Code[i];

            // Only the low byte of the code sum is sent: bytes summing to 300 give 44.
            Msg[5] = (byte)som;
            Msg[6] = Convert.ToByte((Msg[0] + Msg[1] + Msg[2] + Msg[3] + Msg[4] + Msg[5]) % 256);						// checksum = sum v.e. hele message
            try
            {
                // The header reply is not inspected; going on to the data write only requires that
                // SndToIrGen did not throw.
                byte[] Antw = SndToIrGen(Msg, 5000);
                Msg = new byte[lengte];
                Array.Copy(IRcode.Code, Msg, lengte);
                Antw = SndToIrGen(Msg, 5000);
                Thread.Sleep(100);
                return true;
            }
            catch (ComException)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends a header frame carrying the flasher, carrier, length and code checksum, then the
        /// code padded to 256 bytes; exceptions from either send reach the caller.
        /// </summary>
        public void TestCode(byte flasher, byte[] IRcode, CarrierType carrierFreq)
        {
            if (!InitIrGen())
                throw new NoAVInterfaceException();

            // testcode commando opbouwen

            if (IRcode == null)
                throw new NullReferenceException();

            // The length must fit in one byte, so codes of 256 bytes or more are refused before
            // anything is sent.
            if (IRcode.Length > 255)
                throw new CodeTooLongException();

            // Flasher numbers outside 1 to 8 fall back to 1 instead of failing.
            if ((flasher < 1) || (flasher > 8))
                flasher = 1;

            byte[] Msg = new byte[7];
            byte checksum = 0;

            Msg[0] = Convert.ToByte('T');						// header 1
            Msg[1] = 7;											// header 2 = lengte hele message
            Msg[2] = 3;											// header 3 = commandonummer

            // flasher en modulatie samenvoegen in een byte
            // de hoogste bit is de frequentie, de laagste bits zetten de flasher
            if (carrierFreq == CarrierType.IR_455_TDS14042)
                Msg[3] = (byte)(flasher | 128);
            else
                Msg[3] = flasher;

            Msg[4] = Convert.ToByte(IRcode.Length);					// header 4 = lengte te testen code in bytes

            // checksum van de te testen code
            for (int i = 0; i < IRcode.Length; i++)
                checksum = Convert.ToByte((checksum + IRcode[i]) % 256);

            // The code checksum is kept modulo 256 at each step of the loop above, so
            // Convert.ToByte never overflows; code bytes 200 and 100 give 44.
            Msg[5] = checksum;
            Msg[6] = Convert.ToByte((Msg[0] + Msg[1] + Msg[2] + Msg[3] + Msg[4] + Msg[5]) % 256);						// checksum = sum v.e. hele message

            // The header reply is ignored; only an exception thrown for ER or a timeout stops the
            // second send.
            SndToIrGen(Msg, 1000);
            Console.WriteLine("antw");

            Console.WriteLine("commando voor uitzenden code verzonden");

            // ...en het commando met de te testen code versturen
            Msg = new byte[256];
            // The code sits at the start of a zero-filled 256-byte buffer, so the box always
            // receives 256 bytes whatever the code length.
            Array.Copy(IRcode, Msg, IRcode.Length);
            SndToIrGen(Msg, 10000);
            Console.WriteLine("antw");
        }

        /// <summary>
        /// Like PC_SAVETOI2C, this skips the InitIrGen handshake and returns false on ComException.
        /// </summary>
        public bool sendProgrammCommand(UInt16 count, byte type)
        {
            try
            {
                byte[] Msg = new byte[7];
                Msg[0] = Convert.ToByte('T');						// header 1
                Msg[1] = 7;											// header 2 = lengte hele message
                Msg[2] = 8;											// header 3 = commandonummer
                // The count is split high byte first: 300 gives 1 and 44.
                Msg[3] = (byte)(count / 256);
                Msg[4] = (byte)(count % 256);							// ID
                Msg[5] = type;										// command
                Msg[6] = Convert.ToByte((Msg[0] + Msg[1] + Msg[2] + Msg[3] + Msg[4] + Msg[5]) & 0xff);			// checksum = sum v.e. hele message
                SndToIrGen(Msg, 3000);
                return true;
            }
            catch (ComException)
            {
                return false;
            }
        }

        /// <summary>
        /// Commando must be 167 or less: the checksum 84 + 4 + Commando goes through
        /// Convert.ToByte, which throws OverflowException above 255, and only ComException is
        /// caught here.
        /// </summary>
        public bool SendCmd(byte Commando)
        {
            // commando opbouwen
            try
            {
                byte[] Msg = new byte[4];
                Msg[0] = Convert.ToByte('T');						// header 1
                Msg[1] = 4;											// header 2 = lengte hele message
                Msg[2] = Commando;									// header 3 = commandonummer
                Msg[3] = Convert.ToByte(Msg[0] + Msg[1] + Msg[2]);					// checksum = sum v.e. hele message
                byte[] Antw = SndToIrGen(Msg, 1000);
                return true;
            }
            catch (ComException)
            {
                return false;
            }
        }

        /// <summary>
        /// Hunts for a link by sending a handshake string and treating an OK reply, a null from
        /// SndToIrGen, as success; a data reply or a ComException moves on to the next baud rate.
        /// </summary>
        public bool InitIrGen()
        {
            byte[] ComInitMsg0 = new byte[10];
            ComInitMsg0[0] = Convert.ToByte('P');
            ComInitMsg0[1] = Convert.ToByte('T');
            ComInitMsg0[2] = Convert.ToByte('e');
            ComInitMsg0[3] = Convert.ToByte('l');
            ComInitMsg0[4] = Convert.ToByte('e');
            ComInitMsg0[5] = Convert.ToByte('T');
            ComInitMsg0[6] = Convert.ToByte('a');
            ComInitMsg0[7] = Convert.ToByte('s');
            ComInitMsg0[8] = Convert.ToByte('k');
            ComInitMsg0[9] = Convert.ToByte('*');

            byte[] ComInitMsg1 = new byte[2];
            ComInitMsg1[0] = Convert.ToByte('P');
            ComInitMsg1[1] = Convert.ToByte('*');
            System.Collections.Generic.List<byte[]> ComInitMsg = new System.Collections.Generic.List<byte[]>();
            ComInitMsg.Add(ComInitMsg0);                    // try old version
            ComInitMsg.Add(ComInitMsg1);                    // try new version

            ensureOpen();
            bool success = false;
            // Twenty attempts: starting from 9600, one string is tried at five rates in turn, then
            // the other string is chosen, so each rate and string pair is tried twice; a later
            // call starts from 57600 with the string that last worked.
            for (int i = 0; i < 20; i++)
            {
                try
                {
                    // The third argument makes SndToIrGen write one byte at a time with 1 ms
                    // pauses, and the 500 ms limit keeps each attempt short.
                    byte[] Antw = SndToIrGen(ComInitMsg[mIndex], 500, true);
                    if (Antw == null)
                    {
                        success = true;
                        break;
                    }

                }
                catch (ComException)
                { }

                if (Baud == 9600) Baud = 19200;
                else if (Baud == 19200) Baud = 38400;
                else if (Baud == 38400) Baud = 57600;
                else if (Baud == 57600) Baud = 115200;
                else if (Baud == 115200)
                {
                    mIndex++;
                    mIndex %= 2;
                    Baud = 9600;
                    // After the highest rate, the other handshake string is chosen, the rate
                    // returns to 9600 and the loop waits a second before retrying.
                    Thread.Sleep(1000);
                }
                // Reopens the port at the new rate before the next attempt.
                ensureOpen();
            }

            if (success)
            {
                Thread.Sleep(100);
                // Whatever rate answered, the link is switched to 57600 after a 100 ms pause.
                Baud = 57600;
                ensureOpen();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ordinary send: the whole frame is written at once.
        /// </summary>
        public byte[] SndToIrGen(byte[] MsgToSnd, double TmO_mSec)
        {
            return SndToIrGen(MsgToSnd, TmO_mSec, false);
        }

        /// <summary>
        /// Up to three attempts, each discarding stale input, writing the frame and then collecting
        /// reply bytes until the reply can be judged or TmO_mSec milliseconds pass. An exception
        /// within an attempt, such as a write to a closed port, leads to a 200 ms pause and a
        /// retry, while a timeout ends the retries at once.
        /// </summary>
        public byte[] SndToIrGen(byte[] MsgToSnd, double TmO_mSec, bool init)
        {
            int aantBytesGelezen = 0;
            bool timeOut = false;
            bool parsePossible;
            Int64 startTime = 0;
            int fail = 0;
            for (int errorCount = 0; errorCount < 3; errorCount++)
            {
                string answerString = "";
                byte[] answer = new byte[512];
                byte[] tempByte = new byte[500];
                
                try
                {
                    // Clears bytes left from an earlier exchange so they are not read as part of
                    // this reply.
                    ComLib.DiscardInBuffer();
                    if (init)
                    {
                        for (int i = 0; i < MsgToSnd.Length; i++)
                        {
                            ComLib.Write(MsgToSnd, i, 1);
                            Thread.Sleep(1);
                        }
                    }
                    else
                        ComLib.Write(MsgToSnd, 0, MsgToSnd.Length);

                    // zet nu tijd en write timout
                    //-----------------------------

                    startTime = DateTime.Now.Ticks;

                    // The deadline is measured from here, after the write, in 100-ns ticks.
                    aantBytesGelezen = 0;
                    timeOut = false;
                    parsePossible = false;

                    // Each pass reads one burst, judges it and checks the deadline; the loop ends
                    // on a usable reply, a timeout or an exception.
                    while ((!timeOut) && (!parsePossible))
                    {
                        // synchroon omdat pc anders te veel macht krijgt
                        while (true)
                        {
                            int bufferCnt = 0;
                            try
                            {
                                // Each Read waits at most the 10 ms ReadTimeout set in ensureOpen;
                                // a TimeoutException leaves bufferCnt at 0, which ends the burst.
                                bufferCnt = ComLib.Read(tempByte, 0, 500);
                            }
                            catch (TimeoutException)
                            { }

                            if (bufferCnt > 0)
                            {
                                for (int i = 0; i < bufferCnt; i++)
                                {
                                    // The byte count is not reset inside the outer loop, so a
                                    // reply split over several bursts is joined into one buffer.
                                    answer[aantBytesGelezen] = tempByte[i];
                                    if (answer[0] == 'E') answer[0] = 0x45;
                                    aantBytesGelezen++;                                    
                                }
                                // A 10 ms pause between chunks gives the box time to send more
                                // before the next Read.
                                Thread.Sleep(10);
                            }
                            else
                            {
                                break;
                            }
                        }

                        // The text is rebuilt, one char per byte, from every byte received so far.
                        answerString = "";
                        for (int i = 0; i < aantBytesGelezen; i++)
                            answerString += ((Char)answer[i]).ToString();

                        // Raised once per pass, whether or not any bytes came in.
                        if (CommunicationInProgress != null)
                            CommunicationInProgress();

                        if (answerString != "")
                        {
                            // A reply is complete when it starts with "OK" or "ER" or has reached
                            // five bytes; shorter replies keep the loop reading.
                            if ((answerString.StartsWith("OK")) || (answerString.StartsWith("ER")) || (aantBytesGelezen >= 5))
                            {
                                parsePossible = true;
                            }

                            else
                            {
                                if(!parsePossible)
                                    answerString = "";
                            }
                        }
                        // A tick is 100 ns, so a 1000 ms limit is 10,000,000 ticks; the check runs
                        // only after a burst ends, so the real wait can run slightly past it.
                        timeOut = ((DateTime.Now.Ticks - startTime) > (10000 * TmO_mSec));
                    }
                }

                catch (Exception e)
                {
                    fail++;
                    Console.WriteLine(e.Message);
                }

                // Output verwerken
                //-----------------
                // het antwoord is OK
                if (answerString.StartsWith("OK"))
                {
                    // Logs elapsed time minus the limit in seconds: an OK after 200 ms with a 1000
                    // ms limit logs -0.8.
                    Debug.WriteLine("OK: " + ((DateTime.Now.Ticks - startTime - (10000 * TmO_mSec)) / 1000 / 10000).ToString());
                    return null;
                }

                // het antwoord is error
                if (answerString.StartsWith("ER"))
                {
                    // ER is checked before the length test, so an error reply of any length throws
                    // at once, without a retry.
                    throw new ComException();
                }

                // er is data ontvangen
                if (aantBytesGelezen >= 5)
                {
                    // Since OK is checked first, a long reply starting with OK still returns null;
                    // anything else of five or more bytes is returned trimmed to the bytes
                    // received.
                    Debug.WriteLine("result: " + answerString);
                    byte[] antw = new byte[aantBytesGelezen];
                    Array.Copy(answer, antw, aantBytesGelezen);
                    return antw;
                }
                
                // time out
                if (timeOut)
                {
                    Debug.WriteLine("TimeOut: " + ((DateTime.Now.Ticks - startTime - (10000 * TmO_mSec)) / 1000 / 10000).ToString());
                    // A timeout leaves the attempt loop without retrying and becomes
                    // ComTimeOutException below.
                    break;
                }
                // Reached only when an exception cut the attempt short without a usable reply.
                Thread.Sleep(200);
            }
            // After three such attempts, the caller gets a plain ComException.
            if (timeOut)
                throw new ComTimeOutException();
            else
                throw new ComException();
        }

        /// <summary>
        /// Checks the eight flashers one by one with command 9: an OK reply passes a flasher, a
        /// data reply marks it as failed, and an ER reply ends the whole test. If flashers 3 and 5
        /// fail, the result is "Errors in 3 5"; with no failures it is "ok".
        /// </summary>
        public string TestInterface()
        {
            if (!InitIrGen())
            {
                throw new NoAVInterfaceException();
            }
            else
            {
                string errStringFlashes = "";
                bool errors = false;
                byte[] msg = new byte[7];
                for (byte flasher = 1; flasher <= 8; flasher++)
                {
                    msg[0] = Convert.ToByte('T');						// header 1
                    msg[1] = 5;											// header 2 = lengte hele message
                    msg[2] = 9;											// header 3 = commandonummer
                    msg[3] = flasher;
                    msg[4] = Convert.ToByte((msg[0] + msg[1] + msg[2] + msg[3]) % 256);						// checksum = sum v.e. hele message
                    // Listeners learn which chip is next and, once errors exist, which chips have
                    // failed so far.
                    if (TestMemory != null)
                    {
                        if (errors)
                            TestMemory("Testing Chip " + flasher + "  Errors in " + errStringFlashes);
                        else
                            TestMemory("Testing Chip " + flasher);
                    }
                    try
                    {
                        byte[] antw = SndToIrGen(msg, 5000);
                        if (antw != null)
                        {
                            errStringFlashes = errStringFlashes + " " + flasher;
                            errors = true;
                        }
                    }
                    catch (ComException e)
                    {
                        throw e;
                    }
                }
                if (errors)
                    return "Errors in" + errStringFlashes;
                else
                    return "ok";
            }
        }

        /// <summary>
        /// The command 10 reply must be longer than 12 bytes; its first byte is dropped and the
        /// rest returned, so a 15-byte reply yields 14 bytes, while an OK reply or a shorter one
        /// raises NoAVInterfaceException.
        /// </summary>
        public byte[] GetVersion()
        {
            if (!InitIrGen())
            {
                throw new NoAVInterfaceException();
            }

            byte[] antw;
            byte[] msg = new byte[4];
            msg[0] = Convert.ToByte('T');						// header 1
            msg[1] = 4;											// header 2 = lengte hele message
            msg[2] = 10;											// header 3 = commandonummer
            msg[3] = Convert.ToByte(msg[0] + msg[1] + msg[2]);						// checksum = sum v.e. hele message
            antw = SndToIrGen(msg, 5000);

            if (antw != null && antw.Length > 12)
            {
                byte[] temp = new byte[antw.Length - 1];
                Array.Copy(antw, 1, temp, 0, temp.Length);
                return temp;
            }
            else
                throw new NoAVInterfaceException();
        }

        /// <summary>
        /// Sends command 11 with a one-second reply wait; errors reach the caller.
        /// </summary>
        public void ResetInt()
        {
            if (!InitIrGen())
            {
                throw new NoAVInterfaceException();
            }

            byte[] msg = new byte[4];
            msg[0] = Convert.ToByte('T');						// header 1
            msg[1] = 4;											// header 2 = lengte hele message
            msg[2] = 11;											// header 3 = commandonummer
            msg[3] = Convert.ToByte(msg[0] + msg[1] + msg[2]);						// checksum = sum v.e. hele message
            try
            {
                SndToIrGen(msg, 1000);
            }
            catch (ComException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sends command 4 without the handshake and waits 500 ms; a ComException is ignored, so
        /// the call works whether or not the box responds.
        /// </summary>
        public void StopInt()
        {
            // stop commando opbouwen
            try
            {
                byte[] Msg = new byte[4];
                Msg[0] = Convert.ToByte('T');						// header 1
                Msg[1] = 4;											// header 2 = lengte hele message
                Msg[2] = 4;											// header 3 = commandonummer
                Msg[3] = Convert.ToByte(Msg[0] + Msg[1] + Msg[2]);					// checksum = sum v.e. hele message
                SndToIrGen(Msg, 500);
            }
            catch (ComException)
            { }
        }

        /// <summary>
        /// Sends the same command 10 as GetVersion but waits up to 30 seconds and returns byte 14
        /// of the raw reply, which is byte 13 of GetVersion's trimmed result; an OK reply or one
        /// under 15 bytes raises ComException.
        /// </summary>
        public byte GetAdres()
        {
            if (!InitIrGen())
            {
                throw new NoAVInterfaceException();
            }

            try
            {
                byte[] antw;
                byte[] msg = new byte[4];
                msg[0] = Convert.ToByte('T');						// header 1
                msg[1] = 4;											// header 2 = lengte hele message
                msg[2] = 10;											// header 3 = commandonummer
                msg[3] = Convert.ToByte(msg[0] + msg[1] + msg[2]);						// checksum = sum v.e. hele message
                antw = SndToIrGen(msg, 30 * 1000);

                if (antw == null || antw.Length < 15)
                    throw new ComException();

                return antw[14];
            }
            catch (ComException e)
            {
                throw e;
            }
        }
    }
}
