/*
 * Shows the selected house's revisions in a grid and lets the user open, create, delete and export
 * them to Excel. The grid is filtered by a revision type chosen from generated toggle buttons, a
 * category combo box, search text and an optional 30-day window, then grouped by the approximate
 * next date. Inicializace must run before Refresh, because it fills the categories and picks the
 * initial type that Refresh reads. The type buttons, the Enter key in the search box and category
 * changes all lead to Refresh. Selection changes re-run NastavFunkcePodleLicence, which decides
 * which edit buttons the user's rights allow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SVJManazer.Data;
using SVJManazer.ExportATisk;


namespace SVJManazer.Moduly.Revize
{
    /// <summary>
    /// Interakční logika pro Revize.xaml
    /// </summary>
    public partial class Revize
    {
        /// <summary>
        /// Loaded once: the null check in Inicializace keeps later calls from rebuilding the type
        /// buttons.
        /// </summary>
        private List<TypRevize> _vsechnyTypyRevizi { get; set; }
        
        /// <summary>
        /// Refresh filters by this type's Id. It starts as the first loaded type, matching the
        /// first button, which is checked on creation.
        /// </summary>
        private TypRevize _vybranyTypRevize { get; set; }

        public Revize()
        {
            InitializeComponent();
        }

        public override void Inicializace()
        {
            // SelectedIndex is set before the SelectionChanged handler is attached, so choosing
            // the first category here does not trigger a refresh.
            cbKategorie.ItemsSource = ObecneStatickeMetody.VratVsechnyKategorieRevizi(true);
            cbKategorie.SelectedIndex = 0;
            cbKategorie.SelectionChanged += UdalostRefreshVnitrnihoControlu;

            if (_vsechnyTypyRevizi == null) 
            {
                _vsechnyTypyRevizi = ObecneStatickeMetody.VratVsechnyTypyRevizi(true);
                _vybranyTypRevize  = _vsechnyTypyRevizi.FirstOrDefault();
                VygenerujTlacitkaTypuRevizi(_vsechnyTypyRevizi);
            }
        }

        public override void Refresh()
        {
            var     hledanyText  = tbHledani.Text.ToLower();
            var     vyberKategorie   = cbKategorie.SelectedItem as KategorieRevize;
            // Chained filters narrow the house's revisions by type Id, then category Id, then the
            // lower-cased search text.
            IEnumerable<Data.Revize> revize
                = Databaze.VybranyDum.Revize
                          .VyfiltrujPodleTypuRevize(_vybranyTypRevize.Id)
                          .VyfiltrujPodleKategorieRevize(vyberKategorie.Id)
                          .VyfiltrujPodleHledanehoTextu(hledanyText);

            // The nullable IsChecked counts as unchecked when null.
            if ((tbtnTentoMesic.IsChecked ?? false) == true)
            {
                revize = VratRevizeDoTricetiDnuNeboStarsi(revize);
            }

            revize                  = revize.SetridDefaultne();
            // Binding happens before counting, so the row count and the empty-list notice reflect
            // the filtered and sorted result.
            dgKontroly.ItemsSource  = revize;

            tbCountOfRows.Text          = dgKontroly.Items.Count.ToString();
            tbZadnaRevize.Visibility    = dgKontroly.Items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

            // Grouping is applied on the default collection view of the bound sequence, so rows
            // appear grouped by PristiProvedeniOrientacne.
            var dataPohled              = (System.Windows.Data.CollectionView) System.Windows.Data.CollectionViewSource.GetDefaultView(dgKontroly.ItemsSource);
            var groupDescription        = new System.Windows.Data.PropertyGroupDescription("PristiProvedeniOrientacne");
            
            dataPohled.GroupDescriptions.Add(groupDescription);
        }

        public override void NastavFunkcePodleLicence()
        {
            var     menitKontroly    = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");
            
            // Edit and delete need both the right and at least one selected row. Creating a new
            // revision needs only the right.
            btnEditaceKontroly.Visibility   = btnSmazatKontrolu.Visibility   = menitKontroly && dgKontroly.SelectedItems.Count != 0 ? Visibility.Visible : Visibility.Collapsed;
            btnNovaKontrola.Visibility      = menitKontroly ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Adds two Excel export entries to the print button's context menu.
        /// </summary>
        public override void NabidkaTisku(Button btnTisk)
        {
            var     polozkaPrehledReviziVseVExcelu      = new MenuItem() { Header = "Exportovat všechny revize (Excel)" };
            polozkaPrehledReviziVseVExcelu.Click       += btnPrehledReviziDoExcelu_Click;
            btnTisk.ContextMenu.Items.Add(polozkaPrehledReviziVseVExcelu);

            var     polozkaPrehledReviziTentoMesicVExcelu   = new MenuItem() { Header = $"Exportovat revize pro příštích 30 dnů (Excel)" };
            polozkaPrehledReviziTentoMesicVExcelu.Click += btnPrehledReviziVTomtoMesiciDoExcelu_Click;
            btnTisk.ContextMenu.Items.Add(polozkaPrehledReviziTentoMesicVExcelu);
        }

        /// <summary>
        /// Keeps revisions with no next date, a next date in today's calendar month and year, or
        /// one on or before today. With today as 10 March, 28 March is kept but 2 April is not.
        /// </summary>
        private IEnumerable<Data.Revize> VratRevizeVTomtoMesiciNeboStarsi(IEnumerable<Data.Revize> revize)
        {
            return revize.Where(r => !r.DatumPristihoProvedeni.HasValue || (r.DatumPristihoProvedeni.Value.Month == DateTime.Today.Month && r.DatumPristihoProvedeni.Value.Year == DateTime.Today.Year) || r.DatumPristihoProvedeni.Value <= DateTime.Today);
        }

        /// <summary>
        /// Keeps revisions with no next date or due within 30 days of today, overdue ones included.
        /// With today plus 20 days the difference is 20, which is kept. Plus 45 is dropped, and a
        /// past date gives a negative difference, which is kept.
        /// </summary>
        private IEnumerable<Data.Revize> VratRevizeDoTricetiDnuNeboStarsi(IEnumerable<Data.Revize> revize)
        {
            return revize.Where(r => !r.DatumPristihoProvedeni.HasValue || (r.DatumPristihoProvedeni.Value - DateTime.Today) <= TimeSpan.FromDays(30) || r.DatumPristihoProvedeni.Value <= DateTime.Today);
        }

        /// <summary>
        /// Vygeneruje tlačítka podle typů revizí
        /// </summary>
        private void VygenerujTlacitkaTypuRevizi(List<TypRevize> polozky)
        {
            spTlacitkaTypuRevizi.Children.Clear();

            // Builds one auto-width (NaN) radio button per type, labelled with its name. Setting
            // IsChecked in code does not raise Click, so no refresh runs here.
            for (int i = 0; i < polozky.Count; i++)
            {
                var     rbTypKontroly   = new RadioButton() { Content = polozky[i].Nazev, Style = (Style) TryFindResource("ToggleButtonStandardStyle") , Width = Double.NaN};
                rbTypKontroly.Click += btnTypRevize_Click;

                spTlacitkaTypuRevizi.Children.Add(rbTypKontroly);

                if (i == 0)
                {
                    rbTypKontroly.IsChecked = true;
                }
            }
        }

        private void ZobrazDetailRevize(Data.Revize revize)
        {
            // A null revision is passed on for a new record, as the new-revision button does.
            ZobrazModul(new Moduly.Revize.DetailRevize(revize));
        }

        private void dgKontroly_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgKontroly.SelectedItem != null)
            {
                ZobrazDetailRevize(dgKontroly.SelectedItem as Data.Revize);
            }
        }

        private void tbHledani_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Refresh();
            }
        }

        private void btnNovaKontrola_Click(object sender, RoutedEventArgs e)
        {
            ZobrazDetailRevize(null);
        }

        private void btnEditaceKontroly_Click(object sender, RoutedEventArgs e)
        {
            if (dgKontroly.SelectedItem != null)
            {
                ZobrazDetailRevize(dgKontroly.SelectedItem as Data.Revize);
            }
        }

        private void btnSmazatKontrolu_Click(object sender, RoutedEventArgs e)
        {
            if (dgKontroly.SelectedItems.Count != 0)
            {
                // The dialog defaults to No, so a stray Enter does not delete anything.
                var msgBox = MessageBox.Show("Chcete opravdu smazat vybrané revize?", "Smazat revize", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

                if (msgBox == MessageBoxResult.Yes)
                {
                    foreach (var item in dgKontroly.SelectedItems)
                    {
                        // Each selected revision is deleted by Id. Saving happens once after the
                        // loop, and Refresh then rebinds the grid.
                        Databaze.VybranyDum.SmazRevize((item as Data.Revize).Id);
                    }

                    Databaze.UlozDataDoDatabaze();
                    Refresh();
                }
            }
        }

        private void btnPrehledReviziDoExcelu_Click(object sender, RoutedEventArgs e)
        {
            var     tiskRevize  = new TiskRevize();
            try
            {
                // Exports the rows currently shown, so the active filters and sorting carry over
                // into the file. Any exception is passed to ChybiDLL.
                tiskRevize.VytvorPrehledORevizichVExcelu(dgKontroly.Items.OfType<Data.Revize>().ToList());
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void btnPrehledReviziVTomtoMesiciDoExcelu_Click(object sender, RoutedEventArgs e)
        {
            var     tiskRevize  = new TiskRevize();
            try
            {
                // Applies the 30-day rule on top of the rows already shown, whether or not the
                // toggle is on.
                var     revizeVTomtoMesici  = VratRevizeDoTricetiDnuNeboStarsi(dgKontroly.Items.OfType<Data.Revize>()).ToList();
                
                tiskRevize.VytvorPrehledORevizichVTomtoMesiciVExcelu(revizeVTomtoMesici);
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void DgKontroly_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NastavFunkcePodleLicence();
        }

        private void btnTypRevize_Click(object sender, RoutedEventArgs e)
        {
            var     kliknuteTlacitko    = sender as System.Windows.Controls.Primitives.ToggleButton;

            if (kliknuteTlacitko != null)
            {
                // Finds the type by comparing its name with the button label. The first type with
                // that name wins.
                _vybranyTypRevize = _vsechnyTypyRevizi.FirstOrDefault(r => r.Nazev == kliknuteTlacitko.Content.ToString());
                Refresh();
            }
        }
    }
}
