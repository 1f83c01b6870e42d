using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    public class Sluzba : Osoba
    {
        public Sluzba()
        {
            TypySluzby = new List<TypSluzby>();
            SouvisejiciDomy = new List<Guid>();
        }

        // Typ služby (software, domovník, ...)
        public List<TypSluzby> TypySluzby { get; set; }

        // Spojeni s domem, ke kterému se služba vztahuje
        public List<Guid> SouvisejiciDomy { get; set; }

        #region Zobrazení na mřížce

        // Vrátí String všech vybraných kategorií do domů
        [XmlIgnore]
        public string KategorieString => string.Join(", ", TypySluzby.Select(s => s.Nazev));

        #endregion
        public override bool Equals(object other)
        {
            // Checks that the other object is null and that both  
            // objects are the same type.  
            if (other == null || GetType() != other.GetType())
            {
                return false;
            }
            else
            {
                // Return true if the fields match:  
                var sluzba = (Sluzba)other;

                // Two services are equal when the Ids match, or the IČO is non-empty and matches,
                // or company, surname and first name all match ignoring case.
                if (Id != sluzba.Id)                                 // Pokud se neshoduje Id
                {
                    if (string.IsNullOrEmpty(Ico) || Ico != sluzba.Ico)    // a neshoduje se IČO
                    {
                        // Null and empty differ here, so a null company never equals an empty one.
                        if (Firma?.ToLower() == sluzba.Firma?.ToLower())   //Pokud se shoduje Firma
                        {
                            if (Prijmeni?.ToLower() == sluzba.Prijmeni?.ToLower()) // Pokud se shoduje příjmení
                            {   // a Jméno, vrať true
                                return (Jmeno?.ToLower() == sluzba.Jmeno?.ToLower());
                            }
                        }
                        return false;
                    }
                    return true;
                }
                else
                {
                    return true;
                }

            }
        }

        protected bool Equals(Sluzba other)
        {
            // The operator || binds weaker than &&, so matching IČO alone makes this true.
            return base.Equals(other) &&
              string.Equals(Prijmeni, other.Prijmeni) && 
              string.Equals(Jmeno, other.Jmeno) &&
              string.Equals(Firma, other.Firma) || string.Equals(Ico, other.Ico); 

        }

        /// <summary>
        /// Přepsaná metoda ToString aby vypisovala jméno a příjmení místo přetypovaného názvu třídy
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Example: company "X", surname "Novák", first name "Jan" gives "X (Novák Jan)". The
            // brackets appear only when a company and at least one name part are both present.
            string value = Firma;
            if (!string.IsNullOrEmpty(Firma))
                if (!(string.IsNullOrEmpty(Jmeno) && string.IsNullOrEmpty(Prijmeni)))
                    value += " (";

            value += Prijmeni;
            if (!string.IsNullOrEmpty(Prijmeni) && !string.IsNullOrEmpty(Jmeno))
                value += " ";

            value += Jmeno;

            if (!string.IsNullOrEmpty(Firma))
                if (!(string.IsNullOrEmpty(Jmeno) && string.IsNullOrEmpty(Prijmeni)))
                    value += ")";

            return value;
        }
    }
}
