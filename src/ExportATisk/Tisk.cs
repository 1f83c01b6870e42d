/*
 * Writes a finished export (a DocX document, an EPPlus workbook or an encoded bitmap) and then
 * opens it. Each protected helper first prepares the export folder and then writes the file. If
 * either step throws, it shows the exception message in a message box instead of rethrowing. It
 * then opens the path whether or not the save worked.
 */
using SVJManazer.Properties;
using System;
using System.Windows.Controls;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Xceed.Document.NET;
using Xceed.Words.NET;
using System.Windows.Documents;
using Paragraph = Xceed.Document.NET.Paragraph;
using Table = Xceed.Document.NET.Table;
using OfficeOpenXml;

namespace SVJManazer.ExportATisk
{
    public class Tisk
    {

        /// <summary>
        /// Save() writes to the path the DocX was created with, and cestaKSouboru is used only for
        /// opening, so both must name the same file.
        /// </summary>
        protected void UlozitAOtevrit(DocX document, string cestaKSouboru)
        {
            try
            {
                ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(Adresy.SlozkaExport);
                document.Save();
            }
            catch (Exception e)
            {
                MessageBox.Show("Soubor nelze uložit, neboť je právě otevřen, nebo nelze zapisovat do složky aplikace." + Environment.NewLine + e.Message, "Nelze uložit", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            // This also runs after a failed save, so an older file at this path may be opened.
            ObecneStatickeMetody.OtevriOdkazNeboDokument(cestaKSouboru);
        }

        protected void UlozitAOtevritExcel(ExcelPackage document, string cestaKSouboru)
        {
            try
            {
                ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(Adresy.SlozkaExport);
                // Unlike the DocX variant, the target path is passed explicitly here.
                document.SaveAs(new System.IO.FileInfo(cestaKSouboru));
            }
            catch (Exception e)
            {
                MessageBox.Show("Soubor nelze uložit, neboť je právě otevřen, nebo nelze zapisovat do složky aplikace." + Environment.NewLine + e.Message, "Nelze uložit", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            ObecneStatickeMetody.OtevriOdkazNeboDokument(cestaKSouboru);
        }

        protected void UlozitAOtevritObrazek(BitmapEncoder encoder, string cestaKSouboru)
        {
            try
            {
                ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(Adresy.SlozkaExport);

                // File.Create truncates any existing file, and the using block closes the stream
                // before the file is opened below.
                using (FileStream filestream = File.Create(cestaKSouboru))
                {
                    encoder.Save(filestream);
                }

            }

            catch (Exception e)
            {
                MessageBox.Show("Soubor nelze uložit, neboť je právě otevřen, nebo nelze zapisovat do složky aplikace." + Environment.NewLine + e.Message, "Nelze uložit", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            ObecneStatickeMetody.OtevriOdkazNeboDokument(cestaKSouboru);
        }


    }
}
