/*
 * Serves as the common base for the stored data objects, giving each a Guid identity, a name,
 * notes, tags, a colour and a list of links. The constructor creates a fresh Id and fills every
 * list and text field, so code reading them needs no null checks on a new object. Equality and the
 * hash code both use only Id, and the tag text property converts between a single comma-separated
 * string and the Tagy list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    /// <summary>
    /// Předek pro všechny objekty, které jsou ukládány do databáze
    /// </summary>
    public class ObecnyObjekt
    {
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Název
        /// </summary>
        public string Nazev { get; set; }

        /// <summary>
        /// Poznámky
        /// </summary>
        public string Poznamky { get; set; }

        /// <summary>
        /// Přiložené odkazy
        /// </summary>
        public List<Odkaz> Odkazy { get; set; }

        /// <summary>
        /// Barva pro výrazné  rozlišení
        /// </summary>
        public string Barva { get; set; }

        /// <summary>
        /// Tagy do objektu
        /// </summary>
        public List<string> Tagy { get; set; }

        /// <summary>
        /// Je vybraný
        /// </summary>
        [XmlIgnore]
        public bool Vybrany { get; set; }

        /// <summary>
        /// Poznámky bez nového rádku
        /// </summary>
        [XmlIgnore]
        public string PoznamkyBezNovychRadku
        {
            get
            {
                // Environment.NewLine is replaced first, so on Windows "a\r\nb" becomes "a, b".
                // Poznamky must not be null here; the constructor sets it to an empty string.
                return Poznamky.Replace(Environment.NewLine, ", ").Replace("\n", ", ").Replace("\r\n", ", ");
            }
        }

        [XmlIgnore]
        public Brush Foreground
        {
            // A new black brush is created on every read, so the text colour is the same for every
            // object.
            get { return new SolidColorBrush(Colors.Black); }
        }


        /// <summary>
        /// Výpis tagu do stringu
        /// </summary>
        [XmlIgnore]
        public string TagyString
        {
            get
            {
                if (Tagy != null)
                {
                    return string.Join(", ", Tagy);
                }

                return string.Empty;
            }
            set
            {
                // Clearing first makes the setter replace the tag list rather than add to it; an
                // empty or null value leaves no tags.
                Tagy.Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    // Spaces are stripped before splitting, so "a, b;c" gives ["a","b","c"], and
                    // "my tag" becomes "mytag". RemoveEmptyEntries drops the gaps left by ",,".
                    var tempTagy = value.Replace(" ", "").Split(new[] { ",", ", ", ";", "; ", "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                    Tagy.AddRange(tempTagy);
                }
            }
        }


        /// <summary>
        /// Přidat odkaz
        /// </summary>
        public void PridejOdkaz(string nazev, string cesta)
        {
            Odkazy.Add(new Odkaz(nazev, cesta));
        }

        /// <summary>
        /// Vrátí poděděné pole odkazů
        /// </summary>
        public List<Odkaz> VratOdkazy()
        {
            return Odkazy;
        }

        /// <summary>
        /// Metoda, která odstraní odkaz z objektu
        /// </summary>
        public void SmazOdkaz(Odkaz odkazKeSmazani)
        {
            for (int i = 0; i < Odkazy.Count; i++)
            {
                if (Odkazy[i].Cesta == odkazKeSmazani.Cesta && Odkazy[i].Nazev == odkazKeSmazani.Nazev)
                {
                    Odkazy.Remove(Odkazy[i]);
                    // Stepping back keeps the element that shifted into index i from being
                    // skipped, so every entry with the same path and name is removed.
                    i--;
                }
            }
        }

        public override string ToString()
        {
            return Nazev;
        }

        public override bool Equals(object other)
        {
            if (other == null || GetType() != other.GetType())
            {
                return false;
            }

            var o = (ObecnyObjekt)other;

            // Two objects of the same runtime type are equal exactly when their Ids match,
            // whatever their other fields hold.
            return Id == o.Id;
        }

        protected bool Equals(ObecnyObjekt other)
        {
            return Id.Equals(other.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public ObecnyObjekt()
        {
            // Each new object gets a unique Id; a deserializer that sets Id afterwards replaces it
            // with the stored value.
            Id = Guid.NewGuid();
            Odkazy = new List<Odkaz>();
            Poznamky = string.Empty;
            Tagy = new List<string>();
            // The colour is kept as text, by default the string form of transparent.
            Barva = Colors.Transparent.ToString();
        }
    }
}
