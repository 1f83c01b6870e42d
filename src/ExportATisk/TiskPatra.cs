using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SVJManazer.Data;
using SVJManazer.Properties;
using Xceed.Document.NET;
using Xceed.Words.NET;

namespace SVJManazer.ExportATisk
{
    /// <summary>
    /// Word export of a floor map: the floor's image with the unit areas drawn on the canvas over
    /// it.
    /// </summary>
    public class TiskPatra : Tisk
    {
        /// <summary>
        /// The image and the canvas are rendered together at the canvas's size into a PNG in the
        /// export folder, which the Word file then shows, scaled to the page width. Without an
        /// image nothing is written.
        /// </summary>
        public void VytvorPrehledPatraVeWordu(Patro patro, Canvas canvas, ImageSource obrazekPatra)
        {
            if (obrazekPatra == null || canvas.ActualWidth <= 0 || canvas.ActualHeight <= 0)
                return;

            string popisek = string.Format("Patro {0} - {1}", patro.Nazev, Databaze.VybranyDum.Nazev);
            string nazevSouboru = popisek.Replace("/", "-").Replace("\\", "-");
            string cestaObrazku = string.Format("{0}/{1}.png", Adresy.SlozkaExport, nazevSouboru);
            string cestaDokumentu = string.Format("{0}/{1}.docx", Adresy.SlozkaExport, nazevSouboru);

            Rect plocha = new Rect(0, 0, canvas.ActualWidth, canvas.ActualHeight);
            DrawingVisual vizual = new DrawingVisual();
            using (DrawingContext kresba = vizual.RenderOpen())
            {
                kresba.DrawImage(obrazekPatra, plocha);
                kresba.DrawRectangle(new VisualBrush(canvas), null, plocha);
            }
            RenderTargetBitmap bitmapa = new RenderTargetBitmap((int)Math.Ceiling(plocha.Width), (int)Math.Ceiling(plocha.Height), 96, 96, PixelFormats.Pbgra32);
            bitmapa.Render(vizual);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmapa));
            ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(Adresy.SlozkaExport);
            using (FileStream soubor = File.Create(cestaObrazku))
            {
                encoder.Save(soubor);
            }

            using (var dokument = DocX.Create(cestaDokumentu, DocumentTypes.Document))
            {
                dokument.InsertParagraph(popisek).FontSize(20).SpacingAfter(10);
                // 600 pixels fill the width of a portrait A4 page between its margins.
                double meritko = Math.Min(1, 600 / plocha.Width);
                Picture obrazek = dokument.AddImage(cestaObrazku).CreatePicture((int)(plocha.Height * meritko), (int)(plocha.Width * meritko));
                dokument.InsertParagraph().AppendPicture(obrazek);
                UlozitAOtevrit(dokument, cestaDokumentu);
            }
        }
    }
}
