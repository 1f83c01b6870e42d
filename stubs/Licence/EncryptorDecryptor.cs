// Stand-in for the licence-key decryption, which is not part of these sources. Keys are issued
// by the vendor; this build cannot read them, so Decrypt refuses every key by returning the
// empty string, which its callers treat as an invalid key.
namespace SVJManazer.Data
{
    public static class EncryptorDecryptor
    {
        public static string Decrypt(string sifrovanyText)
        {
            return string.Empty;
        }
    }
}
