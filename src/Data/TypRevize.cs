/*
 * A code-list entry for an inspection type, made of an id and a name and classified by
 * case-insensitive substrings of the name (revize, kontrola, and údržba with or without
 * diacritics).
 */
using System;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    public class TypRevize : ObecnyObjekt
    {
        public TypRevize()
        {
        }

        public TypRevize(Guid id, string nazev)
        {
            Id = id;
            Nazev = nazev;
        }

        [XmlIgnore] public bool JeRevize => Nazev.ToLower().Contains("revize");
    
        [XmlIgnore] public bool JeKontrola => Nazev.ToLower().Contains("kontrola");
    
        [XmlIgnore] public bool JeUdrzba => Nazev.ToLower().Contains("údržba") || Nazev.ToLower().Contains("udrzba");

        public override bool Equals(object other)
        {
            if (other == null || GetType() != other.GetType())
            {
                return false;
            }
            
            TypRevize otherTypRevize = (TypRevize)other;
            // Objects of exactly the same runtime type are equal when either their ids or their
            // names match, so a renamed entry with the same id still equals the original.
            return Id == otherTypRevize.Id || Nazev == otherTypRevize.Nazev;
        }

        protected bool Equals(TypRevize other)
        {
            return base.Equals(other) && string.Equals(Nazev, other.Nazev);
        }
        
        public override string ToString()
        {
            return Nazev;
        }
    }
}
