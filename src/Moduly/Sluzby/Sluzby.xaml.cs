/*
 * Shows services (Sluzba records) in a grid, filtered by search text, category and, unless the
 * tbtnVsechny toggle is on, a house filter, and offers create, edit, delete, Word, Excel and CSV
 * export and clipboard copies. Refresh is the central step: it first moves people flagged as
 * services into Sluzba records, then filters, sorts and binds the grid and updates the row count.
 * Each selection change passes the selected objects to the grid's context menu and recomputes
 * button visibility from the user's right and the selection. Changes to the data are saved to the
 * database once per batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SVJManazer.Data;
using SVJManazer.ExportATisk;
using SVJManazer.UserControly;


namespace SVJManazer.Moduly.Sluzby
{
    /// <summary>
    /// Interaction logic for Sluzby.xaml
    /// </summary>
    public partial class Sluzby : ObecnyUserControl
    {
        private bool JenAktualni { get; set; }

        public Sluzby() : base()
        {
            InitializeComponent();
        }

        public override void Inicializace()
        {
            VytvorContextMenuObarveniRadku(dgSluzby);

            // The list includes the "[Všechny kategorie]" entry, and it starts selected.
            cbKategorie.ItemsSource = ObecneStatickeMetody.VratVsechnyTypySluzeb(vcetnePolozkyVsechny: true);
            cbKategorie.SelectedIndex = 0;
            // The handler is attached only after SelectedIndex is set, so choosing the initial
            // entry does not trigger a Refresh.
            cbKategorie.SelectionChanged += UdalostRefreshVnitrnihoControlu;
        }

        public override void Refresh()
        {
            string hledanyText = tbHledani.Text.ToLower();
            TypSluzby typSluzby = cbKategorie.SelectedItem as TypSluzby;

            // The move runs before the services are read, so migrated records already appear in
            // this refresh.
            DocasnyPrevodSluzebZOsob();

            // filtrujeme
            IEnumerable<Sluzba>? vsechnySluzby = FiltrySluzeb
                .VyfiltrujPodleHledanehoTextu(Databaze.VratSluzby(), hledanyText)
                .VyfiltrujPodleTypuSluzby(typSluzby.Id)
                .SetridDefaultne();

            // A null IsChecked counts as unchecked, so the extra filter applies unless the toggle
            // is explicitly checked.
            if (!(tbtnVsechny.IsChecked ?? false)) vsechnySluzby = FiltrySluzeb.VyfiltrujPodleVybranehoDomu(vsechnySluzby);

            dgSluzby.ItemsSource = vsechnySluzby;

            // The count is taken from the bound Items, so it reflects the filtered rows; zero also
            // reveals the empty-list message.
            tbCountOfRows.Text = dgSluzby.Items.Count.ToString();
            tbZadnaSluzba.Visibility = dgSluzby.Items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void NastavFunkcePodleLicence()
        {
            bool vsechnoPovoleno = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");

            btnNovaSluzba.Visibility = vsechnoPovoleno ? Visibility.Visible : Visibility.Collapsed;
            // Edit and delete need the same right plus at least one selected row; because the
            // selection handler calls this method, these buttons follow the selection.
            btnUpravitSluzbu.Visibility = btnSmazatSluzby.Visibility = vsechnoPovoleno && dgSluzby.SelectedItems.Count != 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Appends four items and a separator to the print button's existing ContextMenu, which
        /// must not be null here.
        /// </summary>
        public override void NabidkaTisku(Button btnTisk)
        {
            MenuItem itemExport = new MenuItem() { Header = "Exportovat služby (Word)" };
            itemExport.Click += btnPrehledSluzeb_Click;
            btnTisk.ContextMenu.Items.Add(itemExport);

            MenuItem itemExportExcel = new MenuItem() { Header = "Exportovat služby (Excel)" };
            itemExportExcel.Click += btnPrehledSluzebDoExcelu_Click;
            btnTisk.ContextMenu.Items.Add(itemExportExcel);

            MenuItem itemExportCSV = new MenuItem() { Header = "Exportovat služby (CSV)" };
            itemExportCSV.Click += btnExportovatData_Click;
            btnTisk.ContextMenu.Items.Add(itemExportCSV);

            btnTisk.ContextMenu.Items.Add(new Separator());

            MenuItem itemKopirovatEmaily = new MenuItem() { Header = "Kopírovat e-maily" };
            itemKopirovatEmaily.Click += btnKopirovatEmaily_Click;
            btnTisk.ContextMenu.Items.Add(itemKopirovatEmaily);

            MenuItem itemKopirovatData = new MenuItem() { Header = "Kopírovat vybrané údaje" };
            itemKopirovatData.Click += btnKopirovatData_Click;
            btnTisk.ContextMenu.Items.Add(itemKopirovatData);
        }

        /// <summary>
        /// Copies each Osoba that VyfiltrujSluzby returns into a new Sluzba and deletes the Osoba
        /// right after, so the data is moved rather than duplicated.
        /// </summary>
        private void DocasnyPrevodSluzebZOsob()
        {
            IEnumerable<Osoba>? sluzby = Databaze.VratOsoby().VyfiltrujSluzby().SetridDefaultne();
            // With a null sequence the ?. yields null, and null > 0 is false, so null and empty
            // both skip the loop and the save.
            if (sluzby?.Count() > 0)
            {
                foreach (Osoba sluzba in sluzby)
                {
                    // Poznamky merges notes and description: "A" and "B" become "A", a newline,
                    // then "B"; an empty note leaves just "B".
                    Databaze.UlozSluzbu(new Sluzba
                                                    {
                                                        Nazev = sluzba.Nazev,
                                                        Prijmeni = sluzba.Prijmeni,
                                                        Jmeno = sluzba.Jmeno,
                                                        Firma = sluzba.Firma,
                                                        Ico = sluzba.Ico,
                                                        Dic = sluzba.Dic,
                                                        CisloUctu = sluzba.CisloUctu,
                                                        DatovaSchranka = sluzba.DatovaSchranka,
                                                        RodneCislo = sluzba.RodneCislo,
                                                        Emaily = sluzba.Emaily,
                                                        Telefony = sluzba.Telefony,
                                                        Adresa = sluzba.Adresa,
                                                        Poznamky = string.IsNullOrEmpty(sluzba.Poznamky) ? sluzba.Popis : sluzba.Poznamky + Environment.NewLine + sluzba.Popis,
                                                        JeSluzba = sluzba.JeSluzba,
                                                        Odkazy = sluzba.Odkazy
                                                    }, true);
                    Databaze.SmazOsobu(sluzba.Id);
                }
                // One save after the whole loop instead of one per person.
                Databaze.UlozDataDoDatabaze();
            }
        }

        private void VlozEmailyVybranychSluzebDoSchranky()
        {
            List<Sluzba> sluzby = ObecneStatickeMetody.VratVybraneNeboVsechnyObjekty<Sluzba>(dgSluzby);

            Clipboard.SetText(ObecneStatickeMetody.VratStringEmailu(sluzby));

            // The number in the message counts services, not e-mail addresses.
            MessageBox.Show($"E-maily označených služeb ({sluzby.Count}) byly zkopírovány do schránky. Pro jejich vložení v jiné aplikaci stisknětě Ctrl+V.", "Úspěšně zkopírováno", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void VlozUdajeVybranychSluzebDoSchrankyNeboSouboru()
        {
            List<Sluzba> sluzby = ObecneStatickeMetody.VratVybraneNeboVsechnyObjekty<Sluzba>(dgSluzby);

            // Cast<Osoba> converts element by element, so every Sluzba must be an Osoba or the
            // cast throws before the export starts.
            new ExportKontaktu().KopirujNeboExportujUdajeOsob(sluzby.Cast<Osoba>().ToList(), this);
        }

        private void ExportujVybraneSluzbyDoCSV()
        {
            List<Sluzba> sluzby = ObecneStatickeMetody.VratVybraneNeboVsechnyObjekty<Sluzba>(dgSluzby);

            // The selected house's name is handed to the CSV export along with the list.
            new ExportKontaktu().ExportujOsoby(sluzby.Cast<Osoba>().ToList(), Databaze.VybranyDum.Nazev);
        }

        private void ZobrazDialogSluzby(Sluzba? sluzba)
        {
            // A null argument opens the detail for a new service; otherwise the given one is
            // edited.
            ZobrazModul(new DetailSluzby(sluzba));
        }

        private void btnPrehledSluzeb_Click(object sender, RoutedEventArgs e)
        {
            TiskSluzba export = new TiskSluzba();

            try
            {
                // Word and Excel overviews take every row currently in the grid, not just the
                // selection, so they follow the active filters; any exception is passed to
                // ChybiDLL.
                export.VytvorPrehledOSluzbach(dgSluzby.Items.OfType<Sluzba>().ToList());
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void btnPrehledSluzebDoExcelu_Click(object sender, RoutedEventArgs e)
        {
            TiskSluzba export = new TiskSluzba();

            try
            {
                export.VytvorPrehledOSluzbachVExcelu(dgSluzby.Items.OfType<Sluzba>().ToList());
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void dgSluzby_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgSluzby.SelectedItem != null) ZobrazDialogSluzby(dgSluzby.SelectedItem as Sluzba);
        }

        private void dgSluzby_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The context menu works on the selected objects through its DataContext, so it is
            // refreshed on every selection change.
            dgSluzby.ContextMenu.DataContext = dgSluzby.SelectedItems.OfType<ObecnyObjekt>().ToList();
            NastavFunkcePodleLicence();
        }

        private void tbHledani_KeyDown(object sender, KeyEventArgs e)
        {
            // Search is reapplied only on Enter, not on each keystroke.
            if (e.Key == Key.Return)
                Refresh();
        }

        private void btnNovaSluzba_Click(object sender, RoutedEventArgs e)
        {
            ZobrazDialogSluzby(null);
        }

        private void btnUpravitSluzbu_Click(object sender, RoutedEventArgs e)
        {
            if (dgSluzby.SelectedItem != null) ZobrazDialogSluzby(dgSluzby.SelectedItem as Sluzba);
        }

        private void btnSmazatSluzby_Click(object sender, RoutedEventArgs e)
        {
            if (dgSluzby.SelectedItems.Count != 0)
            {
                // The dialog defaults to No, so a stray Enter does not delete.
                if (MessageBox.Show("Chcete opravdu smazat vybrané služby?", "Smazat služby", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    foreach (var item in dgSluzby.SelectedItems)
                    {
                        // All selected services are deleted first and saved in a single call;
                        // Refresh then rebinds the grid so the deleted rows disappear.
                        Databaze.SmazSluzbu((item as Sluzba).Id);
                    }
                    Databaze.UlozDataDoDatabaze();

                    Refresh();
                }
            }
        }

        private void btnPoslatEmail_Click(object sender, RoutedEventArgs e)
        {
            // Reached from a hyperlink inside a row, whose DataContext is that row's Sluzba; the
            // addresses are copied to the clipboard, and nothing happens when there are none.
            if (sender is Hyperlink link)
            {
                Sluzba? sluzba = link.DataContext as Sluzba;

                if (sluzba != null && !string.IsNullOrEmpty(sluzba.EmailyString))
                {
                    Clipboard.SetText(sluzba.EmailyString);
                    MessageBox.Show($"E-mail byl zkopírován do schránky. Pro jeho vložení stisknětě Ctrl+V.", "E-mail zkopírován", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// These three handlers only forward the menu items built in NabidkaTisku to the matching
        /// copy and export methods.
        /// </summary>
        private void btnKopirovatEmaily_Click(object sender, RoutedEventArgs e)
        {
            VlozEmailyVybranychSluzebDoSchranky();
        }

        private void btnKopirovatData_Click(object sender, RoutedEventArgs e)
        {
            VlozUdajeVybranychSluzebDoSchrankyNeboSouboru();
        }

        private void btnExportovatData_Click(object sender, RoutedEventArgs e)
        {
            ExportujVybraneSluzbyDoCSV();
        }
    }
}
