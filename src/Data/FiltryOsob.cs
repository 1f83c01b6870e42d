/*
 * Narrows and sorts sequences of Osoba with LINQ extension methods, and copies one Osoba's values
 * onto another. Filters on a person's own flags or text use Where directly. Filters by house, unit
 * type, relation type, floor or entrance go through the relations from Databaze.VratVazby(): they
 * are narrowed with the FiltryVazeb methods, mapped to their Osoba, and intersected with the
 * input. Each filter and sort returns a sequence and leaves its input as it was, so calls can be
 * chained, for example filter by house, then by text, then sort.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Windows;

namespace SVJManazer.Data
{
    // STATICKÉ METODY
    public static class FiltryOsob
    {
        // Metody jsou napsány s IEnumerable - pak je možnost mít spoustu různých kolekcí a stále mít možnost je filtrovat a sortovat.

        public static IEnumerable<Osoba> VyfiltrujSluzby(this IEnumerable<Osoba> osoby)
        {
            return osoby.Where(o => o.JeSluzba);
        }

        public static IEnumerable<Osoba> VyfiltrujNesluzby(this IEnumerable<Osoba> osoby)
        {
            return osoby.Where(o => !o.JeSluzba);
        }

        public static Osoba VyfiltrujPodleId(this IEnumerable<Osoba> osoby, Guid idOsoby)
        {
            // Returns the first person with the given Id, or null when none matches. If two people
            // share an Id, the earlier one in the sequence is returned.
            return osoby.FirstOrDefault(j => j.Id == idOsoby);
        }

        public static IEnumerable<Osoba> VyfiltrujPodleVybranehoDomu(this IEnumerable<Osoba> osoby)
        {
            // With no relation list from Databaze, the filter is skipped and every input person is
            // returned.
            if (Databaze.VratVazby() == null)
            {
                return osoby;
            }
            // Keeps people with a relation to a unit of Databaze.VybranyDum or a relation without
            // a unit. Intersect compares by Osoba's default equality and yields each match once,
            // in the order of the relations rather than of the input.
            return
             (Databaze.VratVazby()
            .VyfiltrujPodleVybranehoDomu()
            ?.Select(v => v.Osoba)
                .Distinct())
            .Intersect(osoby);            
        }
        public static IEnumerable<Osoba> VyfiltrujPodleDomu(this IEnumerable<Osoba> osoby, Dum dum)
        {
            if (Databaze.VratVazby() == null)
            {
                return osoby;
            }
            // Same as VyfiltrujPodleVybranehoDomu, but for the given house; dum.Id is read here,
            // so dum must not be null.
            return
                (Databaze.VratVazby()
                .VyfiltrujPodleDomu(dum.Id)
                ?.Select(v => v.Osoba)
                .Distinct())
                .Intersect(osoby);
        }

        public static IEnumerable<Osoba> VyfiltrujPodleDluznikuAInsolvenci(this IEnumerable<Osoba> osoby)
        {
            // A person passes when any one of the three flags is set.
            return osoby.Where(o => o.Dluznik || o.Insolvence || o.Likvidace);
        }

        public static IEnumerable<Osoba> VyfiltrujPodleVazeb(this IEnumerable<Osoba> osoby, IEnumerable<Vazba> vazby)
        {
            // A null vazby means no restriction, so the input comes back as it is.
            if (vazby == null)
            {
                return osoby;
            }
            // The result holds only people who appear both among the given relations and in osoby,
            // once each.
            return
               vazby
               .Select(v => v.Osoba)
                .Distinct()
                .Intersect(osoby);
        }    
        
        public static IEnumerable<Osoba> VyfiltrujPodleTypuVazby(this IEnumerable<Osoba> osoby, Guid idTypuVazby = default)
        {
            // Guid.Empty, which is also the default, turns this filter off. Otherwise only people
            // with a relation of that type anywhere in the database are kept.
            if (idTypuVazby != Guid.Empty)
            {
                return
                    Databaze.VratVazby()
                    .VyfiltrujPodleTypuVazby(idTypuVazby)
                    .Select(v => v.Osoba)
                    .Distinct()
                    .Intersect(osoby);
            }
            return osoby;
        }

        public static IEnumerable<Osoba> VyfiltrujPodlePrimarnich(this IEnumerable<Osoba> osoby)
        {
            // Keeps people who hold at least one relation whose TypVazby is primary, in any house.
            return                
                    Databaze.VratVazby()
                    .VyfiltrujPodlePrimarnich()
                    .Select(v => v.Osoba)
                    .Distinct()
                    .Intersect(osoby);            
        }

        public static IEnumerable<Osoba> VyfiltrujPodleTypuJednotky(this IEnumerable<Osoba> osoby, Guid idTypuJednotky = default)
        {
            // Guid.Empty turns this filter off. Otherwise the relation filter also limits units to
            // Databaze.VybranyDum, so a person with this unit type only in another house drops
            // out.
            if (idTypuJednotky != Guid.Empty)
            {
                return
                    Databaze.VratVazby()
                    .VyfiltrujPodleTypuJednotky(idTypuJednotky)
                    .Select(v => v.Osoba)
                    .Distinct()
                    .Intersect(osoby);
            }
            return osoby;
        }

        public static IEnumerable<Osoba> VyfiltrujPodleAktualniVazby(this IEnumerable<Osoba> osoby)
        {
            // Chains two relation filters: the unit must be in the selected house (or the relation
            // has no unit), and the relation must be current by Vazba.JeAktualni.
            return (Databaze.VratVazby()
                .VyfiltrujPodleVybranehoDomu()
                .VyfiltrujPodleAktualnich()
                ?.Select(v => v.Osoba)
                .Distinct())
                .Intersect(osoby);
        }

        public static IEnumerable<Osoba> VyfiltrujPodleHledanehoTextu(this IEnumerable<Osoba> osoby, string hledanyText)
        {
            // The lower-cased fields are compared with hledanyText as given, by a case-sensitive
            // Contains, so they match only when hledanyText is lower case. TelefonyString is
            // compared without lower-casing. Example: "nov" finds the name Novák, but "Nov" does
            // not match it there.
            return osoby.Where(o =>
                          o.PrijemniJmenoAFirma.ToLower().Contains(hledanyText)
                          || o.TelefonyString.Contains(hledanyText)
                          || o.Poznamky.ToLower().Contains(hledanyText)
                          || o.BytyString.ToLower().Contains(hledanyText)
                          || o.NebytyString.ToLower().Contains(hledanyText)
                          || o.GarazeString.ToLower().Contains(hledanyText)
                          || o.AdresaString.ToLower().Contains(hledanyText)
                          || o.EmailyString.ToLower().Contains(hledanyText)
                          || o.Ico.ToLower().Contains(hledanyText)
                          || o.Popis.ToLower().Contains(hledanyText)
                          || o.RodneCislo.ToLower().Contains(hledanyText)
                          || o.TagyString.ToLower().Contains(hledanyText)
                          );
        }

        public static IEnumerable<Osoba> VyfiltrujPodlePatra(this IEnumerable<Osoba> osoby, Patro patro)
        {
            // The filter is skipped for a null floor, an empty Id or a floor whose text contains
            // "všechny". In those cases every input person is kept.
            if (patro != null && patro.Id != Guid.Empty && !patro.ToString().ToLower().Contains("všechny"))
            {
                return
                    Databaze.VratVazby()
                   .VyfiltrujPodlePatra(patro)
                    .Select(v => v.Osoba)
                    .Distinct()
                    .Intersect(osoby);
            }
            return osoby;
        }
        public static IEnumerable<Osoba> VyfiltrujPodleVchodu(this IEnumerable<Osoba> osoby, Vchod vchod)
        {
            // Uses the same skip rule as VyfiltrujPodlePatra, applied to the entrances of each
            // relation's unit.
            if (vchod != null && vchod.Id != Guid.Empty && !vchod.ToString().ToLower().Contains("všechny"))
            {
                return
                    Databaze.VratVazby()
                    .VyfiltrujPodleVchodu(vchod)
                    .Select(v => v.Osoba)
                    .Distinct()
                    .Intersect(osoby);
            }
            return osoby;
        }

        public static IEnumerable<Osoba> SetridPodleAbecedyPodlePrijmeniAFirem(this IEnumerable<Osoba> osoby)
        {
            return
                osoby.OrderBy(o => o.PrijemniJmenoAFirma);
        }

        public static IEnumerable<Osoba> SetridDefaultne(this IEnumerable<Osoba> osoby)
        {
            // OrderByDescending on a bool puts true first. People in insolvency lead, then those
            // in liquidation, then debtors, each group in alphabetical order. Example: an
            // insolvent person named Z sorts before a debtor named A.
            return
                osoby
                .OrderByDescending(o => o.Insolvence)
                .ThenByDescending(o => o.Likvidace)
                .ThenByDescending(o => o.Dluznik)
                .ThenBy(o => o.PrijemniJmenoAFirma);
        }

        public static IEnumerable<Osoba> SetridPodleSluzeb(this IEnumerable<Osoba> osoby)
        {
            // Service people come first, and each group is in alphabetical order.
            return osoby.OrderByDescending(o => o.JeSluzba).ThenBy(o => o.PrijemniJmenoAFirma);
        }

        public static IEnumerable<Osoba> SetridPodleInsolvenci(this IEnumerable<Osoba> osoby)
        {
            return osoby.OrderByDescending(o => o.Insolvence).ThenBy(o => o.PrijemniJmenoAFirma);
        }


        public static void CopyFrom(this Osoba puvodniOsoba, Osoba novaOsoba)
        {
            // Overwrites the existing instance instead of replacing it, so everything already
            // holding puvodniOsoba sees the new values. The shared values are copied by
            // FiltryObecnyObjekt.CopyFrom first, then the person values below. A property not
            // listed here is not copied.
            FiltryObecnyObjekt.CopyFrom(puvodniOsoba, novaOsoba);
            puvodniOsoba.Prijmeni = novaOsoba.Prijmeni;
            puvodniOsoba.Jmeno = novaOsoba.Jmeno;
            puvodniOsoba.TitulyPred = novaOsoba.TitulyPred;
            puvodniOsoba.TitulyZa = novaOsoba.TitulyZa;
            puvodniOsoba.Firma = novaOsoba.Firma;
            puvodniOsoba.Ico = novaOsoba.Ico;
            puvodniOsoba.Dic = novaOsoba.Dic;
            puvodniOsoba.CisloUctu = novaOsoba.CisloUctu;
            puvodniOsoba.DatovaSchranka = novaOsoba.DatovaSchranka;
            puvodniOsoba.RodneCislo = novaOsoba.RodneCislo;
            puvodniOsoba.Insolvence = novaOsoba.Insolvence;
            puvodniOsoba.Likvidace = novaOsoba.Likvidace;
            puvodniOsoba.Dluznik = novaOsoba.Dluznik;
            puvodniOsoba.PoznamkyKDluhuAInsolvenci = novaOsoba.PoznamkyKDluhuAInsolvenci;
            puvodniOsoba.DluznaCastka = novaOsoba.DluznaCastka;
            puvodniOsoba.Emaily = novaOsoba.Emaily;
            puvodniOsoba.Telefony = novaOsoba.Telefony;
            puvodniOsoba.Adresa = novaOsoba.Adresa;
            puvodniOsoba.Popis = novaOsoba.Popis;
            puvodniOsoba.JeSluzba = novaOsoba.JeSluzba;
            puvodniOsoba.Fotografie = novaOsoba.Fotografie;
            puvodniOsoba.HodnoceniOsoby = novaOsoba.HodnoceniOsoby;
        }


    }


}
