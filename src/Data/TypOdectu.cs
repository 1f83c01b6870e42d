/*
 * Code-list item identified by Id and Nazev.
 */
using SVJManazer.Data;
using System;

namespace SVJManazer.Data
{
    public class TypOdectu : ObecnyObjekt
    {
        public TypOdectu()
        {
        }

        public TypOdectu(Guid id, string nazev)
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

            TypOdectu polozka = (TypOdectu)other;
            // Same runtime type plus either a matching Id or a matching Nazev counts as equal, so
            // differing Ids with one shared name still match.
            return this.Id == polozka.Id || this.Nazev == polozka.Nazev;
        }

        /// <summary>
        /// This protected overload is stricter: it needs base equality and the same Nazev.
        /// </summary>
        protected bool Equals(TypOdectu other)
        {
            return base.Equals(other) && string.Equals(this.Nazev, other.Nazev);
        }

        public override string ToString()
        {
            return this.Nazev;
        }
    }
}
