/*
 * Filters and sorts sequences of Vazba, the relations linking an Osoba to a Jednotka, with LINQ
 * extension methods; FiltryOsob builds its relation-based person filters on these. The house
 * filters keep relations without a unit (IdJednotky is Guid.Empty) and look units up through
 * Databaze. The type, floor and entrance filters treat an empty Id or a missing choice as no
 * filter. Because Where is deferred, the predicates that read Databaze.VybranyDum use the house
 * selected when the result is enumerated, not when the method is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SVJManazer.Data
{
    // STATICKÉ METODY
    public static class FiltryVazeb
    {
        public static Vazba VyfiltrujPodleId(this IEnumerable<Vazba> vazby, Guid idVazby)
        {
            // Returns null when no relation has this Id.
            return vazby.FirstOrDefault(j => j.Id == idVazby);
        }

        public static IEnumerable<Vazba> VyfiltrujPodleIdOsoby(this IEnumerable<Vazba> vazby, Guid idOsoby)
        {
            return vazby.Where(v => v.IdOsoby == idOsoby);
        }

        public static IEnumerable<Vazba> VyfiltrujPodleIdJednotky(this IEnumerable<Vazba> vazby, Guid idJednotky)
        {
            return vazby.Where(v => v.IdJednotky == idJednotky);
        }

        public static IEnumerable<Vazba> VyfiltrujPodleDomu(this IEnumerable<Vazba> vazby, Guid idDomu)
        {
            // The house is looked up once, when the method is called. Relations without a unit
            // pass; any other relation passes only when its unit is among that house's Jednotky.
            Dum dum = Databaze.VratDomy().FirstOrDefault(d => d.Id == idDomu);
            return vazby.Where(v => v.IdJednotky == Guid.Empty || dum.Jednotky.Exists(j => j.Id == v.IdJednotky));
        }

        public static IEnumerable<Vazba> VyfiltrujPodleVybranehoDomu(this IEnumerable<Vazba> vazby)
        {
            // Databaze.VybranyDum is read inside the predicate, so the value it has during
            // enumeration decides the result.
            return vazby.Where(v => v.IdJednotky == Guid.Empty || Databaze.VybranyDum.Jednotky.Exists(j => j.Id == v.IdJednotky));
        }

        public static IEnumerable<Vazba> VyfiltrujPodleAktualnich(this IEnumerable<Vazba> vazby)
        {
            return vazby.Where(v => v.JeAktualni);
        }

        public static IEnumerable<Vazba> VyfiltrujPodleAktualnichVKNKDatu(this IEnumerable<Vazba> vazby, DateTime datum)
        {
            // Vazba.JeAktualniVKNKDatu decides whether a relation counts as current on datum.
            return vazby.Where(v => v.JeAktualniVKNKDatu(datum));
        }

        public static IEnumerable<Vazba> VyfiltrujPodlePrimarnich(this IEnumerable<Vazba> vazby)
        {
            // A relation with no TypVazby is never primary.
            return vazby.Where(v => (v.TypVazby != null && v.TypVazby.JePrimarni));
        }

        public static IEnumerable<Vazba> VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(this IEnumerable<Vazba> vazby)
        {
            // Keeps primary relations, plus relations whose type name starts with "vlastn" and
            // that have VKNOd or VKNDo set. This StartsWith is case-sensitive.
            return vazby.Where(v => (v.TypVazby != null && v.TypVazby.JePrimarni) || (v.TypVazby != null && v.TypVazby.Nazev.StartsWith("vlastn") && (v.VKNDo != null || v.VKNOd != null)));
        }

        public static IEnumerable<Vazba> VyfiltrujPodleTypuVazby(this IEnumerable<Vazba> vazby, Guid idTypVazby = default)
        {
            if (idTypVazby != Guid.Empty)
            {
                return vazby.Where(j => j.IdTypVazby == idTypVazby);
            }
            return vazby;
        }

        public static IEnumerable<Vazba> VyfiltrujPodleTypuJednotky(this IEnumerable<Vazba> vazby, Guid idTypJednotky = default)
        {
            if (idTypJednotky != Guid.Empty)
            {
                // A relation without a Jednotka gives null on the left, so the comparison fails
                // and the relation is dropped. The unit must also belong to Databaze.VybranyDum.
                return vazby.Where(v => v.Jednotka?.IdTypJednotky == idTypJednotky && Databaze.VybranyDum.Jednotky.Exists(j => j.Id == v.IdJednotky));
            }
            return vazby;
        }

        public static IEnumerable<Vazba> VyfiltrujPodleHledanehoTextu(this IEnumerable<Vazba> vazby, string hledanyText)
        {
            // Relations missing their unit or person are dropped. All four fields are lower-cased,
            // so hledanyText must be lower case to match.
            return vazby.Where(v => v.Jednotka != null && v.Osoba != null && (v.Jednotka.Nazev.ToLower().Contains(hledanyText) || v.Jednotka.Poznamky.ToLower().Contains(hledanyText) || v.Osoba.PrijemniJmenoAFirma.ToLower().Contains(hledanyText) || v.Osoba.Poznamky.ToLower().Contains(hledanyText)));
        }

        public static IEnumerable<Vazba> VyfiltrujPodlePatra(this IEnumerable<Vazba> vazby, Patro patro)
        {
            if (patro != null && patro.Id != Guid.Empty && !patro.ToString().ToLower().Contains("všechny"))
            {
                // A unit can list several floors in IdPatra, and a match with any one of them
                // keeps the relation.
                return vazby.Where(v => (v.Jednotka != null) && v.Jednotka.IdPatra.Any(p => p == patro.Id));
            }
            return vazby;
        }

        public static IEnumerable<Vazba> VyfiltrujPodleVchodu(this IEnumerable<Vazba> vazby, Vchod vchod)
        {
            if (vchod != null && vchod.Id != Guid.Empty && !vchod.ToString().ToLower().Contains("všechny"))
            {
                return vazby.Where(v => (v.Jednotka != null) && v.Jednotka.IdVchody.Any(vch => vch == vchod.Id));
            }
            return vazby;
        }


        /// <summary>
        /// Bool keys sorted in descending order put true first and a null key last. Ascending order
        /// puts null first, then false, then true, so garages sort behind other units. Example:
        /// among current relations of the same type, a flat comes before a garage.
        /// </summary>
        public static IEnumerable<Vazba> SetridDefaultne(this IEnumerable<Vazba> vazby)
        {
            // na začátek aktuální, dále primární (vlastník), jednotky alfabetický seznam, osoby alfabeticky seznam
            return
                vazby
                .OrderByDescending(v => v.JeAktualni)
                .ThenByDescending(v => v.TypVazby?.JePrimarni)
                .ThenBy(v => v.TypVazby?.Nazev)
                .ThenByDescending(v => v.Jednotka?.TypJednotky?.JeBytova)
                .ThenBy(v => v.Jednotka?.TypJednotky?.JeGaraz)
                .ThenBy(v => v.Jednotka?.TypJednotky?.Nazev)
                .ThenBy(v => v.Osoba?.PrijemniJmenoAFirma);
        }

        public static void CopyFrom(this Vazba puvodni, Vazba nove)
        {
            // Like the Osoba version, this updates the existing relation in place after
            // FiltryObecnyObjekt.CopyFrom has copied the shared values.
            FiltryObecnyObjekt.CopyFrom(puvodni, nove);
            puvodni.IdJednotky = nove.IdJednotky;
            puvodni.IdOsoby = nove.IdOsoby;
            puvodni.IdTypVazby = nove.IdTypVazby;
            puvodni.PlatnostOd = nove.PlatnostOd;
            puvodni.PlatnostDo = nove.PlatnostDo;
            puvodni.VKNOd = nove.VKNOd;
            puvodni.VKNDo = nove.VKNDo;
            puvodni.PodilNaJednotce = nove.PodilNaJednotce;
            puvodni.PoverenyZastupce = nove.PoverenyZastupce;
            puvodni.VlastnenaCast = nove.VlastnenaCast;
        }

    }



}
