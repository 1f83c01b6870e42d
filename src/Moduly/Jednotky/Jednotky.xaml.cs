/*
 * Lists the units returned by Databaze.VratJednotkyVybranehoDomu in a data grid, filtered by unit
 * type, entrance, floor and search text, and totals the share and areas of the selected rows in
 * the status bar. Inicializace must run first: it fills the three filter combo boxes and hooks
 * them to the refresh handler. Refresh rebuilds the grid and then hides the columns and filters
 * that no listed unit uses. Each selection change recomputes the totals and re-checks which
 * buttons the user's rights allow. Other handlers open unit or person details, delete and save
 * units, export the grid rows, and run an integrity check dialog whose unit-detail requests are
 * passed on through this control's own event.
 */
using SVJManazer.Data;
using SVJManazer.ExportATisk;
using SVJManazer.Moduly.Osoby;
using SVJManazer.UserControly;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace SVJManazer.Moduly.Jednotky
{
    /// <summary>
    /// Interaction logic for Jednotky.xaml
    /// </summary>
    public partial class Jednotky : ObecnyUserControl
    {
        /// <summary>
        /// Raised with the unit that the integrity check dialog asks to open, so that whoever hosts
        /// this control can show its detail.
        /// </summary>
        public event KontrolaIntegrity.NactiDetailJednotkyVKNEventHandler UdalostNactiDetailJednotkyVKN;

        public Jednotky()
        {
            InitializeComponent();
        }

        public override void Inicializace()
        {
            cbVchod.ItemsSource = ObecneStatickeMetody.VratVsechnyVchody(true);
            cbVchod.SelectedIndex = 0;
            // The handler is attached only after SelectedIndex is set to 0, so the initial
            // selection does not fire a refresh.
            cbVchod.SelectionChanged += UdalostRefreshVnitrnihoControlu;

            cbPatro.ItemsSource = ObecneStatickeMetody.VratVsechnyPatra(true);
            cbPatro.SelectedIndex = 0;
            cbPatro.SelectionChanged += UdalostRefreshVnitrnihoControlu;

            cbTyp.ItemsSource = ObecneStatickeMetody.VratVsechnyTypyJednotek(true);
            cbTyp.SelectedIndex = 0;
            cbTyp.SelectionChanged += UdalostRefreshVnitrnihoControlu;

            // The row-colouring context menu acts on the objects placed in its DataContext by
            // dgJednotky_SelectionChanged.
            VytvorContextMenuObarveniRadku(dgJednotky);
        }

        public override void Refresh()
        {
            // The search text is lower-cased before it is handed to the text filter.
            string hledanyText = tbHledani.Text.ToLower();
            TypJednotky vybranyTypJednotky = cbTyp.SelectedItem as TypJednotky;
            Vchod vybranyVchod = cbVchod.SelectedItem as Vchod;
            Patro vybranePatro = cbPatro.SelectedItem as Patro;

            IEnumerable<Jednotka> jednotky = null;
            // If no unit type is selected, the grid keeps its old rows and jednotky stays null, so
            // ZobrazitSkrytSloupce collapses every optional column.
            if (vybranyTypJednotky != null)
            {
                // ToList runs the filter chain once, so the grid and the repeated Any checks in
                // ZobrazitSkrytSloupce all work on the same fixed list.
                jednotky = Databaze.VratJednotkyVybranehoDomu()
                    .VyfiltrujPodleTypuJednotky(vybranyTypJednotky.Id)
                    .VyfiltrujPodleVchodu(vybranyVchod)
                    .VyfiltrujPodlePatra(vybranePatro)
                    .VyfiltrujPodleHledanehoTextu(hledanyText)
                    .SetridDefaultne().ToList();
                dgJednotky.ItemsSource = jednotky;
                tbCountOfRows.Text = dgJednotky.Items.Count.ToString();
                tbZadnaJednotka.Visibility = dgJednotky.Items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            ZobrazitSkrytSloupce(jednotky);
        }

        public override void NastavFunkcePodleLicence()
        {
            bool menitAVytvaretNoveJednotky = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");

            // Edit and delete need both the right and at least one selected row; the selection
            // handler calls this again so these buttons follow the selection.
            btnUpravitJednotku.Visibility = btnSmazatJednotky.Visibility =
                menitAVytvaretNoveJednotky && dgJednotky.SelectedItems.Count != 0 ? Visibility.Visible : Visibility.Collapsed;
            btnNovaJednotka.Visibility = menitAVytvaretNoveJednotky ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void NabidkaTisku(Button btnTisk)
        {
            var item = new MenuItem
            {
                Header = "Exportovat jednotky (Word)",
            };
            item.Click += btnPrehledjednotka_Click;

            // Items are appended to the print button's existing ContextMenu, which must already
            // exist.
            btnTisk.ContextMenu.Items.Add(item);

            var item2 = new MenuItem
            {
                Header = "Exportovat jednotky (Excel)",
            };
            item2.Click += btnPrehledJednotekDoExcelu_Click;

            btnTisk.ContextMenu.Items.Add(item2);
        }

        /// <summary>
        /// A column is shown only when at least one listed unit has data for it. For example, if
        /// every unit has PodlahovaPlocha 0, that column is collapsed. The entrance and floor combo
        /// boxes hide together with their columns, so an empty result, such as one caused by the
        /// search text, collapses them too.
        /// </summary>
        private void ZobrazitSkrytSloupce(IEnumerable<Jednotka> jednotky)
        {
            if (jednotky != null && jednotky.Any(j => j.Vchody.Any()))
                colVchody.Visibility = cbVchod.Visibility = Visibility.Visible;
            else
                colVchody.Visibility = cbVchod.Visibility = Visibility.Collapsed;

            if (jednotky != null && jednotky.Any(j => j.Patra.Any()))
                colPatra.Visibility = cbPatro.Visibility = Visibility.Visible;
            else
                colPatra.Visibility = cbPatro.Visibility = Visibility.Collapsed;

            if (jednotky != null && jednotky.Any(j => j.Tagy.Any()))
                dgtcTagy.Visibility = Visibility.Visible;
            else
                dgtcTagy.Visibility = Visibility.Collapsed;

            if (jednotky != null && jednotky.Any(j => j.PodlahovaPlocha != 0))
                dgtcPodlahovaPlocha.Visibility = Visibility.Visible;
            else
                dgtcPodlahovaPlocha.Visibility = Visibility.Collapsed;

            if (jednotky != null && jednotky.Any(j => j.ZapoctenaPlocha != 0))
                dgtcZapoctenaPlocha.Visibility = Visibility.Visible;
            else
                dgtcZapoctenaPlocha.Visibility = Visibility.Collapsed;
        }

        private void ZobrazDetailJednotky(Jednotka jednotka)
        {
            ZobrazModul(new DetailJednotky(jednotka));
        }

        private void ZobrazDetailOsoby(Osoba osoba)
        {
            ZobrazModul(new DetailOsoby(osoba));
        }
        #region Eventy

        private void dgJednotky_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if(dgJednotky.SelectedItem != null)
            {
                ZobrazDetailJednotky(dgJednotky.SelectedItem as Jednotka);
            }
        }

        private void dgJednotky_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            sbItemSoucetVybranychPodilu.Visibility = separatorItemSoucetVybranychPodilu.Visibility = Visibility.Visible;
            sbItemSoucetVybranychPodlahovychPloch.Visibility = separatorItemSoucetVybranychPodlahovychPloch.Visibility = Visibility.Visible;
            sbItemSoucetVybranychZapoctenychPloch.Visibility = separatorItemSoucetVybranychZapoctenychPloch.Visibility = Visibility.Visible;
            // Shares are summed as fractions so the total stays exact. For example, 1/4 + 1/8
            // gives 3/8, shown as "3/8" and "(37.50 %)" in P2 format.
            Fraction fraction = 0;
            double podlahovaPlocha = 0, zapoctenaPlochaDouble = 0;
            foreach (var item in dgJednotky.SelectedItems)
            {
                // Any exception for a row stops the sums for that row at that point. Amounts
                // already added for it are kept, and the loop moves on to the next row.
                try
                {
                    fraction += ((Jednotka)item).PodilNaDomeFrac;
                    podlahovaPlocha += ((Jednotka)item).PodlahovaPlocha;
                    zapoctenaPlochaDouble += ((Jednotka)item).ZapoctenaPlocha;
                }
                catch (Exception) { }
            }
            tbSoucetVybranychPodilu.Text = $"{fraction}";
            tbSoucetVybranychProcent.Text = $"({fraction.ToDouble().ToString("P2")})";

            //Area, zapocitane plochy
            tbSoucetVybranychPodlahovychPloch.Text = ObecneStatickeMetody.ParsujDoubleNaStringSMetryCtverecnymi(podlahovaPlocha);
            tbSoucetVybranychZapoctenychPloch.Text = ObecneStatickeMetody.ParsujDoubleNaStringSMetryCtverecnymi(zapoctenaPlochaDouble);


            //Obarveni jednotek
            if (dgJednotky.ContextMenu != null)
                dgJednotky.ContextMenu.DataContext = dgJednotky.SelectedItems.OfType<ObecnyObjekt>().ToList();

            sbItemPocetOznacenych.Visibility = separatorItemPocetOznacenych.Visibility = Visibility.Visible;
            tbCountOfSelectedRows.Text = dgJednotky.SelectedItems.Count.ToString();

            // Button visibility depends on the selection count, so it is re-evaluated on every
            // change.
            NastavFunkcePodleLicence();
        }

        private void tbHledani_KeyDown(object sender, KeyEventArgs e)
        {
            // Filtering by text runs only on Enter, not on every keystroke.
            if (e.Key == Key.Return)
            {
                Refresh();
            }
        }

        private void btnNovaJednotka_Click(object sender, RoutedEventArgs e)
        {
            // Passing null opens the detail module for creating a new unit.
            ZobrazDetailJednotky(null);
        }

        private void btnUpravitJednotku_Click(object sender, RoutedEventArgs e)
        {
            if (dgJednotky.SelectedItem != null)
            {
                ZobrazDetailJednotky(dgJednotky.SelectedItem as Jednotka);
            }
        }

        private void btnSmazatJednotky_Click(object sender, RoutedEventArgs e)
        {
            if(dgJednotky.SelectedItems.Count != 0)
            {
                // The confirmation dialog defaults to No, so pressing Enter does not delete
                // anything.
                if (MessageBox.Show("Chcete opravdu smazat vybrané jednotky?", "Smazat jednotky", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // The loop is safe to run because the grid is bound to a list copy, so
                    // deleting from Databaze.VybranyDum does not change SelectedItems during it.
                    // Changes are saved once after the loop, and Refresh then reloads the grid.
                    foreach (var jednotka in dgJednotky.SelectedItems)
                    {
                        Databaze.VybranyDum.SmazJednotku((jednotka as Jednotka).Id);
                    }
                    Databaze.UlozDataDoDatabaze();
                    Refresh();
                }
            }
        }

        private void btnPrehledjednotka_Click(object sender, RoutedEventArgs e)
        {
            TiskJednotka export = new TiskJednotka();
            try
            {
                // Exports every row currently in the grid, with the filters and sort order
                // applied, not just the selected rows. Any exception is handed to ChybiDLL.
                export.VytvorPrehledOJednotkach(dgJednotky.Items.OfType<Jednotka>().ToList());
            }
            catch (Exception chyba)
            { ObecneStatickeMetody.ChybiDLL(chyba); }
        }

        private void btnPrehledJednotekDoExcelu_Click(object sender, RoutedEventArgs e)
        {
            TiskJednotka export = new TiskJednotka();
            try
            {
                export.VytvorPrehledOJendotkachVExcelu(dgJednotky.Items.OfType<Jednotka>().ToList());
            }
            catch (Exception chyba)
            { ObecneStatickeMetody.ChybiDLL(chyba); }
        }

        private void btnOsoba_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink sits in a grid cell whose DataContext is a Vazba; its Osoba is opened
            // in the person detail.
            if (sender is Hyperlink link)
            {
                if (link.DataContext is Vazba vazba)
                {
                    ZobrazDetailOsoby(vazba.Osoba);
                }
            }
        }

        private void btnOznacitVse_Click(object sender, RoutedEventArgs e)
        {
            dgJednotky.SelectAll();
        }
        #endregion

        #region Kontrola Integrity
        private void btnZkontrolovatIntegritu_Click(object sender, RoutedEventArgs e)
        {
            ZobrazDialogKontrolyIntegrity();
        }

        private void btnZkontrolovatIntegritu_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Right-clicking opens the same check with editovatVsechno set to true, whereas a
            // normal click uses false.
            if (e.RightButton == MouseButtonState.Pressed)
            {
                ZobrazDialogKontrolyIntegrity(true);
            }
        }

        private bool ZobrazDialogKontrolyIntegrity(bool editovatVsechno = false)
        {
            KontrolaIntegrity vnitrniControl = new KontrolaIntegrity(editovatVsechno);
            // The forwarding handler is attached only while the modal dialog is open and is
            // removed after ShowDialog returns. This way the KontrolaIntegrity instance does not
            // keep a subscription to this control afterwards.
            vnitrniControl.UdalostNactiDetailJednotkyVKN += KontrolaIntegrity_UdalostNactiDetailJednotkyVKN;

            Window dialogKontrolyIntegrity = new Window()
            {
                Title = "Kontrola integrity",
                Content = vnitrniControl,
                ShowInTaskbar = false,
                SizeToContent = SizeToContent.WidthAndHeight,
                MinWidth = 300,
                MaxWidth = 800,
                MinHeight = 150,
                MaxHeight = 800,
                WindowStyle = WindowStyle.SingleBorderWindow,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Window.GetWindow(this)
            };
            dialogKontrolyIntegrity.ShowDialog();

            vnitrniControl.UdalostNactiDetailJednotkyVKN -= KontrolaIntegrity_UdalostNactiDetailJednotkyVKN;
            // The main window is refreshed after the dialog closes, however it was closed.
            RefreshHlavnihoOkna();
            // Reports the dialog control's Ukoncit flag; both click handlers here ignore it.
            return vnitrniControl.Ukoncit;
        }
        #endregion

        public void KontrolaIntegrity_UdalostNactiDetailJednotkyVKN(Jednotka jednotka)
        {
            // If nothing is subscribed, the null-conditional call does nothing.
            UdalostNactiDetailJednotkyVKN?.Invoke(jednotka);
        }
    }
}
