using SVJManazer.Data;

namespace SVJManazer.Data
{
    /// <summary>
    /// Reprezentuje patro v budově SVJ, resp. v bytovém domě.
    /// </summary>
    public class Patro : ObecnyObjekt
    {
        public Patro()
        {
            // A floor with no name gets "0".
            if (string.IsNullOrEmpty(Nazev))
            {
                this.Nazev = "0";
            }
        }

        public string CestaKObrazku { get; set; }

        public override string ToString()
        {
            return Nazev;
        }
    }
}
