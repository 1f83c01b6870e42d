/*
 * Hosts a Browser that walks through a building search. Inicializace loads the search page, and
 * the button sends the typed municipality name. Page data is saved at the start of each
 * navigation. When a finished page contains "Vymezené jednotky", the saving stops and
 * UdalostVyhledaniStavbyDokonceno reports that page's URL.
 */
using SVJManazer.Browser;
using System.Windows;
using System.Windows.Controls;

namespace SVJManazer.UserControly
{
    public partial class VyhledaniStavbyVKN : ObecnyUserControl
    {
        public Browser.Browser webBrowser;

        public event UdalostVyhledaniStavbyDokoncenoEventHandler UdalostVyhledaniStavbyDokonceno;


        public VyhledaniStavbyVKN()
        {
            // Both browser handlers are attached before the browser is shown in ccBrowser, so the
            // first navigation is already observed.
            InitializeComponent();
            webBrowser = new Browser.Browser();
            webBrowser.UdalostNavigaceNaStrankuZacina += WebBrowser_UdalostNavigaceNaStrankuZacina;
            webBrowser.UdalostNavigaceNaStrankuDokoncena += WebBrowser_UdalostNavigaceNaStrankuDokoncena;
            ccBrowser.Content = webBrowser;
        }

        public override void Inicializace()
        {
            webBrowser.NactiStrankuVyhledaniStavbyVKN();
        }
        public override void Refresh() { }

        public override void NastavFunkcePodleLicence() { }

        public override void NabidkaTisku(Button btnTisk) { }

        private void btnVyhledatObec_krok1_Click(object sender, RoutedEventArgs e)
        {
            // The text box content is passed as typed, with no trimming or empty check.
            webBrowser.OdesliVybranouObecDoKN(tbxNazevObce.Text);
        }

        // Event handlery pro Browser

        private void WebBrowser_UdalostNavigaceNaStrankuZacina()
        {
            webBrowser.UlozDataZeStrankyVyhledaniStavbyVKN();
        }

        private void WebBrowser_UdalostNavigaceNaStrankuDokoncena()
        {
            if (webBrowser.ObsahujeStrankaNekteryZTextu("Vymezené jednotky"))
            {
                // Only the save-on-start handler is detached. The completion handler stays
                // attached, so a later page that contains the same text raises the event again.
                webBrowser.UdalostNavigaceNaStrankuZacina -= WebBrowser_UdalostNavigaceNaStrankuZacina;
                UdalostVyhledaniStavbyDokonceno?.Invoke(webBrowser.webBrowser.Source.AbsoluteUri);
            }
        }

    }
}
