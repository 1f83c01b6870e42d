using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using SVJManazer.Data;
using SVJManazer.ExterniKontroly;
using SVJManazer.Properties;

namespace SVJManazer.UserControly
{
    /// <summary>
    /// Interaction logic for NacitaniZKN.xaml
    /// </summary>
    public partial class NacitaniZKN : ObecnyUserControl
    {
        public NacitaniZKN()
        {
            InitializeComponent();
            Browser = new Browser.Browser();
            // The browser lives in a zero-height content control and is shown only for the steps
            // the user does on the KN page itself.
            vnitrniContentControl.Content = Browser;
        }

        public Browser.Browser Browser { get; }

        public Dum AktualniDum { get; private set; }

        KN _kn;

        // The unit whose persons are being checked.
        UdajeOObjektuVKN<Jednotka> _udajeOJednotce;

        Action _ulozitUdaje;

        Action _pokracovat;

        public override void Inicializace()
        {
        }

        public override void Refresh()
        {
        }

        public override void NastavFunkcePodleLicence()
        {
        }

        public override void NabidkaTisku(Button btnTisk)
        {
        }

        public void ZkonrolujDumPodleKN(Dum dum)
        {
            VytvorKN(dum).ZkonrolujDumPodleKN(dum);
        }

        public void ZkonrolujRizeniPodleKN(Rizeni rizeni, Dum dum)
        {
            VytvorKN(dum).ZkonrolujRizeniPodleKN(rizeni);
        }

        /// <summary>
        /// Loads a house not yet loaded from KN from the address of its building page.
        /// </summary>
        public void NactiNovyDumZKN(Dum dum, string urlDomu)
        {
            ZobrazitNacitaniZKN();
            VytvorKN(dum).NactiNovyDumZKN(urlDomu);
        }

        /// <summary>
        /// KN takes the house from AktualniDum when it is created, so a new KN is made for each
        /// check.
        /// </summary>
        private KN VytvorKN(Dum dum)
        {
            AktualniDum = dum;
            _kn = new KN(this);
            _kn.UdalostNacteniUdajuOJednotceZKNDokonceno += Kn_UdalostNacteniUdajuOJednotceZKNDokonceno;
            _kn.UdalostNacteniUdajuOOsobeZKNDokonceno += Kn_UdalostNacteniUdajuOOsobeZKNDokonceno;
            _kn.UdalostNacteniUdajuORizeniZKNDokonceno += Kn_UdalostNacteniUdajuORizeniZKNDokonceno;
            _kn.UdalostNacitaniKompletneDokonceno += Kn_UdalostNacitaniKompletneDokonceno;
            return _kn;
        }

        // --------------------------
        // Panels that KN switches

        public void ZobrazitNacitaniZKN()
        {
            spNacitaniZKN.Visibility = Visibility.Visible;
        }

        public void SkrytNacitaniZKN()
        {
            spNacitaniZKN.Visibility = Visibility.Collapsed;
        }

        public void ZobrazitPrihlaseni()
        {
            tbPrihlaseni.Visibility = Visibility.Visible;
        }

        public void SkrytPrihlaseni()
        {
            tbPrihlaseni.Visibility = Visibility.Collapsed;
        }

        public void ZobrazitInstrukceKVyhledaniStavby()
        {
            tbInstrukceKVyhledaniStavby.Visibility = Visibility.Visible;
        }

        public void SkrytInstrukceKVyhledaniStavby()
        {
            tbInstrukceKVyhledaniStavby.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The found building page is shown read-only, so the user sees what is to be confirmed.
        /// </summary>
        public void ZobrazitInstrukceKVyhledaniStavbyVyhledano()
        {
            spInstrukceKVyhledaniStavbyVyhledano.Visibility = Visibility.Visible;
            ZobrazitBrowser(true);
        }

        public void SkrytInstrukceKVyhledaniStavbyVyhledano()
        {
            spInstrukceKVyhledaniStavbyVyhledano.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Every new search starts again from the municipality, because KN reloads its search page
        /// for it.
        /// </summary>
        public void ZobrazitNoveVyhledaniStavby()
        {
            gridVyhledatObec_krok1.Visibility = Visibility.Visible;
            gridVyhledatObec_krok1.IsEnabled = true;
            gridVyhledatObec_krok2.Visibility = Visibility.Collapsed;
            gridToggleButtonsCastObceNeboUlice.Visibility = gbxCastObce.Visibility = gbxUlice.Visibility = Visibility.Collapsed;
            rbCastObce.IsChecked = true;
            btnVyhledaniHlavni.IsEnabled = false;
            pbWorkingProgressBar.Visibility = Visibility.Hidden;
            spNoveVyhledaniStavby.Visibility = Visibility.Visible;
        }

        public void SkrytNoveVyhledaniStavbyVyhledano()
        {
            spNoveVyhledaniStavby.Visibility = Visibility.Collapsed;
        }

        public void SkrytSouhrn()
        {
            spSouhrn.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A read-only browser can be watched but not clicked.
        /// </summary>
        public void ZobrazitBrowser(bool jenProCteni)
        {
            vnitrniContentControl.IsEnabled = !jenProCteni;
            vnitrniContentControl.Height = 400;
        }

        public void SkrytBrowser()
        {
            vnitrniContentControl.Height = 0;
        }

        // --------------------------
        // Summary of the differences KN found

        private void Kn_UdalostNacteniUdajuOJednotceZKNDokonceno(UdajeOObjektuVKN<Jednotka> udajeOJednotce)
        {
            _udajeOJednotce = udajeOJednotce;
            // After the unit come its persons.
            ZobrazitRozdily(udajeOJednotce, "Jednotka " + udajeOJednotce.VratUdajVKN("Nazev")?.NovaHodnotaString, _kn.NactiDalsiNalezenouOsobuVKN);
        }

        private void Kn_UdalostNacteniUdajuOOsobeZKNDokonceno(UdajeOObjektuVKN<Osoba> udajeOOsobe)
        {
            // KN ties the persons to the unit before the unit is matched with the house's unit, so
            // the link is set to the unit's id as it is now.
            if (_udajeOJednotce != null)
            {
                udajeOOsobe.IdSvazanehoObjektu = _udajeOJednotce.VratIdExistujicihoObjektu();
            }
            string nazevOsoby = udajeOOsobe.VratUdajVKN("Firma")?.NovaHodnotaString
                ?? udajeOOsobe.VratUdajVKN("Prijmeni")?.NovaHodnotaString + " " + udajeOOsobe.VratUdajVKN("Jmeno")?.NovaHodnotaString;
            ZobrazitRozdily(udajeOOsobe, "Osoba " + nazevOsoby, _kn.NactiDalsiNalezenouOsobuVKN);
        }

        private void Kn_UdalostNacteniUdajuORizeniZKNDokonceno(UdajeOObjektuVKN<Rizeni> udajeORizeni)
        {
            ZobrazitRozdily(udajeORizeni, "Řízení " + udajeORizeni.VratUdajVKN("Nazev")?.NovaHodnotaString, _kn.NactiDalsiNalezeneRizeniKJednotceVKN);
        }

        /// <summary>
        /// KN compares with a blank object. The matching record is looked up here, so the old
        /// values and Uloz refer to it; without a match Uloz adds the object as a new one. Without
        /// any difference the object is saved unasked, which still stores a person's link to the
        /// unit, and KN goes on.
        /// </summary>
        private void ZobrazitRozdily<T>(UdajeOObjektuVKN<T> udaje, string nazevObjektu, Action pokracovat)
        {
            T existujiciObjekt = udaje.NajdiNavrhovaneObjekty().OfType<T>().FirstOrDefault();
            if (existujiciObjekt != null)
            {
                udaje.NastavExistujiciObjekt(existujiciObjekt);
            }

            _ulozitUdaje = () => udaje.Uloz();
            _pokracovat = pokracovat;

            if (!udaje.ExistujeAsponJedenUdajRozdilnyVKN())
            {
                VyresRozdily(true);
                return;
            }

            tbObjektSouhrnu.Text = existujiciObjekt == null ? nazevObjektu + " (nový záznam)" : nazevObjektu;
            icUdajeSouhrnu.ItemsSource = udaje.OfType<UdajVKN>().ToList();
            spSouhrn.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Uloz takes over only the ticked values. A value the object refuses is reported, and the
        /// check goes on.
        /// </summary>
        private void VyresRozdily(bool ulozit)
        {
            SkrytSouhrn();
            if (ulozit)
            {
                try
                {
                    _ulozitUdaje();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Údaje z KN se nepodařilo uložit." + Environment.NewLine + (ex.InnerException ?? ex).Message, "Chyba", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            _pokracovat();
        }

        /// <summary>
        /// KN reports the end after saving the data, or after showing an error; the window closes
        /// either way.
        /// </summary>
        private void Kn_UdalostNacitaniKompletneDokonceno(bool bezChyb)
        {
            Window.GetWindow(this)?.Close();
        }

        // --------------------------
        // Building search; KN handles the page the browser loads after each request

        private void btnVyhledatObec_krok1_Click(object sender, RoutedEventArgs e)
        {
            pbWorkingProgressBar.Visibility = Visibility.Visible;
            Browser.UdalostNavigaceNaStrankuDokoncena += _kn.StrankaObciiVKNNactena;
            Browser.OdesliVybranouObecDoKN(tbxNazevObce.Text.Trim());
        }

        private void btnVyhledatObec_krok2_Click(object sender, RoutedEventArgs e)
        {
            Browser.UdalostNavigaceNaStrankuDokoncena += _kn.StrankaCastiObcevKNNactena;
            Browser.OdesliVybranouObecDoKN(cbxNazevObce.Text);
        }

        private void rbCastObceNeboUlice_Click(object sender, RoutedEventArgs e)
        {
            bool podleUlice = rbUlice.IsChecked == true;
            gbxCastObce.Visibility = podleUlice ? Visibility.Hidden : Visibility.Visible;
            gbxUlice.Visibility = podleUlice ? Visibility.Visible : Visibility.Hidden;
        }

        private void btnVyhledaniHlavni_Click(object sender, RoutedEventArgs e)
        {
            pbWorkingProgressBar.Visibility = Visibility.Visible;
            btnVyhledaniHlavni.IsEnabled = false;
            Browser.UdalostNavigaceNaStrankuDokoncena += _kn.StrankaVyhledaniStavbyDokoncena;
            try
            {
                OdesliVyhledaniStavby();
            }
            catch (Exception ex)
            {
                Browser.UdalostNavigaceNaStrankuDokoncena -= _kn.StrankaVyhledaniStavbyDokoncena;
                pbWorkingProgressBar.Visibility = Visibility.Hidden;
                btnVyhledaniHlavni.IsEnabled = true;
                MessageBox.Show("Vyhledání stavby se nepodařilo odeslat do KN." + Environment.NewLine + ex.Message, "Chyba", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Fills the search form of the KN page through the element ids in Adresy, stores the
        /// searched address in the house as the search in the browser itself does, and sends the
        /// form with its search button. A street is chosen by its name among the options of the
        /// street list.
        /// </summary>
        private void OdesliVyhledaniStavby()
        {
            string skript = NastavHodnotuPrvku(Adresy.PrvekKN_listTypBudovy, cbxTypyStavby.SelectedValue as string);
            if (rbUlice.IsChecked == true)
            {
                skript += "var u = document.getElementById(" + JsonConvert.SerializeObject(Adresy.PrvekKN_txtUlice) + "); " +
                          "for (var i = 0; u && i < u.options.length; i++) if (u.options[i].text == " + JsonConvert.SerializeObject(tbxUlice.Text.Trim()) + ") u.selectedIndex = i; " +
                          NastavHodnotuPrvku(Adresy.PrvekKN_txtCisloOr, tbxCisloOrientacni.Text.Trim());
            }
            else
            {
                skript += NastavHodnotuPrvku(Adresy.PrvekKN_listCastObce, cbxCastiObce.SelectedValue as string) +
                          NastavHodnotuPrvku(Adresy.PrvekKN_txtCisloDomovni, tbxCisloPopisne.Text.Trim());
            }
            Browser.webBrowser.InvokeScript("eval", skript);
            Browser.UlozDataZeStrankyVyhledaniStavbyVKN();
            Browser.webBrowser.InvokeScript("eval", "var b = document.getElementById(" + JsonConvert.SerializeObject(Adresy.PrvekKN_btnVyhledat) + ") || document.getElementsByName(" + JsonConvert.SerializeObject(Adresy.PrvekKN_btnVyhledat) + ")[0]; " +
                "if (b) b.click(); else document.getElementById(" + JsonConvert.SerializeObject(Adresy.PrvekKN_listTypBudovy) + ").form.submit();");
        }

        private static string NastavHodnotuPrvku(string idPrvku, string hodnota)
        {
            return "var e = document.getElementById(" + JsonConvert.SerializeObject(idPrvku) + "); if (e) e.value = " + JsonConvert.SerializeObject(hodnota ?? string.Empty) + "; ";
        }

        private void btnStavbaPotvrzena_Click(object sender, RoutedEventArgs e)
        {
            _kn.VyhledanaStavbaPotvrzena();
        }

        private void btnStavbaNepotvrzena_Click(object sender, RoutedEventArgs e)
        {
            _kn.VyhledanaStavbaNepotvrzena();
        }

        // --------------------------
        // Summary and stop buttons

        private void btnPrijmout_Click(object sender, RoutedEventArgs e)
        {
            VyresRozdily(true);
        }

        private void btnPreskocit_Click(object sender, RoutedEventArgs e)
        {
            VyresRozdily(false);
        }

        private void btnZastavitKontrolu_Click(object sender, RoutedEventArgs e)
        {
            var result = MessageBox.Show("Skutečně chcete přerušit kontrolu podle KN?", "Skutečně zastavit?", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                _kn?.Zastavit();
                Window.GetWindow(this)?.Close();
            }
        }

        /// <summary>
        /// Closing the window with its own close button stops the check too, at its next page.
        /// </summary>
        private void NacitaniZKN_Unloaded(object sender, RoutedEventArgs e)
        {
            _kn?.Zastavit();
        }
    }
}
