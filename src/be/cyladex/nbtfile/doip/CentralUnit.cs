/*
 * Holds one central unit's settings and serializes, prints and compares them. The settable
 * properties raise PropertyChanged only when their value really changes, and SerialNumber also
 * raises a preview event before it is assigned. Type stores an internal code, and TdsType converts
 * between it and TDS codes, with G2onG3 choosing between the two TDS codes of a type. The
 * connection helpers use PublicIp and PublicPort when they are set and otherwise fall back to
 * IpAdres and PortNr. The extension code and the connected flag are kept in private fields that
 * change only through their setter methods, the constructors and Clone.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Net;
using System.ComponentModel;
using be.cyladex.print.print;
using be.cyladex.nbtfile.interfaces;
using System.Security.Cryptography;
using System.Text;

namespace be.cyladex.nbtfile.doip
{
	public class CentralUnit : IPrintable, IComparable, INotifyPropertyChanged,INotifyPreviewPropertyChanged
	{
        
        /// <summary>
        /// Only AUTO_2 is distinguished: HasExtention, SetExtention, GetMaxAutobusNumber and Print
        /// treat every other extension value like NO_EXT.
        /// </summary>
        public static int NO_EXT = 0;
        public static int AUTO_2 = 1;
        public static int BAUD_9600 = 101;
        public static int BAUD_57600 = 102;

        /// <summary>
        /// Internal codes held in Type, as opposed to the TDS codes below, which are exposed
        /// through TdsType.
        /// </summary>
        private const int TYPE_CENTRALIS = 3;
        private const int TYPE_MICROS = 5;
        private const int TYPE_PICO = 6;

        private const int TDS_DOIP = 10200;
        private const int TDS_MICROS = 10300;
        private const int TDS_PICO2 = 10009;
        private const int TDS_PICO = 10309;
        private const int TDS_CENTRALIS = 10012;
		
		/// <summary>
		/// Changed only by SetConnected; while false, GetConfigString writes "0" in place of the
		/// serial number.
		/// </summary>
		private bool _connectedOnTranmit = false;
		private int  _extension = NO_EXT;
		/// <summary>
		/// This public field also backs IsUSBCom, so writing the field directly raises no
		/// PropertyChanged.
		/// </summary>
		public bool _isUSBCom = false;
		/// <summary>
		/// Plain field with no notification, yet it changes what the TdsType getter returns for
		/// micros and pico units.
		/// </summary>
		public bool G2onG3 = false;

        public bool IsUSBCom
        {
            get { return _isUSBCom; }
            set 
            {
                // Same-value guard shared by every setter: listeners hear only real changes, and
                // reassigning a value is silent.
                if (_isUSBCom == value) return;
                _isUSBCom = value; 
                FireOnPropertyChanged("IsUSBCom");
            }
        }

        private byte _nr;
        public byte Nr 
        {
            get
            {
                return _nr;  
            }
            set 
            {
                if (_nr == value) return;
                _nr = value;
                FireOnPropertyChanged("Nr");
            } 
        }
        private int _type;
        public int Type 
        {
            get
            {
                return _type;
            }
            set 
            {
                if (_type == value) return;
                _type = value;
                FireOnPropertyChanged("Type");
            } 
        }

        private int _portNr = 55955;
        public int PortNr 
        {
            get
            {
                return _portNr;
            }
            set 
            {
                if (_portNr == value) return;
                _portNr = value;
                FireOnPropertyChanged("PortNr");
            } 
        }

        private string _name = "";
        public string Name 
        {
            get
            {
                return _name;
            }
            set 
            {
                if (_name == value) return;
                _name = value;
                FireOnPropertyChanged("Name");
            } 
        }
        /// <summary>
        /// For example, Type 5 gives 10200 when G2onG3 is false and 10300 when it is true, while
        /// any unknown Type reads as TDS_MICROS.
        /// </summary>
        public int TdsType 
        {
            get 
            {
                switch (Type)
                {
                    case TYPE_MICROS:
                        if(G2onG3)
                            return TDS_MICROS;
                        else
                            return TDS_DOIP;
                    case TYPE_PICO:
                        if (G2onG3)
                            return TDS_PICO;
                        else
                            return TDS_PICO2;
                    case TYPE_CENTRALIS:
                        return TDS_CENTRALIS;
                    default:
                        return TDS_MICROS;
                }
            }
            // Both codes of a pair collapse to the same Type and G2onG3 is left alone, so writing
            // 10300 with G2onG3 false reads back as 10200. "TdsType" is raised even when Type did
            // not change.
            set 
            {
                switch (value)
                {
                    case TDS_DOIP:
                    case TDS_MICROS:
                        Type = TYPE_MICROS;
                        break;
                    case TDS_PICO2:
                    case TDS_PICO:
                        Type = TYPE_PICO;
                        break;
                    case TDS_CENTRALIS:
                        Type = TYPE_CENTRALIS;
                        break;
                    default:
                        Type = TYPE_MICROS;
                        break;
                }
                FireOnPropertyChanged("TdsType");
            }
        }        

        private string _publicIp;
        public string PublicIp 
        {
            get
            {
                return _publicIp;
            }
            set 
            {
                if (_publicIp == value) return;
                _publicIp = value;
                FireOnPropertyChanged("PublicIp");
            } 
        }
        private int _publicPort;
        public int PublicPort 
        {
            get
            {
                return _publicPort;
            }
            set 
            {
                if (_publicPort == value) return;
                _publicPort = value;
                FireOnPropertyChanged("PublicPort");
            } 
        }
        private string _serialNumber = "";
        public string SerialNumber
        {
            get
            {
                return _serialNumber;
            }

            set
            {
                if (value == _serialNumber) return;
                // Only this setter previews: handlers receive the old and new serial while the
                // field still holds the old one.
                FirePreviewPropertyChanged("SerialNumber", _serialNumber, value);
                _serialNumber = value;
                FireOnPropertyChanged("SerialNumber");
            }
        
        }
        private string _ipAdres = "";
        public string IpAdres 
        {
            get
            {
                return _ipAdres;
            }
            set 
            {
                if (_ipAdres == value) return;
                _ipAdres = value;
                FireOnPropertyChanged("IpAdres");
            } 
        }
        private string _macAdres = "";
        public string MacAdres 
        {
            get
            {
                return _macAdres;
            }
            set 
            {
                if (_macAdres == value) return;
                _macAdres = value;
                FireOnPropertyChanged("MacAdres");
            } 
        }
        private string _usbAdres = "192.168.168.168";
        public string USBAdres
        {
            get
            {
                return _usbAdres;
            }
            set
            {
                if (_usbAdres == value) return;
                _usbAdres = value;
                FireOnPropertyChanged("USBAdres");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<PreviewPropertyChangedEventArgs> PreviewPropertyChanged;

        /// <summary>
        /// A unit always fits on one printed page.
        /// </summary>
        public int RequiredPages
        {
            get { return 1; }
        }

        /// <summary>
        /// GetSettingsString reads indices 0 to 4, so this array must keep at least five entries.
        /// Index 0 starts at 0 and the others at BAUD_9600.
        /// </summary>
        public int[] mBaudRates = new int[] { 0, BAUD_9600, BAUD_9600, BAUD_9600 , BAUD_9600 };
        public CentralUnit()
        {
        }

		/// <summary>
		/// The values go through the property setters, but a new object has no subscribers yet, so
		/// no events reach anyone.
		/// </summary>
		public CentralUnit(byte nr, int type, string name)
		{
			this.Nr = nr;
			this.Type = type;
			this.Name = name;
			this._extension = NO_EXT;
		}
		
		/// <summary>
		/// ext is stored as given, without the AUTO_2 or NO_EXT normalizing that SetExtention does.
		/// </summary>
		public CentralUnit(byte nr, int type, string name, string serial, string mac, string ip, int port, int ext)
		{
			this.Nr = nr;
			this.Type = type;
			this.Name = name;
			this.SerialNumber = serial;
			this.MacAdres = mac;
			this.IpAdres = ip;
			this.PortNr = port;
			this._extension = ext;			
		}
		
		public CentralUnit Clone()
		{
			// PublicIp, PublicPort, the connected flag and event subscribers are not carried over
			// to the clone.
			CentralUnit clone = new CentralUnit(this.Nr, this.Type, this.Name, this.SerialNumber, this.MacAdres, this.IpAdres, this.PortNr, this._extension);
            clone.USBAdres = this.USBAdres;
            clone.IsUSBCom = this.IsUSBCom;
            // The baud array is copied, so changing the clone's rates leaves the original's
            // untouched.
            clone.mBaudRates = (int[])this.mBaudRates.Clone();
            clone.G2onG3 = this.G2onG3;
			return clone;
		}

        private string GetConnectionIp()
        {
            if (!string.IsNullOrEmpty(PublicIp))
                return PublicIp;
            else
                return IpAdres;
        }

		/// <summary>
		/// A PublicPort of 0 or below means none is set, and PortNr is used instead.
		/// </summary>
		public int GetConnectionPortNr()
        {
			if(PublicPort > 0)
				return PublicPort;
			else
				return PortNr;
		}

        /// <summary>
        /// Returns the Base64 text of the SHA-1 hash of the serial's ASCII bytes, which is always
        /// 28 characters. A null serial hashes like an empty one.
        /// </summary>
        public string GetPassword()
        {
            var sha1 = new SHA1CryptoServiceProvider();
            byte[] serialnr_sha1 = sha1.ComputeHash(Encoding.ASCII.GetBytes(this.SerialNumber ?? ""));
            return Convert.ToBase64String(serialnr_sha1);
        }

		#region Centrale name
		
		/// <summary>
		/// Maps 1 to 10 onto the letters A to J; every other id gives an empty string. ToString
		/// relies on this with Nr.
		/// </summary>
		public static string GetCentralUnitName(int id)
		{
			switch(id)
			{
				
				case 1:
					return "A";
				case 2:
					return "B";
				case 3:
					return "C";
				case 4:
					return "D";
				case 5:
					return "E";
				case 6:
					return "F";
				case 7:
					return "G";
				case 8:
					return "H";
				case 9:
					return "I";
				case 10:
					return "J";
				default:
					return "";		
			}
		}

		internal string GetConfigString()
		{
            string sn = SerialNumber;
            if (!_connectedOnTranmit) sn = "0";
            // Space-separated fields: for example Nr 1, Type 6, G2onG3 false and not connected
            // gives "M 1 <mac> 0 TDS10009 <ip> <port>". The local IpAdres and PortNr are written,
            // not the public ones.
            return "M " + Nr.ToString() + " " + MacAdres + " " + sn + " " + GetTdsTypeAsString() + " " + IpAdres + " " + PortNr.ToString();
		}

        public string GetTdsTypeAsString()
        {
            return "TDS" + TdsType ;
        }
		#endregion Centrale name

		/// <summary>
		/// An empty serial, or one that is not numeric or overflows Int32, gives 0, so 0 cannot
		/// tell those cases apart from a real zero.
		/// </summary>
		public int GetSerialNumberAsInt()
		{
			try
			{				
				if(String.IsNullOrEmpty(SerialNumber))
					return 0;
				return Int32.Parse(SerialNumber);
			}catch(Exception)
			{
				return 0;
			}
		}

		internal string GetSettingsString(int key)
		{
			// Semicolon fields in this order: c, key, Name, Nr, serial, raw Type code, MAC, IP,
			// port, extension, USB address, IsUSBCom as True or False, then five baud rates.
			// G2onG3 and the public IP and port are not written.
			return "c;"+key+";"+Name+";"+Nr.ToString()+";"+SerialNumber+";"+Type.ToString()+";"+MacAdres+";"+IpAdres+";"+PortNr.ToString()+";"+this._extension+";"+this.USBAdres+";"+this.IsUSBCom+";"+this.mBaudRates[0]+";"+this.mBaudRates[1]+";"+this.mBaudRates[2]+";"+this.mBaudRates[3]+";"+this.mBaudRates[4];
		}

		/// <summary>
		/// For example, a micros or centralis unit with AUTO_2 allows 4, without it 2; a pico
		/// allows 1; unknown types allow 0.
		/// </summary>
		public int GetMaxAutobusNumber()
		{
            switch (Type)
            {
                case TYPE_PICO:
                    return 1;
                case TYPE_CENTRALIS:
                case TYPE_MICROS:
                    if (_extension == CentralUnit.AUTO_2) return 4;
                    return 2;
                default:
                    return 0;
            }
        }
		
		/// <summary>
		/// Yields 1 up to the maximum, or an empty list when the maximum is 0.
		/// </summary>
		public List<int> GetAvailableAutobusNumbers()
		{
			List<int> list = new List<int>();
			for(int i=1;i<=GetMaxAutobusNumber();i++)
				list.Add(i);
			return list;
		}

		/// <summary>
		/// Three outcomes: null when no address is configured, an empty string when resolution
		/// throws or returns no addresses, otherwise the first address Dns.GetHostAddresses
		/// returns, as text.
		/// </summary>
		public string GetIpAdres()
		{			
			string s = GetConnectionIp();			
			if(String.IsNullOrEmpty(s))
				return null;
			else
            {
                string adres = "";
                try
                {
                    adres = Dns.GetHostAddresses(GetConnectionIp())[0].ToString();
                } catch (Exception)
                {
                    return "";
                }
				return adres;
			}
		}

		/// <summary>
		/// For example, Nr 2 with Name "X" gives "B: X".
		/// </summary>
		public string ToLongString()
		{
			string name = this.ToString() + ": ";
			return name + this.Name;
		}

		public override string ToString()
		{
			return GetCentralUnitName(Nr);
		}

		public void Print(PrintElement element, be.cyladex.nbtfile.doip.DoipTable tabel, int key, bool Extended, int page)
		{
			ResourceManager rm = new ResourceManager("be.cyladex.prosoft.forms.FormHardware", Assembly.GetEntryAssembly());
			ResourceManager rmText = new ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
			
			// The unit letter is printed only when the table holds more than one central.
			if(tabel.Centrales.Count == 1)
				element.AddData(rmText.GetString("DoipCentral"), "", 4, 1);
			else
				element.AddData(rmText.GetString("DoipCentral"), ToString(), 4, 1);
				
			element.AddBlankLine();
				
			// The rdbMicrosPlus label is the default, so centralis and unknown types print it;
			// micros and pico override it.
			string type = rm.GetString("rdbMicrosPlus.Text");
			if(Type == TYPE_MICROS)
				type = rm.GetString("rdbDoip.Text");
			
			if(Type == TYPE_PICO)
				type = rm.GetString("rdbPicos.Text");
			
			element.AddData(rmText.GetString("DoipCentralType"), type, 3, 10);
			element.AddData(rmText.GetString("DoipCentralName"), Name, 3, 10);
			
			// Pico units get no extension row, and USB-connected units below get no IP or port
			// rows.
			if(Type != TYPE_PICO)
			{			
				string ext = rm.GetString("rdbNoExtension.Text");
				if(_extension == CentralUnit.AUTO_2)
					ext = rm.GetString("rdbAuto2Extension.Text");
				element.AddData(rm.GetString("gbrExtension.Text"), ext, 3, 10);
			}
			
			element.AddData(rm.GetString("lblSerialNumber.Text"), SerialNumber, 3, 10);
			
			if(!this.IsUSBCom)
			{
				element.AddData(rm.GetString("lblIPadres.Text"), IpAdres, 3, 10);
				element.AddData(rm.GetString("lblPortNr.Text"), PortNr.ToString(), 3, 10);
			}
			
			element.AddData(rm.GetString("lblMacAdres.Text"), MacAdres, 3, 10);
			
			
			
			element.AddBlankLine();
		}

		/// <summary>
		/// Returns 1 when the other Nr is larger, so List.Sort orders units by descending Nr. Any
		/// object that is not a CentralUnit, including null, gives -1.
		/// </summary>
		public int CompareTo(Object obj)
		{
			if(obj is CentralUnit)
			{
				CentralUnit c = obj as CentralUnit;
				if(c.Nr > this.Nr)
					return 1;
				else if(c.Nr == this.Nr)
					return 0;
			}
			return -1;
		}


		public bool HasExtention()
		{
			if (this._extension == AUTO_2)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Anything other than AUTO_2 is stored as NO_EXT, and no property event is raised.
		/// </summary>
		public void SetExtention(int extention)
		{
			if (extention == AUTO_2)
				this._extension = AUTO_2;
			else
				this._extension = NO_EXT;
		}

        public void SetConnected(bool connected)
        {
            _connectedOnTranmit = connected;
        }

        private void FireOnPropertyChanged(string property)
        {
            if (PropertyChanged == null)
                return;
            // The null check above makes raising the event a no-op when nobody is subscribed.
            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
        }

        private void FirePreviewPropertyChanged(string property, object oldValue, object newValue) 
        {
            if (PreviewPropertyChanged == null) return;
                PreviewPropertyChanged(this, new PreviewPropertyChangedEventArgs(property, oldValue, newValue));
        }
    }
}
