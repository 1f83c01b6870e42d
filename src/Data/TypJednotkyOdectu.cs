/*
 * Code-list item identified by Id and Nazev.
 */
using SVJManazer.Data;
using System;

namespace SVJManazer.Data
{
    public class TypJednotkyOdectu : ObecnyObjekt
    {
        public TypJednotkyOdectu()
        {
        }

        public TypJednotkyOdectu(Guid id, string nazev)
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

            TypJednotkyOdectu polozka = (TypJednotkyOdectu)other;
            // Same runtime type plus either a matching Id or a matching Nazev is enough, so two
            // items with different Ids but the same name compare equal.
            return this.Id == polozka.Id || this.Nazev == polozka.Nazev;
        }

        /// <summary>
        /// This protected overload is stricter: it needs base equality and the same Nazev.
        /// </summary>
        protected bool Equals(TypJednotkyOdectu other)
        {
            return base.Equals(other) && string.Equals(this.Nazev, other.Nazev);
        }

        public override string ToString()
        {
            return this.Nazev;
        }
    }
}
