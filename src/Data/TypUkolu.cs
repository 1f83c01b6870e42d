/*
 * Code-list item for task types, whose name also classifies the type through two flags.
 */
using SVJManazer.Data;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    public class TypUkolu : ObecnyObjekt
    {
        public TypUkolu()
        {
        }

        public TypUkolu(Guid id, string nazev)
        {
            this.Id = id;
            this.Nazev = nazev;
        }

        /// <summary>
        /// Nazev is lower-cased before the substring test, so any name containing "rekl" in any
        /// letter case sets JeReklamace.
        /// </summary>
        [XmlIgnore]
        public bool JeReklamace => Nazev.ToLower().Contains("rekl");

        /// <summary>
        /// Both spellings are accepted, so the accent on "úkol" is optional.
        /// </summary>
        [XmlIgnore]
        public bool JeUkol => Nazev.ToLower().Contains("úkol") || Nazev.ToLower().Contains("ukol");

        public override bool Equals(object other)
        {
            if (other == null || this.GetType() != other.GetType())
            {
                return false;
            }

            TypUkolu polozka = (TypUkolu)other;
            // Same runtime type plus either a matching Id or a matching Nazev counts as equal.
            return this.Id == polozka.Id || this.Nazev == polozka.Nazev;
        }

        protected bool Equals(TypUkolu other)
        {
            return base.Equals(other) && string.Equals(this.Nazev, other.Nazev);
        }

        public override string ToString()
        {
            return this.Nazev;
        }
    }
}
