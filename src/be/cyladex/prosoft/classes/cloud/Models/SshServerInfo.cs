/*
 * Holds an SSH relay server's host name and one key fingerprint per key type. Each fingerprint is
 * tagged with KeySignatureAttribute, so code can find a fingerprint through reflection by its
 * KeySignatureType.
 */
using be.cyladex.prosoft.Classes.cloud.Attribute;
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class SshServerInfo
    {
        [JsonProperty("hostname")]
        public string ServerName { get; set; }

        [KeySignature(KeySignatureType.dsa)]
        [JsonProperty("dsaFingerprint")]
        public string DsaFingerPrint { get; set; }

        /// <summary>
        /// The ECDSA fingerprint is tagged KeySignatureType.sha256, so a lookup by type finds it
        /// under sha256.
        /// </summary>
        [KeySignature(KeySignatureType.sha256)]
        [JsonProperty("ecdsaFingerprint")]
        public string EcdsaFingerprint { get; set; }

        [KeySignature(KeySignatureType.ed25519)]
        [JsonProperty("ed25519Fingerprint")]
        public string Ed25519Fingerprint { get; set; }

        [KeySignature(KeySignatureType.rsa)]
        [JsonProperty("rsaFingerprint")]
        public string RsaFingerprint { get; set; }
    }
}
