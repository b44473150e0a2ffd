/*
 * Holds one device type's serial settings together with its send codes and receive codes, and
 * turns them into description lines, clones, equality checks and written code data. The carrier
 * type chosen by a constructor decides how the protocol string behaves: IR carriers report a fixed
 * "36" or "455", while RS232 and IP keep whatever protocol was stored, and that string in turn
 * drives the hex, ASCII and dedicated-driver checks. AddIRCode and AddRS232Code fill mSerialCodes
 * and mRcvCodes part by part, and WriteCodes emits all send codes before all receive codes.
 * Subclasses supply the function type, cloning through AddPropertiesToClone, setup writing and
 * extra description lines, while HvacActionCreator packs HVAC settings into one integer action
 * value.
 */
using be.cyladex.irtable.irtable.serialtype;
using System.ComponentModel;
using be.cyladex.irtable.irtable;
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml.Serialization;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;
using System.Runtime.CompilerServices;

namespace be.cyladex.irtable.irtable.serialtype
{
	/// <summary>
	/// Cool uses base 590 and heat base 510, each plus speed*10 + tempIndex and another 40 with
	/// swing; fan gives 502 + speed, dehumidify 501 and any other mode 500. Example: COOL with
	/// tempIndex 3, speed 2 and swing on gives 590 + 23 + 40 = 653.
	/// </summary>
	internal class HvacActionCreator
	{
		public static int CreateHvacAction (Sensors mode, int tempIndex, int speed, bool swing) {
			if (mode == Sensors.COOL) {
				return CreateHeatCoolAction (590, tempIndex, speed, swing);
			}
			if (mode == Sensors.HEAT) {
				return CreateHeatCoolAction (510, tempIndex, speed, swing);
			} else {
				if (mode == Sensors.FAN) {
					return 500+2+speed;
				}else{
					if (mode == Sensors.DEHUMIDIFY) {
						return 500+1;
					}else{
						return 500;
					}
				}
			}
		}

		/// <summary>
		/// No range checks are made: results stay distinct only while tempIndex is 0 to 9 and
		/// speed*10 + tempIndex stays below 40; speed 1 with tempIndex 12 gives the same 22 as
		/// speed 2 with tempIndex 2.
		/// </summary>
		private static int CreateHeatCoolAction(int baseAction, int tempIndex, int speed, bool swing) {
			int code = speed * 10 + tempIndex;
			if (swing)
				code += 40;
			return baseAction + code;
		}
	}

	public abstract class SerialType : INotifyPropertyChanged, ICloneable
	{
		//various datafile definitions
		public const int PROT_UNI_1 = 4;	//die 4 van VersieVandeTaalFile
		public const string SEPARATOR = ";";

		/// <summary>
		/// Values stored in mBaudRate; the second constructor also compares its serial argument
		/// with BAUD_19200, which is 5.
		/// </summary>
		public const int BAUD_9600 = 4;
		public const int BAUD_19200 = 5;
		public const int BAUD_38400 = 6;
		public const int BAUD_57600 = 7;
		public const int BAUD_115200 = 8;

		public String mName;
		public List<SerialCode> mSerialCodes = new List<SerialCode>();
		public List<SerialReceiveCode> mRcvCodes = new List<SerialReceiveCode>();

		public int mVolgNr;
		/// <summary>
		/// Read and written only through CarrierType, whose protected setter leaves the choice to
		/// the constructors and subclasses.
		/// </summary>
		private CarrierType mCarrierType;
		/// <summary>
		/// Written only while the carrier is RS232 or IP; for the IR carriers the mProtocolAsString
		/// getter ignores it.
		/// </summary>
		private String mProtocol;
		public byte mDataFileEncoding;
		public byte mBaudRate;
		public DedicatedDriver mDriver;
		public byte mOption;
		public byte mResendCycles;
		public byte mQuerryCount;
		/// <summary>
		/// Single start and stop bytes handed to every receive code on write;
		/// GetStartOfCodeAsString turns the start byte into text.
		/// </summary>
		public byte mRecByteStart = 0;
		public byte mRecByteStop = 0;
		public byte mRecMessageCount;
		public bool mCyladex;
		public int mMaxRcvCodes = 6;
		public int mMaxQueryCodes = 5;
		/// <summary>
		/// Exposed read-only through GetMaxRcvCodesIP and GetMaxQueryCodesIP.
		/// </summary>
		private int mMaxRcvCodesIP = 32;
		private int mMaxQueryCodesIP = 32;

		/// <summary>
		/// Free text lines that GetDescriptionLines appends after a blank line and that Equals
		/// compares line by line.
		/// </summary>
		public List<String> mComments = new List<String>();

		/// <summary>
		/// Starting port, changed only through the IPPortNr setter, which accepts values from 1 to
		/// 65535.
		/// </summary>
		private int mIPPortNr = 5017;

		public abstract SerialFunctionType SerialFunctionType { get; }

		public abstract object Clone();

		public abstract List<CodeCollection> GetCodeCollectionList();

		public event Serial_Code_Written_Handler Code_Written;

		public CarrierType CarrierType {
			get {
				return mCarrierType;
			}
			protected set {
				mCarrierType = value;
			}
		}

		protected abstract IEnumerable<String> GetTypeSpecificDescriptionLines();

		/// <summary>
		/// True for RS232 and IP; it gates the mProtocolAsString setter, so only these two carriers
		/// can store a protocol string.
		/// </summary>
		public bool UsesHumanEditableCodes {
			get {
				return this.CarrierType == CarrierType.RS232 || this.CarrierType == CarrierType.IP;
			}
		}

		public abstract void WriteSetup (StreamWriter w, String brandName, String typeName);

		/// <summary>
		/// Both TDS14042 IR carriers map to one output type, and plain IR or any unlisted carrier
		/// falls to IR.
		/// </summary>
		public SerialOutputType SerialOutputType {
			get {
				switch (this.CarrierType) {
				case CarrierType.IR_36_TDS14042:
				case CarrierType.IR_455_TDS14042:
					return SerialOutputType.IR_TDS14042;
				case CarrierType.RS232:
					return SerialOutputType.RS232;
				case CarrierType.IP:
					return SerialOutputType.IP;
				case CarrierType.IR:
				default:
					return SerialOutputType.IR;
				}
			}
		}

		/// <summary>
		/// Example: with IR_455_TDS14042 the getter returns "455" whatever was assigned, and
		/// assigning "HEX" is silently dropped; with RS232 the same assignment is stored and
		/// returned. Because the setter checks the carrier, CarrierType has to be set before this
		/// property.
		/// </summary>
		public String mProtocolAsString {
			get {
				switch (this.CarrierType) {
				case CarrierType.IR:
					return "36";
				case CarrierType.IR_36_TDS14042:
					return "36";
				case CarrierType.IR_455_TDS14042:
					return "455";
				case CarrierType.RS232:
				case CarrierType.IP:
					return mProtocol;
				default:
					return mProtocol;
				}
			}
			set {
				if (UsesHumanEditableCodes)
					mProtocol = value;
			}
		}

		/// <summary>
		/// Both checks read the effective string, so the IR carriers, whose protocol reads "36" or
		/// "455", are never hex or ASCII.
		/// </summary>
		public bool IsHexProtocol
		{
			get
			{
				if (mProtocolAsString == "HEX" || mProtocolAsString == "IPHEX")
					return true;
				else
					return false;
			}
		}

		public bool IsAsciiProtocol
		{
			get
			{
				if (mProtocolAsString == "ASCII" || mProtocolAsString == "IPASCII")
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// Gives the port as text. The setter keeps the old port when the text is not a number or
		/// lies outside 1 to 65535, yet still raises PropertyChanged; only a value equal to the
		/// current port returns before notifying. Example: with the port at 5017, "70000" leaves
		/// 5017 and notifies, while "5017" returns silently.
		/// </summary>
		public String IPPortNr {
			get {
				return mIPPortNr.ToString () ?? "";
			}
			set {
				try {
					// Int32.Parse throws on null or non-numeric text, and the catch below absorbs
					// it.
					int i = Int32.Parse (value);
					if (i == mIPPortNr)
						return;
					else if (i > 0 && i <= 65535)
						mIPPortNr = i;
				}  catch(Exception) {
				}
				NotifyPropertyChanged (IPPORTNR_PROPERTY);
			}
		} 

		/// <summary>
		/// True only when "DEDICATED" is the stored protocol, which the setter allows only for
		/// RS232 or IP carriers; the four driver checks below compare mDriver only in that case.
		/// </summary>
		public bool IsDedicated
		{
			get
			{
				return "DEDICATED".Equals(this.mProtocolAsString);
			}
		}

		public bool IsNuvoPX
		{
			get
			{
				if (IsDedicated)
					return mDriver == DedicatedDriver.NUVO_PX;
				return false;
			}
		}

		public bool IsDenonHeos
		{
			get
			{
				if (IsDedicated)
					return mDriver == DedicatedDriver.DENON_HEOS;
				return false;
			}
		}

		public bool IsSonos
		{
			get
			{
				if (IsDedicated)
					return mDriver == DedicatedDriver.SONOS;
				return false;
			}
		}

		public bool IsBose
		{
			get
			{
				if (IsDedicated)
					return mDriver == DedicatedDriver.BOSE;
				return false;
			}
		}

		public int GetMaxRcvCodesIP() {
			return mMaxRcvCodesIP;
		}

		public int GetMaxQueryCodesIP() {
			return mMaxQueryCodesIP;
		}

		/// <summary>
		/// Fixes the carrier first, then assigns a matching protocol: for RS232 and IP the "ASCII"
		/// or "IPASCII" value is stored, while the IR assignments are dropped by the setter and
		/// supplied by the getter instead. Plain IR assigns nothing.
		/// </summary>
		public SerialType (String name, CarrierType type)
		{
			this.mName = name;
			this.CarrierType = type;
			switch (type) {
			case CarrierType.IR_36_TDS14042:
				mProtocolAsString = "36";
				break;
			case CarrierType.IR_455_TDS14042:
				mProtocolAsString = "455";
				break;
			case CarrierType.RS232:
				mProtocolAsString = "ASCII";
				break;
			case CarrierType.IP:
				mProtocolAsString = "IPASCII";
				break;
			}
			// Defaults: data file version PROT_UNI_1, BAUD_19200, one resend cycle, no queries and
			// no receive messages.
			this.mDataFileEncoding = PROT_UNI_1;
			this.mBaudRate = BAUD_19200;
			this.mResendCycles = 1;
			this.mQuerryCount = 0;
			this.mRecMessageCount = 0;
			this.mCyladex = false;
			this.mRecByteStart = 0;
			this.mRecByteStop = 0;
		}

		/// <summary>
		/// Protocol "36" is plain IR only when the communication code (serial) is 5, the marker
		/// GetSetupStringCommunication writes for IR, otherwise TDS14042; an unknown protocol
		/// leaves CarrierType at its default.
		/// </summary>
		public SerialType (String name, String ProtocolAsString, byte serial, byte baud
			, byte resend, byte querry, byte recmess, bool cyladex
			, byte recstart, byte recstop)
		{
			this.mName = name;
			// The carrier is set first, so the mProtocolAsString assignment after the switch is
			// kept only when this switch made the carrier RS232 or IP.
			switch (ProtocolAsString) {
			case "36": 
				if (serial == BAUD_19200)
					this.CarrierType = CarrierType.IR;
				else
					this.CarrierType = CarrierType.IR_36_TDS14042;
				break;
			case "455": 
				this.CarrierType = CarrierType.IR_455_TDS14042;
				break;
			case "ASCII":
			case "HEX":
				this.CarrierType = CarrierType.RS232;
				break;
			case "IPASCII":
			case "IPHEX":
			case "DEDICATED":
				this.CarrierType = CarrierType.IP;
				break;
			}
			this.mProtocolAsString = ProtocolAsString;
			this.mBaudRate = baud;
			this.mResendCycles = resend;
			this.mQuerryCount = querry;
			this.mRecMessageCount = recmess;
			this.mCyladex = cyladex;
			this.mRecByteStart = recstart;
			this.mRecByteStop = recstop;
		}

		/// <summary>
		/// Builds an IP type. CarrierType must become IP before the protocol assignment, or the
		/// setter drops the protocol. Only the first byte of each start and stop array is used, and
		/// an empty array throws IndexOutOfRangeException. Fields not set here, such as mBaudRate
		/// and mResendCycles, stay 0.
		/// </summary>
		public SerialType (String modelname, String protocolasstring, String portNr, byte driver, byte option, byte querycnt, byte rcvcodecnt, bool cyladex
			, byte[] strRecstart, byte[] strRecstop)
		{
			// A port string that is invalid or out of range leaves the 5017 default.
			this.IPPortNr = portNr;
			this.mDriver = (DedicatedDriver) driver;
			this.mOption = option;
			this.CarrierType = CarrierType.IP;

			this.mName = modelname;
			this.mProtocolAsString = protocolasstring;
			this.mQuerryCount = querycnt;
			this.mRecMessageCount = rcvcodecnt;
			this.mCyladex = cyladex;
			this.mRecByteStart = strRecstart[0];
			this.mRecByteStop = strRecstop[0];
		}

		public override String ToString ()
		{
			return mName;
		}

		/// <summary>
		/// Same mapping as the SerialOutputType property.
		/// </summary>
		public SerialOutputType GetPhysicalProtocolString(){
			switch (this.CarrierType) {
			case CarrierType.IR_36_TDS14042:
			case CarrierType.IR_455_TDS14042:
				return SerialOutputType.IR_TDS14042;
			case CarrierType.RS232:
				return SerialOutputType.RS232;
			case CarrierType.IP:
				return SerialOutputType.IP;
			default:
				return SerialOutputType.IR;
			}
		}

		/// <summary>
		/// Finds the code by name and one-based zone number or creates it, then appends an IR part;
		/// znNr must parse as an int.
		/// </summary>
		internal virtual SerialCode AddIRCode(SerialOutputType outputType, string name, string dispname, string device, string direction, string znNr, byte[] bytes, string volgnr) {
			SerialCode c = GetExistingOrNewSerialCode(name, dispname, device, znNr, false);

			c.AddIRCodePart(outputType, direction, volgnr, bytes, false);
			return c;
		}

		/// <summary>
		/// SND and WAIT parts extend a send code in mSerialCodes. Any other direction is a receive
		/// part: a part named STRING opens a new SerialReceiveCode, and other names go onto the
		/// most recent one, so receive parts must arrive after their STRING part.
		/// </summary>
		internal virtual void AddRS232Code(String name, String dispname, String DeviceType, String direction, String volgNr, String znNr, String dataencoding
			, String p1, String p2, String p3, String p4, String p5, String lengte, byte[] Codebytes) {
			if (direction.Equals ("SND") || direction.Equals ("WAIT")) {
				SerialCode c = GetExistingOrNewSerialCode (name, dispname, DeviceType, znNr, false);
				c.AddRS232CodePart (direction, volgNr
					, dataencoding, p1, p2, p3, p4, p5, Codebytes, false);
			} else if (name == "STRING") {
				SerialReceiveCode c = new SerialReceiveCode (name, dispname, DeviceType, volgNr, znNr
								, dataencoding, p1, p2, p3, p4, p5, lengte, Codebytes);
				this.mRcvCodes.Add (c);
			} else {
				// With no receive code yet, indexing Count - 1 throws and the catch drops the
				// part; a last receive code with no parts gets nothing either.
				try {
					if (this.mRcvCodes [mRcvCodes.Count - 1].GetRcvCodePartCount () != 0) {
						this.mRcvCodes [mRcvCodes.Count - 1].AddRS232ReceiveCodePart (name, dispname, DeviceType, volgNr, znNr
							, dataencoding, p1, p2, p3, p4, p5, lengte, Codebytes);
					}
				}
				catch ( Exception ) {
				}
			}
		}

		/// <summary>
		/// GetSerialCode never matches the name STRING, so every STRING send code gets its own new
		/// entry instead of being merged with an earlier one.
		/// </summary>
		private SerialCode GetExistingOrNewSerialCode (String name, String dispname, String device, String znNr, bool zeroBased){
			SerialCode c = this.GetSerialCode (name, Int32.Parse(znNr), zeroBased);
			if (c == null) {
				c = new SerialCode(name, dispname, device, znNr);
				this.mSerialCodes.Add (c);
			}
			return c;
		}

		/// <summary>
		/// Looks up the name "CODE " plus the action's integer value in zone 1; an action with
		/// value 12 looks for "CODE 12".
		/// </summary>
		public SerialCode GetOtherCodeForAction(Actions prosoftaction){
			return GetSerialCode ("CODE " + ((int)prosoftaction), 1, false);
		}

		/// <summary>
		/// With zeroBased true the number is shifted by one, so zone 0 matches a stored
		/// mZoneSourceNr of 1. Returns the first code whose name and number match; codes named
		/// STRING are skipped and never returned.
		/// </summary>
		public SerialCode GetSerialCode(String codename, int znSrcNr, bool zeroBased = false){
			if (zeroBased)
				znSrcNr++;
			foreach (SerialCode i in mSerialCodes) {
				if (i.mName.Equals (codename)) {
					if (codename == "STRING") {
						// dit betekend dat we een RS232 of IP protocol hebben
					} else {
						if (i.mZoneSourceNr == znSrcNr) {
							return i;
						}
					}
				}
			}
			return null;
		}

		public void DeleteCode(SerialCode ac){
			mSerialCodes.Remove (ac);
		}

		public void DeleteCode(SerialCode ac, int volgnr){
			ac.DeleteCodePart (volgnr);
		}

		/// <summary>
		/// Builds the lines in a fixed order: medium (RS232, IP, otherwise IR), the optional
		/// library kind, the optional code count, the subclass lines, and then a blank line
		/// followed by the comments. The texts come from the IRSoftRes resources, and code_count is
		/// a format string that receives GetCodeCount().
		/// </summary>
		public List<String> GetDescriptionLines(bool includeLibraryType, bool includeCodeCount, bool includeComments)
		{
			ResourceManager mResMgr = new ResourceManager("be.cyladex.resources.Resources.IRSoftRes", typeof(ProsoftNames)
				.Assembly);
			List<String> returnlist = new List<String> ();
			if (this.CarrierType == CarrierType.RS232)
				returnlist.Add (mResMgr.GetString ("MediumRS232"));
			else if (this.CarrierType == CarrierType.IP)
				returnlist.Add (mResMgr.GetString ("MediumIP"));
			else
				returnlist.Add (mResMgr.GetString ("MediumIR"));

			if (includeLibraryType) {
				if (this.mCyladex)
					returnlist.Add (mResMgr.GetString ("CyladexLibrary"));
				else
					returnlist.Add (mResMgr.GetString ("CustomLibrary"));
			}

			if (includeCodeCount)
				returnlist.Add (String.Format ((mResMgr.GetString ("code_count")), GetCodeCount ()));

			returnlist.AddRange (GetTypeSpecificDescriptionLines ());

			if (includeComments) {
				returnlist.Add ("");
				foreach (String i in mComments)
					returnlist.Add (i);
			}

	       return returnlist;
		}

		/// <summary>
		/// The base returns an empty list; WriteCodes removes whatever an override returns from
		/// mSerialCodes for good, not only from the output.
		/// </summary>
		protected virtual List<SerialCode> GetCodesToDelete() {
			return new List<SerialCode> ();
		}

		public virtual int WriteCodes(StreamWriter w, bool GiveFeedback, int counter){
			foreach (SerialCode i in this.GetCodesToDelete ())
				mSerialCodes.Remove (i);

			// Send codes are written before receive codes, and every receive code gets the same
			// start and stop bytes.
			foreach (SerialCode i in mSerialCodes)
				i.WriteCode (w, mProtocolAsString, this.SerialOutputType);

			foreach (SerialReceiveCode i in mRcvCodes)
				i.WriteRcvCode (w, mProtocolAsString, mRecByteStart, mRecByteStop);
			return counter;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public void ClearCodes(){
			mSerialCodes.Clear ();
		}

		public int GetCodeCount(){
			return mSerialCodes.Count;
		}

		/// <summary>
		/// With receive codes present, a VolgNr outside 0 to Count-1 throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public SerialReceiveCode GetSerialRcvCode(int VolgNr){
			if (mRcvCodes.Count == 0)
				return null;
			// Indexes by the VolgNr argument.
			return mRcvCodes [VolgNr];
		}

		/// <summary>
		/// Adds the code with an empty display name and without checking for an existing code of
		/// the same name and zone.
		/// </summary>
		public SerialCode AddSerialCode(string name, string device, string znNr){
			SerialCode ac = new SerialCode (name, "", device, znNr);
			mSerialCodes.Add (ac);
			return ac;
		}

		/// <summary>
		/// zoneSrcNr is zero-based, so 0 matches stored number 1. Only the first code matching
		/// name, number and device type is asked for the part, so if that code lacks the part the
		/// result is null even when a later code has it.
		/// </summary>
		protected SerialCodePart GetSerialCodePart(string codeName, int zoneSrcNr, int partNr, string devType){
			for (int i = 0; i < mSerialCodes.Count; i++) {
				if (mSerialCodes[i].mZoneSourceNr == zoneSrcNr + 1
					&& mSerialCodes[i].mName == codeName
					&& mSerialCodes[i].mDevType == devType) {
					return mSerialCodes [i].GetCodeForNr (partNr);
				}
			}
			return null;
		}

		public int GetSerialRcvCodesCount(){
			return mRcvCodes.Count;
		}

		public int GetQueryCount(){
			return mQuerryCount;
		}

		/// <summary>
		/// Unlike the overload above, the zone is ignored and the search keeps going until some
		/// code with that name has part VolgNr.
		/// </summary>
		public SerialCodePart GetSerialCodePart(string code, int VolgNr){
			for (int i = 0; i < mSerialCodes.Count; i++) {
				if (mSerialCodes [i].mName == code) {
					if (mSerialCodes [i].GetCodeForNr (VolgNr) != null) {
						return mSerialCodes [i].GetCodeForNr (VolgNr);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The collections are replaced by new lists holding cloned codes, so the clone and this
		/// object share no list. CarrierType is copied before mProtocolAsString because the
		/// protocol setter stores values only for RS232 and IP carriers.
		/// </summary>
		protected virtual void AddPropertiesToClone(SerialType serialType) {
			serialType.mComments = new List<String> (this.mComments);
			serialType.mSerialCodes.Clear ();
			serialType.mRcvCodes.Clear ();
			serialType.mBaudRate = this.mBaudRate;
			foreach(SerialCode i in mSerialCodes)
				serialType.mSerialCodes.Add (i.Clone ());
			foreach(SerialReceiveCode i in mRcvCodes)
				serialType.mRcvCodes.Add (i.Clone ());
			serialType.mName = this.mName;
			serialType.mDataFileEncoding = this.mDataFileEncoding;
			serialType.mQuerryCount = this.mQuerryCount;
			serialType.mRecMessageCount = this.mRecMessageCount;
			serialType.mResendCycles = this.mResendCycles;
			serialType.mCyladex = this.mCyladex;
			serialType.CarrierType = this.CarrierType;
			serialType.mProtocolAsString = this.mProtocolAsString;
			serialType.mRecByteStart = this.mRecByteStart;
			serialType.mRecByteStop = this.mRecByteStop;
			// Goes through the string setter, which may raise PropertyChanged on the clone.
			serialType.IPPortNr = this.IPPortNr;
		}

		/// <summary>
		/// Cheap count and field checks come first, then comments and receive codes in index order.
		/// Send codes are matched by name and zone number through GetSerialCode, so their order in
		/// the list does not matter. Any exception thrown while comparing makes the result false.
		/// </summary>
		public override bool Equals (System.Object obj) {
			try{
				int i = 0;
				if (!(obj is SerialType))
					return false;
				SerialType b = obj as SerialType;
				if( b.GetSerialRcvCodesCount() != this.GetSerialRcvCodesCount())
					return false;
				if( b.GetQueryCount() != this.GetQueryCount())
					return false;
				if (b.mSerialCodes.Count != this.mSerialCodes.Count)
					return false;
				if (b.mComments.Count != this.mComments.Count)
					return false;
				if (b.mProtocolAsString != this.mProtocolAsString)
					return false;
				if( b.mDataFileEncoding != this.mDataFileEncoding
					|| b.mBaudRate != this.mBaudRate
					|| b.mResendCycles != this.mResendCycles
					|| b.mQuerryCount != this.mQuerryCount
					|| b.mRecMessageCount != this.mRecMessageCount
					|| b.mCyladex != this.mCyladex
					|| b.mRecByteStart != this.mRecByteStart
					|| b.mRecByteStop != this.mRecByteStop
					|| b.IPPortNr != this.IPPortNr )
					return false;	
				for(i = 0; i < this.mComments.Count; i++)
					if (!b.mComments [i].Equals (this.mComments [i]))
						return false;
				i = 0;
				foreach (SerialReceiveCode j in b.mRcvCodes) {
					if (!j.Equals (mRcvCodes [i]))
						return false;
					i++;
				}
 
				SerialCode this_ac = null;
				SerialCode b_ac = null;
				for(i = 0 ; i < this.mSerialCodes.Count ; i++) {
					this_ac = this.mSerialCodes [i];
					b_ac = b.GetSerialCode (this_ac.mName, this_ac.mZoneSourceNr, false);
					if (!this_ac.Equals (b_ac)) {
						return false;
					}
				}
				return true;
			}
			catch( Exception ){
				return false;
			}
		}

		/// <summary>
		/// Returns a one-character string; ASCII decoding turns a start byte above 127 into '?'.
		/// </summary>
		public String GetStartOfCodeAsString()
		{
			return Encoding.ASCII.GetString(new byte[] {this.mRecByteStart});
		}

		/// <summary>
		/// The base stores the name and returns false; overrides can return a different flag.
		/// </summary>
		public virtual bool SetDisplayNameForCode(SerialCode code, String displayName) {
			code.SetDisplayName (displayName);
			return false;
		}

		/// <summary>
		/// The base has no default name and returns an empty string.
		/// </summary>
		public virtual String GetDefaultDisplayNameForCode(SerialCode code) {
			return "";
		}

		/// <summary>
		/// Numeric form of the same port that IPPortNr gives as text.
		/// </summary>
		public int IpPort { 
			get {
				return mIPPortNr;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Does nothing when no handler is attached.
		/// </summary>
		private void NotifyPropertyChanged(string propertyname)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
		}

		/// <summary>
		/// In the base, only RS232 and IP carriers report support for feedback codes.
		/// </summary>
		public virtual bool SupportsFeedBackCodes() {
			switch (this.CarrierType) {
			case CarrierType.RS232:
			case CarrierType.IP:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Only the AV function type supports coupled codes.
		/// </summary>
		public bool SupportsCoupledCodes() {
			switch (SerialFunctionType) {
			case SerialFunctionType.AV: 
				return true; 
			case SerialFunctionType.HVAC:
				return false;
			default:
				return false;
			}
		}

		/// <summary>
		/// Property name sent with PropertyChanged by the IPPortNr setter.
		/// </summary>
		public static string IPPORTNR_PROPERTY = "IPPortNr";
	}
}
