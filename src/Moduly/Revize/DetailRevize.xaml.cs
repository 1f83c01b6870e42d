/*
 * Shows one revision record (Data.Revize) as a WPF detail view: its basic fields, repeat
 * intervals, notes, links and a grid of its performances, newest first. Refresh reloads the record
 * by Id from the selected house's revision list, or creates an empty one, and then fills both the
 * read-only text blocks and their matching edit controls. Every edit goes through the base class's
 * EditTlacitkoKliknuto, which gets a prepare method (swapping text blocks for edit controls, or
 * adding or selecting a grid row) and a save method that returns true. Basic data and performances
 * are written through Databaze.VybranyDum.UlozRevize. Combo items are loaded in Inicializace, and
 * Refresh selects the record's values within them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SVJManazer.Data;
using SVJManazer.ExportATisk;
using SVJManazer.UserControly;
using Xceed.Wpf.Toolkit.Primitives;

namespace SVJManazer.Moduly.Revize
{
    /// <summary>
    /// Interaction logic for DetailRevize.xaml
    /// </summary>
    public partial class DetailRevize : ObecnyUserControl
    {
        /// <summary>
        /// The record being shown. It may be null when the control is built for a new record;
        /// Refresh replaces it with the stored instance that has the same Id, or with a new empty
        /// Revize.
        /// </summary>
        private Data.Revize Data { get; set; }

        public DetailRevize(Data.Revize revize)
        {
            InitializeComponent();
            Data = revize;
            // The notes and links child controls raise these events, so their edits run through
            // the same edit and save cycle as the other sections.
            ucPoznamky.UdalostUlozeniPoznamky += UcPoznamky_UdalostUlozeniPoznamky;
            ucOdkazy.UdalostUlozeniOdkazu += UcOdkazy_UdalostUlozeniOdkazu;
        }

        public override void Inicializace()
        {
            // Edit buttons of this view, including the buttons inside the notes and links child
            // controls, handed to the base class.
            TlacitkaUserControlu = new List<Control>
                                       {
                                           btnEditaceZakladniUdaje, ucPoznamky.btnEditacePoznamky, ucOdkazy.BtnEditOdkazy,
                                           btnEditaceProvedeni,
                                           btnSmazatProvedeni, btnNoveProvedeni
                                       };

            cbKategorieRevize.ItemsSource = ObecneStatickeMetody.VratVsechnyKategorieRevizi(false);
            // Index 0 gives a default choice for a new record; Refresh later replaces it with the
            // record's own category.
            cbKategorieRevize.SelectedIndex = 0;

            cbTypRevize.ItemsSource = ObecneStatickeMetody.VratVsechnyTypyRevizi(false);
            cbTypRevize.SelectedIndex = 0;

            if (Data == null)
            {
                // u nově tvořeného objektu rovnou povolit editaci
                EditTlacitkoKliknuto(icZakladniUdaje, btnEditaceZakladniUdaje, PripravitEditaciZakladniUdaje,
                                     UlozitZakladniUdaje, true);
            }
        }

        public override void Refresh()
        {
            if (Data != null)
            {
                // Takes the current stored instance with the same Id. If none is found, Data
                // becomes null and the next block creates an empty record.
                Data = FiltryRevizi.VyfiltrujPodleId(Databaze.VybranyDum.Revize, Data.Id);
            }

            if (Data == null)
            {
                Data = new Data.Revize();
            }

            tbZarizeni.Text = Data.Nazev;
            tbPredmet.Text = Data.Predmet;
            tbKategorieRevize.Text = Data.KategorieRevize.Nazev;
            cbKategorieRevize.SelectedItem = Data.KategorieRevize;
            // TypRevize may be null; it is then shown as empty text and the combo gets no
            // selection.
            tbTypRevize.Text = Data.TypRevize != null ? Data.TypRevize.ToString() : string.Empty;
            cbTypRevize.SelectedItem = Data.TypRevize;

            // Each up-down control gets a default of -1 before its value is set from the record.
            cbIntervalRoky.DefaultValue = -1;
            cbIntervalMesice.DefaultValue = -1;
            cbIntervalDny.DefaultValue = -1;
            cbUpozornitPredem.DefaultValue = -1;
            // The assignment sets the spinner and also yields the assigned value for the text
            // block. For example, IntervalRoky 2 puts 2 in the spinner and "2" in the text.
            tbIntervalRoky.Text = (cbIntervalRoky.Value = Data.IntervalRoky).ToString();
            tbIntervalMesice.Text = (cbIntervalMesice.Value = Data.IntervalMesice).ToString();
            tbIntervalDny.Text = (cbIntervalDny.Value = Data.IntervalDny).ToString();
            tbUpozornitPredem.Text = (cbUpozornitPredem.Value = Data.PocetDniPredemUpozornit).ToString();

            if (Data.DatumPristihoProvedeni != null)
            {
                tbPristiProvedeni.Text = Data.DatumPristihoProvedeni.Value.ToShortDateString();
            }
            else
            {
                // With no next date, today's date is shown, but it is not stored in the record.
                tbPristiProvedeni.Text = DateTime.Today.ToShortDateString();
            }
            ucPoznamky.TextPoznamky = Data.Poznamky;
            ucOdkazy.Odkazy = Data.Odkazy;
            ucOdkazy.Refresh();
            NactiProvedeni();
        }

        public override void NastavFunkcePodleLicence()
        {
            // Button visibility is left unchanged while any section is being edited.
            if (JeVEditaci)
            {
                return;
            }

            bool maPravoNaEditaci =
                Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");
            // Edit and delete for performances appear only with the right and at least one
            // selected row. With the right but no selection, both stay collapsed. The
            // new-performance button is not affected here.
            btnEditaceProvedeni.Visibility = btnSmazatProvedeni.Visibility =
                                             maPravoNaEditaci && dgProvedeni.SelectedItems.Count > 0
                                                 ? Visibility.Visible
                                                 : Visibility.Collapsed;
            btnEditaceZakladniUdaje.Visibility = maPravoNaEditaci ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void NabidkaTisku(Button btnTisk)
        {
            // Adds an Excel export item to the print button's context menu, which must already
            // exist.
            MenuItem exportDoExcelu = new MenuItem { Header = "Exportovat revizi (Excel)" };
            exportDoExcelu.Click += btnPrehledRevizeDoExcelu_Click;
            btnTisk.ContextMenu.Items.Add(exportDoExcelu);
        }

        #region METODY

        private void NactiProvedeni()
        {
            dgProvedeni.ItemsSource = Data.ProvedeneRevize.OrderByDescending(pr => pr.DatumProvedeniRevize);
        }

        /// <summary>
        /// Swaps each read-only text block for its edit control, or back again, depending on
        /// editace.
        /// </summary>
        private void PripravitEditaciZakladniUdaje(bool editace)
        {
            tbKategorieRevize.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            cbKategorieRevize.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

            tbTypRevize.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            cbTypRevize.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

            tbUpozornitPredem.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            cbUpozornitPredem.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

            tbIntervalRoky.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            cbIntervalRoky.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

            tbIntervalMesice.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            cbIntervalMesice.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

            tbIntervalDny.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            cbIntervalDny.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

            // The interval spinners are redrawn when they become visible for editing.
            if (editace)
            {
                cbIntervalRoky.InvalidateVisual();
                cbIntervalMesice.InvalidateVisual();
                cbIntervalDny.InvalidateVisual();
            }
        }

        /// <summary>
        /// Texts are trimmed. A combo or spinner overwrites the record only when it has a selection
        /// or value, so a cleared spinner keeps the old number. The record is then saved through
        /// the house, and the method always reports success.
        /// </summary>
        private bool UlozitZakladniUdaje()
        {
            Data.Nazev = tbZarizeni.Text.Trim();
            Data.Predmet = tbPredmet.Text.Trim();

            if (cbKategorieRevize.SelectedItem != null)
            {
                // The as cast stores null if the selected item is not a KategorieRevize.
                Data.KategorieRevize = cbKategorieRevize.SelectedItem as KategorieRevize;
            }
            if (cbTypRevize.SelectedItem != null)
            {
                Data.TypRevize = cbTypRevize.SelectedItem as TypRevize;
            }
            if (cbIntervalRoky.Value != null)
            {
                Data.IntervalRoky = cbIntervalRoky.Value.Value;
            }
            if (cbIntervalMesice.Value != null)
            {
                Data.IntervalMesice = cbIntervalMesice.Value.Value;
            }
            if (cbIntervalDny.Value != null)
            {
                Data.IntervalDny = cbIntervalDny.Value.Value;
            }
            if (cbUpozornitPredem.Value != null)
            {
                Data.PocetDniPredemUpozornit = cbUpozornitPredem.Value.Value;
            }
            
            Databaze.VybranyDum.UlozRevize(Data);
            return true;
        }

        /// <summary>
        /// Runs only when entering edit mode. Leaving edit mode does nothing here; saving is done
        /// by UlozitProvedeni.
        /// </summary>
        private void PripravitNoveProvedeni(bool editace)
        {
            if (editace)
            {
                // vymysli defaultni hodnoty noveho provedeni na zaklade posledniho zaznamu
                ProvedeniRevize pr = Data.ProvedeneRevize.OrderByDescending(prev => prev.DatumProvedeniRevize).FirstOrDefault();
                // The new entry is dated today. It copies the person from the newest existing
                // performance, if there is one.
                ProvedeniRevize nove = new ProvedeniRevize { DatumProvedeniRevize = DateTime.Today };
                if (pr != null)
                {
                    nove.Osoba = pr.Osoba;
                }

                // The entry is added to the record and the grid is reloaded before row editing
                // starts, so the new row is already in the grid's items.
                Data.UlozProvedeniRevize(nove);
                NactiProvedeni();
                NastavEditaciVybranehoRadku(dgProvedeni, nove, true);
            }
        }

        private void PripravitEditaciProvedeni(bool editace)
        {
            // Edit starts only for a selected row that really is a ProvedeniRevize.
            if (editace && dgProvedeni.SelectedItem != null)
            {
                ProvedeniRevize provedeni = (dgProvedeni.SelectedItem as ProvedeniRevize);
                if (provedeni != null)
                {
                    NastavEditaciVybranehoRadku(dgProvedeni, provedeni, true);
                }
            }
        }

        private bool UlozitProvedeni()
        {
            // Saves the whole record, including its list of performances, through the selected
            // house.
            Databaze.VybranyDum.UlozRevize(Data);
            return true;
        }

        private bool UlozitPoznamky()
        {
            // Copies the notes into the record only. Nothing here calls UlozRevize.
            Data.Poznamky = ucPoznamky.TextPoznamky;
            return true;
        }

        private bool UlozitOdkazy()
        {
            // Copies the links into the record only. As with notes, no database save is made here.
            Data.Odkazy = ucOdkazy.Odkazy;
            return true;
        }

        #endregion

        #region UDALOSTI

        private void UcPoznamky_UdalostUlozeniPoznamky()
        {
            // Passes the child control's container, button and prepare method together with this
            // view's save method.
            EditTlacitkoKliknuto(ucPoznamky.IcPoznamky, ucPoznamky.BtnEditacePoznamky,
                ucPoznamky.PripravitEditaciPoznamky, UlozitPoznamky, true);
        }

        private void UcOdkazy_UdalostUlozeniOdkazu()
        {
            EditTlacitkoKliknuto(ucOdkazy.IcOdkazy, ucOdkazy.BtnEditOdkazy,
                ucOdkazy.PripravitEditaciOdkazy, UlozitOdkazy, true);
        }

        #endregion

        #region Tlacitka

        private void btnEditaceZakladniUdaje_OnClick(object sender, RoutedEventArgs e)
        {
            EditTlacitkoKliknuto(icZakladniUdaje, btnEditaceZakladniUdaje, PripravitEditaciZakladniUdaje,
                                 UlozitZakladniUdaje, true);
        }

        private void btnSmazatProvedeni_Click(object sender, RoutedEventArgs e)
        {
            // The base helper asks the Czech confirmation question and deletes the selected rows
            // with Data.SmazProvedeniRevize.
            SmazVybraneRadky(dgProvedeni, "Chcete opravdu smazat záznam?", Data.SmazProvedeniRevize);
        }

        private void btnEditaceProvedeni_Click(object sender, RoutedEventArgs e)
        {
            EditTlacitkoKliknuto(icProvedeni, btnEditaceProvedeni, PripravitEditaciProvedeni, UlozitProvedeni, true);
        }

        private void btnNoveProvedeni_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same container and button as editing, but the prepare step creates and
            // selects a new row first.
            EditTlacitkoKliknuto(icProvedeni, btnEditaceProvedeni, PripravitNoveProvedeni, UlozitProvedeni, true);
        }

        private void btnPrehledRevizeDoExcelu_Click(object sender, RoutedEventArgs e)
        {
            TiskRevize tr = new TiskRevize();
            try
            {
                // Exports the selected performances, or all of them if none are selected. Any
                // exception is handed to ObecneStatickeMetody.ChybiDLL.
                tr.VytvorPrehledOProvedenichRevizeVExcelu(Data,
                    ObecneStatickeMetody.VratVybraneNeboVsechnyObjekty<ProvedeniRevize>(dgProvedeni));
            }
            catch (Exception ex)
            {
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        #endregion

        private void DgProvedeni_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A change of selection re-evaluates whether the performance edit and delete buttons
            // are shown.
            NastavFunkcePodleLicence();
        }
    }
}
