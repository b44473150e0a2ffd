/*
 * Holds a license text and its Base64 signature, checks that signature against a fixed RSA public
 * key, and reads single fields out of the slash-separated license text. Each field getter splits
 * the text again on '/' and picks one position. The layout is therefore fixed by index: 0 central
 * type, 1 type, 2 second part of the code, 3 serial number, 4 version, 5 count. Equality compares
 * only the license text. WriteToNbt writes text and signature together as one record.
 */
namespace be.cyladex.nbtfile.doip {
	using System;
	using System.Text;
    using System.Security.Cryptography;

    public class TTLicense : NbtObject {
		private string mLicense;
		private string mSignature;

		public TTLicense(string lic, string sign) {
			mLicense = lic;
			mSignature = sign;
			String[] split = mLicense.Split('/');
		}

        /// <summary>
        /// Returns true only when mSignature, after Base64 decoding, is a valid RSA signature with
        /// SHA-1 over the ASCII bytes of the license text. A signature that is not valid Base64
        /// throws FormatException instead of returning false, and any non-ASCII character in the
        /// text is encoded as '?' before hashing.
        /// </summary>
        public bool CheckActivation()
        {
            RSAParameters publicKey = new RSAParameters();
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            string modulus = "0wEuX7eRrwhvEzqmZSzoeYSrzc9WJr50SgDUBExV2SbtLEiHV1QMpk/yJNo04+2jfEzy1VuKywU/XiVIY1hkkI6l5xS9g/N1Zln+rRm1bZO4mgINgHhrSj7tYJazgBOR9Nnop09Ifq1QDej5VGBCCgpmVg7ENj/7iXGI+0gU1Ds=";
            string exponent = "AQAB";
            publicKey.Modulus = Convert.FromBase64String(modulus);
            publicKey.Exponent = Convert.FromBase64String(exponent);
            // Only modulus and exponent are set, so the provider holds a public key that can
            // verify but not sign.
            rsa.ImportParameters(publicKey);
            // Encode text to an array of bytes.
            byte[] data_ = Encoding.ASCII.GetBytes(mLicense);
            // Decode the encoded signature.  
            byte[] signature_signed = Convert.FromBase64String(mSignature);
            return rsa.VerifyData(data_, "SHA1", signature_signed);
        }

		/// <summary>
		/// Like every field getter, this throws IndexOutOfRangeException when the text has too few
		/// '/'-separated fields.
		/// </summary>
		public string getType() {
			String[] split = mLicense.Split('/');
			return split[1];
		}


		/// <summary>
		/// For a text like "A/XYZ42/7/..." this returns "42-7", because the first three characters
		/// of field 1 are dropped; a field 1 shorter than three characters throws.
		/// </summary>
		public string getLicCode() {
			String[] split = mLicense.Split('/');
			return split[1].Substring(3) + "-" + split[2];
		}

		public string getCentraleType() {
			String[] split = mLicense.Split('/');
			return split[0];
		}

		public string getCentraleSn() {
			String[] split = mLicense.Split('/');
			return split[3];
		}

		/// <summary>
		/// int.Parse throws FormatException if field 5 is not a whole number.
		/// </summary>
		public int getCount() {
			String[] split = mLicense.Split('/');
			return int.Parse(split[5]);
		}

		public string getLicentie() {
			return mLicense;
		}

		public string getSignature() {
			return mSignature;
		}

		internal string getVersion() {
			String[] split = mLicense.Split('/');
			return split[4];
		}

		/// <summary>
		/// Two licenses are equal when their license texts match exactly; signatures are not
		/// compared, and a subclass instance never matches because the type must be exactly
		/// TTLicense.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj != null && obj.GetType() == typeof(TTLicense)) {
				TTLicense lic = (TTLicense)obj;
				if (lic.mLicense.Equals(mLicense))
					return true;
			}
			return false;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Switches on field 0: "TDS10200" gives 5, "TDS10009" gives 6, and any other text, an
		/// empty field included, gives 3.
		/// </summary>
		internal int getCentraleTypeAsInt() {
			switch (getCentraleType()) {
				case "TDS10200":{
						return 5;
					}
				case "TDS10009":{
						return 6;
					}
				default:{
						return 3;
					}
			}
		}
		public override void WriteToNbt(be.cyladex.nbtfile.classes.NbtStreamWriter stwr, DoipTable table) {

			// Writes one record tagged "L" holding the license text and signature, the same pair
			// the constructor takes.
			stwr.WriteData("L", this.getLicentie(), this.getSignature());
		}
		public override object Clone() {
			return this;
		}
	}
}
