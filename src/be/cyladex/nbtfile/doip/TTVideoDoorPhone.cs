using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.print.print;
using be.cyladex.resources;
using be.cyladex.resources.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;


using System.Xml;

namespace be.cyladex.nbtfile.doip
{
    public class TTVideoDoorPhone : TTMultiRoomScreenDevice, IPrintable, IXMLWritable, INotifyPropertyChanged, INbtWritable
    {
        /// <summary>
        /// The output function set, written to NBT and XML and placed in the first screen block.
        /// </summary>
        public TTFncSet mFncSet = new TTFncSet();
        /// <summary>
        /// Codec values are stored in mCodec and sent as one byte in the first screen block; the
        /// default 0 selects still image.
        /// </summary>
        private static byte CODEC_STILL_IMAGE = 0x00;
        private static byte CODEX_MJPEG_STREAM = 0x01;
        private static byte CODEX_H264 = 0x02;
        private byte mCodec = 0;

        /// <summary>
        /// Only stored, cloned and written to NBT; nothing here interprets it.
        /// </summary>
        string _videoArguments;

        public int RequiredPages
        {
            get
            {
                return 1;
            }
        }

        public string VideoArguments
        {
            get { return _videoArguments; }
            set { if (_videoArguments == value) return; _videoArguments = value; OnPropertyChanged("VideoArguments"); }
        }

        public bool IsH264
        {
            get { return mCodec == CODEX_H264; }
            // Setting false does nothing; the codec changes only when some codec property is set
            // to true. Only IsH264 is raised here, not IsStillImage or IsJpegStream.
            set
            {
                if (value && mCodec == CODEX_H264)
                    return;
                if (!value)
                    return;
                mCodec = CODEX_H264;
                OnPropertyChanged("IsH264");
           }
        }

        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                // A null or empty name is ignored, yet the event still fires so a bound field
                // reverts to the kept name.
                if (value != null && !value.Equals(""))
                    base.Name = value;
                OnPropertyChanged("Name");
            }
        }

        string mDTMFDoor = "";
        string mDTMFStop = "";
        string mDTMFTalk = "";
        string mUrl = "";
        int mCloudPort = 0;

        public string DTMFDoor
        {
            get { return mDTMFDoor; }
            set
            {
                // Text that fails DtmfChecker.CheckDtmfText keeps the old value, but the change
                // event still fires so the view shows the kept text. DTMFStop and DTMFTalk follow
                // the same rule.
                if (mDTMFDoor != value)
                {
                    if (DtmfChecker.CheckDtmfText(value))
                        mDTMFDoor = value;
                    OnPropertyChanged("DTMFDoor");
                }
            }
        }

        public string DTMFStop
        {
            get { return mDTMFStop; }
            set
            {
                if (mDTMFStop != value)
                {
                    if (DtmfChecker.CheckDtmfText(value))
                        mDTMFStop = value;
                    OnPropertyChanged("DTMFStop");
                }
            }
        }

        public string DTMFTalk
        {
            get { return mDTMFTalk; }
            set
            {
                if (mDTMFTalk != value)
                {
                    if (DtmfChecker.CheckDtmfText(value))
                        mDTMFTalk = value;
                    OnPropertyChanged("DTMFTalk");
                }
            }
        }

        public string Url
        {
            get { return mUrl; }
            set 
            { 
                // HasCamera and HasPhoneOrCamera are derived from the URL, so they are raised too.
                if(mUrl != value)
                {
                    mUrl = value;
                    OnPropertyChanged("Url");
                    OnPropertyChanged("HasCamera");
                    OnPropertyChanged("HasPhoneOrCamera");
                }
            }
        }

        public const string CLOUD_PORT_PROPERTY = "CloudPort";

        public string CloudPort 
        { 
            get {
                // Port 0 means no cloud port and is shown and written as an empty string.
                if (mCloudPort == 0) return ""; else return mCloudPort.ToString();
                }
            set 
            {
                // Null or blank input becomes 0. Text that int.Parse rejects, or a value outside 0
                // to 65535, lands in the catch, which leaves the port unchanged but raises the
                // event so the view reverts; for example "70000" keeps the previous port.
                try
                {
                    int port = 0;
                    if (value != null && value.Trim().Length > 0)
                        port = int.Parse(value);
                    if (port < 0 || port > 65535)
                        throw new Exception();
                    if (port != mCloudPort)
                    {
                        mCloudPort = port;
                        OnPropertyChanged(CLOUD_PORT_PROPERTY);
                    }
                }
                catch (Exception)
                {
                    OnPropertyChanged(CLOUD_PORT_PROPERTY);
                }
            }
        }

        /// <summary>
        /// A stored value of "-1" means no call ID. WriteToNbt writes "-1" for a null or empty ID,
        /// and InitFromNbt stores the text it reads here directly.
        /// </summary>
        string mCallID;

        public string CallID
        {
            get
            {
                // Hides the "-1" marker, so Clone and the view see an empty string.
                if (mCallID == "-1")
                    return string.Empty;
                else
                    return mCallID;
            }

            set
            {
                if (mCallID == value)
                    return;
                mCallID = value;
                // Also raises HasPhone and HasPhoneOrCamera, which depend on the call ID.
                OnCallIDPropertyChanged();
                
            }
        }

        public bool IsStillImage 
        {
            get { return mCodec == CODEC_STILL_IMAGE; }
        
            set 
            {
                // Setting false is ignored; a true value switches the codec and raises both
                // IsStillImage and IsJpegStream.
                if (value)
                {
                    mCodec = CODEC_STILL_IMAGE;
                    OnCodecPropertyChanged();
                }
            }
        }

        public bool IsJpegStream 
        {
            get { return mCodec == CODEX_MJPEG_STREAM; }

            set 
            {
                if (value)
                {
                    mCodec = CODEX_MJPEG_STREAM;
                    OnCodecPropertyChanged();
                }
            }
        }

        public string UserName { 
            get 
            {
                return mUserName;
            }
            set 
            {
                if (!mUserName.Equals(value))
                {
                    mUserName = value;
                    OnPropertyChanged("UserName");
                }
            }
        }
        
        public string PassWord 
        {
            get 
            {
                return mPassWord;
            }
            set 
            {
                if (!mPassWord.Equals(value))
                {
                    mPassWord = value;
                    OnPropertyChanged("PassWord");
                }
            }
        }

        public bool HasCamera
        {
            get
            {
                return Url != "";
            }
        }

        public bool HasPhone
        {
            get
            {
                return !string.IsNullOrEmpty(mCallID);
            }
        }
        
        public bool HasPhoneOrCamera
        {
            get
            {
                return HasPhone || HasCamera;
            }
        }

        private string mUserName = "";
        private string mPassWord = "";


        /// <summary>
        /// Passes fixed base arguments and a new empty room list, which Clone and SetOptionsString
        /// fill.
        /// </summary>
        public TTVideoDoorPhone(string name, short nr)
            : base(name, 12, new List<int>(), 0, 218, nr)
        {

        }
        public TTVideoDoorPhone()
            : base("", 12, new List<int>(), 0, 218, 0)
        {

        }


        public override object Clone()
        {
            // Normalizing first means the copy receives the URL with its scheme already added.
            CheckUrl(); //first check the url
            TTVideoDoorPhone temp = new TTVideoDoorPhone(string.Copy(this.Name), this.mAdres.mNr);

            // Rooms are added one by one to the copy's room list rather than assigning this list
            // object.
            foreach (int i in this.Room)
                temp.Room.Add(i);

            temp.mFncSet = this.mFncSet.Clone();


            temp.DTMFDoor = string.Copy(this.DTMFDoor);
            temp.DTMFTalk = string.Copy(this.DTMFTalk);
            temp.DTMFStop = string.Copy(this.DTMFStop);
            temp.Url = string.Copy(this.Url);
            temp.UserName = string.Copy(this.UserName);
            temp.PassWord = string.Copy(this.PassWord);

            // The CallID getter turns "-1" into an empty string, so the copy stores an empty
            // string rather than the marker.
            temp.CallID = this.CallID;
            temp.mCodec = this.mCodec;

            temp.mCloudPort = this.mCloudPort;

            temp.VideoArguments = VideoArguments;
            return temp;
        }

        internal string GetOptionsString()
        {
            // Builds "o" followed by ";room" for each room; rooms 3 and 7 give "o;3;7".
            string opt = "o";
            foreach (int i in Room)
            {
                opt += ";" + i;
            }
            return opt;
        }

        internal void SetOptionsString(string[] sets)
        {
            // Tokens must already be split; if the first token is anything other than "o", the
            // whole line is ignored.
            if (sets[0] != "o")
                return;
            // Rooms are appended to the existing list without clearing it, and a token that is not
            // an integer is skipped.
            for(int i=1; i < sets.Length; i++)
            {
                try
                {

                    Room.Add((int.Parse(sets[i])));
                }
                catch (Exception)
                {
                    
                }
   
            }
        }

        public override bool IsScreenAble()
        {
            return HasCamera;
        }


        /// <summary>
        /// Builds up to four screen blocks keyed by TTAdres(n, Fnc, Load), with n from 1 to 4, each
        /// starting with that address's screen bytes. Any exception ends the work and returns the
        /// blocks added so far. Because the Uri is parsed before block 1 is added, an unparseable
        /// URL yields an empty list.
        /// </summary>
        internal SortedList<TTAdres, List<byte>> GetExtraScreenBytes()
        {
            SortedList<TTAdres, List<byte>> ExtraScreenBytes = new SortedList<TTAdres, List<byte>>();
            CheckUrl(); //first check the url
            try
            {
                //First Screen 
                List<byte> screenBytes1 = new List<byte>();
                TTAdres adres1 = new TTAdres(1, Fnc, Load);
                screenBytes1.AddRange(adres1.GetScreenBytes());
                screenBytes1.Add(mCodec);
                Uri camUrl = new Uri(Url);
                // The port goes out as two bytes in the machine byte order that BitConverter uses.
                screenBytes1.AddRange(BitConverter.GetBytes((short)camUrl.Port));
                for (int j = 0; j < 4; j++)
                    screenBytes1.Add(0x00);
                screenBytes1.AddRange(mFncSet.GetTTAdres().GetScreenBytes());                            
                screenBytes1.Add(mFncSet.mFnc);


                // User name and password are each written as a length byte followed by ASCII
                // bytes; ASCII gives one byte per character, so the length matches the byte count.
                screenBytes1.Add((byte)UserName.Length);
                screenBytes1.AddRange(System.Text.ASCIIEncoding.ASCII.GetBytes(UserName));
                screenBytes1.Add((byte)PassWord.Length);
                screenBytes1.AddRange(System.Text.ASCIIEncoding.ASCII.GetBytes(PassWord));

                ExtraScreenBytes.Add(adres1, screenBytes1);

                //Second Screen
                TTAdres adres2 = new TTAdres(2, Fnc, Load);
                List<byte> screenBytes2 = new List<byte>();
                screenBytes2.AddRange(adres2.GetScreenBytes());

                // Block 2 is three zero bytes followed by the host name in ASCII.
                for (int j = 0; j < 3; j++)
                    screenBytes2.Add(0x00);

                string host = camUrl.Host;
                if (host.StartsWith("http://"))
                    host = host.Substring(7);
                

                screenBytes2.AddRange(System.Text.ASCIIEncoding.ASCII.GetBytes(host));
                ExtraScreenBytes.Add(adres2, screenBytes2);
                //Third Screen
                TTAdres adres3 = new TTAdres(3, Fnc, Load);
                List<byte> screenBytes3 = new List<byte>();
                screenBytes3.AddRange(adres3.GetScreenBytes());

                string file = camUrl.PathAndQuery;
                if (file.StartsWith("/"))
                    file = file.Substring(1);

                // Block 3 starts with the position of '?' in the path-and-query text after the
                // leading slash is removed, or 0xFF when there is no query; "snap.cgi?res=1" gives
                // 8.
                if (file.Contains("?"))
                    screenBytes3.Add((byte)file.IndexOf('?'));
                else
                    screenBytes3.Add(0xFF);

                screenBytes3.Add(0x00);
                screenBytes3.Add(0x00);

                byte[] path = System.Text.ASCIIEncoding.ASCII.GetBytes(file);
                // Paths under 100 bytes fit in block 3. Longer ones put their first 100 bytes here
                // and the rest in block 4 after three zero bytes, so a 130-byte path splits into
                // 100 and 30. A path of exactly 100 bytes also takes this split, leaving block 4
                // with no path bytes.
                if (path.Length < 100)
                {
                    screenBytes3.AddRange(path);
                    ExtraScreenBytes.Add(adres3, screenBytes3);
                }
                else
                {
                    byte[] tempBytes = new byte[100];
                    Array.Copy(path, tempBytes, 100);
                    screenBytes3.AddRange(tempBytes);
                    ExtraScreenBytes.Add(adres3, screenBytes3);

                    TTAdres adres4 = new TTAdres(4, Fnc, Load);
                    List<byte> screenBytes4 = new List<byte>();
                    screenBytes4.AddRange(adres4.GetScreenBytes());
                    for (int j = 0; j < 3; j++)
                        screenBytes4.Add(0x00);

                    byte[] tempBytes2 = new byte[path.Length - 100];
                    Array.Copy(path, 100, tempBytes2, 0, tempBytes2.Length);

                    screenBytes4.AddRange(tempBytes2);

                    ExtraScreenBytes.Add(adres4, screenBytes4);
                }
            }
            catch (Exception)
            {
                
            }
            return ExtraScreenBytes;
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        /// <summary>
        /// A codec change can flip both the still-image and MJPEG flags, so both are raised.
        /// </summary>
        private void OnCodecPropertyChanged()
        {
            OnPropertyChanged("IsJpegStream");
            OnPropertyChanged("IsStillImage");
        }

        private void OnCallIDPropertyChanged()
        {
            OnPropertyChanged("CallID");
            OnPropertyChanged("HasPhone");
            OnPropertyChanged("HasPhoneOrCamera");
        }


        public void CheckUrl()
        {
            if(!Url.Contains("://") && !Url.Trim().Equals(""))
                Url = "http://" + Url;
        }



        public int getCodec()
        {
            return mCodec;
        }


        #region methods

        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return new List<TTFncSet>() { this.mFncSet };
        }

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            // Labels come from the FormIPCamera resources in the entry assembly.
            System.Resources.ResourceManager Rsm = new System.Resources.ResourceManager("be.cyladex.prosoft.forms.FormIPCamera",
                System.Reflection.Assembly.GetEntryAssembly());
            CheckUrl(); //first check the url

            element.AddText(Name, 4, 1);
            element.AddBlankLine(6);

            int[] columns = new int[] { 10, 150 };

            // The video section appears only when there is a camera URL, and the phone section
            // when either a phone or a camera is present.
            if (HasCamera)
            {
                element.AddText(Rsm.GetString("grbVideoSettings.Text"), 3, 1);
                element.AddText(new string[] { Rsm.GetString("lblUrl.Text"), Url }, columns, 5);
                element.AddText(new string[] { Rsm.GetString("lblCloudAccessPort.Text"), CloudPort }, columns, 5);

                string videoMode = Rsm.GetString("rdbStillImage.Text");
                if (mCodec == CODEX_MJPEG_STREAM)
                    videoMode = Rsm.GetString("rdbServerStreaming.Text");
                element.AddText(new string[] { Rsm.GetString("lblVideoMode.Text"), videoMode }, columns, 5);
                element.AddBlankLine(6);
            }

            if (HasPhoneOrCamera)
            {
                element.AddText(Rsm.GetString("grbPhoneSettings.Text"), 3, 1);
                // The call ID line and the non-empty DTMF lines need a call ID; the function line
                // needs only a non-zero function.
                if (HasPhone)
                {
                    element.AddText(new string[] { Rsm.GetString("lblCallID.Text"), CallID }, columns, 5);
                    if (!DTMFTalk.Equals(""))
                        element.AddText(new string[] { Rsm.GetString("lblDtmfTalk.Text"), DTMFTalk }, columns, 5);
                    if (!DTMFStop.Equals(""))
                        element.AddText(new string[] { Rsm.GetString("lblDtmfStopTalk.Text"), DTMFStop }, columns, 5);
                    if (!DTMFDoor.Equals(""))
                        element.AddText(new string[] { Rsm.GetString("lblDtmfDoor.Text"), DTMFDoor }, columns, 5);
                }
                if (mFncSet.mFnc != 0)
                    element.AddText(new string[] { Rsm.GetString("lblFunction.Text"), tabel.GetDisplayString(mFncSet) }, columns, 5);
                element.AddBlankLine(6);
            }

            if (Room.Count > 0)
            {
                element.AddText(Rsm.GetString("btnRooms.Text"), 3, 1);
                string roomLine = "";
                int roomCount = 0;
                // Room names are joined with ", " and flushed every 8 names, so 10 rooms print a
                // line of 8 and a line of 2. A room whose lookup throws is skipped by the catch
                // and not counted.
                foreach (int r in Room)
                {
                    try
                    {
                        roomLine += tabel.rooms[r].Name + ", ";
                        roomCount++;
                        if (roomCount == 8)
                        {
                            element.AddText(roomLine, 5, 10);
                            roomCount = 0;
                            roomLine = "";
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
                // Only the final partial line has its trailing comma and space trimmed.
                if (roomCount > 0)
                    element.AddText(roomLine.TrimEnd(new char[] { ' ', ',' }), 5, 10);
                element.AddBlankLine(6);
            }

            element.AddBlankLine(6);
        }

        #endregion

        #region IXmlWritable Members

        public void WriteToXml(XmlTextWriter writer)
        {
            CheckUrl(); //first check the url

            writer.WriteStartElement("VIDEO_DOOR_PHONE");
            writer.WriteAttributeString("key", mAdres.mNr.ToString());
            // The raw field is written, so a "-1" marker appears as it is.
            writer.WriteAttributeString("call_id", mCallID);
            writer.WriteAttributeString("url", Url);
            
            writer.WriteAttributeString("name", Name);
            
            // function set
            TTFncSet tfs = mFncSet.CheckTTFncSetForWrite();
            // The cen, fnc and ld attributes come from the set that CheckTTFncSetForWrite returns,
            // not directly from mFncSet.
            writer.WriteAttributeString("cen", tfs.Centrale.ToString());
            writer.WriteAttributeString("fnc", tfs.mFnc.ToString());
            writer.WriteAttributeString("ld", tfs.Load.ToString());
            
            writer.WriteAttributeString("dtmf", DTMFDoor);
            writer.WriteAttributeString("dtmfTalk", DTMFTalk);
            writer.WriteAttributeString("dtmfStop", DTMFStop);
            
            writer.WriteAttributeString("username", UserName);
            writer.WriteAttributeString("password", PassWord);
            
            //video codec
            writer.WriteAttributeString("videocodec", mCodec.ToString());
            //cloud port
            writer.WriteAttributeString("cloudport", CloudPort);

            writer.WriteEndElement();
        }

        public void ReadFromXml(XmlNode xmlNode)
        {
        }

        #endregion

        #region INbtWritable Members

        public void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {
            CheckUrl();

            // The field order must stay in step with the indices that InitFromNbt reads: number,
            // name, URL, call ID, door, talk, user, password, codec, stop, cloud port, video
            // arguments. A null or empty call ID is written as "-1".
            stwr.WriteData("v", mAdres.mNr, Name, Url, string.IsNullOrEmpty(mCallID) ? "-1" : mCallID, DTMFDoor, DTMFTalk, UserName, PassWord, mCodec, DTMFStop,
                CloudPort, VideoArguments);
            // The room options line and then the function set line tagged 'f' follow the record.
            stwr.WriteLine(GetOptionsString());            
            TTFncSet tfs = mFncSet.CheckTTFncSetForWrite();
            stwr.WriteLine(tfs.GetNbtString('f'));
        }

        public void InitFromNbt(string line, int version)
        {
            // Fields are read by position after splitting on ';'; shorter lines leave the later
            // fields at their defaults.
            string[] inits = line.Split(';');
            mAdres.mNr = short.Parse(inits[1]);
            // Name, DTMF and cloud port go through their setters, so an empty name, rejected DTMF
            // text or an invalid port keeps the previous value.
            Name = inits[2];
            Url = inits[3].Trim();
            // The call ID is stored raw, without events, and may be the "-1" marker.
            mCallID = inits[4];

            if (inits.Length > 5) DTMFDoor = inits[5].Trim();

            // Indices 6 to 9 are read together: talk DTMF, user name, password and codec.
            if (inits.Length > 6)
            {
                DTMFTalk = inits[6].Trim();
                UserName = inits[7].Trim();
                PassWord = inits[8].Trim();
                mCodec = byte.Parse(inits[9]);
            }
            if (inits.Length > 10) DTMFStop = inits[10].Trim();
            if (inits.Length > 11) CloudPort = inits[11].Trim();
            if (inits.Length > 12) VideoArguments = inits[12].Trim();
            CheckUrl();
        }

        public void ProcesLineFromNbt(DoipTable table, string line, int version, bool fixAudioZoneLoad = false)
        {
        }

        #endregion
    }
}
