/*
 * Builds printable exports about the selected house's persons. These are Word overviews with a
 * fixed run of sections per person, an Excel person list, three-across address-label sheets for
 * persons or for dum.NazevSVJ and SidloSJV, podací arch workbooks filled from a template, and Word
 * pages whose greeting and unit placeholders are replaced per person. Each export derives a file
 * name from the selected house or person, builds the content, and hands document and path to
 * UlozitAOtevrit or UlozitAOtevritExcel; the podací arch saves its own files instead. Several
 * exports first ask by dialog whether to merge co-owners into new Osoba objects that carry joined
 * names and the first member's data, and the greeting and unit helpers read those joined names and
 * that Id. The Word section builders each append at the end of the document, so the caller's order
 * of heading and builder call sets the layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using SVJManazer.Data;
using Xceed.Document.NET;
using Xceed.Words.NET;

namespace SVJManazer.ExportATisk
{
    /// <summary>
    /// Adds person exports to Tisk. Each public method that passes its input checks writes one
    /// file, or a numbered set of files for the podací arch, and ends by opening it or handing it
    /// to a base helper.
    /// </summary>
    public class TiskOsoba : Tisk
    {
        /// <summary>
        /// Writes one .docx for a list of persons: a title naming the selected house, then per
        /// person a heading and six sections in the same order as VytvorPrehledOOsobe. A null or
        /// empty list returns before any file is created.
        /// </summary>
        public void VytvorPrehledOsobach(List<Osoba> osoby)
        {
            if (osoby == null || osoby.Count == 0)
                return;

            string nazevSouboru = $"Přehled o osobách v domě {Databaze.VybranyDum.Nazev}";
            // Slashes and backslashes in the name become "-", so a house name such as "12/3" gives
            // a file "...12-3.docx" in the export folder rather than a path into a subfolder.
            string cestaSouboru = $"{Properties.Adresy.SlozkaExport}/{nazevSouboru.Replace("/", "-").Replace("\\", "-")}.docx";

            using (DocX document = DocX.Create(cestaSouboru))
            {
                document.InsertParagraph(nazevSouboru).FontSize(20).SpacingAfter(10);

                // jePrvni turns true after the first person; from then on each person starts with
                // an empty paragraph followed by a page break, so no blank page comes before the
                // first person.
                bool jePrvni = false;

                foreach (Osoba osoba in osoby)
                {
                    if (jePrvni)
                        document.InsertParagraph().InsertPageBreakAfterSelf();
                    else
                        jePrvni = true;

                    document.InsertParagraph($"Přehled o osobě - {osoba.PrijemniJmenoAFirma}").FontSize(20).SpacingAfter(10);

                    // Each heading must be inserted right before its builder call, because every
                    // builder appends its table or paragraph at the end of the document; swapping
                    // the order would put headings under the wrong section.
                    document.InsertParagraph("Osoba").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    VytvorTabulkuOsoba(document, osoba);
                    document.InsertParagraph("Kontaktní údaje").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    VytvorTabulkuKontaktniUdaje(document, osoba);
                    document.InsertParagraph("Poznámky").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    VytvorTabulkuPoznamky(document, osoba);
                    document.InsertParagraph("Podrobnosti").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    VytvorTabulkuPodrobnosti(document, osoba);
                    document.InsertParagraph("Pohledávky").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    VytvorTabulkuPohledavky(document, osoba);
                    document.InsertParagraph("Jednotky spojené s osobou").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    VytvorTabulkuJednotkySpojeneSOsobou(document, osoba);
                }

                // Called inside the using block while the DocX is still open; the block disposes
                // the document afterwards.
                UlozitAOtevrit(document, cestaSouboru);
            }
        }

        /// <summary>
        /// Same section layout as one person's page in VytvorPrehledOsobach, but the file is named
        /// after the person rather than the house. There is no null check, so osoba must be set.
        /// </summary>
        public void VytvorPrehledOOsobe(Osoba osoba)
        {
            string nazevSouboru = $"Přehled o osobě - {osoba.PrijemniJmenoAFirma}";
            string cestaSouboru = $"{Properties.Adresy.SlozkaExport}/{nazevSouboru.Replace("/", "-").Replace("\\", "-")}.docx";

            using (DocX document = DocX.Create(cestaSouboru))
            {
                //Vlastní tabulky dokumentu
                document.InsertParagraph(nazevSouboru).FontSize(20).SpacingAfter(10);

                document.InsertParagraph("Osoba").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                VytvorTabulkuOsoba(document, osoba);
                document.InsertParagraph("Kontaktní údaje").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                VytvorTabulkuKontaktniUdaje(document, osoba);
                document.InsertParagraph("Poznámky").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                VytvorTabulkuPoznamky(document, osoba);
                document.InsertParagraph("Podrobnosti").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                VytvorTabulkuPodrobnosti(document, osoba);
                document.InsertParagraph("Pohledávky").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                VytvorTabulkuPohledavky(document, osoba);
                document.InsertParagraph("Jednotky spojené s osobou").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                VytvorTabulkuJednotkySpojeneSOsobou(document, osoba);

                UlozitAOtevrit(document, cestaSouboru);
            }
        }


        #region Přehled o osobách v Excelu
        /// <summary>
        /// Writes one worksheet with a row per person, or per merged co-owner group if the user
        /// answers Yes in SlouceniSpoluvlastniky; here merging keeps first names because
        /// vcetneKrestniho is true.
        /// </summary>
        public void VytvorPrehledOOsobachVExcelu(List<Osoba> osoby)
        {
            if (osoby == null || osoby.Count == 0)
                return;

            osoby = SlouceniSpoluvlastniky(osoby, true);

            string nazevSouboru = $"Přehled o osobách v domě {Databaze.VybranyDum.Nazev}";
            string cestaSouboru = $"{Properties.Adresy.SlozkaExport}/{nazevSouboru.Replace("/", "-").Replace("\\", "-")}.xlsx";

            ExcelPackage excelPackage = new ExcelPackage(); //export do Excelu
            ExcelWorkbook excelWorkbook = excelPackage.Workbook;

            //hlavička záznamu
            System.Data.DataTable excelData = new System.Data.DataTable();
            // The nine column names become worksheet row 1 because LoadFromDataTable is called
            // with true; the cell values below follow the same column order by index.
            excelData.Columns.Add("Osoba/firma");
            excelData.Columns.Add("Byty");
            excelData.Columns.Add("Nebyty");
            excelData.Columns.Add("Garáže");
            excelData.Columns.Add("E-mail");
            excelData.Columns.Add("Telefon");
            excelData.Columns.Add("Adresa");
            excelData.Columns.Add("Podíl na domě");
            excelData.Columns.Add("Dlužník nebo insolvence");

            System.Data.DataRow radkaExcelu;
            int index = 0;

            foreach (Osoba osoba in osoby)
            {
                radkaExcelu = excelData.NewRow();
                // The values are passed as the format argument, so a "{" or "}" in them is written
                // as it is and a null value gives an empty cell.
                radkaExcelu[0] = String.Format("{0}", osoba.PrijemniJmenoAFirma);
                radkaExcelu[1] = String.Format("{0}", osoba.BytyString);
                radkaExcelu[2] = String.Format("{0}", osoba.NebytyString);
                radkaExcelu[3] = String.Format("{0}", osoba.GarazeString);
                radkaExcelu[4] = String.Format("{0}", osoba.EmailyString);
                radkaExcelu[5] = String.Format("{0}", osoba.TelefonyString);
                radkaExcelu[6] = String.Format("{0}", osoba.AdresaString);
                radkaExcelu[7] = String.Format("{0}", osoba.PodilAProcentoNaDome);
                // Only the format string varies here: Dluznik wins over Insolvence, so a person
                // with both flags shows "Dlužník", and a person with neither gets an empty cell.
                radkaExcelu[8] = String.Format(osoba.Dluznik ? "Dlužník" : osoba.Insolvence ? "Insolvence" : "", index);

                excelData.Rows.Add(radkaExcelu);

                index++;
            }

            ExcelWorksheet excelWorkSheet = excelWorkbook.Worksheets.Add("Osoby");
            // With the header in row 1, n rows of data fill worksheet rows 2 to n+1.
            excelWorkSheet.Cells["A1"].LoadFromDataTable(excelData, true);
            excelWorkSheet.Cells.AutoFitColumns();

            //styly tabulek
            using (ExcelRange cellStyleRange = excelWorkSheet.Cells["A1:XFD1"]) //bold pro záhlaví
            {
                // A1:XFD1 is the whole first row up to Excel's last column, so every header cell
                // turns bold whatever the column count.
                cellStyleRange.Style.Font.Bold = true;
            }

            //uložení souboru
            UlozitAOtevritExcel(excelPackage, cestaSouboru);
        }
        #endregion

        #region Adresní štítky osob
        /// <summary>
        /// Fills a label sheet three labels wide. Each label is the name on one line and the
        /// address below it, with the address's last comma turned into a line break by
        /// ZmenPosledniCarkuZaNovyRadek. Co-owners sharing an address may be merged first through
        /// the dialog in SlouceniSpoluvlSeStejnouAdresou.
        /// </summary>
        public void VytvorAdresniStitkyOsob(List<Osoba> osoby)
        {
            if (osoby == null || osoby.Count == 0)
                return;

            osoby = SlouceniSpoluvlSeStejnouAdresou(osoby);

            string nazevSouboru = $"Adresní štítky osob - {Databaze.VybranyDum.Nazev}";
            string cestaSouboru = $"{Properties.Adresy.SlozkaExport}/{nazevSouboru.Replace("/", "-").Replace("\\", "-")}.xlsx";

            ExcelPackage excelPackage = new ExcelPackage();
            ExcelWorkbook excelWorkbook = excelPackage.Workbook;

            //hlavička záznamu
            System.Data.DataTable excelData = new System.Data.DataTable();
            // The three unnamed columns receive DataTable default names; those names are written
            // as row 1 by LoadFromDataTable and removed again by the DeleteRow near the end.
            excelData.Columns.Add();
            excelData.Columns.Add();
            excelData.Columns.Add();

            ExcelWorksheet excelWorkSheet = excelWorkbook.Worksheets.Add("Adresní štítky osob");
            // Leaves row numbers and column letters out of the printout so only the labels print.
            excelWorkSheet.PrinterSettings.ShowHeaders = false;

            int pocetLidi = osoby.Count;
            // Starts at 1 for the header row and ends as the last worksheet row holding labels;
            // the style ranges below are built from it.
            int pocetRadkuVExcelu = 1; //počet od 1
            System.Data.DataRow radkaExcelu;
            //tisk do tabulky
            for (int i = 0; i < pocetLidi; i++)
            {
                // Each loop pass takes up to three persons, since i is raised twice inside the
                // body and once by the for. Example with 7 persons: the rows hold persons (0,1,2),
                // (3,4,5) and (6) with two empty cells, and pocetRadkuVExcelu ends at 4.
                pocetRadkuVExcelu++;

                radkaExcelu = excelData.NewRow();
                // The label is the interpolated name and address, written as it is.
                radkaExcelu[0] = $"{osoby[i].PrijemniJmenoNeboFirma}{Environment.NewLine}{ObecneStatickeMetody.ZmenPosledniCarkuZaNovyRadek(osoby[i].AdresaString)}";

                i++;
                // The bounds checks leave the second and third cells empty when the list runs out
                // mid-row.
                if (pocetLidi > i)
                    radkaExcelu[1] = $"{osoby[i].PrijemniJmenoNeboFirma}{Environment.NewLine}{ObecneStatickeMetody.ZmenPosledniCarkuZaNovyRadek(osoby[i].AdresaString)}";

                i++;
                if (pocetLidi > i)
                    radkaExcelu[2] = $"{osoby[i].PrijemniJmenoNeboFirma}{Environment.NewLine}{ObecneStatickeMetody.ZmenPosledniCarkuZaNovyRadek(osoby[i].AdresaString)}";

                excelData.Rows.Add(radkaExcelu);

                //nastavení velikosti
                excelWorkSheet.Row(pocetRadkuVExcelu).Height = 60;
                // Height and alignment go to the worksheet row this DataTable row will occupy
                // after loading, one below its position in the table because row 1 holds the
                // header.
                excelWorkSheet.Row(pocetRadkuVExcelu).Style.VerticalAlignment = ExcelVerticalAlignment.Center;
            }

            excelWorkSheet.Cells["A1"].LoadFromDataTable(excelData, true);
            // The ranges run from A1 to column C of the last label row, header included; the
            // header row itself is deleted further down.
            excelWorkSheet.Cells["A1:C" + pocetRadkuVExcelu.ToString()].Style.Font.Size = 11f;
            excelWorkSheet.Cells["A1:C" + pocetRadkuVExcelu.ToString()].Style.Font.Bold = true;
            excelWorkSheet.Cells["A1:C" + pocetRadkuVExcelu.ToString()].Style.WrapText = true;
            excelWorkSheet.Column(1).Width = excelWorkSheet.Column(2).Width = excelWorkSheet.Column(3).Width = 32; //32 (úzký), 45 (široký)

            //nastavení tisku
            excelWorkSheet.PrinterSettings.PaperSize = ePaperSize.A4;
            excelWorkSheet.PrinterSettings.Orientation = eOrientation.Portrait;
            excelWorkSheet.PrinterSettings.TopMargin = excelWorkSheet.PrinterSettings.BottomMargin = 0.4M;
            excelWorkSheet.PrinterSettings.LeftMargin = excelWorkSheet.PrinterSettings.RightMargin = 0.2M;
            excelWorkSheet.PrinterSettings.HeaderMargin = excelWorkSheet.PrinterSettings.FooterMargin = 0.3M;
            excelWorkSheet.PrinterSettings.HorizontalCentered = true;
            // Deleting row 1 with shifting removes the default column-name header and moves the
            // labels up, so the first label sits in A1.
            excelWorkSheet.DeleteRow(1, 1, true); //nevložit nic na první buňku

            //uložení souboru
            UlozitAOtevritExcel(excelPackage, cestaSouboru);
        }
        #endregion

        #region Adresní štítky sídla SVJ
        /// <summary>
        /// Same three-per-row layout as VytvorAdresniStitkyOsob, but every label repeats
        /// dum.NazevSVJ and dum.SidloSJV, pocet times. The file name comes from Databaze.VybranyDum
        /// rather than from dum. With pocet zero or below the loop never runs and only the header
        /// row exists before DeleteRow.
        /// </summary>
        public void VytvorAdresniStitkySVJ(Dum dum, int pocet)
        {
            if (dum == null)
                return;

            string nazevSouboru = $"Adresní štítky SVJ - {Databaze.VybranyDum.Nazev}";
            string cestaSouboru = $"{Properties.Adresy.SlozkaExport}/{nazevSouboru.Replace("/", "-").Replace("\\", "-")}.xlsx";

            ExcelPackage excelPackage = new ExcelPackage();
            ExcelWorkbook excelWorkbook = excelPackage.Workbook;

            //hlavička záznamu
            System.Data.DataTable excelData = new System.Data.DataTable();
            excelData.Columns.Add();
            excelData.Columns.Add();
            excelData.Columns.Add();

            ExcelWorksheet excelWorkSheet = excelWorkbook.Worksheets.Add("Adresní štítky SVJ");

            int pocetRadkuVExcelu = 1; //počet od 1
            System.Data.DataRow radkaExcelu;
            //tisk do tabulky
            for (int i = 0; i < pocet; i++)
            {
                // The loop variable counts labels, not rows. Example: pocet 4 gives one row of
                // three labels and a second row with one label.
                pocetRadkuVExcelu++;

                radkaExcelu = excelData.NewRow();
                radkaExcelu[0] = $"{dum.NazevSVJ}{Environment.NewLine}{ObecneStatickeMetody.ZmenPosledniCarkuZaNovyRadek(dum.SidloSJV)}";

                i++;
                if (pocet > i)
                    radkaExcelu[1] = $"{dum.NazevSVJ}{Environment.NewLine}{ObecneStatickeMetody.ZmenPosledniCarkuZaNovyRadek(dum.SidloSJV)}";

                i++;
                if (pocet > i)
                    radkaExcelu[2] = $"{dum.NazevSVJ}{Environment.NewLine}{ObecneStatickeMetody.ZmenPosledniCarkuZaNovyRadek(dum.SidloSJV)}";


                excelData.Rows.Add(radkaExcelu);

                //nastavení velikosti
                excelWorkSheet.Row(pocetRadkuVExcelu).Height = 60;
                excelWorkSheet.Row(pocetRadkuVExcelu).Style.VerticalAlignment = ExcelVerticalAlignment.Center;
            }

            excelWorkSheet.Cells["A1"].LoadFromDataTable(excelData, true);
            // Font size 10 and no bold here, against 11 and bold on the person labels.
            excelWorkSheet.Cells["A1:C" + pocetRadkuVExcelu.ToString()].Style.Font.Size = 10f;
            excelWorkSheet.Cells["A1:C" + pocetRadkuVExcelu.ToString()].Style.WrapText = true;
            excelWorkSheet.Column(1).Width = excelWorkSheet.Column(2).Width = excelWorkSheet.Column(3).Width = 32; //32 (úzký), 45 (široký)

            //nastavení tisku
            excelWorkSheet.PrinterSettings.PaperSize = ePaperSize.A4;
            excelWorkSheet.PrinterSettings.Orientation = eOrientation.Portrait;
            excelWorkSheet.PrinterSettings.TopMargin = excelWorkSheet.PrinterSettings.BottomMargin = 0.4M;
            excelWorkSheet.PrinterSettings.LeftMargin = excelWorkSheet.PrinterSettings.RightMargin = 0.2M;
            excelWorkSheet.PrinterSettings.HeaderMargin = excelWorkSheet.PrinterSettings.FooterMargin = 0.3M;
            excelWorkSheet.PrinterSettings.HorizontalCentered = true;
            excelWorkSheet.DeleteRow(1, 1, true); //nevložit nic na první buňku

            //uložení souboru
            UlozitAOtevritExcel(excelPackage, cestaSouboru);
        }
        #endregion

        #region Poštovní podací arch
        /// <summary>
        /// Splits the recipients into podací arch workbooks of ten, each a fresh copy of the
        /// template in Properties.Resources.Postovni_podaci_arch, saved as numbered files in the
        /// "podací archy" subfolder. Co-owners at one address may be merged first; the sender text
        /// comes from Databaze.VybranyDum.
        /// </summary>
        public void VytvorPostovniPodaciArch(Dum dum, List<Osoba> osoby)
        {
            if (osoby == null || osoby.Count == 0)
                return;

            osoby = SlouceniSpoluvlSeStejnouAdresou(osoby);

            string cestaPrvnihoSouboru = string.Empty;
            string cestaSlozky = $"{Properties.Adresy.SlozkaExport}/podací archy";
            // The folder has to exist before Directory.GetFiles, which throws for a missing
            // directory.
            ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(cestaSlozky);

            if (Directory.GetFiles(cestaSlozky).Length != 0)
            {
                MessageBoxResult messageBoxResult = MessageBox.Show($"Ve složce {cestaSlozky}, kam budou exportovány Poštovní podací archy, byly nalezeny nějaké předchozí soubory. Chcete tyto staré soubory z této složky nejprve smazat?", "Smazat staré soubory?", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                // Cancel stops the export before anything is written; Yes deletes every file
                // directly in the folder while leaving subfolders; No keeps the old files next to
                // the new ones.
                if (messageBoxResult == MessageBoxResult.Cancel)
                    return;
                else if (messageBoxResult == MessageBoxResult.Yes)
                {
                    System.IO.DirectoryInfo dirInfo = new DirectoryInfo(cestaSlozky);

                    foreach (FileInfo file in dirInfo.EnumerateFiles())
                    {
                        file.Delete();
                    }
                }
            }

            ExcelPackage excelPackage = new ExcelPackage();
            // The template is read from bytes held in resources, so no template file is needed on
            // disk; only its first worksheet is filled.
            excelPackage.Load(new MemoryStream(Properties.Resources.Postovni_podaci_arch));
            ExcelWorksheet ws = excelPackage.Workbook.Worksheets.FirstOrDefault();

            string textDleAdresare = Databaze.VybranyDum.NazevSVJ + ", " + Databaze.VybranyDum.SidloSJV;
            // C3 and C5 both receive the SVJ name and seat joined by a comma.
            ws.Cells["C3"].Value = textDleAdresare;
            ws.Cells["C3"].Style.Font.Size = 10;
            ws.Cells["C5"].Value = textDleAdresare;
            ws.Cells["C5"].Style.Font.Size = 10;

            // vlozenoNaStrance counts recipients on the current sheet. Their cells are E10 to E19,
            // because the row is vlozenoNaStrance + pocetMaxNaStrance with the counter running 0
            // to 9; changing pocetMaxNaStrance would therefore also move the first row.
            int vlozenoNaStrance = 0;
            int pocetMaxNaStrance = 10;
            int cisloStrany = 1;

            for (int i = 0; i < osoby.Count; i++)
            {
                ws.Cells[$"E{vlozenoNaStrance + pocetMaxNaStrance}"].Value = $"{osoby[i].PrijemniJmenoNeboFirma}{Environment.NewLine}{ObecneStatickeMetody.ZmenPosledniCarkuZaNovyRadek(osoby[i].AdresaString)}";
                vlozenoNaStrance++;

                // A sheet is saved when ten recipients are placed or the last person is reached.
                // Example with 23 persons: saves after i = 9, 19 and 22, giving files 01, 02 and
                // 03, the last holding three recipients.
                if (vlozenoNaStrance % pocetMaxNaStrance == 0 || i == osoby.Count - 1)
                {
                    // "00" pads the number to two digits, e.g. 1 becomes "01", so file names sort
                    // in page order up to 99.
                    string nazevSouboru = $"Poštovní podací arch {cisloStrany.ToString("00")} - {Databaze.VybranyDum.Nazev}";
                    string cesta = $"{cestaSlozky}/{nazevSouboru.Replace("/", "-").Replace("\\", "-")}.xlsx";

                    // Only the first saved path is kept, for opening at the end.
                    if (String.IsNullOrEmpty(cestaPrvnihoSouboru))
                        cestaPrvnihoSouboru = cesta;
                    //Zbytek souborů se potom otevře se složkou

                    excelPackage.File = new FileInfo(cesta);
                    // Setting File and then calling Save writes the filled package to the numbered
                    // path; the template is then reloaded and the sender cells rewritten so the
                    // next sheet starts from a blank copy.
                    excelPackage.Save();
                    excelPackage.Load(new MemoryStream(Properties.Resources.Postovni_podaci_arch));
                    ws = excelPackage.Workbook.Worksheets.FirstOrDefault();
                    ws.Cells["C3"].Value = textDleAdresare;
                    ws.Cells["C3"].Style.Font.Size = 10;
                    ws.Cells["C5"].Value = textDleAdresare;
                    ws.Cells["C5"].Style.Font.Size = 10;

                    // Resetting the counter restarts the next sheet at E10, and cisloStrany names
                    // the next file.
                    vlozenoNaStrance = 0;
                    cisloStrany++;
                }
            }
            // After the last save the loop has already reloaded a blank template; it is discarded
            // here without being saved.
            excelPackage.Dispose();

            // cisloStrany is one more than the number of files saved, e.g. 4 after three files.
            if (cisloStrany > 1)
                MessageBox.Show($"Otevře se pouze první ze sady Poštovních podacích archů. Ostatní se nachází ve složce: {cestaSlozky}", "Poštovní podací archy", MessageBoxButton.OK, MessageBoxImage.Information);

            if (!string.IsNullOrEmpty(cestaPrvnihoSouboru))
                ObecneStatickeMetody.OtevriOdkazNeboDokument(cestaPrvnihoSouboru);
        }
        #endregion

        #region Pomocné metody pro spojování
        /// <summary>
        /// Asks whether to merge; No returns the same list. Yes groups persons sharing BytyString,
        /// Adresa and JePrimarni and builds one new Osoba per group, holding Adresa from the first
        /// member and the members' PrijemniJmenoNeboFirma joined by " a " in Prijmeni, with Jmeno
        /// and Firma empty. Unlike SlouceniSpoluvlastniky, the key has no Id, so persons without
        /// flats who share an address and JePrimarni are merged as well.
        /// </summary>
        private List<Osoba> SlouceniSpoluvlSeStejnouAdresou(List<Osoba> osoby)
        {
            MessageBoxResult messageBoxResult = MessageBox.Show("Chcete v tisku sloučit spoluvlastníky bytových jednotek, kteří mají stejnou adresu?", "Sloučit vlastníky stejné adresy", MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (messageBoxResult == MessageBoxResult.No)
                return osoby;

            // Example: two owners of one flat at one address become one Osoba whose Prijmeni reads
            // "A a B", A and B being their PrijemniJmenoNeboFirma values; other fields of the new
            // Osoba are left at their defaults.
            return osoby
                .GroupBy(u => new { u.BytyString, u.Adresa, u.JePrimarni })
                .Select(grp => new Osoba()
                {
                    Adresa = grp.FirstOrDefault().Adresa,
                    Prijmeni = String.Join(" a ", grp.Select(oo => oo.PrijemniJmenoNeboFirma)),
                    Jmeno = "",
                    Firma = ""
                })
                .ToList();
        }

        /// <summary>
        /// Merges co-owners by flat after a Yes/No dialog; No returns the same list.
        /// vcetneKrestniho picks PrijemniJmenoNeboFirma or bare Prijmeni for the joined name, and
        /// the merged Osoba takes Adresa and Id from the first group member.
        /// </summary>
        private List<Osoba> SlouceniSpoluvlastniky(List<Osoba> osoby, bool vcetneKrestniho = false)
        {
            MessageBoxResult messageBoxResult = MessageBox.Show("Chcete pro tuto funkci sloučit spoluvlastníky bytových jednotek?", "Sloučit spoluvlastníky", MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (messageBoxResult == MessageBoxResult.No)
                return osoby;

            // OrderByDescending on a bool puts true before false and keeps list order among equal
            // keys; GroupBy keeps that order inside each group. Example with vcetneKrestniho
            // false: co-owners "X" and "Xová" become Prijmeni "Xová a X". E-mails and phones are
            // joined with commas, skipping empty ones, and Dluznik or Insolvence is set if any
            // member has it.
            return osoby
                .OrderByDescending(u => !string.IsNullOrEmpty(u.Prijmeni) && u.Prijmeni.EndsWith("á")) //vždy přednostně ukážeme ženu, protože si myslíme, že má pečlivější domácnost :-)
                // Persons without flats share the empty flat text, so each of them keeps a group of
                // their own.
                .GroupBy(u => new { u.BytyString, u.JePrimarni, Id = string.IsNullOrEmpty(u.BytyString) ? u.Id : Guid.Empty })
                .Select(grp => new Osoba()
                {
                    Adresa = grp.First().Adresa,
                    Dluznik = grp.Any(oo => oo.Dluznik),
                    Insolvence = grp.Any(oo => oo.Insolvence),
                    Prijmeni = String.Join(" a ", grp.Select(oo => vcetneKrestniho ? oo.PrijemniJmenoNeboFirma : oo.Prijmeni)),
                    Jmeno = "",
                    Firma = String.Join(" a ", grp.Where(oo => !String.IsNullOrEmpty(oo.Firma)).Select(oo => oo.Firma)),
                    EmailyString = String.Join(",", grp.Where(oo => !string.IsNullOrEmpty(oo.EmailyString)).Select(oo => oo.EmailyString)),
                    TelefonyString = String.Join(",", grp.Where(oo => !string.IsNullOrEmpty(oo.TelefonyString)).Select(oo => oo.TelefonyString)),
                    Id = (from o in grp select o.Id).First() //loadování osob do vazeb - nutno použít první osobu
                })
                .ToList();
        }
        #endregion

        #region Texty e-mailů s oslovením
        /// <summary>
        /// Writes one page per person or merged group, each a copy of spolecnyText with greeting
        /// and unit placeholders replaced. Merging here keeps surnames only, which is the form
        /// VratJednoOsloveni splits on " a ".
        /// </summary>
        public void VytvorEmailySOsovenim(List<Osoba> osoby, string spolecnyText)
        {
            if (osoby == null || osoby.Count == 0)
                return;

            osoby = SlouceniSpoluvlastniky(osoby);

            string nazevSouboru = $"Texty e-mailů s oslovením {Databaze.VybranyDum.Nazev}";
            string cestaSouboru = $"{Properties.Adresy.SlozkaExport}/{nazevSouboru.Replace("/", "-").Replace("\\", "-")}.docx";

            using (DocX document = DocX.Create(cestaSouboru))
            {
                string vlozenyText = string.Empty;
                bool jePrvni = false;

                // Greetings are replaced before unit placeholders, so the unit step works on text
                // that already holds the greetings.
                foreach (Osoba osoba in osoby)
                {
                    //více stran
                    if (jePrvni)
                        document.InsertParagraph().InsertPageBreakAfterSelf();
                    else
                        jePrvni = true;
                    //úprava oslovení
                    vlozenyText = VytvorOsoveni(osoba, spolecnyText);
                    //úprava jednotek
                    vlozenyText = VytvorStringJednotek(osoba, vlozenyText);

                    document.InsertParagraph(vlozenyText);
                }

                UlozitAOtevrit(document, cestaSouboru);
            }
        }

        /// <summary>
        /// Replaces each placeholder matching "{osloven" plus any single character plus "}", e.g.
        /// "{osloveni}", with the greeting from VratJednoOsloveni; text without one comes back
        /// unchanged. A placeholder used twice appears twice in the list, but the first Replace
        /// already covers both copies.
        /// </summary>
        private string VytvorOsoveni(Osoba osoba, string text)
        {
            string vlozenyText = text;

            List<string> ostatniOznaceni = new List<string>();
            ostatniOznaceni = Regex.Matches(text, @"\{osloven.\}").Cast<Match>().Select(m => m.Value).ToList();
            if (ostatniOznaceni.Count == 0)
                return text;

            foreach (string o in ostatniOznaceni)
            {
                vlozenyText = vlozenyText.Replace(o, VratJednoOsloveni(osoba));
            }

            return vlozenyText;
        }

        /// <summary>
        /// Builds the greeting from Prijmeni. A joined name containing " a " is split, and each
        /// part is greeted recursively as a new Osoba holding only Prijmeni, so Firma plays no part
        /// for them; "Xová a X" gives "Vážená paní Xová, Vážený pane X, ". A single person with a
        /// non-empty Firma gets "Vážení &lt;Firma&gt; (&lt;Prijmeni&gt;), "; otherwise a surname
        /// ending in "á" gets the female form and any other the male form.
        /// </summary>
        private string VratJednoOsloveni(Osoba osoba)
        {
            //víc osob (přednastaveno, že je to jen 1 osoba)
            if (osoba.Prijmeni.Contains(" a "))
            {
                string vysledek = string.Empty;
                string[] osobyVOsobe = osoba.Prijmeni.Split(new string[] { " a " }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string o in osobyVOsobe)
                {
                    vysledek += VratJednoOsloveni(new Osoba() { Prijmeni = o });
                }
                return vysledek;
            }

            //rozpoznávání pohlaví
            if (!string.IsNullOrEmpty(osoba.Firma))
                return $"Vážení {osoba.Firma} ({osoba.Prijmeni}), ";
            else if (osoba.Prijmeni.EndsWith("á"))
                return $"Vážená paní {osoba.Prijmeni}, ";
            else
                return $"Vážený pane {osoba.Prijmeni}, ";
        }

        /// <summary>
        /// Replaces placeholders of the form {letter:singular:plural}, e.g. "{b:byt:byty}", with
        /// the word and the names of linked units. Links come from Databaze.VratVazby narrowed by
        /// osoba.Id and then by VyfiltrujPodleAktualnich, VyfiltrujPodleVybranehoDomu and
        /// VyfiltrujPodlePrimarnich, keeping only those with a Jednotka. For a merged person the Id
        /// is the first member's, so only that member's units are listed.
        /// </summary>
        private string VytvorStringJednotek(Osoba osoba, string text)
        {
            string vlozenyText = text;

            List<string> celkoveJednotkyText = new List<string>();
            // The pattern needs an opening brace, one character, then two colons before the
            // closing brace; that first character is the type letter that VratNtySubtext returns
            // as part 0.
            celkoveJednotkyText = Regex.Matches(text, @"\{.(.*?:.*?:.*?)\}").Cast<Match>().Select(m => m.Value).ToList();
            if (celkoveJednotkyText.Count == 0)
                return text;

            foreach (string celeOzn in celkoveJednotkyText)
            {
                IEnumerable<Vazba> propojeneJednotky = FiltryVazeb.VyfiltrujPodlePrimarnich(FiltryVazeb.VyfiltrujPodleVybranehoDomu(FiltryVazeb.VyfiltrujPodleAktualnich(FiltryVazeb.VyfiltrujPodleIdOsoby(Databaze.VratVazby(), osoba.Id)))).Where(v => v.Jednotka != null);
                
                // Letter b keeps units whose TypJednotky is bytová, n those neither bytová nor
                // garáž, g garages; any other letter applies no type filter. When the chosen
                // filter matches nothing, the unfiltered list stays, so a person with other units
                // still gets all of them listed rather than none.
                if (VratNtySubtext(celeOzn, 0) == "b")
                {
                    IEnumerable<Vazba> propojeneJednotkyTemp = propojeneJednotky.Where(v => v.Jednotka.TypJednotky != null && v.Jednotka.TypJednotky.JeBytova);
                    if (propojeneJednotkyTemp.Count() != 0)
                        propojeneJednotky = propojeneJednotkyTemp;
                }
                else if (VratNtySubtext(celeOzn, 0) == "n")
                {
                    IEnumerable<Vazba> propojeneJednotkyTemp = propojeneJednotky.Where(v => v.Jednotka.TypJednotky != null && !v.Jednotka.TypJednotky.JeBytova && !v.Jednotka.TypJednotky.JeGaraz);
                    if (propojeneJednotkyTemp.Count() != 0)
                        propojeneJednotky = propojeneJednotkyTemp;
                }
                else if (VratNtySubtext(celeOzn, 0) == "g")
                {
                    IEnumerable<Vazba> propojeneJednotkyTemp = propojeneJednotky.Where(v => v.Jednotka.TypJednotky != null && v.Jednotka.TypJednotky.JeGaraz);
                    if (propojeneJednotkyTemp.Count() != 0)
                        propojeneJednotky = propojeneJednotkyTemp;
                }

                // Exactly one unit selects the singular (part 1); any other count, zero included,
                // selects the plural (part 2). Example: units "A1" and "A2" with "{b:byt:byty}"
                // give "byty A1, A2"; with no units the result is "byty " and nothing after it.
                vlozenyText = vlozenyText.Replace(celeOzn, $"{VratNtySubtext(celeOzn, propojeneJednotky.Count() == 1 ? 1 : 2)} {String.Join(", ", from p in propojeneJednotky select p.Jednotka.Nazev)}");
            }

            return vlozenyText;
        }

        /// <summary>
        /// Removes all braces, splits on ":" and ";" while dropping empty parts, and returns part
        /// n; for "{b:byt:byty}" the parts are "b", "byt" and "byty".
        /// </summary>
        private string VratNtySubtext(string text, int n)
        {
            string[] pole = text.Replace("{", "").Replace("}", "").Split(new[] { ":", ";" }, StringSplitOptions.RemoveEmptyEntries);

            return pole[n];
        }
        #endregion

        #region Jednotlivé tabulky
        /// <summary>
        /// Appends a five-row, two-column grid with bold labels on the left and the person's fields
        /// on the right; AutoFit.Window stretches it to the page width.
        /// </summary>
        private void VytvorTabulkuOsoba(DocX document, Osoba osobaData)
        {
            Table tabulka = document.InsertTable(5, 2);
            tabulka.Design = Xceed.Document.NET.TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.Window;

            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Příjemní").Bold();
            tabulka.Rows[0].Cells[1].Paragraphs[0].Append(osobaData.Prijmeni);

            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("Jméno").Bold();
            tabulka.Rows[1].Cells[1].Paragraphs[0].Append(osobaData.Jmeno);

            tabulka.Rows[2].Cells[0].Paragraphs[0].Append("Rodné číslo").Bold();
            tabulka.Rows[2].Cells[1].Paragraphs[0].Append(osobaData.RodneCislo);

            tabulka.Rows[3].Cells[0].Paragraphs[0].Append("Firma").Bold();
            tabulka.Rows[3].Cells[1].Paragraphs[0].Append(osobaData.Firma);

            tabulka.Rows[4].Cells[0].Paragraphs[0].Append("IČO").Bold();
            tabulka.Rows[4].Cells[1].Paragraphs[0].Append(osobaData.Ico);
        }

        /// <summary>
        /// Same label and value layout as VytvorTabulkuOsoba, for Adresa, EmailyString,
        /// TelefonyString, CisloUctu and DatovaSchranka.
        /// </summary>
        private void VytvorTabulkuKontaktniUdaje(DocX document, Osoba osobaData)
        {
            Table tabulka = document.InsertTable(5, 2);
            tabulka.Design = Xceed.Document.NET.TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.Window;

            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Adresa").Bold();
            tabulka.Rows[0].Cells[1].Paragraphs[0].Append(osobaData.Adresa);

            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("E-mail").Bold();
            tabulka.Rows[1].Cells[1].Paragraphs[0].Append(osobaData.EmailyString);

            tabulka.Rows[2].Cells[0].Paragraphs[0].Append("Telefon").Bold();
            tabulka.Rows[2].Cells[1].Paragraphs[0].Append(osobaData.TelefonyString);

            tabulka.Rows[3].Cells[0].Paragraphs[0].Append("Číslo účtu").Bold();
            tabulka.Rows[3].Cells[1].Paragraphs[0].Append(osobaData.CisloUctu);

            tabulka.Rows[4].Cells[0].Paragraphs[0].Append("Datová schránka").Bold();
            tabulka.Rows[4].Cells[1].Paragraphs[0].Append(osobaData.DatovaSchranka);
        }

        /// <summary>
        /// Adds no table, only one paragraph holding Poznamky.
        /// </summary>
        private void VytvorTabulkuPoznamky(DocX document, Osoba osobaData)
        {
            document.InsertParagraph(osobaData.Poznamky);
        }

        /// <summary>
        /// The photo cell stays empty unless Fotografie is a non-empty path to an existing file;
        /// then the image is added to the document and placed in the cell as a 150 by 150 picture.
        /// </summary>
        private void VytvorTabulkuPodrobnosti(DocX document, Osoba osobaData)
        {
            Table tabulka = document.InsertTable(2, 2);
            tabulka.Design = Xceed.Document.NET.TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.Window;

            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Fotografie").Bold();
            if (!String.IsNullOrEmpty(osobaData.Fotografie) && ObecneStatickeMetody.ExistujeSoubor(osobaData.Fotografie))
            {
                Image img = document.AddImage(osobaData.Fotografie);
                tabulka.Rows[0].Cells[1].Paragraphs[0].AppendPicture(img.CreatePicture(150, 150));
            }

            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("Podíl na domě").Bold();
            tabulka.Rows[1].Cells[1].Paragraphs[0].Append(osobaData.PodilAProcentoNaDome);
        }

        /// <summary>
        /// The two flags print as "ano" or "ne"; DluznaCastka and the comment are appended as they
        /// are.
        /// </summary>
        private void VytvorTabulkuPohledavky(DocX document, Osoba osobaData)
        {
            Table tabulka = document.InsertTable(4, 2);
            tabulka.Design = Xceed.Document.NET.TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.Window;

            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Dlužník").Bold();
            tabulka.Rows[0].Cells[1].Paragraphs[0].Append(osobaData.Dluznik ? "ano" : "ne");
            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("Insolvence").Bold();
            tabulka.Rows[1].Cells[1].Paragraphs[0].Append(osobaData.Insolvence ? "ano" : "ne");
            tabulka.Rows[2].Cells[0].Paragraphs[0].Append("Výše dluhu").Bold();
            tabulka.Rows[2].Cells[1].Paragraphs[0].Append(osobaData.DluznaCastka);
            tabulka.Rows[3].Cells[0].Paragraphs[0].Append("Komentář").Bold();
            tabulka.Rows[3].Cells[1].Paragraphs[0].Append(osobaData.PoznamkyKDluhuAInsolvenci);
        }

        /// <summary>
        /// Lists each link of the person that has a Jednotka, one row per link under a bold header
        /// row; AutoFit.Contents sizes the seven columns to their text.
        /// </summary>
        private void VytvorTabulkuJednotkySpojeneSOsobou(DocX document, Osoba osobaData)
        {
            // Copying into a List gives a fixed count for sizing the table and indexed access in
            // the loop below.
            List<Vazba> vazby = new List<Vazba>(FiltryVazeb.VyfiltrujPodleIdOsoby(Databaze.VratVazby(), osobaData.Id).Where(v => v.Jednotka != null));

            // Row 0 is the header, so the table needs one row per link to an existing unit plus
            // one. Unlike the e-mail unit lookup, the links here are not filtered by house, current
            // validity or primary status.
            Table tabulka = document.InsertTable(vazby.Count() + 1, 7);
            tabulka.Design = Xceed.Document.NET.TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.Contents;

            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Název").Bold();
            tabulka.Rows[0].Cells[1].Paragraphs[0].Append("Typ jednotky").Bold();
            tabulka.Rows[0].Cells[2].Paragraphs[0].Append("Vztah k jednotce").Bold();
            tabulka.Rows[0].Cells[3].Paragraphs[0].Append("Podíl na jednotce").Bold();
            tabulka.Rows[0].Cells[4].Paragraphs[0].Append("Vlastněná část").Bold();
            tabulka.Rows[0].Cells[5].Paragraphs[0].Append("Užívání").Bold();
            tabulka.Rows[0].Cells[6].Paragraphs[0].Append("V KN").Bold();

            for (int i = 0; i < vazby.Count(); i++)
            {
                Vazba vazba = vazby[i];
                tabulka.Rows[i + 1].Cells[0].Paragraphs[0].Append(vazba.Jednotka.Nazev);
                // The null-conditional inside the interpolation leaves the cell empty when the
                // unit has no TypJednotky.
                tabulka.Rows[i + 1].Cells[1].Paragraphs[0].Append($"{vazba.Jednotka.TypJednotky?.ToString()}");
                tabulka.Rows[i + 1].Cells[2].Paragraphs[0].Append($"{vazba.TypVazby.ToString()}");
                tabulka.Rows[i + 1].Cells[3].Paragraphs[0].Append(vazba.PodilAProcentoNaJednotce);
                tabulka.Rows[i + 1].Cells[4].Paragraphs[0].Append(vazba.VlastnenaCast);
                tabulka.Rows[i + 1].Cells[5].Paragraphs[0].Append(vazba.Platnost);
                tabulka.Rows[i + 1].Cells[6].Paragraphs[0].Append(vazba.VKN);
            }
        }
        #endregion
    }
}
