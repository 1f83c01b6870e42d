using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SVJManazer.Data;
using SVJManazer.Moduly.Domy;
using SVJManazer.Moduly.Hlasovani;
using SVJManazer.Moduly.Kalendar;
using SVJManazer.Moduly.Rizeni;
using SVJManazer.Moduly.Sluzby;
using SVJManazer.Moduly.Ukoly;
using SVJManazer.Moduly.Jednotky;
using SVJManazer.Moduly.Nastaveni;
using SVJManazer.Moduly.Osoby;
using SVJManazer.Moduly.Patra;
using SVJManazer.Properties;
using SVJManazer.UserControly;

namespace SVJManazer
{
    /// <summary>
    /// The program's window: login, the choice of house behind its licence check, the module menu
    /// and the screens the modules open one from another.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// A module with a null code needs no house; an empty code needs a house with a valid
        /// licence; any other code must also be among the house's licensed modules.
        /// </summary>
        private readonly List<(string Nazev, string Kod, Func<ObecnyUserControl> Vytvor)> _moduly = new List<(string, string, Func<ObecnyUserControl>)>();

        private bool _platnaLicence;
        private bool _plniSeDomy;

        public MainWindow()
        {
            InitializeComponent();
            Title = Texty.NazevAplikace;
            _moduly.Add((Texty.MainWindow_ModulDum, Properties.Resources.Kod_modulu_svj, () => new DetailDomu()));
            _moduly.Add((Texty.MainWindow_ModulJednotky, Properties.Resources.Kod_modulu_jednotky, () => new Jednotky()));
            _moduly.Add((Texty.MainWindow_ModulOsoby, Properties.Resources.Kod_modulu_osoby, () => new Osoby()));
            _moduly.Add((Texty.MainWindow_ModulPatra, Properties.Resources.Kod_modulu_mapky_pater, () => new MapkyPater()));
            _moduly.Add((Texty.MainWindow_ModulShromazdeni, Properties.Resources.Kod_modulu_shromazdeni, () => new Hlasovani()));
            _moduly.Add((Texty.MainWindow_ModulRevize, Properties.Resources.Kod_modulu_revize, () => new Moduly.Revize.Revize()));
            _moduly.Add((Texty.MainWindow_ModulZavady, Properties.Resources.Kod_modulu_zavady, () => new Ukoly()));
            _moduly.Add((Texty.MainWindow_ModulPokladna, Properties.Resources.Kod_modulu_pokladna, () => new Moduly.Pokladna.Pokladna()));
            _moduly.Add((Properties.Resources.Nazev_modulu_majetek, Properties.Resources.Kod_modulu_majetek, () => new Moduly.Majetek.Majetek()));
            _moduly.Add((Properties.Resources.Nazev_modulu_sluzby, Properties.Resources.Kod_modulu_sluzby, () => new Sluzby()));
            _moduly.Add((Properties.Resources.Nazev_modulu_kontrola_kn, Properties.Resources.Kod_modulu_kontrola_kn, () => new HistorieRizeni()));
            _moduly.Add(("Kalendář", string.Empty, () => new Kalendar()));
            _moduly.Add((Texty.MainWindow_ModulNastaveni, null, () => new Nastaveni()));
            ZobrazPrihlaseni();
        }

        private ObecnyUserControl Aktualni => grdObrazovky.Children.OfType<ObecnyUserControl>().LastOrDefault();

        #region Přihlášení a domy

        /// <summary>
        /// With no user yet, the first one must register and gets every right.
        /// </summary>
        private void ZobrazPrihlaseni()
        {
            Prihlaseni prihlaseni = Databaze.Uzivatele.VsichniUzivatele.Count == 0 ? new Prihlaseni(true, true) : new Prihlaseni();
            prihlaseni.UdalostZavreniPrihlaseni += Prihlaseni_UdalostZavreniPrihlaseni;
            ZobrazObrazovku(prihlaseni, true);
        }

        /// <summary>
        /// The event also follows a registration and Back, which log nobody in; the login is then
        /// shown again.
        /// </summary>
        private void Prihlaseni_UdalostZavreniPrihlaseni()
        {
            if (Databaze.Uzivatele.VybranyUzivatel == null)
            {
                ZobrazPrihlaseni();
                return;
            }
            bdrNabidka.Visibility = sbStav.Visibility = Visibility.Visible;
            AktualizujHlavicku();
            ZobrazDomy();
        }

        /// <summary>
        /// Without a house the only way on is a licence, which creates the first house; the
        /// settings stay reachable.
        /// </summary>
        private void ZobrazDomy()
        {
            NaplnDomy(true);
            if (Databaze.VratDomy().Count == 0)
            {
                var aktivace = new AktivaceLicence(false, null);
                aktivace.UdalostZavreniAktivaceLicence += ZobrazDomy;
                ZobrazObrazovku(aktivace, true);
            }
        }

        /// <summary>
        /// Fills the house selector and selects Databaze.VybranyDum, or the first house.
        /// </summary>
        private void NaplnDomy(bool zobrazitModul)
        {
            _plniSeDomy = true;
            List<Dum> domy = Databaze.VratDomyPodleAbecedy();
            cbDum.ItemsSource = domy;
            cbDum.SelectedItem = domy.FirstOrDefault(d => d.Equals(Databaze.VybranyDum)) ?? domy.FirstOrDefault();
            _plniSeDomy = false;
            VyberDum(cbDum.SelectedItem as Dum, zobrazitModul);
        }

        private void cbDum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_plniSeDomy && cbDum.SelectedItem is Dum dum)
            {
                VyberDum(dum, true);
            }
        }

        /// <summary>
        /// A house without a valid licence opens no module: it shows the licence notice instead.
        /// </summary>
        private void VyberDum(Dum dum, bool zobrazitModul)
        {
            Databaze.VybranyDum = dum;
            _platnaLicence = dum != null && dum.MaPlatnouLicenci();
            wpModuly.Children.Clear();
            foreach (var modul in _moduly.Where(m => JePovolen(m.Kod)))
            {
                var tlacitko = new Button { Content = modul.Nazev, Style = (Style)TryFindResource("SmallEditButtonStyle") };
                tlacitko.Click += (s, e) => ZobrazObrazovku(modul.Vytvor(), true);
                wpModuly.Children.Add(tlacitko);
            }
            if (!zobrazitModul || dum == null)
            {
                AktualizujTlacitkoTisku();
                return;
            }
            if (!_platnaLicence)
            {
                ZavriObrazovky();
                spNeplatnaLicence.Visibility = Visibility.Visible;
                AktualizujTlacitkoTisku();
                return;
            }
            if (dum.UpozornitNaVyprseniLicence)
            {
                MessageBox.Show($"Licence domu {dum.Nazev} platí do {dum.PlatnostLicenceDo.ToString("d", CultureInfo.CurrentCulture)}, vyprší za {dum.LicenceVyprsiZa} dní.{Environment.NewLine}{Texty.V_pripade_problemu_kontaktujte_podporu}",
                    Texty.NazevAplikace, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            // The home screen is the first licensed house module, otherwise the settings.
            var domovsky = _moduly.Where(m => JePovolen(m.Kod)).OrderBy(m => m.Kod == null).First();
            ZobrazObrazovku(domovsky.Vytvor(), true);
        }

        private bool JePovolen(string kodModulu)
        {
            return kodModulu == null || _platnaLicence && (kodModulu.Length == 0 || Databaze.VybranyDum.JeModulPovoleny(kodModulu));
        }

        private void btnAktivovatLicenci_Click(object sender, RoutedEventArgs e)
        {
            var aktivace = new AktivaceLicence(true, Databaze.VybranyDum);
            aktivace.UdalostZavreniAktivaceLicence += () => NaplnDomy(true);
            ZobrazObrazovku(aktivace, true);
        }

        #endregion

        #region Obrazovky

        /// <summary>
        /// Every screen is a new instance. odZacatku starts a new history (a module from the menu);
        /// otherwise the screen goes on top and the one it was opened from stays hidden beneath it,
        /// still loaded, for Back.
        /// </summary>
        private void ZobrazObrazovku(ObecnyUserControl obrazovka, bool odZacatku)
        {
            if (odZacatku)
            {
                ZavriObrazovky();
            }
            else if (Aktualni != null)
            {
                OdhlasUdalosti(Aktualni);
                Aktualni.Visibility = Visibility.Collapsed;
            }
            spNeplatnaLicence.Visibility = Visibility.Collapsed;
            PrihlasUdalosti(obrazovka);
            obrazovka.Loaded += (s, e) => AktualizujTlacitkoTisku();
            grdObrazovky.Children.Add(obrazovka);
            btnZpet.IsEnabled = grdObrazovky.Children.Count > 1;
        }

        private void ZavriObrazovky()
        {
            if (Aktualni != null)
            {
                OdhlasUdalosti(Aktualni);
            }
            grdObrazovky.Children.Clear();
            btnZpet.IsEnabled = false;
        }

        /// <summary>
        /// Closes the top screen and shows again the one it was opened from, refreshed.
        /// </summary>
        private void Zpet()
        {
            if (grdObrazovky.Children.Count < 2)
            {
                return;
            }
            OdhlasUdalosti(Aktualni);
            grdObrazovky.Children.RemoveAt(grdObrazovky.Children.Count - 1);
            ObecnyUserControl predchozi = Aktualni;
            predchozi.Visibility = Visibility.Visible;
            PrihlasUdalosti(predchozi);
            predchozi.Refresh();
            predchozi.NastavFunkcePodleLicence();
            btnZpet.IsEnabled = grdObrazovky.Children.Count > 1;
            AktualizujTlacitkoTisku();
        }

        private void PrihlasUdalosti(ObecnyUserControl obrazovka)
        {
            obrazovka.UdalostZmenaModulu += Obrazovka_UdalostZmenaModulu;
            obrazovka.UdalostRefreshHlavnihoOkna += Obrazovka_UdalostRefreshHlavnihoOkna;
            if (obrazovka is Nastaveni nastaveni)
            {
                nastaveni.UdalostZobrazAktivaciLicence += Nastaveni_UdalostZobrazAktivaciLicence;
                nastaveni.UdalostZobrazPrihlaseni += Nastaveni_UdalostZobrazPrihlaseni;
            }
            if (obrazovka is Jednotky jednotky)
            {
                jednotky.UdalostNactiDetailJednotkyVKN += OtevriJednotkuVKN;
            }
            if (obrazovka is HistorieRizeni historieRizeni)
            {
                historieRizeni.UdalostNacteniVKN += OtevriRizeniVKN;
            }
            if (obrazovka is DetailRizeni detailRizeni)
            {
                detailRizeni.UdalostNacteniVKN += OtevriRizeniVKN;
            }
        }

        private void OdhlasUdalosti(ObecnyUserControl obrazovka)
        {
            obrazovka.UdalostZmenaModulu -= Obrazovka_UdalostZmenaModulu;
            obrazovka.UdalostRefreshHlavnihoOkna -= Obrazovka_UdalostRefreshHlavnihoOkna;
            if (obrazovka is Nastaveni nastaveni)
            {
                nastaveni.UdalostZobrazAktivaciLicence -= Nastaveni_UdalostZobrazAktivaciLicence;
                nastaveni.UdalostZobrazPrihlaseni -= Nastaveni_UdalostZobrazPrihlaseni;
            }
            if (obrazovka is Jednotky jednotky)
            {
                jednotky.UdalostNactiDetailJednotkyVKN -= OtevriJednotkuVKN;
            }
            if (obrazovka is HistorieRizeni historieRizeni)
            {
                historieRizeni.UdalostNacteniVKN -= OtevriRizeniVKN;
            }
            if (obrazovka is DetailRizeni detailRizeni)
            {
                detailRizeni.UdalostNacteniVKN -= OtevriRizeniVKN;
            }
        }

        /// <summary>
        /// A unit's or a proceeding's page in the land registry opens in the system browser, at
        /// the address the embedded browser would load.
        /// </summary>
        private void OtevriJednotkuVKN(Jednotka jednotka)
        {
            ObecneStatickeMetody.OtevriOdkazNeboDokument(Browser.Browser.VratAdresuJednotkyVKN(jednotka));
        }

        private void OtevriRizeniVKN(Rizeni rizeni)
        {
            ObecneStatickeMetody.OtevriOdkazNeboDokument(Browser.Browser.VratAdresuRizeniVKN(rizeni));
        }

        private void Obrazovka_UdalostZmenaModulu(ObecnyUserControl modul)
        {
            ZobrazObrazovku(modul, false);
        }

        /// <summary>
        /// A screen has just saved: the data is current, so only the window's own state follows.
        /// </summary>
        private void Obrazovka_UdalostRefreshHlavnihoOkna()
        {
            AktualizujHlavicku();
            NaplnDomy(false);
        }

        /// <summary>
        /// Null asks for a new licence, a house for a renewal of its licence; the settings are
        /// shown again afterwards, with the houses read anew.
        /// </summary>
        private void Nastaveni_UdalostZobrazAktivaciLicence(Dum dum)
        {
            var aktivace = new AktivaceLicence(true, dum);
            aktivace.UdalostZavreniAktivaceLicence += () =>
            {
                Zpet();
                NaplnDomy(false);
            };
            ZobrazObrazovku(aktivace, false);
        }

        private void Nastaveni_UdalostZobrazPrihlaseni(Uzivatel upravovanyUzivatel)
        {
            var registrace = new Prihlaseni(true, false, upravovanyUzivatel);
            registrace.UdalostZavreniPrihlaseni += Zpet;
            ZobrazObrazovku(registrace, false);
        }

        #endregion

        #region Hlavička

        private void AktualizujHlavicku()
        {
            string uzivatel = string.IsNullOrEmpty(Databaze.NaposledyZmenil) ? Texty.RadicDatabaze_NeznamyUzivatel : Databaze.NaposledyZmenil;
            tbPosledniZmena.Text = $"{Texty.ModulDum_PosledniZmenaDatabaze}: {Databaze.PosledniZmena.ToString("g", CultureInfo.CurrentCulture)} {Texty.ModulDum_Uzivatelem} {uzivatel}";
        }

        /// <summary>
        /// The print button offers what the current screen adds to its menu, and only for a house
        /// licensed for printing.
        /// </summary>
        private void AktualizujTlacitkoTisku()
        {
            btnTisk.ContextMenu.Items.Clear();
            if (Aktualni != null && JePovolen(Properties.Resources.Kod_modulu_tisk))
            {
                Aktualni.NabidkaTisku(btnTisk);
            }
            btnTisk.Visibility = btnTisk.ContextMenu.Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnTisk_Click(object sender, RoutedEventArgs e)
        {
            AktualizujTlacitkoTisku();
            btnTisk.ContextMenu.PlacementTarget = btnTisk;
            btnTisk.ContextMenu.IsOpen = btnTisk.ContextMenu.Items.Count > 0;
        }

        /// <summary>
        /// Reads the database again, e.g. after another user changed it.
        /// </summary>
        private void btnObnovit_Click(object sender, RoutedEventArgs e)
        {
            Databaze.ZaktualizujDataZDatabaze();
            AktualizujHlavicku();
            NaplnDomy(false);
            if (Aktualni != null)
            {
                Aktualni.Refresh();
                Aktualni.NastavFunkcePodleLicence();
            }
        }

        private void btnZpet_Click(object sender, RoutedEventArgs e)
        {
            Zpet();
        }

        private void btnOProgramu_Click(object sender, RoutedEventArgs e)
        {
            ObecneStatickeMetody.ZobrazDialog(new About(), Texty.NazevAplikace, this);
        }

        #endregion
    }
}
