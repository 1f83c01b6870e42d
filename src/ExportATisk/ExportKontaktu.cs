/*
 * Turns a list of persons into text lines and writes them out. ExportujOsoby builds a fixed CSV
 * with a header. KopirujNeboExportujUdajeOsob first shows VyberUdaju, then builds each line from
 * the ticked fields and options. Both use Tituly and Jednotky to merge several properties into one
 * field. File output goes through Zapis, which creates the export folder, writes the file, and
 * opens it only when the write succeeded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using SVJManazer.Data;
using SVJManazer.Properties;
using SVJManazer.UserControly;

namespace SVJManazer.ExportATisk
{
    /// <summary>
    /// Contact data of persons as text: a CSV file of their contacts, or the fields the user picks
    /// in VyberUdaju, copied to the clipboard or written to a file.
    /// </summary>
    public class ExportKontaktu
    {
        /// <summary>
        /// Writes the contacts, one person per line separated by semicolons, into the export
        /// folder and opens the file. The file is UTF-8 with a byte order mark, so spreadsheets
        /// read the diacritics.
        /// </summary>
        public void ExportujOsoby(List<Osoba> osoby, string nazevDomu)
        {
            // A null or empty list returns before any file is written or opened.
            if (osoby == null || osoby.Count == 0)
                return;

            // Slashes in the house name become dashes, so the name stays one file name; house
            // "A/B" gives "Kontakty - A-B.csv".
            string cesta = string.Format("{0}/{1}.csv", Adresy.SlozkaExport, ("Kontakty - " + nazevDomu).Replace("/", "-").Replace("\\", "-"));
            var radky = new List<string> { "Příjmení;Jméno;Tituly;Firma;Adresa;E-maily;Telefony;Jednotky" };
            foreach (Osoba osoba in osoby)
            {
                // Every field is quoted with its inner quotes doubled, so separators inside a
                // value stay in one CSV field; null becomes an empty quoted field.
                radky.Add(string.Join(";", new[] { osoba.Prijmeni, osoba.Jmeno, Tituly(osoba), osoba.Firma, osoba.AdresaString, osoba.EmailyString, osoba.TelefonyString, Jednotky(osoba) }
                    .Select(u => "\"" + (u ?? string.Empty).Replace("\"", "\"\"") + "\"")));
            }
            Zapis(cesta, radky);
        }

        /// <summary>
        /// Shows VyberUdaju over the caller. Each person gives one line of the chosen fields in
        /// the chosen separator; the birth number only for a user who may read private data.
        /// </summary>
        public void KopirujNeboExportujUdajeOsob(List<Osoba> osoby, UserControl volajici)
        {
            if (osoby == null || osoby.Count == 0)
                return;

            var vyber = new VyberUdaju();
            ObecneStatickeMetody.ZobrazDialog(vyber, "Výběr údajů", volajici);
            // The options are read from the dialog's controls only after it returns and was not
            // cancelled.
            if (vyber.Canceled)
                return;

            // Semicolon is checked first, then tab; if neither option is ticked, the separator is
            // a comma.
            string oddelovac = vyber.rbOddelovacStrednik.IsChecked == true ? ";" : vyber.rbOddelovacTabulator.IsChecked == true ? "\t" : ",";
            bool muzeCistSoukrome = Databaze.Uzivatele.VybranyUzivatel.MaPravo(Uzivatel.PRAVO_CIST_SOUKROME_UDAJE);
            var radky = new List<string>();
            foreach (Osoba osoba in osoby)
            {
                // Without the right to read private data, the birth number is an empty value. Its
                // column is then dropped when empty values are skipped and stays blank otherwise.
                var udaje = new List<(CheckBox Volba, string Hodnota)>
                {
                    (vyber.chbxPrijmeni, osoba.Prijmeni),
                    (vyber.chbxJmeno, osoba.Jmeno),
                    (vyber.chbxTituly, Tituly(osoba)),
                    (vyber.chbxFirma, osoba.Firma),
                    (vyber.chbxAdresa, osoba.AdresaString),
                    (vyber.chbxRodneCislo, muzeCistSoukrome ? osoba.RodneCislo : string.Empty),
                    (vyber.chbxIco, osoba.Ico),
                    (vyber.chbxDic, osoba.Dic),
                    (vyber.chbxCisloUctu, osoba.CisloUctu),
                    (vyber.chbxEmaily, osoba.EmailyString),
                    (vyber.chbxTelefony, osoba.TelefonyString),
                    (vyber.chbxOdkazy, string.Join(", ", osoba.Odkazy.Select(o => o.Cesta))),
                    (vyber.chbxPoznamky, osoba.PoznamkyBezNovychRadku),
                    (vyber.chbxJednotky, Jednotky(osoba)),
                    (vyber.chbxTypAOsobaProstoru, string.Join(", ", osoba.VazbyOsoby.Select(v => $"{v.TypVazby?.Nazev} {v.Jednotka.Nazev}"))),
                    (vyber.chbxDatumUzivaniAKatastru, string.Join(", ", osoba.VazbyOsoby.Select(v => $"{v.Jednotka.Nazev}: {v.Platnost} / KN {v.VKN}"))),
                };

                var vybrane = new List<string>();
                // Fields follow the order of this list, not the order in which they were ticked.
                foreach (var udaj in udaje.Where(u => u.Volba.IsChecked == true))
                {
                    string hodnota = udaj.Hodnota ?? string.Empty;
                    // The steps run in a fixed order: skip empty values, replace the separator
                    // inside the value, quote, and finally prefix the checkbox's Content and a
                    // colon outside the quotes. With ";" and the address "Nová 5; Praha", all
                    // options together give the label, a colon and "Nová 5  Praha" in quotes.
                    if (vyber.chbxPrazdneUdajePreskakovat.IsChecked == true && string.IsNullOrWhiteSpace(hodnota))
                        continue;
                    if (vyber.chbxOdstranitOddelovacVUdajich.IsChecked == true)
                        hodnota = hodnota.Replace(oddelovac, " ");
                    if (vyber.chbxUdajeVUvozovkach.IsChecked == true)
                        hodnota = "\"" + hodnota.Replace("\"", "\"\"") + "\"";
                    if (vyber.chbxPopiskyUdaju.IsChecked == true)
                        hodnota = udaj.Volba.Content + ": " + hodnota;
                    vybrane.Add(hodnota);
                }
                // The optional space follows each separator only, never the line's start or end. A
                // person with no chosen values gives an empty line.
                radky.Add(string.Join(oddelovac + (vyber.chbxMezeraZaOddelovacem.IsChecked == true ? " " : string.Empty), vybrane));
            }

            if (vyber.DoSchranky)
            {
                // Lines are joined with Environment.NewLine, so the clipboard text has no trailing
                // line break.
                Clipboard.SetText(string.Join(Environment.NewLine, radky));
                MessageBox.Show("Údaje osob byly zkopírovány do schránky. Pro jejich vložení v jiné aplikaci stiskněte Ctrl+V.", "Úspěšně zkopírováno", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                // The file name carries the time to the second, so exports made in different
                // seconds get different names.
                Zapis(string.Format("{0}/Údaje osob - {1}.txt", Adresy.SlozkaExport, DateTime.Now.ToString("yyyyMMdd HHmmss")), radky);
            }
        }

        /// <summary>
        /// Joins the titles before and after the name with a space, leaving out empty ones so no
        /// stray spaces appear.
        /// </summary>
        private static string Tituly(Osoba osoba) => string.Join(" ", new[] { osoba.TitulyPred, osoba.TitulyZa }.Where(t => !string.IsNullOrEmpty(t)));

        private static string Jednotky(Osoba osoba) => string.Join(", ", new[] { osoba.BytyString, osoba.NebytyString, osoba.GarazeString }.Where(t => !string.IsNullOrEmpty(t)));

        /// <summary>
        /// Any exception while creating the folder or writing is shown to the user and the method
        /// returns. The document is therefore opened only after a successful write.
        /// </summary>
        private static void Zapis(string cesta, List<string> radky)
        {
            try
            {
                ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(Adresy.SlozkaExport);
                File.WriteAllLines(cesta, radky, new UTF8Encoding(true));
            }
            catch (Exception e)
            {
                MessageBox.Show("Soubor nelze uložit, neboť je právě otevřen, nebo nelze zapisovat do složky aplikace." + Environment.NewLine + e.Message, "Nelze uložit", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            ObecneStatickeMetody.OtevriOdkazNeboDokument(cesta);
        }
    }
}
