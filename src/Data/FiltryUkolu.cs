/*
 * Extension methods that find, filter and sort collections of Ukol, and copy one task onto
 * another. They are built on deferred LINQ, so the filters can be chained before enumeration, and
 * the lookups return the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SVJManazer.Data
{
    public static class FiltryUkolu
    {
        public static Ukol VyfiltrujPodleId(this IEnumerable<Ukol> ukoly, Guid idUkolu) => ukoly.FirstOrDefault(j => j.Id == idUkolu);
        public static Ukol VyfiltrujPodleNazvu(this IEnumerable<Ukol> ukoly, string nazev) => ukoly.FirstOrDefault(j => j.Nazev == nazev);
        /// <summary>
        /// Only lower-case search text can match, since Nazev and Poznamky are lowered but
        /// hledanyText is used as given.
        /// </summary>
        public static IEnumerable<Ukol> VyfiltrujPodleHledanehoTextu(this IEnumerable<Ukol> ukoly, string hledanyText) => ukoly.Where(j => j.Nazev.ToLower().Contains(hledanyText) || j.Poznamky.ToLower().Contains(hledanyText));

        /// <summary>
        /// Omitting the id passes new Guid(), which equals Guid.Empty, so the tasks are returned
        /// unfiltered.
        /// </summary>
        public static IEnumerable<Ukol> VyfiltrujPodleTypuUkolu(this IEnumerable<Ukol> ukoly, Guid idTypUkolu = new Guid())
        {
            if (idTypUkolu != Guid.Empty)
            {
                return ukoly.Where(j => j.IdTypUkolu == idTypUkolu);
            }

            return ukoly;
        }

        public static IEnumerable<Ukol> VyfiltrujPodleStavuUkolu(this IEnumerable<Ukol> ukoly, Ukol.StavUkoluEnum stavUkolu) => ukoly.Where(j => j.StavUkolu == stavUkolu);

        /// <summary>
        /// Treats every state except vyřešeno and zamítnuto as open.
        /// </summary>
        public static IEnumerable<Ukol> VyfiltrujPodleNevyresenychUkolu(this IEnumerable<Ukol> ukoly) => ukoly.Where(j => j.StavUkolu != Ukol.StavUkoluEnum.vyřešeno && j.StavUkolu != Ukol.StavUkoluEnum.zamítnuto);
        /// <summary>
        /// Keeps every task whose state is not odloženo, so postponed tasks are dropped.
        /// </summary>
        public static IEnumerable<Ukol> VyfiltrujPodleOdlozenychUkolu(this IEnumerable<Ukol> ukoly) => ukoly.Where(j => j.StavUkolu != Ukol.StavUkoluEnum.odloženo);

        /// <summary>
        /// The newest DatumNahlaseni comes first. Tasks reported at the same moment are ordered by
        /// the newest DatumVyreseni.
        /// </summary>
        public static IEnumerable<Ukol> SetridDefaultne(this IEnumerable<Ukol> ukoly) => ukoly.OrderByDescending(j => j.DatumNahlaseni).ThenByDescending(j => j.DatumVyreseni);

        public static void CopyFrom(this Ukol puvodni, Ukol nove)
        {
            FiltryObecnyObjekt.CopyFrom(puvodni, nove);

            puvodni.StavUkolu = nove.StavUkolu;
            puvodni.PrioritaUkolu = nove.PrioritaUkolu;
            puvodni.DatumNahlaseni = nove.DatumNahlaseni;
            puvodni.DatumVyreseni = nove.DatumVyreseni;
            puvodni.DatumPripomenuti = nove.DatumPripomenuti;
            puvodni.IdTypUkolu = nove.IdTypUkolu;
            puvodni.PovereniUkolem = nove.PovereniUkolem;
        }
    }
}
