/*
 * Lists the persons linked to units of the selected house, narrowed by four filter combos, a
 * debtor and insolvency toggle and a search text, and runs exports, checks and duplicate merging
 * on them. Refresh rebuilds the grid from the database each time, passing the persons through a
 * chain of filter extension methods and a final sort. The plneniFiltru flag is shared between
 * Inicializace and the combos' common handler, so filling the combos does not refresh the list
 * four times. Selection changes drive the button visibility through NastavFunkcePodleLicence, and
 * every print menu item reads the grid's rows when it is clicked.
 */
using SVJManazer.Data;
using SVJManazer.ExportATisk;
using SVJManazer.ExterniKontroly;
using SVJManazer.UserControly;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SVJManazer.Moduly.Osoby
{
    /// <summary>
    /// Interaction logic for Osoby.xaml
    /// </summary>
    public partial class Osoby : ObecnyUserControl
    {
        /// <summary>
        /// Set while Inicializace fills the filter combos, so their initial selections do not each
        /// run a Refresh; the base runs one right after Inicializace.
        /// </summary>
        private bool plneniFiltru;

        public Osoby()
        {
            InitializeComponent();

            // The handlers are attached once here, because Inicializace runs on every Loaded.
            cbTypSpojeni.SelectionChanged += cbFiltr_SelectionChanged;
            cbTyp.SelectionChanged += cbFiltr_SelectionChanged;
            cbVchod.SelectionChanged += cbFiltr_SelectionChanged;
            cbPatro.SelectionChanged += cbFiltr_SelectionChanged;

            // The row colouring menu is built once with the grid; dgOsoby_SelectionChanged later
            // gives it the selected rows as its DataContext, and skips that step when the grid has
            // no context menu.
            VytvorContextMenuObarveniRadku(dgOsoby);
        }

        public override void Inicializace()
        {
            // Must be set before the first ItemsSource and SelectedIndex assignments, since each
            // of them can raise SelectionChanged on a combo whose handler is already attached.
            plneniFiltru = true;

            cbTypSpojeni.ItemsSource = ObecneStatickeMetody.VratVsechnyTypySpojeni(true);
            // Each list is asked for with true and index 0 is selected, so every filter starts on
            // its first item.
            cbTypSpojeni.SelectedIndex = 0;

            cbTyp.ItemsSource = ObecneStatickeMetody.VratVsechnyTypyJednotek(true);
            cbTyp.SelectedIndex = 0;

            cbVchod.ItemsSource = ObecneStatickeMetody.VratVsechnyVchody(true);
            cbVchod.SelectedIndex = 0;

            cbPatro.ItemsSource = ObecneStatickeMetody.VratVsechnyPatra(true);
            cbPatro.SelectedIndex = 0;

            // Cleared at the end, otherwise later filter changes by the user would never refresh
            // the list.
            plneniFiltru = false;
        }

        public override void Refresh()
        {
            // The box is read on every Refresh, so a combo change also applies whatever text is
            // typed there, even if Return was never pressed.
            string hledanyText = tbHledani.Text.ToLower();
            // The "as" casts give null both for no selection and for an item of another type;
            // entrance and floor are passed on as objects, possibly null.
            TypVazby vybranyTypSpojeni = cbTypSpojeni.SelectedItem as TypVazby;
            TypJednotky vybranyTypJednotky = cbTyp.SelectedItem as TypJednotky;
            Vchod vybranyVchod = cbVchod.SelectedItem as Vchod;
            Patro vybranePatro = cbPatro.SelectedItem as Patro;

            // Only persons linked to a unit of the selected house are listed. A combo without a
            // selection, like the "all" items (Guid.Empty), does not filter.
            IEnumerable<Osoba> osoby = Databaze.VratOsoby()
                .VyfiltrujPodleVybranehoDomu()
                .VyfiltrujPodleTypuVazby(vybranyTypSpojeni?.Id ?? Guid.Empty)
                .VyfiltrujPodleTypuJednotky(vybranyTypJednotky?.Id ?? Guid.Empty)
                .VyfiltrujPodleVchodu(vybranyVchod)
                .VyfiltrujPodlePatra(vybranePatro);

            // Applied after the combo filters. IsChecked is a nullable bool, so an undetermined
            // toggle counts as off.
            if (tbtnDluzniciAInsolvence.IsChecked == true)
                osoby = osoby.VyfiltrujPodleDluznikuAInsolvenci();

            // An empty box skips the search filter entirely.
            if (!string.IsNullOrEmpty(hledanyText))
                osoby = osoby.VyfiltrujPodleHledanehoTextu(hledanyText);

            // Sorting comes after all filters, and ToList fixes the result, so the grid and the
            // counts below work on one materialized list rather than re-running the lazy chain.
            dgOsoby.ItemsSource = osoby.SetridDefaultne().ToList();

            tbCountOfRows.Text = dgOsoby.Items.Count.ToString();
            // The "no person" text is shown only when every filter together leaves nothing.
            tbZadnaOsoba.Visibility = dgOsoby.Items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void NastavFunkcePodleLicence()
        {
            // Runs on every selection change too, so the buttons follow the current selection.
            bool menitAVytvaretNoveOsoby = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");

            // Edit and delete need both the right and at least one selected row. Creating a person
            // and merging duplicates need only the right.
            btnUpravitOsobu.Visibility = btnSmazatOsoby.Visibility =
                menitAVytvaretNoveOsoby && dgOsoby.SelectedItems.Count != 0 ? Visibility.Visible : Visibility.Collapsed;
            btnNovaOsoba.Visibility = btnNajitDuplicity.Visibility = menitAVytvaretNoveOsoby ? Visibility.Visible : Visibility.Collapsed;

            // The IR check is offered only for a house with the IR module, as in the person's
            // detail.
            btnKontrolaIR.Visibility = tbtnIRVcetneUkoncenych.Visibility =
                Databaze.VybranyDum.JeModulPovoleny(Properties.Resources.Kod_modulu_integrace_ir) ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void NabidkaTisku(Button btnTisk)
        {
            // Every item works on the selected persons, or on all shown persons when none is
            // selected.
            PridejPolozkuTisku(btnTisk, "Exportovat osoby (Word)", btnPrehledOsob_Click);
            // Items appear in the context menu in the order of these calls; the separators below
            // split them into export, print and copy groups.
            PridejPolozkuTisku(btnTisk, "Exportovat osoby (Excel)", btnPrehledOsobDoExcelu_Click);
            PridejPolozkuTisku(btnTisk, "Exportovat osoby (CSV)", btnExportovatData_Click);

            btnTisk.ContextMenu.Items.Add(new Separator());

            PridejPolozkuTisku(btnTisk, "Adresní štítky osob", btnAdresniStitkyOsob_Click);
            PridejPolozkuTisku(btnTisk, "Adresní štítky SVJ", btnAdresniStitkySVJ_Click);
            PridejPolozkuTisku(btnTisk, "Poštovní podací arch", btnPostovniPodaciArch_Click);
            PridejPolozkuTisku(btnTisk, "E-maily s oslovením", btnEmailySOslovenim_Click);

            btnTisk.ContextMenu.Items.Add(new Separator());

            PridejPolozkuTisku(btnTisk, "Kopírovat e-maily", btnKopirovatEmaily_Click);
            PridejPolozkuTisku(btnTisk, "Kopírovat vybrané údaje", btnKopirovatData_Click);

            // The court check item, with its own separator, is added only for a house with the
            // court module enabled.
            if (Databaze.VybranyDum.JeModulPovoleny(Properties.Resources.Kod_modulu_soudy))
            {
                btnTisk.ContextMenu.Items.Add(new Separator());

                PridejPolozkuTisku(btnTisk, "Kontrola soudních jednání", btnKontrolaSJ_Click);
            }
        }

        private static void PridejPolozkuTisku(Button btnTisk, string popisek, RoutedEventHandler udalost)
        {
            // Each call appends a new item, so calling NabidkaTisku again on the same button would
            // add the items a second time.
            MenuItem polozka = new MenuItem { Header = popisek };
            polozka.Click += udalost;
            btnTisk.ContextMenu.Items.Add(polozka);
        }

        private List<Osoba> VratVybraneNeboVsechnyOsoby()
        {
            return ObecneStatickeMetody.VratVybraneNeboVsechnyObjekty<Osoba>(dgOsoby);
        }

        private void ZobrazDetailOsoby(Osoba osoba)
        {
            ZobrazModul(new DetailOsoby(osoba));
        }

        /// <summary>
        /// Offers each shown person with the first duplicate that NajdiDuplicitu finds for it, in
        /// any house. "Přeskočit" goes on to the next person and "Zrušit" ends the run.
        /// </summary>
        private void NajdiASloucitDuplicity()
        {
            // Pairs are stored as (shown person, duplicate). Example: A and B are duplicates and
            // the user skips at A, so (A, B) is stored; at B the duplicate found is A, the lookup
            // of (A, B) succeeds and the pair is not offered twice.
            List<(Guid, Guid)> nabidnutePary = new List<(Guid, Guid)>();
            bool sloucenoNeco = false;

            // The rows are copied before the loop, so merges made during the run do not change
            // what is iterated; the grid itself is refreshed only after the loop.
            foreach (Osoba zobrazenaOsoba in dgOsoby.Items.OfType<Osoba>().ToList())
            {
                // A person merged away as an earlier duplicate no longer exists.
                Osoba osoba = Databaze.VratOsobu(zobrazenaOsoba.Id);
                if (osoba == null)
                    continue;

                Osoba duplicita = Databaze.NajdiDuplicitu(osoba);
                // A pair already offered from the other side is not offered again.
                if (duplicita == null || nabidnutePary.Contains((duplicita.Id, osoba.Id)))
                    continue;
                nabidnutePary.Add((osoba.Id, duplicita.Id));

                // The shown person survives the merge and the found duplicate is deleted; the
                // dialog saves the database itself.
                SlouceniDuplicit slouceni = new SlouceniDuplicit(osoba, duplicita);
                ObecneStatickeMetody.ZobrazDialog(slouceni, "Sloučení duplicitních osob", this);
                // Any dialog not closed as canceled counts as a merge, which later makes the main
                // window refresh as well.
                if (!slouceni.Canceled)
                    sloucenoNeco = true;
                if (slouceni.Ukoncit)
                    break;
            }

            // The message depends on pairs offered, not on merges, so it appears only when no
            // shown person had any duplicate.
            if (nabidnutePary.Count == 0)
                MessageBox.Show("Nebyly nalezeny žádné duplicitní osoby.", "Duplicity", MessageBoxButton.OK, MessageBoxImage.Information);
            if (sloucenoNeco)
                RefreshHlavnihoOkna();
            // The list is refreshed even when nothing was merged, so persons deleted by merges
            // disappear from the grid.
            Refresh();
        }

        #region Eventy

        /// <summary>
        /// One handler serves all four filter combos; it does nothing while Inicializace fills
        /// them.
        /// </summary>
        private void cbFiltr_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!plneniFiltru)
                Refresh();
        }

        private void dgOsoby_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgOsoby.SelectedItem != null)
            {
                ZobrazDetailOsoby(dgOsoby.SelectedItem as Osoba);
            }
        }

        private void dgOsoby_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Obarveni osob
            if (dgOsoby.ContextMenu != null)
                dgOsoby.ContextMenu.DataContext = dgOsoby.SelectedItems.OfType<ObecnyObjekt>().ToList();

            // The selected-count part of the status bar is made visible on every selection change,
            // even when the count drops to zero.
            sbItemPocetOznacenych.Visibility = separatorItemPocetOznacenych.Visibility = Visibility.Visible;
            tbCountOfSelectedRows.Text = dgOsoby.SelectedItems.Count.ToString();

            // The edit and delete buttons depend on the selection count.
            NastavFunkcePodleLicence();
        }

        /// <summary>
        /// The search runs only on Return or on a filter change, not on every keystroke.
        /// </summary>
        private void tbHledani_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Refresh();
            }
        }

        private void btnNovaOsoba_Click(object sender, RoutedEventArgs e)
        {
            // null asks DetailOsoby for a new person rather than an existing one.
            ZobrazDetailOsoby(null);
        }

        private void btnUpravitOsobu_Click(object sender, RoutedEventArgs e)
        {
            if (dgOsoby.SelectedItem != null)
            {
                ZobrazDetailOsoby(dgOsoby.SelectedItem as Osoba);
            }
        }

        private void btnSmazatOsoby_Click(object sender, RoutedEventArgs e)
        {
            // SmazOsobu also removes the person's links.
            SmazVybraneRadky(dgOsoby, "Chcete opravdu smazat vybrané osoby?", Databaze.SmazOsobu);
        }

        private void btnOznacitVse_Click(object sender, RoutedEventArgs e)
        {
            // SelectAll raises SelectionChanged, so the selected count and the edit and delete
            // buttons update with it.
            dgOsoby.SelectAll();
        }

        private void btnNajitDuplicity_Click(object sender, RoutedEventArgs e)
        {
            NajdiASloucitDuplicity();
        }

        private void btnKontrolaIR_Click(object sender, RoutedEventArgs e)
        {
            // VcetneUkoncenych follows the toggle beside the button, which
            // NastavFunkcePodleLicence shows and hides together with it; an undetermined toggle
            // counts as off.
            new NacitaniZIR2 { VcetneUkoncenych = tbtnIRVcetneUkoncenych.IsChecked == true }.ZkonrolujOsobyPodleIR(VratVybraneNeboVsechnyOsoby());
        }

        private void btnPrehledOsob_Click(object sender, RoutedEventArgs e)
        {
            // Every exception from the export is passed to ChybiDLL instead of propagating; the
            // exports below follow the same pattern.
            TiskOsoba export = new TiskOsoba();
            try
            {
                export.VytvorPrehledOsobach(VratVybraneNeboVsechnyOsoby());
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void btnPrehledOsobDoExcelu_Click(object sender, RoutedEventArgs e)
        {
            TiskOsoba export = new TiskOsoba();
            try
            {
                export.VytvorPrehledOOsobachVExcelu(VratVybraneNeboVsechnyOsoby());
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void btnAdresniStitkyOsob_Click(object sender, RoutedEventArgs e)
        {
            TiskOsoba export = new TiskOsoba();
            try
            {
                export.VytvorAdresniStitkyOsob(VratVybraneNeboVsechnyOsoby());
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void btnAdresniStitkySVJ_Click(object sender, RoutedEventArgs e)
        {
            DatumDialog datumDialog = new DatumDialog(false, true, "Počet štítků:");
            ObecneStatickeMetody.ZobrazDialog(datumDialog, "Adresní štítky SVJ", this);
            // The count stays null unless the dialog is confirmed with OK.
            if (datumDialog.Pocet == null)
                return;

            TiskOsoba export = new TiskOsoba();
            try
            {
                // These labels are made for the house itself, so the grid's selection plays no
                // part here; only the count from the dialog is used.
                export.VytvorAdresniStitkySVJ(Databaze.VybranyDum, datumDialog.Pocet.Value);
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void btnPostovniPodaciArch_Click(object sender, RoutedEventArgs e)
        {
            TiskOsoba export = new TiskOsoba();
            try
            {
                // The posting sheet takes both the selected house and the chosen persons.
                export.VytvorPostovniPodaciArch(Databaze.VybranyDum, VratVybraneNeboVsechnyOsoby());
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void btnEmailySOslovenim_Click(object sender, RoutedEventArgs e)
        {
            TextDialog textDialog = new TextDialog();
            ObecneStatickeMetody.ZobrazDialog(textDialog, "Text e-mailů s oslovením", this);
            // The text stays null unless the dialog is confirmed with OK.
            if (textDialog.Zadanytext == null)
                return;

            TiskOsoba export = new TiskOsoba();
            try
            {
                export.VytvorEmailySOsovenim(VratVybraneNeboVsechnyOsoby(), textDialog.Zadanytext);
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void btnKopirovatEmaily_Click(object sender, RoutedEventArgs e)
        {
            List<Osoba> osoby = VratVybraneNeboVsechnyOsoby();

            // The whole e-mail text is built by VratStringEmailu and replaces the clipboard
            // contents.
            Clipboard.SetText(ObecneStatickeMetody.VratStringEmailu(osoby));

            // The count is the number of persons taken, including those without an e-mail.
            MessageBox.Show($"E-maily označených osob ({osoby.Count}) byly zkopírovány do schránky. Pro jejich vložení v jiné aplikaci stiskněte Ctrl+V.", "Úspěšně zkopírováno", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void btnKopirovatData_Click(object sender, RoutedEventArgs e)
        {
            ExportKontaktu export = new ExportKontaktu();
            try
            {
                // The page is passed along together with the persons, so the export can show its
                // own dialog over it.
                export.KopirujNeboExportujUdajeOsob(VratVybraneNeboVsechnyOsoby(), this);
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void btnExportovatData_Click(object sender, RoutedEventArgs e)
        {
            ExportKontaktu export = new ExportKontaktu();
            try
            {
                // The selected house's name is passed along with the persons.
                export.ExportujOsoby(VratVybraneNeboVsechnyOsoby(), Databaze.VybranyDum.Nazev);
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void btnKontrolaSJ_Click(object sender, RoutedEventArgs e)
        {
            // Reached only through the menu item that NabidkaTisku adds when the court module is
            // enabled.
            new SJ().ZkontrolujOsobyVSoudnichJednanich(VratVybraneNeboVsechnyOsoby());
        }
        #endregion
    }
}
