using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using mshtml;
using SVJManazer.Data;
using SVJManazer.UserControly;

namespace SVJManazer.ExterniKontroly
{
    /// <summary>
    /// Helpers of the KN and IR checks: reading the page loaded in the browser, taking the next
    /// link or record off a queue, and splitting KN's ownership lines into companies, names and
    /// addresses.
    /// </summary>
    public class KNPomocneMetody
    {
        private const string PravniFormy = @"s\.\s*r\.\s*o\.|spol\.|a\.\s*s\.|v\.\s*o\.\s*s\.|k\.\s*s\.|z\.\s*s\.|z\.\s*ú\.|o\.\s*p\.\s*s\.|s\.\s*p\.";

        private static readonly Regex PravniForma = new Regex(@"(?<!\p{L})(" + PravniFormy + @")(?!\p{L})", RegexOptions.IgnoreCase);

        /// <summary>
        /// A legal form, or a word naming a municipality, the state or another body.
        /// </summary>
        private static readonly Regex OznaceniFirmy = new Regex(@"(?<!\p{L})(" + PravniFormy +
            @"|družstvo|společenství|spolek|nadace|fond|ústav|republika|město|obec|městská část|kraj)(?!\p{L})", RegexOptions.IgnoreCase);

        /// <summary>
        /// Reads the page loaded in the browser. Only the page is needed, and taking it rather than
        /// the browser (a WPF type) lets the class be created and used without WPF.
        /// </summary>
        private readonly Func<HTMLDocument> _vratStranku;

        public KNPomocneMetody(Func<HTMLDocument> vratStranku)
        {
            _vratStranku = vratStranku;
        }

        /// <summary>
        /// The options of the select with this id as value and text pairs, without disabled ones
        /// (such as "(vyberte obec)"); null when the page has no such element.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> NactiMoznostiComboBoxu(string idPrvku)
        {
            if (!(VratHtmlElement(idPrvku) is IHTMLDOMNode vyber))
            {
                return null;
            }

            var moznosti = new List<KeyValuePair<string, string>>();
            foreach (var moznost in VratPotomky(vyber).Where(n => n.nodeName == "OPTION").Cast<IHTMLElement>()
                .Where(m => !Regex.IsMatch(m.outerHTML, @"^<option[^>]*?\sdisabled", RegexOptions.IgnoreCase)))
            {
                // An option without a value attribute has its text as the value.
                var text = (moznost.innerText ?? string.Empty).Trim();
                var hodnota = Regex.Match(moznost.outerHTML, @"^<option[^>]*?\svalue\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]*))", RegexOptions.IgnoreCase);
                moznosti.Add(new KeyValuePair<string, string>(
                    hodnota.Success ? WebUtility.HtmlDecode(hodnota.Groups[1].Value + hodnota.Groups[2].Value + hodnota.Groups[3].Value) : text, text));
            }
            return moznosti;
        }

        public IHTMLElement VratHtmlElement(string idPrvku)
        {
            return _vratStranku().getElementsByTagName("*").OfType<IHTMLElement>().FirstOrDefault(e => e.id == idPrvku);
        }

        public KeyValuePair<string, string> VratDalsiOdkaz(Dictionary<string, string> odkazy, string pokracovatOd = "")
        {
            return ObecneStatickeMetody.VratDalsiOdkaz(odkazy, pokracovatOd);
        }

        /// <summary>
        /// Takes the first record off the list; null when the list is empty.
        /// </summary>
        public ZaznamIR VratDalsiOdkaz(List<ZaznamIR> zaznamy)
        {
            return VratPrvniAOdeber(zaznamy);
        }

        /// <summary>
        /// Takes the first proceeding off the list; null when the list is empty.
        /// </summary>
        public Rizeni VratDalsiUkonceneRizeni(List<Rizeni> rizeni)
        {
            return VratPrvniAOdeber(rizeni);
        }

        /// <summary>
        /// Advances index to the next person of the unit and returns their data, or null at the
        /// end. A person named on several rows is in the list more than once and is returned only
        /// the first time.
        /// </summary>
        public UdajeOObjektuVKN<Osoba> VratUdajeODalsiOsobeJednotky(List<UdajeOObjektuVKN<Osoba>> udajeOOsobach, ref int index)
        {
            while (udajeOOsobach != null && ++index < udajeOOsobach.Count)
            {
                if (udajeOOsobach.IndexOf(udajeOOsobach[index]) == index)
                {
                    return udajeOOsobach[index];
                }
            }
            return null;
        }

        /// <summary>
        /// The data of the person with this surname and first name already read for the unit, so
        /// a person on several rows stays one object; otherwise new data, not yet in the list.
        /// </summary>
        public UdajeOObjektuVKN<Osoba> VratExistujiciObjektUdajeOOsobeNeboNovy(List<UdajeOObjektuVKN<Osoba>> udajeOOsobachJednotkyVkn, string prijmeniOsoby, string jmenoOsoby)
        {
            return udajeOOsobachJednotkyVkn.FirstOrDefault(u => Equals(u.VratUdajVKN("Prijmeni")?.NovaHodnota, prijmeniOsoby) && Equals(u.VratUdajVKN("Jmeno")?.NovaHodnota, jmenoOsoby))
                ?? new UdajeOObjektuVKN<Osoba>();
        }

        /// <summary>
        /// Ends today the unit's current owner and property-administrator links of persons that
        /// KN no longer lists. An unknown unit or an empty list (a page that could not be read)
        /// ends nothing.
        /// </summary>
        public void UkonciVazbyNeaktualnimOsobamJednotky(List<UdajeOObjektuVKN<Osoba>> udajeOOsobach, Guid idJednotky)
        {
            if (idJednotky == Guid.Empty || udajeOOsobach == null || udajeOOsobach.Count == 0)
            {
                return;
            }

            var idDomu = udajeOOsobach[0].IdDomu;
            var typyVazeb = new[] { ObecneStatickeMetody.VratTypVazbyVlastnik(idDomu)?.Id, ObecneStatickeMetody.VratTypVazbySpravceMajetku(idDomu)?.Id };
            var idOsobVKN = udajeOOsobach.Select(u => u.VratIdExistujicihoObjektu()).ToList();
            foreach (var vazba in FiltryVazeb.VyfiltrujPodleAktualnich(FiltryVazeb.VyfiltrujPodleIdJednotky(Databaze.VratVazby(), idJednotky))
                .Where(v => typyVazeb.Contains(v.IdTypVazby) && !idOsobVKN.Contains(v.IdOsoby)))
            {
                vazba.PlatnostDo = vazba.VKNDo = DateTime.Today;
            }
        }

        /// <summary>
        /// The unit type named by KN's "Způsob využití" (the default code list uses KN's names).
        /// An unknown text gives the "jiný…" type, or the first type.
        /// </summary>
        public TypJednotky VratTypJednotky(string zpusobVyuziti)
        {
            var typy = Databaze.Ciselniky.TypyJednotek;
            return typy.FirstOrDefault(t => string.Equals(t.Nazev, zpusobVyuziti?.Trim(), StringComparison.OrdinalIgnoreCase))
                ?? typy.FirstOrDefault(t => t.Nazev.Contains("jiný")) ?? typy.FirstOrDefault();
        }

        /// <summary>
        /// KN's owners table as text, one entry per line: "Surname Firstname, address parts,
        /// share". A heading row starts a section; sections whose heading names správa or
        /// hospodaření hold the property administrators, the others the owners, and rows above
        /// any heading count as owners.
        /// </summary>
        public string UpravVlastnickaPravaHtmlNaText(IHTMLDOMNode tabulka, bool spravaMajetku)
        {
            var radky = new List<string>();
            var sekceSpravy = false;
            foreach (var (nadpis, bunky) in VratRadkyTabulky(tabulka))
            {
                var text = string.Join(", ", bunky.Where(b => b.Length > 0));
                if (nadpis)
                {
                    sekceSpravy = Regex.IsMatch(text, "správ|hospodař", RegexOptions.IgnoreCase);
                }
                else if (sekceSpravy == spravaMajetku && text.Length > 0)
                {
                    radky.Add(text);
                }
            }
            return string.Join("\n", radky);
        }

        /// <summary>
        /// The participants table of a proceeding: the first cell of a row is the name, the second
        /// the participant's role.
        /// </summary>
        public List<Rizeni.UcastnikRizeni> UpravUcastnikyHtmlNaObjekt(IHTMLDOMNode tabulka)
        {
            return VratRadkyTabulky(tabulka).Where(r => !r.Nadpis && r.Bunky.Length > 0 && r.Bunky[0].Length > 0)
                .Select(r => new Rizeni.UcastnikRizeni { Jmeno = r.Bunky[0], Typ = r.Bunky.ElementAtOrDefault(1) ?? string.Empty })
                .ToList();
        }

        /// <summary>
        /// The operations table of a proceeding: the operation, its date, and any further cells as
        /// details.
        /// </summary>
        public List<Rizeni.ProvedenaOperace> UpravProvedeneOperaceHtmlNaObjekt(IHTMLDOMNode tabulka)
        {
            return VratRadkyTabulky(tabulka).Where(r => !r.Nadpis && r.Bunky.Length > 0 && r.Bunky[0].Length > 0)
                .Select(r => new Rizeni.ProvedenaOperace
                {
                    Operace = r.Bunky[0],
                    Datum = DateTime.TryParse(r.Bunky.ElementAtOrDefault(1), CultureInfo.GetCultureInfo("cs-CZ"), DateTimeStyles.None, out var datum) ? datum : DateTime.MinValue,
                    Podrobnosti = string.Join(", ", r.Bunky.Skip(2).Where(b => b.Length > 0))
                })
                .ToList();
        }

        /// <summary>
        /// Removes the first n lines (ended by "\n" or "\r\n"); a text with fewer lines becomes
        /// empty.
        /// </summary>
        public string OdstranPrvnichNRadku(string text, int n)
        {
            for (var i = 0; i < n && !string.IsNullOrEmpty(text); i++)
            {
                var konecRadku = text.IndexOf('\n');
                text = konecRadku < 0 ? string.Empty : text.Substring(konecRadku + 1);
            }
            return text ?? string.Empty;
        }

        /// <summary>
        /// Takes a company name off the start of a line's parts. The first part makes it a company
        /// when it holds a legal form or names a municipality, the state or another body ("Hlavní
        /// město Praha"); parts after it that hold only a legal form or a liquidation note belong
        /// to the name too ("Beta, spol. s r.o., v likvidaci"), and so does a legal form in the
        /// second part alone ("Gama, a.s."). Otherwise firma is empty and the parts are returned
        /// unchanged.
        /// </summary>
        public string[] VyjmiFirmu(string[] casti, out string firma)
        {
            firma = string.Empty;
            if (casti == null || casti.Length == 0)
            {
                return casti;
            }

            var konecNazvu = 1;
            while (konecNazvu < casti.Length && !casti[konecNazvu].Any(char.IsDigit)
                && (PravniForma.IsMatch(casti[konecNazvu]) || casti[konecNazvu].IndexOf("likvidac", StringComparison.OrdinalIgnoreCase) >= 0))
            {
                konecNazvu++;
            }

            if (konecNazvu == 1 && !OznaceniFirmy.IsMatch(casti[0]))
            {
                return casti;
            }

            firma = string.Join(", ", casti.Take(konecNazvu));
            return casti.Skip(konecNazvu).ToArray();
        }

        /// <summary>
        /// Takes the persons' names from the first part of a line: "Surname Firstname", or several
        /// persons joined by " a " (joint ownership "Novák Petr a Nováková Eva"). Words ending with
        /// a dot are titles and are left out; the words after the surname are the first name.
        /// Returns the parts after the first.
        /// </summary>
        public string[] VyjmiPrijmeniJmenaOsob(string[] casti, out string[] prijmeni, out string[] jmena)
        {
            var osoby = (casti == null || casti.Length == 0 ? new string[0] : casti[0].Split(new[] { " a " }, StringSplitOptions.RemoveEmptyEntries))
                .Select(o => o.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Where(slovo => !slovo.EndsWith(".")).ToArray())
                .Where(slova => slova.Length > 0)
                .ToList();
            prijmeni = osoby.Select(slova => slova[0]).ToArray();
            jmena = osoby.Select(slova => string.Join(" ", slova.Skip(1))).ToArray();
            return casti?.Skip(1).ToArray();
        }

        /// <summary>
        /// Drops the leading parts that hold no digit (titles and other words left after the
        /// name), so the address starts with the street and number.
        /// </summary>
        public string[] VyjmiPrvniCastiPokudNeobsahujiCislo(string[] casti)
        {
            return casti?.SkipWhile(cast => !cast.Any(char.IsDigit)).ToArray();
        }

        private static T VratPrvniAOdeber<T>(List<T> seznam) where T : class
        {
            if (seznam == null || seznam.Count == 0)
            {
                return null;
            }

            var prvni = seznam[0];
            seznam.RemoveAt(0);
            return prvni;
        }

        private static IEnumerable<IHTMLDOMNode> VratPotomky(IHTMLDOMNode uzel)
        {
            foreach (IHTMLDOMNode potomek in uzel.childNodes)
            {
                yield return potomek;
                foreach (var dalsi in VratPotomky(potomek))
                {
                    yield return dalsi;
                }
            }
        }

        /// <summary>
        /// The rows of a table (not of tables nested in its cells): whether the row is a heading
        /// (TH cells only), and the text of each cell with the lines inside it joined by ", ".
        /// </summary>
        private static IEnumerable<(bool Nadpis, string[] Bunky)> VratRadkyTabulky(IHTMLDOMNode tabulka)
        {
            foreach (IHTMLDOMNode uzel in tabulka.childNodes)
            {
                if (uzel.nodeName != "TR")
                {
                    foreach (var radek in VratRadkyTabulky(uzel))
                    {
                        yield return radek;
                    }
                    continue;
                }

                var bunky = uzel.childNodes.OfType<IHTMLDOMNode>().Where(b => b.nodeName == "TD" || b.nodeName == "TH").ToList();
                yield return (bunky.Count > 0 && bunky.All(b => b.nodeName == "TH"),
                    bunky.Select(b => string.Join(", ", (((IHTMLElement)b).innerText ?? string.Empty)
                        .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(r => r.Trim()).Where(r => r.Length > 0))).ToArray());
            }
        }
    }
}
