/*
 * A notes tile that shows the note text with a placeholder that is visible while that text is
 * empty. Saving happens elsewhere: the edit button only raises UdalostUlozeniPoznamky, and the
 * subscriber does the work. Inicializace shows that button only to a user who holds the right to
 * change and create items. The maximize handler climbs the parent chain from the clicked button to
 * the tile and its container and hands both to MaximalizaceDlazdice.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SVJManazer.UserControly
{
    /// <summary>
    /// Interakční logika pro Poznamky.xaml
    /// </summary>
    public partial class Poznamky : ObecnyUserControl
    {
        public delegate void PoznamkyEventHandler();
        public event PoznamkyEventHandler UdalostUlozeniPoznamky;

        public string TextPoznamky
        {
            get
            {
                // Reading the text also refreshes the placeholder, so any read brings it back in
                // step with text typed since the last set.
                tbZadnePoznamky.Visibility = string.IsNullOrEmpty(tbPoznamky.Text) ? Visibility.Visible : Visibility.Collapsed;
                return tbPoznamky.Text;
            }
            set
            {
                tbPoznamky.Text = value;
                tbZadnePoznamky.Visibility = string.IsNullOrEmpty(tbPoznamky.Text) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Button BtnEditacePoznamky
        {
            get { return btnEditacePoznamky; }
            set { btnEditacePoznamky = value; }
        }

        public ItemsControl IcPoznamky
        {
            get { return icPoznamky; }
            set { icPoznamky = value; }
        }

        public Poznamky()
        {
            InitializeComponent();
        }



        public override void Inicializace()
        {
            // The right is looked up on the currently selected user each time Inicializace runs,
            // so it must run again after a different user logs in.
            bool menitPolozky = Data.Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");
            btnEditacePoznamky.Visibility = menitPolozky ? Visibility.Visible : Visibility.Collapsed;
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
        /// During editing the placeholder is hidden even for empty text, and outside editing it
        /// shows only for empty text. Reading TextPoznamky first sets the placeholder itself, and
        /// this assignment then overrides that.
        /// </summary>
        public void PripravitEditaciPoznamky(bool editace)
        {
            tbZadnePoznamky.Visibility = editace || !string.IsNullOrEmpty(TextPoznamky) ? Visibility.Collapsed : Visibility.Visible;
        }

        private void btnEditacePoznamky_OnClick(object sender, RoutedEventArgs e)
        {
            // With no subscriber nothing happens, because ?. skips the call.
            UdalostUlozeniPoznamky?.Invoke();
        }

        /// <summary>
        /// It expects the chain button, ItemsControl, ItemsControl, Poznamky, ItemsControl. If any
        /// link is null or has a different type, the click does nothing. The tile found is the one
        /// that holds the button, which need not be this instance.
        /// </summary>
        internal void btnMaximalizovat_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            if (btn != null)
            {
                var panel = btn.Parent as ItemsControl;
                if (panel != null)
                {
                    var panelModulu = panel.Parent as ItemsControl;
                    if (panelModulu != null)
                    {
                        var uc = panelModulu.Parent as Poznamky;
                        if (uc != null)
                        {
                            var icCelyModul = uc.Parent as ItemsControl;
                            if (icCelyModul != null)
                            {
                                MaximalizaceDlazdice(uc, icCelyModul, btn);
                            }
                        }
                    }
                }
            }
        }
    }
}
