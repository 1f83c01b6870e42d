/*
 * Builds a one-sheet Excel workbook of the cash entries. A DataTable gets an opening-balance row,
 * then one row per entry of the chosen year, then a totals row. The table is loaded into the
 * sheet, formatted, and handed to UlozitAOtevritExcel with a path in the export folder.
 */
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SVJManazer.Data;
using SVJManazer.Properties;

namespace SVJManazer.ExportATisk
{
    /// <summary>
    /// Spreadsheet export of the cash book of the selected building for one year.
    /// </summary>
    public class TiskPokladna : Tisk
    {
        /// <summary>
        /// polozky are all entries; the sheet starts with the balance carried over from the years
        /// before rok, lists that year's entries by date with income, expense and the running
        /// balance, and ends with the year's totals.
        /// </summary>
        public void VytvorPrehledPokladnyVExcelu(List<PokladniVydajPrijem> polozky, int rok)
        {
            string popisek = string.Format("Přehled pokladny {0} v domě {1}", rok, Databaze.VybranyDum.Nazev);
            // Slashes in the house name would act as folder separators in the file name, so both
            // kinds become dashes.
            string cesta = string.Format("{0}/{1}.xlsx", Adresy.SlozkaExport, popisek.Replace("/", "-").Replace("\\", "-"));

            ExcelPackage package = new ExcelPackage();
            ExcelWorkbook workbook = package.Workbook;

            DataTable table = new DataTable();
            table.Columns.Add("Datum");
            table.Columns.Add("Položka");
            table.Columns.Add("Osoba");
            table.Columns.Add("Příjem", typeof(double));
            table.Columns.Add("Výdaj", typeof(double));
            table.Columns.Add("Zůstatek", typeof(double));
            table.Columns.Add("Poznámky");

            // The balance adds Castka for income and expense alike, while the expense column shows
            // it negated, so expenses are carried as negative amounts. Summing everything before
            // rok therefore gives the opening balance: for example, +500 and -200 from earlier
            // years give 300.
            double zustatek = polozky.Where(p => p.Datum.Year < rok).Sum(p => p.Castka);
            DataRow row = table.NewRow();
            row[1] = "Počáteční stav";
            row[5] = zustatek;
            table.Rows.Add(row);

            double prijmy = 0, vydaje = 0;
            foreach (PokladniVydajPrijem polozka in polozky.Where(p => p.Datum.Year == rok).OrderBy(p => p.Datum))
            {
                zustatek += polozka.Castka;
                row = table.NewRow();
                row[0] = polozka.Datum.ToShortDateString();
                row[1] = polozka.Nazev;
                row[2] = polozka.OsobaString;
                if (polozka.JeVydaj)
                {
                    // Negating turns the negative expense into a positive figure. For example, a
                    // Castka of -200 puts 200 in Výdaj and adds 200 to vydaje, so the totals row
                    // shows both sums as positive numbers.
                    row[4] = -polozka.Castka;
                    vydaje -= polozka.Castka;
                }
                else
                {
                    row[3] = polozka.Castka;
                    prijmy += polozka.Castka;
                }
                row[5] = zustatek;
                row[6] = polozka.PoznamkyBezNovychRadku;
                table.Rows.Add(row);
            }

            row = table.NewRow();
            row[1] = "Celkem za rok " + rok;
            row[3] = prijmy;
            row[4] = vydaje;
            row[5] = zustatek;
            table.Rows.Add(row);

            ExcelWorksheet worksheet = workbook.Worksheets.Add("Pokladna " + rok);
            worksheet.Cells["A1"].LoadFromDataTable(table, true);
            // The number format covers the whole of columns D to F (income, expense and balance),
            // header included.
            worksheet.Cells["D:F"].Style.Numberformat.Format = "#,##0.00";
            worksheet.Cells.AutoFitColumns();
            using (var r = worksheet.Cells["A1:XFD1"])
            {
                r.Style.Font.Bold = true;
            }
            // The header is sheet row 1 and the table rows follow, so row Count+1 is the totals
            // row. For example, opening row + 3 entries + totals = 5 table rows, which puts the
            // totals in sheet row 6.
            worksheet.Row(table.Rows.Count + 1).Style.Font.Bold = true;

            UlozitAOtevritExcel(package, cesta);
        }
    }
}
