/*
 * Builds export files about the services of the selected house: a Word report for one service or
 * for a list of services, and an Excel sheet for a list. Each public method builds a file name
 * from a title and creates the document in the export folder. The Word methods then append a title
 * and, for each service, a fixed sequence of headings, each followed by content from a private
 * helper. Every helper appends at the end of the document, so the order of the calls is the order
 * of the sections in the output. The finished document and its path go to UlozitAOtevrit or
 * UlozitAOtevritExcel, inherited from Tisk.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using OfficeOpenXml;
using SVJManazer.Data;
using SVJManazer.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using Xceed.Document.NET;
using Xceed.Words.NET;

namespace SVJManazer.ExportATisk
{
    /// <summary>
    /// Holds no fields of its own, so every call builds a separate file from its arguments.
    /// </summary>
    public class TiskSluzba : Tisk
    {

        /// <summary>
        /// Vytvoří Word dokument s přehledem o službách
        /// </summary>
        /// <param name="sluzby"></param>
        public void VytvorPrehledOSluzbach(List<Sluzba> sluzby)
        {
            // A null or empty list returns before any file is created.
            if (sluzby == null || sluzby.Count == 0) return;
            string nazev = string.Format("Přehled o službách v domě {0}", Databaze.VybranyDum.Nazev);
            // Slashes and backslashes in the title become hyphens, so the house name cannot add
            // folder levels. For a house named A/B, the file is "Přehled o službách v domě
            // A-B.docx" inside the export folder.
            string cesta = string.Format("{0}/{1}.docx", Adresy.SlozkaExport, nazev.Replace("/", "-").Replace("\\", "-"));
            using (DocX document = DocX.Create(cesta))
            {
                // Titulek
                document.InsertParagraph(nazev).FontSize(20).SpacingAfter(10);

                // The flag starts false and turns true after the first service, so page breaks go
                // only between services. Three services give two breaks and no blank page at the
                // start.
                bool prvni = false;
                foreach (Sluzba sluzba in sluzby)
                {
                    if (prvni)
                    {
                        // The empty paragraph carries the page break, so the next service's
                        // heading starts on a new page.
                        document.InsertParagraph().InsertPageBreakAfterSelf();
                    }
                    else
                    {
                        prvni = true;
                    }
                    document.InsertParagraph(string.Format("Přehled o službě - {0}", sluzba.PrijemniJmenoAFirma)).FontSize(20).SpacingAfter(10);

                    document.InsertParagraph("Fyzická osoba").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    // A Sluzba is passed where an Osoba is expected. The heading must be inserted
                    // before this call because the helper appends its table at the end of the
                    // document.
                    VytvorTabulkuFyzickaOsoba(document, sluzba);

                    document.InsertParagraph("Právnická osoba").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    VytvorTabulkuPravnickaOsoba(document, sluzba);

                    document.InsertParagraph("Kontaktní údaje").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    VytvorTabulkuKontaktniUdaje(document, sluzba);

                    document.InsertParagraph("Popis činnosti").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    VytvorTabulkuPopisCinnosti(document, sluzba);

                    document.InsertParagraph("Poznámky").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    VytvorTabulkuPoznamky(document, sluzba);
                }

                // Called inside the using block, while the DocX is still open, with the same path
                // it was created with.
                UlozitAOtevrit(document, cesta);
            }
        }

        /// <summary>
        /// Vytvoří Word dokument s přehledem o službě
        /// </summary>
        /// <param name="sluzba"></param>
        public void VytvorPrehledOSluzbe(Sluzba sluzba)
        {
            // The title and the file name both come from the service's PrijemniJmenoAFirma value.
            string nazev = string.Format("Přehled o službě - {0}", sluzba.PrijemniJmenoAFirma);
            string cesta = string.Format("{0}/{1}.docx", Adresy.SlozkaExport, nazev.Replace("/", "-").Replace("\\", "-"));
            using (DocX document = DocX.Create(cesta))
            {
                // Titulek
                document.InsertParagraph(nazev).FontSize(20).SpacingAfter(10);

                // The same five sections in the same order as for each service in the list report,
                // but with no page breaks.
                document.InsertParagraph("Fyzická osoba").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                VytvorTabulkuFyzickaOsoba(document, sluzba);

                document.InsertParagraph("Právnická osoba").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                VytvorTabulkuPravnickaOsoba(document, sluzba);

                document.InsertParagraph("Kontaktní údaje").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                VytvorTabulkuKontaktniUdaje(document, sluzba);

                document.InsertParagraph("Popis činnosti").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                VytvorTabulkuPopisCinnosti(document, sluzba);

                document.InsertParagraph("Poznámky").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                VytvorTabulkuPoznamky(document, sluzba);

                // Uložení a otevření
                UlozitAOtevrit(document, cesta);
            }
        }

        /// <summary>
        /// Vytvoří Excel soubor s přehledem o službách
        /// </summary>
        /// <param name="sluzby"></param>
        public void VytvorPrehledOSluzbachVExcelu(List<Sluzba> sluzby)
        {
            // A null or empty list returns before any workbook is built.
            if (sluzby == null || sluzby.Count == 0) return;
            string nazev = string.Format("Přehled o službách v domě {0}", Databaze.VybranyDum.Nazev);
            string cesta = string.Format("{0}/{1}.xlsx", Adresy.SlozkaExport, nazev.Replace("/", "-").Replace("\\", "-"));
            ExcelPackage excelPackage = new ExcelPackage();
            ExcelWorkbook workbook = excelPackage.Workbook;

            // The column order here sets the column order in the sheet. The values below are
            // written by index, so they must follow it.
            DataTable tabulka = new DataTable();
            tabulka.Columns.Add("Osoba/firma");
            tabulka.Columns.Add("Popis");
            tabulka.Columns.Add("E-mail");
            tabulka.Columns.Add("Telefon");
            tabulka.Columns.Add("Adresa");

            DataRow radek;
            int i = 0;
            foreach (Sluzba sluzba in sluzby)
            {
                radek = tabulka.NewRow();
                // Each value is passed as the format argument, so braces in the text are written
                // as they are. A missing value leaves the cell empty.
                radek[0] = string.Format("{0}", sluzba.PrijemniJmenoAFirma);
                radek[1] = string.Format("{0}", sluzba.Popis);
                radek[2] = string.Format("{0}", sluzba.EmailyString);
                radek[3] = string.Format("{0}", sluzba.TelefonyString);
                radek[4] = string.Format("{0}", sluzba.AdresaString);
                tabulka.Rows.Add(radek);
                i += 1;
            }

            ExcelWorksheet worksheet = workbook.Worksheets.Add("Služby");
            // With the header flag set to true, the column names go to row 1 and the services
            // start at row 2, one row per service in list order.
            worksheet.Cells["A1"].LoadFromDataTable(tabulka, true);
            worksheet.Cells.AutoFitColumns();
            // A1:XFD1 spans the whole first row up to Excel's last column, so every header cell is
            // made bold.
            using (ExcelRange zahlavi = worksheet.Cells["A1:XFD1"])
            {
                zahlavi.Style.Font.Bold = true;
            }
            // The package and the path are passed on together to the base-class helper.
            UlozitAOtevritExcel(excelPackage, cesta);
        }

        // Vytvoření tabulky s fyzickou osobou
        private void VytvorTabulkuFyzickaOsoba(DocX document, Osoba osobaData)
        {
            // Vložkení tabulky s 3 řádky a 2 sloupci
            Table tabulka = document.InsertTable(3, 2);
            // The grid design draws borders on every cell, and each column's width follows its
            // content.
            tabulka.Design = TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.ColumnWidth;
            // První řádek - Příjemní
            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Příjemní").Bold();
            // Labels go in the first column in bold and values in the second. Row indices must
            // stay within the three rows created above.
            tabulka.Rows[0].Cells[1].Paragraphs[0].Append(osobaData.Prijmeni);
            // Druhý řádek - Jméno osoby
            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("Jméno").Bold();
            tabulka.Rows[1].Cells[1].Paragraphs[0].Append(osobaData.Jmeno);
            // Třetí řádek - Rodné číslo
            tabulka.Rows[2].Cells[0].Paragraphs[0].Append("Rodné číslo").Bold();
            tabulka.Rows[2].Cells[1].Paragraphs[0].Append(osobaData.RodneCislo);
        }

        // Vytvoření tabulky s právnickou osobou
        private void VytvorTabulkuPravnickaOsoba(DocX document, Osoba osobaData)
        {
            // Vložkení tabulky s 3 řádky a 2 sloupci
            Table tabulka = document.InsertTable(3, 2);
            tabulka.Design = TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.ColumnWidth;
            // První řádek - Firma
            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Firma").Bold();
            // The company name, IČO and DIČ come straight from the Osoba, with no formatting.
            tabulka.Rows[0].Cells[1].Paragraphs[0].Append(osobaData.Firma);
            // Druhý řádek - IČO
            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("IČO").Bold();
            tabulka.Rows[1].Cells[1].Paragraphs[0].Append(osobaData.Ico);
            // Třetí řádek - DIČ
            tabulka.Rows[2].Cells[0].Paragraphs[0].Append("DIČ").Bold();
            tabulka.Rows[2].Cells[1].Paragraphs[0].Append(osobaData.Dic);
        }

        // Tabulka s kontaktními údaji
        private void VytvorTabulkuKontaktniUdaje(DocX document, Osoba osobaData)
        {
            // Vložkení tabulky s 4 řádky a 2 sloupci
            Table tabulka = document.InsertTable(4, 2);
            // This table has four rows, one more than the others, to make room for the account
            // number.
            tabulka.Design = TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.ColumnWidth;
            // První řádek - Adresa
            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Adresa").Bold();
            tabulka.Rows[0].Cells[1].Paragraphs[0].Append(osobaData.Adresa);
            // Druhý řádek - email
            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("E-mail").Bold();
            // E-mails and phone numbers are taken from the string properties, so this method never
            // handles their individual items.
            tabulka.Rows[1].Cells[1].Paragraphs[0].Append(osobaData.EmailyString);
            // Třetí řádek - Telefon
            tabulka.Rows[2].Cells[0].Paragraphs[0].Append("Telefon").Bold();
            tabulka.Rows[2].Cells[1].Paragraphs[0].Append(osobaData.TelefonyString);
            // Čtvrtý řádek - Číslo účtu
            tabulka.Rows[3].Cells[0].Paragraphs[0].Append("Číslo účtu").Bold();
            tabulka.Rows[3].Cells[1].Paragraphs[0].Append(osobaData.CisloUctu);
        }

        //Odstavec s poznámkami
        private void VytvorTabulkuPoznamky(DocX document, Osoba osobaData)
        {
            // The notes are written as one plain paragraph, not as a table, directly after the
            // Poznámky heading.
            document.InsertParagraph(osobaData.Poznamky);
        }

        //Odstavec s popisem
        private void VytvorTabulkuPopisCinnosti(DocX document, Osoba osobaData)
        {
            // The description is added as one plain paragraph right after the Popis činnosti
            // heading.
            document.InsertParagraph(osobaData.Popis);
        }
    }
}
