/*
 * Holds the parts of one received serial message in an ordered list and lets callers reach a part
 * by position or by its name, such as STRING, ZONE or VOL. Parts are appended in arrival order
 * through the constructor, AddRS232ReceiveCodePart or AddSerialRcvCodePartToList. Every named
 * getter goes through one linear search and then reads one field of the found part, giving null or
 * 0 when no part has that name. Equals and WriteRcvCode both walk the list in that order, so the
 * order of appends decides both equality and the written output.
 */
using System;
using be.cyladex.irtable.irtable;
using System.IO;
using System.Collections.Generic;

namespace be.cyladex.irtable.irtable {
	public class SerialReceiveCode
	{
		/// <summary>
		/// Passed unchanged to every part's WriteCode by WriteRcvCode; no constructor sets it, so
		/// it stays 0 until a caller assigns it, and Clone copies it.
		/// </summary>
		public int VolgNr;
		/// <summary>
		/// Position in this list matters to Equals, GetRcvCodePart, RemoveRcvCodePart and
		/// WriteRcvCode.
		/// </summary>
		private List<ReceiveCodePart> mSerialCodePartList = new List<ReceiveCodePart> ();

		/// <summary>
		/// Starts the list with a single part; lengte must parse as an int, otherwise Int32.Parse
		/// throws and no object is created.
		/// </summary>
		public SerialReceiveCode (String name, String dispname, String device
	                            , String volgNr, String znNr, String dataencoding, String payloadEncoding
		                        , String p2, String p3, String p4, String p5, String lengte, byte[] bytes)
		{
			ReceiveCodePart c = new ReceiveCodePart (name, dispname, device, znNr
				, dataencoding, payloadEncoding, p2, p3, p4, p5, Int32.Parse (lengte), bytes);
			mSerialCodePartList.Add (c);
		}

		/// <summary>
		/// Creates an empty code; Clone uses this and then fills the list itself.
		/// </summary>
		public SerialReceiveCode ()
		{
		}

		/// <summary>
		/// Appends one more part after those already present, with the same parsing rule for lengte
		/// as the constructor.
		/// </summary>
		public void AddRS232ReceiveCodePart (String name, String dispname, String device, String volgNr
		                                   , String znNr, String dataencoding, String payloadEncoding, String p2
		                                   , String p3, String p4, String p5, String lengte, byte[] bytes)
		{
			ReceiveCodePart c = new ReceiveCodePart (name, dispname, device, znNr
				, dataencoding, payloadEncoding, p2, p3, p4, p5, Int32.Parse (lengte), bytes);
			mSerialCodePartList.Add (c);
		}

		public override bool Equals (System.Object obj)
		{
			// Check for null values and compare run-time types.
			if (obj == null || obj.GetType() != this.GetType())
				return false;

			SerialReceiveCode c = (SerialReceiveCode) obj;
			// short check first
			if (c.GetRcvCodePartCount () != this.GetRcvCodePartCount ())
				return false;

			// Parts are compared pairwise by index, so two codes holding the same parts in a
			// different order are not equal.
			for (int i = 0; i < this.GetRcvCodePartCount (); i++) {
				if (!this.mSerialCodePartList [i].Equals (c.mSerialCodePartList [i]))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Builds a new list and fills it with each part's own Clone() result, so adding or
		/// removing parts on the copy leaves this list unchanged.
		/// </summary>
		public SerialReceiveCode Clone(){
			SerialReceiveCode c = new SerialReceiveCode ();
			c.VolgNr = this.VolgNr;
			for (int i = 0; i < this.mSerialCodePartList.Count; i++) 
				c.mSerialCodePartList.Add (this.mSerialCodePartList[i].Clone ());
			return c;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public void RemoveRcvCodePart(int i){
			// i must be 0 to Count-1, otherwise List.RemoveAt throws ArgumentOutOfRangeException;
			// later parts shift down one place.
			mSerialCodePartList.RemoveAt (i);
		}

		public void DeleteAllCodeParts(){
			mSerialCodePartList.Clear ();
		}

		/// <summary>
		/// Null is ignored, so this method never puts a null entry in the list.
		/// </summary>
		public void AddSerialRcvCodePartToList(ReceiveCodePart rcvp){
			if (rcvp != null)
				mSerialCodePartList.Add (rcvp);
		}

		public int GetRcvCodePartCount(){
			return mSerialCodePartList.Count;
		}

		/// <summary>
		/// An index at or past the end yields null, but a negative index still reaches the list
		/// indexer and throws.
		/// </summary>
		public ReceiveCodePart GetRcvCodePart(int i){
			if (i >= mSerialCodePartList.Count) {
				return null;
			}
			return mSerialCodePartList [i];
		}

		/// <summary>
		/// Each named getter asks GetCodePart for a fixed name; when two parts share a name, the
		/// earlier one wins.
		/// </summary>
		public ReceiveCodePart GetStringPart(){
			return GetCodePart ("STRING");
		}

		public ReceiveCodePart GetSamplePart(){
			return GetCodePart ("SAMPLE");
		}

		public ReceiveCodePart GetZonePart(){
			return GetCodePart ("ZONE");
		}

		public ReceiveCodePart GetSrcPart(){
			return GetCodePart ("SRC");
		}

		public ReceiveCodePart GetPwrPart(){
			return GetCodePart ("PWR");
		}

		public ReceiveCodePart GetVolPart(){
			return GetCodePart ("VOL");
		}

		public ReceiveCodePart GetLine1Part(){
			return GetCodePart ("LINE1");
		}

		public ReceiveCodePart GetLine2Part(){
			return GetCodePart ("LINE2");
		}

		/// <summary>
		/// Linear search in list order using string Equals, which is case-sensitive; returns the
		/// first match or null, and the DispName, DataEncoding, PayloadEncoding and Codebytes
		/// helpers pass that null on.
		/// </summary>
		private ReceiveCodePart GetCodePart(String name){
			foreach (ReceiveCodePart i in mSerialCodePartList) {
				if (i.mName.Equals(name))
					return i;
			}
			return null;
		}

		public String GetStringDispName(){
			return GetPartDispName (GetStringPart ());
		}

		public String GetZoneDispName(){
			return GetPartDispName (GetZonePart ());
		}

		public String GetSrcDispName(){
			return GetPartDispName (GetSrcPart ());
		}

		public String GetPwrDispName(){
			return GetPartDispName (GetPwrPart ());
		}

		public String GetVolDispName(){
			return GetPartDispName (GetVolPart ());
		}

		public String GetLine1DispName(){
			return GetPartDispName (GetLine1Part ());
		}

		public String GetLine2DispName(){
			return GetPartDispName (GetLine2Part ());
		}

		private String GetPartDispName(ReceiveCodePart part){
			if (part != null)
				return part.mDispname;
			return null;
		}

		public String GetStringDataEncoding(){
			return GetPartDataEncoding (GetStringPart ());
		}

		public String GetZoneDataEncoding(){
			return GetPartDataEncoding (GetZonePart ());
		}

		public String GetSrcDataEncoding(){
			return GetPartDataEncoding (GetSrcPart ());
		}

		public String GetPwrDataEncoding(){
			return GetPartDataEncoding (GetPwrPart ());
		}

		public String GetVolDataEncoding(){
			return GetPartDataEncoding (GetVolPart ());
		}

		public String GetLine1DataEncoding(){
			return GetPartDataEncoding (GetLine1Part ());
		}

		public String GetLine2DataEncoding(){
			return GetPartDataEncoding (GetLine2Part ());
		}

		private String GetPartDataEncoding(ReceiveCodePart part){
			if (part != null)
				return part.mDataencoding;
			return null;
		}

		public String GetStringPayloadEncoding(){
			return GetPartPayloadEncoding (GetStringPart ());
		}

		public String GetZonePayloadEncoding(){
			return GetPartPayloadEncoding (GetZonePart ());
		}

		public String GetSrcPayloadEncoding(){
			return GetPartPayloadEncoding (GetSrcPart ());
		}

		public String GetPwrPayloadEncoding(){
			return GetPartPayloadEncoding (GetPwrPart ());
		}

		public String GetVolPayloadEncoding(){
			return GetPartPayloadEncoding (GetVolPart ());
		}

		public String GetLine1PayloadEncoding(){
			return GetPartPayloadEncoding (GetLine1Part ());
		}

		public String GetLine2PayloadEncoding(){
			return GetPartPayloadEncoding (GetLine2Part ());
		}

		private String GetPartPayloadEncoding(ReceiveCodePart part){
			if (part != null)
				return part.mPayloadEncoding;
			return null;
		}

		public byte[] GetStringCodebytes(){
			return GetPartCodeBytes (GetStringPart ());
		}

		public byte[] GetSampleCodebytes(){
			return GetPartCodeBytes (GetSamplePart ());
		}

		public byte[] GetZoneCodebytes(){
			return GetPartCodeBytes (GetZonePart ());
		}

		public byte[] GetSrcCodebytes(){
			return GetPartCodeBytes (GetSrcPart ());
		}

		public byte[] GetPwrCodebytes(){
			return GetPartCodeBytes (GetPwrPart ());
		}

		public byte[] GetVolCodebytes(){
			return GetPartCodeBytes (GetVolPart ());
		}

		public byte[] GetLine1Codebytes(){
			return GetPartCodeBytes (GetLine1Part ());
		}

		public byte[] GetLine2Codebytes(){
			return GetPartCodeBytes (GetLine2Part ());
		}

		private byte[] GetPartCodeBytes(ReceiveCodePart part){
			if (part != null)
				return part.Code;
			return null;
		}

		public int GetStringLength(){
			return GetPartLength(GetStringPart ());
		}

		public int GetZoneLength(){
			return GetPartLength(GetZonePart ());
		}

		public int GetSrcLength(){
			return GetPartLength(GetSrcPart ());
		}

		public int GetPwrLength(){
			return GetPartLength(GetPwrPart ());
		}

		public int GetVolLength(){
			return GetPartLength(GetVolPart ());
		}

		public int GetLine1Length(){
			return GetPartLength(GetLine1Part ());
		}

		public int GetLine2Length(){
			return GetPartLength(GetLine2Part ());
		}

		/// <summary>
		/// Returns 0 for a missing part, so callers cannot tell an absent part from a part of
		/// length 0.
		/// </summary>
		private int GetPartLength(ReceiveCodePart part){
			if (part != null)
				return part.mLength;
			return 0;
		}

		/// <summary>
		/// One WriteCode call per part, in list order, each given this code's VolgNr and the same
		/// start and stop bytes.
		/// </summary>
		public void WriteRcvCode(StreamWriter w, String mProtocolAsString, byte mRecByteStart, byte mRecByteStop){
			foreach (ReceiveCodePart i in mSerialCodePartList) {
				i.WriteCode (w, mProtocolAsString, VolgNr, mRecByteStart, mRecByteStop);
			}
		}
	}
}
