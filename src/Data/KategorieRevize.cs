using System;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    public class KategorieRevize : ObecnyObjekt
    {
        public KategorieRevize()
        {
        }

        public KategorieRevize(Guid id, string nazev)
        {
            Id = id;
            Nazev = nazev;
        }

        // Práce se seznamy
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
                var typ = (KategorieRevize)other;

                // Two categories count as equal when either the Id or the name matches. List
                // lookups such as Contains or Remove therefore also match a different category
                // with the same name, and GetHashCode uses only the name to agree.
                return (Id == typ.Id) || (Nazev == typ.Nazev);
            }
        }

        protected bool Equals(KategorieRevize other)
        {
            return base.Equals(other) && string.Equals(Nazev, other.Nazev);
        }

        public override int GetHashCode() => (Nazev ?? string.Empty).GetHashCode();

        /// <summary>
        /// Přepsaná metoda ToString aby vypisovala název místo přetypovaného názvu třídy
        /// </summary>
        /// <returns></returns>
        public override string ToString() => Nazev;
    }
}
