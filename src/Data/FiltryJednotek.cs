/*
 * Extension methods over sequences of Jednotka that narrow, search and order them, plus one that
 * copies fields from one unit onto another. Each filter either returns a lazy LINQ query or, when
 * its criterion is empty, hands back the input unchanged, so calls can be chained in any order and
 * nothing runs until enumeration. The sort methods build multi-key orderings in which boolean keys
 * sorted descending put true first. CopyFrom lets FiltryObecnyObjekt.CopyFrom handle the shared
 * fields before it assigns the unit-specific ones.
 */
using SVJManazer.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SVJManazer.Data
{
    public static class FiltryJednotek
    {
        /// <summary>
        /// Returns the first unit whose Id matches, or the default value when none does.
        /// </summary>
        public static Jednotka VyfiltrujPodleId(this IEnumerable<Jednotka> jednotky, Guid idJednotky)
        {
            return jednotky.FirstOrDefault(j => j.Id == idJednotky);
        }

        public static IEnumerable<Jednotka> VyfiltrujPodleTypuJednotky(this IEnumerable<Jednotka> jednotky, Guid idTypJednotky = default)
        {
            // Guid.Empty, which is also the parameter default, means no filter is applied.
            if (idTypJednotky != Guid.Empty)
            {
                return jednotky.Where(j => j.IdTypJednotky == idTypJednotky);
            }
            return jednotky;
        }

        public static IEnumerable<Jednotka> VyfiltrujPodleZakladnichTypuJednotky(this IEnumerable<Jednotka> jednotky, bool bytove = true, bool nebytove = true, bool garaze = true)
        {
            // The branches cover all eight flag combinations. With all three true nothing is
            // filtered. With all three false the result is an empty list. For example, nebytove
            // alone keeps only types where both JeBytova and JeGaraz are false.
            if (bytove == true && nebytove == true && garaze == true)
            {

            }
            else if (bytove == true && nebytove == true)
            {
                jednotky = jednotky.Where(j => j.TypJednotky.JeGaraz == false);
            }
            else if (bytove == true && garaze == true)
            {
                jednotky = jednotky.Where(j => j.TypJednotky.JeBytova || j.TypJednotky.JeGaraz);
            }
            else if (nebytove == true && garaze == true)
            {
                // A garage passes here even when its type also has JeBytova set, because the two
                // tests are joined with OR.
                jednotky = jednotky.Where(j => j.TypJednotky.JeBytova == false || j.TypJednotky.JeGaraz);
            }
            else if (bytove == true)
            {
                jednotky = jednotky.Where(j => j.TypJednotky.JeBytova && j.TypJednotky.JeGaraz == false);
            }
            else if (nebytove == true)
            {
                jednotky = jednotky.Where(j => j.TypJednotky.JeBytova == false && j.TypJednotky.JeGaraz == false);
            }
            else if (garaze == true)
            {
                jednotky = jednotky.Where(j => j.TypJednotky.JeBytova == false && j.TypJednotky.JeGaraz);
            }
            else
            {
                // A new empty list is returned when no category is selected.
                jednotky = new List<Jednotka>();
            }
            return jednotky;
        }

        public static IEnumerable<Jednotka> VyfiltrujPodlePatra(this IEnumerable<Jednotka> jednotky, Patro patro)
        {
            // The filter applies only to a real floor: non-null, with a non-empty Id, and whose
            // text does not contain "všechny". Otherwise every unit is returned. A unit can list
            // several floors in IdPatra, and it matches if any one of them equals the floor's Id.
            if (patro != null && patro.Id != Guid.Empty && patro.ToString().ToLower().Contains("všechny") == false)
            {
                return jednotky.Where(j => j.IdPatra.Any(p => p == patro.Id));
            }
            return jednotky;
        }

        public static IEnumerable<Jednotka> VyfiltrujPodleVchodu(this IEnumerable<Jednotka> jednotky, Vchod vchod)
        {
            // This uses the same rule as the floor filter, but tests the unit's IdVchody list
            // against the entrance.
            if (vchod != null && vchod.Id != Guid.Empty && vchod.ToString().ToLower().Contains("všechny") == false)
            {
                return jednotky.Where(j => j.IdVchody.Any(p => p == vchod.Id));
            }
            return jednotky;
        }

        public static Jednotka VyfiltrujPodleNazvu(this IEnumerable<Jednotka> jednotky, string nazev)
        {
            // Both sides are lowercased and the whole name must match; the hit is returned, or null.
            return jednotky.FirstOrDefault(j => j.Nazev.ToLower() == nazev.ToLower());
        }

        public static IEnumerable<Jednotka> VyfiltrujPodleHledanehoTextu(this IEnumerable<Jednotka> jednotky, string hledanyText)
        {
            // Nazev, Poznamky, OsobyString and TagyString are lowercased, but hledanyText is used
            // as given and ListVlastnictvi keeps its case. Callers should therefore pass lowercase
            // text to get case-insensitive matches on the lowercased fields.
            return jednotky.Where(j =>
                (j.Nazev ?? "").ToLower().Contains(hledanyText) ||
                j.Poznamky.ToLower().Contains(hledanyText) ||
                j.OsobyString.ToLower().Contains(hledanyText) ||
                (j.ListVlastnictvi ?? "").Contains(hledanyText) ||
                j.TagyString.ToLower().Contains(hledanyText));
        }

        public static IEnumerable<Jednotka> VyfiltrujPodleVazeb(this IEnumerable<Jednotka> jednotky, IEnumerable<Vazba> vazby)
        {
            // With no bindings there is no restriction, so the input passes through.
            if (vazby == null || vazby.Count() == 0)
            {
                return jednotky;
            }
            // The result is made of the units referenced by the bindings, restricted to those also
            // in jednotky and compared with default equality. Its order follows vazby, not
            // jednotky.
            return vazby.Select(v => v.Jednotka).Distinct().Intersect(jednotky);

        }

        public static IEnumerable<Jednotka> VyfiltrujPodleRizeniAExekuci(this IEnumerable<Jednotka> jednotky)
        {
            // A unit passes if it has either flag set.
            return jednotky.Where(j => j.RizeniNevzataNaVedomiVKN || j.ExekuceVKN);
        }

        public static IEnumerable<Jednotka> VyfiltrujPodleExekuci(this IEnumerable<Jednotka> jednotky)
        {
            return jednotky.Where(j => j.ExekuceVKN);
        }

        public static IEnumerable<Jednotka> SetridDefaultne(this IEnumerable<Jednotka> jednotky)
        {
            // Units with ExekuceVKN come first, then those with RizeniNevzataNaVedomiVKN. After
            // that, residential types come before others and non-garages before garages. When
            // TypJednotky is null, the nullable keys are null, and null sorts before false in
            // ascending order.
            return jednotky.OrderByDescending(j => j.ExekuceVKN)
                .ThenByDescending(j => j.RizeniNevzataNaVedomiVKN)
                .ThenByDescending(j => j.TypJednotky?.JeBytova)
                .ThenBy(j => j.TypJednotky?.JeGaraz)
                .ThenBy(j => j.TypJednotky?.Nazev)
                .ThenBy(j => j.Nazev);
        }

        public static IEnumerable<Jednotka> SetridPodleTypuAAbecedne(this IEnumerable<Jednotka> jednotky)
        {
            return jednotky.OrderByDescending(j => j.TypJednotky?.JeBytova)
                .ThenBy(j => j.TypJednotky?.JeGaraz)
                .ThenBy(j => j.TypJednotky?.Nazev)
                .ThenBy(j => j.Nazev);
        }

        public static IEnumerable<Jednotka> SetridPodleExekuci(this IEnumerable<Jednotka> jednotky)
        {
            // Sorting on PrimarniOsobyString right after ExekuceVKN keeps units that share the
            // same primary persons next to each other.
            return jednotky.OrderByDescending(j => j.ExekuceVKN)
                .ThenBy(j => j.PrimarniOsobyString)
                .ThenByDescending(j => j.TypJednotky?.JeBytova)
                .ThenBy(j => j.TypJednotky?.JeGaraz)
                .ThenBy(j => j.TypJednotky?.Nazev)
                .ThenBy(j => j.Nazev);
        }

        /// <summary>
        /// Overwrites puvodni's values with those of nove, starting with the fields handled by
        /// FiltryObecnyObjekt.CopyFrom.
        /// </summary>
        public static void CopyFrom(this Jednotka puvodni, Jednotka nove)
        {
            FiltryObecnyObjekt.CopyFrom(puvodni, nove);

            puvodni.IdTypJednotky = nove.IdTypJednotky;
            puvodni.VytapenaPlocha = nove.VytapenaPlocha;
            puvodni.ZapoctenaPlocha = nove.ZapoctenaPlocha;
            puvodni.ListVlastnictvi = nove.ListVlastnictvi;
            puvodni.PodilNaDome = nove.PodilNaDome;
            puvodni.JePronajata = nove.JePronajata;
            puvodni.PocetOsob = nove.PocetOsob;
            puvodni.PocetOsobOd = nove.PocetOsobOd;
            puvodni.IdPoverenyZastupce = nove.IdPoverenyZastupce;
            puvodni.VlastnickaPravaVKN = nove.VlastnickaPravaVKN;
            puvodni.SpravaMajetkuVKN = nove.SpravaMajetkuVKN;
            puvodni.OmezeniVlastPravaAJineZapisyVKN = nove.OmezeniVlastPravaAJineZapisyVKN;
            puvodni.BeziciRizeniVKNString = nove.BeziciRizeniVKNString;
            puvodni.ExekuceVKN = nove.ExekuceVKN;
            puvodni.IdPatra = nove.IdPatra;
            puvodni.IdVchody = nove.IdVchody;
            puvodni.TlacitkaVMapce = nove.TlacitkaVMapce;
        }
    }
}
