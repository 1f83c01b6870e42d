/*
 * A panel for logging in, registering a new user, or editing an existing user's rights. Login
 * hands the typed name and password to Databaze.Uzivatele.NajdiAOverUzivatele. Registration builds
 * a new Uzivatel, sets its password through NastavHeslo, adds the ticked rights and stores it
 * through UlozUzivatele. Editing rewrites the rights of the given user and saves them. Each
 * success, and the back button, ends by raising UdalostZavreniPrihlaseni, so the host decides what
 * to show next. The change handlers keep the login and save buttons enabled only while the same
 * checks that guard Enter pass.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WpfScheduler;
using SVJManazer.Data;

namespace SVJManazer.UserControly
{
    /// <summary>
    /// Interakční logika pro Prihlaseni.xaml
    /// </summary>
    public partial class Prihlaseni : ObecnyUserControl
    {
        /// <summary>
        /// Raised after a successful login, a successful save, or the back button; the panel never
        /// closes or removes itself.
        /// </summary>
        public event ZavreniControluPrihlaseniEventHandler UdalostZavreniPrihlaseni;

        /// <summary>
        /// Null when registering a new user; when set, Vytvor only rewrites this user's rights.
        /// </summary>
        private readonly Uzivatel upravovanyUzivatel;

        /// <summary>
        /// registrace selects which panel is shown. With vynucenaRegistrace all three rights are
        /// ticked and locked and the back button is hidden, so the new user gets every right and
        /// the panel cannot be left without registering. With upravovanyUzivatel the panel edits
        /// only that user's rights: the login is fixed and no password is asked.
        /// </summary>
        public Prihlaseni(bool registrace = false, bool vynucenaRegistrace = false, Uzivatel upravovanyUzivatel = null)
        {
            InitializeComponent();
            grdPrihlaseni.Visibility = registrace ? Visibility.Collapsed : Visibility.Visible;
            grdRegistrace.Visibility = registrace ? Visibility.Visible : Visibility.Collapsed;
            chbxPravoZapisovat.IsChecked = chbxPravoCistPodrobnosti.IsChecked = vynucenaRegistrace;
            chbxPravoZapisovat.IsEnabled = chbxPravoCistPodrobnosti.IsEnabled = !vynucenaRegistrace;
            chbxPravoMenitNastaveni.IsChecked = chbxPravoCistPodrobnosti.IsChecked = vynucenaRegistrace;
            chbxPravoMenitNastaveni.IsEnabled = chbxPravoCistPodrobnosti.IsEnabled = !vynucenaRegistrace;
            btnZpetReg.Visibility = vynucenaRegistrace ? Visibility.Collapsed : Visibility.Visible;
            this.upravovanyUzivatel = upravovanyUzivatel;
            if (upravovanyUzivatel != null)
            {
                tbNadpisReg.Text = "Úprava práv uživatele";
                tbxLoginReg.Text = upravovanyUzivatel.Login;
                tbxLoginReg.IsReadOnly = true;
                tbHesloReg1.Visibility = tbxHesloReg1.Visibility = tbHesloReg2.Visibility = tbxHesloReg2.Visibility = Visibility.Collapsed;
                chbxPravoCistPodrobnosti.IsChecked = upravovanyUzivatel.MaPravo(Uzivatel.PRAVO_CIST_SOUKROME_UDAJE);
                chbxPravoZapisovat.IsChecked = upravovanyUzivatel.MaPravo(Uzivatel.PRAVO_MENIT_A_VYTVARET_NOVE_POLOZKY);
                chbxPravoMenitNastaveni.IsChecked = upravovanyUzivatel.MaPravo(Uzivatel.PRAVO_MENIT_NASTAVENI);
                // Setting the login text above raises tbxLoginReg_OnTextChanged, which disables
                // this button because the hidden password boxes are empty. This line must come
                // after that assignment to enable the button again.
                btnUlozitReg.IsEnabled = true;
            }
        }

        public override void Inicializace()
        {
            tbxLogin.Focus();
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

        private void Prihlas()
        {
            string login = tbxLogin.Text;
            string heslo = tbxHeslo.Password;
            // True only when the user is found and the password checks out. On false the panel
            // stays open, and this code shows no message.
            bool prihlaseno = Databaze.Uzivatele.NajdiAOverUzivatele(login, heslo);
            if (prihlaseno)
            {
                btnPrihlasit.IsEnabled = false;
                ZavriDialogPrihlaseni();
            }
        }


        /// <summary>
        /// Vytvoření profilu - nového uživatele.
        /// </summary>
        private void Vytvor()
        {
            // An edited user gets the ticked rights and loses the others; login and password stay.
            if (upravovanyUzivatel != null)
            {
                NastavPravo(chbxPravoCistPodrobnosti, Uzivatel.PRAVO_CIST_SOUKROME_UDAJE);
                NastavPravo(chbxPravoZapisovat, Uzivatel.PRAVO_MENIT_A_VYTVARET_NOVE_POLOZKY);
                NastavPravo(chbxPravoMenitNastaveni, Uzivatel.PRAVO_MENIT_NASTAVENI);
                Databaze.UlozDataDoUzivatele();
                ZavriDialogPrihlaseni();
                return;
            }
            string login = tbxLoginReg.Text;
            string heslo1 = tbxHesloReg1.Password;
            string heslo2 = tbxHesloReg2.Password;
            // These are the same conditions as MoznostZkusitZaregistrovatPovolena. For example,
            // login "a" with passwords "x" and "x" is saved, while "x" and "y", or an empty first
            // password, return without saving or closing.
            if (!string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(heslo1) && heslo1 == heslo2)
            {
                Uzivatel uzivatel = new Uzivatel { Login = login };
                uzivatel.NastavHeslo(heslo1);
                if (chbxPravoCistPodrobnosti.IsChecked == true)
                {
                    uzivatel.Prava.Add("CIST_SOUKROME_UDAJE");
                }
                if (chbxPravoZapisovat.IsChecked == true)
                {
                    uzivatel.Prava.Add("MENIT_A_VYTVARET_NOVE_POLOZKY");
                }
                if (chbxPravoMenitNastaveni.IsChecked == true)
                {
                    uzivatel.Prava.Add("MENIT_NASTAVENI");
                }

                // If the store refuses the user, ulozeno is false and the panel stays open with
                // the entered values.
                bool ulozeno = Databaze.Uzivatele.UlozUzivatele(uzivatel);

                if (ulozeno)
                {
                    ZavriDialogPrihlaseni();
                }
            }
        }

        /// <summary>
        /// Maps one checkbox onto one right of the edited user. A ticked box adds the right, and an
        /// unticked or indeterminate (null) box removes it.
        /// </summary>
        private void NastavPravo(CheckBox chbxPravo, string pravo)
        {
            if (chbxPravo.IsChecked == true)
            {
                upravovanyUzivatel.PridejPravo(pravo);
            }
            else
            {
                upravovanyUzivatel.SmazPravo(pravo);
            }
        }

        private void ZavriDialogPrihlaseni()
        {
            UdalostZavreniPrihlaseni?.Invoke();
        }

        /// <summary>
        /// Je možnost stisknout tlačítko přihlásit se?
        /// </summary>
        private bool MoznostZkusitPrihlasitPovolena()
        {
            // Only checks that both fields are non-empty; the credentials themselves are checked
            // in Prihlas.
            return !string.IsNullOrEmpty(tbxLogin.Text) && !string.IsNullOrEmpty(tbxHeslo.Password);
        }

        /// <summary>
        /// Je možnost stisknout tlačítko registrovat se?
        /// </summary>
        private bool MoznostZkusitZaregistrovatPovolena()
        {
            return !string.IsNullOrEmpty(tbxLoginReg.Text) && !string.IsNullOrEmpty(tbxHesloReg1.Password) && !string.IsNullOrEmpty(tbxHesloReg2.Password) && tbxHesloReg1.Password == tbxHesloReg2.Password;
        }

        /// <summary>
        /// Fills in fixed credentials and runs the normal login, so the panel closes only if those
        /// credentials verify.
        /// </summary>
        public void ObejdiPrihlaseni()
        {
            tbxLogin.Text = "admin";
            tbxHeslo.Password = "1234";
            Prihlas();
        }

        private void tbxLogin_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            btnPrihlasit.IsEnabled = MoznostZkusitPrihlasitPovolena();
        }

        /// <summary>
        /// Enter logs in once both fields are filled. Otherwise it moves focus to the password box,
        /// even while the login itself is still empty.
        /// </summary>
        private void TbxLogin_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if(MoznostZkusitPrihlasitPovolena())
                {
                    Prihlas();
                }
                else
                {
                    tbxHeslo.Focus();
                }
            }
        }

        private void tbxHeslo_PasswordChanged(object sender, RoutedEventArgs e)
        {
            btnPrihlasit.IsEnabled = MoznostZkusitPrihlasitPovolena();
        }

        /// <summary>
        /// Enter in the password box tries to log in only when both fields are filled, and
        /// otherwise does nothing.
        /// </summary>
        private void tbxHeslo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && MoznostZkusitPrihlasitPovolena())
            {
                Prihlas();
            }
        }

        private void btnPrihlasit_Click(object sender, RoutedEventArgs e)
        {
            Prihlas();
        }

        private void tbxLoginReg_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            btnUlozitReg.IsEnabled = MoznostZkusitZaregistrovatPovolena();
        }

        /// <summary>
        /// In edit mode the password boxes are empty and collapsed, so Enter here never saves and
        /// the focus move has no visible target; only the save button works there.
        /// </summary>
        private void TbxLoginReg_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if(MoznostZkusitZaregistrovatPovolena())
                {
                    Vytvor();
                }
                else
                {
                    tbxHesloReg1.Focus();
                }
            }
        }

        private void tbxHesloReg1_PasswordChanged(object sender, RoutedEventArgs e)
        {
            btnUlozitReg.IsEnabled = MoznostZkusitZaregistrovatPovolena();
        }

        /// <summary>
        /// Enter saves when every check passes and otherwise moves on to the confirmation box.
        /// </summary>
        private void tbxHesloReg1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if(MoznostZkusitZaregistrovatPovolena())
                {
                    Vytvor();
                }
                else
                {
                    tbxHesloReg2.Focus();
                }
            }
        }

        private void tbxHesloReg2_PasswordChanged(object sender, RoutedEventArgs e)
        {
            btnUlozitReg.IsEnabled = MoznostZkusitZaregistrovatPovolena();
        }

        /// <summary>
        /// On the last box Enter saves only when the check passes, because there is no further box
        /// to move to.
        /// </summary>
        private void tbxHesloReg2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && MoznostZkusitZaregistrovatPovolena())
            {
                Vytvor();
            }
        }

        /// <summary>
        /// Calls Vytvor without checking again, since the change handlers, or the constructor in
        /// edit mode, keep this button enabled only when saving is allowed.
        /// </summary>
        private void btnUlozitReg_Click(object sender, RoutedEventArgs e)
        {
            Vytvor();
        }

        /// <summary>
        /// Raises the close event without saving anything entered; the button is hidden during
        /// forced registration.
        /// </summary>
        private void btnZpetReg_Click(object sender, RoutedEventArgs e)
        {
            ZavriDialogPrihlaseni();
        }

        private void btnNapoveda_Click(object sender, RoutedEventArgs e)
        {
            ObecneStatickeMetody.OtevriOdkazNeboDokument("https://www.napoveda-spravce.example/napoveda");
        }
    }
}
