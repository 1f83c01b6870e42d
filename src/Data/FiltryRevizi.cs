/*
 * Extension methods that find, filter and sort collections of Revize, and copy one Revize onto
 * another. The filters are deferred Where calls, so they can be chained and run only when the
 * result is enumerated. The lookups return the first match, or null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SVJManazer.Data
{
    public static class FiltryRevizi
    {
        public static Revize VyfiltrujPodleId(this IEnumerable<Revize> revize, Guid idRevize) => revize.FirstOrDefault(j => j.Id == idRevize);
        public static Revize VyfiltrujPodleNazvu(this IEnumerable<Revize> revize, string nazev) => revize.FirstOrDefault(j => j.Nazev == nazev);
        /// <summary>
        /// Matches only when hledanyText is already lower-case, because only Nazev and Poznamky are
        /// lowered before the ordinal Contains.
        /// </summary>
        public static IEnumerable<Revize> VyfiltrujPodleHledanehoTextu(this IEnumerable<Revize> revize, string hledanyText) => revize.Where(j => j.Nazev.ToLower().Contains(hledanyText) || j.Poznamky.ToLower().Contains(hledanyText));

        /// <summary>
        /// The default new Guid() equals Guid.Empty, so calling without an id returns the input
        /// unchanged.
        /// </summary>
        public static IEnumerable<Revize> VyfiltrujPodleTypuRevize(this IEnumerable<Revize> revize, Guid idTypRevize = new Guid())
        {
            if (idTypRevize != Guid.Empty)
            {
                return revize.Where(j => j.IdTypRevize == idTypRevize);
            }

            return revize;
        }

        public static IEnumerable<Revize> VyfiltrujPodleKategorieRevize(this IEnumerable<Revize> revize, Guid idKategorieRevize = new Guid())
        {
            if (idKategorieRevize != Guid.Empty)
            {
                return revize.Where(j => j.IdKategorieRevize == idKategorieRevize);
            }

            return revize;
        }


        /// <summary>
        /// The earliest DatumPristihoProvedeni comes first. Ties are ordered by type name, and a
        /// missing TypRevize gives a null key that sorts before any name.
        /// </summary>
        public static IEnumerable<Revize> SetridDefaultne(this IEnumerable<Revize> revize) => revize.OrderBy(j => j.DatumPristihoProvedeni).ThenBy(j => j.TypRevize?.Nazev);

        /// <summary>
        /// Shared fields are copied through FiltryObecnyObjekt.CopyFrom first, then the
        /// revision-specific ones.
        /// </summary>
        public static void CopyFrom(this Revize puvodni, Revize nove)
        {
            FiltryObecnyObjekt.CopyFrom(puvodni, nove);

            puvodni.IdTypRevize = nove.IdTypRevize;
            puvodni.ProvedeneRevize = nove.ProvedeneRevize;
            puvodni.IntervalRoky = nove.IntervalRoky;
            puvodni.IntervalMesice = nove.IntervalMesice;
            puvodni.IntervalDny = nove.IntervalDny;
            puvodni.PocetDniPredemUpozornit = nove.PocetDniPredemUpozornit;
        }
    }
}
