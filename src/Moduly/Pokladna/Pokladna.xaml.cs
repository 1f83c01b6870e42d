/*
 * Shows a building's cash ledger for one chosen year: the entries in a grid, newest first, with
 * the year-end balance and the year's income and expenses, and it lets permitted users add, edit
 * and delete entries or export them to Excel. Filling the year combo in Inicializace raises
 * cbRok_SelectionChanged, which stores the year and calls Refresh; Refresh reloads the ledger,
 * rebinds the grid and recomputes the totals. Selecting a grid row loads that entry into the
 * detail panel and the shared polozka field. The new and edit buttons pass PripravitEditaciPolozky
 * and UlozitPolozku to the inherited EditTlacitkoKliknuto; saving writes the panel back into
 * polozka, persists the database and refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SVJManazer.Data;
using SVJManazer.ExportATisk;

namespace SVJManazer.Moduly.Pokladna
{
    /// <summary>
    /// Interaction logic for Pokladna.xaml
    /// </summary>
    public partial class Pokladna : UserControly.ObecnyUserControl
    {
        /// <summary>
        /// Year the totals are computed for. It starts as the current year and is replaced only
        /// when the combo holds an int.
        /// </summary>
        private int _vybranyRok;
        /// <summary>
        /// Entry shown in the detail panel. It is set by NovyVydajPrijem or a grid selection, and
        /// UlozitPolozku writes the edited values into it.
        /// </summary>
        private PokladniVydajPrijem polozka;
        private Data.Pokladna Data { get; set; }

        public Pokladna() {
            _vybranyRok = DateTime.Today.Year;
            this.InitializeComponent();
        }

        public override void Inicializace() {
            TlacitkaUserControlu = new List<Control> {btnSmazatPolozku, btnNovaPolozku, btnEditacePolozky};
            this.Data = Databaze.VybranyDum.Pokladna;
            var pokladnyRoky = this.Data.VratRokySPolozkami(false);
           
            // The current year is put first when it has no entries, so index 0 selects it in that
            // case.
            if (!pokladnyRoky.Contains(DateTime.Today.Year))
                pokladnyRoky.Insert(0, DateTime.Today.Year);
            
            cbRok.ItemsSource = pokladnyRoky;
            // Setting the index raises cbRok_SelectionChanged, which performs the first Refresh.
            cbRok.SelectedIndex = 0; // Aktualni rok
        }

        public override void Refresh() {
            this.Data = Databaze.VybranyDum.Pokladna;
            // Without an int selection the parameterless overload supplies the items.
            var polozky = cbRok.SelectedItem is int ? 
                this.Data.VratPokladniVydajePrijmyZaRok((int)cbRok.SelectedItem) : this.Data.VratPokladniVydajePrijmyZaRok();
            
            dgPokladna.ItemsSource = polozky.OrderByDescending(o => o.Datum);
            
            // Read after rebinding, so the count reflects the new items source.
            tbCountOfRows.Text = (dgPokladna.Items.Count).ToString();
            tbZadnaPokladna.Visibility = dgPokladna.Items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
            SpocitatSoucty();
        }

        public override void NastavFunkcePodleLicence() {
            // Users without this right lose all three editing buttons.
            if (!Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY"))
                btnSmazatPolozku.Visibility = btnEditacePolozky.Visibility = btnNovaPolozku.Visibility = Visibility.Collapsed;
        }

        public override void NabidkaTisku(Button btnTisk) {
            
            var itemPokladna = new MenuItem {Header = "Exportovat pokladnu (Excel)"};
            itemPokladna.Click += btnPrehledPokladnyDoExcelu_Click;
            
            btnTisk.ContextMenu.Items.Add(itemPokladna);
        }

        #region ObsluhObsahu
        /// <summary>
        /// The balance adds every entry dated in or before the selected year, and income and
        /// expenses use only that year. Expenses are stored negative and negated here, so they show
        /// as a positive figure. Example for 2024 with +1000 in 2023, +500 and -200 in 2024:
        /// balance 1300.00, income 500.00, expenses 200.00. It works over all ledger entries, not
        /// just the grid rows.
        /// </summary>
        void SpocitatSoucty() {
           

           
            double stav = 0;
            double prijmy = 0;
            double vydaje = 0;
            
            // For the current year the balance label shows today's date, and for a past year it
            // shows 31 December.
            if (_vybranyRok == DateTime.Today.Year) {
                tbStavPopisek.Text = "Stav pokladny k " + DateTime.Today.ToShortDateString();
                tbPrijmyPopisek.Text = "Příjmy za rok " + _vybranyRok;
                tbVydajePopisek.Text = "Výdaje za rok " + _vybranyRok;
            } else {
                tbStavPopisek.Text = "Stav pokladny k 31.12." + _vybranyRok;
                tbPrijmyPopisek.Text = "Příjmy za rok " + _vybranyRok;
                tbVydajePopisek.Text = "Výdaje za rok " + _vybranyRok;
            }
            
            foreach (var polozka in Data.PokladniVydajePrijmy)
            {
                if (polozka.Datum.Year <= _vybranyRok) 
                    stav += polozka.Castka;
                
                if (polozka.Datum.Year == _vybranyRok && polozka.Castka > 0)
                     prijmy += polozka.Castka;
                
                if (polozka.Datum.Year == _vybranyRok && polozka.Castka < 0)
                     vydaje -= polozka.Castka;
            }

            tbStav.Text = stav.ToString("N2") + " Kč";
            tbPrijmy.Text = prijmy.ToString("N2") + " Kč";
            tbVydaje.Text = vydaje.ToString("N2") + " Kč";
        }
        #endregion

        #region zakladni_tlacitka
        private void NovyVydajPrijem() {
            // The new entry is dated today and lives only in the field until UlozitPolozku stores
            // it.
            polozka = new PokladniVydajPrijem {Datum = DateTime.Today};
            NactiParametryVybranePolozky(polozka);
        }

        private void SmazatVydajPrijem() {
            var vybranaPolozka = dgPokladna.SelectedItem as PokladniVydajPrijem;
            
            if (vybranaPolozka != null)
                Databaze.VybranyDum.Pokladna.PokladniVydajePrijmy.RemoveAll(p => p.Id == vybranaPolozka.Id);
            
            // Persists and refreshes even when nothing was selected.
            Databaze.UlozDataDoDatabaze();
            Refresh();
        }
        #endregion
        
        
        #region panel_polozky
        private void NactiParametryVybranePolozky(PokladniVydajPrijem vybranaPolozka) {
            isParametryPolozky.Visibility = Visibility.Visible;
            
            polozka = vybranaPolozka;
           
            tbDatum.Text = vybranaPolozka.Datum.ToShortDateString();
            dtpckrDatum.SelectedDate = vybranaPolozka.Datum;
            
            // The N2 text may include group separators. double.TryParse in UlozitPolozku accepts
            // these under the current culture, so the value can be saved back unchanged.
            tbCastka.Text = vybranaPolozka.Castka.ToString("N2");
            tbPopis.Text = vybranaPolozka.Nazev;
            
            tbOsoba.Text = vybranaPolozka.OsobaString;
            
            tbPoznamky.Text = vybranaPolozka.Poznamky;
        }

        private void PripravitEditaciPolozky(bool editace) {
            // Editing swaps the read-only date text for the date picker. The reload before editing
            // rebinds the grid, which may clear its selection and hide the panel, so it is shown
            // again.
            if (editace)
                isParametryPolozky.Visibility = Visibility.Visible;
            tbDatum.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            dtpckrDatum.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
            
        }
        
        private bool UlozitPolozku() {

            // If the amount does not parse or no date is picked, it returns false before touching
            // polozka or the database.
            if (!double.TryParse(tbCastka.Text, out var castka) || !dtpckrDatum.SelectedDate.HasValue) return false;
            polozka.Datum = dtpckrDatum.SelectedDate.Value;
            polozka.Castka = castka;
            
            polozka.Nazev = tbPopis.Text;
            polozka.Poznamky = tbPoznamky.Text;
            
            polozka.OsobaString = tbOsoba.Text;
            
            // The entry is stored in the ledger, then the whole database is saved, then the view
            // is refreshed.
            Databaze.VybranyDum.Pokladna.UlozPokladniVydajPrijem(polozka);
            Databaze.UlozDataDoDatabaze();
            Refresh();
            
            return true;
        }
        #endregion

        #region Udalosti

        private void cbRok_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A non-int selection keeps the previous year but still refreshes.
            if (cbRok.SelectedItem is int)
                _vybranyRok = (int) cbRok.SelectedItem;
            Refresh();
        }

        private void dgPokladna_OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            var vybranaPolozka = dgPokladna.SelectedItem as PokladniVydajPrijem;
            if (vybranaPolozka != null) {
                NactiParametryVybranePolozky(vybranaPolozka);
                isParametryPolozky.Visibility = Visibility.Visible;
                btnSmazatPolozku.Visibility = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY") ? Visibility.Visible : Visibility.Collapsed;
            }
            else {
               
                isParametryPolozky.Visibility = Visibility.Collapsed;
                btnSmazatPolozku.Visibility = Visibility.Collapsed;
                
            }

            // The status bar totals the amounts of all selected rows; for example, rows of +500
            // and -200 give 300.00 Kč. Items that are not entries fail the cast and are skipped.
            sbItemSoucetVybranychCastek.Visibility = separatorItemSoucetVybranychCastek.Visibility = Visibility.Visible;
            double soucetPoloz = 0;
            foreach (var polozka in dgPokladna.SelectedItems) {
                try {
                    soucetPoloz += ((PokladniVydajPrijem) polozka).Castka;
                }
                catch (Exception) { /* ignored */ }
            }
            tbSoucetVybranychCastek.Text = soucetPoloz.ToString("N2") + " Kč";
            
            sbItemPocetOznacenych.Visibility = separatorItemPocetOznacenych.Visibility = Visibility.Visible;
            tbCountOfSelectedRows.Text = dgPokladna.SelectedItems.Count.ToString();
        }

        private void btnSmazatPolozku_Click(object sender, RoutedEventArgs e) {
            // Deletion happens only when a row is selected.
            if(dgPokladna.SelectedItem != null)
                SmazatVydajPrijem();
        }

        private void btnNovaPolozku_Click(object sender, RoutedEventArgs e) {
            // The blank entry is loaded into the panel first, so edit mode opens on it.
            NovyVydajPrijem();
            EditTlacitkoKliknuto(isParametryPolozky, btnEditacePolozky, PripravitEditaciPolozky, UlozitPolozku, true);
        }

        private void btnEditacePolozku_Click(object sender, RoutedEventArgs e) {
            EditTlacitkoKliknuto(isParametryPolozky, btnEditacePolozky, PripravitEditaciPolozky, UlozitPolozku, true);
        }

        private void btnDatumDnes_Click(object sender, RoutedEventArgs e) {
            dtpckrDatum.SelectedDate = DateTime.Today;
        }
        #endregion

        private void btnPrehledPokladnyDoExcelu_Click(object sender, RoutedEventArgs e) {
            var vytvareni = new TiskPokladna();
            int rok = (int)cbRok.SelectedItem;
            try {
                // The parameterless overload supplies the entries and the chosen year is passed
                // separately. Any failure during the export is passed to
                // ObecneStatickeMetody.ChybiDLL.
                vytvareni.VytvorPrehledPokladnyVExcelu(Data.VratPokladniVydajePrijmyZaRok(), rok);
            }
            catch (Exception exception) {
                ObecneStatickeMetody.ChybiDLL(exception);
            }
        }
        
    }

  
}
