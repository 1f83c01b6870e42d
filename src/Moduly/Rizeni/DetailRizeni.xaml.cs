/*
 * Shows one Data.Rizeni record in a WPF control: its text fields, the matching Jednotka items from
 * the selected house, its participants and its operations. Refresh is the central step. It reloads
 * the record by Id from Databaze.VybranyDum.Rizeni, or falls back to an empty record, then fills
 * every control and saves with Nove cleared. The buttons and mouse handlers change VzatoNaVedomi
 * or the notes, open a unit detail, raise UdalostNacteniVKN, or run a modal check dialog, and most
 * of these paths end in Refresh. Inicializace has to run to register the buttons and the notes
 * save handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SVJManazer.Data;
using SVJManazer.Moduly.Jednotky;
using SVJManazer.UserControly;

namespace SVJManazer.Moduly.Rizeni
{
    /// <summary>
    /// Interaction logic for DetailRizeni.xaml
    /// </summary>
    public partial class DetailRizeni : ObecnyUserControl
    {
        /// <summary>
        /// Raised by the btnDetailRizeniVKN click, and handlers receive the object currently held
        /// in Data.
        /// </summary>
        public event NactiRizeniVKNEventHandler UdalostNacteniVKN;

        /// <summary>
        /// Refresh replaces this with the matching instance from the selected house, so the
        /// constructor value mainly carries its Id.
        /// </summary>
        private Data.Rizeni Data { get; set; }

        public DetailRizeni(Data.Rizeni rizeni)
        {
            this.InitializeComponent();
            this.Data = rizeni;
        }

        public override void Inicializace()
        {
            // These controls become the TlacitkaUserControlu list of the base class, and the notes
            // edit button is among them.
            this.TlacitkaUserControlu = new List<Control>
            {
                this.ucPoznamky.btnEditacePoznamky, this.btnDetailRizeniVKN, this.btnKontrolaKN, this.btnArchivovat
            };

            // Saving from the notes control is routed through UcPoznamky_UdalostUlozeniPoznamky
            // and the base edit mechanism.
            this.ucPoznamky.UdalostUlozeniPoznamky += this.UcPoznamky_UdalostUlozeniPoznamky;
        }

        public override void Refresh()
        {
            if (this.Data != null)
            {
                // Looking the record up again by Id means later refreshes show the instance stored
                // in the selected house.
                this.Data = FiltryRizeni.VyfiltrujPodleId(Databaze.VybranyDum.Rizeni, this.Data.Id);
            }

            if (this.Data == null)
            {
                // This covers both a null constructor argument and a lookup that returns null, so
                // the lines below read fields without null checks.
                this.Data = new Data.Rizeni();
            }

            this.tbCisloRizeni.Text = this.Data.Nazev;
            this.tbPracoviste.Text = this.Data.PracovisteVKNCele;
            // The text stays empty when no date is set, otherwise it uses DateTime.ToString with
            // the current culture's format.
            this.tbDatumPrijeti.Text = this.Data.DatumZalozeniRizeni.HasValue ? this.Data.DatumZalozeniRizeni.Value.ToString() : "";

            this.tbStavrizeni.Text = this.Data.StavRizeni;
            this.tbPredmetyRizeni.Text = this.Data.PredmetyRizeni;
            this.tbVarovani.Text = this.Data.Varovani;

            this.tbArchivovano.Text = this.Data.VzatoNaVedomi ? "ano" : "ne";

            this.ucPoznamky.TextPoznamky = this.Data.Poznamky;

            //dotcene jednotky
            this.NactiDotceneJednotky();

            //ucastnici rizeni
            this.NactiUcastnikyRizeni();

            //konane operace
            this.NactiProvedeneOperace();

            //ulozeni detailu
            this.UlozDetailZobrazen();
        }

        private void UlozDetailZobrazen()
        {
            this.Data.Nove = false; //prestalo byt nove, pokud tam nastavil, ze je nove

            Databaze.UlozDataDoDatabaze();
        }

        private void NactiDotceneJednotky()
        {
            // Unit names are compared case-insensitively through ToLower, so a unit named "A1"
            // matches the entry "a1", and a unit appears once even if several entries match it.
            var jednotky = Databaze.VybranyDum.Jednotky.Where(j => this.Data.JednotkyVRizeni.Any(jvr => jvr.ToLower() == j.Nazev.ToLower()));
            jednotky = FiltryJednotek.SetridDefaultne(jednotky);
            this.dgDotceneJednotky.ItemsSource = jednotky;
        }

        private void NactiUcastnikyRizeni()
        {
            IEnumerable<Data.Rizeni.UcastnikRizeni> ucastnici = this.Data.UcastniciRizeni;
            // OrderBy is stable, so participants that share a Typ keep their stored order.
            ucastnici = ucastnici.OrderBy(u => u.Typ);
            this.dgUcastniciRizeni.ItemsSource = ucastnici;
        }

        private void NactiProvedeneOperace()
        {
            IEnumerable<Data.Rizeni.ProvedenaOperace> operace = this.Data.ProvedeneOperace;
            // Operations are listed from the earliest Datum, and entries with equal dates keep
            // their stored order.
            operace = operace.OrderBy(o => o.Datum);
            this.dgProvedeneOperace.ItemsSource = operace;
        }

        public override void NastavFunkcePodleLicence()
        {
            // While an edit is in progress, btnArchivovat keeps whatever visibility it had.
            if (this.JeVEditaci)
            {
                return;
            }

            bool povoleno = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");

            // Collapsed hides the button and also removes it from the layout for users without the
            // right.
            this.btnArchivovat.Visibility = povoleno ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void NabidkaTisku(Button btnTisk)
        {
            return;
        }

        private void ZobrazDetailJednotky(Jednotka jednotka)
        {
            this.ZobrazModul(new DetailJednotky(jednotka));
        }

        private void ZobrazDialogKontrolyDatZKN()
        {
            var ucKontrolaRizeni = new NacitaniZKN();
            Window okno = new Window();
            okno.Title = "Kontrola řízení v KN";
            okno.Content = ucKontrolaRizeni;
            okno.ShowInTaskbar = false;
            okno.WindowStyle = WindowStyle.SingleBorderWindow;
            okno.ResizeMode = ResizeMode.NoResize;
            okno.SizeToContent = SizeToContent.WidthAndHeight;
            okno.MinWidth = 1000;
            okno.MaxWidth = 1000;
            okno.MinHeight = 150;
            okno.MaxHeight = 800;
            okno.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            okno.Owner = Window.GetWindow(this);
            // The check runs before ShowDialog, so the window opens with its results loaded, and
            // ShowDialog blocks until it closes.
            ucKontrolaRizeni.ZkonrolujRizeniPodleKN(this.Data, Databaze.VybranyDum);
            okno.ShowDialog();

            // Reloading after the dialog closes shows any changes the check made to the record.
            this.Refresh();
        }

        private bool UlozitPoznamky()
        {
            // This only copies the text into the record and always returns true, so the callback
            // never reports a failure.
            this.Data.Poznamky = this.ucPoznamky.TextPoznamky;

            return true;
        }

        private void UcPoznamky_UdalostUlozeniPoznamky()
        {
            this.EditTlacitkoKliknuto(ucPoznamky.IcPoznamky, ucPoznamky.BtnEditacePoznamky, this.ucPoznamky.PripravitEditaciPoznamky, this.UlozitPoznamky, true);
        }

        private void btnVzitNaVedomi_Click(object sender, RoutedEventArgs e)
        {
            // A left click sets the flag, saves and redraws, while a right mouse press in the
            // MouseDown handler clears it again.
            this.Data.VzatoNaVedomi = true;

            Databaze.UlozDataDoDatabaze();

            this.Refresh();
        }

        private void btnVzitNaVedomi_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any press without the right button is ignored, so a plain left click does not undo
            // the flag.
            if (e.RightButton != MouseButtonState.Pressed)
            {
                return;
            }

            this.Data.VzatoNaVedomi = false;

            Databaze.UlozDataDoDatabaze();

            this.Refresh();
        }

        private void dgDotceneJednotky_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void dgDotceneJednotky_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Navigating away is blocked while editing.
            if(this.JeVEditaci)
            {
                return;
            }

            // With no selection, or a selected item that is not a Jednotka, the cast gives null
            // and nothing happens.
            var jednotka = this.dgDotceneJednotky.SelectedItem as Jednotka;
            if (jednotka == null)
            {
                return;
            }

            this.ZobrazDetailJednotky(jednotka);
        }

        private void dgUcastniciRizeni_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void dgProvedeneOperace_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void btnDetailRizeniVKN_Click(object sender, RoutedEventArgs e)
        {
            // With no subscribers, the null-conditional call does nothing.
            this.UdalostNacteniVKN?.Invoke(this.Data);
        }        
        
        private void btnKontrolaRizeniVKN_Click(object sender, RoutedEventArgs e)
        {
            this.ZobrazDialogKontrolyDatZKN();
        }
    }
}
