/*
 * Lists the votes of the selected building, read from their own "hla" files, and drives creating,
 * editing, duplicating, deleting and exporting them. Refresh rebuilds the grid from disk through
 * VratHlasovaciDataZeSouboru, and every change that writes or deletes a file ends with another
 * Refresh. The selection is pushed into the shared Databaze.VybranaHlasovaciData, and the buttons
 * are shown or hidden from it. Editing and new votes open DetailHlasovani through ZobrazModul.
 * Exports go through TiskHlasovani, which receives the selected building and a date or count
 * chosen in a dialog first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SVJManazer.Data;
using SVJManazer.Data.Hlasovani;
using SVJManazer.ExportATisk;
using SVJManazer.Properties;
using SVJManazer.UserControly;

namespace SVJManazer.Moduly.Hlasovani
{
    public partial class Hlasovani : ObecnyUserControl
    {
        public Hlasovani()
        {
            InitializeComponent();
        }

        public override void Inicializace()
        {
            // Adds the context menu for colouring rows to the grid. Votes live in their own files,
            // and ColorDialog saves only the database, so the coloured votes are written back to
            // their files before the list is read from them again.
            VytvorContextMenuObarveniRadku(dgHlasovani);
            // The generic refresh that runs when the menu closes is taken off, so the lambda below
            // can save the colours to the files before the list is reloaded.
            dgHlasovani.ContextMenu.Closed -= UdalostRefreshVnitrnihoControlu;
            dgHlasovani.ContextMenu.Closed += (s, e) =>
            {
                foreach (HlasovaciData hlasovaciData in dgHlasovani.SelectedItems.OfType<HlasovaciData>())
                    new XmlRepository().ZapisXmlHlasovani(hlasovaciData, Path.GetFileNameWithoutExtension(hlasovaciData.CestaKSouboru));
                Refresh();
            };
        }

        public override void Refresh()
        {
            // Every "hla" file in the folder is parsed on each refresh. Only votes of the selected
            // building whose name contains the search text, in any case, are kept, and the grid
            // shows them newest first.
            string hledanyText = tbHledani.Text.ToLower();
            // A vote with no name is matched as an empty string, so it is kept only when the
            // search text is empty.
            dgHlasovani.ItemsSource = VratHlasovaciDataZeSouboru().Where(h => (h.Nazev ?? string.Empty).ToLower().Contains(hledanyText))
                .OrderByDescending(h => h.DatumACasHlasovani);
            tbCountOfRows.Text = dgHlasovani.Items.Count.ToString();
            tbZadneHlasovani.Visibility = dgHlasovani.Items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

            // Clearing the selection after each reload lets the selection handler reset the shared
            // selected vote and hide the selection-dependent buttons.
            if (dgHlasovani.Items.Count > 0)
            {
                dgHlasovani.SelectedIndex = -1;
                dgHlasovani.SelectedItem = null;
            }
        }

        public override void NastavFunkcePodleLicence()
        {
            // The same right controls every button here.
            bool pravoObsluhovatHlasovani =
                Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");

            btnNovy.Visibility = pravoObsluhovatHlasovani ? Visibility.Visible : Visibility.Collapsed;
            // Delete, edit and duplicate also need at least one selected row, so they appear and
            // disappear as the selection changes.
            btnSmazat.Visibility =
                btnEditace.Visibility =
                    btnDuplikovat.Visibility =
                        pravoObsluhovatHlasovani && dgHlasovani.SelectedItems.Count != 0
                            ? Visibility.Visible
                            : Visibility.Collapsed;
        }

        /// <summary>
        /// Adds four entries to the print button's menu, in three groups split by separators;
        /// btnTisk.ContextMenu must already exist.
        /// </summary>
        public override void NabidkaTisku(System.Windows.Controls.Button btnTisk)
        {
            var menuItemPrehledHlasovaniExcel = new System.Windows.Controls.MenuItem {Header = "Exportovat hlasování (Excel)"};
            menuItemPrehledHlasovaniExcel.Click += btnPrehledOHlasovanichDoExcelu_Click;
            btnTisk.ContextMenu.Items.Add(menuItemPrehledHlasovaniExcel);

            btnTisk.ContextMenu.Items.Add(new System.Windows.Controls.Separator());

            var menuItemPrezencniListinaExcel = new System.Windows.Controls.MenuItem
                                                    {Header = "Prezenční listina (Excel)"};
            menuItemPrezencniListinaExcel.Click += btnPrezencniListinaDoExcelu_Click;
            btnTisk.ContextMenu.Items.Add(menuItemPrezencniListinaExcel);

            var menuItemZaznamHlasovaniExcel = new System.Windows.Controls.MenuItem
                                                    {Header = "Arch pro záznam hlasování (Excel)"};
            menuItemZaznamHlasovaniExcel.Click += btnZaznamHlasovaniDoExcelu_Click;
            btnTisk.ContextMenu.Items.Add(menuItemZaznamHlasovaniExcel);

            btnTisk.ContextMenu.Items.Add(new System.Windows.Controls.Separator());

            var menuItemPlnaMocWord = new System.Windows.Controls.MenuItem {Header = "Plná moc (Word)"};
            menuItemPlnaMocWord.Click += btnPlnaMocDoWordu_Click;
            btnTisk.ContextMenu.Items.Add(menuItemPlnaMocWord);
        }

        private List<HlasovaciData> VratHlasovaciDataZeSouboru()
        {
            var xmlRepo = new XmlRepository();
            var hlasovaciDataList = new List<HlasovaciData>();

            // The folder is created if it is missing, so the file listing below works on a first
            // run.
            ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(Adresy.SlozkaHlasovani);
            List<string> souboryHlasovani =
                ObecneStatickeMetody.VratCestyKSouborumVeSlozce(Adresy.SlozkaHlasovani, "hla");
            foreach (string soubor in souboryHlasovani)
            {
                HlasovaciData hlasovaciData = xmlRepo.NactiXmlHlasovani(soubor);
                // Files of other buildings are parsed but dropped; every file is still read on
                // each call.
                if (hlasovaciData.IdDomu == Databaze.VybranyDum.Id)
                {
                    // The path is stored only on kept votes, and it is what deleting and colouring
                    // later use to find the file.
                    hlasovaciData.CestaKSouboru = soubor;
                    hlasovaciDataList.Add(hlasovaciData);
                }
            }
            return hlasovaciDataList;
        }

        private void NoveHlasovani()
        {
            if (dgHlasovani.Items != null)
            {
                // The suggested name counts the rows now shown, so it depends on the search
                // filter; with three rows visible it is "Hlasování 4".
                int index = dgHlasovani.Items.Count + 1;
                string text = $"Hlasování {index}";
                ZobrazDetailHlasovani(nazev: text);
            }
            else
                ZobrazDetailHlasovani(nazev: "");
        }

        private void Smazat()
        {
            foreach (HlasovaciData hlasovaciData in dgHlasovani.SelectedItems.OfType<HlasovaciData>())
            {
                // A vote with no path has no file to delete and is skipped without asking.
                if (!string.IsNullOrEmpty(hlasovaciData.CestaKSouboru))
                {
                    string zprava = $"Chcete opravdu smazat hlasování {hlasovaciData.Nazev}?";
                    var result = MessageBox.Show(zprava, "Opravdu smazat hlasování?", MessageBoxButton.YesNo,
                        MessageBoxImage.Question, MessageBoxResult.No);
                    // Each selected vote gets its own question, and its file is deleted on any
                    // answer other than No.
                    if (result != MessageBoxResult.No)
                        ObecneStatickeMetody.SmazSoubor(hlasovaciData.CestaKSouboru);
                }
            }
            // The list is reloaded once, after all the prompts.
            Refresh();
        }

        /// <summary>
        /// With no data, DetailHlasovani opens a new vote with the given name; with data, it opens
        /// that vote.
        /// </summary>
        private void ZobrazDetailHlasovani(HlasovaciData hlasovaciData = null, string nazev = "")
        {
            ZobrazModul(new DetailHlasovani(hlasovaciData, nazev));
        }

        private void tbHledani_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter reloads the list from disk, filtered by the box's text.
            if (e.Key == Key.Return) Refresh();
        }

        private void btnNovy_Click(object sender, RoutedEventArgs e) { NoveHlasovani(); }

        private void btnSmazat_Click(object sender, RoutedEventArgs e) { Smazat(); }

        /// <summary>
        /// Editing, like a double-click, opens only the single current item even when several rows
        /// are selected.
        /// </summary>
        private void btnEditace_Click(object sender, RoutedEventArgs e)
        {
            if (dgHlasovani.SelectedItem != null)
            {
                var hlasovaciData = dgHlasovani.SelectedItem as HlasovaciData;
                ZobrazDetailHlasovani(hlasovaciData);
            }
        }

        /// <summary>
        /// The copy is saved as a new file, and the refresh then reads it back into the grid.
        /// </summary>
        private void btnDuplikovat_Click(object sender, RoutedEventArgs e)
        {
            if (dgHlasovani.SelectedItem != null)
            {
                var originalHlasovaciData = dgHlasovani.SelectedItem as HlasovaciData;
                UlozHlasovani(originalHlasovaciData);
                Refresh();
            }
        }

        private void UlozHlasovani(HlasovaciData originalHlasovaciData)
        {
            // The copy carries the original's fields, but not its file path, and its name gets " -
            // kopie" added so it can be told apart.
            var hlasovaciData = new HlasovaciData
                                    {
                                        DatumACasHlasovani = originalHlasovaciData.DatumACasHlasovani,
                                        Nazev = originalHlasovaciData.Nazev + " - kopie",
                                        GlobalneZastoupeneJednotky = originalHlasovaciData.GlobalneZastoupeneJednotky,
                                        HlasujiciOsoby = originalHlasovaciData.HlasujiciOsoby,
                                        Hlasy = originalHlasovaciData.Hlasy,
                                        IdDomu = originalHlasovaciData.IdDomu,
                                        KvorumPrijeti = originalHlasovaciData.KvorumPrijeti,
                                        KvorumUcasti = originalHlasovaciData.KvorumUcasti,
                                        KvorumPrijetiZeVsechVlastniku =
                                            originalHlasovaciData.KvorumPrijetiZeVsechVlastniku,
                                        SoucetPodiluVsechJednotek = originalHlasovaciData.SoucetPodiluVsechJednotek,
                                        Odkazy = originalHlasovaciData.Odkazy,
                                        Poznamky = originalHlasovaciData.Poznamky
                                    };
            var xmlRepo = new XmlRepository();
            // The file name is built from the new name and the date in yyyyMMdd form (year, month,
            // day as eight digits), so two copies of the same vote get the same name.
            xmlRepo.ZapisXmlHlasovani(hlasovaciData,
                $"{hlasovaciData.Nazev} ({hlasovaciData.DatumACasHlasovani.ToString("yyyyMMdd")})");
        }


        private void dgHlasovani_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgHlasovani.SelectedItem != null)
            {
                var hlasovaciData = dgHlasovani.SelectedItem as HlasovaciData;
                ZobrazDetailHlasovani(hlasovaciData);
            }
        }

        /// <summary>
        /// Any exception from the export is passed to ObecneStatickeMetody.ChybiDLL instead of
        /// propagating to the caller.
        /// </summary>
        private void btnPrehledOHlasovanichDoExcelu_Click(object sender, RoutedEventArgs e)
        {
            var tiskHlasovani = new TiskHlasovani();
            try
            {
                tiskHlasovani.VytvorPrehledHlasovaniVExcelu();
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void btnPrezencniListinaDoExcelu_Click(object sender, RoutedEventArgs e)
        {
            var tiskHlasovani = new TiskHlasovani();
            // Nothing is produced when the dialog returns no date.
            DateTime? datum = ObecneStatickeMetody.ZobrazDialogVyberuDatumuAVratDatum(this);
            if (datum != null)
            {
                try
                {
                    tiskHlasovani.VytvorPrezencniListinu(Databaze.VybranyDum, datum.Value);
                }
                catch (Exception ex)
                {
                    ObecneStatickeMetody.ChybiDLL(ex);
                }
            }
        }

        private void btnZaznamHlasovaniDoExcelu_Click(object sender, RoutedEventArgs e)
        {
            var tiskHlasovani = new TiskHlasovani();

            // The dialog is shown modally in a small fixed-size window centred on this control's
            // window; both a date and a count must be filled in for the sheet to be created.
            var datumDialog = new DatumDialog(true, true, "");
            var window = new Window
                             {
                                 Title = "Zádaní hodnot",
                                 Content = datumDialog,
                                 ShowInTaskbar = false,
                                 WindowStyle = WindowStyle.SingleBorderWindow,
                                 ResizeMode = ResizeMode.NoResize,
                                 SizeToContent = SizeToContent.WidthAndHeight,
                                 MinWidth = 100,
                                 MaxWidth = 1000,
                                 MinHeight = 100,
                                 MaxHeight = 800,
                                 WindowStartupLocation = WindowStartupLocation.CenterOwner,
                                 Owner = Window.GetWindow(this)
                             };
            window.ShowDialog();
            DateTime? datum = datumDialog.VybraneDatum;
            int? pocetHlasovani = datumDialog.Pocet;
            // Closing the window without both values leaves nothing to export.
            if (datum != null && pocetHlasovani != null)
            {
                try
                {
                    tiskHlasovani.VytvorZaznamHlasovani(Databaze.VybranyDum, pocetHlasovani.Value, datum.Value);
                }
                catch (Exception ex)
                {
                    ObecneStatickeMetody.ChybiDLL(ex);
                }
            }
        }

        private void btnPlnaMocDoWordu_Click(object sender, RoutedEventArgs e)
        {
            var tiskHlasovani = new TiskHlasovani();
            // Like the attendance list, the power of attorney needs a date and uses the selected
            // building.
            DateTime? datum = ObecneStatickeMetody.ZobrazDialogVyberuDatumuAVratDatum(this);
            if (datum != null)
            {
                try
                {
                    tiskHlasovani.VytvorPlnouMoc(Databaze.VybranyDum, datum.Value);
                }
                catch (Exception ex)
                {
                    ObecneStatickeMetody.ChybiDLL(ex);
                }
            }
        }

        private void DgHlasovani_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The overview export and Vazba.TempHlas read the chosen vote from Databaze.
            Databaze.VybranaHlasovaciData = dgHlasovani.SelectedItem as HlasovaciData;
            // The colouring menu works on the selected rows as general objects, so its data
            // context is refreshed with every change of selection.
            dgHlasovani.ContextMenu.DataContext = dgHlasovani.SelectedItems.OfType<ObecnyObjekt>().ToList();
            // Button visibility is recalculated here because it depends on whether anything is
            // selected.
            NastavFunkcePodleLicence();
        }
    }
}
