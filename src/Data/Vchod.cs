using SVJManazer.Data;

namespace SVJManazer.Data
{
    /// <summary>
    /// Reprezentuje vchod do SVJ, resp. na pozemek.
    /// </summary>
    public class Vchod : ObecnyObjekt
    {
        /// <summary>
        /// All data comes from ObecnyObjekt.
        /// </summary>
        public Vchod()
        {
        }
    }
}
