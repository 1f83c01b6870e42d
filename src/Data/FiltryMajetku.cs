/*
 * Extension helpers for Majetek sequences: lookup by id, text search, dropping assets whose
 * Vyrazeno is set, and default ordering. CopyFrom overwrites an existing asset with another's
 * values, so the instance held elsewhere keeps its identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SVJManazer.Data
{
    public static class FiltryMajetku
    {
        /// <summary>
        /// Returns null when no asset has the id.
        /// </summary>
        public static Majetek VyfiltrujPodleId(this IEnumerable<Majetek> majetek, Guid idMajetku) => majetek.FirstOrDefault(m => m.Id == idMajetku);

        /// <summary>
        /// hledanyText must already be lowercase, because only the name and notes are lowercased.
        /// </summary>
        public static IEnumerable<Majetek> VyfiltrujPodleHledanehoTextu(this IEnumerable<Majetek> majetek, string hledanyText) => majetek.Where(m => (m.Nazev ?? string.Empty).ToLower().Contains(hledanyText) || m.Poznamky.ToLower().Contains(hledanyText));

        public static IEnumerable<Majetek> VyfiltrujPodleNevyrazenych(this IEnumerable<Majetek> majetek) => majetek.Where(m => !m.Vyrazeno);

        /// <summary>
        /// False sorts before true, so assets whose Vyrazeno is false come first, and each group is
        /// ordered by name.
        /// </summary>
        public static IEnumerable<Majetek> SetridDefaultne(this IEnumerable<Majetek> majetek) => majetek.OrderBy(m => m.Vyrazeno).ThenBy(m => m.Nazev);

        public static void CopyFrom(this Majetek puvodni, Majetek novy)
        {
            // The common fields are copied first by FiltryObecnyObjekt.CopyFrom, and the
            // asset-specific ones follow.
            FiltryObecnyObjekt.CopyFrom(puvodni, novy);

            // The repair list is shared, not copied, as in the other CopyFrom methods.
            puvodni.Opravy = novy.Opravy;
            puvodni.DatumPorizeni = novy.DatumPorizeni;
            puvodni.DatumVyrazeni = novy.DatumVyrazeni;
            puvodni.Vyrazeno = novy.Vyrazeno;
            puvodni.ZarukaRoky = novy.ZarukaRoky;
            puvodni.ZarukaMesice = novy.ZarukaMesice;
            puvodni.ZarukaDny = novy.ZarukaDny;
            puvodni.PocetDniPredemUpozornit = novy.PocetDniPredemUpozornit;
        }
    }
}
