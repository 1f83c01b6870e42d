/*
 * Exports units of the selected house as two kinds of Word report, built with Xceed DocX, and as
 * one Excel sheet, built with EPPlus. VytvorPrehledOJednotkach and VytvorPrehledOJednotce write
 * the same six headed sections per unit through shared private helpers. The first handles a list
 * of units separated by page breaks, and the second handles a single unit. Several helpers read
 * Databaze for people, links and the selected house's proceedings, so the units should belong to
 * Databaze.VybranyDum. VytvorPrehledOJendotkachVExcelu flattens each unit into one row of a
 * DataTable and loads it onto a single worksheet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using SVJManazer.Data;
using SVJManazer.Properties;
using Xceed.Document.NET;
using Xceed.Words.NET;

namespace SVJManazer.ExportATisk
{
    public class TiskJednotka : Tisk
    {
        
        /// <summary>
        /// Returns without creating a file when the list is null or empty. Otherwise every unit
        /// goes into one document named after the selected house.
        /// </summary>
        public void VytvorPrehledOJednotkach(List<Jednotka> jednotky)
        {
            if (jednotky == null || jednotky.Count == 0) return;
            
            string predpisKNazvuSouboru = "Přehled o jednotkách v domě " + Databaze.VybranyDum.Nazev;
            // Slashes in the house name become dashes so the name cannot reach into subfolders,
            // while the title paragraph keeps the original name.
            string jmenoSouboru = Adresy.SlozkaExport + "/" + predpisKNazvuSouboru.Replace("/", "-").Replace("\\", "-") + ".docx";
            // The document is disposed when this block ends, which is why UlozitAOtevrit is called
            // inside it.
            using (var dokument = DocX.Create(jmenoSouboru, DocumentTypes.Document))
            {
                //nadpis
                dokument.InsertParagraph(predpisKNazvuSouboru).FontSize(20).SpacingAfter(10);
                // index only ever goes from 0 to 1, on the first unit, so every later unit gets a
                // page break before its heading. Three units give two breaks, and the first unit
                // follows the main title on the first page.
                int index = 0;
                foreach (var jednotka in jednotky)
                {
                    if (index > 0)
                    {
                        // An empty paragraph carries the break, so the next unit's heading starts
                        // on a fresh page.
                        dokument.InsertParagraph().InsertPageBreakAfterSelf();
                    }
                    else
                    {
                        index++;
                    }
                    
                    
                    //nadpis
                    dokument.InsertParagraph(string.Format("Přehled o jednotce - {0}", jednotka.Nazev)).FontSize(20).SpacingAfter(10);
                    
                    //nadpis
                    dokument.InsertParagraph("Jednotka").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    //vytvoreni tabulky
                    VytvorTabulkuJednotka(dokument, jednotka);
                    
                    //nadpis
                    dokument.InsertParagraph("Podíl a plocha").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    //vytvoreni tabulky
                    VytvorTabulkuPodilAPlocha(dokument, jednotka);
                    
                    //nadpis
                    dokument.InsertParagraph("Poznámky").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    //vytvoreni tabulky
                    VytvorTabulkuPoznamky(dokument, jednotka);
                    
                    //nadpis
                    dokument.InsertParagraph("Zastupování a obývání").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    //vytvoreni tabulky
                    VytvorTabulkuZastupovanoAObyvani(dokument, jednotka);
                    
                    //nadpis
                    dokument.InsertParagraph("Katastr nemovitostí").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    //vytvoreni tabulky
                    VytvorTabulkuKatastrNemovitosti(dokument, jednotka);
                    
                    //nadpis
                    dokument.InsertParagraph("Osoby spojené s jednotkou").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                    //vytvoreni tabulky
                    VytvorTabulkuOsobySpojeneSJednotkou(dokument, jednotka);
                }
                
                
                UlozitAOtevrit(dokument, jmenoSouboru);
            }
        }
        
        /// <summary>
        /// Writes the same sections as one pass of the loop in VytvorPrehledOJednotkach, using the
        /// unit's own heading as the title, so any section change must be made in both places.
        /// jednotka is dereferenced at once and must not be null.
        /// </summary>
        public void VytvorPrehledOJednotce(Jednotka jednotka)
        {
            string predpisKNazvuSouboru = "Přehled o jednotce - " + jednotka.Nazev;
            string jmenoSouboru = Adresy.SlozkaExport + "/" + predpisKNazvuSouboru.Replace("/", "-").Replace("\\", "-") + ".docx";
            using (var dokument = DocX.Create(jmenoSouboru, DocumentTypes.Document))
            {
                //nadpis
                dokument.InsertParagraph(predpisKNazvuSouboru).FontSize(20).SpacingAfter(10);
                
                //nadpis
                dokument.InsertParagraph("Jednotka").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                //vytvoreni tabulky
                VytvorTabulkuJednotka(dokument, jednotka);
                
                //nadpis
                dokument.InsertParagraph("Podíl a plocha").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                //vytvoreni tabulky
                VytvorTabulkuPodilAPlocha(dokument, jednotka);
                
                //nadpis
                dokument.InsertParagraph("Poznámky").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                //vytvoreni tabulky
                VytvorTabulkuPoznamky(dokument, jednotka);
                
                
                //nadpis
                dokument.InsertParagraph("Zastupování a obývání").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                //vytvoreni tabulky
                VytvorTabulkuZastupovanoAObyvani(dokument, jednotka);
                
                
                //nadpis
                dokument.InsertParagraph("Katastr nemovitostí").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                //vytvoreni tabulky
                VytvorTabulkuKatastrNemovitosti(dokument, jednotka);
                
                //nadpis
                dokument.InsertParagraph("Osoby spojené s jednotkou").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                //vytvoreni tabulky
                VytvorTabulkuOsobySpojeneSJednotkou(dokument, jednotka);
                
                UlozitAOtevrit(dokument, jmenoSouboru);
            }


        }
        
        
        /// <summary>
        /// Writes five label and value rows, and the 5 passed to InsertTable must rise with any new
        /// row.
        /// </summary>
        private void VytvorTabulkuJednotka(DocX document, Jednotka jednotkaData)
        {
            //radky a sloupce
            Table tabulka = document.InsertTable(5, 2);
            tabulka.Design = TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.ColumnWidth;
            //radek 0
            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Číslo").Bold(true);
            tabulka.Rows[0].Cells[1].Paragraphs[0].Append(jednotkaData.Nazev);
            //radek 1
            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("Typ").Bold(true);
            // Interpolation calls TypJednotky's ToString and prints an empty string when it is
            // null, while the Excel export reads TypJednotky?.Nazev instead.
            tabulka.Rows[1].Cells[1].Paragraphs[0].Append($"{jednotkaData.TypJednotky}");
            //radek 2
            tabulka.Rows[2].Cells[0].Paragraphs[0].Append("Vchod").Bold(true);
            tabulka.Rows[2].Cells[1].Paragraphs[0].Append(jednotkaData.VchodyString);
            //radek 3
            tabulka.Rows[3].Cells[0].Paragraphs[0].Append("Patro").Bold(true);
            tabulka.Rows[3].Cells[1].Paragraphs[0].Append(jednotkaData.PatraString);
            //radek 4
            tabulka.Rows[4].Cells[0].Paragraphs[0].Append("LV").Bold(true);
            tabulka.Rows[4].Cells[1].Paragraphs[0].Append(jednotkaData.ListVlastnictvi);

        }
        
        private void VytvorTabulkuPodilAPlocha(DocX document, Jednotka jednotkaData)
        {
            //radky a sloupce
            Table tabulka = document.InsertTable(5, 2);
            tabulka.Design = TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.ColumnWidth;
            //radek 0
            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Podíl").Bold(true);
            tabulka.Rows[0].Cells[1].Paragraphs[0].Append(jednotkaData.PodilNaDome);
            //radek 1
            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("Procento").Bold(true);
            tabulka.Rows[1].Cells[1].Paragraphs[0].Append(jednotkaData.ProcentoNaDome);
            //radek 2
            tabulka.Rows[2].Cells[0].Paragraphs[0].Append("Podlahová plocha").Bold(true);
            // All three areas go through the same ObecneStatickeMetody helper, so they are
            // formatted alike.
            tabulka.Rows[2].Cells[1].Paragraphs[0].Append(ObecneStatickeMetody.ParsujDoubleNaStringSMetryCtverecnymi(jednotkaData.PodlahovaPlocha));
            //radek 3
            tabulka.Rows[3].Cells[0].Paragraphs[0].Append("Vytápěná plocha").Bold(true);
            tabulka.Rows[3].Cells[1].Paragraphs[0].Append(ObecneStatickeMetody.ParsujDoubleNaStringSMetryCtverecnymi(jednotkaData.VytapenaPlocha));
            //radek 4
            tabulka.Rows[4].Cells[0].Paragraphs[0].Append("Započtená plocha").Bold(true);
            tabulka.Rows[4].Cells[1].Paragraphs[0].Append(ObecneStatickeMetody.ParsujDoubleNaStringSMetryCtverecnymi(jednotkaData.ZapoctenaPlocha));
        }
        
        private void VytvorTabulkuPoznamky(DocX document, Jednotka jednotkaData)
        {
            document.InsertParagraph(jednotkaData.Poznamky);
        }
        
        private void VytvorTabulkuZastupovanoAObyvani(DocX document, Jednotka jednotkaData)
        {
            //radky a sloupce
            Table tabulka = document.InsertTable(4, 2);
            tabulka.Design = TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.ColumnWidth;
            //radek 0
            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Pověřený zástupce").Bold(true);
            // The representative is looked up by IdPoverenyZastupce among all people in the
            // database. When the lookup returns null, the value cell stays empty instead of
            // throwing.
            Osoba pZastupce = FiltryOsob.VyfiltrujPodleId(Databaze.VratOsoby(), jednotkaData.IdPoverenyZastupce);
            if (pZastupce != null) tabulka.Rows[0].Cells[1].Paragraphs[0].Append(pZastupce.PrijemniJmenoAFirma);
            //radek 1
            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("Pronájem").Bold(true);
            // The boolean is printed as the Czech word for yes or no.
            tabulka.Rows[1].Cells[1].Paragraphs[0].Append(jednotkaData.JePronajata ? "ano" : "ne");
            //radek 2
            tabulka.Rows[2].Cells[0].Paragraphs[0].Append("Počet osob").Bold(true);
            tabulka.Rows[2].Cells[1].Paragraphs[0].Append(jednotkaData.PocetOsob.ToString());
            //radek 3
            tabulka.Rows[3].Cells[0].Paragraphs[0].Append("Počet osob od").Bold(true);
            tabulka.Rows[3].Cells[1].Paragraphs[0].Append(jednotkaData.PocetOsobOd.ToShortDateString());
        }

        private void VytvorTabulkuKatastrNemovitosti(DocX document, Jednotka jednotkaData)
        {
            //radky a sloupce
            Table tabulka = document.InsertTable(3, 2);
            tabulka.Design = TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.ColumnWidth;
            //radek 0
            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Zápisy a omezení").Bold(true);
            tabulka.Rows[0].Cells[1].Paragraphs[0].Append(jednotkaData.OmezeniVlastPravaAJineZapisyVKN);
            //radek 1
            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("Řízení").Bold(true);
            // Proceedings come from the selected house, not from the unit. The unacknowledged ones
            // are kept, narrowed by this unit's Nazev and then sorted.
            IEnumerable<Rizeni> nevzataRizeni =
                FiltryRizeni.SetridDefaultne(
                    FiltryRizeni.VyfiltrujPodleNazvuJednotky(
                        FiltryRizeni.VyfiltrujPodleNevzatychNaVedomi(Databaze.VybranyDum.Rizeni), jednotkaData.Nazev));
            // string.Join uses each proceeding's ToString, so two matches give "A, B" and no match
            // leaves the cell empty.
            tabulka.Rows[1].Cells[1].Paragraphs[0].Append(string.Join(", ", nevzataRizeni));
            //radek 2
            tabulka.Rows[2].Cells[0].Paragraphs[0].Append("Exekuce").Bold(true);
            tabulka.Rows[2].Cells[1].Paragraphs[0].Append(jednotkaData.ExekuceVKN ? "ano" : "ne");
            
        }
        
        private void VytvorTabulkuOsobySpojeneSJednotkou(DocX document, Jednotka jednotkaData)
        {
            //data
            List<Vazba> vazby = FiltryVazeb.VyfiltrujPodleIdJednotky(Databaze.VratVazby(), jednotkaData.Id).Where(v => v.Osoba != null).ToList();
            
            //radky a sloupce
            Table tabulka = document.InsertTable(vazby.Count()+1, 6);
            tabulka.Design = TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.Contents;
            //radek 0
            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Osoba").Bold(true);
            tabulka.Rows[0].Cells[1].Paragraphs[0].Append("Vztah k prostoru").Bold(true);
            tabulka.Rows[0].Cells[2].Paragraphs[0].Append("Podíl na jednotce").Bold(true);
            tabulka.Rows[0].Cells[3].Paragraphs[0].Append("Vlastněná část").Bold(true);
            tabulka.Rows[0].Cells[4].Paragraphs[0].Append("Užívání").Bold(true);
            tabulka.Rows[0].Cells[5].Paragraphs[0].Append("V KN").Bold(true);

            //obsah
            for(int i = 0; i < vazby.Count(); i++)
            {
                var radek = vazby[i];
                // Data rows start at i+1 because row 0 holds the headings.
                tabulka.Rows[i+1].Cells[0].Paragraphs[0].Append( radek.Osoba.PrijemniJmenoAFirma);
                tabulka.Rows[i+1].Cells[1].Paragraphs[0].Append(radek.TypVazby.ToString());
                tabulka.Rows[i+1].Cells[2].Paragraphs[0].Append(radek.PodilAProcentoNaJednotce);
                tabulka.Rows[i+1].Cells[3].Paragraphs[0].Append(radek.VlastnenaCast);
                tabulka.Rows[i+1].Cells[4].Paragraphs[0].Append(radek.Platnost);
                tabulka.Rows[i+1].Cells[5].Paragraphs[0].Append(radek.VKN);
            }
        }
        
        /// <summary>
        /// Uses the same guard and file name as the multi-unit Word report, but writes an .xlsx
        /// with one row per unit.
        /// </summary>
        public void VytvorPrehledOJendotkachVExcelu(List<Jednotka> jednotky)
        {
            if (jednotky == null || jednotky.Count == 0) return;
            
            string predpisKNazvuSouboru = "Přehled o jednotkách v domě " + Databaze.VybranyDum.Nazev;
            string jmenoSouboru = Adresy.SlozkaExport + "/" + predpisKNazvuSouboru.Replace("/", "-").Replace("\\", "-") + ".xlsx";
            
            // The package is created without a file, and the path is only passed alongside it at
            // the end.
            OfficeOpenXml.ExcelPackage excel = new OfficeOpenXml.ExcelPackage();
            OfficeOpenXml.ExcelWorkbook wb = excel.Workbook;
            
            // Columns are added by name only, so each one holds strings. Their order defines the
            // indexes 0 to 9 used below, so a new column must be added here and also filled at the
            // matching index.
            DataTable dt = new DataTable();
            dt.Columns.Add("Číslo");
            dt.Columns.Add("Typ jednotky");
            dt.Columns.Add("Patro");
            dt.Columns.Add("Vchod");
            dt.Columns.Add("Podíl");
            dt.Columns.Add("Podíl v %");
            dt.Columns.Add("Podl. plocha");
            dt.Columns.Add("Započt. plocha");
            dt.Columns.Add("Osoby");
            dt.Columns.Add("Řízeni v KN a exekuce");
            DataRow rowNew;
            int index = 0;
            foreach (var jednotka in jednotky)
            {
                rowNew = dt.NewRow();
                // The flat's own text is passed as the format argument, so braces in it are
                // written as they are and a flat without a type gets an empty cell.
                rowNew[0] = string.Format("{0}", jednotka.Nazev);
                rowNew[1] = string.Format("{0}", jednotka.TypJednotky?.Nazev);
                rowNew[2] = string.Format("{0}", jednotka.PatraString);
                rowNew[3] = string.Format("{0}", jednotka.VchodyString);
                rowNew[4] = string.Format("{0}", jednotka.PodilNaDome);
                rowNew[5] = string.Format("{0}", jednotka.ProcentoNaDome);
                rowNew[6] = string.Format(jednotka.PodlahovaPlocha.ToString() + " m²", index);
                rowNew[7] = string.Format(jednotka.ZapoctenaPlocha.ToString() + " m²", index);
                rowNew[8] = string.Format("{0}", jednotka.OsobyString);
                // Unacknowledged proceedings win over a seizure: a unit with both shows only the
                // proceedings label, and a unit with neither gets an empty cell.
                rowNew[9] = string.Format(jednotka.RizeniNevzataNaVedomiVKN ? "Řízení v KN" : (jednotka.ExekuceVKN? "Exekuce" : ""), index);
                dt.Rows.Add(rowNew);
                index++;
            }
            OfficeOpenXml.ExcelWorksheet ws = wb.Worksheets.Add("Jednotky");
            // Passing true makes the column names the header in row 1, so the unit rows start at
            // row 2.
            ws.Cells["A1"].LoadFromDataTable(dt, true);
            // Runs after loading so the column widths fit the text already written.
            ws.Cells.AutoFitColumns();
            // A1:XFD1 spans the whole first row, since XFD is the last sheet column, so every
            // header is bold whatever the column count.
            using(var rng = ws.Cells["A1:XFD1"]){
                rng.Style.Font.Bold = true;
            }
            
                
            
            // Called only after the sheet is complete, handing over the package together with the
            // .xlsx path.
            UlozitAOtevritExcel(excel, jmenoSouboru);
        }
    }
}
