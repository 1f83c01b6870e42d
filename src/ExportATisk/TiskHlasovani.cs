/*
 * Builds files for an owners' assembly and hands each to the inherited save-and-open methods. It
 * makes an Excel summary of the selected vote, two Excel owner lists built by the shared
 * VytvorListVlastniku, and a Word power-of-attorney form. The owner lists run the house's links
 * through FiltryVazeb at the given date and group them per person. The attendance and vote sheets
 * therefore list the same people in the same order. File names come from a label with slashes
 * replaced by dashes.
 */
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SVJManazer.Data;
using SVJManazer.Data.Hlasovani;
using SVJManazer.Properties;
using Xceed.Document.NET;
using Xceed.Words.NET;

namespace SVJManazer.ExportATisk
{
    /// <summary>
    /// Exports for the owners' assembly: the result of a vote, the attendance sheet, the sheet for
    /// recording votes and the power-of-attorney form.
    /// </summary>
    public class TiskHlasovani : Tisk
    {
        /// <summary>
        /// The vote in Databaze.VybranaHlasovaciData: one row per voter, then the counts and the
        /// result. Without a chosen vote nothing is written.
        /// </summary>
        public void VytvorPrehledHlasovaniVExcelu()
        {
            HlasovaciData hlasovani = Databaze.VybranaHlasovaciData;
            if (hlasovani == null)
                return;

            // This call comes before any row or total is read from hlasovani.
            hlasovani.SpocitejGlobalneZastoupeneJednotky();

            string popisek = string.Format("Hlasování {0} ({1}) v domě {2}", hlasovani.Nazev, hlasovani.DatumACasHlasovani.ToShortDateString(), Databaze.VybranyDum.Nazev);
            // Slashes in the vote name, the printed date or the house name become dashes, so the
            // label works as one file name in the export folder.
            string cesta = string.Format("{0}/{1}.xlsx", Adresy.SlozkaExport, popisek.Replace("/", "-").Replace("\\", "-"));

            DataTable table = new DataTable();
            table.Columns.Add("Hlasující");
            table.Columns.Add("Přítomen");
            table.Columns.Add("Hlas");
            table.Columns.Add("Jednotky");
            table.Columns.Add("Podíl na domě");
            table.Columns.Add("Zastoupené osoby");

            foreach (HlasujiciOsoba osoba in hlasovani.HlasujiciOsoby)
            {
                DataRow row = table.NewRow();
                row[0] = osoba.Osoba.PrijemniJmenoAFirma;
                row[1] = osoba.Pritomen ? "ano" : "ne";
                // A vote is written for a present voter, or for everyone when
                // Hlasy.ZeVsechVlastniku is set. Otherwise the cell stays empty, so absent owners
                // show no vote.
                row[2] = osoba.Pritomen || hlasovani.Hlasy.ZeVsechVlastniku ? osoba.Hlas.ToString() : string.Empty;
                // Line breaks between units become spaces, so each voter stays on one spreadsheet
                // row.
                row[3] = osoba.VsechnyJednotkyString.Replace(Environment.NewLine, " ");
                row[4] = osoba.CelkovyPodilString;
                row[5] = osoba.ZastoupeneOsobyString;
                table.Rows.Add(row);
            }

            DataTable vysledek = new DataTable();
            vysledek.Columns.Add("Výsledek");
            vysledek.Columns.Add("Podíl");
            // Eight rows in a fixed order: participation, the four options named by EnumHlas, both
            // quorums, and last the verdict row, named by VysledekHlasovaniSlovne.
            PridejRadek(vysledek, "Účast", hlasovani.Hlasy.ProcentaUcast);
            PridejRadek(vysledek, EnumHlas.Pro.ToString(), hlasovani.Hlasy.ProcentaAno);
            PridejRadek(vysledek, EnumHlas.Proti.ToString(), hlasovani.Hlasy.ProcentaNe);
            PridejRadek(vysledek, EnumHlas.Zdržel.ToString(), hlasovani.Hlasy.ProcentaZdrzel);
            PridejRadek(vysledek, EnumHlas.Neplatný.ToString(), hlasovani.Hlasy.ProcentaNeplatny);
            // The quorum is cast to Fraction and printed by ToPercent with two decimals in the
            // current culture.
            PridejRadek(vysledek, "Kvórum účasti", ((Fraction)hlasovani.KvorumUcasti).ToPercent(2));
            PridejRadek(vysledek, "Kvórum přijetí", ((Fraction)hlasovani.KvorumPrijeti).ToPercent(2));
            PridejRadek(vysledek, hlasovani.VysledekHlasovaniSlovne, hlasovani.VysledekHlasovaniCelouVetou);

            ExcelPackage package = new ExcelPackage();
            ExcelWorksheet worksheet = package.Workbook.Worksheets.Add("Hlasování");
            worksheet.Cells["A1"].LoadFromDataTable(table, true);
            // Voters fill rows 2 to n+1 under the header and one row stays blank, so the result
            // header lands in row n+3; with 10 voters that is row 13.
            int radekVysledku = table.Rows.Count + 3;
            worksheet.Cells["A" + radekVysledku].LoadFromDataTable(vysledek, true);
            worksheet.Cells.AutoFitColumns();
            worksheet.Row(1).Style.Font.Bold = true;
            worksheet.Row(radekVysledku).Style.Font.Bold = true;
            // The header row plus eight result rows points at the last one. With the header in row
            // 13, this is row 21, so the verdict row is bold.
            worksheet.Row(radekVysledku + vysledek.Rows.Count).Style.Font.Bold = true;

            UlozitAOtevritExcel(package, cesta);
        }

        /// <summary>
        /// The house's owners at the date, with their units and shares and room for a signature.
        /// </summary>
        public void VytvorPrezencniListinu(Dum dum, DateTime datum)
        {
            // A single empty column named Podpis, which VytvorListVlastniku gives width 30 and
            // portrait paper.
            string popisek = string.Format("Prezenční listina {0} - {1}", datum.ToShortDateString(), dum.Nazev);
            ExcelPackage package = VytvorListVlastniku(dum, datum, popisek, new[] { "Podpis" });
            UlozitAOtevritExcel(package, string.Format("{0}/{1}.xlsx", Adresy.SlozkaExport, popisek.Replace("/", "-").Replace("\\", "-")));
        }

        /// <summary>
        /// The same list of owners with one column per vote, for writing down how each voted.
        /// </summary>
        public void VytvorZaznamHlasovani(Dum dum, int pocetHlasovani, DateTime datum)
        {
            string popisek = string.Format("Záznam hlasování {0} - {1}", datum.ToShortDateString(), dum.Nazev);
            // Columns are named Hlasování 1 to n. Zero votes give none, and one vote is laid out
            // like the attendance list. Two or more make narrow columns on landscape paper.
            string[] sloupce = Enumerable.Range(1, pocetHlasovani).Select(i => "Hlasování " + i).ToArray();
            ExcelPackage package = VytvorListVlastniku(dum, datum, popisek, sloupce);
            UlozitAOtevritExcel(package, string.Format("{0}/{1}.xlsx", Adresy.SlozkaExport, popisek.Replace("/", "-").Replace("\\", "-")));
        }

        /// <summary>
        /// A Word form by which an owner authorises someone to represent them at the assembly on
        /// that date.
        /// </summary>
        public void VytvorPlnouMoc(Dum dum, DateTime datum)
        {
            string popisek = string.Format("Plná moc {0} - {1}", datum.ToShortDateString(), dum.Nazev);
            string cesta = string.Format("{0}/{1}.docx", Adresy.SlozkaExport, popisek.Replace("/", "-").Replace("\\", "-"));
            // A dotted blank to fill in by hand; shorter pieces are cut from its start for the
            // place and date.
            string teckovane = "..............................................................";

            // The document is disposed when the using block ends, after UlozitAOtevrit has
            // received it.
            using (var dokument = DocX.Create(cesta, DocumentTypes.Document))
            {
                dokument.InsertParagraph("Plná moc").FontSize(20).SpacingAfter(10);

                dokument.InsertParagraph("Zmocnitel").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                VytvorTabulkuOsoby(dokument, teckovane, true);

                dokument.InsertParagraph("Zmocněnec").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                VytvorTabulkuOsoby(dokument, teckovane, false);

                // Uses the association's name, IČO and seat from the house record, and the date in
                // the current culture's short format.
                dokument.InsertParagraph(string.Format(
                    "Zmocnitel tímto zmocňuje zmocněnce, aby jej zastupoval na shromáždění vlastníků jednotek společenství {0}, IČO {1}, se sídlem {2}, konaném dne {3}, a hlasoval za něj ve všech bodech jeho programu.",
                    dum.NazevSVJ, dum.IcoSVJ, dum.SidloSJV, datum.ToShortDateString())).SpacingBefore(10).SpacingAfter(20);

                // A 2×2 grid: place, date and the principal's signature in the first row;
                // acceptance and the agent's signature in the second.
                Table podpisy = dokument.InsertTable(2, 2);
                podpisy.Design = TableDesign.TableGrid;
                podpisy.AutoFit = AutoFit.ColumnWidth;
                podpisy.Rows[0].Cells[0].Paragraphs[0].Append("V " + teckovane.Substring(0, 20) + " dne " + teckovane.Substring(0, 15));
                podpisy.Rows[0].Cells[1].Paragraphs[0].Append("Podpis zmocnitele:").Bold(true);
                podpisy.Rows[1].Cells[0].Paragraphs[0].Append("Plnou moc přijímám.");
                podpisy.Rows[1].Cells[1].Paragraphs[0].Append("Podpis zmocněnce:").Bold(true);

                UlozitAOtevrit(dokument, cesta);
            }
        }

        /// <summary>
        /// Labels go on the left and dotted blanks on the right. The principal's table has a fourth
        /// row for the unit owned; the agent's has three.
        /// </summary>
        private static void VytvorTabulkuOsoby(DocX dokument, string teckovane, bool sJednotkou)
        {
            Table tabulka = dokument.InsertTable(sJednotkou ? 4 : 3, 2);
            tabulka.Design = TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.ColumnWidth;
            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Jméno a příjmení / firma").Bold(true);
            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("Datum narození / IČO").Bold(true);
            tabulka.Rows[2].Cells[0].Paragraphs[0].Append("Bydliště / sídlo").Bold(true);
            if (sJednotkou)
                tabulka.Rows[3].Cells[0].Paragraphs[0].Append("Vlastník jednotky").Bold(true);
            foreach (Row radek in tabulka.Rows)
                radek.Cells[1].Paragraphs[0].Append(teckovane);
        }

        /// <summary>
        /// Owners are the current owner links in the land registry at the date, one row per
        /// person, with the given empty columns after the share.
        /// </summary>
        private static ExcelPackage VytvorListVlastniku(Dum dum, DateTime datum, string popisek, string[] prazdneSloupce)
        {
            // Keeps the house's links, then those current at the date, then the owner kinds passed
            // by the last filter. Links without a person or unit are dropped, and the rest are
            // grouped per person and ordered by display name.
            var vlastnici = FiltryVazeb.VyfiltrujPodleVlastnikNeboVlastnikNezapsanyVKN(
                    FiltryVazeb.VyfiltrujPodleAktualnichVKNKDatu(FiltryVazeb.VyfiltrujPodleDomu(Databaze.VratVazby(), dum.Id), datum))
                .Where(v => v.Osoba != null && v.Jednotka != null)
                .GroupBy(v => v.IdOsoby)
                .OrderBy(g => g.First().Osoba.PrijemniJmenoAFirma);

            DataTable table = new DataTable();
            table.Columns.Add("Vlastník");
            table.Columns.Add("Jednotky");
            table.Columns.Add("Podíl na domě");
            foreach (string sloupec in prazdneSloupce)
                table.Columns.Add(sloupec);

            foreach (var vazbyOsoby in vlastnici)
            {
                DataRow row = table.NewRow();
                row[0] = vazbyOsoby.First().Osoba.PrijemniJmenoAFirma;
                // One cell lists every unit of the person, with the person's share of that unit in
                // brackets.
                row[1] = string.Join(", ", vazbyOsoby.Select(v => $"{v.Jednotka.Nazev} ({v.PodilNaJednotce})"));
                // The house share is the sum over the person's units of unit share times the
                // unit's house share. Half of a unit holding 50/1000 gives 1/2 × 50/1000 = 1/40,
                // shown as 2.50 percent by P2 in the current culture.
                row[2] = vazbyOsoby.Sum(v => (v.PodilNaJednotceFrac * v.Jednotka.PodilNaDomeFrac).ToDouble()).ToString("P2");
                table.Rows.Add(row);
            }

            ExcelPackage package = new ExcelPackage();
            // Excel sheet names allow at most 31 characters, so longer labels are cut.
            ExcelWorksheet worksheet = package.Workbook.Worksheets.Add(popisek.Length > 31 ? popisek.Substring(0, 31) : popisek);
            worksheet.Cells["A1"].Value = popisek;
            worksheet.Cells["A1"].Style.Font.Bold = true;
            worksheet.Cells["A1"].Style.Font.Size = 14;
            // The label is the title in A1; the table header goes to row 3, and owners fill rows 4
            // to n+3.
            worksheet.Cells["A3"].LoadFromDataTable(table, true);
            worksheet.Cells.AutoFitColumns();
            worksheet.Row(3).Style.Font.Bold = true;

            // Each owner gets a row high enough to sign or write in, with a grid to print.
            int posledniRadek = table.Rows.Count + 3;
            for (int radek = 4; radek <= posledniRadek; radek++)
                worksheet.Row(radek).Height = 30;
            // Only the empty columns from column 4 on get a set width: 14 when there are several,
            // 30 for a single signature column.
            for (int sloupec = 4; sloupec <= table.Columns.Count; sloupec++)
                worksheet.Column(sloupec).Width = prazdneSloupce.Length > 1 ? 14 : 30;
            // Thin borders on every cell from the header row to the last owner, across all
            // columns.
            using (ExcelRange mrizka = worksheet.Cells[3, 1, posledniRadek, table.Columns.Count])
            {
                mrizka.Style.Border.Top.Style = mrizka.Style.Border.Bottom.Style = mrizka.Style.Border.Left.Style = mrizka.Style.Border.Right.Style = ExcelBorderStyle.Thin;
                mrizka.Style.VerticalAlignment = ExcelVerticalAlignment.Center;
            }
            worksheet.PrinterSettings.PaperSize = ePaperSize.A4;
            worksheet.PrinterSettings.Orientation = prazdneSloupce.Length > 1 ? eOrientation.Landscape : eOrientation.Portrait;
            // Printing fits one page across, and FitToHeight 0 leaves the number of pages down
            // free.
            worksheet.PrinterSettings.FitToPage = true;
            worksheet.PrinterSettings.FitToWidth = 1;
            worksheet.PrinterSettings.FitToHeight = 0;
            return package;
        }

        /// <summary>
        /// Appends one name and value row to the two-column result table.
        /// </summary>
        private static void PridejRadek(DataTable table, string nazev, string hodnota)
        {
            DataRow row = table.NewRow();
            row[0] = nazev;
            row[1] = hodnota;
            table.Rows.Add(row);
        }
    }
}
