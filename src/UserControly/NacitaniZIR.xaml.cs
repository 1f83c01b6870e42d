/*
 * Hosts an embedded browser and runs an IR check of a house's people, stopping at each person IR
 * reports so the user can say whether they are insolvent. The IR object is built with the browser
 * and the progress bar and raises two events. The per-person event fills the comparison panel and
 * calls Show on the window. The end-of-run event disables Stop, raises UdalostNacteniZIRDokonceno
 * and closes a parent Window. The Yes, No and Skip buttons all go through VyreseniOsoby, which
 * stores the answer and then asks IR for the next found person. ZkonrolujDumPodleIR starts the
 * run.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SVJManazer.ExterniKontroly;

namespace SVJManazer.UserControly
{
    /// <summary>
    /// Interakční logika pro NacitaniZIR.xaml
    /// </summary>
    public partial class NacitaniZIR : ObecnyUserControl
    {
        public NacitaniZIR(Data.Dum dum = null)
        {
            InitializeComponent();
            browser = new Browser.Browser();
            vnitrniContentControl.Content = browser;
            // Handlers are attached in the constructor, before ZkonrolujDumPodleIR can be called,
            // and the found-person panel starts hidden.
            ir = new IR(browser, progressBar1);
            ir.UdalostNacteniUdajuOOsobeZIRDokonceno += Ir_UdalostNacteniUdajuOOsobeZIRDokonceno;
            ir.UdalostNacitaniKompletneDokonceno += Ir_UdalostNacitaniKompletneDokonceno;
            gridNalezeno.Visibility = Visibility.Collapsed;
        }

        public Browser.Browser browser;
        private readonly IR ir;
        /// <summary>
        /// Holds the record shown in the panel. VyreseniOsoby writes the answer to its Osoba, and
        /// the IR-page button opens its Adresa.
        /// </summary>
        private ZaznamIR _zaznamIR;

        public override void Inicializace()
        {
            // The control must already sit in a Window, because GetWindow returns null otherwise.
            // The F12 handler goes on that window, so it reacts to keys pressed anywhere in it.
            Window.GetWindow(this).KeyDown += new KeyEventHandler(HandleKeyPress);
        }

        public override void Refresh() { }

        public override void NastavFunkcePodleLicence() { }

        public override void NabidkaTisku(Button btnTisk) { }

        public void ZkonrolujDumPodleIR(Data.Osoba jednaOsoba = null, Data.Dum dum = null)
        {
            ir.ZkonrolujDumPodleIR(jednaOsoba, dum);
        }

        private void ZpracujUdajeOsoby(ZaznamIR zaznamIR)
        {
            _zaznamIR = zaznamIR;
            var osoba = zaznamIR.Osoba;
            gridNalezeno.Visibility = Visibility.Visible;
            tbxOsoba.Text = osoba.PrijemniJmenoNeboFirma;
            // When the helper returns DateTime.MinValue, the date after the slash is left empty
            // and only the raw birth number shows.
            var datumRodneCislo = ObecneStatickeMetody.ZkontrolujRodneCisloAVratDatumNarozeni(osoba.RodneCislo);
            tbxZaznamAplikaci.Text =
              $"Jméno/název: {osoba.PrijemniJmenoNeboFirma}" + Environment.NewLine +
              $"IČO: {osoba.Ico}" + Environment.NewLine +
              $"Rodné číslo / Datum nar.: {osoba.RodneCislo} / {(datumRodneCislo == DateTime.MinValue ? "" : datumRodneCislo.ToShortDateString())}" + Environment.NewLine +
              $"Bydliště (podle KN): {osoba.AdresaString}"
              ;
            tbxZaznamVIR.Text = zaznamIR.TextZaznamuVIR;
            // A match by birth number or IČO shows the reliable-identification pair, and any other
            // match shows the unreliable pair, so exactly one pair is visible.
            if (zaznamIR.NalezenoPodleRCNeboICO)
            {
                tbJiste.Visibility = spSpolehlivaIdentifikace.Visibility = Visibility.Visible;
                tbNejiste.Visibility = spNespolehlivaIdentifikace.Visibility = Visibility.Collapsed;
            }
            else
            {
                tbJiste.Visibility = spSpolehlivaIdentifikace.Visibility = Visibility.Collapsed;
                tbNejiste.Visibility = spNespolehlivaIdentifikace.Visibility = Visibility.Visible;
            }
            PipniAZablikejOknem();
        }

        /// <summary>
        /// A true choice marks the person insolvent and false marks them not insolvent, and each is
        /// saved at once. A null choice (Skip) changes nothing. In every case the panel is hidden
        /// and IR is asked for the next person.
        /// </summary>
        private void VyreseniOsoby(bool? volba = null)
        {
            gridNalezeno.Visibility = Visibility.Collapsed;
            if (_zaznamIR != null)
            {
                if (_zaznamIR.Osoba != null)
                {
                    if (volba == true)
                    {
                        _zaznamIR.Osoba.Insolvence = true;
                        Data.Databaze.UlozOsobu(_zaznamIR.Osoba, false);
                    }
                    else if (volba == false)
                    {
                        _zaznamIR.Osoba.Insolvence = false;
                        Data.Databaze.UlozOsobu(_zaznamIR.Osoba, false);
                    }
                }
            }
            ir.NactiDalsiNalezenouOsobu();
        }

        private void HandleKeyPress(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F12)
            {
                // F12 switches the browser host between height 0 and 400, and changes the enabled
                // state of the browser and its host at the same time.
                if (vnitrniContentControl.Height == 0)
                {
                    browser.IsEnabled = false;
                    vnitrniContentControl.IsEnabled = false;
                    vnitrniContentControl.Height = 400;
                }
                else
                {
                    browser.IsEnabled = true;
                    vnitrniContentControl.IsEnabled = true;
                    vnitrniContentControl.Height = 0;
                }

            }
        }

        public event UdalostNacteniZIRDokoncenoEventHandler UdalostNacteniZIRDokonceno;

        private void NacitaniKompletneDokonceno()
        {
            btnZastavit.IsEnabled = false;
            UdalostNacteniZIRDokonceno?.Invoke();
            // The hosting window is closed only when this control is its direct content.
            if (this.Parent is Window parent)
            {
                parent.Close();
            }

        }

        private void PipniAZablikejOknem()
        {
            Window.GetWindow(this).Show();
        }

        #region Events

        private void btnZastavitKontrolu_Click(object sender, RoutedEventArgs e)
        {
            // Only a Yes answer stops IR, disables Stop and closes a parent Window.
            if (MessageBox.Show("Skutečně chcete přerušit kontrolu domu podle IR?", "Skutečně zastavit?", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                ir.Zastavit();
                btnZastavit.IsEnabled = false;
                if (this.Parent is Window parent)
                {
                    parent.Close();
                }
            }
        }

        private void Ir_UdalostNacitaniKompletneDokonceno(bool bezChyb)
        {
            NacitaniKompletneDokonceno();
        }

        private void Ir_UdalostNacteniUdajuOOsobeZIRDokonceno(ZaznamIR odkazNaOsobu)
        {
            ZpracujUdajeOsoby(odkazNaOsobu);
        }

        private void btnAno_Click(object sender, RoutedEventArgs e)
        {
            VyreseniOsoby(true);
        }

        private void btnNe_Click(object sender, RoutedEventArgs e)
        {
            VyreseniOsoby(false);
        }

        private void btnPreskocit_Click(object sender, RoutedEventArgs e)
        {
            VyreseniOsoby();
        }

        private void btnOtevritStrankuIR_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(_zaznamIR.Adresa);
        }
        #endregion
    }
}
