using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace SVJManazer.Data.Hlasovani
{
    /// <summary>
    /// Třída pro data hlasování.
    /// </summary>
    public class HlasovaciData : ObecnyObjekt
    {
        #region Properties
        /// <summary>
        /// Vrací nebo nastavuje id domu ke kterému se vztahuje hlasování.
        /// </summary>
        public Guid IdDomu { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje datum a čas hlasování.
        /// </summary>
        public DateTime DatumACasHlasovani { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje kvórum účasti.
        /// </summary>
        public float KvorumUcasti { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje kvórum přijetí.
        /// </summary>
        public float KvorumPrijeti { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje informaci jestli se z celkového množství se přitomen považuje podíl vlastníků, kteří nějak hlasovali a ne pouze ti kterým připadl hlas. Týká se toho kvórum přijetí.
        /// </summary>
        public bool KvorumPrijetiZeVsechVlastniku { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje seznam hlasujících osob a jejich hlasovacím lístku.
        /// </summary>
        public List<HlasujiciOsoba> HlasujiciOsoby { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje seznam jednotek, které jsou nějakým způsobem zastoupené a dohromady toto zastoupení tvoří celek.
        /// </summary>
        public List<GlobalneZastoupenaJednotka> GlobalneZastoupeneJednotky { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje podílové hlasy hlasování podle podílu na domě.
        /// </summary>
        public Hlasy Hlasy { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje součet podílu všech jednotek.
        /// </summary>
        public int SoucetPodiluVsechJednotek { get; set; }

        /// <summary>
        /// Vrací slovní vyjádření výsledku hlasování.
        /// </summary>
        public string VysledekHlasovaniSlovne
        {
            // This throws if Hlasy is still null, which is the case until
            // SpocitejGlobalneZastoupeneJednotky has run.
            get
            {
                // The acceptance result is evaluated only after the participation quorum holds.
                // Otherwise the text reports that the meeting could not pass resolutions, whatever
                // the vote counts are.
                if (Hlasy.Usnasenischopni((Fraction)KvorumUcasti))
                {
                    if (Hlasy.VysledekHlasovani((Fraction)KvorumPrijeti, false) == EnumHlas.Pro)
                        return "PŘIJATO";
                    return "NEPŘIJATO";
                }
                return "NEUSNÁŠENÍSCHOPNÍ";
            }
        }

        /// <summary>
        /// Vrací slovní vyjádření výsledku hlasování celou větou.
        /// </summary>
        public string VysledekHlasovaniCelouVetou
        {
            // A meeting that did not reach quorum and a rejected resolution both give the same
            // sentence here.
            get { return (Hlasy.Usnasenischopni((Fraction)KvorumUcasti) && Hlasy.VysledekHlasovani((Fraction)KvorumPrijeti, false) == EnumHlas.Pro) ? "USNESENÍ BYLO PŘIJATO" : "USNESENÍ NEBYLO PŘIJATO"; }
        }

        /// <summary>
        /// Vrací nebo nastavuje cestu k souboru hlasování.
        /// </summary>
        [XmlIgnore]
        public string CestaKSouboru { get; set; }
        #endregion

        #region Konstruktor
        public HlasovaciData()
        {
            HlasujiciOsoby = new List<HlasujiciOsoba>();
            GlobalneZastoupeneJednotky = new List<GlobalneZastoupenaJednotka>();
            // This reads the currently selected house, so it must be set before the data is
            // constructed, including during XML deserialization.
            SoucetPodiluVsechJednotek = Databaze.VybranyDum.CelekPodilu;
            // Both quorums start at one half, stored as fractions in the range 0 to 1.
            KvorumUcasti = 0.5f;
            KvorumPrijeti = 0.5f;
        }
        #endregion

        #region Metody
        /// <summary>
        /// Metoda, která inicializuje hlasovací data - vytvoří seznam hlasujících osob (entit, každý vlastník je v seznamu jen jednou i když má více jednotek, protože do tohoto seznamu budou při hlasování přistupovat)
        /// </summary>
        public void InicializujHlasovaciData()
        {
            //načítání vlastníků
            foreach (Osoba vlastnik in FiltryOsob.VyfiltrujPodleAktualniVazby(FiltryOsob.VyfiltrujPodleVybranehoDomu(Databaze.VratOsoby())))
                PridejNeboUpravHlasovaciEntitu(vlastnik, null);

            //načítání zastoupení
            foreach (Vazba vazba in FiltryVazeb.VyfiltrujPodlePrimarnich(FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleVybranehoDomu(Databaze.VratVazby()), DatumACasHlasovani)))
                if (vazba.Jednotka != null)
                    if (vazba.Jednotka.IdPoverenyZastupce != Guid.Empty)
                    {
                        // The representative is looked up among all persons. If the representative
                        // is not an owner added above, the entity lookup returns null and the unit
                        // is silently not assigned.
                        Osoba zastupce = FiltryOsob.VyfiltrujPodleId(Databaze.VratOsoby(), vazba.Jednotka.IdPoverenyZastupce);
                        // The unit is first removed from every other entity, so each represented
                        // unit has a single holder. When several links point to the same unit, the
                        // last one processed wins.
                        PridejJednotkyJakoPlnneZastoupeneAOdeberVsudeJinde(VratHlasovaciEntituPodleHlasujiciOsoby(zastupce), new List<Guid>() { vazba.IdJednotky });
                    }

            // The list is sorted once, at the end. Entities added later by PridejHlasujiciOsobu
            // are appended unsorted.
            HlasujiciOsoby = HlasujiciOsoby.OrderBy(he => he.Osoba.PrijemniJmenoAFirma).ToList();
        }

        /// <summary>
        /// Metoda pro přidání nebo upravení hlasovací entity. Pokud hlasovací entita takto existuje, provede se její úprava (v tomto případě se nastaví hlasující osoba, která ji "sežere").
        /// </summary>
        /// <param name="hlasujiciOsoba">Hlasující osoba.</param>
        /// <param name="osobyKZastoupeni">Osoby, které jsou zastoupené.</param>
        private void PridejNeboUpravHlasovaciEntitu(Osoba hlasujiciOsoba, List<Osoba> osobyKZastoupeni)
        {
            HlasujiciOsoba he = VratHlasovaciEntituPodleHlasujiciOsoby(hlasujiciOsoba);
            if (he == null)
            {
                // The first call passes null for the represented persons, so each owner gets one
                // entity even when they hold several units.
                HlasujiciOsoba noveHe = new HlasujiciOsoba(hlasujiciOsoba.Id, osobyKZastoupeni, new List<Guid>(), KvorumPrijeti, DatumACasHlasovani);
                HlasujiciOsoby.Add(noveHe);
            }
            else
            {
                if (osobyKZastoupeni != null)
                {
                    foreach (Osoba osobaKZastoupeni in osobyKZastoupeni)
                    {
                        // A represented person is detached from every other entity and removed as
                        // a voter before being attached here. This keeps each person in only one
                        // role.
                        OdeberZastoupenouOsobu(osobaKZastoupeni);
                        OdeberHlasujiciOsobu(osobaKZastoupeni);

                        // The recursion finds the existing entity again, so it goes to the else
                        // branch.
                        PridejNeboUpravHlasovaciEntitu(hlasujiciOsoba, new List<Osoba>() { osobaKZastoupeni });
                    }
                }
                // This receives the whole list again after the loop, including null when nothing
                // is represented.
                he.PridejZastoupeneOsoby(osobyKZastoupeni);
            }
        }

        /// <summary>
        /// Vrací GZJ podle zadaného id jednotky.
        /// </summary>
        public GlobalneZastoupenaJednotka VratGZJkVybraneJednotce(Guid idJednotka)
        {
            return GlobalneZastoupeneJednotky.FirstOrDefault(gzj => gzj.IdJednotky == idJednotka);
        }

        /// <summary>
        /// Metoda pro přepočítání všech globálně zastoupených jednotek.
        /// </summary>
        public void SpocitejGlobalneZastoupeneJednotky()
        {
            // The aggregate is cleared and rebuilt from scratch, because PridejHlas only
            // accumulates and has no way to undo a share.
            GlobalneZastoupeneJednotky.Clear();
            foreach (HlasujiciOsoba he in HlasujiciOsoby)
            {
                foreach (Guid idZastoupenaJednotka in he.IdZastoupenychJednotek)
                {
                    GlobalneZastoupenaJednotka gzj = GlobalneZastoupeneJednotky.FirstOrDefault(zj => zj.IdJednotky == idZastoupenaJednotka);
                    if (gzj == null)
                    {
                        gzj = new GlobalneZastoupenaJednotka(idZastoupenaJednotka);
                        GlobalneZastoupeneJednotky.Add(gzj);
                    }
                    // Each unit listed as fully represented counts with weight 1. This pass runs
                    // first, so the later passes see CelkovyZastoupenyPodilNaJednotce already at 1
                    // for a present holder and add nothing more to that unit.
                    gzj.PridejHlas(KvorumPrijetiZeVsechVlastniku || he.Pritomen, he.Hlas, (Fraction)1);
                }
            }

            foreach (HlasujiciOsoba he in HlasujiciOsoby)
            {
                foreach (ZastoupenaOsoba so in he.ZastoupeneOsoby)
                {
                    foreach (Vazba jednotkaZastoupeneOsoby in so.VlastnickeVazbyNaJednotky)
                    {
                        GlobalneZastoupenaJednotka gzj = GlobalneZastoupeneJednotky.FirstOrDefault(zj => zj.IdJednotky == jednotkaZastoupeneOsoby.IdJednotky);
                        if (gzj == null)
                        {
                            gzj = new GlobalneZastoupenaJednotka(jednotkaZastoupeneOsoby.IdJednotky);
                            GlobalneZastoupeneJednotky.Add(gzj);
                        }
                        // Skips units already at exactly 1, so the owner's share cannot be counted
                        // on top of full representation. A unit at 0.6 still takes the next share,
                        // so the total can go past 1. For example, 0.6 + 0.5 gives 1.1.
                        if (gzj.CelkovyZastoupenyPodilNaJednotce != 1)
                            gzj.PridejHlas(KvorumPrijetiZeVsechVlastniku || he.Pritomen, so.Hlas, jednotkaZastoupeneOsoby.PodilNaJednotceFrac);
                    }
                }
            }

            foreach (HlasujiciOsoba he in HlasujiciOsoby)
            {
                foreach (ZastoupenaJednotka jednotkyHlasujiciOsoby in he.JednotkyHlasujiciOsobyKDatu(DatumACasHlasovani))
                {
                    GlobalneZastoupenaJednotka gzj = GlobalneZastoupeneJednotky.FirstOrDefault(zj => zj.IdJednotky == jednotkyHlasujiciOsoby.IdJednotky);
                    if (gzj == null)
                    {
                        gzj = new GlobalneZastoupenaJednotka(jednotkyHlasujiciOsoby.IdJednotky);
                        GlobalneZastoupeneJednotky.Add(gzj);
                    }
                    // The same guard as the pass above. The voter's own shares are added last, so
                    // represented owners and full representation fill a unit before the voter's
                    // own holdings do.
                    if (gzj.CelkovyZastoupenyPodilNaJednotce != 1)
                        gzj.PridejHlas(KvorumPrijetiZeVsechVlastniku || he.Pritomen, he.Hlas, jednotkyHlasujiciOsoby.PodilNaZastoupeneJednotce);
                }
            }

            // Hlasy is rebuilt on every recalculation, so the totals never carry over from an
            // earlier run.
            Hlasy = new Hlasy(KvorumPrijetiZeVsechVlastniku);
            foreach (GlobalneZastoupenaJednotka gzj in GlobalneZastoupeneJednotky)
            {
                // Units whose id no longer resolves in the selected house are left out of the
                // totals.
                if (gzj.Jednotka != null)
                    if (gzj.CelkovyZastoupenyPodilNaJednotce.ToDouble() > 0.5)
                        switch (gzj.Hlasy.VysledekHlasovani((Fraction)KvorumPrijeti, true))
                        {
                            case EnumHlas.Pro:
                                // The whole unit's share of the building goes to the unit's
                                // winning option, whatever part of the unit was present. For
                                // example, a unit with 3/100 of the building carried Pro by 0.6
                                // present adds the full 3/100 to Ano.
                                Hlasy.Ano += gzj.Jednotka.PodilNaDomeFrac; break;
                            case EnumHlas.Proti:
                                Hlasy.Ne += gzj.Jednotka.PodilNaDomeFrac; break;
                            case EnumHlas.Zdržel:
                                Hlasy.Zdrzel += gzj.Jednotka.PodilNaDomeFrac; break;
                            case EnumHlas.Neplatný:
                                Hlasy.Neplatny += gzj.Jednotka.PodilNaDomeFrac; break;
                        }
            }
        }

        /// <summary>
        /// Přidá osoby jako zastoupené a odebere z hlasujících.
        /// </summary>
        public void PridejOsobyJakoZastoupeneAOdeberJakoHlasujici(HlasujiciOsoba he, List<Osoba> osobyKZastoupeni)
        {
            foreach (Osoba osoba in osobyKZastoupeni)
                if (!he.Osoba.Equals(osoba))
                {
                    // The person is attached before their own entity is removed.
                    // PridejZastoupenouOsobu needs that entity still present to move its
                    // represented units to the new holder.
                    PridejZastoupenouOsobu(he, osoba);
                    OdeberHlasujiciOsobu(osoba);
                }
        }

        /// <summary>
        /// Odebere jako zastoupené a přidá jako hlasující.
        /// </summary>
        public void OdeberOsobuJakoZastoupenouAPridejJakoHlasujici(HlasujiciOsoba he, Osoba osobaKteraBudeHlasovat)
        {
            // Removal goes through he only. Other entities that still represent the same person
            // are left unchanged.
            OdeberZastoupenouOsobu(he, osobaKteraBudeHlasovat);
            // Nothing happens if the person already votes.
            PridejHlasujiciOsobu(osobaKteraBudeHlasovat);
        }

        /// <summary>
        /// Přidá jednotky jako plně zastoupené a odebere z celého hlasovacího dataset všechny aliance s těmi jednotkami (protože by pak nedávaly smysl).
        /// </summary>
        public void PridejJednotkyJakoPlnneZastoupeneAOdeberVsudeJinde(HlasujiciOsoba he, List<Guid> idJednotekKPlnemuZastoupeni)
        {
            foreach (Guid idJednotka in idJednotekKPlnemuZastoupeni)
            {
                // Removal happens first in every entity, including he, and the unit is then added
                // to he. This way the unit ends up with exactly one holder.
                OdeberZastoupenouJednotku(idJednotka);
                PridejZastoupenouJednotku(he, idJednotka);
            }
        }

        /// <summary>
        /// Převede zastoupené jednotky ze staré na novou.
        /// </summary>
        public void PrevedZastoupeneJednotky(HlasujiciOsoba staraHe, HlasujiciOsoba novaHe)
        {
            // The same list instance is iterated and then passed to removal. Copying units must
            // finish before removal, or the units would be lost.
            List<Guid> idZastoupenychJednotek = staraHe.IdZastoupenychJednotek;
            foreach (Guid idJednotka in idZastoupenychJednotek)
                PridejZastoupenouJednotku(novaHe, idJednotka);
            staraHe.OdeberZastoupeneJednotky(idZastoupenychJednotek);
        }

        /// <summary>
        /// Vrací hlasovací entitu pro zadaného hlasujícího.
        /// </summary>
        public HlasujiciOsoba VratHlasovaciEntituPodleHlasujiciOsoby(Osoba hlasujiciOsoba)
        {
            // This matches on TotallyEquals, while OdeberHlasujiciOsobu matches on Equals. A
            // person found by one may not be found by the other.
            return HlasujiciOsoby.FirstOrDefault(he => he.Osoba.TotallyEquals(hlasujiciOsoba));
        }

        /// <summary>
        /// Přidá hlasující osobu - pokud osoba již není hlasující, tak ji přidá, jinak se nic nestane.
        /// </summary>
        public void PridejHlasujiciOsobu(Osoba osoba)
        {
            if (osoba != null)
                if (HlasujiciOsoby.FirstOrDefault(ho => ho.IdHlasujiciOsoba == osoba.Id) == null)
                {
                    // The new entity gets null lists, unlike the initialization path, which passes
                    // an empty unit list.
                    HlasujiciOsoba he = new HlasujiciOsoba(osoba.Id, null, null, KvorumPrijeti, DatumACasHlasovani);
                    HlasujiciOsoby.Add(he);
                }
        }

        /// <summary>
        /// Odebere hlasující osobu pokud je hlasující, jinak se nic nestane - osoba již osoba není.
        /// </summary>
        public void OdeberHlasujiciOsobu(Osoba osoba)
        {
            if (osoba != null)
                HlasujiciOsoby.RemoveAll(he => he.Osoba.Equals(osoba));
        }

        /// <summary>
        /// Přidá zastoupenou osobu pod zadanou hlasující osobu.
        /// </summary>
        private void PridejZastoupenouOsobu(HlasujiciOsoba he, Osoba osobaKZastoupeni)
        {
            if (osobaKZastoupeni != null && he != null)
            {
                he.PridejZastoupenouOsobu(osobaKZastoupeni);

                //přesun zastoupených jednotek do nové hlasovací entity
                HlasujiciOsoba zruseneHe = VratHlasovaciEntituPodleHlasujiciOsoby(osobaKZastoupeni);
                if (zruseneHe != null)
                    PrevedZastoupeneJednotky(zruseneHe, he);
            }
        }

        /// <summary>
        /// Odebere zastoupenou osobu z hlasující osoby.
        /// </summary>
        private void OdeberZastoupenouOsobu(HlasujiciOsoba he, Osoba osoba)
        {
            if (he != null && osoba != null)
                he.OdeberZastoupenouOsobu(osoba);
        }

        /// <summary>
        /// Odebere zastoupenou osobu ze všech hlasujících osob.
        /// </summary>
        private void OdeberZastoupenouOsobu(Osoba osoba)
        {
            if (osoba != null)
                foreach (HlasujiciOsoba he in HlasujiciOsoby)
                    he.OdeberZastoupenouOsobu(osoba);
        }

        /// <summary>
        /// Odebere zastoupenou osobu ze všech hlasujících osob.
        /// </summary>
        private void OdeberZastoupenouOsobu(ZastoupenaOsoba zastoupenaOsoba)
        {
            foreach (HlasujiciOsoba he in HlasujiciOsoby)
                he.OdeberZastoupenouOsobu(zastoupenaOsoba);
        }

        /// <summary>
        /// Přidá zastoupenou jednotku pod zadanou hlasující osobu.
        /// </summary>
        private void PridejZastoupenouJednotku(HlasujiciOsoba he, Guid idJednotky)
        {
            he?.PridejZastoupenouJednotku(idJednotky);
        }

        /// <summary>
        /// Odebere zastoupenou jednotku pod zadanou hlasující osobou.
        /// </summary>
        private void OdeberZastoupenouJednotku(HlasujiciOsoba he, Guid idJednotky)
        {
            he?.OdeberZastoupenouJednotku(idJednotky);
        }

        /// <summary>
        /// Odebere zastoupenou jednotku ze všech hlasujících osob.
        /// </summary>
        private void OdeberZastoupenouJednotku(Guid idJednotky)
        {
            foreach (HlasujiciOsoba he in HlasujiciOsoby)
                he.OdeberZastoupenouJednotku(idJednotky);
        }

        /// <summary>
        /// Změní kvórum přijetí na všech hlasovacích entitách.
        /// </summary>
        public void ZmenKvorumPrijeti(float kvorumPrijeti)
        {
            // Only the voting entities are updated. KvorumPrijeti on this object is set
            // separately.
            HlasujiciOsoby.ForEach(ho => ho.KvorumPrijeti = kvorumPrijeti);
        }

        /// <summary>
        /// Změní datum hlasování na všech hlasovacích entitách a tím pádem i na zastoupených vlastnících, protože ti mají možná nějaké stropy (což je u nich identifikováno datem nabytí vlastnictví a jejich datum se odvozuje od ní).
        /// </summary>
        public void ZmenDatumHlasovani(DateTime datum)
        {
            HlasujiciOsoby.ForEach(ho => ho.DatumACasHlasovani = datum);
            // Represented persons hold their own date. It selects which ownership links are
            // current, so it must follow the meeting date.
            HlasujiciOsoby.ForEach(ho => ho.ZastoupeneOsoby.ForEach(zo => zo.DatumACasHlasovani = datum));
        }

        /// <summary>
        /// Vrací seznam spoluvlastněných jednotek (s reálným podílem).
        /// </summary>
        private List<Jednotka> VratSpoluvlasteneJednotky(Osoba osoba)
        {
            // Only links current now are used, not links current on the meeting date.
            return FiltryVazeb.VyfiltrujPodlePrimarnich(FiltryVazeb.VyfiltrujPodleAktualnich(FiltryVazeb.VyfiltrujPodleIdOsoby(Databaze.VratVazby(), osoba.Id))).Select(v => v.Jednotka).ToList();
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            return Nazev;
        }
        #endregion
    }

    /// <summary>
    /// Třída pro jednotku do hlasovacích vzorců.
    /// </summary>
    public class GlobalneZastoupenaJednotka : ObecnyObjekt
    {
        #region Properties
        /// <summary>
        /// Vrací nebo nastavuje id jednotky.
        /// </summary>
        public Guid IdJednotky { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje celkový zastoupený podíl na jednotce (v rozmezí 0 až 1). Pokud je hodnota větší nebo rovna 1 (tzn. 100 %), je zastoupení úplné.
        /// </summary>
        public Fraction CelkovyZastoupenyPodilNaJednotce { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje hlasy.
        /// </summary>
        public Hlasy Hlasy { get; set; }
        #endregion

        #region Konstruktor
        public GlobalneZastoupenaJednotka()
        {
            CelkovyZastoupenyPodilNaJednotce = (Fraction)0;
            Hlasy = new Hlasy();
        }

        public GlobalneZastoupenaJednotka(Guid idJednotky) : this()
        {
            IdJednotky = idJednotky;
        }
        #endregion

        #region Metody
        /// <summary>
        /// Přidá hlas k jednotce podle zadaného hlasu, hodnoty, podílu zastoupní jednotky a přítomnosti.
        /// </summary>
        public void PridejHlas(bool pritomen, EnumHlas hlas, Fraction podilNaZastoupeneJednotce)
        {
            // An absent voter's share is moved to Neplatný whatever they chose. It does not raise
            // the represented share, so an absent voter never helps a unit reach the 0.5 threshold
            // in the house total.
            if (!pritomen)
                hlas = EnumHlas.Neplatný;

            switch (hlas)
            {
                case EnumHlas.Pro:
                    Hlasy.Ano += podilNaZastoupeneJednotce; break;
                case EnumHlas.Proti:
                    Hlasy.Ne += podilNaZastoupeneJednotce; break;
                case EnumHlas.Zdržel:
                    Hlasy.Zdrzel += podilNaZastoupeneJednotce; break;
                case EnumHlas.Neplatný:
                    Hlasy.Neplatny += podilNaZastoupeneJednotce; break;
            }

            // Only present shares count toward the represented share. Neplatný shares from absent
            // voters are still recorded in Hlasy.
            if (pritomen)
                CelkovyZastoupenyPodilNaJednotce += podilNaZastoupeneJednotce;
        }
        #endregion

        #region Vlastnosti (Properties) s XmlIgnore
        /// <summary>
        /// Vrací výsledek hlasování (pokud je CelkovyZastoupenyPodilNaJednotce větší nebo rovno 50 %, které je zakomponované v metodu).
        /// </summary>
        [XmlIgnore]
        public EnumHlas VyslednyHlas
        {
            // The 0.5 here is fixed, while the house-level result in
            // SpocitejGlobalneZastoupeneJednotky passes KvorumPrijeti instead. The two can differ
            // when the acceptance quorum is not one half.
            get { return Hlasy.VysledekHlasovani((Fraction)0.5, true); }
        }

        /// <summary>
        /// Vrací CelkovyZastoupenyPodilNaJednotce jako procenta (string).
        /// </summary>
        [XmlIgnore]
        public string CelkovyZastoupenyPodilNaJednotceString
        {
            get { return CelkovyZastoupenyPodilNaJednotce.ToDouble().ToString("P2"); }
        }

        /// <summary>
        /// Vrací objekt jednotky.
        /// </summary>
        [XmlIgnore]
        public Jednotka Jednotka
        {
            get { return FiltryJednotek.VyfiltrujPodleId(Databaze.VybranyDum.Jednotky, IdJednotky); }
        }

        /// <summary>
        /// Vrací celkový zastoupený podíl a procento na jednotce jako jeden string.
        /// </summary>
        [XmlIgnore]
        public string CelkovyZastoupenyPodilAProcentoNaJednotceString
        {
            get { return string.Format("{0} ({1})", CelkovyZastoupenyPodilNaJednotce, CelkoveZastoupeneProcentoNaJednotceString); }
        }

        /// <summary>
        /// Vrací celkové zastoupené procento na jednotce v textové podobě (pro zprávu z tabulky globálně zastoupených jednotek).
        /// </summary>
        [XmlIgnore]
        public string CelkoveZastoupeneProcentoNaJednotceString
        {
            get { return CelkovyZastoupenyPodilNaJednotce.ToPercent(2); }
        }

        /// <summary>
        /// Vrací zda je možné zastoupit celou jednotku.
        /// </summary>
        [XmlIgnore]
        public Visibility ZobrazitMoznostZastoupitCelou
        {
            // The "represent whole unit" option hides only at exactly 1. A unit over 1, such as
            // 1.1, still shows it.
            get { return CelkovyZastoupenyPodilNaJednotce != 1 ? Visibility.Visible : Visibility.Collapsed; }
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            return string.Format("{0} ({1})", Jednotka != null ? Jednotka.Nazev : "?", CelkoveZastoupeneProcentoNaJednotceString);
        }
        #endregion
    }

    /// <summary>
    /// Třída pro zastoupené osoby.
    /// </summary>
    public class ZastoupenaOsoba : ObecnyObjekt
    {
        #region Properties
        /// <summary>
        /// Vrací nebo nastavuje id zastoupené osoby.
        /// </summary>
        public Guid IdOsoby { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje uložené jméno a firmu zastoupené osoby.
        /// </summary>
        public string PrijemniJmenoAFirmaZastoupeneOsoby { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje hlas za zastoupeneOsoby z lístku písemného hlasování.
        /// </summary>
        public EnumHlas Hlas { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje datum a čas hlasování.
        /// </summary>
        public DateTime DatumACasHlasovani { get; set; }
        #endregion

        #region Konstruktor
        public ZastoupenaOsoba()
        {
        }

        public ZastoupenaOsoba(Guid idOsoby, DateTime datum) : this()
        {
            IdOsoby = idOsoby;
            DatumACasHlasovani = datum;
        }
        #endregion

        #region Vlastnosti (Properties) s XmlIgnore
        /// <summary>
        /// Vrátí objekt zastoupené osoby.
        /// </summary>
        [XmlIgnore]
        public Osoba Osoba
        {
            get
            {
                Osoba osoba = FiltryOsob.VyfiltrujPodleId(Databaze.VratOsoby(), IdOsoby);
                if (osoba != null)
                    PrijemniJmenoAFirmaZastoupeneOsoby = osoba.PrijemniJmenoAFirma;
                else
                    osoba = new Osoba() { Prijmeni = PrijemniJmenoAFirmaZastoupeneOsoby };
                return osoba;
            }
        }

        /// <summary>
        /// Vrací vlastnické vazby osoby k jednotkám, které jsou aktuální k datumu a čase hlasování.
        /// </summary>
        [XmlIgnore]
        public List<Vazba> VlastnickeVazbyNaJednotky
        {
            // Links with no resolvable unit are dropped, so the unit's share is never read from a
            // null unit.
            get { return FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleIdOsoby(Databaze.VratVazby(), IdOsoby), DatumACasHlasovani)).Where(v => v.Jednotka != null).ToList(); }
        }

        /// <summary>
        /// Vrací vlastnické jednotky osoby i s podílem a nazvem jako string.
        /// </summary>
        [XmlIgnore]
        public string VsechnyJednotkyString
        {
            get
            {
                // Links with no resolvable unit are left out, as in VlastnickeVazbyNaJednotky.
                IEnumerable<string> jednotky = FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleIdOsoby(Databaze.VratVazby(), IdOsoby), DatumACasHlasovani)).Where(j => j.Jednotka != null).Select(j => string.Format("{0} ({1} z {2} = {3})", j.Jednotka?.Nazev, j.ProcentoNaJednotce, j.Jednotka.ProcentoNaDome, (j.PodilNaJednotceFrac * j.Jednotka.PodilNaDomeFrac).ToDouble().ToString("P2")));
                return string.Join(", " + Environment.NewLine, jednotky);
            }
        }

        /// <summary>
        /// Vrací zprávu o celkovém podílu vlastnictví jako procento string.
        /// </summary>
        [XmlIgnore]
        public string CelkovyPodilString
        {
            // This sums the owner's share of each unit times that unit's share of the building.
            // For example, 1/2 of a unit holding 4/100 gives 2.00 %.
            get { return FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleIdOsoby(FiltryVazeb.VyfiltrujPodleVybranehoDomu(Databaze.VratVazby()), IdOsoby), DatumACasHlasovani)).Sum(j => (j.PodilNaJednotceFrac * j.Jednotka.PodilNaDomeFrac).ToDouble()).ToString("P2"); }
        }

        /// <summary>
        /// Vrací zprávu s výpisem bytů vlastněných osobou (i s podílem) do tabulky globálně zastoupených jednotek.
        /// </summary>
        [XmlIgnore]
        public string BytyString
        {
            get
            {
                // Co-owners are listed next to each flat. Garages and other non-flat units are
                // shown in the separate lists.
                var jednotky = FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleIdOsoby(FiltryVazeb.VyfiltrujPodleVybranehoDomu(Databaze.VratVazby()), IdOsoby), DatumACasHlasovani)).Where(v => v.Jednotka != null && v.Jednotka.TypJednotky != null && v.Jednotka.TypJednotky.JeBytova).Select(j => string.Format("{0} ({1} z {2} = {3}) {4}", j.Jednotka?.Nazev, j.ProcentoNaJednotce, j.Jednotka.ProcentoNaDome, (j.PodilNaJednotceFrac * j.Jednotka.PodilNaDomeFrac).ToDouble().ToString("P2"), j.Jednotka?.VratOstatniSpoluvlastniky(Osoba, true)));
                return string.Join(Environment.NewLine, jednotky);
            }
        }

        /// <summary>
        /// Vrací všechny relevantní vazby osoby.
        /// </summary>
        [XmlIgnore]
        public List<Vazba> VazbyOsoby
        {
            get { return FiltryVazeb.SetridDefaultne(FiltryVazeb.VyfiltrujPodlePrimarnich(FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleIdOsoby(FiltryVazeb.VyfiltrujPodleVybranehoDomu(Databaze.VratVazby()), IdOsoby), DatumACasHlasovani)))).ToList(); }
        }

        /// <summary>
        /// Vrací zprávu s výpisem nebytů vlastněných osobou (i s podílem) do tabulky globálně zastoupených jednotek.
        /// </summary>
        [XmlIgnore]
        public string NebytyString
        {
            get
            {
                // Non-flats exclude garages, so each typed unit appears in exactly one of the
                // three lists.
                var jednotky = FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleIdOsoby(FiltryVazeb.VyfiltrujPodleVybranehoDomu(Databaze.VratVazby()), IdOsoby), DatumACasHlasovani)).Where(v => v.Jednotka != null && v.Jednotka.TypJednotky != null && !v.Jednotka.TypJednotky.JeBytova && !v.Jednotka.TypJednotky.JeGaraz).Select(j => string.Format("{0} ({1} z {2} = {3}) {4}", j.Jednotka?.Nazev, j.ProcentoNaJednotce, j.Jednotka.ProcentoNaDome, (j.PodilNaJednotceFrac * j.Jednotka.PodilNaDomeFrac).ToDouble().ToString("P2"), j.Jednotka?.VratOstatniSpoluvlastniky(Osoba, true)));
                return string.Join(Environment.NewLine, jednotky);
            }
        }

        /// <summary>
        /// Vrací zprávu s výpisem garzí vlastněných osobou (i s podílem) do tabulky globálně zastoupených jednotek.
        /// </summary>
        [XmlIgnore]
        public string GarazeString
        {
            get
            {
                var jednotky = FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleIdOsoby(FiltryVazeb.VyfiltrujPodleVybranehoDomu(Databaze.VratVazby()), IdOsoby), DatumACasHlasovani)).Where(v => v.Jednotka != null && v.Jednotka.TypJednotky != null && v.Jednotka.TypJednotky.JeGaraz).Select(j => string.Format("{0} ({1} z {2} = {3}) {4}", j.Jednotka?.Nazev, j.ProcentoNaJednotce, j.Jednotka.ProcentoNaDome, (j.PodilNaJednotceFrac * j.Jednotka.PodilNaDomeFrac).ToDouble().ToString("P2"), j.Jednotka?.VratOstatniSpoluvlastniky(Osoba, true)));
                return string.Join(Environment.NewLine, jednotky);
            }
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            return Osoba.PrijemniJmenoAFirma;
        }
        #endregion
    }

    /// <summary>
    /// Třída pro zastoupenou jednotku.
    /// </summary>
    public class ZastoupenaJednotka : ObecnyObjekt
    {
        #region Properties
        /// <summary>
        /// Vrací nebo nastavuje id jednotky.
        /// </summary>
        public Guid IdJednotky { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje název zastoupené jednotky.
        /// </summary>
        public string NazevZastoupeneJednotky { get; set; }

        /// <summary>
        /// Vrací nebo nastavuje podíl zastoupené jednotky.
        /// </summary>
        public Fraction PodilNaZastoupeneJednotce { get; set; }
        #endregion

        #region Konstruktor
        public ZastoupenaJednotka()
        {
            PodilNaZastoupeneJednotce = (Fraction)0;
        }

        public ZastoupenaJednotka(Guid idJednotky, Fraction podil) : this()
        {
            IdJednotky = idJednotky;
            PodilNaZastoupeneJednotce = podil;
        }

        public ZastoupenaJednotka(Guid idJednotky, Fraction podil, string nazev) : this()
        {
            IdJednotky = idJednotky;
            PodilNaZastoupeneJednotce = podil;
            NazevZastoupeneJednotky = nazev;
        }
        #endregion

        #region Vlastnosti (Properties) s XmlIgnore
        /// <summary>
        /// Vrací objekt jednotky.
        /// </summary>
        [XmlIgnore]
        public Jednotka Jednotka
        {
            get { return FiltryJednotek.VyfiltrujPodleId(Databaze.VybranyDum.Jednotky, IdJednotky); }
        }

        /// <summary>
        /// Vrací zprávu s váhou zastoupené jednotky v rámci hlasujícího jako procenta.
        /// </summary>
        [XmlIgnore]
        public string ProcentoNaZastoupeneJednotceString
        {
            get { return PodilNaZastoupeneJednotce.ToPercent(2); }
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            return string.Format("{0} ({1})", Jednotka != null ? Jednotka.Nazev : "?", ProcentoNaZastoupeneJednotceString);
        }
        #endregion
    }
}
