using System.Windows;
using SVJManazer.Data;
using SVJManazer.UserControly;

namespace SVJManazer
{
    /// <summary>
    /// The program's window: it asks the user to register or log in, then moves on to the
    /// houses and their modules.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Title = Properties.Texty.NazevAplikace;
            ZobrazPrihlaseni();
        }

        /// <summary>
        /// With no user yet, the first one must register and gets every right.
        /// </summary>
        private void ZobrazPrihlaseni()
        {
            Prihlaseni prihlaseni = Databaze.Uzivatele.VsichniUzivatele.Count == 0 ? new Prihlaseni(true, true) : new Prihlaseni();
            prihlaseni.UdalostZavreniPrihlaseni += Prihlaseni_UdalostZavreniPrihlaseni;
            ccModul.Content = prihlaseni;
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
            ZobrazDomy();
        }

        /// <summary>
        /// Without a house the only way on is a licence, which creates the first house.
        /// </summary>
        private void ZobrazDomy()
        {
            if (Databaze.VratDomy().Count == 0)
            {
                var aktivace = new AktivaceLicence(false, null);
                aktivace.UdalostZavreniAktivaceLicence += ZobrazDomy;
                ccModul.Content = aktivace;
            }
        }
    }
}
