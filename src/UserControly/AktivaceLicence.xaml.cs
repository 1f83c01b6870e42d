/*
 * Shows a licence-key entry screen that either adds a new house from a licence or replaces the
 * licence of an existing one. The constructor picks texts by whether a house is passed in. Each
 * change of the key text decrypts and parses the key into private fields, checks that no stored
 * house already uses it and, when changing a house, that name and ICO match, then shows the
 * details and the Activate button. Activation finds the stored house by ICO and name, updates or
 * creates it, saves, selects it and raises the close event. Activation reads the fields left by
 * the last text change.
 */
using SVJManazer.Data;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SVJManazer.UserControly
{
    /// <summary>
    /// Interakční logika pro AktivaceLicence.xaml
    /// </summary>
    public partial class AktivaceLicence : ObecnyUserControl
    {
        /// <summary>
        /// House whose licence is being changed; null means a new house is being added. Aktivuj
        /// overwrites it with the stored house matched by ICO and name.
        /// </summary>
        Dum AktualniDum;

        /// <summary>
        /// umoznitJitZpet only controls the Back button; dum chooses between the new-licence and
        /// change-licence texts. In both branches Activate stays hidden until a key passes
        /// validation.
        /// </summary>
        public AktivaceLicence(bool umoznitJitZpet = false, Dum dum = null)
        {
            InitializeComponent();
            UmoznitJitZpet = umoznitJitZpet;
            AktualniDum = dum;
            if (dum == null)
            {
                tbAktivaceLicenceNadpis.Text = "Aktivace licence";
                tbInstrukce.Text = $"Pokud chcete do programu vložit nové SVJ (nový dům), musíte si nejprve zakoupit licenci.{Environment.NewLine}V případě nejasností kontaktujte uživatelskou podporu na e-mailu: podpora@svjmanazer.example.";
                tbVlozteKlicNadpis.Text = "Vložte Váš licenční klíč";
                btnAktivovat.Visibility = Visibility.Collapsed;
                btnVlozitZeSchranky.Visibility = Visibility.Visible;
            } else
            {
                tbAktivaceLicenceNadpis.Text = "Změna/prodloužení licence";
                tbInstrukce.Text = $"Pokud chcete prodloužit stávající licenci nebo změnit zakoupené moduly pro SVJ {AktualniDum.NazevSVJ}, IČO: {AktualniDum.IcoSVJ}, {Environment.NewLine}kontaktujte uživatelskou podporu na e-mailu: podpora@svjmanazer.example.";
                tbVlozteKlicNadpis.Text = "Vložte Váš nový licenční klíč";
                btnAktivovat.Visibility = Visibility.Collapsed;
                btnVlozitZeSchranky.Visibility = Visibility.Visible;
            }
            btnZpet.Visibility = (umoznitJitZpet) ? Visibility.Visible : Visibility.Collapsed;
        }

        private bool UmoznitJitZpet { get; set; }
        /// <summary>
        /// These values are filled by Decryptuj from the last key that decrypted to non-empty text.
        /// They stay set even when the later checks fail, and Aktivuj uses them as they are.
        /// </summary>
        private string LicencniKlic { get; set; }
        private string NazevSVJ { get; set; }
        private string IcoSVJ { get; set; }
        private string ObecSVJ { get; set; }
        private string CtvrtSVJ { get; set; }
        private string UliceSVJ { get; set; }
        private string CisloPopisneSVJ { get; set; }
        private string CisloOrientacniSVJ { get; set; }
        private string PSCSVJ { get; set; }
        private DateTime PlatnostLicenceDo { get; set; }
        private string PovoleneModuly { get; set; }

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

        /// <summary>
        /// Returns true only when the key decrypts to non-empty text and no stored house already
        /// has exactly this key text. The decrypted text is split on '#' into ten fields by
        /// position: ICO, name, town, district, street, house number, orientation number, postcode,
        /// expiry date and modules. With fewer fields, or a date that does not parse, this throws
        /// instead of returning false.
        /// </summary>
        private bool Decryptuj(string textKlice)
        {
            string textDecr = EncryptorDecryptor.Decrypt(textKlice);
            if (!string.IsNullOrEmpty(textDecr))
            {
                LicencniKlic = textKlice;
                string[] parameters = textDecr.Split('#');
                IcoSVJ = parameters[0];
                NazevSVJ = parameters[1];
                ObecSVJ = parameters[2];
                CtvrtSVJ = parameters[3];
                UliceSVJ = parameters[4];
                CisloPopisneSVJ = parameters[5];
                CisloOrientacniSVJ = parameters[6];
                PSCSVJ = parameters[7];
                // Spaces are removed before parsing with d.M.yyyy in the invariant culture. A date
                // written with a space after each dot therefore still parses, and one-digit day
                // and month are accepted.
                PlatnostLicenceDo = DateTime.ParseExact(parameters[8].Replace(" ", ""), "d.M.yyyy", CultureInfo.InvariantCulture);
                PovoleneModuly = ObecneStatickeMetody.OpravStaryPriznakPovolenehoModuluZaklad(parameters[9]);
                // Compares the encrypted key text as entered, not the decrypted fields.
                foreach (Dum dum in Databaze.VratDomy())
                {
                    if (dum.LicencniKlic == LicencniKlic)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public event ZavreniControluAktivaceLicenceEventHandler UdalostZavreniAktivaceLicence;

        /// <summary>
        /// Empty text, a rejected key, or a key for another SVJ while changing a house all fall
        /// through to the reset below. The reset shows the invalid-key indicator, even for empty
        /// text, and hides Activate.
        /// </summary>
        private void TextKliceZmenen(string textKlice)
        {
            if (!string.IsNullOrEmpty(textKlice))
            {
                bool OK = Decryptuj(textKlice);
                // When changing a licence, the key must name the same SVJ name and ICO as the
                // current house. For a new house any valid unused key is accepted.
                if (OK != false && (AktualniDum == null || (AktualniDum.NazevSVJ == NazevSVJ && AktualniDum.IcoSVJ == IcoSVJ)))
                {
                    tbInstrukce.Visibility = Visibility.Collapsed;
                    tbVlozteKlicNadpis.Text = "Licenční klíč";
                    icAktivace.Visibility = Visibility.Collapsed;
                    icNeplatnyKlic.Visibility = Visibility.Collapsed;
                    icPodrobnostiLicence.Visibility = Visibility.Visible;
                    tbNazevSVJ.Text = NazevSVJ;
                    tbIcoSVJ.Text = IcoSVJ;
                    tbDatumPlatnosti.Text = PlatnostLicenceDo.ToShortDateString();
                    // A fresh Dum is created only to format the module flags as text.
                    tbPovoleneModuly.Text = new Dum().VratPovoleneModulyString(PovoleneModuly);
                    btnAktivovat.Visibility = Visibility.Visible;
                    btnVlozitZeSchranky.Visibility = Visibility.Collapsed;
                    return;
                }
            }
            tbInstrukce.Visibility = Visibility.Visible;
            tbVlozteKlicNadpis.Text = "Vložte Váš nový licenční klíč";
            icAktivace.Visibility = Visibility.Visible;
            icNeplatnyKlic.Visibility = Visibility.Visible;
            icPodrobnostiLicence.Visibility = Visibility.Collapsed;
            tbNazevSVJ.Text = string.Empty;
            tbIcoSVJ.Text = string.Empty;
            tbDatumPlatnosti.Text = string.Empty;
            tbPovoleneModuly.Text = string.Empty;
            btnAktivovat.Visibility = Visibility.Collapsed;
            btnVlozitZeSchranky.Visibility = Visibility.Visible;
        }

        private Dum VytvorAUlozNovyDumZLicence()
        {
            Dum novyDum = new Dum();
            novyDum.Nazev = NazevSVJ;
            novyDum.IcoSVJ = IcoSVJ;
            novyDum.NazevSVJ = NazevSVJ;
            // Builds the seat as "street number[/orientation], postcode town-district". For
            // example, street A, numbers 12 and 3, postcode 100, town B and district C give "A
            // 12/3, 100 B-C". With an empty orientation number the "/3" part is left out.
            novyDum.SidloSJV = $"{UliceSVJ} {CisloPopisneSVJ}{((string.IsNullOrEmpty(CisloOrientacniSVJ)) ? "" : "/" + CisloOrientacniSVJ)}, {PSCSVJ} {ObecSVJ}-{CtvrtSVJ}";
            novyDum.LicencniKlic = LicencniKlic;
            novyDum.PlatnostLicenceDo = PlatnostLicenceDo;
            novyDum.PovoleneModuly = PovoleneModuly;
            Dum noveUlozeneData = novyDum;
            // The house is stored, then the data are written out, then it becomes the selected
            // house. Other screens that read VybranyDum then see the saved house.
            Databaze.UlozDum(noveUlozeneData);
            Databaze.UlozDataDoDatabaze();
            Databaze.VybranyDum = noveUlozeneData;
            return noveUlozeneData;
        }

        private void ZmenLicenciExistujicihoDomu()
        {
            AktualniDum.LicencniKlic = LicencniKlic;
            AktualniDum.PlatnostLicenceDo = PlatnostLicenceDo;
            AktualniDum.PovoleneModuly = PovoleneModuly;
            Databaze.UlozDum(AktualniDum);
            Databaze.UlozDataDoDatabaze();
            Databaze.VybranyDum = AktualniDum;
        }

        private void Aktivuj()
        {
            // Lookup is by ICO and name, not by the house passed in. A new-house key for an SVJ
            // that is already stored therefore updates that house instead of adding a second one.
            AktualniDum = Databaze.VratDomy().FirstOrDefault(d => d.IcoSVJ == IcoSVJ && d.NazevSVJ == NazevSVJ);
            if (AktualniDum == null)
            {
                AktualniDum = VytvorAUlozNovyDumZLicence();
                // The activation grid is hidden only on the new-house path.
                grdAktivace.Visibility = Visibility.Collapsed;
            } else
                ZmenLicenciExistujicihoDomu();
            // Both paths end by raising the close event, which the hosting code handles.
            ZavriDialogAktivaceLicence();
        }

        private void ZavriDialogAktivaceLicence()
        {
            UdalostZavreniAktivaceLicence?.Invoke();
        }

        private void tbxKlic_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            TextKliceZmenen(tbxKlic.Text);
        }

        private void btnZavrit_Click(object sender, RoutedEventArgs e)
        {
            // Close ends the whole application rather than just this screen.
            ObecneStatickeMetody.UkoncitAplikaci();
        }

        private void btnZpet_Click(object sender, RoutedEventArgs e)
        {
            ZavriDialogAktivaceLicence();
        }

        private void btnAktivovat_Click(object sender, RoutedEventArgs e)
        {
            Aktivuj();
        }

        private void btnVlozitZeSchranky_Click(object sender, RoutedEventArgs e)
        {
            // Setting Text raises OnTextChanged, so the pasted key is validated at once. The
            // clipboard is then cleared.
            tbxKlic.Text = Clipboard.GetText();
            Clipboard.Clear();
        }

        private void btnNapoveda_Click(object sender, RoutedEventArgs e)
        {
            ObecneStatickeMetody.OtevriOdkazNeboDokument("https://www.svjmanazer.example/napoveda");
        }
    }
}
