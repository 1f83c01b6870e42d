using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SVJManazer.UserControly
{
    public partial class About
    {
        public About()
        {
            InitializeComponent();
            tbVerze.Text = Assembly.GetEntryAssembly().GetName().Version.ToString();
            DateTime datumKompilace = ObecneStatickeMetody.VratDatumKompilace();
            int rokKompilace = datumKompilace.Year;
            tbDatum.Text = datumKompilace.ToString(CultureInfo.CurrentCulture);
            // Puts the build year, with a space before it, right after the first character of the
            // resource text. For a text "AB" the result is "A", a space, the year digits, then
            // "B". Substring(0, 1) needs the text to have at least one character.
            tbxCopyright.Text = Properties.Texty.MainWindow_CopyrightBezRoku.Substring(0, 1) + " " + rokKompilace.ToString() + Properties.Texty.MainWindow_CopyrightBezRoku.Substring(1);
            ZmenBarvuPozadi();
        }
        private DateTime AssemblyCreationDate()
        {
            return File.GetCreationTime(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// Metoda ZmenBarvuPozadi
        /// Metoda změní barvu pozadí dle seznamu, náhodně
        /// </summary>
        private void ZmenBarvuPozadi()
        {
            /* Vytvoříme seznam brushů*/
            try
            {
                // TryFindResource returns null for a key it cannot find, so a null entry can be
                // picked and clear the background. Any exception, such as a failed cast, is
                // swallowed by the empty catch, and the background is left as it was.
                List<Brush> seznamBarev = new List<Brush>()
                {
                    (Brush)TryFindResource("BrushGroupBoxu1"),
                    (Brush)TryFindResource("BrushGroupBoxu2"),
                    (Brush)TryFindResource("BrushGroupBoxu3"),
                    (Brush)TryFindResource("BrushGroupBoxu4"),
                    (Brush)TryFindResource("BrushGroupBoxu5"),
                    (Brush)TryFindResource("BrushGroupBoxu6"),
                    (Brush)TryFindResource("BrushGroupBoxu7")
                };


                // Náhodný index
                var random = new Random();
                // Next(7) gives 0 to 6, so every brush in the list can be chosen.
                int index = random.Next(seznamBarev.Count);
                // Pozadí
                icOProgramu.Background = seznamBarev[index];
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// UIElement_OnMouseDown
        /// Mouse Down Event Handler "Klik myší na rámeček"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            ZmenBarvuPozadi();
        }
    }
}
