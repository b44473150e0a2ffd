/*
 * Keeps a device command as an ordered list of code parts, each with a sequence number (mVolgNr),
 * a direction string and raw bytes, and gives the parts to transport-specific subclasses for
 * output, testing and conversion. New parts are inserted through AddSerialCodePart, which shifts
 * the numbers at and above the insertion point and re-sorts the list. DeleteCodePart lowers the
 * higher numbers so the sequence stays contiguous. WriteCode drops parts without bytes before
 * writing each remaining part under a semicolon-separated header. All lookups scan the list
 * linearly by sequence number, and the test methods run the parts in order and stop at the first
 * result that is not "ok".
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO.Ports;
using System.Resources;

using be.cyladex.irtable.communication;
using be.cyladex.irtable.Exceptions;
using be.cyladex.irtable.irtable.convertors;
using be.cyladex.irtable.irtable.serialtype;

namespace be.cyladex.irtable.irtable
{
	/// <summary>
	/// The constant groups overlap in value, for example AMP_ON, SRC_START and OTHER_1 are all 1,
	/// so a number only has meaning together with the group it is read against.
	/// </summary>
	public class SerialCode
	{
		public const int AMP_ON = 1;
		public const int AMP_OFF = 2;
		public const int AMP_VOL_UP_STEP = 3;
		public const int AMP_VOL_DOWN_STEP = 4;
		public const int AMP_VOL_MUTE = 5;
		public const int AMP_SEL_SRC1 = 6;
		public const int AMP_SEL_SRC2 = 7;
		public const int AMP_SEL_SRC3 = 8;
		public const int AMP_SEL_SRC4 = 9;
		public const int AMP_SEL_SRC5 = 10;
		public const int AMP_SEL_SRC6 = 11;
		public const int AMP_SEL_SRC7 = 12;
		public const int AMP_SEL_SRC8 = 13;
		public const int AMP_ALL_OFF = 14;
		public const int AMP_VOL_UP_START = 15;
		public const int AMP_VOL_UP_STOP = 16;
		public const int AMP_VOL_DOWN_START = 17;
		public const int AMP_VOL_DOWN_STOP = 18;
		public const int AMP_QUERY1 = 19;
		public const int AMP_QUERY2 = 20;
		public const int AMP_QUERY3 = 21;
		public const int AMP_QUERY4 = 22;
		public const int AMP_QUERY5 = 23;
		public const int AMP_SRC_CODES_OFFSET = 25;
		public const int AMP_RCVSTRING = 200;
		public const int SRC_START = 1;
		public const int SRC_STOP = 2;
		public const int SRC_NEXT = 3;
		public const int SRC_PREV = 4;
		public const int SRC_PRESET0 = 5;
		public const int SRC_PRESET1 = 6;
		public const int SRC_PRESET2 = 7;
		public const int SRC_PRESET3 = 8;
		public const int SRC_PRESET4 = 9;
		public const int SRC_PRESET5 = 10;
		public const int SRC_PRESET6 = 11;
		public const int SRC_PRESET7 = 12;
		public const int SRC_PRESET8 = 13;
		public const int SRC_PRESET9 = 14;
		public const int SRC_EXTRA1 = 15;
		public const int SRC_EXTRA2 = 16;
		public const int SRC_EXTRA3 = 17;
		public const int SRC_EXTRA4 = 18;
		public const int SRC_EXTRA5 = 19;
		public const int SRC_EXTRA6 = 20;
		public const int SRC_EXTRA7 = 21;
		public const int SRC_EXTRA8 = 22;
		public const int SRC_EXTRA9 = 23;
		public const int SRC_EXTRA10 = 24;
		public const int SRC_QUERY1 = 25;
		public const int OTHER_1 = 1;
		public const int OTHER_2 = 2;
		public const int OTHER_3 = 3;
		public const int OTHER_4 = 4;
		public const int OTHER_5 = 5;
		public const int OTHER_6 = 6;
		public const int OTHER_7 = 7;
		public const int OTHER_8 = 8;
		public const int OTHER_9 = 9;
		public const int OTHER_10 = 10;
		public const int OTHER_11 = 11;
		public const int OTHER_12 = 12;
		public const int OTHER_13 = 13;
		public const int OTHER_14 = 14;
		public const int OTHER_15 = 15;
		public const int OTHER_16 = 16;
		public const int OTHER_17 = 17;
		public const int OTHER_18 = 18;
		public const int OTHER_19 = 19;
		public const int OTHER_20 = 20;
		public const int OTHER_21 = 21;
		public const int OTHER_22 = 22;
		public const int OTHER_23 = 23;
		public const int OTHER_24 = 24;
		public const int OTHER_25 = 25;
		public const int OTHER_26 = 26;
		public const int OTHER_27 = 27;
		public const int OTHER_28 = 28;
		public const int OTHER_29 = 29;
		public const int OTHER_30 = 30;
		public const int OTHER_31 = 31;
		public const int OTHER_32 = 32;
		public const int OTHER_33 = 33;
		public const int OTHER_34 = 34;
		public const int OTHER_35 = 35;
		public const int OTHER_36 = 36;
		public const int OTHER_37 = 37;
		public const int OTHER_38 = 38;
		public const int OTHER_39 = 39;
		public const int OTHER_40 = 40;
		public const int INT_MAX_RCVLEN = 100;

		public string mName;
		string mDispName;

		public string mDevType;

		/// <summary>
		/// Kept sorted by mVolgNr after each add, with CompareTo as the order; numbers should be
		/// unique because GetCodeForNr returns only the first match.
		/// </summary>
		List<SerialCodePart> mSerialCodeParts;
		public int mZoneSourceNr;

		public string DispName { get { return mDispName; } }

		public SerialCode ( string name, string dispname, string devtype, string znnr )
		{
			mName = name;
			mDispName = dispname;

			mDevType = devtype;
			// Prefixing "0" lets an empty or null string parse as 0, and a value such as "3"
			// becomes "03", which is 3; Convert.ToInt16 throws on non-numeric text or values
			// outside the Int16 range such as "40000".
			mZoneSourceNr = Convert.ToInt16 ( "0" + znnr );
			mSerialCodeParts = new List<SerialCodePart> ( );
		}


		/// <summary>
		/// A missing part makes GetCodeForNr return null, and the resulting NullReferenceException
		/// is caught to return null; that catch also absorbs any null dereference raised inside the
		/// part's own GetByteCode.
		/// </summary>
		public ByteCode GetByteCode ( int volgnr, int flasher, CarrierType type )
		{
			try
			{
				return GetCodeForNr ( volgnr ).GetByteCode ( flasher, type );
			}
			catch ( NullReferenceException )
			{
				return null;
			}
		}

		/// <summary>
		/// Linear scan returning the first part with the given number, or null when none matches.
		/// </summary>
		public SerialCodePart GetCodeForNr ( int volgnr )
		{
			foreach ( SerialCodePart i in mSerialCodeParts )
			{
				if ( i.mVolgNr == volgnr ) return i;
			}
			return null;
		}

		/// <summary>
		/// Sorts, then deletes every part without bytes; the --c is needed because removal moves
		/// the next part into index c, which would otherwise be skipped.
		/// </summary>
		internal void WriteCode ( StreamWriter w, string typeName, SerialOutputType outputType )
		{
			mSerialCodeParts.Sort ( );
			for ( int c = 0; c < mSerialCodeParts.Count; c++ )
			{
				if ( !HasCodeForNr ( mSerialCodeParts [ c ].mVolgNr ) )
				{
					// DeleteCodePart also renumbers, so with parts 1, 2, 3 where 2 is empty, the
					// old 3 becomes 2 and later lookups still follow the list order.
					DeleteCodePart ( mSerialCodeParts [ c ].mVolgNr );
					--c;
				}
			}
			// When no part is left and the display name is not blank, a default empty SND part
			// numbered 1 is added so the code is still written; RS232 and IP get an RS232CodePart
			// here and the two IR types get an IR part.
			if ( mSerialCodeParts.Count == 0 )
			{
				if ( mDispName != null && !mDispName.Trim ( ).Equals ( "" ) )
				{
					AddSerialCodePart ( outputType, "SND", 1 );
				}
			}
			foreach ( SerialCodePart n in mSerialCodeParts )
			{
				// Each part receives the header "name;dispname;typeName;devtype;" plus the zone
				// number, and formats its own line.
				n.WriteCode ( w, mName + ";" + mDispName + ";" + typeName + ";" + mDevType + ";", mZoneSourceNr );
			}
		}

		/// <summary>
		/// Deep copy: the header fields go through the constructor, with the zone number passed
		/// back as text, and each part is copied through its own Clone.
		/// </summary>
		public SerialCode Clone ( )
		{
			SerialCode c = CreateBasicClone ( );
			CloneCodePartsToSerialCode ( c );
			return c;
		}

		private SerialCode CreateBasicClone ( )
		{
			return new SerialCode ( this.mName, this.mDispName, this.mDevType, this.mZoneSourceNr.ToString ( ) );
		}

		private void CloneCodePartsToSerialCode ( SerialCode serialCode )
		{
			serialCode.mSerialCodeParts.Clear ( );
			foreach ( SerialCodePart i in mSerialCodeParts )
			{
				serialCode.mSerialCodeParts.Add ( i.Clone ( ) );
			}
		}

		/// <summary>
		/// Compares the header fields and then the parts pairwise; both lists are sorted in place
		/// first, so calling Equals reorders the parts of both objects by number.
		/// </summary>
		public override bool Equals ( object obj )
		{
			if ( obj == null ) return false;
			if ( !( obj is SerialCode ) ) return false;
			SerialCode c = ( SerialCode ) obj;
			if ( !c.mName.Equals ( mName ) ) return false;
			if ( !c.mDispName.Equals ( mDispName ) || !c.mDevType.Equals ( mDevType ) || !( c.mZoneSourceNr == mZoneSourceNr ) ) return false;
			if ( !( c.mSerialCodeParts.Count == mSerialCodeParts.Count ) ) return false;
			this.SortCodes ( );
			c.SortCodes ( );
			for ( int n = 0; n < mSerialCodeParts.Count; n++ )
			{
				if ( !mSerialCodeParts [ n ].Equals ( c.mSerialCodeParts [ n ] ) ) return false;
			}
			return true;
		}

		public override int GetHashCode ( )
		{
			return base.GetHashCode ( );
		}

		private void SortCodes ( )
		{
			mSerialCodeParts.Sort ( );
		}

		/// <summary>
		/// RS232 and IP outputs become RS232 parts with protocol "FIX" and all parameters "0";
		/// every other output type is handed to AddIRCodePart. With increment set, inserting at 2
		/// into parts 1, 2, 3 turns the old 2 and 3 into 3 and 4, and the new part takes 2.
		/// </summary>
		public void AddSerialCodePart ( SerialOutputType outputType, string direction, int volgnr, byte [] bytes = null, bool increment = true )
		{
			if ( outputType == SerialOutputType.RS232 ||
				 outputType == SerialOutputType.IP
				 )
				AddRS232CodePart ( direction, volgnr.ToString() ?? "", "FIX", "0", "0", "0", "0", "0", bytes, increment );
			else
				AddIRCodePart ( outputType, direction, volgnr.ToString() ?? "", bytes, increment );
		}

		/// <summary>
		/// IR_TDS14042 creates an IRCodePart and IR creates an IRLongCodePart; volgnr must be an
		/// integer string when increment is true, because int.Parse throws otherwise.
		/// </summary>
		internal void AddIRCodePart ( SerialOutputType outputType, string direction, string volgnr, byte [] bytes, bool increment )
		{
			if ( increment ) this.IncrementHigherVolgNumbers ( int.Parse ( volgnr ) );
			if ( outputType == SerialOutputType.IR_TDS14042 )
				mSerialCodeParts.Add ( new IRCodePart ( direction, volgnr, bytes ) );
			else if ( outputType == SerialOutputType.IR )
				mSerialCodeParts.Add ( new IRLongCodePart ( direction, volgnr, bytes ) );
			SortCodes ( );
		}

		/// <summary>
		/// Only the number field changes inside the foreach, not the list itself, so iterating
		/// while incrementing is valid.
		/// </summary>
		void IncrementHigherVolgNumbers ( int volgnr )
		{
			foreach ( SerialCodePart i in mSerialCodeParts )
				if ( i.mVolgNr >= volgnr )
					i.mVolgNr++;
		}

		internal void AddRS232CodePart ( string direction, string volgNr, string protocol, string p1, string p2, string p3, string p4, string p5, byte [] bytes, bool increment )
		{
			if ( increment ) this.IncrementHigherVolgNumbers ( int.Parse ( volgNr ) );
			mSerialCodeParts.Add ( new RS232CodePart ( direction, volgNr, protocol, p1, p2, p3, p4, p5, bytes ) );
			SortCodes ( );
		}

		/// <summary>
		/// True only when the part exists and its bytes are non-null and non-empty; WriteCode uses
		/// this test to drop empty parts.
		/// </summary>
		public bool HasCodeForNr ( int volgnr )
		{
			SerialCodePart s = GetCodeForNr ( volgnr );
			if ( s == null ) return false;
			if ( s.GetCodeBytes ( ) == null ) return false;
			if ( s.GetCodeBytes ( ).Length == 0 ) return false;
			return true;
		}

		/// <summary>
		/// Does nothing for an unknown number; otherwise lowers every higher number by one, so
		/// deleting 2 from 1, 2, 3, 4 leaves 1, 2, 3.
		/// </summary>
		public void DeleteCodePart ( int volgnr )
		{
			SerialCodePart s = GetCodeForNr ( volgnr );
			if ( s == null ) return;
			mSerialCodeParts.Remove ( s );
			foreach ( SerialCodePart i in mSerialCodeParts )
			{
				if ( i.mVolgNr > volgnr ) i.mVolgNr--;
			}

		}

		/// <summary>
		/// Keeps the part and its number but removes its bytes; unlike DeleteCodePart, an unknown
		/// number throws NoSuchCodePartException.
		/// </summary>
		public void ClearCodePart ( int volgnr )
		{
			SerialCodePart s = GetCodeForNr ( volgnr );
			if ( s == null ) throw new NoSuchCodePartException ( );
			s.SetCodeBytes ( null );
		}

		public void SetCodeBytesForSerialCodePart ( int nr, byte [] bytes )
		{
			SerialCodePart s = GetCodeForNr ( nr );
			if ( s == null ) throw new NoSuchCodePartException ( );
			s.SetCodeBytes ( bytes );
		}

		/// <summary>
		/// The base part implementation stores the array through SetCodeBytes; subclasses may
		/// override how the copy is taken.
		/// </summary>
		public void SetCodeBytesForSerialCodePartFromCopy ( int nr, byte [] bytes )
		{
			SerialCodePart s = GetCodeForNr ( nr );
			if ( s == null ) throw new NoSuchCodePartException ( );
			s.SetCodeBytesFromCopy ( bytes );
		}

		/// <summary>
		/// Returns 0 both for an unknown number and for part types that keep the base GetCodeTime.
		/// </summary>
		public int GetTimeForSerialCodePart ( int nr )
		{
			SerialCodePart s = GetCodeForNr ( nr );
			if ( s == null ) return 0;
			return s.GetCodeTime ( );
		}

		public int GetLengthForSerialCodePart ( int nr )
		{
			SerialCodePart s = GetCodeForNr ( nr );
			if ( s == null || s.GetCodeBytes ( ) == null ) return 0;
			return s.GetCodeBytes ( ).Length;
		}

		public void TestCodeOnFlasher ( byte flasherNr, ClsCom com, CarrierType modulatie )
		{
			foreach ( SerialCodePart i in mSerialCodeParts )
			{
				i.TestCodeOnFlasher ( flasherNr, com, modulatie );
			}
		}

		/// <summary>
		/// Returns "ok" when every part passes, the first result that is not "ok" otherwise, and ""
		/// for an empty list; part types without an override report "ok".
		/// </summary>
		public string TestCodeOnRS232 ( SerialPort sp )
		{
			string result = "";
			foreach ( SerialCodePart i in mSerialCodeParts )
			{
				result = i.TestCodeOnRS232 ( sp );
				if ( !result.Equals("ok") )
				{
					break;
				}
			}

			return result;
		}
		public string TestCodeOnIP ( TcpClient client, bool cr, bool lf, SetTelnetConsoleCallback consoleCallbackHandler, bool isAsciiComms )
		{
			string result = "";
			foreach ( SerialCodePart i in mSerialCodeParts )
			{
				result = i.TestCodeOnIP ( client, cr, lf, consoleCallbackHandler, isAsciiComms );
				if ( !result.Equals("ok") )
				{
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// An unknown number is ignored, and the base SetCodeLength does nothing.
		/// </summary>
		public void SetLengthForSerialCodePart ( int volgnr, int CutPointer )
		{
			SerialCodePart s = GetCodeForNr ( volgnr );
			if ( s != null ) s.SetCodeLength ( CutPointer );
		}

		public string GetDirectionForSerialCodePart ( int nr )
		{
			try
			{
				SerialCodePart s = GetCodeForNr ( nr );
				if ( s != null ) return s.mDirection;
				return null;
			}
			catch ( NoSuchCodePartException )
			{
				return null;
			}
		}

		public byte [] GetBytesForSerialCodePart ( int nr )
		{
			SerialCodePart s = GetCodeForNr ( nr );
			if ( s != null ) return s.GetCodeBytes ( );
			else return null;
		}

		public int GetVolgNrForSerialCodePart ( SerialCodePart scp )
		{
			return scp.mVolgNr;
		}

		public int GetCodePartCount ( )
		{
			return mSerialCodeParts.Count;
		}

		/// <summary>
		/// Returns the live list, so changes made by the caller affect this object directly and
		/// skip the renumbering done by the add and delete methods.
		/// </summary>
		public List<SerialCodePart> GetSerialCodePartList ( )
		{
			return mSerialCodeParts;
		}

		/// <summary>
		/// Sorts and then renumbers from 1 upward, closing gaps and splitting duplicates: numbers
		/// 2, 5, 5 become 1, 2, 3.
		/// </summary>
		internal void CheckCodeParts ( )
		{
			mSerialCodeParts.Sort ( );
			for ( int i = 1; i <= mSerialCodeParts.Count; i++ )
			{
				mSerialCodeParts [ i - 1 ].mVolgNr = i;
			}
		}

		public virtual byte GetBinaryOption ( )
		{
			return 0;
		}

		/// <summary>
		/// Applies the CR/LF setting to each part; only SND parts are changed.
		/// </summary>
		public void CheckCarriageReturnAndLineFeed ( bool cr, bool lf )
		{
			foreach ( SerialCodePart i in mSerialCodeParts ) i.CheckCarriageReturnAndLineFeed ( cr, lf );
		}

		/// <summary>
		/// The flags are only ever cleared, so a caller that starts both at true gets true only if
		/// every SND part ends with that character.
		/// </summary>
		public void GetCarriageReturnAndLineFeed ( ref bool cr, ref bool lf )
		{
			foreach ( SerialCodePart i in mSerialCodeParts ) i.GetCarriageReturnAndLineFeed ( ref cr, ref lf );
		}

		internal void SetDisplayName ( string displayName )
		{
			mDispName = displayName;
		}

		/// <summary>
		/// Builds a new SerialCode with the same header fields from converted parts; the base part
		/// throws InvalidCodePartTypeException, so one part type without an override stops the
		/// whole conversion.
		/// </summary>
		internal SerialCode ConvertToIrCookie ( byte frequency )
		{
			SerialCode result = CreateBasicClone ( );
			foreach ( SerialCodePart i in mSerialCodeParts )
			{
				result.mSerialCodeParts.Add ( i.ConvertToIrCookie ( frequency ) );
			}
			return result;
		}

		/// <summary>
		/// Uses the first part's convertor and returns null when there are no parts.
		/// </summary>
		public List<byte> GetIRCodeFromHexString ( string text )
		{
			if ( mSerialCodeParts.Count == 0 ) return null;
			return mSerialCodeParts [ 0 ].GetHexToIrConvertor ( ).GetIRCodeFromHexString ( text );
		}
	}

	/// <summary>
	/// Base for the transport-specific parts; CompareTo orders by mVolgNr, which List.Sort uses in
	/// SerialCode.
	/// </summary>
	public abstract class SerialCodePart : IComparable
	{
		/// <summary>
		/// Raw code bytes, which may be null; several members below treat null as an empty code.
		/// </summary>
		protected byte [] mCode;

		public int mVolgNr;
		public string mDirection;

		public abstract ByteCode GetByteCode ( int flasherNr, CarrierType type );

		internal abstract void WriteCode ( StreamWriter w, string header, int ZoneSrcNr );

		internal abstract SerialCodePart Clone ( );

		internal abstract HexToIrConvertor GetHexToIrConvertor ( );

		/// <summary>
		/// For a WAIT part, GetWaitByte and SetWaitByte read and write byte index 1, so such a part
		/// needs at least two bytes.
		/// </summary>
		public bool IsWaitCode { get { return mDirection == "WAIT"; } }

		public virtual int GetCodeTime ( )
		{
			return 0;
		}

		/// <summary>
		/// Rounds the last edge time to an int, with 0 when there is no code or no edges; it needs
		/// a subclass whose GetEdgeTimes returns a list.
		/// </summary>
		protected int GetCodeTimeOfLastEdge ( )
		{
			if ( mCode == null ) return 0;
			List<double> d = this.GetEdgeTimes ( );
			if ( d.Count > 0 ) return ( int ) Math.Round ( d [ d.Count - 1 ], 0 );
			return 0;
		}

		public virtual void SetCodeLength ( int length ) { }


		public override int GetHashCode ( )
		{
			return base.GetHashCode ( );
		}

		internal virtual void TestCodeOnFlasher ( byte flasherNr, ClsCom com, CarrierType modulatie ) { }
		internal virtual string TestCodeOnRS232( SerialPort sp ) { return "ok"; }
		internal virtual string TestCodeOnIP(TcpClient client, bool cr, bool lf, SetTelnetConsoleCallback consoleCallbackHandler, bool isAsciiComms)  { return "ok"; }

		/// <summary>
		/// An object that is not a part gets -1, so this part sorts before it.
		/// </summary>
		public int CompareTo ( object obj )
		{
			if ( !( obj is SerialCodePart ) ) return -1;
			SerialCodePart s = ( SerialCodePart ) obj;
			return this.mVolgNr.CompareTo ( s.mVolgNr );
		}

		/// <summary>
		/// Equal means the same number, the same direction and either both codes null or the same
		/// bytes in the same order.
		/// </summary>
		public override bool Equals ( object obj )
		{
			if ( !( obj is SerialCodePart ) ) return false;
			SerialCodePart s = ( SerialCodePart ) obj;
			if ( !( this.mVolgNr == s.mVolgNr ) ) return false;
			if ( !s.mDirection.Equals ( this.mDirection ) ) return false;
			// XOR is true when exactly one side is null, and that case alone decides inequality
			// here.
			if ( mCode == null ^ s.mCode == null ) return false; //XOR
			if ( mCode != null )
			{
				if ( !( s.mCode.Length == mCode.Length ) ) return false;
				for ( int i = 0; i < this.mCode.Length; i++ )
				{
					if ( !( s.mCode [ i ] == this.mCode [ i ] ) ) return false;
				}
			}
			return true;
		}

		/// <summary>
		/// For SND parts, strips one trailing LF and then one trailing CR, and appends CR and then
		/// LF as requested: "AB\r\n" with cr false and lf true becomes "AB\n"; a null code becomes
		/// empty or only the line ending.
		/// </summary>
		internal void CheckCarriageReturnAndLineFeed ( bool cr, bool lf )
		{
			if ( mDirection == "SND" )
			{
				List<byte> b = new List<byte> ( this.mCode ?? new byte [ 0 ] );
				if ( b.Count > 0 && b [ b.Count - 1 ] == 10 ) b.RemoveAt ( b.Count - 1 );
				if ( b.Count > 0 && b [ b.Count - 1 ] == 13 ) b.RemoveAt ( b.Count - 1 );

				if ( cr ) b.Add ( 0x0D );
				if ( lf ) b.Add ( 0x0A );
				this.mCode = b.ToArray ( );
			}
		}

		/// <summary>
		/// Also strips the line ending from mCode: "AB\r\n" keeps both flags and leaves "AB", while
		/// "AB\n" clears cr and leaves "AB"; the CR test runs after the LF removal.
		/// </summary>
		internal void GetCarriageReturnAndLineFeed ( ref bool cr, ref bool lf )
		{
			if ( mDirection == "SND" )
			{
				List<byte> b = new List<byte> ( mCode ?? new byte [ 0 ] );
				if ( b.Count > 0 && b [ b.Count - 1 ] == 10 ) b.RemoveAt ( b.Count - 1 );
				else
					lf = false;
				if ( b.Count > 0 && b [ b.Count - 1 ] == 13 ) b.RemoveAt ( b.Count - 1 );
				else
					cr = false;
				mCode = b.ToArray ( );
			}
		}

		internal virtual void SetCodeBytes ( byte [] bytes )
		{
			mCode = bytes;
		}

		internal virtual void SetCodeBytesFromCopy ( byte[] bytes )
		{
			this.SetCodeBytes( bytes );
		}

		public virtual byte [] GetCodeBytes ( )
		{
			return mCode;
		}

		public virtual List<double> GetEdgeTimes ( ) { return null; }

		internal virtual SerialCodePart ConvertToIrCookie ( byte frequency )
		{
			throw new InvalidCodePartTypeException ( );
		}

		public int GetWaitByte ( )
		{
			return mCode [ 1 ];
		}

		public void SetWaitByte ( byte wait )
		{
			mCode [ 1 ] = wait;
		}

		/// <summary>
		/// Protected, so instances come only from the subclasses.
		/// </summary>
		protected SerialCodePart ( )
		{
		}
	}
}
