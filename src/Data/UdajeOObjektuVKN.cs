/*
 * Gathers the UdajVKN values from KN for one object of type T (Jednotka, Osoba or Rizeni) and
 * reconciles them with an application object through reflection on property names. Values are
 * inserted with VlozUdajZKN. NastavExistujiciObjekt then binds the target object and reads each
 * value's original from it, so values inserted after that call get no original until it is called
 * again. NajdiNavrhovaneObjekty proposes matching objects from Databaze to bind. Uloz writes the
 * chosen new values into the bound object and persists it, and for Osoba also creates or updates
 * its link to a unit. ToString summarises the differences.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using static SVJManazer.ObecneStatickeMetody;

namespace SVJManazer.Data
{
    /// <summary>
    /// Reprezentace souboru údajů, které jsou relevantní pro porovnání údajů
    /// z KN a z výsledků výpisu z Veřejnýho rejstříku právnických a fyzických osob
    /// a údajů zobrazovaných v aplikaci pro daný objekt (jednotka, osoba, ...)
    /// </summary>
    public class UdajeOObjektuVKN<T> : IEnumerable<T>
    {
        /// <summary>
        /// VlozUdajZKN updates an existing entry instead of adding one, so property names stay
        /// unique in this list.
        /// </summary>
        private readonly List<UdajVKN> _udaje;

        public UdajeOObjektuVKN()
        {
            _udaje = new List<UdajVKN>();
            // Activator.CreateInstance<T> needs a public parameterless constructor. It gives Uloz
            // a fresh target when no existing object is bound.
            ExistujiciObjekt = Activator.CreateInstance<T>();
        }

        private T ExistujiciObjekt { get; set; }

        public Guid IdDomu { get; set; }
        public Guid IdSvazanehoObjektu { get; set; }
        public string PodilSvazanehoObjektu { get; set; }
        /// <summary>
        /// Exact, case-sensitive match on the property name. Returns null when the name is absent.
        /// </summary>
        public UdajVKN VratUdajVKN(string nazevProperty)
        {
            return _udaje.FirstOrDefault(u => u.NazevProperty == nazevProperty);
        }

        /// <summary>
        /// Insert or update. An existing entry keeps its PuvodniHodnota and PouzitNovouHodnotu, and
        /// its human-readable name is replaced only by a non-empty one.
        /// </summary>
        public void VlozUdajZKN(string nazevProperty, string lidskyNazevProperty, object novaHodnota = null)
        {
            UdajVKN existujiciUdaj = VratUdajVKN(nazevProperty);
            if (existujiciUdaj == null)
            {
                _udaje.Add(new UdajVKN(nazevProperty, lidskyNazevProperty, novaHodnota));
            }
            else
            {
                existujiciUdaj.NovaHodnota = novaHodnota;
                if (!String.IsNullOrEmpty(lidskyNazevProperty))
                    existujiciUdaj.LidskyNazevProperty = lidskyNazevProperty;
            }
        }

        public bool ExistujeAsponJedenUdajZKN()
        {
            return _udaje.Count > 0;
        }

        /// <summary>
        /// Only the entry named Nazev is checked. Other entries do not affect the result.
        /// </summary>
        public bool ExistujeAsponJedenNotNullUdajZKN()
        {
            return VratUdajVKN("Nazev").NovaHodnota != null;
        }

        public bool ExistujeAsponJedenUdajRozdilnyVKN()
        {
            if (_udaje == null) { return false; }
            return _udaje.Any(u => u.JeUdajRozdilnyVKN());
        }

        /// <summary>
        /// Each original is read by reflection from the bound object's runtime type, using the
        /// entry's property name.
        /// </summary>
        public void NastavExistujiciObjekt(T existujiciObjekt)
        {
            ExistujiciObjekt = existujiciObjekt;
            if (!(existujiciObjekt is T))
            {
                ExistujiciObjekt = Activator.CreateInstance<T>();
            }

            foreach (var udaj in _udaje)
            {
                udaj.PuvodniHodnota = VratHodnotuProperty(ExistujiciObjekt, udaj.NazevProperty);
            }
        }

        /// <summary>
        /// Candidates are added in priority order. Distinct keeps the first occurrence of each, so
        /// the highest-priority match stays in front.
        /// </summary>
        public List<Object> NajdiNavrhovaneObjekty()
        {
            List<object> navrhovaneObjekty = new List<object>();

            // Units come from the house IdDomu and must match the new Nazev exactly.
            if (typeof(T) == typeof(Jednotka))
            {
                List<Jednotka> jednotky = Databaze.VratDum(IdDomu).Jednotky;
                string nazevNoveJednotky = VratUdajVKN("Nazev").NovaHodnota.ToString();
                navrhovaneObjekty.AddRange(jednotky.Where(j => j.Nazev == nazevNoveJednotky));
                navrhovaneObjekty = navrhovaneObjekty.Distinct().ToList();
            }
            else if (typeof(T) == typeof(Osoba))
            {
                List<Osoba> osoby = Databaze.VratOsoby();

                Object firmaObject = VratUdajVKN("Firma")?.NovaHodnota;
                Object prijmeniObject = VratUdajVKN("Prijmeni")?.NovaHodnota;
                Object jmenoObject = VratUdajVKN("Jmeno")?.NovaHodnota;

                // First exact company matches, then prefix matches where either name contains
                // "likvidac", e.g. "A" and "A v likvidaci" match because the second starts with
                // the first.
                if (firmaObject != null)
                {
                    // Nejdříve operace kde se firmy shodují přesně
                    string firmaNoveOsobyString = firmaObject.ToString();
                    navrhovaneObjekty.AddRange(osoby.Where(o => !String.IsNullOrEmpty(o.Firma) && o.Firma == firmaNoveOsobyString));
                    // Operace kde jeden název firmy začíná druhým a jedna z firem je v likvidaci
                    navrhovaneObjekty.AddRange
                        (osoby.Where(o => !string.IsNullOrEmpty(o.Firma)
                        && ((o.Firma.StartsWith(firmaNoveOsobyString) || firmaNoveOsobyString.StartsWith(o.Firma))
                        && (o.Firma.Contains("likvidac") || firmaNoveOsobyString.Contains("likvidac")))));
                }

                // Priority: same first name and surname with no company, then any same name, then
                // companies whose name equals the new surname. This requires both surname and
                // first name to be present.
                if (prijmeniObject != null && jmenoObject != null)
                {
                    string prijmeniNoveOsobyString = prijmeniObject.ToString();
                    string jmenoNoveOsobyString = jmenoObject.ToString();

                    // Nejdříve operace kde máme fyzickou osobu -> prioritně se bude porovnávat jména a příjmení a nemá (null) vyplněnou firmu.
                    navrhovaneObjekty.AddRange(osoby.Where(o => o.Prijmeni == prijmeniNoveOsobyString && o.Jmeno == jmenoNoveOsobyString && String.IsNullOrEmpty(o.Firma)));
                    // Nejdříve operace kde máme fyzickou osobu -> prioritně se bude porovnávat jména a příjmení
                    navrhovaneObjekty.AddRange(osoby.Where(o => o.Prijmeni == prijmeniNoveOsobyString && o.Jmeno == jmenoNoveOsobyString));
                    // Nejdříve operace kde máme právnickou osobu -> prioritně se bude porovnávat firma.
                    navrhovaneObjekty.AddRange(osoby.Where(o => !string.IsNullOrEmpty(o.Firma) && o.Firma == prijmeniNoveOsobyString));

                }
                navrhovaneObjekty = navrhovaneObjekty.Distinct().ToList();


            }
            else if (typeof(T) == typeof(Rizeni))
            {
                // Proceedings are matched by exact Nazev only.
                List<Rizeni> rizeni = Databaze.VratDum(IdDomu).Rizeni;
                string nazevNovehoRizeni = VratUdajVKN("Nazev").NovaHodnota.ToString();
                navrhovaneObjekty.AddRange(rizeni.Where(j => j.Nazev == nazevNovehoRizeni));
            }
            return navrhovaneObjekty;
        }

        /// <summary>
        /// Types other than Jednotka and Osoba return Guid.Empty.
        /// </summary>
        public Guid VratIdExistujicihoObjektu()
        {
            if (typeof(T) == typeof(Jednotka)) { return (ExistujiciObjekt as Jednotka).Id; }
            else if (typeof(T) == typeof(Osoba)) { return (ExistujiciObjekt as Osoba).Id; }

            return Guid.Empty;
        }


        /// <summary>
        /// New values are applied first, so the persisted object already carries the accepted KN
        /// data.
        /// </summary>
        public List<UdajVKN> Uloz()
        {
            foreach (var udaj in _udaje)
            {
                if (udaj.PouzitNovouHodnotu) { NastavUdajZKNExistujicimuObjektu(udaj.NazevProperty, udaj.NovaHodnota); }
            }

            if (typeof(T) == typeof(Jednotka))
            {
                Jednotka jednotka = ExistujiciObjekt as Jednotka;
                // Saves the unit into the selected house only when its Id is not there yet. An
                // already stored unit is changed in place by the reflection writes above.
                if (FiltryJednotek.VyfiltrujPodleId(Databaze.VybranyDum.Jednotky, jednotka.Id) == null)
                {
                    Databaze.VybranyDum.UlozJednotku(jednotka);
                }
            }
            else if (typeof(T) == typeof(Osoba))
            {
                // Uses the owner link type, or the property-manager type when the share is exactly
                // the string "0".
                Guid idTypuVazbyVlastnik = ObecneStatickeMetody.VratTypVazbyVlastnik(IdDomu).Id;
                if (PodilSvazanehoObjektu == "0")
                {
                    idTypuVazbyVlastnik = ObecneStatickeMetody.VratTypVazbySpravceMajetku(IdDomu).Id;
                }

                Osoba osoba = ExistujiciObjekt as Osoba;
                // Looks for a current link between this person and unit IdSvazanehoObjektu with
                // the chosen type.
                Vazba vazbaVlastnika = FiltryVazeb.VyfiltrujPodleTypuVazby(
                    FiltryVazeb.VyfiltrujPodleAktualnich(
                    FiltryVazeb.VyfiltrujPodleIdJednotky(
                    FiltryVazeb.VyfiltrujPodleIdOsoby(Databaze.VratVazby(), osoba.Id), IdSvazanehoObjektu)),
                    idTypuVazbyVlastnik).FirstOrDefault();

                if (vazbaVlastnika == null)
                {
                    // A missing link is created with validity from DateTime.MinValue to MaxValue
                    // and an effective span from today to MaxValue. It is saved with false,
                    // whereas a changed existing link is saved with true.
                    vazbaVlastnika = new
                        Vazba(IdSvazanehoObjektu,
                        osoba.Id,
                        idTypuVazbyVlastnik,
                        DateTime.MinValue,
                        DateTime.MaxValue,
                        DateTime.Today, DateTime.MaxValue);
                    vazbaVlastnika.PodilNaJednotce = PodilSvazanehoObjektu;
                    Databaze.UlozVazbu(vazbaVlastnika, false);
                }
                else if (vazbaVlastnika.PodilNaJednotce != PodilSvazanehoObjektu)
                {
                    vazbaVlastnika.PodilNaJednotce = PodilSvazanehoObjektu;
                    Databaze.UlozVazbu(vazbaVlastnika, true);
                }
                // The person is stored only if its Id is not yet in Databaze.
                if (FiltryOsob.VyfiltrujPodleId(Databaze.VratOsoby(), osoba.Id) == null)
                {
                    Databaze.UlozOsobu(osoba, true);
                }
            }
            else if (typeof(T) == typeof(Rizeni))
            {
                Rizeni rizeni = ExistujiciObjekt as Rizeni;
                Databaze.VybranyDum.UlozRizeni(rizeni);
            }

            // Returns the values so the caller can inspect what was applied.
            return _udaje;
        }

        private void NastavUdajZKNExistujicimuObjektu(string nazevProperty, object hodnotaUdaje)
        {
            NastavHodnotuProperty(ExistujiciObjekt, nazevProperty, hodnotaUdaje);
        }

        /// <summary>
        /// The lookup uses the object's runtime type, so properties of a derived type are found.
        /// </summary>
        private PropertyInfo VratProperty(T objekt, string nazevProperty)
        {
            return objekt.GetType().GetRuntimeProperty(nazevProperty);
        }

        private void NastavHodnotuProperty(T objekt, string nazevProperty, object hodnota)
        {
            VratProperty(objekt, nazevProperty).SetValue(objekt, hodnota);
        }

        private object VratHodnotuProperty(T objekt, string nazevProperty)
        {
            return VratProperty(objekt, nazevProperty).GetValue(objekt);
        }

        /// <summary>
        /// Enumerates the UdajVKN entries themselves.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _udaje.GetEnumerator();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return ((IEnumerable<T>)(object)_udaje).GetEnumerator();
        }

        /// <summary>
        /// Returns an empty string when nothing differs. Otherwise it writes a heading line, then
        /// one line per differing value marked for use: "name: old -&gt; new", or just "name: new"
        /// when old is empty, with "&lt;žádná&gt;" for an empty new value. For example, Osoba with
        /// no Firma, Prijmeni "X" and Jmeno "Y" gives the heading "Osoba: X Y".
        /// </summary>
        public override string ToString()
        {
            List<string> radky = new List<string>();
            if (ExistujeAsponJedenUdajRozdilnyVKN())
            {
                if (typeof(T) == typeof(Jednotka))
                {
                    radky.Add($"Jednotka: {VratUdajVKN("Nazev")?.NovaHodnotaString}");
                }
                else if (typeof(T) == typeof(Osoba))
                {
                    object firmaObject = VratUdajVKN("Firma")?.NovaHodnota;
                    string firma = firmaObject == null ? "" : firmaObject?.ToString() + " ";
                    string osoba = $"{VratUdajVKN("Prijmeni")?.NovaHodnota}" + " " +
                        $"{VratUdajVKN("Jmeno")?.NovaHodnota}";
                    radky.Add($"Osoba: {firma}{osoba}");
                }
                else if (typeof(T) == typeof(Rizeni))
                {
                    radky.Add($"Řízení: {VratUdajVKN("Nazev")?.NovaHodnotaString}");
                }

                foreach (var udaj in _udaje)
                {
                    if (udaj.JeUdajRozdilnyVKN() && udaj.PouzitNovouHodnotu)
                    {
                        if (String.IsNullOrEmpty(udaj.PuvodniHodnotaString))
                        {
                            radky.Add($"{udaj.LidskyNazevProperty}: {(String.IsNullOrEmpty(udaj.NovaHodnotaString) ? "<žádná>" : udaj.NovaHodnotaString)}");
                        }
                        else
                        {
                            radky.Add($"{udaj.LidskyNazevProperty}: {udaj.PuvodniHodnotaString} -> {(String.IsNullOrEmpty(udaj.NovaHodnotaString) ? "<žádná>" : udaj.NovaHodnotaString)}");
                        }
                    }
                }
            }

            return string.Join(Environment.NewLine, radky);
        }
    }
}
