/*
 * Writes asset data to Excel. Both public methods fill a four-column asset table through
 * VytvorTabulkuMajetku and PridejRadekMajetku and place it on one sheet. They then hand the
 * package, with a path in the export folder, to the inherited UlozitAOtevritExcel. The repairs
 * export adds a second table of repairs below the asset row.
 */
using OfficeOpenXml;
using System.Collections.Generic;
using System.Data;
using SVJManazer.Data;
using SVJManazer.Properties;

namespace SVJManazer.ExportATisk
{
    /// <summary>
    /// Spreadsheet exports of the assets of the selected building and of the repairs of one asset.
    /// </summary>
    public class TiskMajetek : Tisk
    {
        /// <summary>
        /// One row per asset, with the columns of the asset list. A null or empty list returns
        /// without creating a file.
        /// </summary>
        public void VytvorPrehledOMajetkuVExcelu(List<Majetek> majetek)
        {
            if (majetek == null || majetek.Count == 0)
                return;

            string popisek = string.Format("Přehled o majetku v domě {0}", Databaze.VybranyDum.Nazev);
            // The label passes through ReplaceInvalidChars before it becomes the file name.
            string cesta = string.Format("{0}/{1}.xlsx", Adresy.SlozkaExport, ObecneStatickeMetody.ReplaceInvalidChars(popisek));

            ExcelPackage package = new ExcelPackage();
            DataTable table = VytvorTabulkuMajetku();
            foreach (Majetek polozka in majetek)
            {
                PridejRadekMajetku(table, polozka);
            }

            ExcelWorksheet worksheet = package.Workbook.Worksheets.Add("Majetek");
            worksheet.Cells["A1"].LoadFromDataTable(table, true);
            worksheet.Cells.AutoFitColumns();
            // A1:XFD1 spans the whole first row, XFD being Excel's last column, so every header
            // cell is bold.
            using (var r = worksheet.Cells["A1:XFD1"])
            {
                r.Style.Font.Bold = true;
            }

            UlozitAOtevritExcel(package, cesta);
        }

        /// <summary>
        /// The asset in rows 1–2, then the given repairs as a second table whose header is in row 4.
        /// </summary>
        public void VytvorPrehledOOpravachMajetkuVExcelu(Majetek majetek, List<Oprava> opravy)
        {
            // Both the asset name and the house name enter the file name, so each asset gets its
            // own file, and repeated exports of one asset reuse that name.
            string popisek = string.Format("Přehled o opravách majetku {0} v domě {1}", majetek.Nazev, Databaze.VybranyDum.Nazev);
            string cesta = string.Format("{0}/{1}.xlsx", Adresy.SlozkaExport, ObecneStatickeMetody.ReplaceInvalidChars(popisek));

            ExcelPackage package = new ExcelPackage();
            DataTable tableMajetek = VytvorTabulkuMajetku();
            // The asset takes one data row: header in row 1 and data in row 2. Row 3 stays blank
            // before the repairs header in row 4, which the bold row below matches.
            PridejRadekMajetku(tableMajetek, majetek);

            DataTable tableOpravy = new DataTable();
            tableOpravy.Columns.Add("Datum opravy");
            tableOpravy.Columns.Add("Popis");
            tableOpravy.Columns.Add("Osoba");
            // Repairs appear in the order given; the list must not be null, or the loop throws.
            foreach (Oprava oprava in opravy)
            {
                DataRow row = tableOpravy.NewRow();
                // The date uses the current culture's short format, and a repair without a person
                // gets an empty cell.
                row[0] = oprava.DatumOpravy.ToShortDateString();
                row[1] = oprava.Nazev;
                row[2] = oprava.Osoba?.PrijemniJmenoAFirma;
                tableOpravy.Rows.Add(row);
            }

            ExcelWorksheet worksheet = package.Workbook.Worksheets.Add("Opravy");
            worksheet.Cells["A1"].LoadFromDataTable(tableMajetek, true);
            worksheet.Cells["A4"].LoadFromDataTable(tableOpravy, true);
            worksheet.Cells.AutoFitColumns();
            worksheet.Row(1).Style.Font.Bold = true;
            worksheet.Row(4).Style.Font.Bold = true;

            UlozitAOtevritExcel(package, cesta);
        }

        /// <summary>
        /// Both exports use this header, so the asset columns match in both files.
        /// </summary>
        private static DataTable VytvorTabulkuMajetku()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Název");
            table.Columns.Add("Datum pořízení");
            table.Columns.Add("Záruka");
            table.Columns.Add("Datum vyřazení");
            return table;
        }

        private static void PridejRadekMajetku(DataTable table, Majetek majetek)
        {
            DataRow row = table.NewRow();
            row[0] = majetek.Nazev;
            row[1] = majetek.DatumPorizeniString;
            row[2] = majetek.ZarukaString;
            row[3] = majetek.DatumVyrazeniString;
            table.Rows.Add(row);
        }
    }
}
