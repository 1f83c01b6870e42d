using System;

namespace SVJManazer.Data
{
    /// <summary>
    /// Druh vazby osoby k jednotce
    /// </summary>
    public class TypVazby : ObecnyObjekt
    {
        /// <summary>
        /// Je primární
        /// </summary>
        public bool JePrimarni { get; set; }

        public override string ToString()
        {
            return Nazev;
        }

        public TypVazby()
        {
        }

        /// <summary>
        /// Lets a codebook entry keep a fixed Id in place of the random one from the base
        /// constructor.
        /// </summary>
        public TypVazby(Guid id, string nazev, bool jePrimarni)
        {
            Id = id;
            Nazev = nazev;
            JePrimarni = jePrimarni;
        }
    }
}
