/*
 * Signs a licence string with a built-in RSA private key and returns the signature as Base64. The
 * key parameters are filled in, imported into a new RSACryptoServiceProvider, and then used to
 * SHA1-hash and sign the string's ASCII bytes.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using be.cyladex.communication.Interfaces;

namespace be.cyladex.prosoft.Communication
{
	public class TdsProsoftSignProvider : ISignKeyProvider
	{
		public string GetSignedKey(string licenceString)
		{
			// Encoding.ASCII turns any character outside ASCII into '?' before signing.
			byte[] key = Encoding.ASCII.GetBytes(licenceString);

			RSAParameters rsaParams;
			rsaParams = new RSAParameters();

			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

			rsaParams.Modulus = Convert.FromBase64String("<RSA_MODULUS_BASE64>");
			rsaParams.Exponent = Convert.FromBase64String("AQAB");

			rsaParams.D = Convert.FromBase64String("<RSA_D_BASE64>");
			rsaParams.DP = Convert.FromBase64String("<RSA_DP_BASE64>");
			rsaParams.DQ = Convert.FromBase64String("<RSA_DQ_BASE64>");
			rsaParams.Q = Convert.FromBase64String("<RSA_Q_BASE64>");
			rsaParams.P = Convert.FromBase64String("<RSA_P_BASE64>");
			rsaParams.InverseQ = Convert.FromBase64String("<RSA_INVERSEQ_BASE64>");

			// Import happens only after every private field is set, so SignData has the full
			// private key.
			rsa.ImportParameters(rsaParams);
			byte[] signature = rsa.SignData(key, "SHA1");

			return Convert.ToBase64String(signature);
		}
	}
}
