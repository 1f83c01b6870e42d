/*
 * Lists the property items of the selected house in a grid and opens DetailMajetku to create or
 * edit one. Refresh runs on Enter in the search box. It filters by the lower-cased search text,
 * hides retired items unless the archive toggle is on, applies the default sort and groups the
 * rows by KonecZarukyOrientacne. Deletion removes the selected items, saves once and refreshes.
 * The Excel export takes the rows currently in the grid.
 */
using SVJManazer.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace SVJManazer.Moduly.Majetek
{
    /// <summary>
    /// Interaction logic for Majetek.xaml
    /// </summary>
    public partial class Majetek
    {
        #region Inicializace modulů + refreshe
        public Majetek()
        {
            this.InitializeComponent();          
        }

        public override void Inicializace()
        {
        }

        public override void Refresh()
        {
            // Lower-cased before filtering, so the search matches as
            // FiltryMajetku.VyfiltrujPodleHledanehoTextu compares it.
            string hledani = this.tbHledani.Text.ToLower();
            IEnumerable<SVJManazer.Data.Majetek> hledat = Databaze.VratMajetekVybranehoDomu();

            hledat = FiltryMajetku.VyfiltrujPodleHledanehoTextu(hledat, hledani);

            // A null toggle state counts as off, so retired items stay hidden unless the archive
            // toggle is plainly checked.
            if (!this.tbtnArchivMajetku.IsChecked.HasValue || !this.tbtnArchivMajetku.IsChecked.Value)
            {
                hledat = FiltryMajetku.VyfiltrujPodleNevyrazenych(hledat);
            }

            hledat = FiltryMajetku.SetridDefaultne(hledat);

            this.dgMajetek.ItemsSource = hledat;

            // Read after ItemsSource is set, so the count is the number of filtered rows the grid
            // holds.
            this.tbCountOfRows.Text = this.dgMajetek.Items.Count.ToString();

            //Funkce přidá nový Group by do DataGridu
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(this.dgMajetek.ItemsSource);
            // Groups the rows by the KonecZarukyOrientacne property of each item.
            PropertyGroupDescription groupDescription = new PropertyGroupDescription("KonecZarukyOrientacne");
            view.GroupDescriptions.Add(groupDescription);

            // The empty-list notice shows only when the filters leave no rows.
            this.tbZadnyMajetek.Visibility = this.dgMajetek.Items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void NastavFunkcePodleLicence()
        {
            bool zmenaAVytvoreni = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");

            // Edit and delete need the right and a selection. New needs only the right.
            this.btnEditaceMajetku.Visibility = this.btnSmazatMajetek.Visibility =
                zmenaAVytvoreni && this.dgMajetek.SelectedItems.Count != 0
                    ? Visibility.Visible
                    : Visibility.Collapsed;

            this.btnNovyMajetek.Visibility = zmenaAVytvoreni ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void NabidkaTisku(Button btnTisk)
        {
            MenuItem itemPrehledMajetku = new MenuItem() { Header = "Exportovat majetek (Excel)" };
            itemPrehledMajetku.Click += btnPrehledMajetkuDoExcelu_Click;
            btnTisk.ContextMenu.Items.Add(itemPrehledMajetku);
        }

        /// <summary>
        /// Zobrazí nový UC s detailem majetku
        /// </summary>
        private void ZobrazDetailMajetku(SVJManazer.Data.Majetek majetek)
        {
            // Passing null opens the detail for a new item, which starts in base-data edit mode.
            this.ZobrazModul(new DetailMajetku(majetek));
        }
        #endregion

        #region Události
        private void dgMajetek_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.dgMajetek.SelectedItem != null)
                ZobrazDetailMajetku(this.dgMajetek.SelectedItem as SVJManazer.Data.Majetek);
        }

        private void tbHledani_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                Refresh();
        }

        private void btnNovyMajetek_Click(object sender, RoutedEventArgs e)
        {
            ZobrazDetailMajetku(null);
        }

        private void btnEditaceMajetku_Click(object sender, RoutedEventArgs e)
        {
            if (this.dgMajetek.SelectedItem != null)
                ZobrazDetailMajetku(this.dgMajetek.SelectedItem as SVJManazer.Data.Majetek);
        }

        private void btnSmazatMajetek_Click(object sender, RoutedEventArgs e)
        {
            // Deletes only after an explicit Yes. The dialog's default answer is No.
            if (this.dgMajetek.SelectedItems.Count != 0 && MessageBox.Show("Chcete opravdu smazat vybraný majetek?", "Smazat majetek", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                foreach (var oznacenaPolozka in this.dgMajetek.SelectedItems)
                {
                    var majetek = oznacenaPolozka as SVJManazer.Data.Majetek;
                    // Each selected item is removed from the selected house by Id. Data is written
                    // once after the loop, and then the list is refreshed.
                    Databaze.VybranyDum.SmazMajetek(majetek.Id);
                }

                Databaze.UlozDataDoDatabaze();

                Refresh();
            }
        }

        private void btnPrehledMajetkuDoExcelu_Click(object sender, RoutedEventArgs e)
        {
            ExportATisk.TiskMajetek tiskMajetek = new ExportATisk.TiskMajetek();
            try
            {
                // Exports exactly the rows the grid shows, after the search and archive filters.
                tiskMajetek.VytvorPrehledOMajetkuVExcelu(this.dgMajetek.Items.OfType<SVJManazer.Data.Majetek>().ToList());
            }
            catch (Exception ex)
            {
                // Any export exception is handed to ChybiDLL.
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void DgMajetek_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Re-checks the edit and delete buttons, which depend on having a selected row.
            this.NastavFunkcePodleLicence();
        }
        #endregion
    }
}
