/*
 * Describes one cash-box entry with its date, a signed amount and the Id of the linked person,
 * whose display name is cached in OsobaString.
 */
using SVJManazer.Data;
using System;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    /// <summary>
    /// Reprezentuje pokladní výdaj nebo příjem.
    /// </summary>
    public class PokladniVydajPrijem : ObecnyObjekt
    {
        public PokladniVydajPrijem()
        {
        }

        public DateTime Datum { get; set; }

        public double Castka { get; set; }

        public Guid IdOsoby { get; set; }

        public string OsobaString { get; set; }

        /// <summary>
        /// Negative amounts are expenses; zero counts as income.
        /// </summary>
        [XmlIgnore]
        public bool JeVydaj => Castka < 0;

        public override string ToString()
        {
            return this.Nazev;
        }
    }
}
