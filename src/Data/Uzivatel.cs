/*
 * Holds a login, a salted password hash and a list of right names, and checks passwords and rights
 * against them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    public class Uzivatel
    {
        public const string PRAVO_CIST_SOUKROME_UDAJE = "CIST_SOUKROME_UDAJE";
        public const string PRAVO_MENIT_A_VYTVARET_NOVE_POLOZKY = "MENIT_A_VYTVARET_NOVE_POLOZKY";
        public const string PRAVO_MENIT_NASTAVENI = "MENIT_NASTAVENI";

        public Uzivatel()
        {
            this.Login = string.Empty;
            this.ZasifrovaneHeslo = string.Empty;
            this.Prava = new List<string>();
        }

        public string Login { get; set; }
        public string ZasifrovaneHeslo { get; set; }
        public List<string> Prava { get; set; }

        [XmlIgnore]
        public string PravaString => this.Prava != null ? string.Join(", ", this.Prava) : string.Empty;

        public void NastavHeslo(string heslo)
        {
            byte[] salt;
            // A fresh 16-byte random salt feeds PBKDF2 with 10000 iterations to produce 20 bytes.
            // Salt and hash are stored together as 36 bytes, Base64 encoded to 48 characters.
            new RNGCryptoServiceProvider().GetBytes(salt = new byte[16]);
            var pbkdf2 = new Rfc2898DeriveBytes(heslo, salt, 10000);
            byte[] hash = pbkdf2.GetBytes(20);
            byte[] hashBytes = new byte[16 + 20];
            Array.Copy(salt, 0, hashBytes, 0, 16);
            Array.Copy(hash, 0, hashBytes, 16, 20);
            this.ZasifrovaneHeslo = Convert.ToBase64String(hashBytes);
        }

        public bool PorovnejHeslo(string heslo)
        {
            try
            {
                // The first 16 decoded bytes are the salt, so the hash is recomputed with the same
                // salt and iteration count and compared byte by byte against bytes 16 to 35.
                byte[] hashBytes = Convert.FromBase64String(this.ZasifrovaneHeslo);
                byte[] salt = new byte[16];
                Array.Copy(hashBytes, 0, salt, 0, 16);
                var pbkdf2 = new Rfc2898DeriveBytes(heslo, salt, 10000);
                byte[] hash = pbkdf2.GetBytes(20);
                for (int i = 0; i < 20; i++)
                {
                    if (hashBytes[i + 16] != hash[i])
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while decoding or splitting the stored value, such as text that is
                // not Base64 or is too short, is reported as a mismatch.
                return false;
            }
            return true;
        }

        public void PridejPravo(string pravo)
        {
            // Adding a right that is already present does nothing, so each name appears once.
            if (this.Prava.All(p => p != pravo))
            {
                this.Prava.Add(pravo);
            }
        }

        public void SmazPravo(string pravo)
        {
            // Removes every copy of the named right; an absent name changes nothing.
            this.Prava.RemoveAll(p => p == pravo);
        }

        public bool MaPravo(string pravo)
        {
            return this.Prava.Any(p => p == pravo);
        }
    }
}
