/*
 * A WPF user control that lists the selected building's proceedings from Databaze.VybranyDum,
 * filtered by a search text, and lets the user acknowledge, delete, open or export them. Refresh
 * rebuilds the grid on every call. It matches five text fields, applies
 * FiltryRizeni.VyfiltrujPodleNevzatychNaVedomi unless the archive toggle is checked, and sorts. It
 * then updates the row count, the stale-KN warning and the empty-list message. Action handlers
 * change the selected items, save through Databaze.UlozDataDoDatabaze and call Refresh so the grid
 * shows the stored state. Button visibility depends on the user's right and the current selection,
 * so it is recomputed on every selection change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SVJManazer.Data;
using SVJManazer.ExportATisk;
using SVJManazer.Moduly.Jednotky;
using SVJManazer.Properties;
using SVJManazer.UserControly;

namespace SVJManazer.Moduly.Rizeni
{
    /// <summary>
    /// Interakční logika pro HistorieRizeni.xaml
    /// </summary>
    public partial class HistorieRizeni : ObecnyUserControl
    {
        /// <summary>
        /// Interval in days, used both in the staleness test and in the warning text shown to the
        /// user.
        /// </summary>
        public const int DoporucenyIntervalKontrolyKNaIR = 30;

        /// <summary>
        /// Raised by NactiVBrowseruRizeniVKN. With no subscriber, the KN detail button has no
        /// effect.
        /// </summary>
        public event NactiRizeniVKNEventHandler UdalostNacteniVKN;

        /// <summary>
        /// Set only by the constructor that takes a proceeding. While it is non-null, each Refresh
        /// overwrites the search box with its Nazev.
        /// </summary>
        private Data.Rizeni DataRizeni { get; set; }

        public HistorieRizeni()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the list preset to one proceeding: the first Refresh searches for its name.
        /// </summary>
        public HistorieRizeni(Data.Rizeni data) : base()
        {
            this.InitializeComponent();

            DataRizeni = data;
        }

        public HistorieRizeni(string hledanyVyraz, bool vcetneArchivnich = true) : base()
        {
            this.InitializeComponent();

            // Opening with a search term lists acknowledged proceedings too, unless told otherwise.
            this.tbtnArchivRizeni.IsChecked = vcetneArchivnich;

            this.tbHledani.Text = hledanyVyraz;
        }

        public override void Inicializace()
        { }

        public override void Refresh()
        {
            if (DataRizeni != null)
            {
                this.tbHledani.Text = DataRizeni.Nazev;
            }
            

            // Both sides are lowercased, so the search ignores case. An empty search text matches
            // every proceeding, because Contains of an empty string is true.
            IEnumerable<Data.Rizeni> vyhledavanaRizeni = Databaze.VybranyDum.Rizeni.Where(r => r.PodrobnostiRizeni.ToLower().Contains(tbHledani.Text.ToLower())
                                                              || r.UcastniciRizeniString.ToLower().Contains(tbHledani.Text.ToLower())
                                                              || r.TypRizeni.ToLower().Contains(tbHledani.Text.ToLower())
                                                              || r.CisloRizeni.ToLower().Contains(tbHledani.Text.ToLower())
                                                              || r.JednotkyVRizeniString.ToLower().Contains(tbHledani.Text.ToLower()));

            // An indeterminate toggle (IsChecked null) is treated the same as unchecked.
            if (!tbtnArchivRizeni.IsChecked.HasValue || !tbtnArchivRizeni.IsChecked.Value)
            {
                vyhledavanaRizeni = FiltryRizeni.VyfiltrujPodleNevzatychNaVedomi(vyhledavanaRizeni);
            }

            vyhledavanaRizeni = FiltryRizeni.SetridDefaultne(vyhledavanaRizeni);

            // The count below is read from the grid's items after binding, so it reflects the
            // filtered and sorted result.
            this.dgHistorieRizeni.ItemsSource = vyhledavanaRizeni;

            this.tbCountOfRows.Text = dgHistorieRizeni.Items.Count.ToString();


            ZobrazUpozorneniKdyzStaraDataKN();

            this.tbZadneRizeni.Visibility = dgHistorieRizeni.Items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void NastavFunkcePodleLicence()
        {
            bool maPravo = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");

            // These three buttons need both the editing right and at least one selected row.
            btnDetailRizeniVKN.Visibility = btnSmazatRizeni.Visibility = btnVzitNaVedomi.Visibility = maPravo && dgHistorieRizeni.SelectedItems.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            // The KN check needs only the right, since it works on the whole building rather than
            // a selection.
            btnKontrolaKN.Visibility = maPravo ? Visibility.Visible : Visibility.Collapsed;
            btnZobrazitRizeni.Visibility = maPravo && dgHistorieRizeni.SelectedItems.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Adds the Excel export as an item of the shared print button's context menu, which must
        /// already exist.
        /// </summary>
        public override void NabidkaTisku(Button btnTisk)
        {
            var itemPrehledORizenich = new MenuItem
            {
                Header = "Exportovat řízení (Excel)"
            };
            itemPrehledORizenich.Click += btnPrehledRizeniDoExcelu_Click;

            btnTisk.ContextMenu.Items.Add(itemPrehledORizenich);
        }


        private void ZobrazUpozorneniKdyzStaraDataKN()
        {
            Dum dum = Databaze.VybranyDum;

            // A date of DateTime.MinValue means no check has run, and that case is never counted
            // as stale. The comparison is strict. A last check 31 days ago is stale, while one
            // exactly 30 days ago is not.
            bool zastarala = DateTime.Today - dum.DatumPosledniKontrolyKN > TimeSpan.FromDays(DoporucenyIntervalKontrolyKNaIR) && dum.DatumPosledniKontrolyKN != DateTime.MinValue;
            
            // Hidden first, so a warning left over from an earlier Refresh disappears once the
            // data is current again.
            this.grdStaraDataKN.Visibility = Visibility.Collapsed;

            // The tooltip always shows the last check date, or a "not yet done" text when none is
            // recorded.
            btnKontrolaKN.ToolTip = Texty.ModulDum_KontrolaZmenVKNToolTip + Environment.NewLine + 
                                                    String.Format(Texty.ModulDum_Naposledy_StringFormat, 
                                                                    dum.DatumPosledniKontrolyKN == DateTime.MinValue ? "dosud neprovedeno" : 
                                                                                                                dum.DatumPosledniKontrolyKN.ToShortDateString());

            if (zastarala)
            {
                    // An opaque yellow background draws attention to the check button while the
                    // data is stale.
                    this.btnKontrolaKN.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 210, 0));
                    this.grdStaraDataKN.Visibility = Visibility.Visible;
            }
            else
            {
                // A nearly transparent dark fill restores the normal look.
                this.btnKontrolaKN.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(17, 0, 0, 0));
            }

            if (zastarala)
            {
                this.tbxStaraDataKN.Text = String.Format("Údaje z KN jsou zastaralé. " +
                    "{0} " +
                    "Pokud nebudete provádět kontrolu KN alespoň jednou za {1} dnů, můžete zcela promeškat některá řízení v KN, " +
                    "která již nebude možné později načíst!",
                    (dum.DatumPosledniKontrolyKN == DateTime.MinValue ? "Kontrola KN dosud neproběhla." : "Poslední kontrola provedena " + dum.DatumPosledniKontrolyKN.ToShortDateString() + "."),
                    DoporucenyIntervalKontrolyKNaIR.ToString());
            }
        }

        /// <summary>
        /// Public so other code can start the KN check. The check on the building starts before the
        /// modal window opens. After the window closes, Refresh reloads the list so new proceedings
        /// and the new check date show up.
        /// </summary>
        public void ZobrazDialogKontrolyDatZKN()
        {
            NacitaniZKN nacitatZKN = new NacitaniZKN();

            Window okno = new Window();
            okno.Title = "Kontrola změn v KN";
            okno.Content = nacitatZKN;
            okno.ShowInTaskbar = false;
            okno.WindowStyle = WindowStyle.SingleBorderWindow;
            okno.ResizeMode = ResizeMode.NoResize;
            okno.SizeToContent = SizeToContent.WidthAndHeight;
            okno.MinWidth = 1000;
            okno.MaxWidth = 1000;
            okno.MinHeight = 150;
            okno.MaxHeight = 800;
            okno.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // An owner is required for CenterOwner placement, and it keeps the dialog tied to the
            // hosting window.
            okno.Owner = Window.GetWindow(this);

            nacitatZKN.ZkonrolujDumPodleKN(Databaze.VybranyDum);

            okno.ShowDialog();

            Refresh();
        }

        private void ZobrazDetailJednotky(Data.Jednotka jednotka)
        {
            this.ZobrazModul(new DetailJednotky(jednotka));
        }

        private void NactiVBrowseruRizeniVKN(Data.Rizeni rizeni)
        {
            if (UdalostNacteniVKN != null)
            {
                UdalostNacteniVKN(rizeni);
            }
        }

        private void ZobrazDialogRizeni(Data.Rizeni rizeni)
        {
            this.ZobrazModul(new DetailRizeni(rizeni));
        }


        /// <summary>
        /// Only Enter starts a search. Clearing DataRizeni stops Refresh from replacing the typed
        /// text with the preset proceeding's name.
        /// </summary>
        private void tbHledani_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                DataRizeni = null;
                Refresh();
            }
        }

        /// <summary>
        /// Marks every selected proceeding as acknowledged, then saves once. OfType skips selected
        /// rows that are not proceedings.
        /// </summary>
        private void btnVzitNaVedomi_Click(object sender, RoutedEventArgs e)
        {
            foreach (Data.Rizeni rizeni in dgHistorieRizeni.SelectedItems.OfType<Data.Rizeni>())
            {
                rizeni.VzatoNaVedomi = true;
            }

            Databaze.UlozDataDoDatabaze();

            this.Refresh();
        }

        /// <summary>
        /// A right-click on the same button reverses the acknowledgment of the selected proceedings
        /// and saves.
        /// </summary>
        private void btnVzitNaVedomi_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if(e.RightButton == MouseButtonState.Pressed)
            {
                foreach (Data.Rizeni rizeni in dgHistorieRizeni.SelectedItems.OfType<Data.Rizeni>())
                {
                    rizeni.VzatoNaVedomi = false;
                }

                Databaze.UlozDataDoDatabaze();

                this.Refresh();
            }

        }

        /// <summary>
        /// Only the single current item is passed on, even when several rows are selected.
        /// </summary>
        private void btnDetailRizeniVKN_Click(object sender, RoutedEventArgs e)
        {
            Data.Rizeni rizeni = this.dgHistorieRizeni.SelectedItem as Data.Rizeni;

            if (rizeni != null)
            {
                NactiVBrowseruRizeniVKN(rizeni);
            }
        }

        private void btnKontrolaRizeniKN_Click(object sender, RoutedEventArgs e)
        {
            this.ZobrazDialogKontrolyDatZKN();
        }

        private void btnJednotkaRizeni_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's DataContext is read as a unit name and looked up among the selected
            // building's units. If no unit matches, nothing happens.
            System.Windows.Documents.Hyperlink hyperlink = sender as System.Windows.Documents.Hyperlink;

            if (hyperlink != null)
            {
                Jednotka jednotka = FiltryJednotek.VyfiltrujPodleNazvu(Databaze.VratJednotkyVybranehoDomu(), hyperlink.DataContext.ToString());

                if (jednotka != null)
                {
                    this.ZobrazDetailJednotky(jednotka);
                }
            }
        }

        /// <summary>
        /// Exports the rows currently in the grid, so the search, archive filter and sort order
        /// carry over into the Excel file.
        /// </summary>
        private void btnPrehledRizeniDoExcelu_Click(object sender, RoutedEventArgs e)
        {
            TiskRizeni tiskRizeni = new TiskRizeni();

            try
            {
                tiskRizeni.VytvorPrehledORizenichVExcelu(dgHistorieRizeni.Items.OfType<Data.Rizeni>().ToList());
            }
            catch (Exception ex)
            {
                // Any failure of the export is handed to ObecneStatickeMetody.ChybiDLL rather than
                // propagated.
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void DgHistorieRizeni_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected-count section of the status bar becomes visible on the first selection
            // change and is not hidden again here.
            sbItemPocetOznacenych.Visibility = separatorItemPocetOznacenych.Visibility = Visibility.Visible;
            this.tbCountOfSelectedRows.Text = this.dgHistorieRizeni.SelectedItems.Count.ToString();
            this.NastavFunkcePodleLicence();
        }

        private void btnSmazatRizeni_Click(object sender, RoutedEventArgs e)
        {
            if (dgHistorieRizeni.SelectedItems.Count > 0)
            {
                if (MessageBox.Show("Chcete opravdu smazat vybraná řízení?", "Smazat řízení", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // Each proceeding is removed by its Id from the building. Saving and
                    // refreshing happen once, after the whole loop.
                    foreach (var rizeni in dgHistorieRizeni.SelectedItems)
                    {
                        Databaze.VybranyDum.SmazRizeni((rizeni as Data.Rizeni).Id);
                    }
                    
                    Databaze.UlozDataDoDatabaze();
                    this.Refresh();
                }
            }
        }

        private void btnZobrazitRizeni_Click(object sender, RoutedEventArgs e)
        {
            if (dgHistorieRizeni.SelectedItem != null)
            {
                this.ZobrazDialogRizeni(dgHistorieRizeni.SelectedItem as Data.Rizeni);
            }
        }

        /// <summary>
        /// Double-click opens the same detail as the view button, but without checking the user's
        /// right.
        /// </summary>
        private void dgHistorieRizeni_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgHistorieRizeni.SelectedItem != null)
            {
                this.ZobrazDialogRizeni(dgHistorieRizeni.SelectedItem as Data.Rizeni);
            }
        }
    }
}
