namespace be.cyladex.prosoft.Classes.cloud.Attribute
{
    /// <summary>
    /// Host key types of a relay server. The lowercase names are matched against the SSH host key
    /// name, so they must stay lowercase.
    /// </summary>
    public enum KeySignatureType
    {
        dsa = 0,
        sha256 = 1,
        ed25519 = 2,
        rsa = 3
    }
}
