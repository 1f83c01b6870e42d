/*
 * Builds one Word document about the currently selected house with the Xceed DocX library.
 * VytvorPrehledODome reads Databaze.VybranyDum once, creates the file in the export folder, and
 * writes a heading followed by a section for each of five topics in a fixed order. Each private
 * helper appends its content at the end of the document, so the order of calls is the order in the
 * output, and each heading must come right before its helper. The debtors section draws its people
 * from Databaze.VratOsoby, while the other sections use the house object. The finished document
 * goes to UlozitAOtevrit before the using block disposes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SVJManazer.Data;
using Xceed.Document.NET;
using Xceed.Words.NET;

namespace SVJManazer.ExportATisk
{
    public class TiskDomu : Tisk
    {
        public void VytvorPrehledODome()
        {
            // A house must be selected before this is called, because domData is dereferenced
            // right away for its name.
            Dum domData = Databaze.VybranyDum;
            
            string nazevSouboru = string.Format("Přehled o domě - {0}", domData.Nazev);
            // Slashes and backslashes in the house name become dashes so the name cannot reach
            // into subfolders: "Dům 12/3" gives "Přehled o domě - Dům 12-3.docx", while the title
            // paragraph below keeps the original slash.
            string jmenoSouboru = string.Format("{0}/{1}.docx", Properties.Adresy.SlozkaExport, nazevSouboru.Replace("/", "-").Replace("\\", "-"));
            
            // DocumentTypes.Document creates a .docx at jmenoSouboru, and the instance is disposed
            // when this block ends, so every use of it, saving included, must happen inside the
            // block.
            using (var dokument = DocX.Create(jmenoSouboru, DocumentTypes.Document))
            {
                //nadpis
                dokument.InsertParagraph(nazevSouboru).FontSize(20).SpacingAfter(10);
                
                //nadpis
                dokument.InsertParagraph("Dům").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                //vytvoreni tabulky
                VytvorTabulkuDum(dokument, domData);
                
                //nadpis
                dokument.InsertParagraph("Společenství vlastníků jednotek").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                //vytvoreni tabulky
                VytvorTabulkuSVJ(dokument, domData);
                
                //nadpis
                dokument.InsertParagraph("Poznámky").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                //vytvoreni tabulky
                VytvorTabulkuPoznamky(dokument, domData);
                
              
                //nadpis
                dokument.InsertParagraph("Dlužníci a insolvence").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                //vytvoreni tabulky
                VytvorTabulkuDluzniciAInsolvence(dokument, domData);
                
                //nadpis
                dokument.InsertParagraph("Řízení a exekuce").FontSize(15).SpacingBefore(10).SpacingAfter(5);
                //vytvoreni tabulky
                VytvorTabulkuRizeniAExekuce(dokument, domData);
                
                // Called last, after every section has been appended, and still inside the using
                // block so the document is not yet disposed.
                UlozitAOtevrit(dokument, jmenoSouboru);
            }
        }

        /// <summary>
        /// Writes seven fixed label and value rows. The row count passed to InsertTable must equal
        /// the highest row index used plus one, so adding a field means raising the 7 as well.
        /// </summary>
        private void VytvorTabulkuDum(DocX document, Dum domData)
        {
            //radky a sloupce
            Table tabulka = document.InsertTable(7, 2);
            tabulka.Design = TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.ColumnWidth;
            //nazev
            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Název").Bold(true);
            tabulka.Rows[0].Cells[1].Paragraphs[0].Append(domData.Nazev);
            
            //adresa
            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("Adresa").Bold(true);
            tabulka.Rows[1].Cells[1].Paragraphs[0].Append(domData.Adresa);
            
            //st. parcela
            tabulka.Rows[2].Cells[0].Paragraphs[0].Append("Parcela").Bold(true);
            tabulka.Rows[2].Cells[1].Paragraphs[0].Append(domData.Parcela);
            
            //lv
            tabulka.Rows[3].Cells[0].Paragraphs[0].Append("LV").Bold(true);
            tabulka.Rows[3].Cells[1].Paragraphs[0].Append(domData.ListVlastnictvi);
            //datum dokonceni
            tabulka.Rows[4].Cells[0].Paragraphs[0].Append("Kolaudace").Bold(true);
            // ToShortDateString formats with the current culture, so the date layout follows the
            // machine's settings.
            tabulka.Rows[4].Cells[1].Paragraphs[0].Append(domData.DatumDokonceni.ToShortDateString());
            //vchody
            tabulka.Rows[5].Cells[0].Paragraphs[0].Append("Vchody").Bold(true);
            tabulka.Rows[5].Cells[1].Paragraphs[0].Append(domData.VchodyString);
            //patra
            tabulka.Rows[6].Cells[0].Paragraphs[0].Append("Patra").Bold(true);
            tabulka.Rows[6].Cells[1].Paragraphs[0].Append(domData.PatraString);
        }
        
        /// <summary>
        /// Uses the same two-column layout as the house table, with six rows for the association
        /// fields, and the 6 must grow with any new row.
        /// </summary>
        private void VytvorTabulkuSVJ(DocX document, Dum domData)
        {
            //radky a sloupce
            Table tabulka = document.InsertTable(6, 2);
            tabulka.Design = TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.ColumnWidth;
            //nazev
            tabulka.Rows[0].Cells[0].Paragraphs[0].Append("Název").Bold(true);
            tabulka.Rows[0].Cells[1].Paragraphs[0].Append(domData.NazevSVJ);
            
            //sidlo
            tabulka.Rows[1].Cells[0].Paragraphs[0].Append("Sídlo").Bold(true);
            tabulka.Rows[1].Cells[1].Paragraphs[0].Append(domData.SidloSJV);
            
            //ico
            tabulka.Rows[2].Cells[0].Paragraphs[0].Append("IČO").Bold(true);
            tabulka.Rows[2].Cells[1].Paragraphs[0].Append(domData.IcoSVJ);
            
            //cu
            tabulka.Rows[3].Cells[0].Paragraphs[0].Append("Číslo účtu").Bold(true);
            tabulka.Rows[3].Cells[1].Paragraphs[0].Append(domData.CUSVJ);
            //predseda
            tabulka.Rows[4].Cells[0].Paragraphs[0].Append("Předseda").Bold(true);
            tabulka.Rows[4].Cells[1].Paragraphs[0].Append(domData.PredsedaSVJ);
            //vybor
            tabulka.Rows[5].Cells[0].Paragraphs[0].Append("Výbor").Bold(true);
            tabulka.Rows[5].Cells[1].Paragraphs[0].Append(domData.VyborSVJ);
        }
        
        /// <summary>
        /// Writes the notes as a plain paragraph directly under its heading rather than as a table.
        /// </summary>
        private void VytvorTabulkuPoznamky(DocX document, Dum domData)
        {
            document.InsertParagraph(domData.Poznamky);
        }
        
        private void VytvorTabulkuDluzniciAInsolvence(DocX document, Dum domData)
        {
            //data
            List<Osoba> dluzniciIInsolvence = FiltryOsob.SetridPodleInsolvenci(FiltryOsob.VyfiltrujPodleDluznikuAInsolvenci(FiltryOsob.VyfiltrujPodleVybranehoDomu(Databaze.VratOsoby()))).ToList();
            
            // With nobody left, no table is inserted, so the heading stands alone in the output.
            if (dluzniciIInsolvence.Count() == 0) return;
            
            //radky a sloupce
            Table tabulka = document.InsertTable(dluzniciIInsolvence.Count() * 2, 3);
            tabulka.Design = TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.Contents;

            //obsah
            for(int i = 0; i < dluzniciIInsolvence.Count(); i++)
            {
                var dluznik = dluzniciIInsolvence[i];
                // Insolvency takes precedence: a person flagged for it is labelled in red, and
                // everyone else in this list is labelled as a debtor in orange.
                if (dluznik.Insolvence) tabulka.Rows[i *2].Cells[0].Paragraphs[0].Append("INSOLVENCE").Color(Color.Red).Bold(true);
                else tabulka.Rows[i * 2].Cells[0].Paragraphs[0].Append("DLUŽNÍK").Color(Color.Orange).Bold(true);
                tabulka.Rows[i * 2].Cells[1].Paragraphs[0].Append(dluznik.PrijemniJmenoAFirma);
                tabulka.Rows[i * 2].Cells[2].Paragraphs[0].Append(dluznik.DluznaCastka);
                tabulka.Rows[i * 2 +1].Cells[0].Paragraphs[0].Append(dluznik.PoznamkyKDluhuAInsolvenci);
                // Merging columns 0 to 2 lets the notes span the full table width under the
                // person's row.
                tabulka.Rows[i * 2 +1].MergeCells(0, 2);
            }
        }
        
        private void VytvorTabulkuRizeniAExekuce(DocX document, Dum domData)
        {
            //data
            IEnumerable<Jednotka> jednotkyExekuci = FiltryJednotek.SetridPodleExekuci(FiltryJednotek.VyfiltrujPodleRizeniAExekuci(domData.Jednotky));
            // When no unit passes the filter, the method stops here, so nothing from
            // domData.Rizeni is written either, even if some proceedings are unacknowledged.
            if (jednotkyExekuci.Count() == 0) return;

            // Seizures are wrapped as Rizeni objects that carry the unit's name and no date. They
            // print through the same ToString as the proceedings and never get a date cell.
            List<Rizeni> exekuce = jednotkyExekuci.Where(j => j.ExekuceVKN).Select(y => new Rizeni() {Nazev = y.Nazev, ExekuceVKN = true, DatumZalozeniRizeni = null}).ToList();
            List<Rizeni> nevzataRizeni = FiltryRizeni.SetridDefaultne(FiltryRizeni.VyfiltrujPodleNevzatychNaVedomi(domData.Rizeni)).ToList();
            // With no seizure and no unacknowledged proceeding left there is no row to write.
            if (exekuce.Count() + nevzataRizeni.Count() == 0) return;
            
            //radky a sloupce
            Table tabulka = document.InsertTable(exekuce.Count() + nevzataRizeni.Count() * 2, 3);
            tabulka.Design = TableDesign.TableGrid;
            tabulka.AutoFit = AutoFit.ColumnWidth;
            //exekuce
            for(int i = 0; i < exekuce.Count(); i++)
            {
                var ex = exekuce[i];
                tabulka.Rows[0 + i].Cells[0].Paragraphs[0].Append("EXEKUCE").Color(Color.Red).Bold(true);
                tabulka.Rows[0 + i].Cells[1].Paragraphs[0].Append(ex.ToString());
                // Columns 1 and 2 are merged because a seizure row has no date to show.
                tabulka.Rows[0 + i].MergeCells(1, 2);
            }
            //rizeni
            for(int i = 0; i < nevzataRizeni.Count(); i++)
            {
                var rizeni = nevzataRizeni[i];
                // The row index is offset by exekuce.Count(), so the proceedings start right after
                // the last seizure row.
                tabulka.Rows[exekuce.Count() + i * 2].Cells[0].Paragraphs[0].Append("ŘÍZENÍ").Color(Color.Orange).Bold(true);
                tabulka.Rows[exekuce.Count() + i * 2].Cells[1].Paragraphs[0].Append(rizeni.ToString());
                // The date cell stays empty for a proceeding with no founding date.
                if (rizeni.DatumZalozeniRizeni.HasValue)
                    tabulka.Rows[exekuce.Count() + i * 2].Cells[2].Paragraphs[0].Append(rizeni.DatumZalozeniRizeni.Value.ToShortDateString());
                tabulka.Rows[exekuce.Count() + i * 2 + 1].Cells[0].Paragraphs[0].Append("Jednotky: " + rizeni.JednotkyVRizeniString);
                // The unit list row is merged across all three columns, the same way as the notes
                // row in the debtors table.
                tabulka.Rows[exekuce.Count() + i * 2 + 1].MergeCells(0, 2);
            }
        }

    }
}
