/*
 * Holds one legal proceeding or enforcement record, loaded from and saved to XML, with lists of
 * affected units, participants and performed operations. Persisted properties carry the raw
 * registry data, while XmlIgnore properties derive display text from it. CisloRizeni, TypRizeni
 * and RokRizeni split Nazev, and Bezici reads StavRizeni. The summary properties choose between a
 * proceeding view and an enforcement view using VzatoNaVedomi and ExekuceVKN. Participants can
 * also arrive as plain text through the Ucastnici property, whose setter parses the lines into
 * UcastniciRizeni.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using SVJManazer.Properties;
using Environment = System.Environment;

namespace SVJManazer.Data
{
    public class Rizeni : ObecnyObjekt
    {
        public Rizeni()
        {
            // The lists start empty, so the properties that join or count them do not meet null
            // from construction.
            JednotkyVRizeni = new List<string>();
            UcastniciRizeni = new List<UcastnikRizeni>();
            ProvedeneOperace = new List<ProvedenaOperace>();
        }
        
        public string PracovisteVKNCele { get; set; }
        public string PracovisteVKN { get; set; }

        public DateTime? DatumZalozeniRizeni { get; set; }

        public string StavRizeni { get; set; }

        public string PredmetyRizeni { get; set; }

        public string Varovani { get; set; }

        public bool VzatoNaVedomi { get; set; }
        public bool Nove { get; set; }
        public bool Likvidace { get; set; }

        public List<string> JednotkyVRizeni { get; set; }

        public List<UcastnikRizeni> UcastniciRizeni { get; set; }

        /// <summary>
        /// Načítá ze serialize souboru, převádí se na seznam.
        /// </summary>
        public string Ucastnici
        {
            // The getter always returns an empty string; the parsed participants live only in
            // UcastniciRizeni.
            get
            {
                return "";
            }
            set
            {
                // Each line becomes one participant: the first piece split on " - " is the name
                // and the second is the type. So "A - B" gives name A and type B, and "A" alone
                // gives an empty type. Entries are appended to the existing list. Any exception,
                // such as a null value or a line made only of separators, stops parsing and is
                // swallowed, and entries added before it stay.
                try
                {
                    // po načtení si doplníme do pole i typy
                    var ucastnici = value.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var ucastnik in ucastnici)
                    {
                        var polozky = ucastnik.Split(new string[] { " - " }, StringSplitOptions.RemoveEmptyEntries);
                        var ur = new UcastnikRizeni
                        {
                            Jmeno = polozky[0],
                            Typ = polozky.Length > 1 ? polozky[1] : string.Empty
                        };
                        UcastniciRizeni.Add(ur);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public List<ProvedenaOperace> ProvedeneOperace { get; set; }

        #region Pomocné parsované proměnné

        /// <summary>
        /// Rozparsuje název z rejstříku, předpokládá se formát „VKN - 3542/2011 - 22 C 311/2011“
        /// </summary>
        [XmlIgnore]
        public string CisloRizeni
        {
            get
            {
                if (!string.IsNullOrEmpty(Nazev))
                {
                    // For "VKN - 3542/2011 - 22 C 311/2011" the pieces are "VKN ", " 3542", "2011
                    // ", " 22 C 311" and "2011", so index 1 is " 3542", returned with its leading
                    // space.
                    var polozky = Nazev.Split(new[] { '-', '/' }, StringSplitOptions.RemoveEmptyEntries);
                    if (polozky.Count() > 1)
                        return polozky[1];
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Rozparsuje název z rejstříku, předpokládá se formát „VKN - 3542/2011 - 22 C 311/2011“
        /// </summary>
        [XmlIgnore]
        public string TypRizeni
        {
            get
            {
                if (!string.IsNullOrEmpty(Nazev))
                {
                    // Splitting only on '-' gives "VKN " as the first piece, trailing space
                    // included; a name with no dash is returned whole.
                    var polozky = Nazev.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    if (polozky.Count() > 0)
                        return polozky[0];
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Rozparsuje název z rejstříku, předpokládá se formát „VKN - 3542/2011 - 22 C 311/2011“
        /// </summary>
        [XmlIgnore]
        public string RokRizeni
        {
            get
            {
                if (!string.IsNullOrEmpty(Nazev))
                {
                    // Split as in CisloRizeni; for the sample format index 2 is "2011 ", which is
                    // trimmed to the year alone.
                    var polozky = Nazev.Split(new[] { '-', '/' }, StringSplitOptions.RemoveEmptyEntries);
                    if (polozky.Count() > 2)
                        return polozky[2].Trim();
                }

                return string.Empty;
            }
        }
        #endregion

        [XmlIgnore]
        public bool Bezici
        {
            get
            {
                // The proceeding counts as running unless StavRizeni contains "ukončen" as an
                // ordinal, case-sensitive match; a null state counts as running.
                if (StavRizeni?.Contains("ukončen") == true)
                {
                    return false;
                }

                return true;
            }
        }

        [XmlIgnore]
        public string BeziciSlovy
        {
            get
            {
                if (Bezici)
                    return Texty.Rizeni_Probiha;
                return Texty.Rizeni_Ukonceno;
            }
        }

        [XmlIgnore]
        public string PredmetyRizeniString
        {
            get
            {
                if (!string.IsNullOrEmpty(PredmetyRizeni))
                {
                    return ObecneStatickeMetody.ZmenNoveRadkyZaCarky(PredmetyRizeni);
                }

                return string.Empty;
            }
        }

        [XmlIgnore]
        public string SymbolRizeniString
        {
            get
            {
                // Three symbols: ◆ for running, ◈ for ended but not yet acknowledged, and ◇ for
                // ended and acknowledged.
                if (!Bezici)
                {
                    if (!VzatoNaVedomi)
                    {
                        return "◈";
                    }

                    return "◇";
                }

                return "◆";
            }
        }

        [XmlIgnore]
        public string UcastniciRizeniString
        {
            get
            {
                // Each participant is formatted by UcastnikRizeni.ToString, giving for example "A
                // (B), C".
                return string.Join(", ", UcastniciRizeni);
            }
        }
        
        
        [XmlIgnore]
        public string ProvedeneOperaceString
        {
            get
            {
                return string.Join(", ", ProvedeneOperace);
            }
        }
        
        [XmlIgnore]
        public string PodrobnostiRizeni
        {
            get
            {
                // Notes are appended in parentheses only when non-empty; PredmetyRizeni is passed
                // without the empty check used in PredmetyRizeniString.
                return $"{Nazev} {BeziciSlovy} - {ObecneStatickeMetody.ZmenNoveRadkyZaCarky(PredmetyRizeni)}{(string.IsNullOrEmpty(Poznamky) ? "" : " (" + Poznamky + ")")}";
            }
        }

        [XmlIgnore]
        public string KratkePodrobnostiRizeni
        {
            get
            {
                return $"{Nazev} {BeziciSlovy}";
            }
        }
        
        [XmlIgnore]
        public string JednotkyVRizeniString
        {
            get { return string.Join(", ", JednotkyVRizeni); }
        }

        public void UkonciRizeni()
        {
            StavRizeni = Texty.Rizeni_RizeniByloUkonceno;
        }

        [XmlIgnore]
        public bool RizeniNevzataNaVedomiVKN
        {
            get
            {
                return ! VzatoNaVedomi;
            }
        }
        
        /// <summary>
        /// Not serialized, so it is false after loading until it is set again.
        /// </summary>
        [XmlIgnore] public bool ExekuceVKN { get; set; }
        
        [XmlIgnore] public string NazevPolozkyVSouhrnu
        {
            get
            {
                // An unacknowledged proceeding is titled by its units and any enforcement by its
                // Nazev, whether acknowledged or not. An acknowledged proceeding gives null.
                if (RizeniNevzataNaVedomiVKN && !ExekuceVKN)
                {
                    return $"Řízení na: {JednotkyVRizeniString}";
                }
                else if (ExekuceVKN)
                {
                    return $"Exekuce na: {Nazev}";
                }

                return null;
            }
        }

        [XmlIgnore]
        public string PravyTextPolozkyVSouhrnu
        {
            get
            {
                if (RizeniNevzataNaVedomiVKN && !ExekuceVKN)
                {
                    // Only unacknowledged proceedings get a right-hand text: the founding date in
                    // short form, or null when the date is unset.
                    return DatumZalozeniRizeni?.ToShortDateString();
                }
                
                return null;
            }
        }

        [XmlIgnore]
        public string PodrobnyTextPolozkyVSouhrnu
        {
            get
            {
                if (RizeniNevzataNaVedomiVKN && !ExekuceVKN)
                {
                    // pro rizeni
                    string text = $"Předmět: {PredmetyRizeniString}";

                    // The participants line depends on JednotkyVRizeni having a non-null first
                    // element, while the line itself lists distinct UcastniciRizeni names.
                    if (JednotkyVRizeni.FirstOrDefault() != null)
                    {
                        text += Environment.NewLine + $"Účastníci: {string.Join(", ", UcastniciRizeni.Select(ur => ur.Jmeno).Distinct())}";
                    }

                    return text;
                }
                else if (RizeniNevzataNaVedomiVKN && ExekuceVKN)
                {
                    // pro exekuce
                    var vazby = FiltryVazeb.VyfiltrujPodleHledanehoTextu(FiltryVazeb.VyfiltrujPodlePrimarnich(FiltryVazeb.VyfiltrujPodleAktualnich(FiltryVazeb.VyfiltrujPodleVybranehoDomu(Databaze.VratVazby()))), Nazev);
                    // Exactly one link takes the singular label. At most two owners are shown,
                    // with "..." added past two, so three links give "Vlastníci: X, Y...".
                    return string.Format(vazby.Count() == 1 ? "Vlastník: {0}" : "Vlastníci: {0}",
                           string.Join(", ", vazby.Select(v => v.Osoba).Take(2)) + (vazby.Count() > 2 ? "..." : ""));
                }

                return null;
            }
        }

        [XmlIgnore]
        public List<string> PodrobnyVycetPolozkyVSouhrnu
        {
            get
            {
                if (!ExekuceVKN)
                {
                    // Lists at most 12 units and adds "..." as a 13th entry when there are more,
                    // so 15 units give the first 12 plus "...". Enforcement items get null.
                    var seznam = JednotkyVRizeni.Take(12).ToList();
                    if (JednotkyVRizeni.Count > 12)
                        seznam.Add("...");
                    return seznam;
                }

                return null;
            }
        }
        
        
        [XmlIgnore]
        public bool Insolvence
        {
            get
            {
                return false;
            }
        }

        [XmlIgnore]
        public bool Dluznik
        {
            get
            {
                return false;
            }
        }

        [XmlIgnore]
        public string NoveZmeneneString
        {
            get
            {
                // Nove is checked first, so a proceeding that is both new and ended shows "Nové".
                if (Nove)
                {
                    return "Nové";
                }
                else if (!Bezici)
                {
                    return "Ukončeno";
                }

                return "";
            }
        }

        public override string ToString()
        {
            // Enforcement leaves out the running state but keeps the trailing space, giving for
            // example "Exekuce na jednotce X ".
            return $"{(ExekuceVKN ? "Exekuce na jednotce" : "Řízení")} {Nazev} {(ExekuceVKN ? "" : BeziciSlovy)}";
        }

        /// <summary>
        /// A value type, so entries read from UcastniciRizeni are copies. ToString shows only the
        /// name when Typ is empty.
        /// </summary>
        public struct UcastnikRizeni
        {
            public string Jmeno { get; set; }
            public string Typ { get; set; }

            public override string ToString()
            {
                if (!string.IsNullOrEmpty(Typ))
                    return $"{Jmeno} ({Typ})";
                else
                    return $"{Jmeno}";
            }
        }

        public struct ProvedenaOperace
        {
            public string Operace { get; set; }
            public DateTime Datum { get; set; }
            public string Podrobnosti { get; set; }

            public override string ToString()
            {
                // The date uses the current culture's short date format.
                return $"{Operace} ({Datum.ToShortDateString()})";
            }
        }
    }
}
