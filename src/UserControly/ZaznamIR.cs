/*
 * Holds one found person record, with an address and a flag saying whether the match came by RC or
 * ICO.
 */
using System.Drawing.Drawing2D;

namespace SVJManazer.UserControly
{
    public class ZaznamIR
    {
        public Data.Osoba Osoba { get; set; }
        public string Adresa { get; set; }
        public bool NalezenoPodleRCNeboICO { get; set; }
        /// <summary>
        /// The constructor does not set this property, so it stays null until it is assigned.
        /// </summary>
        public string TextZaznamuVIR { get; set; }

        public ZaznamIR(Data.Osoba _osoba, string _adresa, bool _nalezenoPodleRCNeboICO)
        {
            Osoba = _osoba;
            Adresa = _adresa;
            NalezenoPodleRCNeboICO = _nalezenoPodleRCNeboICO;
        }
    }
}
