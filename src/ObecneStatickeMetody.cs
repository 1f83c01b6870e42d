/*
 * Gathers static helpers for a WPF application: file handling with a .bkp backup kept beside each
 * file, text parsing and formatting, birth-number validation, lookup lists for combo boxes,
 * visual-tree and DataGrid access, modal dialogs and registry checks. The backup helpers share one
 * naming rule, the file path with its extension changed to bkp, so VytvorZalohuSouboru,
 * VratBackupSouborPokudExistuje and ObnovSouborZeZalohy must stay in step. The area sums,
 * relation-type lookups and list builders read the shared Databaze state at call time, chiefly
 * VybranyDum and Ciselniky, so their results follow whichever house is selected then. When text
 * cannot be parsed, the parsing helpers return a neutral value such as 0, an empty string or a
 * default date instead of throwing. Several text helpers expect non-null input.
 */
using Microsoft.Win32;
using SVJManazer.Data;
using SVJManazer.Properties;
using SVJManazer.UserControly;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace SVJManazer
{
    /// <summary>
    /// Because this is a non-nested static class, it can declare the extension methods
    /// GetSelectedRow, GetCell and SerializeObject.
    /// </summary>
    public static class ObecneStatickeMetody
    {
        public static void RestartProgramu()
        {
            // The new instance is started before this one ends, since in the reverse order nothing
            // would remain to launch it, so both processes may run briefly at once.
            Process.Start(Application.ResourceAssembly.Location);
            // Environment.Exit ends the process at once with exit code 1, skipping the orderly
            // Application shutdown that UkoncitAplikaci uses.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                Environment.Exit(1);
            });
        }

        #region Lokální soubory

        /// <summary> Zkontroluje existenci složky a pokud neexistuje, vytvoří ji </summary>
        public static void ZkontrolujNeboVytvorSlozku(string cesta)
        {
            // CreateDirectory also creates any missing parent folders, so a nested path needs only
            // this one call.
            if (!Directory.Exists(cesta))
            {
                Directory.CreateDirectory(cesta);
            }
        }

        public static bool ExistujeSoubor(string cesta)
        {
            // File.Exists returns false instead of throwing for null, malformed or inaccessible
            // paths, so the helpers below can test any input with it.
            return File.Exists(cesta);
        }

        /// <summary> Vrací zálohu souboru z cesty k poškozenému souboru </summary>
        public static string VratBackupSouborPokudExistuje(string cesta)
        {
            // The backup sits next to the file with only the extension swapped, e.g. data.xml maps
            // to data.bkp. Files that differ only in extension therefore share one backup name.
            string cestaKZaloze = Path.ChangeExtension(cesta, "bkp");
            if (ExistujeSoubor(cestaKZaloze))
            {
                return cestaKZaloze;
            }            

            // An empty string, not null, signals that no backup exists.
            return string.Empty;
        }

        /// <summary> Vrací List souborů dané přípony ve složce </summary>
        public static List<string> VratCestyKSouborumVeSlozce(string cesta, string koncovka = "")
        {
            // A null or empty extension lists every file. GetFiles is called without a search
            // option, so subfolders are never searched.
            if (string.IsNullOrEmpty(koncovka))
                return new List<string>(Directory.GetFiles(cesta));

            // The extension is appended to a bare wildcard, so ".xml" becomes "*.xml" and the
            // caller must include the dot. Without it, "xml" would also match a name such as
            // "dataxml".
            return new List<string>(Directory.GetFiles(cesta, "*" + koncovka));
        }

        /// <summary> Smaže soubor </summary>
        public static void SmazSoubor(string cesta)
        {
            // Every failure, such as a locked file or missing rights, is swallowed, so the caller
            // cannot tell whether the file is gone.
            try
            {
                File.Delete(cesta);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary> Vytvoří prázdný soubor </summary>
        public static void VytvorPrazdnySoubor(string cesta)
        {
            // File.Create truncates an existing file to zero length. The returned stream is
            // disposed at once so the handle is released and the file can be opened again.
            File.Create(cesta).Dispose();
        }

        /// <summary> Vytvoří zálohu souboru </summary>
        public static void VytvorZalohuSouboru(string cesta)
        {
            // Nothing is backed up for a missing file, so an older .bkp stays as it was.
            if (ExistujeSoubor(cesta))
            {
                try
                {
                    // Overwrite is on, so each call replaces the previous backup. Copy failures
                    // are ignored and not reported to the caller.
                    File.Copy(cesta, Path.ChangeExtension(cesta, "bkp"), true);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Copies the .bkp file named by the shared rule back over the given path, overwriting it.
        /// The backup itself stays, and nothing happens when there is no backup or the copy fails.
        /// </summary>
        public static void ObnovSouborZeZalohy(string cestaPoskozeneho)
        {
            var cestaKZaloze = Path.ChangeExtension(cestaPoskozeneho, "bkp");

            if (ExistujeSoubor(cestaKZaloze))
            {
                try
                {
                    File.Copy(cestaKZaloze, cestaPoskozeneho, true);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Returns the path of a copy placed in Adresy.SlozkaDokumenty under the same file name.
        /// When the source is missing or copying fails, the input path comes back unchanged, so
        /// callers get a usable path whenever the source exists.
        /// </summary>
        public static string ZkopirujSouborLokalne(string cesta)
        {
            // zkontroluju složku a sestrojím novou cestu do své lokální složky dokumentů
            ZkontrolujNeboVytvorSlozku(Adresy.SlozkaDokumenty);
            
            if (ExistujeSoubor(cesta))
            {
                try
                {
                    var nazevSouboruKopirovany = Path.GetFileName(cesta);
                    // Only the file name is kept, so sources from different folders with the same
                    // name overwrite one copy, e.g. a\x.pdf and b\x.pdf both land on x.pdf.
                    var cestaKopirovanySoubor = Path.Combine(Adresy.SlozkaDokumenty, nazevSouboruKopirovany);
                    // When the source already is this target file, File.Copy throws and the catch
                    // lets the original path be returned, which names the same file.
                    File.Copy(cesta, cestaKopirovanySoubor, true);

                    return cestaKopirovanySoubor;
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            return cesta;
        }

        #endregion

        /// <summary> Ukončí aplikaci </summary>
        public static void UkoncitAplikaci()
        {
            // Application.Shutdown verifies that it runs on the thread that owns
            // Application.Current, so it must be called from the UI thread.
            Application.Current.Shutdown();
        }

        /// <summary> Vrací součet ploch od všech typů prvků </summary>
        public static double SectiPlochuJednotek(bool bytove = true, bool nebytove = true, bool garaze = true)
        {
            // The selected house is read from the shared Databaze state, so the result changes
            // with VybranyDum. The three flags choose which basic unit kinds are summed, and all
            // are included by default.
            var vybraneJednotky = Databaze.VybranyDum.Jednotky.VyfiltrujPodleZakladnichTypuJednotky(bytove, nebytove, garaze);
            double celkovyVymerNemovitosti = 0;
            foreach (Jednotka jednotka in vybraneJednotky)
            {
                // An empty selection gives 0, while two units of 50.5 and 70 give 120.5.
                celkovyVymerNemovitosti += jednotka.PodlahovaPlocha;
            }

            return celkovyVymerNemovitosti;
        }

        /// <summary> Vrací součet podílů od všech typů prvků fractionem </summary>
        public static int SectiPodilyJednotek(bool bytove = true, bool nebytove = true, bool garaze = true)
        {
            var vybraneJednotky = Databaze.VybranyDum.Jednotky.VyfiltrujPodleZakladnichTypuJednotky(bytove, nebytove, garaze);
            // The sum starts from the Fraction 0/1 so the += chain has a left operand even before
            // the first unit.
            var celkovyPodil = new Data.Fraction("0/1");
            foreach (var jednotka in vybraneJednotky)
            {
                celkovyPodil += jednotka.PodilNaDomeFrac;
            }

            // Only the numerator of the accumulated Fraction is returned and its denominator is
            // dropped, so the number depends on the denominator the sum ends with. With no units
            // the result is 0.
            return (int)celkovyPodil.Numerator;
        }

        #region Weby

        /// <summary> Vrací symbol vazby podle typu </summary>
        public static string DoplnSymbolVztahu(Vazba vazba)
        {
            // A missing TypVazby yields an empty string. A Nazev with no characters would fail in
            // Substring, so names need at least one character.
            if (vazba.TypVazby != null)
            {
                // The "nezapsaný" test runs before the first-letter switch, so a name such as
                // "vlastník nezapsaný" gets the hollow circle instead of Ⓥ.
                if (vazba.TypVazby.Nazev.Contains("nezapsaný"))
                {
                    return "○ ";
                }

                // Only the first character, lower-cased, picks the symbol, e.g. "Správce" gives Ⓢ,
                // and any other letter gives an empty string. Each symbol ends with a space so it
                // can be put straight before a name.
                switch (vazba.TypVazby.Nazev.Substring(0, 1).ToLower())
                {
                    case "v":
                        return "Ⓥ ";
                    case "n":
                        return "Ⓝ ";
                    case "s":
                        return "Ⓢ ";
                    case "z":
                        return "Ⓩ ";
                    default:
                        return "";
                }
            }
            return string.Empty;
        }

        /// <summary> Vrací symbol vazby podle typu </summary>
        public static string DoplnSymbolVztahu(string typStringem)
        {
            // This uses the same mapping as the Vazba overload for a type name given as text. The
            // text must be non-null and non-empty for Contains and Substring.
            if (typStringem.Contains("nezapsaný"))
            {
                return "○ ";
            }

            switch (typStringem.Substring(0, 1).ToLower())
            {
                case "v":
                    return "Ⓥ ";
                case "n":
                    return "Ⓝ ";
                case "s":
                    return "Ⓢ ";
                case "z":
                    return "Ⓩ ";
                default:
                    return "";
            }
        }

        public static string OpravNoveRadky(string input)
        {
            // Windows line endings become \n, then trailing line feeds and surrounding whitespace
            // are removed, e.g. "a\r\nb\r\n" becomes "a\nb".
            return input.Replace("\r\n", "\n").TrimEnd('\n').Trim();
        }

        public static string OpravKodovani(string text)
        {
            // The text is URL-encoded with bytes from Windows code page 1250 instead of UTF-8, so
            // a letter that page holds becomes a single %xx escape, and spaces become +.
            return HttpUtility.UrlEncode(text, System.Text.Encoding.GetEncoding(1250));
        }

        #endregion

        #region Parsování textu

        /// <summary> Zmnění nové řádky za čárky </summary>
        public static string ZmenNoveRadkyZaCarky(string input)
        {
            if (input == null)
            {
                return string.Empty;
            }
            // Both CRLF and bare LF become ", ". The trailing comma and space left by a final line
            // break are then trimmed. A null input yields an empty string.
            return input.Replace("\r\n", ", ").Replace("\n", ", ").TrimEnd('\n').TrimEnd(',', ' ').Trim();
        }

        /// <summary> Změní čárky za nové řádky </summary>
        public static string ZmenCarkyZaNoveRadky(string input)
        {
            // ", " is replaced before a bare "," so the space after a comma does not start the
            // next line. For example, "a, b,c," becomes the lines a, b and c, and Trim removes the
            // final line break.
            return input.Replace(", ", Environment.NewLine).Replace(",", Environment.NewLine).TrimEnd(',').Trim();
        }

        /// <summary> Zmnění nové řádky za mezery</summary>
        public static string ZmenNoveRadkyZaMezery(string input)
        {
            // Line breaks become ", " here as well. Only spaces are trimmed from the end, so
            // "a\nb\n" ends as "a, b," with its final comma kept.
            return input.Replace("\r\n", ", ").Replace("\n", ", ").TrimEnd('\n').TrimEnd(' ').Trim();
        }

        /// <summary> Změní všechna chars na velké </summary>
        public static string ZmenVsechnaPismenaNaVelka(string input)
        {
            // ToUpper follows the current culture's casing rules.
            return input.ToUpper();
        }

        /// <summary> Změní první char na velký </summary>
        public static string ZmenPrvniPismenoNaVelka(string input)
        {
            var output = string.Empty;
            if (!string.IsNullOrEmpty(input))
            {
                // Only the first character is upper-cased and the rest is kept as is, e.g. "aBC"
                // gives "ABC" and "ab" gives "Ab". Null or empty input gives "".
                output = input[0].ToString().ToUpper();
                if (input.Length > 1)
                {
                    output += input.Substring(1);
                }
            }

            return output;
        }

        #endregion

        #region Osoba

        /// <summary> Vrací e-maily osob oddělené čárkou </summary>
        public static string VratStringEmailu(IEnumerable<Osoba> osoby)
        {
            List<string> emaily = new List<string>();

            foreach (Osoba osoba in osoby)
            {
                // Duplicates are dropped by comparing the whole EmailyString of each person. Two
                // persons with "a@x" add it once, while "a@x" and "b@y" give "a@x,b@y".
                if (!string.IsNullOrEmpty(osoba.EmailyString) && !emaily.Contains(osoba.EmailyString))
                    emaily.Add(osoba.EmailyString);
            }

            // Entries are joined with a bare comma and no space. No persons, or persons without
            // addresses, give an empty string.
            return string.Join(",", emaily);
        }

        /// <summary> Zkontroluje rodné číslo a vrátí datum narození, při neplatném čísle vrací DateTime.MinValue </summary>
        public static DateTime ZkontrolujRodneCisloAVratDatumNarozeni(string rc)
        {
            // DateTime.MinValue serves as the invalid-input result for every early return below.
            DateTime datum = DateTime.MinValue;

            // The length check also keeps null away from the regex, whose IsMatch would not accept
            // it.
            if (rc == null || rc.Length < 9 || rc.Length > 10)
            {
                return datum;
            }

            // The pattern takes nine digits, optionally followed by a tenth that is a digit or the
            // letter a in either case. \z anchors at the true end, so a trailing newline fails.
            Regex r = new Regex(@"^\d{9}[0-9aA]?\z");
            if (!r.IsMatch(rc))
            {
                return datum;
            }

            // The first six digits are read as two-digit year, month and day, e.g. a number
            // starting 855107 gives 85, 51 and 7.
            int rok = Convert.ToInt32(rc.Substring(0, 2));
            int mesic = Convert.ToInt32(rc.Substring(2, 2));
            int den = Convert.ToInt32(rc.Substring(4, 2));

            //kontrola formátního zápisu rodného čísla (YYMMDDnnnn nebo YYMMDDnnn)
            if ((rc.Length == 9) && (rok >= 54))
            {
                return datum;
            }

            // Nine digits always mean the 1900s, because nine-digit years of 54 or more were
            // rejected just above. Ten digits mean 1954 to 1999 for 54 to 99 and 2000 to 2053 for
            // 00 to 53, e.g. ten digits starting 85 give 1985 and starting 05 give 2005.
            if ((rc.Length == 9) || ((rc.Length == 10) && (rok >= 54)))
            {
                rok = rok + 1900;
            }
            else
            {
                rok = rok + 2000;
            }

            //*** kontrola měsíce z RČ
            //kontrola platných hodnot měsíce
            if ((mesic > 70) && (rok > 2003))
            {
                // Offsets of 70 and 20 on the month are accepted only after 2003, while 50 is
                // accepted in any year. Month 72 in 2010 gives 2, 51 gives 1, 22 in 2010 gives 2,
                // while 22 in 1990 stays 22 and fails the 1 to 12 check below.
                mesic -= 70;
            }

            if (mesic > 50)
            {
                mesic -= 50;
            }

            if ((mesic > 20) && (rok > 2003))
            {
                mesic -= 20;
            }

            if ((mesic < 1) || (mesic > 12))
            {
                return datum;
            }

            //*** kontrola dnů z RČ
            //kontrola platných hodnot dnů
            if ((den > 50))
            {
                // A day above 50 loses 50, e.g. 57 becomes 7. The 1 to 31 range is checked only
                // afterwards.
                den -= 50;
            }

            if ((den < 1) || (den > 31))
            {
                return datum;
            }

            //kontrola měsíce s 30 dny. tj 4, 6, 9, 11.
            switch (mesic)
            {
                // April, June, September and November allow at most 30 days.
                case 4:
                case 6:
                case 9:
                case 11:
                {
                    if (den > 30)
                    {
                        return datum;
                    }

                    break;
                }
            }

            //kontrola února a přestupného roku.
            if (mesic == 2 && DateTime.IsLeapYear(rok) && den > 29)
            {
                return datum;
            }

            // Together with the check above, February allows day 29 only in leap years of the
            // derived four-digit year, e.g. 29 passes for 2004 but not for 2003.
            if (mesic == 2 && !DateTime.IsLeapYear(rok) && den > 28)
            {
                return datum;
            }

            // The first nine digits always fit in an int, being at most 999,999,999.
            var rcCislo = Convert.ToInt32(rc.Substring(0, 9));

            //kontrola zbytku po dělení
            if (rc.Length > 9)
            {
                // The tenth character is a check digit: the nine-digit number modulo 11 must equal
                // it.
                var kontrolniZnak = rc.Substring(9, 1);

                int kontrolniCislice = 0;
                // The letter a counts as check digit 0.
                if (kontrolniZnak == "a" || kontrolniZnak == "A")
                {
                    kontrolniCislice = 0;
                }
                else
                {
                    kontrolniCislice = Convert.ToInt32(kontrolniZnak);
                }

                var zbytek = rcCislo % 11;

                if (zbytek != kontrolniCislice)
                {
                    // A remainder of 10 cannot be written as one digit, so it is accepted with
                    // check digit 0 or a. Any other mismatch returns MinValue.
                    if ((kontrolniCislice == 0) && (zbytek == 10))
                    {
                        return new DateTime(rok, mesic, den);
                    }

                    return datum;
                }
            }

            // Nine-digit numbers skip the remainder test and return the date here. The constructor
            // cannot throw at this point because year, month, day and leap year were all checked.
            return new DateTime(rok, mesic, den);
        }
        #endregion

        #region Převod Textu

        /// <summary> Parsuje string na double nebo vrací 0 </summary>
        public static double ParsujStringNaDouble(string text)
        {
            // Lower-casing first lets "M²" or "CM" match as well. Longer unit spellings are
            // stripped before shorter ones and "m" comes last, because removing "m" first would
            // turn "cm²" into "c²". The bare "m" replacement also removes every other m in the
            // text.
            text = text.ToLower().Replace("mm²", "").Replace("mm2","").Replace("mm 2", "").Replace("mm","").
                   Replace("cm²", "").Replace("cm2", "").Replace("cm 2", "").Replace("cm", "").
                   Replace("dm²", "").Replace("dm2", "").Replace("dm 2", "").Replace("dm","").
                   Replace("km²", "").Replace("km2", "").Replace("km 2", "").Replace("km", "").
                   Replace("m²", "").Replace("m2", "").Replace("m 2", "").Replace("m", "").
                   Replace("%", "").Trim();
            // The current culture is tried first, and text it rejects gets a second try under
            // invariant rules. When both fail the result is 0, which cannot be told apart from a
            // real zero.
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out var output))
            {
                return output;
            }

            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out output))
            {
                return output;
            }

            return 0;
        }

        /// <summary> Parsuje převod stringu na číslo s lomítkem </summary>
        public static Fraction ParsujStringNaFraction(string text)
        {
            // Backslashes are read as fraction bars, e.g. "3\4" becomes "3/4" before the Fraction
            // constructor parses it. Any exception from that constructor yields default(Fraction).
            text = text.Replace("\\", "/").Trim();
            try
            {
                return new Fraction(text);
            }
            catch (Exception)
            {
                return default(Fraction);
            }
        }

        /// <summary> Parsuje double na  string, když je text na 3 místech za tečku a když je 0, pak vrací 0  </summary>
        public static string ParsujDoubleNaStringSMetryCtverecnymi(double cislo)
        {
            // Appends the unit to the two-decimal N2 text, e.g. 1234.5 gives "1,234.50 m²" under
            // an English culture. The separators follow the current culture.
            return ParsujDoubleNaString(cislo) + " m²";
        }

        /// <summary> Parsuje double za počtem míst a s jednotkou  </summary>
        public static string ParsujDoubleNaStringSPoctemMistAJednotkou(double cislo, int pocetMist, string jednotka)
        {
            // "N" followed by the count sets the decimal places and rounds, e.g. 3.14159 with 1
            // and "kg" gives "3.1 kg". Group separators follow the current culture.
            return cislo.ToString("N" + pocetMist.ToString()) + " " + jednotka;
        }

        /// <summary> Parsuje double za počtem míst  </summary>
        public static string ParsujDoubleNaString(double cislo)
        {
            return cislo.ToString("N2");
        }

        /// <summary> Parsuje string na int nebo vrací 0 </summary>
        public static int ParsujStringNaInt(string text)
        {
            text = text.Trim();
            // This uses the same two-step culture fallback as ParsujStringNaDouble, without unit
            // stripping. A value with a nonzero fraction such as "2.5" fails both tries and gives
            // 0, while "2.0" gives 2.
            if (int.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out var output))
            {
                return output;
            }

            if (int.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out output))
            {
                return output;
            }

            return 0;
        }

        /// <summary> Parsuje string na datum nebo vrací defaultní datum </summary>
        public static DateTime ParsujStringNaDate(string text)
        {
            text = text.Trim();
            // DateTime.TryParse uses the current culture. Unparsable text gives new DateTime(),
            // the same value as DateTime.MinValue.
            if (DateTime.TryParse(text, out var output))
            {
                return output;
            }

            return new DateTime();
        }

        /// <summary> Vrací text ve stringu za lomítkem; pokud se tam takový text nevyskytuje, vrací celý text </summary>
        public static string VratPouzeCisloZaLomitkem(string cisloSLomitkem)
        {
            if (!string.IsNullOrEmpty(cisloSLomitkem) && cisloSLomitkem.Contains("/"))
            {
                // The last slash counts, e.g. "12/34/56" gives "56" and "12/" gives an empty
                // string. Text without a slash comes back unchanged, null included.
                var indexZacatekCisla = cisloSLomitkem.LastIndexOf('/');
                return cisloSLomitkem.Substring(indexZacatekCisla + 1);
            }

            return cisloSLomitkem;
        }

        /// <summary> Vrací seznam všech čísel obsažených v textu </summary>
        public static List<string> VratCislaVTextu(string textSCisly)
        {
            // \d+ takes each run of digits as one string, so "1.5 and 20" gives "1", "5" and "20".
            // Null or empty input gives an empty list.
            return !string.IsNullOrEmpty(textSCisly) ? Regex.Matches(textSCisly, @"\d+").Cast<Match>().Select(m => m.Value).ToList() : new List<string>();
        }

        /// <summary> Vrátí text z stringu sloužícího pro tvoření textů šablon </summary>
        public static string VratTextPredHranatouZavorkou(string text)
        {
            // The text before the first [ is returned trimmed, e.g. "Name [x]" gives "Name".
            // Without a [ the text is returned untrimmed.
            if (text.Contains("["))
            {
                return text.Substring(0, text.IndexOf("[", StringComparison.Ordinal)).Trim();
            }

            return text;
        }

        /// <summary> Vrácí text z textu šablony obsazený v hranaté závorce </summary>
        public static string VratTextVHranateZavorce(string text)
        {
            if (text.Contains("[") && text.Contains("]"))
            {
                try
                {
                    // The first [ and the first ] are used, e.g. "a [b] c [d]" gives "b". When
                    // that ] comes before the [, the length is negative, Substring throws and the
                    // catch returns an empty string.
                    var pocatekTextu = text.IndexOf("[", StringComparison.Ordinal) + 1;
                    var konecTextu = text.IndexOf("]", StringComparison.Ordinal) - pocatekTextu;
                    return text.Substring(pocatekTextu, konecTextu).Trim();
                }
                catch (Exception)
                {
                    return "";
                }
            }

            return "";
        }

        /// <summary> Vrátí text obsažený mezi zadaným otevíracím a uzavíracím tagem </summary>
        public static string OdstranTagOkoloTextu(string text, string tagBezZavorek)
        {
            if (text.Contains("<" + tagBezZavorek + ">") && text.Contains("</" + tagBezZavorek + ">"))
            {
                try
                {
                    int delkaTagu = tagBezZavorek.Length;
                    // Adding the tag length plus 2 for < and > skips the whole opening tag. For
                    // tag "b" in "<b> x </b>", the slice starts at index 3 and ends at 6, giving
                    // "x" after trimming.
                    var pocatekTextu = text.IndexOf("<" + tagBezZavorek + ">", StringComparison.Ordinal) + delkaTagu + 2;                    
                    var konecTextu = text.IndexOf("</" + tagBezZavorek + ">", StringComparison.Ordinal) - pocatekTextu;
                    return text.Substring(pocatekTextu, konecTextu).Trim();
                }
                catch (Exception)
                {
                    // If the closing tag occurs before the opening one, the negative length makes
                    // Substring throw and the text is returned unchanged.
                    return text;
                }
            }

            return text;
        }

        /// <summary> Odstraní z textu všechny tagy </summary>
        public static string OdstranTagOkoloTextu(string text)
        {            
            // The lazy .*? ends each match at the nearest >, so "<b>x</b>" gives "x". Because .
            // does not cross line breaks, a tag split over lines is left in place.
            return Regex.Replace(text, "<.*?>", String.Empty);
        }

        /// <summary>
        /// This consumes the dictionary passed in. If pokracovatOd is present, leading entries are
        /// removed until pokracovatOd is the second entry; when it is already first, none is. The
        /// current first entry is then removed and returned. The order follows the dictionary's
        /// enumeration order. An empty or null dictionary gives a default pair with a null key.
        /// </summary>
        public static KeyValuePair<string, string> VratDalsiOdkaz(Dictionary<string, string> odkazy, string pokracovatOd = "")
        {
            if (odkazy is { Count: > 0 })
            {
                // A pokracovatOd that is absent from the dictionary is ignored, so the first entry
                // is returned as if none had been given.
                if (!string.IsNullOrEmpty(pokracovatOd) && odkazy.ContainsKey(pokracovatOd))
                {
                    // With keys A, B, C, D and pokracovatOd C, only A is removed, leaving B first
                    // and C second. B is then returned, and C and D remain for the next call.
                    while (odkazy is { Count: > 1 } && odkazy.ElementAt(1).Key != pokracovatOd && odkazy.First().Key != pokracovatOd)
                    {
                        odkazy.Remove(odkazy.FirstOrDefault().Key);
                    }
                }

                if (odkazy.Count > 0)
                {
                    var aktOdkaz = odkazy.FirstOrDefault();

                    odkazy.Remove(aktOdkaz.Key);

                    return aktOdkaz;
                }
            }
            return default;
        }

        #endregion

        #region Výběry z ciselniku

        /// <summary>
        /// The placeholder is a new object on each call, so it can be recognised only by its
        /// Guid.Empty Id, not by reference. The container holds the Vchody collection of the house
        /// selected at call time, so switching VybranyDum later does not change what this
        /// collection shows.
        /// </summary>
        public static CompositeCollection VratVsechnyVchody(bool vcetnePolozkyVsechny = true) 
        {
            if (vcetnePolozkyVsechny)
            {
                return new CompositeCollection
                {
                    new Vchod { Nazev = "[Všechny vchody]", Id = Guid.Empty },
                    new CollectionContainer()
                        {Collection = Databaze.VybranyDum.Vchody}
                };            
            }
            else
            {
                return new CompositeCollection
                {
                    new CollectionContainer()
                        {Collection = Databaze.VybranyDum.Vchody}
                };
            }
        }

        /// <summary>
        /// This has the same shape as VratVsechnyVchody, over the selected house's Patra
        /// collection, which is likewise fixed at call time.
        /// </summary>
        public static CompositeCollection VratVsechnyPatra(bool vcetnePolozkyVsechny = true)
        {
            if (vcetnePolozkyVsechny)
            {
                return new CompositeCollection
                {
                    new Patro { Nazev = "[Všechna patra]", Id = Guid.Empty },
                    new CollectionContainer()
                        {Collection = Databaze.VybranyDum.Patra}
                };   
            }
            else
            {
                return new CompositeCollection
                {
                    new CollectionContainer()
                        {Collection = Databaze.VybranyDum.Patra}
                };  
            }
        }

        /// <summary>
        /// Items come from the shared code lists rather than the selected house. The container
        /// holds whatever VratVsechnyTypyJednotek returned at call time.
        /// </summary>
        public static CompositeCollection VratVsechnyTypyJednotek(bool vcetnePolozkyVsechny = true)
        {
            if (vcetnePolozkyVsechny)
            {
                return new CompositeCollection
                {
                    new TypJednotky { Nazev = "[Všechny typy jednotek]", Id = Guid.Empty },
                    new CollectionContainer()
                        {Collection = Databaze.Ciselniky.VratVsechnyTypyJednotek()}
                };
            }
            else
            {
                return new CompositeCollection
                {
                    new CollectionContainer()
                        {Collection = Databaze.Ciselniky.VratVsechnyTypyJednotek()}
                };
            }
        }

        /// <summary>
        /// This has the same shape for TypVazby items; only the placeholder's text differs.
        /// </summary>
        public static CompositeCollection VratVsechnyTypySpojeni(bool vcetnePolozkyVsechny = true)
        {
            if (vcetnePolozkyVsechny)
            {
                return new CompositeCollection
                {
                    new TypVazby { Nazev = "[Všechny typy osob]", Id = Guid.Empty },
                    new CollectionContainer()
                        {Collection = Databaze.Ciselniky.VratVsechnyTypyVazeb()}
                };
            }
            else
            {
                return new CompositeCollection
                {
                    new CollectionContainer()
                        {Collection = Databaze.Ciselniky.VratVsechnyTypyVazeb()}
                };
            }
        }

        /// <summary>
        /// Unlike the CompositeCollection builders, this returns a plain List. With the flag, the
        /// placeholder is put first in a new list; without it, the code-list result is returned as
        /// it comes.
        /// </summary>
        public static List<TypRevize> VratVsechnyTypyRevizi(bool vcetnePolozkyVsechny = true)
        {
            if (vcetnePolozkyVsechny)
            {
                var list = new List<TypRevize>()
                {
                    new TypRevize { Nazev = "všechno", Id = Guid.Empty },
                };

                list.AddRange(Databaze.Ciselniky.VratVsechnyTypyRevizi());

                return list;
            }
            else
            {
                return Databaze.Ciselniky.VratVsechnyTypyRevizi();
            }
        }

        /// <summary>
        /// This follows the same pattern as VratVsechnyTypyRevizi for TypUkolu items.
        /// </summary>
        public static List<TypUkolu> VratVsechnyTypyUkolu(bool vcetnePolozkyVsechny = true)
        {
            if (vcetnePolozkyVsechny)
            {
                var list = new List<TypUkolu>()
                {
                    new TypUkolu { Nazev = "všechno", Id = Guid.Empty },
                };

                list.AddRange(Databaze.Ciselniky.VratVsechnyTypyUkolu());

                return list;
            }
            else
            {
                return Databaze.Ciselniky.VratVsechnyTypyUkolu();
            }
        }

        /// <summary>
        /// This is the CompositeCollection variant for TypOdectu items, built like the Vchody and
        /// Patra helpers.
        /// </summary>
        public static CompositeCollection VratVsechnyTypyOdectu(bool vcetnePolozkyVsechny = true)
        {
            if (vcetnePolozkyVsechny)
            {
                return new CompositeCollection
                {
                    new TypOdectu { Nazev = "[Všechny typy odečtů]", Id = Guid.Empty },
                    new CollectionContainer()
                        {Collection = Databaze.Ciselniky.VratVsechnyTypyOdectu()}
                };
            }
            else
            {
                return new CompositeCollection
                {
                    new CollectionContainer()
                        {Collection = Databaze.Ciselniky.VratVsechnyTypyOdectu()}
                };
            }
        }

        public static List<TypSluzby> VratVsechnyTypySluzeb(bool vcetnePolozkyVsechny = true)
        {
            if (vcetnePolozkyVsechny)
            {
                var list = new List<TypSluzby>()
                {
                    new TypSluzby { Nazev = "[Všechny kategorie]", Id = Guid.Empty },
                };

                // Only the code-list entries are sorted by Nazev, so the placeholder stays first
                // whatever its text. Without the flag, a new sorted list is returned.
                list.AddRange(Databaze.Ciselniky.VratVsechnyTypySluzeb().OrderBy(k => k.Nazev));

                return list;
            }
            else
            {
                return Databaze.Ciselniky.VratVsechnyTypySluzeb().OrderBy(k => k.Nazev).ToList();
            }
        }

        public static List<KategorieRevize> VratVsechnyKategorieRevizi(bool vcetnePolozkyVsechny = true)
        {
            if (vcetnePolozkyVsechny)
            {
                var list = new List<KategorieRevize>()
                {
                    new KategorieRevize { Nazev = "[Všechny kategorie]", Id = Guid.Empty },
                };

                // This follows the same pattern as VratVsechnyTypySluzeb for KategorieRevize
                // items.
                list.AddRange(Databaze.Ciselniky.VratVsechnyKategorieRevize().OrderBy(k => k.Nazev));

                return list;
            }
            else
            {
                return Databaze.Ciselniky.VratVsechnyKategorieRevize().OrderBy(k => k.Nazev).ToList();
            }
        }

        #endregion
        
        public static void OtevriOdkazNeboDokument(string cesta)
        {
            if (!string.IsNullOrEmpty(cesta))
            {                
                try
                {
                    // Any exception from Process.Start, such as a path that cannot be resolved
                    // from here, leads to a second try relative to the current directory.
                    Process.Start(cesta);
                }
                catch (Exception)
                {
                    OtevriOdkazNeboDokumentRelative(cesta);
                }
            }
        }

        public static void OtevriOdkazNeboDokumentRelative(string cesta)
        {
            if (!string.IsNullOrEmpty(cesta))
            {
                try
                {
                    // A relative path is joined to the current working directory, which can differ
                    // from the program folder. If this also fails, the user sees the exception
                    // message and nothing is rethrown.
                    Process.Start(Path.Combine(Directory.GetCurrentDirectory(), cesta));
                }
                catch (Exception e)
                {
                    MessageBox.Show("Odkaz na webovou stránku nebo dokument nelze otevřít." + Environment.NewLine +
                                    e.Message, "Nelze otevřít", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// The search is depth-first: each child is tested, and if it is not a T, its whole subtree
        /// is searched before the next sibling. The first T in that order wins, and none gives
        /// null.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            var child = default(T);
            var numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < numVisuals; i++)
            {
                var v = (Visual)VisualTreeHelper.GetChild(parent, i);

                child = v as T;

                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }

                if (child != null)
                {
                    break;
                }
            }

            return child;
        }

        public static T GetVisualChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            // Confirm parent is valid.
            if (parent == null)
            {
                return null;
            }

            var foundChild = default(T);

            var numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (var i = 0; i < numVisuals; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child as T == null)
                {
                    // A child that is not a T is searched recursively, and the first hit ends the
                    // loop.
                    foundChild = GetVisualChild<T>(child, childName);

                    if (foundChild != null)
                        break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    // A T that is not a FrameworkElement, or has a different Name, is skipped
                    // together with its subtree, so a match nested inside a same-typed parent is
                    // not reached. An empty childName accepts the first T found.
                    if (child is not FrameworkElement frameworkElement || frameworkElement.Name != childName)
                        continue;
                    foundChild = (T) child;
                    break;
                }
                else
                {
                    foundChild = (T) child;
                    break;
                }
            }

            return foundChild;
        }

        public static DataGridRow GetSelectedRow(this DataGrid grid)
        {
            // ContainerFromItem returns null when nothing is selected or the selected row has not
            // been generated, e.g. a virtualized row out of view, and the cast keeps that null.
            return (DataGridRow)grid.ItemContainerGenerator.ContainerFromItem(grid.SelectedItem);
        }

        public static DataGridCell GetCell(this DataGrid grid, DataGridRow row, int column)
        {
            if (row != null)
            {
                var presenter = GetVisualChild<DataGridCellsPresenter>(row);

                // try to get the cell but it may possibly be virtualized
                if (presenter == null)
                {
                    // Scrolling the row and column into view makes the grid generate the row's
                    // cells, so the second lookup can find the presenter.
                    grid.ScrollIntoView(row, grid.Columns[column]);
                    presenter = GetVisualChild<DataGridCellsPresenter>(row);
                }

                // column indexes the presenter's generated cells, and a cell not generated yet
                // comes back null.
                return (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            }

            return null;
        }

        public static BitmapImage VratObrazekOsoby(string cestaKObrazku)
        {
            if (!string.IsNullOrEmpty(cestaKObrazku))
            {
                try
                {
                    // The path is taken relative to the executing assembly's folder and joined
                    // with a backslash. An exception while building the image, such as a bad path,
                    // gives an empty BitmapImage instead.
                    return new BitmapImage(new Uri(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) +
                                                   "\\" + cestaKObrazku));
                }
                catch (Exception)
                {
                    return new BitmapImage();
                }
            }
            return new BitmapImage();
        }

        public static DateTime VratDatumKompilace()
        {
            var ver = Assembly.GetEntryAssembly().GetName().Version;
            // Build counts days and Revision counts two-second steps from the fixed base, e.g.
            // Build 100 and Revision 3600 add 100 days and 7200 seconds, two hours into that day.
            // This gives a meaningful time only when the version parts are generated that way, as
            // with an asterisk in the assembly version.
            return new DateTime(2000, 1, 1)
                .Add(new TimeSpan(TimeSpan.TicksPerDay * ver.Build + // kolik dnů od 1.1.2000 udelalo
                                  TimeSpan.TicksPerSecond * 2 * ver.Revision)); // kolik vterin od zacatku dna udělalo
        }

        public static List<T> VratVybraneNeboVsechnyObjekty<T>(DataGrid dg)
        {
            if (dg.SelectedItems.Count != 0)
            {
                // Selected items take precedence over the full list. OfType drops anything that is
                // not a T, such as the blank new-row placeholder a DataGrid lists when users can
                // add rows.
                return dg.SelectedItems.OfType<T>().ToList();
            }
            return dg.Items.OfType<T>().ToList();
        }

        public static string VratPismenoAbecedyPodlePozice(int pozice, bool velkePisemeno = true)
        {
            // Position is 1-based: 1 gives 'A' (code 65) or 'a' (97), and 3 gives 'C'. There is no
            // wrapping, so 27 gives '[' or '{' and 0 gives '@' or '`'.
            return velkePisemeno ? ((char)(65 + (pozice - 1))).ToString() : ((char)(97 + (pozice - 1))).ToString();
        }

        /// <summary> Zobrazí dialog pro zadání data a vrátí vybrané datum, pokud není nastaveno vrací null </summary>
        public static DateTime? ZobrazDialogVyberuDatumuAVratDatum(UserControl userControl)
        {            
            var dialog = new DatumDialog(true, false, "");
            // ZobrazDialog blocks until the window closes, so VybraneDatum is read only after the
            // user has finished.
            ZobrazDialog(dialog, "Zádaní hodnot", userControl);

            return dialog.VybraneDatum;
        }

        /// <summary>
        /// Shows the control in a modal window centred over the window that holds vlastnik, sized
        /// to its content within the given bounds; returns when the window is closed.
        /// </summary>
        public static void ZobrazDialog(UserControl obsah, string titulek, DependencyObject vlastnik, double minSirka = 100, double maxSirka = 1000, double minVyska = 100)
        {
            // ShowDialog's result is discarded, so callers read any outcome from the content
            // control, as the date dialog above does. Height is capped at 800 whatever width
            // bounds are passed in.
            new Window
            {
                Title = titulek,
                Content = obsah,
                ShowInTaskbar = false,
                WindowStyle = WindowStyle.SingleBorderWindow,
                ResizeMode = ResizeMode.NoResize,
                SizeToContent = SizeToContent.WidthAndHeight,
                MinWidth = minSirka,
                MaxWidth = maxSirka,
                MinHeight = minVyska,
                MaxHeight = 800,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Window.GetWindow(vlastnik),
            }.ShowDialog();
        }

        public static string ReplaceLastOccurrence(string Source, string Find, string Replace)
        {
            // LastIndexOf without a StringComparison compares by the current culture. For example,
            // "a, b, c" with ", " and a newline gives "a, b", a line break, then "c". When Find is
            // absent the source is returned as is.
            int place = Source.LastIndexOf(Find);

            if (place == -1)
                return Source;
            return Source.Remove(place, Find.Length).Insert(place, Replace);
        }

        public static string ZmenPosledniCarkuZaNovyRadek(string text)
        {
            return ObecneStatickeMetody.ReplaceLastOccurrence(text, ", ", Environment.NewLine);
        }

        /// <summary>
        /// Makes sure the registry runs this program's embedded browser in IE 8 mode. Returns true
        /// when the value is in place or has just been written; writing to HKLM needs
        /// administrator rights, so without them it returns false.
        /// </summary>
        public static bool Emulation()
        {
            try
            {
                string registryPosition = @"SOFTWARE\Microsoft\Internet Explorer\Main\" +
                                          @"FeatureControl\FEATURE_BROWSER_EMULATION";
                // FriendlyName serves as the registry value name; for an ordinary desktop launch
                // it is the executable's file name.
                var assemblyName = AppDomain.CurrentDomain.FriendlyName;

                using (RegistryKey myRegistry = Registry.LocalMachine.OpenSubKey(registryPosition, false))
                {
                    // Registry.GetValue returns null both when the key is absent and when this
                    // program's value is missing, since null is passed as the default. An existing
                    // value is kept whatever number it holds.
                    if (Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + registryPosition
                        , assemblyName, null) == null)
                    {
                        // CreateSubKey opens the key for writing and creates it when absent. This
                        // is the step that needs write access to HKLM.
                        using (RegistryKey novyKlic = Registry.LocalMachine.CreateSubKey(registryPosition))
                        {
                            novyKlic.SetValue(assemblyName, 8000,
                                RegistryValueKind.DWord);
                        }
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Errors go only to the console, which a WPF window application normally lacks, so
                // the caller learns of the failure from the false result.
                Console.WriteLine("Registry update error: " + e.Message);
                Console.WriteLine("Can't change browser version.");
                return false;
            }
        }

        /// <summary> Serializuje objekt na string  </summary>
        public static string SerializeObject<T>(this T toSerialize)
        {
            // The runtime type, not T, drives serialization, so a derived object is written with
            // its own members, and a null argument fails at GetType. Because a StringWriter
            // reports UTF-16, the XML declaration names that encoding.
            var xmlSerializer = new XmlSerializer(toSerialize.GetType());

            using (var textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, toSerialize);
                return textWriter.ToString();
            }
        }

        /// <summary> Vrací typ vazby vlastník </summary>
        public static TypVazby VratTypVazbyVlastnik(Guid idDomu)
        {
            string nazevTypuVazby = "vlastník";
            var typVazby = Databaze.Ciselniky.VratVsechnyTypyVazeb();

            // The fallback order is: the primary type named exactly "vlastník", then the first
            // type whose name contains "jiný", then the first type of all. An empty code list
            // gives null.
            var rola = typVazby.FirstOrDefault(tv => tv.Nazev == nazevTypuVazby && tv.JePrimarni);
            if (rola is null)
            {
                var jine = typVazby.FirstOrDefault(v => v.Nazev.Contains("jiný"));
                return jine ?? typVazby.FirstOrDefault();
            }

            return rola;
        }

        /// <summary> Vrací typ vazby nezapsaného vlastníka </summary>
        public static TypVazby VratTypVazbyNezapsanyVlastnik(Guid idDomu)
        {
            string nazevTypuVazby = "nezapsaný";
            var typVazby = Databaze.Ciselniky.VratVsechnyTypyVazeb();

            // The name is matched by substring and the type must be non-primary; the same "jiný"
            // and first-entry fallbacks follow.
            var rola = typVazby.FirstOrDefault(tv => tv.Nazev.Contains(nazevTypuVazby) && !tv.JePrimarni);
            if (rola is null)
            {
                var jine = typVazby.FirstOrDefault(v => v.Nazev.Contains("jiný"));
                return jine ?? typVazby.FirstOrDefault();
            }

            return rola;
        }

        /// <summary> Vrací typ vazby správce majetku </summary>
        public static TypVazby VratTypVazbySpravceMajetku(Guid idDomu)
        {
            string nazevTypuVazby = "správce majetku";
            var typVazby = Databaze.Ciselniky.VratVsechnyTypyVazeb();

            // Both the exact name and the non-primary flag must hold before the shared fallbacks
            // apply.
            var rola = typVazby.FirstOrDefault(tv => tv.Nazev == nazevTypuVazby && !tv.JePrimarni);
            if (rola is null)
            {
                var jine = typVazby.FirstOrDefault(v => v.Nazev.Contains("jiný"));
                return jine ?? typVazby.FirstOrDefault();
            }

            return rola;
        }

        public static void ChybiDLL(Exception ex)
        {
            // The caught exception's message is shown under a fixed text about the export and
            // print library.
            MessageBox.Show("Ve složce s aplikací SVJ Manažer chybí knihovna pro export a tisk." +
                Environment.NewLine + ex.Message,
                "Chyba při exportu", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static void Get45PlusFromRegistry()
        {
            // Thresholds are checked from the highest down, so the first one the key reaches wins,
            // e.g. 461808 gives "4.7.2" and 400000 gives "4.6.2".
            string CheckFor45PlusVersion(int releaseKey)
            {
                if (releaseKey >= 528040)
                    return "4.8 or later";
                if (releaseKey >= 461808)
                    return "4.7.2";
                if (releaseKey >= 461308)
                    return "4.7.1";
                if (releaseKey >= 460798)
                    return "4.7";
                if (releaseKey >= 394802)
                    return "4.6.2";
                if (releaseKey >= 394254)
                    return "4.6.1";
                if (releaseKey >= 393295)
                    return "4.6";
                if (releaseKey >= 379893)
                    return "4.5.2";
                if (releaseKey >= 378675)
                    return "4.5.1";
                if (releaseKey >= 378389)
                    return "4.5";
                // This code should never execute. A non-null release key should mean
                // that 4.5 or later is installed.
                return "No 4.5 or later version detected";
            }

            // The 32-bit registry view is opened explicitly, so 32-bit and 64-bit processes read
            // the same node. The Release value is a DWORD and arrives boxed as an int, which the
            // cast below relies on.
            using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                if (ndpKey != null && ndpKey.GetValue("Release") != null)
                {
                   MessageBox.Show(".NET Framework Version: " + CheckFor45PlusVersion((int)ndpKey.GetValue("Release")));
                }
                else
                {
                    MessageBox.Show(".NET Framework Version 4.5 or later is not detected.");
                } 
            }
        }

        public static string OpravStaryPriznakPovolenehoModuluZaklad(string povoleneModuly)
        {
            // Only a string holding the base module code is widened. Each of the four other codes
            // is appended when absent, so a second call adds nothing. Presence is tested by
            // substring, so a code contained inside another code counts as present.
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_zaklad))
            {
                if (!povoleneModuly.Contains(Properties.Resources.Kod_modulu_svj)) povoleneModuly += Properties.Resources.Kod_modulu_svj;
                if (!povoleneModuly.Contains(Properties.Resources.Kod_modulu_jednotky)) povoleneModuly += Properties.Resources.Kod_modulu_jednotky;
                if (!povoleneModuly.Contains(Properties.Resources.Kod_modulu_osoby)) povoleneModuly += Properties.Resources.Kod_modulu_osoby;
                if (!povoleneModuly.Contains(Properties.Resources.Kod_modulu_novyzaklad)) povoleneModuly += Properties.Resources.Kod_modulu_novyzaklad;
            }

            return povoleneModuly;
        }

        public static string ReplaceInvalidChars(string filename)
        {
            // Splitting on every invalid file-name character and joining with _ replaces each one,
            // e.g. "a:b?c" gives "a_b_c" and "a??b" gives "a__b".
            return string.Join("_", filename.Split(Path.GetInvalidFileNameChars()));
        }
    }
}
