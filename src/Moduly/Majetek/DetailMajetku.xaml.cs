/*
 * Shows and edits one property item: its base data (name, warranty years, months and days, retired
 * flag, acquisition and retirement dates), its notes, its links and its list of repairs. The
 * constructor stores the item and hooks the save events of the notes and links controls. Refresh
 * reloads the item by Id, or makes an empty one, and fills both the read-only text blocks and
 * their paired edit controls. Each editable section hands EditTlacitkoKliknuto a prepare callback,
 * which swaps visibility or puts a repair row into edit, and a save callback that writes back into
 * Data. Button visibility follows the user right "MENIT_A_VYTVARET_NOVE_POLOZKY" and the repair
 * selection, and is re-checked whenever that selection changes.
 */
using SVJManazer.Data;
using SVJManazer.UserControly;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SVJManazer.Moduly.Majetek
{
    /// <summary>
    /// Interaction logic for DetailMajetku.xaml.
    /// </summary>
    public partial class DetailMajetku : ObecnyUserControl
    {
        /// <summary>
        /// The item being shown. It is null when the control is opened for a new item, until
        /// Refresh replaces it with an empty Majetek. Every Refresh replaces it with a fresh copy
        /// from Databaze.
        /// </summary>
        private SVJManazer.Data.Majetek Data { get; set; }

        #region Inicializace modulů + refreshe
        public DetailMajetku(SVJManazer.Data.Majetek majetek)
        {
            this.InitializeComponent();

            this.Data = majetek;

            // The child controls raise these events on saving. The handlers route the save through
            // EditTlacitkoKliknuto with this control's own save methods, so the change lands in
            // Data.
            ucPoznamky.UdalostUlozeniPoznamky            += this.UcPoznamky_UdalostUlozeniPoznamky;
            ucOdkazy.UdalostUlozeniOdkazu                += this.UcOdkazy_UdalostUlozeniOdkazu;
        }

        public override void Inicializace()
        {
            // Collects the edit, new and delete buttons of every section, including those inside
            // the notes and links controls, into the base-class list.
            TlacitkaUserControlu = new List<Control>
                                       {
                                           btnEditaceZakladniUdaje,
                                           ucPoznamky.btnEditacePoznamky,
                                           ucOdkazy.BtnEditOdkazy,
                                           btnEditaceOpravy,
                                           btnNovaOprava,
                                           btnSmazatOpravu
                                       };

            if (this.Data == null)
            {
                // While no item is set, base-data editing is opened at once, so a new item starts
                // out in edit mode.
                EditTlacitkoKliknuto(this.icZakladniUdaje, this.btnEditaceZakladniUdaje, this.PripravitEditaciZakladniUdaje, this.UlozitZakladniUdaje, true);
            }
        }

        public override void Refresh()
        {
            // Reloads by Id so the form shows what is stored. If the lookup yields null, the next
            // check falls back to an empty item, so the code below never reads a null Data.
            if (this.Data != null) 
                this.Data = Databaze.VratMajetek(this.Data.Id);

            if (this.Data == null)
                this.Data = new SVJManazer.Data.Majetek();

            this.tbNazev.Text            = this.Data.Nazev;

            this.cbZarukaRoky.DefaultValue = -1;
            this.cbZarukaMesice.DefaultValue = -1;
            this.cbZarukaDny.DefaultValue = -1;

            // The assignment expression yields the value it assigned, so one line both sets the
            // edit control and fills the text block. For example, ZarukaRoky 2 selects 2 in
            // cbZarukaRoky and shows "2" in tbZarukaRoky.
            this.tbZarukaRoky.Text = (this.cbZarukaRoky.Value = this.Data.ZarukaRoky).ToString();
            this.tbZarukaMesice.Text = (this.cbZarukaMesice.Value = this.Data.ZarukaMesice).ToString();
            this.tbZarukaDny.Text = (this.cbZarukaDny.Value = this.Data.ZarukaDny).ToString();

            this.tbVyrazeno.Text   = this.Data.Vyrazeno ? "ano" : "ne";
            this.cbVyrazeno.IsChecked = this.Data.Vyrazeno;

            this.tbDatumPorizeni.Text             = this.Data.DatumPorizeniString;
            this.dtpckrDatumPorizeni.SelectedDate = this.Data.DatumPorizeni;

            this.tbDatumVyrazeni.Text              = this.Data.DatumVyrazeniString;
            this.dtpckrDatumVyrazeni.SelectedDate  = this.Data.DatumVyrazeni;

            this.ucPoznamky.TextPoznamky = this.Data.Poznamky;

            // The links control gets the list and then needs its own Refresh to redraw. The notes
            // control only takes its text.
            this.ucOdkazy.Odkazy = this.Data.Odkazy;
            this.ucOdkazy.Refresh();

            // Runs last, so the grid is bound to the repairs of the item just reloaded.
            this.NactiOpravy();
        }

        public override void NastavFunkcePodleLicence()
        {
            // While JeVEditaci is set, button visibility is left as it is, so a change of row
            // selection during editing does not show or hide buttons.
            if (this.JeVEditaci) return;

            bool zmenaAVytvoreni = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");

            // Editing or deleting a repair needs the right and at least one selected row. With the
            // right but no selection, both buttons collapse. btnNovaOprava is not touched here.
            this.btnEditaceOpravy.Visibility = this.btnSmazatOpravu.Visibility =
                zmenaAVytvoreni && this.dgOpravy.SelectedItems.Count != 0
                    ? Visibility.Visible
                    : Visibility.Collapsed;

            this.btnEditaceZakladniUdaje.Visibility = zmenaAVytvoreni ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void NabidkaTisku(Button btnTisk)
        {
            MenuItem itemPrehledMajetkuExcel = new MenuItem() { Header = "Exportovat majetek s opravami (Excel)" };
            itemPrehledMajetkuExcel.Click += btnPrehledMajetkuDoExcelu_Click;
            btnTisk.ContextMenu.Items.Add(itemPrehledMajetkuExcel);
        }

        /// <summary>
        /// Načte opravy do DataGridu
        /// </summary>
        private void NactiOpravy()
        {
            // Newest repair first by DatumOpravy. PripravitNovouOpravu uses the same order to find
            // the latest repair.
            dgOpravy.ItemsSource = this.Data.Opravy.OrderByDescending(pr => pr.DatumOpravy);
        }
        #endregion

        #region ZákladníÚdaje
        /// <summary>
        /// Funkce nastaví visibilitu na viditelnost prvku, pokud je true a na collapsed, pokud je false.
        /// </summary>
        /// <param name="editace">true/false</param>
        private void PripravitEditaciZakladniUdaje(bool editace)
        {
            // Each pair swaps: the text block shows in view mode and the matching edit control
            // shows in edit mode.
            this.tbVyrazeno.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            this.cbVyrazeno.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

            this.tbDatumPorizeni.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            this.dtpckrDatumPorizeni.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

            this.tbDatumVyrazeni.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            this.dtpckrDatumVyrazeni.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

            this.tbZarukaRoky.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            this.cbZarukaRoky.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

            this.tbZarukaMesice.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            this.cbZarukaMesice.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

            this.tbZarukaDny.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            this.cbZarukaDny.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;


            if (editace)
            {
                // Asks the warranty controls that have just become visible to redraw.
                this.cbZarukaRoky.InvalidateVisual();
                this.cbZarukaMesice.InvalidateVisual();
                this.cbZarukaDny.InvalidateVisual();
            }
        }

        private bool UlozitZakladniUdaje()
        {
            // Reads every edit control back into Data and stores the whole item. It always returns
            // true.
            this.Data.Nazev = this.tbNazev.Text.Trim();
            // A cleared picker stores DateTime.MinValue as the "no date" value.
            if (this.dtpckrDatumPorizeni.SelectedDate != null)
                this.Data.DatumPorizeni = (DateTime)this.dtpckrDatumPorizeni.SelectedDate;
            else
                this.Data.DatumPorizeni = DateTime.MinValue;


            if (this.dtpckrDatumVyrazeni.SelectedDate != null)
                this.Data.DatumVyrazeni = (DateTime)this.dtpckrDatumVyrazeni.SelectedDate;
            else
                this.Data.DatumVyrazeni = DateTime.MinValue;

            // A null warranty value leaves the stored number unchanged, unlike the dates, which
            // fall back to DateTime.MinValue.
            if (this.cbZarukaRoky.Value != null)
                this.Data.ZarukaRoky = this.cbZarukaRoky.Value.Value;

            if (this.cbZarukaMesice.Value != null)
                this.Data.ZarukaMesice = this.cbZarukaMesice.Value.Value;

            if (this.cbZarukaDny.Value != null)
                this.Data.ZarukaDny = this.cbZarukaDny.Value.Value;

            // An indeterminate (null) checkbox counts as not retired.
            this.Data.Vyrazeno = this.cbVyrazeno.IsChecked != null && this.cbVyrazeno.IsChecked.Value;

            Databaze.UlozMajetek(this.Data);

            return true;
        }
        #endregion

        #region Opravy + Revize
        /// <summary>
        /// Vytvoří novou opravu a nastaví její řádek do editace.
        /// </summary>
        /// <param name="editace">true/false</param>
        private void PripravitNovouOpravu(bool editace)
        {
            if (editace)
            {
                // The new repair is dated today and copies Osoba from the repair with the latest
                // DatumOpravy. With no repairs, Osoba keeps its default.
                SVJManazer.Data.Oprava posledniOprava = this.Data.Opravy.OrderByDescending(pr => pr.DatumOpravy).FirstOrDefault();

                SVJManazer.Data.Oprava novaOprava = new SVJManazer.Data.Oprava() { DatumOpravy = DateTime.Today };
                if (posledniOprava != null)
                    novaOprava.Osoba = posledniOprava.Osoba;

                // Adds the repair to the item first, so the reload below shows it as a row that
                // can then be put into edit. Nothing happens when editace is false.
                this.Data.UlozOpravu(novaOprava);

                this.NactiOpravy();

                this.NastavEditaciVybranehoRadku(this.dgOpravy, novaOprava, true);
            }
        }

        private void PripravitEditaciOpravy(bool editace)
        {
            // Puts a row into edit only when the selected item is an Oprava. Otherwise nothing
            // happens.
            if (editace && this.dgOpravy.SelectedItem != null)
            {
                var oprava = this.dgOpravy.SelectedItem as SVJManazer.Data.Oprava;
                if (oprava != null)
                    NastavEditaciVybranehoRadku(this.dgOpravy, oprava, true);
            }
        }

        private bool UlozitOpravu()
        {
            // Repairs live inside the item, so saving a repair means saving the whole Majetek. It
            // always returns true.
            Databaze.UlozMajetek(this.Data);

            return true;
        }
        #endregion

        #region Poznámky
        /// <summary>
        /// Uloží poznámky
        /// </summary>
        private bool UlozitPoznamky()
        {
            // Copies the notes control's text into Data and returns true. No Databaze call is made
            // here.
            Data.Poznamky = this.ucPoznamky.TextPoznamky;

            return true;
        }
        #endregion

        #region Odkazy

        /// <summary>
        /// Uloží nově zadané odkazy
        /// </summary>
        private bool UlozitOdkazy()
        {
            // Takes the links control's list into Data and returns true.
            this.Data.Odkazy = this.ucOdkazy.Odkazy;

            return true;
        }
        #endregion

        #region Ostatní
        /// <summary>
        /// Vyvolá se při uložení poznámky z UC
        /// </summary>
        private void UcPoznamky_UdalostUlozeniPoznamky()
        {           
            // Feeds the notes control's own panel, edit button and prepare method into the shared
            // edit flow, with UlozitPoznamky as the save step.
            EditTlacitkoKliknuto(this.ucPoznamky.IcPoznamky, this.ucPoznamky.BtnEditacePoznamky, this.ucPoznamky.PripravitEditaciPoznamky, this.UlozitPoznamky, true);
        }

        /// <summary>
        /// Vyvolá se při uložení odkazů z UC
        /// </summary>
        private void UcOdkazy_UdalostUlozeniOdkazu()
        {
            // Same pattern for the links control, with UlozitOdkazy as the save step.
            EditTlacitkoKliknuto(this.ucOdkazy.IcOdkazy, this.ucOdkazy.BtnEditOdkazy, this.ucOdkazy.PripravitEditaciOdkazy, this.UlozitOdkazy, true);
        }
        #endregion

        #region Události
        private void btnEditaceZakladniUdaje_OnClick(object sender, RoutedEventArgs e)
        {
            EditTlacitkoKliknuto(this.icZakladniUdaje, this.btnEditaceZakladniUdaje, this.PripravitEditaciZakladniUdaje, this.UlozitZakladniUdaje, true);
        }

        private void btnSmazatOpravu_Click(object sender, RoutedEventArgs e)
        {
            // Confirms with the given question and removes the selected rows through
            // Data.SmazOpravu.
            this.SmazVybraneRadky(this.dgOpravy, "Chcete opravdu smazat opravu?", this.Data.SmazOpravu);
        }

        private void btnEditaceOpravy_Click(object sender, RoutedEventArgs e)
        {
            EditTlacitkoKliknuto(this.icOpravy, this.btnEditaceOpravy, this.PripravitEditaciOpravy, this.UlozitOpravu, true);           
        }

        private void btnNovaOprava_Click(object sender, RoutedEventArgs e)
        {
            // Shares the repair panel and btnEditaceOpravy with editing, but prepares with
            // PripravitNovouOpravu, which first adds a blank repair row.
            EditTlacitkoKliknuto(this.icOpravy, this.btnEditaceOpravy, this.PripravitNovouOpravu, this.UlozitOpravu, true);           
        }

        private void btnPrehledMajetkuDoExcelu_Click(object sender, RoutedEventArgs e)
        {
            ExportATisk.TiskMajetek tiskMajetek = new ExportATisk.TiskMajetek();
            try
            {
                // Exports the item together with the repairs that VratVybraneNeboVsechnyObjekty
                // picks from the grid.
                tiskMajetek.VytvorPrehledOOpravachMajetkuVExcelu(this.Data, ObecneStatickeMetody.VratVybraneNeboVsechnyObjekty<SVJManazer.Data.Oprava>(this.dgOpravy));
            }
            catch (Exception ex)
            {
                // Any exception during the export goes to ChybiDLL.
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void dgOpravy_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Re-checks the edit and delete buttons, which depend on having a selected repair.
            this.NastavFunkcePodleLicence();
        }
        #endregion
    }
}
