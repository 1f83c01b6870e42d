/*
 * Code-list item identified by Id and Nazev.
 */
using SVJManazer.Data;
using System;

namespace SVJManazer.Data
{
    public class TypRozuctovani : ObecnyObjekt
    {
        public TypRozuctovani()
        {
        }

        public TypRozuctovani(Guid id, string nazev)
        {
            this.Id = id;
            this.Nazev = nazev;
        }

        public override bool Equals(object other)
        {
            if (other == null || this.GetType() != other.GetType())
            {
                return false;
            }

            TypRozuctovani polozka = (TypRozuctovani)other;
            // Same runtime type plus either a matching Id or a matching Nazev counts as equal, so
            // items with different Ids but one name compare equal.
            return this.Id == polozka.Id || this.Nazev == polozka.Nazev;
        }

        /// <summary>
        /// This protected overload is stricter: it needs base equality and the same Nazev.
        /// </summary>
        protected bool Equals(TypRozuctovani other)
        {
            return base.Equals(other) && string.Equals(this.Nazev, other.Nazev);
        }

        public override string ToString()
        {
            return this.Nazev;
        }
    }
}
