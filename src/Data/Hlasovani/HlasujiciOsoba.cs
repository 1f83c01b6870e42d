/*
 * Models one voter in a vote: whether they are present, their vote, the time of the vote, and the
 * people and units they represent. It stores only IDs and a cached name, so it can be
 * XML-serialized. All the [XmlIgnore] properties are recomputed on each read from Databaze. The
 * add and remove methods keep the represented persons and unit IDs free of duplicates. The derived
 * properties pass the person's relations (Vazby) through chains of FiltryVazeb filters, mostly as
 * of DatumACasHlasovani and limited to the selected house. Their results are unit lists, formatted
 * unit lines and summed shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Documents;
using System.Xml.Serialization;

namespace SVJManazer.Data.Hlasovani
{
    /// <summary>
    /// Hlasující osoba; drží i eventuelní zastoupené osoby (zmocnění)
    /// a jednotky, které hlasující osoba zastupuje.
    /// </summary>
    public class HlasujiciOsoba:ObecnyObjekt
    {
        /// <summary>
        /// Creates both lists, so the add and remove methods never meet a null list. The
        /// parameterized constructor chains here, and XmlSerializer uses this constructor directly.
        /// </summary>
        public HlasujiciOsoba() 
        {
            ZastoupeneOsoby = new List<ZastoupenaOsoba>();
            IdZastoupenychJednotek = new List<Guid>();
        }

        public bool Pritomen { get; set; }

        public EnumHlas Hlas { get; set; }

        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        public float KvorumPrijeti { get; set; }

        public Guid IdHlasujiciOsoba { get; set; }

        /// <summary>
        /// Cached display name, refreshed by every read of Osoba. It is serialized, so it stays
        /// available as a fallback if the person later cannot be found.
        /// </summary>
        public string PrijemniJmenoAFirmaHlasujiciOsoby { get; set; }

        /// <summary>
        /// Stores unit IDs only. ZastoupeneJednotky turns them back into units of the selected
        /// house.
        /// </summary>
        public List<Guid> IdZastoupenychJednotek { get; set; }

        public List<ZastoupenaOsoba> ZastoupeneOsoby { get; set; }

        public DateTime DatumACasHlasovani { get; set; }

        /// <summary>
        /// DatumACasHlasovani must be set before PridejZastoupeneOsoby runs, because each new
        /// ZastoupenaOsoba takes its date from that property.
        /// </summary>
        public HlasujiciOsoba(Guid idHlasujiciOsoba, List<Osoba> osobyKZastoupeni, List<Guid> idJednotekKZastoupeni, float kvorumPrijeti, DateTime datum) : this()
        {
            IdHlasujiciOsoba = idHlasujiciOsoba;
            KvorumPrijeti = kvorumPrijeti;
            DatumACasHlasovani = datum;

            PridejZastoupeneOsoby(osobyKZastoupeni);
            PridejZastoupeneJednotky(idJednotekKZastoupeni);
        }

        /// <summary>
        /// The person must not be null, because its Id is read without a check. The entry gets the
        /// vote's date as it stands at the moment of the call.
        /// </summary>
        public void PridejZastoupenouOsobu(Osoba osoba)
        {
            PridejZastoupenouOsobu(new ZastoupenaOsoba(osoba.Id, DatumACasHlasovani));
        }

        /// <summary>
        /// Duplicates are detected by IdOsoby, so a second entry for the same person is silently
        /// ignored. The list is re-sorted by name on every call, even when nothing was added.
        /// Sorting builds a new List, so a reference to the old list that a caller kept no longer
        /// sees later changes.
        /// </summary>
        public void PridejZastoupenouOsobu(ZastoupenaOsoba zastoupenaOsoba)
        {
            if (zastoupenaOsoba != null)
            {
                if (ZastoupeneOsoby.FirstOrDefault(zj => zj.IdOsoby == zastoupenaOsoba.IdOsoby) == null)
                {
                    ZastoupeneOsoby.Add(zastoupenaOsoba);
                }

                ZastoupeneOsoby = ZastoupeneOsoby.OrderBy(zo => zo.Osoba.PrijemniJmenoAFirma).ToList();
            }
        }

        /// <summary>
        /// A null list is ignored. Each item goes through the single-item overload, so duplicate
        /// checks and sorting apply per item.
        /// </summary>
        public void PridejZastoupeneOsoby(List<ZastoupenaOsoba> zastoupeneOsoby)
        {
            if (zastoupeneOsoby != null)
            {
                foreach (var s in zastoupeneOsoby)
                {
                    PridejZastoupenouOsobu(s);
                }
            }
        }

        public void PridejZastoupeneOsoby(List<Osoba> osoby)
        {
            if (osoby != null)
            {
                foreach (var s in osoby)
                {
                    PridejZastoupenouOsobu(s);
                }
            }
        }

        /// <summary>
        /// Matches entries by person ID. The ZastoupenaOsoba overload below matches by Equals
        /// instead.
        /// </summary>
        public void OdeberZastoupenouOsobu(Osoba osoba)
        {
            if (osoba != null)
            {
                ZastoupeneOsoby.RemoveAll(o => o.IdOsoby == osoba.Id);
            }
        }

        public void OdeberZastoupenouOsobu(ZastoupenaOsoba zastoupenaOsoba)
        {
            if (zastoupenaOsoba != null)
            {
                ZastoupeneOsoby.RemoveAll(o => o.Equals(zastoupenaOsoba));
            }
        }

        /// <summary>
        /// Contains compares with Equals, so only entries equal to those passed are removed.
        /// </summary>
        public void OdeberZastoupeneOsoby(List<ZastoupenaOsoba> zastoupeneOsoby)
        {
            if (zastoupeneOsoby != null)
            {
                ZastoupeneOsoby.RemoveAll(zo => zastoupeneOsoby.Contains(zo));
            }
        }

        /// <summary>
        /// Keeps the list set-like: an ID already present is not added again.
        /// </summary>
        public void PridejZastoupenouJednotku(Guid idJednotky)
        {
            if (!IdZastoupenychJednotek.Contains(idJednotky))
            {
                IdZastoupenychJednotek.Add(idJednotky);
            }
        }

        public void PridejZastoupeneJednotky(List<Guid> idJednotek)
        {
            if (idJednotek != null)
            {
                foreach (var s in idJednotek)
                {
                    PridejZastoupenouJednotku(s);
                }
            }
        }

        /// <summary>
        /// RemoveAll drops every occurrence, and an absent ID is simply a no-op.
        /// </summary>
        public void OdeberZastoupenouJednotku(Guid idJednotky)
        {
            IdZastoupenychJednotek.RemoveAll(j => j == idJednotky);
        }

        public void OdeberZastoupeneJednotky(List<Guid> idJednotek)
        {
            if (idJednotek != null)
            {
                IdZastoupenychJednotek.RemoveAll(j => idJednotek.Contains(j));
            }
        }

        /// <summary>
        /// Takes this person's relations, keeps those current in KN as of the given date, then
        /// keeps owner or unregistered-owner relations. Relations without a unit are dropped. Each
        /// remaining relation becomes a unit ID with its fractional share. It is not limited to the
        /// selected house.
        /// </summary>
        public List<ZastoupenaJednotka> JednotkyHlasujiciOsobyKDatu(DateTime datum)
        {
            return FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(
                   FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(
                   FiltryVazeb.VyfiltrujPodleIdOsoby(Databaze.VratVazby(), IdHlasujiciOsoba), datum)).Where(v => v.Jednotka != null).Select(v => new ZastoupenaJednotka(v.IdJednotky, v.PodilNaJednotceFrac)).ToList();
        }

        public override string ToString()
        {
            return Osoba.PrijemniJmenoAFirma;
        }

        /// <summary>
        /// If the person is found, the getter also updates the cached name. Otherwise it returns a
        /// new placeholder Osoba whose Prijmeni holds that cached name. It therefore never returns
        /// null.
        /// </summary>
        [XmlIgnore]
        public Osoba Osoba
        {
            get
            {
                var o = FiltryOsob.VyfiltrujPodleId(Databaze.VratOsoby(), IdHlasujiciOsoba);

                if (o != null)
                {
                    PrijemniJmenoAFirmaHlasujiciOsoby = o.PrijemniJmenoAFirma;
                }
                else
                {
                    o = new Osoba() { Prijmeni = PrijemniJmenoAFirmaHlasujiciOsoby };
                }

                return o;
            }
        }

        [XmlIgnore]
        public bool JeVlastnik
        {
            get
            {
                return Osoba.JePrimarni;
            }
        }

        /// <summary>
        /// The getter returns only units of the currently selected house, sorted by type name and
        /// then by name, so IDs from other houses are not shown. The setter replaces the whole ID
        /// list.
        /// </summary>
        [XmlIgnore]
        public List<Jednotka> ZastoupeneJednotky
        {
            get
            {
                return Databaze.VratJednotkyVybranehoDomu().Where(j => IdZastoupenychJednotek.Contains(j.Id)).OrderBy(zj => zj.TypJednotky?.Nazev).ThenBy(zj => zj.Nazev).ToList();
            }
            set
            {
                IdZastoupenychJednotek = value.Select(v => v.Id).ToList();
            }
        }

        /// <summary>
        /// Same result as JednotkyHlasujiciOsobyKDatu called with DatumACasHlasovani.
        /// </summary>
        [XmlIgnore]
        public List<ZastoupenaJednotka> JednotkyHlasujiciOsoby
        {
            get
            {
                return FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(
                       FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(
                       FiltryVazeb.VyfiltrujPodleIdOsoby(Databaze.VratVazby(), IdHlasujiciOsoba), DatumACasHlasovani)).Where(v => v.Jednotka != null).Select(v => new ZastoupenaJednotka(v.IdJednotky, v.PodilNaJednotceFrac)).ToList();
            }
        }

        /// <summary>
        /// Each represented entry's Osoba is turned into text by its ToString and joined with
        /// commas.
        /// </summary>
        [XmlIgnore]
        public string ZastoupeneOsobyString
        {
            get
            {
                return string.Join(", ", ZastoupeneOsoby.Select(v => v.Osoba));
            }
        }

        /// <summary>
        /// Unlike the other strings, this uses the current and primary relations rather than the
        /// ones as of the vote's date, and it is not limited to the selected house. Each line shows
        /// the name, the share on the unit and the unit's share of the house. The last value is
        /// their product, formatted as a percentage with two decimals.
        /// </summary>
        [XmlIgnore]
        public string VsechnyJednotkyString
        {
            get
            {
                var text = FiltryVazeb.VyfiltrujPodlePrimarnich(
                    FiltryVazeb.VyfiltrujPodleAktualnich(
                    FiltryVazeb.VyfiltrujPodleIdOsoby(Databaze.VratVazby(), IdHlasujiciOsoba))).Where(j => j.Jednotka != null).Select(
                        j => string.Format("{0} ({1} z {2} = {3})", j.Jednotka?.Nazev, j.ProcentoNaJednotce, j.Jednotka.ProcentoNaDome, (j.PodilNaJednotceFrac * j.Jednotka.PodilNaDomeFrac).ToDouble().ToString("P2")));

                return string.Join(", " + Environment.NewLine, text);
            }
        }


        /// <summary>
        /// Sums the product of the share on the unit and the unit's share of the house, over
        /// relations in the selected house as of the vote's date. For example, 1/2 of a unit worth
        /// 1/10 plus all of a unit worth 1/20 gives 0.05 + 0.05 = 0.1, shown as 10.00 %.
        /// </summary>
        [XmlIgnore]
        public string CelkovyPodilString
        {
            get
            {
                return FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(
                       FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleIdOsoby(FiltryVazeb.VyfiltrujPodleVybranehoDomu(
                           Databaze.VratVazby()), IdHlasujiciOsoba), DatumACasHlasovani)).Sum(j => (double)(j.PodilNaJednotceFrac * j.Jednotka.PodilNaDomeFrac)).ToString("P2");
            }
        }

        /// <summary>
        /// The same relation filter as CelkovyPodilString, put in default order and mapped to
        /// units.
        /// </summary>
        [XmlIgnore]
        public List<Jednotka> JednotkyProPodrobnosti
        {
            get
            {
                return FiltryVazeb.SetridDefaultne(FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(
                       FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleIdOsoby(FiltryVazeb.VyfiltrujPodleVybranehoDomu(
                           Databaze.VratVazby()), IdHlasujiciOsoba), DatumACasHlasovani))).Select(v => v.Jednotka).ToList();
            }
        }

        /// <summary>
        /// Only units whose type is a flat are listed. Units with no type appear in none of the
        /// flat, non-flat or garage lists. Each line ends with the unit's other co-owners besides
        /// this person.
        /// </summary>
        [XmlIgnore]
        public string BytyString
        {
            get
            {
                var text = FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(
                           FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleIdOsoby(FiltryVazeb.VyfiltrujPodleVybranehoDomu(
                           Databaze.VratVazby()), IdHlasujiciOsoba), DatumACasHlasovani)).Where(v => v.Jednotka != null && v.Jednotka.TypJednotky != null && v.Jednotka.TypJednotky.JeBytova).Select(
                           j => string.Format("{0} ({1} z {2} = {3}) {4}", j.Jednotka?.Nazev, j.ProcentoNaJednotce, j.Jednotka.ProcentoNaDome, (j.PodilNaJednotceFrac * j.Jednotka.PodilNaDomeFrac).ToDouble().ToString("P2"), j.Jednotka?.VratOstatniSpoluvlastniky(Osoba, true)));

                return string.Join(Environment.NewLine, text);
            }
        }

        /// <summary>
        /// Adds the primary-relations filter on top of the date and ownership filters, then sorts
        /// in default order.
        /// </summary>
        [XmlIgnore]
        public List<Vazba> VazbyOsoby 
        {
            get
            {
                return FiltryVazeb.SetridDefaultne(FiltryVazeb.VyfiltrujPodlePrimarnich(FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(
                          FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleIdOsoby(FiltryVazeb.VyfiltrujPodleVybranehoDomu(
                          Databaze.VratVazby()), IdHlasujiciOsoba), DatumACasHlasovani)))).ToList();
            }
        }

        /// <summary>
        /// Non-flat units exclude garages, so flats, non-flats and garages never overlap.
        /// </summary>
        [XmlIgnore]
        public string NebytyString
        {
            get
            {
                var text = FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(
                           FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleIdOsoby(FiltryVazeb.VyfiltrujPodleVybranehoDomu(
                           Databaze.VratVazby()), IdHlasujiciOsoba), DatumACasHlasovani)).Where(v => v.Jednotka != null && v.Jednotka.TypJednotky != null && !v.Jednotka.TypJednotky.JeBytova && !v.Jednotka.TypJednotky.JeGaraz).Select(
                           j => string.Format("{0} ({1} z {2} = {3}) {4}", j.Jednotka?.Nazev, j.ProcentoNaJednotce, j.Jednotka.ProcentoNaDome, (j.PodilNaJednotceFrac * j.Jednotka.PodilNaDomeFrac).ToDouble().ToString("P2"), j.Jednotka?.VratOstatniSpoluvlastniky(Osoba, true)));

                return string.Join(Environment.NewLine, text);
            }
        }

        /// <summary>
        /// Lists garages, with the same line layout as the flat list.
        /// </summary>
        [XmlIgnore]
        public string GarazeString
        {
            get
            {
                var text = FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(
                           FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleIdOsoby(FiltryVazeb.VyfiltrujPodleVybranehoDomu(
                           Databaze.VratVazby()), IdHlasujiciOsoba), DatumACasHlasovani)).Where(v => v.Jednotka != null && v.Jednotka.TypJednotky != null && v.Jednotka.TypJednotky.JeGaraz).Select(
                           j => string.Format("{0} ({1} z {2} = {3}) {4}", j.Jednotka?.Nazev, j.ProcentoNaJednotce, j.Jednotka.ProcentoNaDome, (j.PodilNaJednotceFrac * j.Jednotka.PodilNaDomeFrac).ToDouble().ToString("P2"), j.Jednotka?.VratOstatniSpoluvlastniky(Osoba, true)));

                return string.Join(Environment.NewLine, text);
            }
        }

    }
}
