/*
 * Builds Excel workbooks of a house's inspection records with EPPlus, and small DocX tables
 * describing a person for Word output. Each export method fills a DataTable row by row and loads
 * it into a worksheet with its column names as the header row. It then bolds that header and
 * passes the package to UlozitAOtevritExcel from the Tisk base class, with a path under
 * Adresy.SlozkaExport. The file name is a Czech caption naming the house in Databaze.VybranyDum,
 * with slashes and backslashes turned into hyphens so they do not act as path separators; a house
 * named A/B gives a name ending in A-B.xlsx.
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
    public class TiskRevize : Tisk
    {
        #region PRINT/EXPORT

        /// <summary>
        /// Writes all inspections to one sheet. Each inspection takes one row in the first six
        /// columns, and each of its completions follows on its own row using only the last three
        /// columns, so completions sit beneath their inspection and to the right. An inspection
        /// with three completions therefore takes four sheet rows.
        /// </summary>
        public void VytvorPrehledORevizichVExcelu(List<Revize> revize)
        {
            // A null or empty list returns before any package or file is created.
            if (revize == null || revize.Count == 0)
                return;

            string popisek = string.Format("Přehled o revizích v domě {0}", Databaze.VybranyDum.Nazev);
            string cesta = string.Format("{0}/{1}.xlsx", Adresy.SlozkaExport, popisek.Replace("/", "-").Replace("\\", "-"));

            ExcelPackage package = new ExcelPackage();
            ExcelWorkbook workbook = package.Workbook;

            // Nine text columns: six describe the inspection itself and three describe a
            // completion record, because both kinds of row share this sheet.
            DataTable table = new DataTable();
            table.Columns.Add("Zařízení");
            table.Columns.Add("Předmět");
            table.Columns.Add("Kategorie");
            table.Columns.Add("Naposledy");
            table.Columns.Add("Příště");
            table.Columns.Add("Interval");
            table.Columns.Add("Datum záznamu");
            table.Columns.Add("Osoba/firma");
            table.Columns.Add("Poznámky k záznamu");

            DataRow row;
            // Counts every written row, both inspection and completion rows. Stored text is passed
            // to String.Format as the argument, so braces in it are written as they are.
            int cislo = 0;
            foreach (var rev in revize)
            {
                row = table.NewRow();
                // Name and subject fall back to an empty string, and a null category is tested
                // before its Nazev is read.
                row[0] = String.Format("{0}", string.IsNullOrEmpty(rev.Nazev) ? "" : rev.Nazev);
                row[1] = String.Format("{0}", string.IsNullOrEmpty(rev.Predmet) ? "" : rev.Predmet);
                row[2] = String.Format("{0}", rev.KategorieRevize == null ? "" : rev.KategorieRevize.Nazev);
                // Dates use ToShortDateString, so their form follows the current culture; a
                // missing date leaves the cell empty.
                row[3] = String.Format(rev.DatumPoslednihoProvedeni == null ? "" : rev.DatumPoslednihoProvedeni.Value.ToShortDateString(), cislo);
                row[4] = String.Format(rev.DatumPristihoProvedeni == null ? "" : rev.DatumPristihoProvedeni.Value.ToShortDateString(), cislo);
                row[5] = String.Format(rev.IntervalString, cislo);

                table.Rows.Add(row);
                cislo++;

                // Completion rows leave columns 0 to 5 blank, which places them visually under the
                // inspection row written just above.
                foreach (ProvedeniRevize provedeni in rev.ProvedeneRevize)
                {
                    row = table.NewRow();
                    row[6] = String.Format(provedeni.DatumProvedeniRevize.ToShortDateString(), cislo);
                    row[7] = String.Format("{0}", provedeni.Osoba == null ? "" : provedeni.Osoba.PrijemniJmenoAFirma);
                    row[8] = String.Format("{0}", provedeni.PoznamkyBezNovychRadku);
                    table.Rows.Add(row);
                    cislo++;
                }
            }

            ExcelWorksheet worksheet = workbook.Worksheets.Add("Revize");
            // Passing true writes the column names into row 1, and the data starts at row 2.
            worksheet.Cells["A1"].LoadFromDataTable(table, true);
            worksheet.Cells.AutoFitColumns();
            // A1:XFD1 runs to the last Excel column, so every header cell is bolded whatever the
            // number of columns.
            using (var r = worksheet.Cells["A1:XFD1"])
            {
                r.Style.Font.Bold = true;
            } 

            UlozitAOtevritExcel(package, cesta);
        }

        /// <summary>
        /// Exports one inspection as two stacked tables on one sheet. Its summary fills rows 1 and
        /// 2, and from row 4 each item of provedeniRevize gets one row, leaving row 3 empty between
        /// the tables. Completions come from the passed list, not from the inspection object. An
        /// empty list leaves only the header at row 4, and revize must not be null because its name
        /// is read for the caption.
        /// </summary>
        public void VytvorPrehledOProvedenichRevizeVExcelu(Revize revize, List<ProvedeniRevize> provedeniRevize)
        {
            string popisek = string.Format("Přehled o provedeních revize {0} v domě {1}", revize.Nazev, Databaze.VybranyDum.Nazev);
            string cesta = string.Format("{0}/{1}.xlsx", Adresy.SlozkaExport, popisek.Replace("/", "-").Replace("\\", "-"));

            ExcelPackage package = new ExcelPackage();
            ExcelWorkbook workbook = package.Workbook;

            DataTable table = new DataTable();
            table.Columns.Add("Zařízení");
            table.Columns.Add("Předmět");
            table.Columns.Add("Kategorie");
            table.Columns.Add("Naposledy");
            table.Columns.Add("Příště");
            table.Columns.Add("Interval");

            DataRow row = table.NewRow();
            row[0] = String.Format("{0}", string.IsNullOrEmpty(revize.Nazev) ? "" : revize.Nazev);
            row[1] = String.Format("{0}", string.IsNullOrEmpty(revize.Predmet) ? "" : revize.Predmet);
            row[2] = String.Format("{0}", revize.KategorieRevize == null ? "" : revize.KategorieRevize.Nazev);
            row[3] = String.Format(revize.DatumPoslednihoProvedeni == null ? "" : revize.DatumPoslednihoProvedeni.Value.ToShortDateString(), 0);
            row[4] = String.Format(revize.DatumPristihoProvedeni == null ? "" : revize.DatumPristihoProvedeni.Value.ToShortDateString(), 0);
            row[5] = String.Format(revize.IntervalString, 0);
            table.Rows.Add(row);

            ExcelWorksheet worksheet = workbook.Worksheets.Add("Revize");
            // The header lands in row 1 and the single summary row in row 2.
            worksheet.Cells["A1"].LoadFromDataTable(table, true);
            worksheet.Cells.AutoFitColumns();
            using (var r = worksheet.Cells["A1:XFD1"])
            {
                r.Style.Font.Bold = true;
            }

            table = new DataTable();
            table.Columns.Add("Datum záznamu");
            table.Columns.Add("Osoba/firma");
            table.Columns.Add("Poznámky k záznamu");

            int cislo = 0;
            foreach (ProvedeniRevize provedeni in provedeniRevize)
            {
                row = table.NewRow();
                row[0] = String.Format(provedeni.DatumProvedeniRevize.ToShortDateString(), cislo);
                row[1] = String.Format("{0}", provedeni.Osoba == null ? "" : provedeni.Osoba.PrijemniJmenoAFirma);
                row[2] = String.Format("{0}", provedeni.PoznamkyBezNovychRadku);
                table.Rows.Add(row);
                cislo++;
            }

            // Starting at A4 keeps this table clear of the first one, which ends at row 2; its
            // header is row 4 and completions begin at row 5.
            worksheet.Cells["A4"].LoadFromDataTable(table, true);
            // Autofit runs again so that column widths also account for the completion table.
            worksheet.Cells.AutoFitColumns();
            using (var r = worksheet.Cells["A4:XFD4"])
            {
                r.Style.Font.Bold = true;
            }

            UlozitAOtevritExcel(package, cesta);
        }

        /// <summary>
        /// Exports inspections for a monthly overview. Each inspection gets a data row followed by
        /// a row holding its notes, which is later merged across all seven columns and set in
        /// italics. The caption includes today's month and year, so exports made in different
        /// months get different file names.
        /// </summary>
        public void VytvorPrehledORevizichVTomtoMesiciVExcelu(List<Revize> revize)
        {
            if (revize == null || revize.Count == 0)
                return;

            string popisek = string.Format("Revize - {0} - {1}-{2}", Databaze.VybranyDum.Nazev, DateTime.Today.Month, DateTime.Today.Year);
            string cesta = string.Format("{0}/{1}.xlsx", Adresy.SlozkaExport, popisek.Replace("/", "-").Replace("\\", "-"));

            ExcelPackage package = new ExcelPackage();
            ExcelWorkbook workbook = package.Workbook;

            DataTable table = new DataTable();
            table.Columns.Add("Zařízení");
            table.Columns.Add("Předmět");
            table.Columns.Add("Kategorie");
            table.Columns.Add("Naposledy");
            table.Columns.Add("Příště");
            table.Columns.Add("Interval");
            table.Columns.Add("Upozornění");

            DataRow row;
            int cislo = 0;
            foreach (var rev in revize)
            {
                row = table.NewRow();
                row[0] = String.Format("{0}", string.IsNullOrEmpty(rev.Nazev) ? "" : rev.Nazev);
                row[1] = String.Format("{0}", string.IsNullOrEmpty(rev.Predmet) ? "" : rev.Predmet);
                row[2] = String.Format("{0}", rev.KategorieRevize == null ? "" : rev.KategorieRevize.Nazev);
                row[3] = String.Format(rev.DatumPoslednihoProvedeni == null ? "" : rev.DatumPoslednihoProvedeni.Value.ToShortDateString(), cislo);
                row[4] = String.Format(rev.DatumPristihoProvedeni == null ? "" : rev.DatumPristihoProvedeni.Value.ToShortDateString(), cislo);
                row[5] = String.Format(rev.IntervalString, cislo);
                // An inspection is marked as overdue when it has no next date or when that date
                // falls before the first day of the current month. In month 5, a next date
                // anywhere in month 4 is flagged, while one on day 1 of month 5 or later is not.
                var mimoTermin = rev.DatumPristihoProvedeni == null || rev.DatumPristihoProvedeni < new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                row[6] = String.Format(mimoTermin ? "po termínu" : "", cislo);
                table.Rows.Add(row);

                // Přejdu rovnou na poznámky (a ty zmergeuji)
                row = table.NewRow();
                row[0] = String.Format("{0}", string.IsNullOrEmpty(rev.PoznamkyBezNovychRadku) ? "" : rev.PoznamkyBezNovychRadku);
                table.Rows.Add(row);

                // cislo counts inspections, not sheet rows, even though each inspection adds two
                // rows; the merge loop below depends on this.
                cislo++;
            }

            ExcelWorksheet worksheet = workbook.Worksheets.Add("Revize");
            worksheet.Cells["A1"].LoadFromDataTable(table, true);

            // With the header in row 1, inspection i (counted from 1) sits in row 2i and its notes
            // in row 2i+1, so three inspections have notes in rows 3, 5 and 7. Columns A to G
            // match the seven table columns.
            for (int i = 1; i <= cislo; i++)
            {
                int radek = i * 2 + 1;
                worksheet.Row(radek).Height = Double.NaN;
                worksheet.Cells[string.Format("A{0}:G{0}", radek)].Merge = true;
                worksheet.Cells[string.Format("A{0}:G{0}", radek)].Style.Font.Italic = true;
            }

            worksheet.Cells.AutoFitColumns();
            using (var r = worksheet.Cells["A1:XFD1"])
            {
                r.Style.Font.Bold = true;
            }

            UlozitAOtevritExcel(package, cesta);
        }

        #endregion

        #region TVORBA ZPRAV

        /// <summary>
        /// Inserts a three-row, two-column grid table into the given document for a natural person.
        /// Bold labels go on the left, and surname, first name and birth number go on the right.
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
        /// Uses the same layout for a legal person, filled with company name, IČO and DIČ.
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
        /// A four-row table of contact details, where e-mails and phones come from EmailyString and
        /// TelefonyString, so each fills one cell.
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
        /// Notes, and the activity description below, are added as a single plain paragraph rather
        /// than as a table.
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
