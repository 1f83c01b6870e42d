/*
 * Exports a house's proceedings (Řízení v KN) to one Excel sheet with EPPlus, and carries the same
 * DocX person-table helpers as the inspection export. The export fills a DataTable with one row
 * per proceeding and loads it at A1 with headers. It then bolds row 1 and passes the package to
 * UlozitAOtevritExcel, with a path under Adresy.SlozkaExport. The file is named after the selected
 * house, with slashes and backslashes turned into hyphens.
 */
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using SVJManazer.Data;
using SVJManazer.Properties;
using System.Linq;
using Xceed.Words.NET;
using Xceed.Document.NET;

namespace SVJManazer.ExportATisk
{
    public class TiskRizeni : Tisk
    {
        #region PRINT/EXPORT

        /// <summary>
        /// A null or empty list returns without creating a file. Each proceeding becomes exactly
        /// one row, so the n-th item lands in sheet row n+1, below the header.
        /// </summary>
        public void VytvorPrehledORizenichVExcelu(List<Rizeni> rizeni)
        {
            if (rizeni == null || rizeni.Count == 0)
                return;

            string popisek = string.Format("Přehled o řízeních v KN v domě {0}", Databaze.VybranyDum.Nazev);
            string cesta = string.Format("{0}/{1}.xlsx", Adresy.SlozkaExport, popisek.Replace("/", "-").Replace("\\", "-"));

            ExcelPackage package = new ExcelPackage();
            ExcelWorkbook workbook = package.Workbook;

            DataTable table = new DataTable();
            table.Columns.Add("Název");
            table.Columns.Add("Předměty řízení");
            table.Columns.Add("Stav");
            table.Columns.Add("Dotčené jednotky");
            table.Columns.Add("Archivováno");           
            table.Columns.Add("Datum založení");
            table.Columns.Add("Účastníci řízení");

            DataRow row;
            // Counts the written rows. Stored text is passed to String.Format as the argument, so
            // braces in it are written as they are and a null value gives an empty cell.
            int cislo = 0;
            foreach (var riz in rizeni)
            {
                row = table.NewRow();
                row[0] = String.Format("{0}", riz.Nazev);
                // Subjects, affected units and participants are read from their String properties,
                // so each of these fields fills one cell.
                row[1] = String.Format("{0}", riz.PredmetyRizeniString);
                row[2] = String.Format("{0}", riz.StavRizeni);
                row[3] = String.Format("{0}", riz.JednotkyVRizeniString);
                // The VzatoNaVedomi flag is written as ano or ne under the Archivováno header.
                row[4] = String.Format(riz.VzatoNaVedomi ? "ano" : "ne", cislo);
                // A missing founding date leaves the cell empty; a present date uses the current
                // culture's short form.
                row[5] = String.Format(riz.DatumZalozeniRizeni == null ? "" : riz.DatumZalozeniRizeni.Value.ToShortDateString(), cislo);
                row[6] = String.Format("{0}", riz.UcastniciRizeniString);

                table.Rows.Add(row);
                cislo++;
            }

            ExcelWorksheet worksheet = workbook.Worksheets.Add("Řízení v KN");
            worksheet.Cells["A1"].LoadFromDataTable(table, true);
            worksheet.Cells.AutoFitColumns();
            // A1:XFD1 covers the whole header row up to the last Excel column.
            using (var r = worksheet.Cells["A1:XFD1"])
            {
                r.Style.Font.Bold = true;
            }

            UlozitAOtevritExcel(package, cesta);
        }

        #endregion

        #region TVORBA ZPRAV

        /// <summary>
        /// Inserts a 3×2 grid table into the given document for a natural person, with bold labels
        /// on the left and surname, first name and birth number on the right.
        /// </summary>
        private void VytvorTabulkuFyzickaOsoba(DocX document, Osoba osobaData)
        {
            Table table = document.InsertTable(3, 2);
            table.Design = TableDesign.TableGrid2;

            // Row #1
            table.Rows[0].Cells[0].Paragraphs[0].Append("Příjemní").Bold(true);
            table.Rows[0].Cells[1].Paragraphs[0].Append(osobaData.Prijmeni);
            // Row #2
            table.Rows[1].Cells[0].Paragraphs[0].Append("Jméno").Bold(true);
            table.Rows[1].Cells[1].Paragraphs[0].Append(osobaData.Jmeno);
            // Row #3
            table.Rows[2].Cells[0].Paragraphs[0].Append("Rodné číslo").Bold(true);
            table.Rows[2].Cells[1].Paragraphs[0].Append(osobaData.RodneCislo);
        }

        /// <summary>
        /// Uses the same layout for a legal person: company name, IČO and DIČ.
        /// </summary>
        private void VytvorTabulkuPravnickaOsoba(DocX document, Osoba osobaData)
        {
            Table table = document.InsertTable(3, 2);
            table.Design = TableDesign.TableGrid2;

            // Row #1
            table.Rows[0].Cells[0].Paragraphs[0].Append("Firma").Bold(true);
            table.Rows[0].Cells[1].Paragraphs[0].Append(osobaData.Firma);
            // Row #2
            table.Rows[1].Cells[0].Paragraphs[0].Append("IČO").Bold(true);
            table.Rows[1].Cells[1].Paragraphs[0].Append(osobaData.Ico);
            // Row #3
            table.Rows[2].Cells[0].Paragraphs[0].Append("DIČ").Bold(true);
            table.Rows[2].Cells[1].Paragraphs[0].Append(osobaData.Dic);
        }

        /// <summary>
        /// A four-row contact table, where e-mails and phones are taken from their combined string
        /// properties.
        /// </summary>
        private void VytvorTabulkuKontaktniUdaje(DocX document, Osoba osobaData)
        {
            Table table = document.InsertTable(4, 2);
            table.Design = TableDesign.TableGrid2;

            // Row #1
            table.Rows[0].Cells[0].Paragraphs[0].Append("Adresa").Bold(true);
            table.Rows[0].Cells[1].Paragraphs[0].Append(osobaData.Adresa);
            // Row #2
            table.Rows[1].Cells[0].Paragraphs[0].Append("E-mail").Bold(true);
            table.Rows[1].Cells[1].Paragraphs[0].Append(osobaData.EmailyString);
            // Row #3
            table.Rows[2].Cells[0].Paragraphs[0].Append("Telefon").Bold(true);
            table.Rows[2].Cells[1].Paragraphs[0].Append(osobaData.TelefonyString);
            // Row #4
            table.Rows[3].Cells[0].Paragraphs[0].Append("Číslo účtu").Bold(true);
            table.Rows[3].Cells[1].Paragraphs[0].Append(osobaData.CisloUctu);
        }

        /// <summary>
        /// Notes, and the description below, go into the document as one plain paragraph each.
        /// </summary>
        private void VytvorTabulkuPoznamky(DocX document, Osoba osobaData)
        {
            document.InsertParagraph(osobaData.Poznamky);
        }

        private void VytvorTabulkuPopisCinnosti(DocX document, Osoba osobaData)
        {
            document.InsertParagraph(osobaData.Popis);
        }
        #endregion

    }
}
