using System;
using System.Collections.Generic;
using System.Linq;

namespace SVJManazer.Data
{
    public static class FiltrySluzeb
    {
        public static Sluzba VyfiltrujPodleId(this IEnumerable<Sluzba> sluzby, Guid idSluzby) => sluzby.FirstOrDefault(s => s.Id == idSluzby);

        /// <summary>
        /// A service belongs to the houses listed in SouvisejiciDomy; with no house selected none
        /// is returned.
        /// </summary>
        public static IEnumerable<Sluzba> VyfiltrujPodleVybranehoDomu(this IEnumerable<Sluzba> sluzby)
        {
            Dum dum = Databaze.VybranyDum;
            return dum == null ? Enumerable.Empty<Sluzba>() : sluzby.Where(s => s.SouvisejiciDomy.Contains(dum.Id));
        }

        /// <summary>
        /// Searches what the person search searches, and the service categories. hledanyText must
        /// already be lowercase.
        /// </summary>
        public static IEnumerable<Sluzba> VyfiltrujPodleHledanehoTextu(this IEnumerable<Sluzba> sluzby, string hledanyText)
        {
            return sluzby.Where(s => s.KategorieString.ToLower().Contains(hledanyText) || FiltryOsob.VyfiltrujPodleHledanehoTextu(new[] { s }, hledanyText).Any());
        }

        /// <summary>
        /// Guid.Empty is the "all categories" item and filters nothing.
        /// </summary>
        public static IEnumerable<Sluzba> VyfiltrujPodleTypuSluzby(this IEnumerable<Sluzba> sluzby, Guid idTypuSluzby)
        {
            if (idTypuSluzby != Guid.Empty)
            {
                return sluzby.Where(s => s.TypySluzby.Any(t => t.Id == idTypuSluzby));
            }
            return sluzby;
        }

        public static IEnumerable<Sluzba> SetridDefaultne(this IEnumerable<Sluzba> sluzby) => sluzby.OrderBy(s => s.ToString());

        public static void CopyFrom(this Sluzba puvodni, Sluzba nova)
        {
            FiltryOsob.CopyFrom(puvodni, nova);
            puvodni.TypySluzby = nova.TypySluzby;
            puvodni.SouvisejiciDomy = nova.SouvisejiciDomy;
        }
    }
}
