using System;

namespace SVJManazer.Data
{
    /// <summary>
    /// Druh čísla jednotky dle KN
    /// </summary>
    public class TypJednotky : ObecnyObjekt
    {
        /// <summary>
        /// Je byt
        /// </summary>
        public bool JeBytova { get; set; }

        /// <summary>
        /// Je garáž nebo parkování
        /// </summary>
        public bool JeGaraz { get; set; }

        public override bool Equals(object other)
        {
            if (other == null || GetType() != other.GetType())
            {
                return false;
            }

            var o = (TypJednotky)other;

            // Equal by Id or by the same name and flags. The hash below uses only the name and
            // flags, so two types with different Ids that are equal by content hash alike.
            if (Id == o.Id || (Nazev == o.Nazev && JeBytova == o.JeBytova && JeGaraz == o.JeGaraz))
                return true;

            return false;
        }

        protected bool Equals(TypJednotky other)
        {
            return base.Equals(other) && string.Equals(Nazev, other.Nazev) && JeBytova == other.JeBytova && JeGaraz == other.JeGaraz;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Nazev != null ? Nazev.GetHashCode() : 0;
                // 397 is an odd prime multiplier. The unchecked block lets the multiplication wrap
                // on overflow instead of throwing.
                hashCode = (hashCode * 397) ^ JeBytova.GetHashCode();
                hashCode = (hashCode * 397) ^ JeGaraz.GetHashCode();
                return hashCode;
            }
        }

        public override string ToString()
        {
            return Nazev;
        }

        public TypJednotky()
        {
        }

        public TypJednotky(Guid id, string nazev, bool jeBytova, bool jeGaraz)
        {
            Id = id;
            Nazev = nazev;
            JeBytova = jeBytova;
            JeGaraz = jeGaraz;
        }
    }
}
