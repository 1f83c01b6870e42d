/*
 * Lets the user pick one color for a list of ObecnyObjekt rows passed in through DataContext, and
 * writes the choice back to those rows. On Loaded the list is captured and the picker starts at
 * the first row's Barva. Ok stamps the picked color on every row and saves the database, Reset
 * clears the picker so every row gets a null color, and Cancel only closes. Closing works only
 * when a ContextMenu is the visual parent.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SVJManazer.Data;

namespace SVJManazer.UserControly
{
    /// <summary>
    /// Interakce pro ColorDialog.xaml
    /// </summary>
    public partial class ColorDialog : UserControl
    {
        public ColorDialog()
        {
            InitializeComponent();
            this.Loaded += ColorDialog_Loaded;
        }

        /// <summary>
        /// Stays null unless the DataContext was a List&lt;ObecnyObjekt&gt; when the control
        /// loaded, and while it is null ObarviRadky does nothing.
        /// </summary>
        private List<ObecnyObjekt> Radky;

        private void ColorDialog_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext is List<ObecnyObjekt>)
            {
                Radky = (List<ObecnyObjekt>)this.DataContext;
                if (Radky.Count > 0)
                {
                    // Only the first row sets the starting color, even if the rows hold different
                    // colors.
                    NastavBarvu(Radky[0].Barva);
                }
            }
        }

        public void ObarviRadky()
        {
            if (Radky != null)
            {
                foreach (ObecnyObjekt jednaPolozka in Radky)
                {
                    jednaPolozka.Barva = VratBarvu();
                }
                // Saves once, after all rows are updated.
                Databaze.UlozDataDoDatabaze();
            }
        }

        public void NastavBarvu(string barva)
        {
            try
            {
                cpColor.SelectedColor = (Color)ColorConverter.ConvertFromString(barva);
            }
            catch
            {
                //chytače na to že barva nebude zadána, nebo bude mít např. prázdný string
            }
        }

        public string VratBarvu()
        {
            // Returns null when no color is selected, otherwise the Color's #AARRGGBB text, e.g.
            // #FFFF0000 for opaque red.
            return cpColor.SelectedColor?.ToString();
        }

        private void Close()
        {
            if (this.VisualParent is ContextMenu)
            {
                ((ContextMenu) this.VisualParent).IsOpen = false;
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            ObarviRadky();
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            cpColor.SelectedColor = null;
            ObarviRadky();
            Close();
        }
    }
}
