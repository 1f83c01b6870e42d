/*
 * Exports tasks to Excel in two layouts: all tasks with their charges in one table, or one task
 * above a separate table of its charges. Both layouts build the task part with VytvorTabulkuUkolu
 * (seven columns) and PridejRadekUkolu, and add charge rows with PridejRadekPovereni, whose column
 * offset says where the three charge columns start. The tables are loaded into one sheet, header
 * rows are bolded, and UlozitAOtevritExcel saves the package at a path in the export folder.
 */
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using SVJManazer.Data;
using SVJManazer.Properties;

namespace SVJManazer.ExportATisk
{
    /// <summary>
    /// Spreadsheet exports of the tasks of the selected building and of the people charged with
    /// one task.
    /// </summary>
    public class TiskUkoly : Tisk
    {
        /// <summary>
        /// One row per task, followed by one row per person charged with it, so each charge sits
        /// under its task. A null or empty list returns without creating a file.
        /// </summary>
        public void VytvorPrehledOUkolechVExcelu(List<Ukol> ukoly)
        {
            if (ukoly == null || ukoly.Count == 0)
                return;

            string popisek = string.Format("Přehled o úkolech v domě {0}", Databaze.VybranyDum.Nazev);
            string cesta = string.Format("{0}/{1}.xlsx", Adresy.SlozkaExport, popisek.Replace("/", "-").Replace("\\", "-"));

            ExcelPackage package = new ExcelPackage();
            DataTable table = VytvorTabulkuUkolu();
            // The charge columns become columns 7 to 9, after the seven task columns, which is why
            // the charge rows below start at index 7. Task rows leave these columns empty, and
            // charge rows leave the task columns empty.
            table.Columns.Add("Pověřená osoba");
            table.Columns.Add("Pověřena dne");
            table.Columns.Add("Poznámky k pověření");

            foreach (Ukol ukol in ukoly)
            {
                PridejRadekUkolu(table, ukol);
                foreach (PovereniUkolem povereni in ukol.PovereniUkolem)
                {
                    PridejRadekPovereni(table, povereni, 7);
                }
            }

            ExcelWorksheet worksheet = package.Workbook.Worksheets.Add("Úkoly");
            worksheet.Cells["A1"].LoadFromDataTable(table, true);
            worksheet.Cells.AutoFitColumns();
            using (var r = worksheet.Cells["A1:XFD1"])
            {
                r.Style.Font.Bold = true;
            }

            UlozitAOtevritExcel(package, cesta);
        }

        /// <summary>
        /// The task in rows 1–2, then the given charges as a second table whose header is in row 4.
        /// </summary>
        public void VytvorPrehledOPoverenichUkolemVExcelu(Ukol ukol, List<PovereniUkolem> povereni)
        {
            string popisek = string.Format("Přehled o pověřených úkolem {0} v domě {1}", ukol.Nazev, Databaze.VybranyDum.Nazev);
            // Here the name, which includes the task's name, goes through ReplaceInvalidChars
            // rather than the slash replacement used in the other export.
            string cesta = string.Format("{0}/{1}.xlsx", Adresy.SlozkaExport, ObecneStatickeMetody.ReplaceInvalidChars(popisek));

            ExcelPackage package = new ExcelPackage();
            DataTable tableUkol = VytvorTabulkuUkolu();
            PridejRadekUkolu(tableUkol, ukol);

            DataTable tablePovereni = new DataTable();
            tablePovereni.Columns.Add("Pověřená osoba");
            tablePovereni.Columns.Add("Pověřena dne");
            tablePovereni.Columns.Add("Poznámky k pověření");
            foreach (PovereniUkolem jednoPovereni in povereni)
            {
                // The charges have their own table here, so their columns start at index 0.
                PridejRadekPovereni(tablePovereni, jednoPovereni, 0);
            }

            ExcelWorksheet worksheet = package.Workbook.Worksheets.Add("Pověření");
            worksheet.Cells["A1"].LoadFromDataTable(tableUkol, true);
            // The task table fills header row 1 and its single data row 2, leaving row 3 empty.
            // The charge table's header therefore lands in row 4, which is why rows 1 and 4 are
            // bolded.
            worksheet.Cells["A4"].LoadFromDataTable(tablePovereni, true);
            worksheet.Cells.AutoFitColumns();
            worksheet.Row(1).Style.Font.Bold = true;
            worksheet.Row(4).Style.Font.Bold = true;

            UlozitAOtevritExcel(package, cesta);
        }

        private static DataTable VytvorTabulkuUkolu()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Úkol");
            table.Columns.Add("Typ");
            table.Columns.Add("Stav");
            table.Columns.Add("Priorita");
            table.Columns.Add("Nahlášeno");
            table.Columns.Add("Vyřešeno");
            table.Columns.Add("Poznámky");
            return table;
        }

        private static void PridejRadekUkolu(DataTable table, Ukol ukol)
        {
            DataRow row = table.NewRow();
            row[0] = ukol.Nazev;
            row[1] = ukol.TypUkolu?.Nazev;
            row[2] = ukol.StavUkolu.ToString();
            row[3] = ukol.PrioritaUkolu.ToString();
            row[4] = ukol.DatumNahlaseniString;
            row[5] = ukol.DatumVyreseniString;
            row[6] = ukol.PoznamkyBezNovychRadku;
            table.Rows.Add(row);
        }

        /// <summary>
        /// prvniSloupec is where the three charge columns start in table.
        /// </summary>
        private static void PridejRadekPovereni(DataTable table, PovereniUkolem povereni, int prvniSloupec)
        {
            DataRow row = table.NewRow();
            // The linked person's name and firm are preferred; a charge without a linked person
            // falls back to OsobaString.
            row[prvniSloupec] = povereni.Osoba?.PrijemniJmenoAFirma ?? povereni.OsobaString;
            // DateTime.MinValue marks a charge with no date and gives an empty cell instead of a
            // year-1 date.
            row[prvniSloupec + 1] = povereni.Datum != DateTime.MinValue ? povereni.Datum.ToShortDateString() : string.Empty;
            row[prvniSloupec + 2] = povereni.PoznamkyBezNovychRadku;
            table.Rows.Add(row);
        }
    }
}
