/*
 * Shows and edits one service record, held in Data, in sections: person, contact details, related
 * houses, categories, notes and links. Each section goes through the base class's
 * EditTlacitkoKliknuto with a pair of callbacks. The Pripravit callback switches the section's
 * controls between display and edit, and the Ulozit callback copies the values into Data. Most
 * Ulozit callbacks then call Databaze.UlozSluzbu. Refresh reloads Data by Id, or creates a new
 * service, and copies its fields into the text boxes. The check box handlers change Data's house
 * and category lists directly, and the matching section save persists those lists.
 */
using SVJManazer.ExportATisk;
using SVJManazer.ExterniKontroly;
using SVJManazer.Data;
using SVJManazer.UserControly;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SVJManazer.Moduly.Sluzby
{
    /// <summary>
    /// Interakční logika pro DetailSluzby.xaml
    /// </summary>
    public partial class DetailSluzby : ObecnyUserControl
    {
        /// <summary>
        /// Refresh and UlozitOsoba replace this object instead of changing it, so handlers always
        /// read the instance assigned last.
        /// </summary>
        private Sluzba Data { get; set; }

        public DetailSluzby(Sluzba sluzba)
        {
            InitializeComponent();

            Data = sluzba; // pokud je null, jeedná se o podnět k vytvoření nového / pokud obsahuje konrétní objekt jde o zobrazení ddaneho objektu
        }

        public override void Inicializace()
        {
            // This list includes the edit buttons inside the notes and links child controls, not
            // just this control's own buttons.
            TlacitkaUserControlu = new List<Control>
            {
                btnEditaceOsoba, ucPoznamky.btnEditacePoznamky, btnEditaceKontaktniUdaje, 
                ucOdkazy.BtnEditOdkazy, btnEditaceSouvisejicichDomu, btnEditaceKategorii
            };

            // Notes and links are saved through events raised by the child controls rather than
            // through click handlers here.
            ucPoznamky.UdalostUlozeniPoznamky += UcPoznamky_UdalostUlozeniPoznamky;
            ucOdkazy.UdalostUlozeniOdkazu += UcOdkazy_UdalostUlozeniOdkazu;

            if (Data == null)
            {
                // A new service opens straight in person editing, so the name and IČO fields can
                // be filled in first.
                EditTlacitkoKliknuto(icOsoba, btnEditaceOsoba, PripravitEditaciOsoba, UlozitOsoba);
            }

            VytvorKolekciSouvisejicichDomu();
            VytvorKolekciKategorii();
        }

        private void VytvorKolekciSouvisejicichDomu()
        {
            List<Dum> domy = Databaze.VratDomy();

            foreach (Dum dum in domy)
            {
                // A house is ticked when its Id is in the service's list. For example, with
                // SouvisejiciDomy = {3} and houses 1 to 3, only house 3 is ticked.
                dum.Vybrany = Data.SouvisejiciDomy.Contains(dum.Id);
            }

            dgSouvisejiciDomy.ItemsSource = domy;
        }

        private void VytvorKolekciKategorii()
        {
            List<TypSluzby> typySluzby = ObecneStatickeMetody.VratVsechnyTypySluzeb(vcetnePolozkyVsechny: false);

            foreach (TypSluzby typ in typySluzby)
            {
                // Categories are ticked by membership in Data.TypySluzby, which
                // chbxKategorie_Checked keeps up to date.
                typ.Vybrany = Data.TypySluzby.Contains(typ);
            }

            dgKategorie.ItemsSource = typySluzby;
        }

        public override void Refresh()
        {
            if (Data != null)
            {
                // Data is reloaded by Id so the view shows the stored state after a save. If the
                // lookup yields null, the next block replaces Data with a new service.
                Data = FiltrySluzeb.VyfiltrujPodleId(Databaze.VratSluzby(), Data.Id);
            }

            if (Data == null)
            {
                // A missing record becomes a new Sluzba with JeSluzba set. The fields below then
                // show its unset values.
                Data = new Sluzba
                {
                    JeSluzba = true
                };
            }

            tbPrijmeni.Text = Data.Prijmeni;
            tbJmeno.Text = Data.Jmeno;
            tbFirma.Text = Data.Firma;
            // IČO and e-mail each fill two boxes, one of them being the edit box that the
            // Pripravit methods show or hide.
            tbIco.Text = tbIcoRTB.Text = Data.Ico;
            tbDic.Text = Data.Dic;

            tbAdresa.Text = Data.Adresa;
            tbEmail.Text = tbEmailRTB.Text = Data.EmailyString;
            tbTelefon.Text = Data.TelefonyString;
            tbCisloUctu.Text = Data.CisloUctu;
            tbDatovaSchranka.Text = Data.DatovaSchranka;

            // poznámky
            ucPoznamky.TextPoznamky = Data.Poznamky;

            // odkazy
            ucOdkazy.Odkazy = Data.Odkazy;
            // The links child is refreshed explicitly after its Odkazy are assigned.
            ucOdkazy.Refresh();
        }

        public override void NastavFunkcePodleLicence()
        {
            if (JeVEditaci)
            {
                // While a section is being edited, the button visibility is left unchanged.
                return;
            }

            // Without this right, the person and contact edit buttons are collapsed; the other
            // section buttons are not touched here.
            bool umozneniUpravDat = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");

            btnEditaceOsoba.Visibility = btnEditaceKontaktniUdaje.Visibility = umozneniUpravDat ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// nabídka pořizování tisků pro daný UserControl
        /// </summary>
        public override void NabidkaTisku(Button btnTisk)
        {
            MenuItem exportSluzba = new MenuItem
            {
                Header = "Exportovat službu (Word)"
            };
            exportSluzba.Click += btnPrehledSluzba_Click;
            // Each call appends one more item to the print button's existing context menu.
            btnTisk.ContextMenu.Items.Add(exportSluzba);
        }

        #region save



        private bool UlozitOsoba()
        {
            // These person fields are trimmed, while the contact fields in UlozitKontaktniUdaje
            // are stored exactly as typed.
            Data.Prijmeni = tbPrijmeni.Text.Trim();
            Data.Jmeno = tbJmeno.Text.Trim();
            Data.Firma = tbFirma.Text.Trim();
            Data.Ico = tbIco.Text.Trim();
            Data.Dic = tbDic.Text.Trim();

            Databaze.UlozSluzbu(Data, false);
            // A new service merged into an existing one goes on as that service, so that the
            // refresh after the save finds it.
            Data = Databaze.VratSluzbu(Data.Id) ?? Databaze.VratSluzby().Find(s => s.Equals(Data));

            // Returns true after every save, as do the other Ulozit callbacks.
            return true;
        }

        private void PripravitEditaciOsoba(bool editace)
        {
            // Only IČO switches between an edit box and a display control in this section.
            tbIco.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
            rtbIco.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
        }

        private void PripravitEditaciKontaktniUdaje(bool editace)
        {
            tbEmail.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
            rtbEmail.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
        }

        private bool UlozitKontaktniUdaje()
        {
            Data.Adresa = tbAdresa.Text;
            Data.EmailyString = tbEmail.Text;
            Data.TelefonyString = tbTelefon.Text;
            Data.CisloUctu = tbCisloUctu.Text;
            Data.DatovaSchranka = tbDatovaSchranka.Text;

            Databaze.UlozSluzbu(Data, false);

            return true;
        }

        private void PripravitEditaciSouvisejicichDomu(bool editace)
        {
            dgSouvisejiciDomy.IsReadOnly = !editace;
            // The check boxes sit in cell templates, which IsReadOnly does not hold.
            dgSouvisejiciDomy.IsEnabled = editace;
        }

        private bool UlozitSouvisejiciDomy()
        {
            // The check box handlers have already changed Data.SouvisejiciDomy, so this only
            // persists Data.
            Databaze.UlozSluzbu(Data, false);

            return true;
        }

        private void PripravitEditaciKategorie(bool editace)
        {
            dgKategorie.IsReadOnly = !editace;
            dgKategorie.IsEnabled = editace;
        }

        private bool UlozitKategorie()
        {
            Databaze.UlozSluzbu(Data, false);

            return true;
        }

        private bool UlozitPoznamky()
        {
            // Notes and links are copied into Data only; neither method calls Databaze.UlozSluzbu.
            Data.Poznamky = ucPoznamky.TextPoznamky;

            return true;
        }

        private bool UlozitOdkazy()
        {
            Data.Odkazy = ucOdkazy.Odkazy;

            return true;
        }
        #endregion save

        #region udalosti

        private void UcPoznamky_UdalostUlozeniPoznamky()
        {
            EditTlacitkoKliknuto(ucPoznamky.IcPoznamky, ucPoznamky.BtnEditacePoznamky, ucPoznamky.PripravitEditaciPoznamky, UlozitPoznamky);
        }

        private void UcOdkazy_UdalostUlozeniOdkazu()
        {
            EditTlacitkoKliknuto(ucOdkazy.IcOdkazy, ucOdkazy.BtnEditOdkazy, ucOdkazy.PripravitEditaciOdkazy, UlozitOdkazy);
        }

        private void btnEditaceOsoba_OnClick(object sender, RoutedEventArgs e)
        {
            EditTlacitkoKliknuto(icOsoba, btnEditaceOsoba, PripravitEditaciOsoba, UlozitOsoba);
        }

        private void btnEditaceKontaktniUdaje_OnClick(object sender, RoutedEventArgs e)
        {
            EditTlacitkoKliknuto(icKontaktniUdaje, btnEditaceKontaktniUdaje, PripravitEditaciKontaktniUdaje, UlozitKontaktniUdaje);
        }

        private void btnPoslatEmail_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(Data.EmailyString))
            {
                // The whole EmailyString, with every address it holds, goes to the clipboard; an
                // empty value does nothing.
                Clipboard.SetText(Data.EmailyString);

                MessageBox.Show("E-mail byl zkopírován do schránky. Pro jeho vložení stisknětě Ctrl+V.", "E-mail zkopírován",
                         MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void btnPrehledSluzba_Click(object sender, RoutedEventArgs e)
        {
            TiskSluzba tiskSluzba = new TiskSluzba();

            try
            {
                tiskSluzba.VytvorPrehledOSluzbe(Data);
            }
            catch (System.Exception ex)
            {
                // Any exception from the Word export is passed to ChybiDLL.
                ObecneStatickeMetody.ChybiDLL(ex);
            }
        }

        private void btnKontrolaJustice_Click(object sender, RoutedEventArgs e)
        {
            // The check uses the stored Data.Ico, not the edit box, so a typed but unsaved IČO is
            // not checked.
            if (!string.IsNullOrEmpty(Data.Ico))
            {
                Justice justice = new Justice();
                justice.ZkontrolujIcoVJustici(Data.Ico);
            }
        }

        private void btnEditaceSouvisejicichDomu_OnClick(object sender, RoutedEventArgs e)
        {
            EditTlacitkoKliknuto(icSouvisejiciDomy, btnEditaceSouvisejicichDomu, PripravitEditaciSouvisejicichDomu, UlozitSouvisejiciDomy);
        }

        private void btnEditaceKategorii_OnClick(object sender, RoutedEventArgs e)
        {
            EditTlacitkoKliknuto(icKategorie, btnEditaceKategorii, PripravitEditaciKategorie, UlozitKategorie);
        }

        private void chbxSouvisejiciDum_Checked(object sender, RoutedEventArgs e)
        {
            if (e.Source is CheckBox zaskrtavacChb)
            {
                if (zaskrtavacChb.DataContext is Dum domProZaskrtnuti)
                {
                    // The ticked house is matched by Id against the database list, and the
                    // matching Id is what gets added or removed.
                    foreach (Dum dum in Databaze.VratDomy())
                    {
                        if (dum.Id == domProZaskrtnuti.Id)
                        {
                            // The same handler serves both ticking and unticking by reading
                            // IsChecked.
                            if (zaskrtavacChb.IsChecked.Value)
                            {
                                // The Contains test keeps the Id list free of duplicates; for
                                // example, ticking house 3 twice still leaves {3}.
                                if (!Data.SouvisejiciDomy.Contains(dum.Id))
                                {
                                    Data.SouvisejiciDomy.Add(dum.Id);
                                }
                            }
                            else
                            {
                                // Remove does nothing when the Id is not in the list.
                                Data.SouvisejiciDomy.Remove(dum.Id);
                            }
                        }
                    }
                }
            }
        }

        private void chbxKategorie_Checked(object sender, RoutedEventArgs e)
        {
            if (e.Source is CheckBox zaskrtavacChb)
            {
                if (zaskrtavacChb.DataContext is TypSluzby typ)
                {
                    foreach (TypSluzby typSluzby in ObecneStatickeMetody.VratVsechnyTypySluzeb(vcetnePolozkyVsechny: false))
                    {
                        // The categories are matched with ==, and the matching entry from the
                        // fresh list is what gets added or removed.
                        if (typ == typSluzby)
                        {
                            if (zaskrtavacChb.IsChecked.Value)
                            {
                                // The Contains test keeps each category in Data.TypySluzby at most
                                // once.
                                if (!Data.TypySluzby.Contains(typSluzby))
                                {
                                    Data.TypySluzby.Add(typSluzby);
                                }
                            }
                            else
                            {
                                Data.TypySluzby.Remove(typSluzby);
                            }
                        }
                    }
                }
            }
        }
        #endregion udalosti

    }
}
