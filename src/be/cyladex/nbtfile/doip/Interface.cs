using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using be.cyladex.nbtbase.exceptions;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtfile.doip
{
	/// <summary>
	/// This class models the interface object in the file
	/// </summary>
	public abstract class Interface : NbtObject
	{
		///<summary>number representing the input interfaces</summary>
		public static int INPUT = 1;
		///<summary>number represnting the i/o interfaces</summary>
		public static int IO = 2;
		///<summary>number represnting the output interfaces</summary>
		public static int OUTPUT = 3;

		private BusAdres mAddress = new BusAdres(1, 1, 0);
		private int mKind;


		private int _audZoneStart=-1;
		private int _audSourceStart=-1;
		private int _otherDeviceStart=-1;
		private int _inpStart=-1;
		private int _sensStart=-1;
		public int mInpCount = 0;
		public int mAudZoneCount = 0;
		public int mAudSourceCount = 0;
		public int mSensCount = 0;
		public int mOtherCount = 0;

		public int mRelStart = -1;
		public int mMotStart = -1;
		public int mDimStart = -1;
		public int mFanStart = -1;
		public int mRgbStart = -1;
		public int mTcStart = -1;

		public int mRelCount = -1;
		public int mMotCount = -1;
		public int mDimCount = -1;
		public int mFanCount = -1;
		public int mRgbCount = -1;
		public int mTcCount = -1;

		public SortedList<int, int> mAudZones = new SortedList<int, int>();
		public SortedList<int, int> mAudSources = new SortedList<int, int>();
		private SortedList<int, int> _sensors = new SortedList<int, int>();
		public SortedList<int, int> mOtherDevs = new SortedList<int, int>();
		public SortedList<int, TTButton> mButtons = new SortedList<int, TTButton>();
		public SortedList<int, TTMotor> mMotors = new SortedList<int, TTMotor>();
		public SortedList<int, TTRelay> mRelays = new SortedList<int, TTRelay>();
		public SortedList<int, TTDimmer> mDimmers = new SortedList<int, TTDimmer>();
		public SortedList<int, TTMultiSpeedFanBase> mFans = new SortedList<int, TTMultiSpeedFanBase>();

		private int _option;

		/// <summary>
		/// Constructor with preset kind of interface
		/// </summary>
		/// <param name="kind">type of interface</param>
		protected Interface(int kind) : this("", kind)
		{
		}

		/// <summary>
		/// Constructor with a name and a kind of interface
		/// </summary>
		/// <param name="name">name of the interface</param>
		/// <param name="kind">type of interface</param>
		public Interface(string name, int kind)
		{
			Name = name;
			mKind = kind;
		}

		/// <summary>
		/// the location on the bus
		/// </summary>
		public virtual BusAdres Address
		{
			get => mAddress;
			set => mAddress = value;
		}

		/// <summary>
		/// <see cref="Interfaces"/>
		/// </summary>
		public Interfaces Kind
		{
			get => (Interfaces) mKind;
			protected set => mKind = (int) value;
		}

		///<summary>
		///The first zone number that this device has
		///</summary>
		public int AudZoneStart
		{
			// Returns -1 whenever mAudZones is empty, even if a start value was stored, so the
			// start only counts while the module really owns zones.
			get => mAudZones.Count == 0 ? -1 : _audZoneStart;
			set => _audZoneStart = value;
		}

		///<summary>
		///The first audiosource that this device has
		///</summary>
		public int AudSourceStart
		{
			get => _audSourceStart;
			set => _audSourceStart = value;
		}

		///<summary>
		///The first other device that this device has
		///</summary>
		public int OtherDeviceStart
		{
			get => _otherDeviceStart;
			set => _otherDeviceStart = value;
		}

		public int Option
		{
			get => _option;
			set => _option = value;
		}

		///<summary>
		///The first input that this device has
		///</summary>
		public int InpStart
		{
			get => _inpStart;
			set => _inpStart = value;
		}

		///<summary>
		///The first sensorzone that this device has
		///</summary>
		public int SensStart
		{
			get => _sensStart;
			set => _sensStart = value;
		}

		public virtual int TotalInputCount => mInpCount;

		public virtual int TotalAudioZoneCount => mAudZoneCount;

		public virtual int TotalSensorZoneCount => mSensCount;

		public int DimCount
		{
			get => mDimCount;
			set
			{
				// For kind 239 the dim count can be set once through this setter; after that it
				// stays fixed, and only initDimCount or forceSetDimCount can change it.
				if (GetKind() == (int)Interfaces.TDS13621 && mDimCount != -1) return; //mDimCount must not by override except init
				mDimCount = value;
			}
		}

		public void initDimCount(int value)
		{
			mDimCount = value;
		}
		public void forceSetDimCount(int value)
		{
			// The name is only rewritten when it ends in a bracketed part, and that part is
			// replaced by the range built from the new count.
			int brPos = Name.IndexOf("(");
			if (brPos != -1 && Name.Substring(brPos).EndsWith(")"))
			{
				// Last channel of the new range, for example start 5 with count 4 gives 4 + (5 -
				// 1) = 8, so the name becomes "Name (5 - 8)".
				int lastChannel = value + (mDimStart - 1); ;
				Name = Name.Substring(0, brPos).Trim() + " (" +mDimStart + " - "+ lastChannel + ")" ;
			}
			// The new count is stored after the name is built from it.
			mDimCount = value;
		}

		///<summary>
		/// a list or dictionary with zone numbers
		///</summary>
		public SortedList<int, int> Sensors
		{
			get => _sensors;
			set => _sensors = value;
		}

		///<summary>
		///creates an object of a specialized subclass
		///where the address is the only thing we know
		///</summary>
		public abstract BusAdres CreateAddress(CentralUnit centrale, DoipTable table);

		/// <summary>
		/// Get the kind of interface
		/// </summary>
		/// <returns>kind of interface</returns>
		public int GetKind()
		{
			return mKind;
		}

		/// <summary>get type of interface</summary>
		/// <param name="type">interface kind</param>
		/// <returns>I/O type or 0 for unknown</returns>
		public static int GetIOType(int type)
		{
			// Sorts a module kind into INPUT or OUTPUT; any kind not listed, including IO, gives
			// 0.
			switch (type)
			{
				case 1:
				case 2:
				case 4:
				case 5:
				case 6:
				case 8:
				case 9:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
				case 19:
				case 20:
				case 21:
				case 22:
				case 23:
				case 24:
				case 25:
				case 26:
				case 27:
				case 28:
				case 29:
				case 30:
				case 31:
				case 32:
				case 33:
				case 34:
				case 35:
				case 36:
				case 37:
				case 38:
				case 39:
				case 40:
				case 41:
				case 42:
				case 43:
				case 44:
				case 45:
				case 46:
				case 47:
				case 48:
				case 49:
				case 50:
				case 51:
				case 52:
				case 53:
				case 54:
				case 55:
				case 56:
				case 57:
				case 58:
				case 59:
				case 60:
				case 61:
				case 62:
				case 63:
				case 64:
				case 81:
				case 82:
				case 207:
				case 220:
				case 221:
				case 240:
				case 241:
				case 244:
				case 245:
				case 246:
				case 247:
				case 256:
				case 258:
				case 260:
				case 261:
				case 264:
					return INPUT;
				case 101:
				case 102:
				case 103:
				case 104:
				case 105:
				case 106:
				case 111:
				case 112:
				case 113:
				case 114:
				case 131:
				case 140:
				case 151:
				case 152:
				case 153:
				case 154:
				case 155:
				case 156:
				case 157:
				case 158:
				case 159:
				case 201:
				case 202:
				case 203:
				case 204:
				case 205:
				case 206:
				case 239:
				case 242:
				case 243:
				case 248:
				case 249:
				case 250:
				case 251:
				case 252:
				case 253:
				case 259:
					return OUTPUT;
			}

			return 0;
		}

		/// <summary>
		/// Add an Output to the interface.
		/// </summary>
		public virtual void AddOutput(int index, NBTTABLE.Output outp)
		{
		}

		/// <summary>
		/// Add an Input to the interface
		/// </summary>
		/// <param name="index">the index in the table (internal use)</param>
		/// <param name="sw">The input</param>
		public virtual void AddInput(int index, TTButton sw)
		{
		}

		/// <summary>Prepare the removal of an interface</summary>
		/// <remarks>Removes the down-references to this object</remarks>
		public virtual void PrepareForDelete(DoipTable table)
		{
			// Drops the numbers this module owns from the shared table lists so the table keeps no
			// entries that point to a removed module.
			foreach (int sensorNo in Sensors.Keys) table.Sensors.Remove(sensorNo);

			foreach (int audioZoneNo in mAudZones.Keys) table.audiozones.Remove(audioZoneNo);

			foreach (int audioSourceNo in mAudSources.Keys) table.Audsources.Remove(audioSourceNo);

			foreach (int otherDeviceNr in mOtherDevs.Keys) table.otherdevices.Remove(otherDeviceNr);
		}

		/// <summary>
		/// Sets the address of the interface
		/// </summary>
		/// <param name="address">new address</param>
		/// <param name="table">doiptable</param>
		internal virtual void SetAddress(BusAdres address, DoipTable table)
		{
			Address = address;
		}

		/// <summary>
		/// Creates a copy with another address
		/// </summary>
		/// <param name="address">address of the copy</param>
		/// <param name="table">doiptable</param>
		/// <returns>the copy</returns>
		public virtual Interface CreateCopy(BusAdres address, DoipTable table)
		{
			// The copy keeps every value of this module except the address, which becomes the new
			// one.
			var r = (Interface) Clone();
			r.Address = address;
			return r;
		}

		/// <summary>
		/// Address followed by the name
		/// </summary>
		/// <param name="showCentrale">show the central unit in the address</param>
		/// <returns>address and name</returns>
		public string ToString(bool showCentrale)
		{
			return Address.ToString(showCentrale) + " " + Name;
		}

		/// <summary>
		/// Default tostring with address including the central unit
		/// </summary>
		/// <returns>address and name</returns>
		public override string ToString()
		{
			return ToString(true);
		}

		/// <summary>
		/// Interfaces with the same address are equal
		/// </summary>
		/// <param name="obj">object to compare</param>
		/// <returns>equal</returns>
		public override bool Equals(object obj)
		{
			// Two modules with the same address count as equal whatever their kind or name;
			// anything else falls back to reference equality.
			if (obj is Interface)
				if (((Interface) obj).Address.Equals(Address))
					return true;

			return base.Equals(obj);
		}

		/// <summary>
		/// Write interface data to binary or xml file
		/// </summary>
		/// <param name="tabel">table to write</param>
		/// <param name="writeaction"><see cref="NBTTABLE.Table.Write_Action"/></param>
		/// <param name="path">project path</param>
		/// <returns>successfull</returns>
		public bool WriteInterfaceData(IDoipTableManager tabel, int writeaction, string path)
		{
			var succes = true;
			// Prepare runs once before both writers so the binary and the XML are built from the
			// same prepared state.
			PrepareInterfaceForBinaryOrXML(tabel);
			// The binary file is written only for BINARY_XML; the XML file is written for every
			// action.
			if (writeaction == (int) NBTTABLE.Table.Write_Action.BINARY_XML) //Write binary if action is all
				succes &= WriteInterfaceDataBinary(tabel.DoipTable, path);

			// The &= still runs the XML write after a failed binary write, so one failure does not
			// stop the other file.
			succes &= WriteInterfaceDataXML(tabel.DoipTable, path);

			return succes;
		}

		/// <summary>
		/// Write interface data to binary
		/// </summary>
		/// <param name="tabel">table to write</param>
		/// <param name="path">project path</param>
		/// <returns>successfull</returns>
		private bool WriteInterfaceDataBinary(DoipTable tabel, string path)
		{
			try
			{
				// A TTException from building or writing the bytes is shown with its message; any
				// other error shows a generic message, and false is returned either way.
				List<byte> bytes = GetInterfaceDataBinary(tabel);
				WriteInterfaceDataBinary(path, bytes);
				return true;
			}
			catch (TTException ttex)
			{
				TTMessageBox.Show("Error for Interface " + Name + ": " + ttex.Message);
			}
			catch (Exception)
			{
				TTMessageBox.Show("Unknown error while creating binary for Interface " + Name);
			}

			return false;
		}

		/// <summary>Write interface data to binary file</summary>
		/// <param name="path">project path</param>
		/// <param name="bytes">data</param>
		private void WriteInterfaceDataBinary(string path, List<byte> bytes)
		{
			// A null byte list writes nothing and still counts as success.
			if (bytes == null) return;
			try
			{
				// The folder name comes from Address.GetHashCode(), so two modules whose addresses
				// hash the same would write to the same folder.
				var fInfo = new FileInfo(path + "\\download\\interface" + Address.GetHashCode() +
				                         "\\download1.cfg");
				// The download folder for this module may not exist yet on the first write.
				if (!fInfo.Directory.Exists)
					Directory.CreateDirectory(fInfo.DirectoryName);

				File.WriteAllBytes(fInfo.FullName, bytes.ToArray());
			}
			catch (Exception)
			{
				// Any file error is rethrown as TTException, so the caller shows it with this
				// module's name.
				throw new TTException("Failed to write binary to file");
			}
		}

		/// <summary>
		/// Write interface data to xml file
		/// </summary>
		/// <param name="tabel">table to write</param>
		/// <param name="path">project path</param>
		/// <returns>successfull</returns>
		private bool WriteInterfaceDataXML(DoipTable tabel, string path)
		{
			try
			{
				IXMLWritable table = GetInterfaceDataXML();
				WriteInterfaceDataXML(path, table);
			}
			catch (TTException ttex)
			{
				TTMessageBox.Show("Error for Interface " + Name + ": " + ttex.Message);
				return false;
			}
			catch (Exception)
			{
				TTMessageBox.Show("Unknown error while creating nbt for Interface " + Name);
				return false;
			}

			return true;
		}

		/// <summary>Write interface data to xml file</summary>
		/// <param name="path">project path</param>
		/// <param name="table">data</param>
		protected void WriteInterfaceDataXML(string path, IXMLWritable table)
		{
			// A null table writes no file and still counts as success.
			if (table == null) return;

			XmlTextWriter writer = null;
			try
			{
				// The XML file sits in the project folder itself, named by the address hash like
				// the binary folder; a null encoding means UTF-8.
				writer = new XmlTextWriter(path + "\\interface" + Address.GetHashCode() + ".xml", null);
				writer.Formatting = Formatting.Indented;

				// Passing true writes standalone="yes" in the XML declaration.
				writer.WriteStartDocument(true);
				table.WriteToXml(writer);
				writer.WriteEndDocument();
				writer.Flush();
				writer.Close();
			}
			catch (TTException tex)
			{
				// A TTException is passed on unchanged so its own message reaches the user; other
				// errors become a generic TTException.
				throw tex;
			}
			catch (Exception)
			{
				throw new TTException("Failed to write nbt to file");
			}
			finally
			{
				// Closes the writer when an error stops the normal path; calling Close a second
				// time after a normal close does nothing.
				if (writer != null) writer.Close();
			}
		}

		/// <summary>Prepare the object for Binary or XML</summary>
		/// <param name="tabel">DoipTable</param>
		protected abstract void PrepareInterfaceForBinaryOrXML(IDoipTableManager tabel);

		/// <summary>Get the raw binary data of the interface</summary>
		/// <param name="tabel">DoipTable</param>
		/// <returns>Raw binary data</returns>
		protected abstract List<byte> GetInterfaceDataBinary(DoipTable tabel);

		/// <summary>Get the XML data of the interface</summary>
		/// <returns>XML data</returns>
		protected abstract IXMLWritable GetInterfaceDataXML();

		/// <summary>
		/// Reads data from xml file
		/// </summary>
		/// <param name="filename">name of the file</param>
		/// <returns>sucessfull read</returns>
		public bool ReadInterfaceData(string filename)
		{
			try
			{
				var doc = new XmlDocument();
				// Load throws on a missing or badly formed file, so the catch below shows the
				// error and returns false.
				doc.Load(filename);
				// Reading starts at FirstChild, so the subclass gets the first node of the
				// document.
				ReadInterfaceData(doc.FirstChild);
				// The file is deleted only after reading succeeds, so a file that failed to read
				// stays on disk.
				File.Delete(filename);
				return true;
			}
			catch (TTException ttex)
			{
				TTMessageBox.Show("Error for Interface " + Name + ": " + ttex.Message);
			}
			catch (Exception)
			{
				TTMessageBox.Show("Unknown error while reading table for Interface " + Name);
			}

			return false;
		}

		/// <summary>
		/// Reads the interface data from xml file
		/// </summary>
		/// <param name="node">xmlnode to read the data from</param>
		protected abstract void ReadInterfaceData(XmlNode node);
	}

	/// <summary>
	/// Class representing the inputs that are visible on the LCD screen
	/// </summary>
	public class LcdInfo
	{
		public int mKey; //input nr
		public bool mVisible; //zichtbaar op scherm

		/// <summary>
		/// Constructor with only a key
		/// </summary>
		/// <param name="key">inputnr</param>
		public LcdInfo(int key)
		{
			mKey = key;
			// A new entry is visible by default.
			mVisible = true;
		}

		/// <summary>
		/// Constructor with key and visible
		/// </summary>
		/// <param name="key">inputnr</param>
		/// <param name="vis">visible on screen</param>
		public LcdInfo(int key, bool vis)
		{
			mKey = key;
			mVisible = vis;
		}

		/// <summary>
		/// Make a copy of the inputnr
		/// </summary>
		/// <returns>the copy</returns>
		public LcdInfo Clone()
		{
			return new LcdInfo(mKey, mVisible);
		}
	}
}
